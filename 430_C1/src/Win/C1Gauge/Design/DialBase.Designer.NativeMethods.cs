/*
 * Declares three user32 functions: get the active window, step to a related window, and read a
 * window long value. SuppressUnmanagedCodeSecurity skips the permission stack walk on each call.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace C1.Win.C1Gauge.Design
{
  [SuppressUnmanagedCodeSecurity]
  internal static class NativeMethods
  {
    [DllImport("user32.dll", EntryPoint = "GetActiveWindow", ExactSpelling = true)]
    internal static extern IntPtr GetActiveWindow();

    [DllImport("user32.dll", EntryPoint = "GetWindow", ExactSpelling = true)]
    internal static extern IntPtr GetWindow(IntPtr hwnd, int ucmd);

    [DllImport("user32.dll", EntryPoint = "GetWindowLongW", CharSet = CharSet.Unicode, ExactSpelling = true)]
    internal static extern int GetWindowLong(IntPtr hwnd, int index);
  }
}
