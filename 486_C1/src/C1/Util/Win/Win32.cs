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

			internal POINT(int x, int y)
			{
				this.x = x;
				this.y = y;
			}

			internal POINT(Point p) : this(p.X, p.Y)
			{
			}
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct SIZE
		{
			public int cx;
			public int cy;

			internal SIZE(int cx, int cy)
			{
				this.cx = cx;
				this.cy = cy;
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

		// The ribbon form's declarations (C1RibbonForm, RibbonShadowManager, WinUtil): window styles and
		// frames, the non-client messages' structures, menus, capture and painting.
		internal const int WS_MAXIMIZE = 0x01000000;
		internal const int WS_MINIMIZE = 0x20000000;
		internal const int HWND_TOPMOST = -1;
		internal const uint GW_HWNDFIRST = 0;
		internal const uint GW_HWNDNEXT = 2;

		[StructLayout(LayoutKind.Sequential)]
		internal struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;

			internal RECT(Rectangle r)
			{
				left = r.Left;
				top = r.Top;
				right = r.Right;
				bottom = r.Bottom;
			}

			internal int Width { get { return right - left; } }

			internal int Height { get { return bottom - top; } }

			internal Rectangle ToRectangle()
			{
				return Rectangle.FromLTRB(left, top, right, bottom);
			}

			/// <summary>Moves each edge inwards by the given amounts.</summary>
			internal void Deflate(int l, int t, int r, int b)
			{
				left += l;
				top += t;
				right -= r;
				bottom -= b;
			}

			public static explicit operator RECT(Rectangle r)
			{
				return new RECT(r);
			}

			public static explicit operator Rectangle(RECT r)
			{
				return r.ToRectangle();
			}
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct WINDOWPOS
		{
			public IntPtr hwnd;
			public IntPtr hwndInsertAfter;
			public int x;
			public int y;
			public int cx;
			public int cy;
			public int flags;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct NCCALCSIZE_PARAMS
		{
			public RECT windowNewRect;
			public RECT windowOldRect;
			public RECT clientOldRect;
			public IntPtr lppos;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct TITLEBARINFOEX
		{
			public int cbSize;
			public RECT rcTitleBar;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
			public int[] rgstate;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
			public RECT[] rgrect;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct WINDOWINFO
		{
			public int cbSize;
			public RECT rcWindow;
			public RECT rcClient;
			public int dwStyle;
			public int dwExStyle;
			public int dwWindowStatus;
			public int cxWindowBorders;
			public int cyWindowBorders;
			public ushort atomWindowType;
			public ushort wCreatorVersion;

			internal static WINDOWINFO CreateInitialized()
			{
				WINDOWINFO wi = new WINDOWINFO();
				wi.cbSize = Marshal.SizeOf(typeof(WINDOWINFO));
				return wi;
			}
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct TRACKMOUSEEVENT
		{
			public int cbSize;
			public uint dwFlags;
			public IntPtr hwndTrack;
			public int dwHoverTime;

			internal static TRACKMOUSEEVENT CreateInitialized()
			{
				TRACKMOUSEEVENT t = new TRACKMOUSEEVENT();
				t.cbSize = Marshal.SizeOf(typeof(TRACKMOUSEEVENT));
				return t;
			}
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct ANIMATIONINFO
		{
			public int cbSize;
			public int iMinAnimate;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct OSVERSIONINFOEX
		{
			public uint dwOSVersionInfoSize;
			public uint dwMajorVersion;
			public uint dwMinorVersion;
			public uint dwBuildNumber;
			public uint dwPlatformId;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string szCSDVersion;
			public ushort wServicePackMajor;
			public ushort wServicePackMinor;
			public ushort wSuiteMask;
			public byte wProductType;
			public byte wReserved;
		}

		internal static int GET_X_LPARAM(IntPtr lParam)
		{
			return (short)((long)lParam & 0xFFFF);
		}

		internal static int GET_Y_LPARAM(IntPtr lParam)
		{
			return (short)(((long)lParam >> 16) & 0xFFFF);
		}

		internal static int LOWORDU(IntPtr value)
		{
			return (int)((long)value & 0xFFFF);
		}

		internal static int HIWORDU(IntPtr value)
		{
			return (int)(((long)value >> 16) & 0xFFFF);
		}

		internal static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
		{
			return SendMessage(hWnd, msg, new IntPtr(wParam), new IntPtr(lParam));
		}

		internal static bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags)
		{
			return SetWindowPos(hWnd, hWndInsertAfter, x, y, cx, cy, (int)flags);
		}

		[DllImport("user32.dll")]
		internal static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		internal static extern int GetWindowLong(IntPtr hWnd, int index);

		[DllImport("user32.dll")]
		internal static extern int SetWindowLong(IntPtr hWnd, int index, int value);

		[DllImport("user32.dll")]
		internal static extern IntPtr SetWindowLongPtr(IntPtr hWnd, int index, IntPtr value);

		[DllImport("user32.dll")]
		internal static extern int GetClassLong(IntPtr hWnd, int index);

		[DllImport("user32.dll")]
		internal static extern bool GetWindowInfo(IntPtr hWnd, ref WINDOWINFO info);

		[DllImport("user32.dll")]
		internal static extern bool GetWindowRect(IntPtr hWnd, ref RECT rect);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetWindowDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetWindow(IntPtr hWnd, uint cmd);

		[DllImport("user32.dll")]
		internal static extern IntPtr WindowFromPoint(POINT pt);

		[DllImport("user32.dll")]
		internal static extern bool MoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint);

		[DllImport("user32.dll")]
		internal static extern bool RedrawWindow(IntPtr hWnd, IntPtr rcUpdate, IntPtr hrgnUpdate, int flags);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetSystemMenu(IntPtr hWnd, bool revert);

		[DllImport("user32.dll")]
		internal static extern bool EnableMenuItem(IntPtr hMenu, int idEnableItem, int enable);

		[DllImport("user32.dll")]
		internal static extern int TrackPopupMenu(IntPtr hMenu, int flags, int x, int y, int reserved, IntPtr hWnd, IntPtr rect);

		[DllImport("user32.dll")]
		internal static extern bool TrackMouseEvent(ref TRACKMOUSEEVENT tme);

		[DllImport("user32.dll")]
		internal static extern IntPtr SetCapture(IntPtr hWnd);

		[DllImport("user32.dll")]
		internal static extern bool ReleaseCapture();

		[DllImport("user32.dll")]
		internal static extern bool SystemParametersInfo(int action, int param, ref ANIMATIONINFO info, int winIni);

		[DllImport("user32.dll")]
		internal static extern void DisableProcessWindowsGhosting();

		[DllImport("gdi32.dll")]
		internal static extern IntPtr CreateRectRgnIndirect(ref RECT rect);

		[DllImport("gdi32.dll")]
		internal static extern int SelectClipRgn(IntPtr hdc, IntPtr hrgn);

		[DllImport("gdi32.dll")]
		internal static extern bool BitBlt(IntPtr hdc, int x, int y, int width, int height, IntPtr hdcSrc, int srcX, int srcY, int rop);

		[DllImport("ntdll.dll")]
		internal static extern int RtlGetVersion(ref OSVERSIONINFOEX versionInfo);
	}
}
