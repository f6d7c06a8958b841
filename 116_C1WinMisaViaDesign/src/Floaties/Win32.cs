// The user32 and kernel32 calls of C1.Win.MisaVia.4.Design's design-time code (the foreground check of 303_C1's
// Floaties/Util.cs), split out of Floaties.cs so that other assemblies can link the floaties without this class.

using System;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
	/// <summary>The user32 and kernel32 calls of this assembly's design-time code.</summary>
	internal static class Win32
	{
		[DllImport("kernel32.dll")]
		internal static extern int GetCurrentProcessId();

		[DllImport("user32.dll")]
		internal static extern IntPtr GetForegroundWindow();

		[DllImport("user32.dll")]
		internal static extern int GetWindowThreadProcessId(IntPtr hWnd, ref int processId);
	}
}
