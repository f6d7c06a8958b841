// The Windows API declarations of the input controls (C1.Util.Win.Win32 as this assembly's files name it): each
// control assembly compiles its own internal copy, and the framework's (266_C1) holds only a few of these
// members, so this one is written from the callers here: window, region, caret and edit-control messages, the
// visual-styles (uxtheme) drawing of the themed borders, DWM, IME, the version check and the GDI font enumeration
// and text drawing of the font picker.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Util.Win
{
	internal static class Win32
	{
		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;

			public RECT(int left, int top, int right, int bottom)
			{
				this.left = left;
				this.top = top;
				this.right = right;
				this.bottom = bottom;
			}

			public RECT(Rectangle r)
				: this(r.Left, r.Top, r.Right, r.Bottom)
			{
			}

			public int Width
			{
				get { return right - left; }
			}

			public int Height
			{
				get { return bottom - top; }
			}

			public void Offset(int dx, int dy)
			{
				left += dx;
				right += dx;
				top += dy;
				bottom += dy;
			}

			public void Deflate(int dx, int dy)
			{
				Deflate(dx, dy, dx, dy);
			}

			public void Deflate(int dLeft, int dTop, int dRight, int dBottom)
			{
				left += dLeft;
				top += dTop;
				right -= dRight;
				bottom -= dBottom;
			}

			public Rectangle ToRectangle()
			{
				return Rectangle.FromLTRB(left, top, right, bottom);
			}
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct WINDOWPOS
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
		public struct NCCALCSIZE_PARAMS
		{
			public RECT windowNewRect;
			public RECT windowOldRect;
			public RECT clientOldRect;
			public IntPtr lppos;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct TEXTMETRIC
		{
			public int tmHeight;
			public int tmAscent;
			public int tmDescent;
			public int tmInternalLeading;
			public int tmExternalLeading;
			public int tmAveCharWidth;
			public int tmMaxCharWidth;
			public int tmWeight;
			public int tmOverhang;
			public int tmDigitizedAspectX;
			public int tmDigitizedAspectY;
			public char tmFirstChar;
			public char tmLastChar;
			public char tmDefaultChar;
			public char tmBreakChar;
			public byte tmItalic;
			public byte tmUnderlined;
			public byte tmStruckOut;
			public byte tmPitchAndFamily;
			public byte tmCharSet;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct OSVERSIONINFOEX
		{
			public int dwOSVersionInfoSize;
			public int dwMajorVersion;
			public int dwMinorVersion;
			public int dwBuildNumber;
			public int dwPlatformId;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string szCSDVersion;
			public ushort wServicePackMajor;
			public ushort wServicePackMinor;
			public ushort wSuiteMask;
			public byte wProductType;
			public byte wReserved;
		}

		/// <summary>The window messages the controls compare with.</summary>
		public enum WinMessages
		{
			WM_LBUTTONDOWN = 0x0201,
		}

		// window messages
		public const int WM_ENABLE = 0x000A;
		public const int WM_NCCALCSIZE = 0x0083;
		public const int WM_NCPAINT = 0x0085;

		// hit tests
		public const int HTTRANSPARENT = -1;
		public const int HTNOWHERE = 0;
		public const int HTCLIENT = 1;

		// edit control messages
		public const int EM_GETRECT = 0x00B2;
		public const int EM_SETRECT = 0x00B3;
		public const int EM_SETRECTNP = 0x00B4;
		public const int EM_SCROLLCARET = 0x00B7;
		public const int EM_GETLINECOUNT = 0x00BA;
		public const int EM_GETFIRSTVISIBLELINE = 0x00CE;
		public const int EM_SETMARGINS = 0x00D3;
		public const int EC_LEFTMARGIN = 0x0001;
		public const int EC_RIGHTMARGIN = 0x0002;

		// window styles
		public const int GWL_STYLE = -16;
		public const int GWL_EXSTYLE = -20;
		public const int WS_VSCROLL = 0x00200000;
		public const int WS_HSCROLL = 0x00100000;
		public const int WS_EX_LEFTSCROLLBAR = 0x00004000;

		// SetWindowPos
		public const uint SWP_NOSIZE = 0x0001;
		public const uint SWP_NOMOVE = 0x0002;
		public const uint SWP_NOZORDER = 0x0004;
		public const uint SWP_NOACTIVATE = 0x0010;
		public const uint SWP_FRAMECHANGED = 0x0020;
		public const uint SWP_NOOWNERZORDER = 0x0200;

		// regions
		public const int RGN_XOR = 3;

		// DrawText
		public const int DT_CENTER = 0x0001;
		public const int DT_VCENTER = 0x0004;
		public const int DT_SINGLELINE = 0x0020;

		public static int GET_X_LPARAM(IntPtr lParam)
		{
			return (short)((long)lParam & 0xFFFF);
		}

		public static int GET_Y_LPARAM(IntPtr lParam)
		{
			return (short)(((long)lParam >> 16) & 0xFFFF);
		}

		public static int GET_WHEEL_DELTA_WPARAM(IntPtr wParam)
		{
			return (short)(((long)wParam >> 16) & 0xFFFF);
		}

		public static readonly bool IsWin32 = Environment.OSVersion.Platform == PlatformID.Win32NT;

		/// <summary>Whether the Tab key is down (the focus came with Tab).</summary>
		public static bool IsTabKeyPressed()
		{
			return (GetKeyState((int)Keys.Tab) & 0x8000) != 0;
		}

		[DllImport("user32.dll")]
		public static extern short GetKeyState(int virtualKey);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		public static IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
		{
			return SendMessage(hWnd, (int)msg, wParam, lParam);
		}

		[DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessageRect(IntPtr hWnd, int msg, IntPtr wParam, ref RECT lParam);

		// off Win32 (Mono has no user32) nothing is posted
		public static bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam) => IsWin32 && PostMessageNative(hWnd, msg, wParam, lParam);

		[DllImport("user32.dll", EntryPoint = "PostMessage", CharSet = CharSet.Auto)]
		private static extern bool PostMessageNative(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);

		// off Win32 the query fails (callers take a failed query as no rectangle)
		public static bool GetWindowRect(IntPtr hWnd, ref RECT rect) => IsWin32 && GetWindowRectNative(hWnd, ref rect);

		[DllImport("user32.dll", EntryPoint = "GetWindowRect")]
		private static extern bool GetWindowRectNative(IntPtr hWnd, ref RECT rect);

		[DllImport("user32.dll")]
		public static extern bool GetClientRect(IntPtr hWnd, ref RECT rect);

		// off Win32 no window is re-parented: its callers detach a drop-down or popup form, which without a parent
		// is top-level already
		public static IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent) => IsWin32 ? SetParentNative(hWndChild, hWndNewParent) : IntPtr.Zero;

		[DllImport("user32.dll", EntryPoint = "SetParent")]
		private static extern IntPtr SetParentNative(IntPtr hWndChild, IntPtr hWndNewParent);

		// off Win32 the focused window, a child window and a root window are found among the program's controls
		// (ManagedWindows, the framework's file linked in)
		public static IntPtr GetFocus() => IsWin32 ? GetFocusNative() : ManagedWindows.Focus();

		[DllImport("user32.dll", EntryPoint = "GetFocus")]
		private static extern IntPtr GetFocusNative();

		public static bool IsChild(IntPtr hWndParent, IntPtr hWnd) => IsWin32 ? IsChildNative(hWndParent, hWnd) : ManagedWindows.IsChild(hWndParent, hWnd);

		[DllImport("user32.dll", EntryPoint = "IsChild")]
		private static extern bool IsChildNative(IntPtr hWndParent, IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int GetWindowLong(IntPtr hWnd, int index);

		public static IntPtr GetAncestor(IntPtr hWnd, uint flags) => IsWin32 ? GetAncestorNative(hWnd, flags) : ManagedWindows.Root(hWnd);

		[DllImport("user32.dll", EntryPoint = "GetAncestor")]
		private static extern IntPtr GetAncestorNative(IntPtr hWnd, uint flags);

		// off Win32 (Mono has no user32) no window DC is handed out: the text box's and the drop-down form's
		// non-client painting then skip the border and the combo measures its items on its own graphics; the other
		// callers (the text box's and the picture box's focus rectangles, DrawUtil.DrawBorder, the label's border and
		// preferred size) still need a window DC (Graphics.FromHdc throws on a zero one)
		public static IntPtr GetWindowDC(IntPtr hWnd) => IsWin32 ? GetWindowDCNative(hWnd) : IntPtr.Zero;

		[DllImport("user32.dll", EntryPoint = "GetWindowDC")]
		private static extern IntPtr GetWindowDCNative(IntPtr hWnd);

		public static int ReleaseDC(IntPtr hWnd, IntPtr hdc) => IsWin32 ? ReleaseDCNative(hWnd, hdc) : 0;

		[DllImport("user32.dll", EntryPoint = "ReleaseDC")]
		private static extern int ReleaseDCNative(IntPtr hWnd, IntPtr hdc);

		[DllImport("user32.dll")]
		public static extern bool ReleaseCapture();

		// off Win32 the caret is the one Mono's text box draws itself
		public static bool ShowCaret(IntPtr hWnd) => IsWin32 && ShowCaretNative(hWnd);

		[DllImport("user32.dll", EntryPoint = "ShowCaret")]
		private static extern bool ShowCaretNative(IntPtr hWnd);

		public static bool HideCaret(IntPtr hWnd) => IsWin32 && HideCaretNative(hWnd);

		[DllImport("user32.dll", EntryPoint = "HideCaret")]
		private static extern bool HideCaretNative(IntPtr hWnd);

		// off Win32 there is no beep
		public static bool MessageBeep(int type) => IsWin32 && MessageBeepNative(type);

		[DllImport("user32.dll", EntryPoint = "MessageBeep")]
		private static extern bool MessageBeepNative(int type);

		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateRectRgnIndirect(ref RECT rect);

		[DllImport("gdi32.dll")]
		public static extern int CombineRgn(IntPtr hrgnDest, IntPtr hrgnSrc1, IntPtr hrgnSrc2, int mode);

		[DllImport("gdi32.dll")]
		public static extern int SelectClipRgn(IntPtr hdc, IntPtr hrgn);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr hObject);

		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hObject);

		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		public static extern bool GetTextMetrics(IntPtr hdc, ref TEXTMETRIC tm);

		[DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr OpenThemeData(IntPtr hWnd, string classList);

		[DllImport("uxtheme.dll")]
		public static extern IntPtr CloseThemeData(IntPtr hTheme);

		[DllImport("uxtheme.dll")]
		public static extern bool IsAppThemed();

		[DllImport("uxtheme.dll")]
		public static extern bool IsThemeActive();

		[DllImport("uxtheme.dll")]
		public static extern IntPtr DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int partId, int stateId, ref RECT rect, IntPtr clipRect);

		[DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr DrawThemeText(IntPtr hTheme, IntPtr hdc, int partId, int stateId, string text, int count, int textFlags, int textFlags2, ref RECT rect);

		[DllImport("uxtheme.dll")]
		public static extern IntPtr DrawThemeParentBackground(IntPtr hWnd, IntPtr hdc, ref RECT rect);

		[DllImport("uxtheme.dll")]
		public static extern IntPtr GetThemeBackgroundRegion(IntPtr hTheme, IntPtr hdc, int partId, int stateId, ref RECT rect, ref IntPtr region);

		[DllImport("uxtheme.dll")]
		public static extern bool IsThemeBackgroundPartiallyTransparent(IntPtr hTheme, int partId, int stateId);

		[DllImport("dwmapi.dll")]
		public static extern int DwmIsCompositionEnabled(ref bool enabled);

		[DllImport("ntdll.dll")]
		public static extern int RtlGetVersion(ref OSVERSIONINFOEX versionInfo);

		[DllImport("imm32.dll")]
		public static extern IntPtr ImmGetContext(IntPtr hWnd);

		[DllImport("imm32.dll")]
		public static extern bool ImmGetOpenStatus(IntPtr hImc);

		// GDI fonts: the font list of the font picker (096's C1FontListBox and FontInfoCollection) enumerates the
		// installed families and draws each name in its own font
		public const byte DEFAULT_CHARSET = 1;
		public const byte SYMBOL_CHARSET = 2;
		public const uint TRUETYPE_FONTTYPE = 0x0004;
		public const uint NTM_ITALIC = 0x00000001;
		public const uint NTM_BOLD = 0x00000020;
		public const uint NTM_REGULAR = 0x00000040;
		public const uint NTM_PS_OPENTYPE = 0x00020000;
		public const uint NTM_TT_OPENTYPE = 0x00040000;
		public const int TRANSPARENT = 1;

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public class LOGFONT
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

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct ENUMLOGFONTEX
		{
			public LOGFONT elfLogFont;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string elfFullName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string elfStyle;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string elfScript;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct NEWTEXTMETRIC
		{
			public int tmHeight;
			public int tmAscent;
			public int tmDescent;
			public int tmInternalLeading;
			public int tmExternalLeading;
			public int tmAveCharWidth;
			public int tmMaxCharWidth;
			public int tmWeight;
			public int tmOverhang;
			public int tmDigitizedAspectX;
			public int tmDigitizedAspectY;
			public char tmFirstChar;
			public char tmLastChar;
			public char tmDefaultChar;
			public char tmBreakChar;
			public byte tmItalic;
			public byte tmUnderlined;
			public byte tmStruckOut;
			public byte tmPitchAndFamily;
			public byte tmCharSet;
			public uint ntmFlags;
			public uint ntmSizeEM;
			public uint ntmCellHeight;
			public uint ntmAvgWidth;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct FONTSIGNATURE
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public uint[] fsUsb;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
			public uint[] fsCsb;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct NEWTEXTMETRICEX
		{
			public NEWTEXTMETRIC ntmTm;
			public FONTSIGNATURE ntmFontSig;
		}

		public delegate int EnumFontExDelegate(ref ENUMLOGFONTEX lpelfe, ref NEWTEXTMETRICEX lpntme, uint fontType, int lParam);

		[DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
		public static extern int EnumFontFamiliesEx(IntPtr hdc, [In] LOGFONT lpLogfont, EnumFontExDelegate lpEnumFontFamExProc, IntPtr lParam, uint dwFlags);

		[DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr CreateFontIndirect([In] LOGFONT lplf);

		[DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
		public static extern bool GetTextExtentPoint32(IntPtr hdc, string lpString, int c, ref Size lpSize);

		[DllImport("gdi32.dll")]
		public static extern int SetBkMode(IntPtr hdc, int mode);

		[DllImport("gdi32.dll")]
		public static extern int SetTextColor(IntPtr hdc, int color);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		public static extern int DrawText(IntPtr hdc, string lpchText, int cchText, ref RECT lprc, uint format);
	}
}
