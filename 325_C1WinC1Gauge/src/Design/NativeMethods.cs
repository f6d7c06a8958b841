/*
 * Declares user32 functions for getting the active window, walking related windows and reading
 * window style values.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace C1.Win.C1Gauge.Design
{
	/// <summary>winuser.h declarations</summary>
	[SuppressUnmanagedCodeSecurity]
	internal static class NativeMethods
	{
		[DllImport("user32.dll", ExactSpelling=true)]
		internal static extern IntPtr GetActiveWindow();

		[DllImport("user32.dll", ExactSpelling=true)]
		internal static extern IntPtr GetWindow(IntPtr hWnd, int hCmd);
		
		/// <summary>
		/// Names the Unicode GetWindowLongW export explicitly, because ExactSpelling stops the
		/// runtime from probing for a suffixed name.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetWindowLongW", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);
	}
}
