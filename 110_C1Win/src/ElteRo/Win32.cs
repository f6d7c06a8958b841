// Written from its caller, ElteRo's ScrollableControl (110_C1Win/src/ElteRo/Util): the window styles, scroll
// messages and the user32 scroll-bar calls it makes, which stand in no part. The scroll bar's range, page and
// positions go through GetScrollInfo/SetScrollInfo (the 32-bit values the 16-bit message words cannot carry).
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace C1.Win.ElteRo
{
	internal static class Win32
	{
		internal const int WS_BORDER = 0x00800000;
		internal const int WS_EX_CLIENTEDGE = 0x00000200;
		internal const int WS_EX_STATICEDGE = 0x00020000;

		internal const int WM_HSCROLL = 0x0114;
		internal const int WM_VSCROLL = 0x0115;

		internal const int SB_HORZ = 0;
		internal const int SB_VERT = 1;

		internal const int SB_LINEUP = 0;
		internal const int SB_LINEDOWN = 1;
		internal const int SB_PAGEUP = 2;
		internal const int SB_PAGEDOWN = 3;
		internal const int SB_THUMBPOSITION = 4;
		internal const int SB_THUMBTRACK = 5;
		internal const int SB_TOP = 6;
		internal const int SB_BOTTOM = 7;
		internal const int SB_ENDSCROLL = 8;

		private const uint SIF_RANGE = 0x1;
		private const uint SIF_PAGE = 0x2;
		private const uint SIF_POS = 0x4;
		private const uint SIF_TRACKPOS = 0x10;

		[StructLayout(LayoutKind.Sequential)]
		internal struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;

			public int width { get { return right - left; } }

			public static implicit operator RECT(Rectangle r)
			{
				RECT rc;
				rc.left = r.Left;
				rc.top = r.Top;
				rc.right = r.Right;
				rc.bottom = r.Bottom;
				return rc;
			}
		}

		[StructLayout(LayoutKind.Sequential)]
		private struct SCROLLINFO
		{
			public uint cbSize;
			public uint fMask;
			public int nMin;
			public int nMax;
			public uint nPage;
			public int nPos;
			public int nTrackPos;
		}

		[DllImport("user32.dll")]
		private static extern bool GetScrollInfo(IntPtr hwnd, int nBar, ref SCROLLINFO si);

		[DllImport("user32.dll")]
		private static extern int SetScrollInfo(IntPtr hwnd, int nBar, ref SCROLLINFO si, bool redraw);

		[DllImport("user32.dll", EntryPoint = "ScrollWindow")]
		private static extern bool ScrollWindowRect(IntPtr hwnd, int dx, int dy, ref RECT scroll, ref RECT clip);

		private static SCROLLINFO Info(IntPtr hwnd, int nBar, uint mask)
		{
			SCROLLINFO si = new SCROLLINFO();
			si.cbSize = (uint)Marshal.SizeOf(typeof(SCROLLINFO));
			si.fMask = mask;
			GetScrollInfo(hwnd, nBar, ref si);
			return si;
		}

		internal static int GetScrollPos(IntPtr hwnd, int nBar)
		{
			return Info(hwnd, nBar, SIF_POS).nPos;
		}

		internal static int GetScrollRange(IntPtr hwnd, int nBar)
		{
			return Info(hwnd, nBar, SIF_RANGE).nMax;
		}

		internal static int GetTrackPos(IntPtr hwnd, int nBar)
		{
			return Info(hwnd, nBar, SIF_TRACKPOS).nTrackPos;
		}

		/// <summary>Sets the thumb position (clamped by the system to the range); returns the position set.</summary>
		internal static int SetScrollPos(IntPtr hwnd, int nBar, int pos)
		{
			SCROLLINFO si = new SCROLLINFO();
			si.cbSize = (uint)Marshal.SizeOf(typeof(SCROLLINFO));
			si.fMask = SIF_POS;
			si.nPos = pos;
			return SetScrollInfo(hwnd, nBar, ref si, true);
		}

		/// <summary>Sets the range 0..size and the page; a size of zero hides the bar.</summary>
		internal static int SetScrollSize(IntPtr hwnd, int nBar, int size, int pageSize)
		{
			SCROLLINFO si = new SCROLLINFO();
			si.cbSize = (uint)Marshal.SizeOf(typeof(SCROLLINFO));
			si.fMask = SIF_RANGE | SIF_PAGE;
			si.nMin = 0;
			si.nMax = size;
			si.nPage = (uint)Math.Max(0, pageSize);
			return SetScrollInfo(hwnd, nBar, ref si, true);
		}

		/// <summary>Moves the pixels of the given rectangle by dx, dy, clipped to it.</summary>
		internal static void ScrollWindow(IntPtr hwnd, ref RECT rc, int dx, int dy)
		{
			RECT clip = rc;
			ScrollWindowRect(hwnd, dx, dy, ref rc, ref clip);
		}
	}
}
