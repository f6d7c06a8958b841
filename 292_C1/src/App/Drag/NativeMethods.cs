// Written from its caller (OverlayForm, 292's drag image window, an older form of 131's Dragger): the window
// declarations it calls.
using System;
using System.Runtime.InteropServices;

namespace App.Drag
{
	internal static class NativeMethods
	{
		internal const int HWND_TOP = 0;

		[DllImport("USER32.DLL", CharSet = CharSet.Auto, ExactSpelling = true)]
		internal static extern IntPtr GetFocus();
		[DllImport("USER32.DLL", CharSet = CharSet.Auto, ExactSpelling = true)]
		internal static extern IntPtr SetFocus(IntPtr hWnd);
		[DllImport("USER32.DLL", CharSet = CharSet.Auto, ExactSpelling = true)]
		internal static extern bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, int flags);
	}
}
