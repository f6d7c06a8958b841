// Written from its callers (the bars, menu popups, tooltips, docking windows and the theme helper): the Windows API
// functions, constants and structures they call, declared as the Windows SDK declares them.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;

namespace C1.Util.Win
{
	internal static class Win32
	{
		#region constants
		internal const int WM_ACTIVATE = 0x0006;
		internal const int WM_ERASEBKGND = 0x0014;
		internal const int WM_MOUSEACTIVATE = 0x0021;
		internal const int WM_NCHITTEST = 0x0084;
		internal const int WM_NCACTIVATE = 0x0086;
		internal const int WM_SYSCOMMAND = 0x0112;

		internal const int MA_NOACTIVATE = 3;
		internal const int MA_NOACTIVATEANDEAT = 4;

		internal const int SC_SIZE = 0xF000;
		internal const int SC_MOVE = 0xF010;
		internal const int SC_MINIMIZE = 0xF020;
		internal const int SC_MAXIMIZE = 0xF030;
		internal const int SC_NEXTWINDOW = 0xF040;
		internal const int SC_CLOSE = 0xF060;
		internal const int SC_RESTORE = 0xF120;

		internal const int SW_HIDE = 0;
		internal const int SW_SHOWNOACTIVATE = 4;

		internal const uint SWP_NOSIZE = 0x0001;
		internal const uint SWP_NOMOVE = 0x0002;
		internal const uint SWP_NOACTIVATE = 0x0010;
		internal const uint SWP_SHOWWINDOW = 0x0040;

		internal const uint AW_HOR_POSITIVE = 0x00000001;
		internal const uint AW_HOR_NEGATIVE = 0x00000002;
		internal const uint AW_VER_POSITIVE = 0x00000004;
		internal const uint AW_VER_NEGATIVE = 0x00000008;
		internal const uint AW_HIDE = 0x00010000;
		internal const uint AW_ACTIVATE = 0x00020000;
		internal const uint AW_SLIDE = 0x00040000;

		internal const byte AC_SRC_OVER = 0x00;
		internal const byte AC_SRC_ALPHA = 0x01;
		internal const int ULW_ALPHA = 0x00000002;

		internal const int SPI_GETNONCLIENTMETRICS = 0x0029;
		#endregion

		#region enumerations
		internal enum SWP_HWND
		{
			HWND_TOP = 0,
			HWND_BOTTOM = 1,
			HWND_TOPMOST = -1,
			HWND_NOTOPMOST = -2,
		}

		[Flags]
		internal enum ExWindowStyles
		{
			WS_EX_TOPMOST = 0x00000008,
			WS_EX_TOOLWINDOW = 0x00000080,
			WS_EX_LAYERED = 0x00080000,
			WS_EX_NOACTIVATE = 0x08000000,
		}

		internal enum MONITOR_DPI_TYPE
		{
			MDT_EFFECTIVE_DPI = 0,
			MDT_ANGULAR_DPI = 1,
			MDT_RAW_DPI = 2,
			MDT_DEFAULT = MDT_EFFECTIVE_DPI,
		}
		#endregion

		#region structures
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

		[StructLayout(LayoutKind.Sequential)]
		internal struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;

			public RECT(Rectangle r)
			{
				left = r.Left;
				top = r.Top;
				right = r.Right;
				bottom = r.Bottom;
			}

