/*
 * Declares P/Invoke bindings to three user32 functions for finding the active window and reading
 * its window relations and styles.
 */
using System;
using System.Runtime.InteropServices;


namespace C1.Win.C1Gauge.Design
{
	[System.Security.SuppressUnmanagedCodeSecurity()]
	static class NativeMethods
	{
		[DllImport("user32.dll", ExactSpelling = true)]
		internal static extern IntPtr GetActiveWindow();
		[DllImport("user32.dll", ExactSpelling = true)]
		internal static extern IntPtr GetWindow(IntPtr hWnd, Int32 hCmd);
		/// <summary>
		/// Binds directly to the Unicode GetWindowLongW entry, because ExactSpelling disables the
		/// usual A/W suffix lookup.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetWindowLongW", CharSet = CharSet.Unicode, ExactSpelling = true)]
		internal static extern Int32 GetWindowLong(IntPtr hWnd, Int32 nIndex);
	}
}
