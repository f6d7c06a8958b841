// Written from its callers (131's Util/etc.cs: the drag window and the drag image over the screen): the grid
// assembly's own Win32 declarations (the list's C1.Util.Win32 is internal to C1.Win.C1List.4). Only the members
// they call, with the signatures and values of 101's copy where it has them.
using System;
using System.Runtime.InteropServices;

namespace C1.Util
{
	internal class Win32
	{
		internal const int SRCCOPY = 13369376;
		internal const int SWP_NOSIZE = 0x0001;
		internal const int SWP_NOMOVE = 0x0002;
		internal const int SWP_NOACTIVATE = 0x0010;
		internal const int SWP_SHOWWINDOW = 0x0040;
		internal const int HWND_TOPMOST = -1;

		[DllImport("USER32.DLL", CharSet = CharSet.Auto, ExactSpelling = true)]
		internal static extern IntPtr GetFocus();
		[DllImport("USER32.DLL", CharSet = CharSet.Auto, ExactSpelling = true)]
		internal static extern IntPtr SetFocus(IntPtr hWnd);
		[DllImport("USER32.DLL", CharSet = CharSet.Auto, ExactSpelling = true)]
		internal static extern IntPtr SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, int flags);
		[DllImport("GDI32.DLL", CharSet = CharSet.Auto, ExactSpelling = true)]
		internal static extern bool BitBlt(IntPtr hDC, int x, int y, int nWidth, int nHeight, IntPtr hSrcDC, int xSrc, int ySrc, int dwRop);
		[DllImport("GDI32.DLL", CharSet = CharSet.Auto, ExactSpelling = true)]
		internal static extern IntPtr CreateCompatibleDC(IntPtr hDC);
		[DllImport("GDI32.DLL", CharSet = CharSet.Auto, ExactSpelling = true)]
		internal static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int nWidth, int nHeight);
		[DllImport("GDI32.DLL", CharSet = CharSet.Auto, ExactSpelling = true)]
		internal static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
	}
}
