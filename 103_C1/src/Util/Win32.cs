/*
 * Gathers Win32 constants (ShowWindow commands, window and edit styles, message IDs, SetWindowPos
 * and ScrollWindowEx flags, window-long indices) together with P/Invoke declarations for user32
 * and gdi32. It also holds helpers that pack and unpack the 16-bit halves of message parameters,
 * and small RECT and POINT types for marshaling. The GDI imports are meant to be used together in
 * a fixed order: get or create a DC, select a bitmap, draw or BitBlt, then restore and free. Every
 * handle obtained must be released through its matching call.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace C1.Util.Win
{
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal partial class Win32
	{

		#region ** constants

		/// <summary>
		/// ShowWindow nCmdShow values. Several names share one value (SW_NORMAL and SW_SHOWNORMAL
		/// are both 1, SW_MAX equals SW_FORCEMINIMIZE at 11), so a switch can list only one name
		/// per value.
		/// </summary>
		internal const uint SW_HIDE = 0;
		internal const uint SW_SHOWNORMAL = 1;
		internal const uint SW_NORMAL = 1;
		internal const uint SW_SHOWMINIMIZED = 2;
		internal const uint SW_SHOWMAXIMIZED = 3;
		internal const uint SW_MAXIMIZE = 3;
		internal const uint SW_SHOWNOACTIVATE = 4;
		internal const uint SW_SHOW = 5;
		internal const uint SW_MINIMIZE = 6;
		internal const uint SW_SHOWMINNOACTIVE = 7;
		internal const uint SW_SHOWNA = 8;
		internal const uint SW_RESTORE = 9;
		internal const uint SW_SHOWDEFAULT = 10;
		internal const uint SW_FORCEMINIMIZE = 11;
		internal const uint SW_MAX = 11;

		/// <summary>
		/// Style bits are OR-ed into the GWL_STYLE word and WS_EX_ bits into GWL_EXSTYLE.
		/// WS_TABSTOP and WS_MAXIMIZEBOX share 0x00010000, so that bit's meaning depends on the
		/// kind of window.
		/// </summary>
		internal const int WS_TABSTOP = 0x00010000;
		internal const int WS_BORDER = 0x00800000;
		internal const int WS_VSCROLL = 0x00200000;
		internal const int WS_CHILD = 0x40000000;
		internal const int WS_EX_TOPMOST = 0x00000008;
		internal const int WS_EX_TOOLWINDOW = 0x00000080;
		internal const int WS_EX_CLIENTEDGE = 0x00000200;
		internal const int WS_EX_RTLREADING = 0x00002000;
		internal const int WS_EX_LEFTSCROLLBAR = 0x00004000;
		internal const int WS_EX_STATICEDGE = 0x00020000;
		internal const int WS_EX_APPWINDOW = 0x00040000;
		internal const int WS_EX_LAYOUTRTL = 0x00400000;
		internal const int WS_EX_RIGHT = 0x00001000;
		internal const int WS_HSCROLL = 0x00100000;
		internal const int WS_CLIPSIBLINGS = 0x04000000;
		internal const int WS_MAXIMIZEBOX = 0x00010000;
		internal const int WS_CLIPCHILDREN = 0x02000000;

		/// <summary>
		/// ES_LEFT is zero, so it can't be tested with a bit AND. Left alignment is only the
		/// absence of ES_CENTER and ES_RIGHT.
		/// </summary>
		internal const int ES_LEFT = 0x0000;
		internal const int ES_CENTER = 0x0001;
		internal const int ES_RIGHT = 0x0002;
		internal const int ES_MULTILINE = 0x0004;
		internal const int ES_UPPERCASE = 0x0008;
		internal const int ES_LOWERCASE = 0x0010;
		internal const int ES_PASSWORD = 0x0020;
		internal const int ES_AUTOVSCROLL = 0x0040;
		internal const int ES_AUTOHSCROLL = 0x0080;
		internal const int ES_NOHIDESEL = 0x0100;
		internal const int ES_OEMCONVERT = 0x0400;
		internal const int ES_READONLY = 0x0800;
		internal const int ES_WANTRETURN = 0x1000;
		internal const int ES_NUMBER = 0x2000;

		/// <summary>
		/// Declared uint because 0x80000000 does not fit in a positive int, so combining it with
		/// the int styles above needs a cast.
		/// </summary>
		internal const uint WS_POPUP = 0x80000000; 

		// messages
		internal const int WM_CREATE = 0x0001;
		/// <summary>
		/// Compared against Message.Msg in window procedures. The EM_ entries are edit-control
		/// messages sent with SendMessage.
		/// </summary>
		internal const int WM_DESTROY = 0x0002;
		internal const int WM_ERASEBKGND = 0x0014;
		internal const int WM_SETCURSOR = 0x0020;
		internal const int WM_MOUSEACTIVATE = 0x0021;
		internal const int WM_NOTIFY = 0x004e;
		internal const int WM_HELP = 0x0053;
		internal const int WM_NCHITTEST = 0x0084;
		internal const int WM_KEYDOWN = 0x0100;
		internal const int WM_KEYUP = 0x0101;
		internal const int WM_CHAR = 0x0102;
		internal const int WM_COMMAND = 0x0111;
		internal const int WM_IME_CHAR = 0x0286;
		internal const int WM_SYSKEYDOWN = 0x0104;
		internal const int WM_SYSKEYUP = 0x0105;
		internal const int WM_SYSCHAR = 0x0106;
		internal const int WM_LBUTTONDOWN = 0x0201;
		internal const int WM_LBUTTONUP = 0x0202;
		internal const int WM_LBUTTONDBLCLK = 0x0203;
		internal const int WM_RBUTTONDOWN = 0x0204;
		internal const int WM_RBUTTONUP = 0x0205;
		internal const int WM_RBUTTONDBLCLK = 0x0206;
		internal const int WM_MBUTTONDOWN = 0x0207;
		internal const int WM_MBUTTONUP = 0x0208;
		internal const int WM_MBUTTONDBLCLK = 0x0209;
		internal const int WM_MOUSEWHEEL = 0x020A;
		internal const int WM_CUT = 0x0300;
		internal const int WM_COPY = 0x0301;
		internal const int WM_PASTE = 0x0302;
		internal const int WM_CLEAR = 0x0303;
		internal const int WM_UNDO = 0x0304;
		internal const int EM_CHARFROMPOS = 0x00d7;
		internal const int EM_LINEFROMCHAR = 0x00c9;
		internal const int WM_CAPTURECHANGED = 0x0215;
		internal const int WM_SETFOCUS = 0x0007;
		internal const int WM_KILLFOCUS = 0x0008;
		internal const int EM_GETLINECOUNT = 0x00BA;

		/// <summary>
		/// These SW_ values are ScrollWindowEx flags that reuse the ShowWindow prefix. For example,
		/// SW_INVALIDATE (2) equals SW_SHOWMINIMIZED, so pass each one only to its own API.
		/// </summary>
		internal const int SW_ERASE = 0x4;

		// ScrollWindowEx flags
		internal const int SW_INVALIDATE = 0x2;
		internal const int SW_SCROLLCHILDREN = 0x1;

		/// <summary>
		/// Flags may be OR-ed. SWP_NOSIZE|SWP_NOMOVE|SWP_NOZORDER|SWP_FRAMECHANGED (0x27) reapplies
		/// changed frame styles without moving, sizing or reordering the window.
		/// </summary>
		internal const int SWP_NOSIZE = 0x0001;
		internal const int SWP_NOMOVE = 0x0002;
		internal const int SWP_NOZORDER = 0x0004;
		internal const int SWP_FRAMECHANGED = 0x0020;
		internal const int SWP_SHOWWINDOW = 0x0040;
		internal const int SWP_HIDEWINDOW = 0x0080;

		internal const int WM_MOUSEMOVE			= 0x0200;
		internal const int WM_MOUSEHOVER		= 0x02A1;
		internal const int WM_MOUSELEAVE		= 0x02A3;

		internal const int EM_GETSEL    		= 0x00B0;
		internal const int EM_SETSEL    		= 0x00B1;

		internal const int WM_CANCELMODE		= 0x001F;
		internal const int WM_CONTEXTMENU		= 0x007B;

		/// <summary>
		/// Returned from WM_GETDLGCODE so the dialog manager passes arrow keys to the control
		/// instead of using them for navigation.
		/// </summary>
		internal const int DLGC_WANTARROWS     = 1;
		internal const int WM_GETDLGCODE       = 0x0087;

		/// <summary>
		/// Raster-operation code passed as dwRop to BitBlt.
		/// </summary>
		internal const int SRCCOPY = unchecked((int)0x00CC0020); /* dest = source                   */

		/// <summary>
		/// Negative offsets for GetWindowLong/SetWindowLong. Changing a style means reading the
		/// word, OR-ing in or masking out a bit, then writing it back. Frame-affecting styles also
		/// need SetWindowPos with SWP_FRAMECHANGED.
		/// </summary>
		internal const int GWL_WNDPROC = (-4);
		internal const int GWL_HINSTANCE = (-6);
		internal const int GWL_HWNDPARENT = (-8);
		internal const int GWL_STYLE = (-16);
		internal const int GWL_EXSTYLE = (-20);
		internal const int GWL_USERDATA = (-21);
		internal const int GWL_ID = (-12);

		/// <summary>
		/// Return value for WM_MOUSEACTIVATE: the click is still processed but the window is not
		/// activated.
		/// </summary>
		internal const int MA_NOACTIVATE = 3;

		internal const int WM_SYSCOMMAND = 0x0112;
		internal const int WM_NCACTIVATE = 0x0086;

		internal const int WS_SIZEBOX = 0x00040000;
		internal const int CS_SAVEBITS = 0x0800;

		/// <summary>
		/// Arrive in the wParam of WM_SYSCOMMAND. Windows uses the low four bits internally, so
		/// compare wParam &amp; 0xFFF0.
		/// </summary>
		internal const int SC_CLOSE = 0xF060;
		internal const int SC_KEYMENU = 0xF100;

		/// <summary>
		/// One wheel notch. The high word of WM_MOUSEWHEEL's wParam is a signed multiple of it,
		/// e.g. 240 for two notches forward or -120 for one back. HIWORD below returns it unsigned
		/// (-120 reads as 65416), so cast to short to recover the sign.
		/// </summary>
		internal const int WHEEL_DELTA = 120;

		#endregion

		#region ** externs

		/// <summary>
		/// EntryPoint names the Unicode export directly, and ExactSpelling stops any A/W suffix
		/// search, so CharSet.Auto does not pick a variant here.
		/// </summary>
		[DllImport("USER32.DLL", EntryPoint="SendMessageW", CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);

		[DllImport("USER32.DLL", CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern IntPtr MoveWindow(IntPtr hWnd, int x, int y, int nWidth, int nHeight, int bRepaint);

		[DllImport("USER32.DLL", CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, int flags);

		/// <summary>
		/// A DC from GetDC must be given back through ReleaseDC with the same window handle, not
		/// freed with DeleteDC.
		/// </summary>
		[DllImport("USER32.DLL", CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("USER32.DLL", CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		/// <summary>
		/// prcScroll and prcClip are read by the call, and prcUpdate receives the area invalidated
		/// by the scroll. flags takes SW_SCROLLCHILDREN, SW_INVALIDATE and SW_ERASE.
		/// </summary>
		[DllImport("USER32.DLL", CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern int ScrollWindowEx(IntPtr hWnd, int dx, int dy, ref RECT prcScroll, ref RECT prcClip, IntPtr hrgnUpdate, [In, Out] ref RECT prcUpdate, int flags); // ScrollWindowEx

		[DllImport("GDI32.DLL", CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern bool BitBlt(IntPtr hDC, int x, int y, int nWidth, int nHeight, IntPtr hSrcDC, int xSrc, int ySrc, int dwRop);

		/// <summary>
		/// Off-screen drawing order: CreateCompatibleDC, CreateCompatibleBitmap, SelectObject (keep
		/// the returned old object), draw, BitBlt with SRCCOPY, select the old object back, then
		/// DeleteObject the bitmap and DeleteDC. A bitmap still selected into a DC is not deleted.
		/// </summary>
		[DllImport("GDI32.DLL", CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern IntPtr CreateCompatibleDC(IntPtr hDC);

		[DllImport("GDI32.DLL", CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern IntPtr CreateCompatibleBitmap(IntPtr	hdc,		// handle to DC
			int nWidth,	/* width of bitmap, in pixels */
			int nHeight	/* height of bitmap, in pixels */
			);

		[DllImport("GDI32.DLL", CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern IntPtr SelectObject(IntPtr hdc,IntPtr hgdiobj);

		[DllImport("GDI32.DLL", CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern bool DeleteObject(IntPtr hObject);

		[DllImport("GDI32.DLL", CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern bool DeleteDC(IntPtr hDC);

		[DllImport("USER32.DLL", CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
	
		/// <summary>
		/// Takes and returns uint, so style words with the top bit set, such as WS_POPUP, pass
		/// without a signed cast. The return value is the previous value of the slot.
		/// </summary>
		[DllImport("USER32.DLL")]
		internal static extern uint SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);

		[DllImport("USER32.DLL")]
		internal static extern uint GetWindowLong(IntPtr hWnd, int nIndex);

		[DllImport("USER32.DLL", CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern bool IsWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		internal static extern bool ShowWindow(IntPtr hWnd, uint nCmdShow);

		[DllImport("USER32.DLL")]
		internal static extern bool BringWindowToTop(IntPtr hWnd);

		[DllImport("USER32.DLL", CharSet=CharSet.Auto, ExactSpelling=true)]
		public static extern bool LockWindowUpdate(IntPtr hWnd);

		#endregion

		#region ** auxilliary functions / structures

		/// <summary>
		/// Insert-after handles for SetWindowPos: zero puts the window at the top of the Z order,
		/// and -1 places it above all non-topmost windows.
		/// </summary>
		internal static IntPtr HWND_TOP = IntPtr.Zero;
		internal static IntPtr HWND_TOPMOST = new IntPtr(-1);

		internal static IntPtr IntPtrFromPoint(Point pt)
		{
			// Packs X into the low 16 bits and Y into the high 16 bits, as mouse-message lParam
			// does; e.g. (10, 20) gives 0x0014000A. X is masked to its low word, so a negative X
			// leaves Y intact.
			return (IntPtr)((pt.X & 0xFFFF) | pt.Y << 16);
		}
		
		/// <summary>
		/// Inverse of IntPtrFromPoint. X comes back unsigned and Y sign-extended by the arithmetic
		/// shift, so 0x0014000A gives (10, 20), but an X of -1 returns as 65535.
		/// </summary>
		internal static Point PointFromIntPtr(IntPtr intPtr)
		{
			return new Point(((int)intPtr) & 0xFFFF, ((int)intPtr) >> 16);
		}

		/// <summary>
		/// Result is always 0..65535. For a wheel wParam of -120 &lt;&lt; 16 it gives 65416, not
		/// -120.
		/// </summary>
		internal static int HIWORD(int n)
		{
			return (n >> 16) & 0xffff;
		}

		/// <summary>
		/// The 64-bit path masks bits 16-31, casts to int and shifts arithmetically, so 0x80000000
		/// gives -32768. The 32-bit path shifts an unsigned value and gives 32768 for the same
		/// bits.
		/// </summary>
		internal static int HIWORD(IntPtr n)
		{
			int nWord;
			if(IntPtr.Size == 8)
				nWord = ((int) (((long)n) & 0xffff0000)) >> 16;
			else
				nWord = (int) ((((uint)n) >> 16) & 0xffff);
			return nWord;
		}

		internal static int LOWORD(int n)
		{
			return n & 0xffff;
		}

		/// <summary>
		/// Both paths keep only the low 16 bits (0..65535). The 64-bit path goes through long, so
		/// bits above 32 are dropped by the mask rather than narrowed to int first.
		/// </summary>
		internal static int LOWORD(IntPtr n)
		{
			int nWord;
			if(IntPtr.Size == 8)
				nWord = (int) (( ((long)n) & 0xffff));
			else
				nWord = (int)((uint)n & 0xffff);
			return nWord;
		}

		/// <summary>
		/// Win32 rectangle stored by edges rather than size. right and bottom lie one past the last
		/// pixel, so width is right - left.
		/// </summary>
		internal struct RECT
		{
			internal int left;
			internal int top;
			internal int right;
			internal int bottom;

			internal RECT(int left, int top, int right, int bottom)
			{
				this.left = left;
				this.top = top;
				this.right = right;
				this.bottom = bottom;
			}

			/// <summary>
			/// A Rectangle at (10, 20) that is 30 wide and 40 high gives right 40 and bottom 60.
			/// FromXYWH(10, 20, 30, 40) yields the same edges.
			/// </summary>
			internal RECT(Rectangle r)
			{
				this.left = r.Left;
				this.top = r.Top;
				this.right = r.Left + r.Width;
				this.bottom = r.Top + r.Height;
			}

			internal static RECT FromXYWH(int x, int y, int width, int height)
			{
				return new RECT(x, y, x + width, y + height);
			}
		}

		/// <summary>
		/// A class rather than a struct, so passing an instance to native code without ref marshals
		/// a pointer to its two sequential ints.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
			public class POINT
		{
			public int X;
			public int Y;

			public POINT(int x,int y)
			{
				X = x;
				Y = y;
			}
		}

		#endregion
	}
}