			public Rectangle ToRectangle()
			{
				return Rectangle.FromLTRB(left, top, right, bottom);
			}
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct BLENDFUNCTION
		{
			public byte BlendOp;
			public byte BlendFlags;
			public byte SourceConstantAlpha;
			public byte AlphaFormat;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct TRACKMOUSEEVENT
		{
			public int cbSize;
			public uint dwFlags;
			public IntPtr hwndTrack;
			public uint dwHoverTime;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		internal struct LOGFONT_S
		{
			public int lfHeight;
			public int lfWidth;
			public int lfEscapement;
			public int lfOrientation;
			public int lfWeight;
			public byte lfItalic;
			public byte lfUnderline;
			public byte lfStrikeOut;
			public byte lfCharSet;
			public byte lfOutPrecision;
			public byte lfClipPrecision;
			public byte lfQuality;
			public byte lfPitchAndFamily;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string lfFaceName;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		internal struct NONCLIENTMETRICS
		{
			public uint cbSize;
			public int iBorderWidth;
			public int iScrollWidth;
			public int iScrollHeight;
			public int iCaptionWidth;
			public int iCaptionHeight;
			public LOGFONT_S lfCaptionFont;
			public int iSmCaptionWidth;
			public int iSmCaptionHeight;
			public LOGFONT_S lfSmCaptionFont;
			public int iMenuWidth;
			public int iMenuHeight;
			public LOGFONT_S lfMenuFont;
			public LOGFONT_S lfStatusFont;
			public LOGFONT_S lfMessageFont;
		}
		#endregion

		#region macros
		internal static int GET_X_LPARAM(IntPtr lParam)
		{
			return unchecked((short)(long)lParam);
		}

		internal static int GET_Y_LPARAM(IntPtr lParam)
		{
			return unchecked((short)((long)lParam >> 16));
		}
		#endregion

		#region user32
		[DllImport("user32.dll")]
		internal static extern bool AnimateWindow(IntPtr hWnd, int dwTime, uint dwFlags);

		[DllImport("user32.dll")]
		internal static extern bool DestroyMenu(IntPtr hMenu);

		[DllImport("user32.dll")]
		internal static extern bool SetMenu(IntPtr hWnd, IntPtr hMenu);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetMenu(IntPtr hWnd);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetActiveWindow();

		[DllImport("user32.dll")]
		internal static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern int GetMenuString(IntPtr hMenu, uint uIDItem, StringBuilder lpString, int nMaxCount, uint uFlag);

		[DllImport("user32.dll")]
		internal static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

		[DllImport("user32.dll")]
		internal static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern IntPtr LoadBitmap(IntPtr hInstance, IntPtr lpBitmapName);

		[DllImport("user32.dll")]
		internal static extern IntPtr WindowFromPoint(POINT pt);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

		[DllImport("user32.dll")]
		internal static extern bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref POINT pptDst, ref SIZE psize, IntPtr hdcSrc, ref POINT pprSrc, int crKey, ref BLENDFUNCTION pblend, int dwFlags);

		[DllImport("user32.dll")]
		internal static extern short GetKeyState(int nVirtKey);

		[DllImport("user32.dll")]
		internal static extern int GetSysColor(int nIndex);

		[DllImport("user32.dll")]
		internal static extern bool TrackMouseEvent(ref TRACKMOUSEEVENT lpEventTrack);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern bool SystemParametersInfo(int uiAction, int uiParam, ref NONCLIENTMETRICS pvParam, int fWinIni);

		[DllImport("user32.dll")]
		internal static extern int ToUnicodeEx(uint wVirtKey, uint wScanCode, byte[] lpKeyState, [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pwszBuff, int cchBuff, uint wFlags, IntPtr dwhkl);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetKeyboardLayout(IntPtr idThread);

		[DllImport("user32.dll")]
		internal static extern IntPtr MonitorFromWindow(IntPtr hwnd, uint dwFlags);
		#endregion

		#region gdi32
		[DllImport("gdi32.dll")]
		internal static extern IntPtr CreateCompatibleDC(IntPtr hDC);

		// the display's information context is the GDI stand-in's screen DC (stubs/Gdi32), which answers its
		// capabilities and is deleted there, as in the shared framework; any other DC is Windows' gdi32's
		internal static IntPtr CreateIC(string lpszDriver, string lpszDevice, IntPtr lpszOutput, IntPtr lpInitData) =>
			string.Equals(lpszDriver, "DISPLAY", StringComparison.OrdinalIgnoreCase)
				? Gdi32.CreateDC(lpszDriver, lpszDevice)
				: NativeCreateIC(lpszDriver, lpszDevice, lpszOutput, lpInitData);

		[DllImport("gdi32.dll", CharSet = CharSet.Auto, EntryPoint = "CreateIC")]
		private static extern IntPtr NativeCreateIC(string lpszDriver, string lpszDevice, IntPtr lpszOutput, IntPtr lpInitData);

		[DllImport("gdi32.dll")]
		internal static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

		[DllImport("gdi32.dll")]
		internal static extern bool DeleteObject(IntPtr hObject);

		internal static bool DeleteDC(IntPtr hdc) => Gdi32.DeleteDC(hdc) || NativeDeleteDC(hdc);

		[DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
		private static extern bool NativeDeleteDC(IntPtr hdc);

		internal static int GetDeviceCaps(IntPtr hdc, int nIndex) =>
			Gdi32.IsScreenDC(hdc) ? Gdi32.GetDeviceCaps(hdc, nIndex) : NativeGetDeviceCaps(hdc, nIndex);

		[DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
		private static extern int NativeGetDeviceCaps(IntPtr hdc, int nIndex);
		#endregion

		#region shcore
		[DllImport("shcore.dll")]
		internal static extern int GetDpiForMonitor(IntPtr hmonitor, MONITOR_DPI_TYPE dpiType, out int dpiX, out int dpiY);
		#endregion
	}
}
