// Written from its caller (ScreenUtilities), beside Gdi32: the user32.dll calls that capture a window's image
// (Windows only), and the window rectangle they fill.
using System;
using System.Runtime.InteropServices;

namespace C1.Web.Wijmo.Controls.Design.DorviRoCore
{
	/// <summary>
	/// Each GetWindowDC handle needs ReleaseDC.
	/// </summary>
	public class User32
	{
		[DllImport("user32.dll")]
		public static extern IntPtr GetDesktopWindow();

		[DllImport("user32.dll")]
		public static extern IntPtr GetWindowDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern IntPtr ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("user32.dll")]
		public static extern IntPtr GetWindowRect(IntPtr hWnd, ref RECT rect);
	}

	/// <summary>
	/// A window's edges in screen coordinates.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct RECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;
	}
}
