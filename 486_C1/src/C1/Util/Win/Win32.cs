// Written from its callers: this assembly's Win32 declarations for the design-time floaties and their shadow
// window (FloatieBase.cs) and the foreground check (ForegroundProcess.cs); the framework's own Win32 class
// (266_C1) is internal to C1.Win.4.8 and holds none of these. Also the shadow source contract of those windows.
// Members are those the callers use.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
	/// <summary>A window whose drop shadow follows some rectangles of it.</summary>
	internal interface IShadowSource
	{
		/// <summary>A region the caller disposes, or null for the window's rectangles.</summary>
		Region GetDisposableRegion();

		/// <summary>The rectangles that cast the shadow.</summary>
		Rectangle[] GetRectangles();
	}

	internal static class Win32
	{
		internal const int WM_ACTIVATE = 0x0006;
		internal const int WM_ACTIVATEAPP = 0x001C;
		internal const int WM_MOUSEACTIVATE = 0x0021;
		internal const int WM_NCACTIVATE = 0x0086;
		internal const int MA_NOACTIVATE = 3;
		internal const int SWP_NOSIZE = 0x0001;
		internal const int SWP_NOMOVE = 0x0002;
		internal const int SWP_NOACTIVATE = 0x0010;
		internal const int WS_EX_LAYERED = 0x00080000;
		internal const int WS_EX_NOACTIVATE = 0x08000000;
		internal const int ULW_ALPHA = 0x00000002;
		internal const byte AC_SRC_OVER = 0x00;
		internal const byte AC_SRC_ALPHA = 0x01;

		/// <summary>The special windows SetWindowPos puts a window after.</summary>
		internal static class SWP_HWND
		{
			internal static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct POINT
		{
			public int x;
			public int y;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct SIZE
		{
			public int cx;
			public int cy;
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct BLENDFUNCTION
		{
			public byte BlendOp;
			public byte BlendFlags;
			public byte SourceConstantAlpha;
			public byte AlphaFormat;
		}

		[DllImport("user32.dll")]
		internal static extern IntPtr GetAncestor(IntPtr hWnd, int flags);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetFocus();

		[DllImport("user32.dll")]
		internal static extern IntPtr GetParent(IntPtr hWnd);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetForegroundWindow();

		[DllImport("user32.dll")]
		internal static extern int GetWindowThreadProcessId(IntPtr hWnd, ref int processId);

		[DllImport("kernel32.dll")]
		internal static extern int GetCurrentProcessId();

		[DllImport("user32.dll")]
		internal static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, int flags);

		[DllImport("user32.dll")]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		internal static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("gdi32.dll")]
		internal static extern IntPtr CreateCompatibleDC(IntPtr hDC);

		[DllImport("gdi32.dll")]
		internal static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

		[DllImport("gdi32.dll")]
		internal static extern bool DeleteObject(IntPtr hObject);

		[DllImport("gdi32.dll")]
		internal static extern bool DeleteDC(IntPtr hDC);

		[DllImport("user32.dll")]
		internal static extern bool UpdateLayeredWindow(IntPtr hWnd, IntPtr hdcDst, ref POINT pptDst, ref SIZE psize,
			IntPtr hdcSrc, ref POINT pptSrc, int crKey, ref BLENDFUNCTION pblend, int flags);
	}
}
