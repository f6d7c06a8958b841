// Written for 595_C1WinTouchToolKit: the Windows GDI and rich edit API that the toolkit's bitmap
// drawing helpers call (DrawToBitmap, SpreadDrawToBitmapHelper, RichTextBoxDrawToBitmapHelper), and the
// message constants of ScrollIndicator, with the structures and constants their callers name. These
// are calls into Windows itself: on other systems they fail as any P/Invoke does.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace C1.Win.TouchToolKit
{
	internal static class Gdi32
	{
		[DllImport("gdi32.dll")]
		public static extern int IntersectClipRect(IntPtr hdc, int left, int top, int right, int bottom);

		[DllImport("gdi32.dll")]
		public static extern bool GetWindowOrgEx(IntPtr hdc, ref User32.POINT point);

		[DllImport("gdi32.dll")]
		public static extern bool SetWindowOrgEx(IntPtr hdc, int x, int y, IntPtr oldPoint);

		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateRectRgn(int left, int top, int right, int bottom);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr handle);

		[DllImport("gdi32.dll")]
		public static extern int GetClipRgn(IntPtr hdc, IntPtr region);

		[DllImport("gdi32.dll")]
		public static extern int ExtSelectClipRgn(IntPtr hdc, IntPtr region, RegionCombine mode);

		[DllImport("gdi32.dll")]
		public static extern bool BitBlt(IntPtr hdcDest, int xDest, int yDest, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, TernaryRasterOperations rop);
	}

	internal enum RegionCombine
	{
		RGN_AND = 1,
		RGN_OR = 2,
		RGN_XOR = 3,
		RGN_DIFF = 4,
		RGN_COPY = 5,
	}

	internal enum TernaryRasterOperations
	{
		SRCCOPY = 0x00CC0020,
	}

	internal enum Msgs
	{
		WM_MOUSEACTIVATE = 0x0021,
	}

	internal enum MARights
	{
		MA_ACTIVATE = 1,
		MA_NOACTIVATE = 3,
	}

	/// <summary>The rich edit control's printing messages.</summary>
	internal static class TouchHelperRichedit32
	{
		public const int EM_FORMATRANGE = 0x0400 + 57;
		public const int EM_GETSCROLLPOS = 0x0400 + 221;

		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;

			public RECT(int left, int top, int right, int bottom)
			{
				Left = left;
				Top = top;
				Right = right;
				Bottom = bottom;
			}

			public RECT(Rectangle rect)
				: this(rect.Left, rect.Top, rect.Right, rect.Bottom)
			{
			}
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct CHARRANGE
		{
			public int cpMin;
			public int cpMax;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct FORMATRANGE
		{
			public IntPtr hdc;
			public IntPtr hdcTarget;
			public RECT rc;
			public RECT rcPage;
			public CHARRANGE chrg;
		}

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, ref Point lParam);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, ref FORMATRANGE lParam);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam);
	}
}
