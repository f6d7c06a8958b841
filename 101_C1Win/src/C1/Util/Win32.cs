/*
 * Collects Win32 window-style, message and raster constants, P/Invoke declarations for user32 and
 * gdi32, and helpers that pack and unpack the 16-bit halves of message parameters. The masked text
 * box sends edit-control messages through SendMessage, and popup controls combine the WS_ style
 * bits in their CreateParams. SuppressUnmanagedCodeSecurity lets calls into these imports skip the
 * runtime's stack walk for unmanaged-code permission.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace  C1.Util
{
	/// <summary>
	/// Provides wrappers for most commonly used constants and API functions 
	/// from the Win32 API.
	/// </summary>
	[SuppressUnmanagedCodeSecurity] 	// allow calling unmanaged methods
	internal class Win32
	{
		#region constants

		/// <summary>
		/// Values follow the Win32 headers and the style bits are ORed together; WS_POPUP is uint
		/// because its top bit does not fit a positive int, so callers cast the combined value with
		/// unchecked.
		/// </summary>
		internal const int WS_EX_CLIENTEDGE = 0x0200;
		internal const int WS_EX_LAYOUTRTL = 0x400000;
		internal const int WS_BORDER = 0x800000;
		internal const int WS_VSCROLL = 2097152;
		internal const int WS_CHILD = 0x40000000;
		internal const int WS_EX_TOPMOST = 0x8;
		internal const int WS_EX_TOOLWINDOW = 0x80;
		internal const int WS_HSCROLL = 1048576;
		internal const uint WS_POPUP = 0x80000000;
		internal const int WM_ERASEBKGND = 0x0014;
		internal const int WM_KEYDOWN = 256;
		internal const int WM_LBUTTONDOWN = 513;
		internal const int WM_LBUTTONUP = 514;
		internal const int EM_CHARFROMPOS = 215;
		internal const int EM_LINEFROMCHAR = 201;
		internal const int EM_GETLINECOUNT = 186;
		internal const int SRCCOPY = 13369376;
		internal const int SW_ERASE = 0x0001;
		internal const int SW_INVALIDATE = 0x0002;
		internal const int SW_SCROLLCHILDREN = 0x0004;
		internal const int SWP_NOSIZE = 0x0001;
		internal const int SWP_NOMOVE = 0x0002;
		internal const int WM_MOUSEMOVE = 512;
		internal const int EM_GETSEL = 176;
		internal const int EM_SETSEL = 177;
		internal const int WM_CANCELMODE = 31;
		internal const int WM_CONTEXTMENU = 123;
		internal const int DLGC_WANTARROWS = 0x0001;
		internal const int WM_GETDLGCODE = 0x0087;

		#endregion

		/// <summary>
		/// Binds SendMessageW by its exact name; every argument is pointer-sized, so this one
		/// signature serves all messages, and results such as the line index from EM_LINEFROMCHAR
		/// come back in the IntPtr.
		/// </summary>
		[DllImport("USER32.DLL", EntryPoint="SendMessageW", CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);
		[DllImport("USER32.DLL",CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern IntPtr MoveWindow(IntPtr hWnd, int x, int y, int nWidth, int nHeight, int bRepaint);
		[DllImport("USER32.DLL",CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern IntPtr SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, int flags);
		/// <summary>
		/// A DC obtained here is given back with ReleaseDC for the same window.
		/// </summary>
		[DllImport("USER32.DLL",CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern IntPtr GetDC(IntPtr hWnd);
		[DllImport("USER32.DLL",CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
		/// <summary>
		/// prcUpdate is marshalled both ways, so the rectangle invalidated by the scroll is
		/// returned to the caller; flags take the SW_ values above.
		/// </summary>
		[DllImport("USER32.DLL",CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern int ScrollWindowEx(IntPtr hWnd, int dx, int dy, ref RECT prcScroll, ref RECT prcClip, IntPtr hrgnUpdate, [In, Out]ref RECT prcUpdate, int flags);
		[DllImport("GDI32.DLL",CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern bool BitBlt(IntPtr hDC, int x, int y, int nWidth, int nHeight, IntPtr hSrcDC, int xSrc, int ySrc, int dwRop);
		/// <summary>
		/// Memory DCs and bitmaps made by these calls are freed with DeleteDC and DeleteObject;
		/// SelectObject returns the object it replaced in the DC.
		/// </summary>
		[DllImport("GDI32.DLL",CharSet=CharSet.Auto, ExactSpelling=true)]
		public static extern IntPtr CreateCompatibleDC(IntPtr hDC);
		[DllImport("GDI32.DLL",CharSet=CharSet.Auto, ExactSpelling=true)]
		public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int nWidth, int nHeight);
		[DllImport("GDI32.DLL",CharSet=CharSet.Auto, ExactSpelling=true)]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
		[DllImport("GDI32.DLL",CharSet=CharSet.Auto, ExactSpelling=true)]
		public static extern bool DeleteObject(IntPtr hObject);
		[DllImport("GDI32.DLL",CharSet=CharSet.Auto, ExactSpelling=true)]
		public static extern bool DeleteDC(IntPtr hDC);
		[DllImport("USER32.DLL",CharSet=CharSet.Auto, ExactSpelling=true)]
		public static extern int SetParent(int hWndChild, int hWndNewParent);                

		/// <summary>
		/// The zero handle; used as the insert-after window, it places a window at the top of the Z
		/// order.
		/// </summary>
		internal static IntPtr HWND_TOP = IntPtr.Zero;
                            
		/// <summary>
		/// Return a Point structure encoded as an IntPtr.
		/// </summary>
		/// <param name="pt"></param>
		/// <returns></returns>
		internal static IntPtr IntPtrFromPoint(System.Drawing.Point pt)
		{
			// Packs x into the low word and y into the high word. For example (3, 2) becomes
			// 0x20003. x is masked to its low word, so a negative x leaves y intact.
			return (IntPtr)((pt.X & 0xffff) | (pt.Y << 16));
		}
		/// <summary>
		/// Reverses IntPtrFromPoint, so 0x20003 gives (3, 2); the y half comes from an arithmetic
		/// shift and keeps its sign.
		/// </summary>
		internal static System.Drawing.Point PointFromIntPtr(IntPtr intPtr)
		{
			return new System.Drawing.Point(((int)intPtr & 0xffff), (int)intPtr >> 16);
		}

		/// <summary>
		/// Unsigned high word: HIWORD(0x20003) is 2 and LOWORD of the same value is 3; the mask
		/// keeps each result within 0 to 65535.
		/// </summary>
		internal static int HIWORD(int n)
		{
			return (n >> 16) & 0xffff;
		}
		internal static int HIWORD(IntPtr n)
		{
			return HIWORD((int)n);
		}

		internal static int LOWORD(int n)
		{
			return n & 0xffff;
		}
		internal static int LOWORD(IntPtr n)
		{
			return LOWORD((int)n);
		}


		/// <summary>
		/// Fields are declared in Win32 RECT order so the struct can be passed by ref to
		/// ScrollWindowEx; right and bottom are exclusive edges, so FromXYWH(10, 20, 30, 40) gives
		/// right 40 and bottom 60.
		/// </summary>
		internal struct RECT
		{
			internal int	left; 
			internal int	top; 
			internal int	right; 
			internal int	bottom;
			internal RECT(int left, int top, int right, int bottom)
			{
				this.left = left;
				this.top = top;
				this.right = right;
				this.bottom = bottom;
			}
			internal RECT(System.Drawing.Rectangle r)
			{
				left	= r.Left;
				top		= r.Top;
				right	= r.Left + r.Width;
				bottom  = r.Top + r.Height;
			}
			internal static RECT FromXYWH(int x, int y, int width, int height)
			{
				return new RECT(x, y, x + width, y + height);
			}
		}
	}
}
