// The native calls and message constants the split container's helpers (ThemeScrollableControl, SplitterWindow) use.
// Written from those callers: the shared framework's C1.Util.Win.Win32 is internal to its own assembly and lacks
// the scroll, layered-window and non-client mouse members.
using System;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
	internal static class Win32
	{
		internal static class WM
		{
			public const int ERASEBKGND = 0x0014;
			public const int NCCALCSIZE = 0x0083;
			public const int NCHITTEST = 0x0084;
			public const int NCPAINT = 0x0085;
			public const int NCMOUSE_MOVE = 0x00A0;
			public const int NCLBUTTONDOWN = 0x00A1;
			public const int HSCROLL = 0x0114;
			public const int VSCROLL = 0x0115;
			public const int MOUSEMOVE = 0x0200;
			public const int LBUTTONUP = 0x0202;
			public const int MOUSEWHEEL = 0x020A;
			public const int NCMOUSEHOVER = 0x02A0;
			public const int NCMOUSELEAVE = 0x02A2;
		}

		internal static class SB
		{
			public const int LINELEFT = 0;
			public const int LINERIGHT = 1;
			public const int PAGELEFT = 2;
			public const int PAGERIGHT = 3;
			public const int THUMBPOSITION = 4;
			public const int THUMBTRACK = 5;
			public const int LEFT = 6;
			public const int RIGHT = 7;
		}

		public const int LWA_ALPHA = 0x2;

		public static int GET_WHEEL_DELTA_WPARAM(IntPtr wParam)
		{
			return (short)((wParam.ToInt64() >> 16) & 0xFFFF);
		}

		[DllImport("user32.dll")]
		public static extern IntPtr GetDCEx(IntPtr hWnd, IntPtr hrgnClip, uint flags);

		[DllImport("user32.dll")]
		public static extern IntPtr GetWindowDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hdc);

		[DllImport("user32.dll")]
		public static extern bool SetLayeredWindowAttributes(IntPtr hWnd, uint crKey, byte bAlpha, int dwFlags);
	}
}
