/*
 * Windows interop declarations: blittable structs that mirror native memory layouts, groups of
 * message, style, hit-test and flag constants, and P/Invoke entry points into USER32, GDI32 and
 * KERNEL32. The structs reach native code by reference through the SendMessage overloads and the
 * rectangle functions, and NativeRect converts to and from System.Drawing.Rectangle at that
 * boundary. A few managed helpers pack points into lParam values and wrap SendMessage, so callers
 * pass a Control and plain ints instead of handles and IntPtr values. ThemeRenderer uses
 * NativeRect and the DT_ constants from this class.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

namespace C1.Win.GaldaZo {
	/// <summary>
	/// The attribute suppresses the code-access security stack walk that the runtime would
	/// otherwise run on each call into these imports.
	/// </summary>
	[SuppressUnmanagedCodeSecurity()]
	internal class NativeMethods {
				 
		
		#region P/Invoke Structs
    /// <summary>
    /// Two ints in X-then-Y order. There is no StructLayout attribute, but C# structs default to
    /// LayoutKind.Sequential, so the layout is the same. The Y value is stored in the field named
    /// Y2.
    /// </summary>
    internal struct NativePoint 
		{
      internal int X; 
      internal int Y2;
      
      internal NativePoint(int x, int y)
			{
        this.X = x; 
        this.Y2 = y;
      }
      internal NativePoint(Point pt) 
			{
        this.X = pt.X; 
        this.Y2 = pt.Y;
      }
    }
 

    /// <summary>
    /// Stores edges (left, top, right, bottom) rather than origin and size. That form lets it be
    /// passed by reference to native calls that read or fill a rectangle, such as GetWindowRect,
    /// GetClientRect and the SendMessage overload that takes a NativeRect.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct NativeRect 
		{
      internal int Left; 
      internal int Top; 
      internal int Right; 
      internal int Bottom;
      internal NativeRect(int left, int top, int right, int bottom) 
			{
        this.Left = left; 
        this.Top = top; 
        this.Right = right; 
        this.Bottom = bottom;
      }
      /// <summary>
      /// Right and Bottom are exclusive edges computed from the size. Rectangle(10, 20, 30, 40)
      /// becomes Left 10, Top 20, Right 40, Bottom 60, and ToRectangle turns that back into the
      /// same Rectangle.
      /// </summary>
      internal NativeRect(Rectangle r) 
			{
        this.Left = r.X; 
        this.Top = r.Y; 
        this.Right = r.X + r.Width; 
        this.Bottom = r.Y + r.Height;
      }
      /// <summary>
      /// Moves all four edges by the same amounts, so width and height are unchanged.
      /// </summary>
      internal void Offset(int dx, int dy) 
			{
        Left += dx; 
        Top += dy; 
        Right += dx; 
        Bottom += dy;
      }

      /// <summary>
      /// Insets both sides of each axis by the same amount: (0, 0, 100, 50) deflated by (2, 3)
      /// gives (2, 3, 98, 47). Nothing keeps Left at or below Right, so deflating a rectangle 4
      /// wide by 3 gives Left 3, Right 1, and a negative width after ToRectangle.
      /// </summary>
      internal void Deflate(int dx, int dy) 
			{
        Left += dx; 
        Top += dy; 
        Right -= dx; 
        Bottom -= dy;
      }
      /// <summary>
      /// Like Deflate, but with a separate inward amount for each edge; each positive argument
      /// makes the rectangle smaller on that side.
      /// </summary>
      internal void Shrink(int dl, int dt, int dr, int db) 
			{
        Left += dl; 
        Top += dt; 
        Right -= dr; 
        Bottom -= db;
      }
      /// <summary>
      /// Mirror of Shrink: each positive argument moves its edge outward, so Expand(1, 2, 3, 4)
      /// exactly undoes Shrink(1, 2, 3, 4).
      /// </summary>
      internal void Expand(int dl, int dt, int dr, int db) 
			{
        Left -= dl; 
        Top -= dt; 
        Right += dr; 
        Bottom += db;
      }
      /// <summary>
      /// Rectangle.FromLTRB computes Width as Right - Left and Height as Bottom - Top, which
      /// reverses the Rectangle constructor above.
      /// </summary>
      internal Rectangle ToRectangle() 
			{
        return Rectangle.FromLTRB(Left, Top, Right, Bottom);
      }
    }

		/// <summary>
		/// Passed by reference as lParam through the SendMessage overload that takes an ItemInfo.
		/// The order and sizes of its four ints and eight ushorts therefore define the memory the
		/// receiving window reads and writes, and reordering or retyping a field changes that
		/// layout.
		/// </summary>
		internal struct ItemInfo 
		{
			internal int ItemX;
			internal int ItemY;
			internal int ItemWidth;
			internal int ItemHeight;
			internal ushort Flag1;
			internal ushort Flag2;
			internal ushort Flag3;
			internal ushort Flag4;
			internal ushort Flag5;
			internal ushort Flag6;
			internal ushort Flag7;
			internal ushort Flag8;
		}

		/// <summary>
		/// The layout is fixed by field order: two uints, three ints, then a uint, 24 bytes in all.
		/// </summary>
		internal struct RecordInfo 
		{
			internal uint FirstValue;
			internal uint SecondValue;
			internal int FirstCount;
			internal int SecondCount;
			internal int ThirdCount;
			internal uint LastValue;
		}

		/// <summary>
		/// Holds two IntPtr handles, so its size differs between 32-bit and 64-bit processes.
		/// NativeRect is embedded inline as four ints, not as a pointer.
		/// </summary>
		internal struct LayoutInfo 
		{
			internal uint FirstFlags;
			internal uint SecondFlags;
			internal int FirstOffset;
			internal int SecondOffset;
			internal int ThirdOffset;
			internal IntPtr FirstHandle;
			internal IntPtr SecondHandle;
			internal NativeRect Bounds;
			internal uint LastFlags;
		}

		/// <summary>
		/// Each member is a single bit named after its value, so members combine with | and are
		/// tested with &amp;; for example, Flag4 | Flag16 is 20.
		/// </summary>
		[Flags]
		internal enum StateFlags : int
		{
			Flag1 = 1,
			Flag2 = 2,
			Flag4 = 4,
			Flag8 = 8,
			Flag16 = 16,
			Flag32 = 32,
			Flag64 = 64,
			Flag128 = 128,
			Flag256 = 256,
			Flag512 = 512,
			Flag1024 = 1024,
			Flag2097152 = 2097152,
		}
		
		/// <summary>
		/// Three NativeRect values stored inline, back to back: twelve ints in all.
		/// </summary>
		internal struct ThemeRects 
		{
			internal NativeRect OuterRect;
			internal NativeRect ContentRect;
			internal NativeRect ClipRect;
		}

		/// <summary>
		/// Two uints, eight bytes, in declaration order.
		/// </summary>
		internal struct NativeUintPair 
		{
			internal uint FirstUint;
			internal uint SecondUint;
		}

		/// <summary>
		/// Three uints followed by sixteen ushorts: 12 bytes plus 32 bytes, 44 bytes in all.
		/// </summary>
		internal struct NativeBlob 
		{
			internal uint FirstUint;
			internal uint SecondUint;
			internal uint ThirdUint;
			internal ushort Ushort1;
			internal ushort Ushort2;
			internal ushort Ushort3;
			internal ushort Ushort4;
			internal ushort Ushort5;
			internal ushort Ushort6;
			internal ushort Ushort7;
			internal ushort Ushort8;
			internal ushort Ushort9;
			internal ushort Ushort10;
			internal ushort Ushort11;
			internal ushort Ushort12;
			internal ushort Ushort13;
			internal ushort Ushort14;
			internal ushort Ushort15;
			internal ushort Ushort16;
		}
		#endregion
		
		#region P/Invoke Consts

		/// <summary>
		/// Only bit 31 is set (2147483648 is 2^31), so masking a uint with it tests or isolates the
		/// top bit.
		/// </summary>
		internal const uint HighBitMask = 2147483648u;
		internal const uint NegativeMaskA = 4294966547u;
		internal const uint NegativeMaskB = 4294966550u;

		// List box messages
		internal const int Const384 = 384;
		internal const int Const385 = 385;
		internal const int Const386 = 386;
		internal const int Const387 = 387;
		internal const int Const388 = 388;
		internal const int Const389 = 389;
		internal const int Const390 = 390;
		internal const int Const391 = 391;
		internal const int Const392 = 392;
		internal const int Const393 = 393;
		internal const int Const394 = 394;
		internal const int Const395 = 395;
		internal const int Const396 = 396;
		internal const int Const397 = 397;
		internal const int Const398 = 398;
		internal const int Const399 = 399;
		internal const int Const400 = 400;
		internal const int Const401 = 401;
		internal const int Const402 = 402;
		internal const int Const403 = 403;
		internal const int Const404 = 404;
		internal const int Const405 = 405;
		internal const int Const406 = 406;
		internal const int Const407 = 407;
		internal const int Const408 = 408;
		internal const int Const409 = 409;
		internal const int Const410 = 410;
		internal const int Const411 = 411;
		internal const int Const412 = 412;
		internal const int Const413 = 413;
		internal const int Const414 = 414;
		internal const int Const415 = 415;
		internal const int Const416 = 416;
		internal const int Const417 = 417;
		internal const int Const418 = 418;
		internal const int Const421 = 421;
		internal const int Const422 = 422;
		internal const int Const423 = 423;
		internal const int Const424 = 424;
		internal const int Const425 = 425;
		/// <summary>
		/// This is the value list box messages return on failure. Compare it against the signed
		/// result, because -1 read as a uint is 4294967295.
		/// </summary>
		internal const int LB_ERR = -1;

		// List box styles
		internal const int LBS_NOTIFY = 1;
		internal const int LBS_SORT = 2;
		internal const int LBS_NOREDRAW = 4;
		internal const int LBS_MULTIPLESEL = 8;
		internal const int LBS_OWNERDRAWFIXED = 16;
		internal const int LBS_OWNERDRAWVARIABLE = 32;
		internal const int LBS_HASSTRINGS = 64;
		internal const int LBS_USETABSTOPS = 128;
		internal const int LBS_NOINTEGRALHEIGHT = 256;
		internal const int LBS_MULTICOLUMN = 512;
		internal const int LBS_WANTKEYBOARDINPUT = 1024;
		internal const int LBS_EXTENDEDSEL = 2048;
		internal const int LBS_DISABLENOSCROLL = 4096;
		internal const int LBS_NODATA = 8192;
		internal const int LBS_NOSEL = 16384;

		// Window styles
		internal const int WS_THICKFRAME = 262144;
		internal const int WS_HSCROLL = 1048576;
		internal const int WS_VSCROLL = 2097152;
		internal const int WS_BORDER = 8388608;
		/// <summary>
		/// WS_CAPTION is WS_BORDER (8388608) plus one more bit (4194304), so a style that has a
		/// caption also passes a test for WS_BORDER.
		/// </summary>
		internal const int WS_CAPTION = 12582912;
		internal const int WS_CLIPCHILDREN = 33554432;
		internal const int WS_CLIPSIBLINGS = 67108864;
		internal const int WS_CHILD = 1073741824;

		// Extended window styles
		internal const int WS_EX_TOPMOST = 8;
		internal const int WS_EX_TOOLWINDOW = 128;
		internal const int WS_EX_CLIENTEDGE = 512;
		internal const int WS_EX_RTLREADING = 8192;
		internal const int WS_EX_LEFTSCROLLBAR = 16384;
		internal const int WS_EX_STATICEDGE = 131072;
		internal const int WS_EX_APPWINDOW = 262144;
		internal const int WS_EX_LAYOUTRTL = 4194304;

		/// <summary>
		/// Negative indexes passed to GetWindowLong to read the style and extended style words
		/// rather than window-extra bytes.
		/// </summary>
		internal const int GWL_STYLE = -16;
		internal const int GWL_EXSTYLE = -20;

		// Message Types
		internal const int 	WM_SIZE = 0x0005;
		internal const int 	WM_ACTIVATE = 0x0006;
    internal const int WM_SETFOCUS = 0x0007;
		internal const int 	WM_KILLFOCUS = 0x0008;
		internal const int 	WM_PAINT = 0x000F;
		internal const int 	WM_QUIT = 0x0012;
		internal const int WM_ERASEBKGND = 0x0014;
		internal const int WM_ACTIVATEAPP = 0x001C;
		internal const int 	WM_CANCELMODE = 0x001F;
    internal const int WM_SETCURSOR = 0x0020;
		internal const int WM_MOUSEACTIVATE = 0x0021; 
		internal const int 	WM_CONTEXTMENU = 0x007B;
		internal const int 	WM_STYLECHANGING = 0x007C;
		internal const int 	WM_STYLECHANGED = 0x007D;
		internal const int 	WM_NCCALCSIZE = 0x0083;
		internal const int 	WM_NCHITTEST = 0x0084;
		internal const int 	WM_NCPAINT = 0x0085;
		internal const int 	WM_NCACTIVATE = 0x0086;
		internal const int 	WM_GETDLGCODE = 0x0087;
		internal const int WM_NCLBUTTONDOWN = 0x00A1;
		internal const int WM_NCLBUTTONDBLCLK = 0x00A3;
		internal const int 	WM_KEYDOWN = 0x0100;
		internal const int 	WM_KEYUP = 0x0101;
		internal const int 	WM_CHAR = 0x0102;
		internal const int 	WM_SYSKEYDOWN = 0x0104;
		internal const int 	WM_SYSKEYUP = 0x0105;
		internal const int 	WM_IME_STARTCOMPOSITION = 0x010D;
		internal const int 	WM_IME_ENDCOMPOSITION = 0x010E;
		internal const int 	WM_IME_COMPOSITION = 0x010F;
		internal const int WM_COMMAND = 0x111;
		internal const int 	WM_SYSCOMMAND = 0x0112;
    internal const int WM_VSCROLL = 0x0115;
    internal const int WM_MOUSEMOVE = 0x0200;
    internal const int WM_LBUTTONDOWN = 0x0201;
		internal const int WM_LBUTTONUP = 0x0202;
		internal const int WM_LBUTTONDBLCLK = 0x0203;
    internal const int WM_RBUTTONDOWN = 0x0204;
    internal const int WM_RBUTTONUP = 0x0205;
    internal const int WM_RBUTTONDBLCLK = 0x0206;
    internal const int WM_MBUTTONDOWN = 0x0207;
    internal const int WM_MBUTTONUP = 0x0208;
    internal const int WM_MBUTTONDBLCLK = 0x0209;
    internal const int WM_SIZING = 0x0214;
    internal const int WM_IME_SETCONTEXT = 0x0281;
    internal const int WM_IME_NOTIFY = 0x0282;
    internal const int WM_IME_CONTROL = 0x0283;
    internal const int WM_IME_COMPOSITIONFULL = 0x0284;
    internal const int WM_IME_SELECT = 0x0285;
    internal const int WM_IME_CHAR = 0x0286;
    internal const int WM_IME_REQUEST = 0x0288;
    internal const int WM_IME_KEYDOWN = 0x0290;
    internal const int WM_IME_KEYUP = 0x0291;
		internal const int 	WM_MOUSELEAVE = 0x02A3;
		/// <summary>
		/// WM_CUT has the same value, 768, as EN_CHANGE below. The first is a message number; the
		/// second is a notification code carried in the high word of WM_COMMAND's wParam, so they
		/// belong in different fields of a message.
		/// </summary>
		internal const int 	WM_CUT = 768;
		internal const int 	WM_COPY = 769;
		internal const int 	WM_PASTE = 770;
		internal const int 	WM_CLEAR = 771;
		/// <summary>
		/// Each OCM_ value is 8192 plus the matching WM_ number: 8465 - 8192 = 273, which is
		/// WM_COMMAND (0x111) above.
		/// </summary>
		internal const int 	OCM_DRAWITEM = 8235;
		internal const int 	OCM_MEASUREITEM = 8236;
		internal const int 	OCM_COMMAND = 8465;

		// WM_NCCALCSIZE results
		internal const int WVR_ALIGNTOP = 16;
		internal const int WVR_ALIGNLEFT = 32;
		internal const int WVR_ALIGNBOTTOM = 64;
		internal const int WVR_ALIGNRIGHT = 128;
		internal const int WVR_HREDRAW = 256;
		internal const int WVR_VREDRAW = 512;
		/// <summary>
		/// WVR_REDRAW is WVR_HREDRAW | WVR_VREDRAW: 256 + 512 = 768.
		/// </summary>
		internal const int WVR_REDRAW = 768;
		internal const int WVR_VALIDRECTS = 1024;

		// SetWindowPos flags
		internal const int SWP_NONE = 0;
		/// <summary>
		/// These flags are single bits combined with |; for example, SWP_NOSIZE | SWP_NOMOVE |
		/// SWP_NOZORDER is 7, which keeps size, position and z-order.
		/// </summary>
		internal const int SWP_NOSIZE = 0x0001;
		internal const int SWP_NOMOVE = 0x0002;
		internal const int SWP_NOZORDER = 0x0004;
		internal const int SWP_NOREDRAW = 0x0008;
		internal const int SWP_NOACTIVATE = 0x0010;
		internal const int SWP_FRAMECHANGED = 0x0020;
		internal const int SWP_SHOWWINDOW = 0x0040;
		internal const int SWP_HIDEWINDOW = 0x0080;
		internal const int SWP_NOCOPYBITS = 0x0100;
		internal const int SWP_NOSENDCHANGING = 0x0400;
		internal const int SWP_NOCLIENTSIZE = 0x0800;
		internal const int SWP_NOCLIENTMOVE = 0x1000;
		internal const int SWP_DEFERERASE = 0x2000;

		/// <summary>
		/// Arguments for GetAncestor below. That import takes a uint, so these int values need a
		/// cast when passed.
		/// </summary>
		internal const int GA_PARENT = 1;
		internal const int GA_ROOT = 2;

		// Edit messages
		internal const int EM_GETSEL = 176;
		internal const int EM_SETSEL = 177;
		internal const int EM_GETRECT = 178;
		internal const int EM_SETRECT = 179;
		internal const int EM_SETRECTNP = 180;
		internal const int EM_SCROLLCARET = 183;
		internal const int EM_GETLINECOUNT = 186;
		internal const int EM_LINEFROMCHAR = 201;
		internal const int EM_GETFIRSTVISIBLELINE = 206;
		internal const int EM_SETMARGINS = 211;
		internal const int EM_GETMARGINS = 212;
		internal const int EM_CHARFROMPOS = 215;
		internal const int EN_CHANGE = 768;

		internal const int DLGC_WANTARROWS = 1;
		internal const int DLGC_WANTALLKEYS = 4;
		internal const int SC_CLOSE = 61536;
		internal const int SC_KEYMENU = 61696;
		internal const int ES_READONLY = 2048;
		internal const int MA_ACTIVATEANDEAT = 2;
		internal const int MA_NOACTIVATE = 3;

		// Hit test results
		internal const int	HTERROR = -2;
		internal const int 	HTTRANSPARENT = -1;
		internal const int HTNOWHERE = 0;
		internal const int 	HTCLIENT = 1;
		internal const int 	HTCAPTION = 2;
		internal const int 	HTSYSMENU = 3;
		internal const int 	HTGROWBOX = 4;
		/// <summary>
		/// HTSIZE repeats HTGROWBOX's value, and HTREDUCE and HTZOOM below repeat HTMINBUTTON and
		/// HTMAXBUTTON. A switch on a hit-test result therefore cannot use both names of a pair as
		/// separate case labels.
		/// </summary>
		internal const int 	HTSIZE = 4;
		internal const int 	HTMENU = 5;
		internal const int 	HTHSCROLL = 6;
		internal const int 	HTVSCROLL = 7;
		internal const int 	HTMINBUTTON = 8;
		internal const int 	HTMAXBUTTON = 9;
		internal const int 	HTLEFT = 10;
		internal const int 	HTRIGHT = 11;
		internal const int 	HTTOP = 12;
		internal const int 	HTTOPLEFT = 13;
		internal const int 	HTTOPRIGHT = 14;
		internal const int 	HTBOTTOM = 15;
		internal const int 	HTBOTTOMLEFT = 16;
		internal const int 	HTBOTTOMRIGHT = 17;
		internal const int 	HTBORDER = 18;
		internal const int 	HTREDUCE = 8;
		internal const int 	HTZOOM = 9;
		/// <summary>
		/// HTSIZEFIRST and HTSIZELAST bound the eight sizing-border codes HTLEFT through
		/// HTBOTTOMRIGHT (10 to 17), so one range test covers every resize edge and corner.
		/// </summary>
		internal const int 	HTSIZEFIRST = 10;
		internal const int 	HTSIZELAST = 17;
		internal const int 	HTOBJECT = 19;
		internal const int 	HTCLOSE = 20;
		internal const int 	HTHELP = 21;

    internal const int 	VK_CANCEL = 3;
    internal const int 	VK_RETURN = 13;
    internal const int 	VK_SPACE = 32;

		internal const int SB_HORZ = 0;
		internal const int SB_VERT = 1;
		internal const int SB_CTL = 2;

		/// <summary>
		/// Bits combined with | to choose what a print message draws; for example, PRF_NONCLIENT |
		/// PRF_CLIENT is 6.
		/// </summary>
		internal const int PRF_CHECKVISIBLE = 1;
		internal const int PRF_NONCLIENT = 2;
		internal const int PRF_CLIENT = 4;

		// Region types
		internal const int REGION_ERROR = 0;
		/// <summary>
		/// These are the values CombineRgn returns; zero (REGION_ERROR) means the call failed.
		/// </summary>
		internal const int NULLREGION = 1;
		internal const int SIMPLEREGION = 2;
		internal const int COMPLEXREGION = 3;

		// Pen Styles
		internal const int 	PS_DASH = 1;
		internal const int 	PS_DOT = 2;
		internal const int 	PS_DASHDOT = 3;
		internal const int 	PS_DASHDOTDOT = 4;
		internal const int 	PS_NULL = 5;
		internal const int 	PS_INSIDEFRAME = 6;
		internal const int 	PS_USERSTYLE = 7;

		internal const int SRCCOPY = 0x00CC0020; //dest = source
		internal const int SPI_GETHOTTRACKING = 0x100E;

		internal const int Const196608 = 196608;
		internal const int Const131073 = 131073;
		internal const int Const16908289 = 16908289;
		internal const int Const33685505 = 33685505;

		// DrawText format flags
		internal const int DT_CENTER = 1;
		internal const int DT_RIGHT = 2;
		internal const int DT_VCENTER = 4;
		internal const int DT_BOTTOM = 8;
		internal const int DT_WORDBREAK = 16;
		/// <summary>
		/// DT_VCENTER takes effect only together with DT_SINGLELINE. ThemeRenderer passes DT_CENTER
		/// | DT_VCENTER | DT_SINGLELINE, which is 1 + 4 + 32 = 37.
		/// </summary>
		internal const int DT_SINGLELINE = 32;
		internal const int DT_EXPANDTABS = 64;
		internal const int DT_TABSTOP = 128;
		internal const int DT_NOCLIP = 256;
		internal const int DT_EXTERNALLEADING = 512;
		internal const int DT_INTERNAL = 4096;

		// RedrawWindow flags
		internal const int RDW_INVALIDATE = 1;
		internal const int RDW_ERASE = 4;
		internal const int RDW_VALIDATE = 8;
		internal const int RDW_NOERASE = 32;
		internal const int RDW_UPDATENOW = 256;

		#endregion
		#region Messages
		/// <summary>
		/// Every overload binds to SendMessageW by exact name. With CharSet.Auto, a string argument
		/// is marshaled as UTF-16 on NT-based Windows, which matches that wide entry point.
		/// SendMessage blocks until the target window procedure returns.
		/// </summary>
		[DllImport("USER32.DLL", EntryPoint = "SendMessageW", ExactSpelling = true, CharSet = CharSet.Auto)]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// The native side reads and may write through this pointer, so a message that fills a
		/// rectangle leaves its result in the caller's NativeRect.
		/// </summary>
		[DllImport("USER32.DLL", EntryPoint = "SendMessageW", ExactSpelling = true, CharSet = CharSet.Auto)]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref NativeRect lParam);

		[DllImport("USER32.DLL", EntryPoint = "SendMessageW", ExactSpelling = true, CharSet = CharSet.Auto)]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, string lParam);
    
    [DllImport("USER32.DLL", EntryPoint = "SendMessageW", ExactSpelling = true, CharSet = CharSet.Auto)]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref ItemInfo lParam);
    
    /// <summary>
    /// Queues the message and returns at once, without waiting for it to be handled.
    /// </summary>
    [DllImport("USER32.DLL", EntryPoint = "PostMessageW", ExactSpelling = true, CharSet = CharSet.Auto)]
		internal static extern IntPtr PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Reading control.Handle creates the window if it does not exist yet. The IntPtr result is
		/// narrowed to int; in a 64-bit process, a result outside the Int32 range makes that cast
		/// throw OverflowException.
		/// </summary>
		internal static int SendControlMessage(Control control, int msg, int wParam, int lParam)
		{
			return (int)SendMessage(control.Handle, msg, (IntPtr)wParam, (IntPtr)lParam);
		}

		/// <summary>
		/// The point goes through PointToLParam, so X becomes the low word of lParam and Y the high
		/// word.
		/// </summary>
		internal static int SendControlPointMessage(Control control, int msg, int wParam, Point point)
		{
			return (int)SendMessage(control.Handle, msg, (IntPtr)wParam, PointToLParam(point));
		}

		/// <summary>
		/// Sends zero as lParam, for messages whose only argument is wParam.
		/// </summary>
		internal static int SendControlMessageWParam(Control control, int msg, int wParam)
		{
			return (int)SendMessage(control.Handle, msg, (IntPtr)wParam, IntPtr.Zero);
		}

		/// <summary>
		/// Sends zero for both wParam and lParam.
		/// </summary>
		internal static int SendControlMessageNoArgs(Control control, int msg)
		{
			return (int)SendMessage(control.Handle, msg, IntPtr.Zero, IntPtr.Zero);
		}
		#endregion
		
		#region GDI API
		/// <summary>
		/// Returns a region handle that the caller must free with DeleteObject once it is no longer
		/// used.
		/// </summary>
		[DllImport("GDI32.DLL", EntryPoint = "CreateRectRgnIndirect", ExactSpelling = true, CharSet = CharSet.Auto)]
		internal static extern IntPtr CreateRectRgnIndirect(ref NativeRect rc);

		/// <summary>
		/// Writes the combination of region1 and region2 into regionDest, which must already be a
		/// valid region. The int result is one of the region type constants above.
		/// </summary>
		[DllImport("GDI32.DLL", EntryPoint = "CombineRgn", ExactSpelling = true, CharSet = CharSet.Auto)]
		internal static extern int CombineRgn(IntPtr regionDest, IntPtr region1, IntPtr region2, int flag);
		
		/// <summary>
		/// Together with CreateCompatibleBitmap and SelectObject, this gives an off-screen drawing
		/// surface. SelectObject returns the previously selected object, which needs to be selected
		/// back before DeleteDC and DeleteObject release the DC and bitmap.
		/// </summary>
		[DllImport("GDI32.DLL", EntryPoint = "CreateCompatibleDC", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

		[DllImport("GDI32.DLL", EntryPoint = "CreateCompatibleBitmap", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int width, int height);
    
		[DllImport("GDI32.DLL", EntryPoint = "SelectObject", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr gdiobj);
    
		[DllImport("GDI32.DLL", EntryPoint = "DeleteDC", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern bool DeleteDC(IntPtr hdc);

		[DllImport("GDI32.DLL", EntryPoint = "SelectClipRgn", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern int SelectClipRgn(IntPtr hdc, IntPtr hrgn);

		[DllImport("GDI32.DLL", EntryPoint = "DeleteObject", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern bool DeleteObject(IntPtr hObject);
		#endregion

		// P/Invoke Functions
		
		#region DC Functions
		[DllImport("USER32.DLL", EntryPoint = "GetWindowDC", ExactSpelling = true, CharSet = CharSet.Auto)]
		internal static extern IntPtr GetWindowDC(IntPtr hwnd);

		/// <summary>
		/// A DC obtained from GetDCEx or GetWindowDC is given back with ReleaseDC, not DeleteDC.
		/// </summary>
		[DllImport("USER32.DLL", EntryPoint = "GetDCEx", ExactSpelling = true, CharSet = CharSet.Auto)]
		internal static extern IntPtr GetDCEx(IntPtr hwnd, IntPtr hrgnclip, int flags);

		[DllImport("KERNEL32.DLL", EntryPoint = "GetLastError", ExactSpelling = true, CharSet = CharSet.Auto)]
		internal static extern int GetLastError();

		[DllImport("USER32.DLL", EntryPoint = "ReleaseDC", ExactSpelling = true, CharSet = CharSet.Auto)]
		internal static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);
		#endregion

		#region Misc Window Functions
		/// <summary>
		/// Used with GWL_STYLE or GWL_EXSTYLE to read the style bits as a 32-bit int.
		/// </summary>
		[DllImport("USER32.DLL", EntryPoint = "GetWindowLongW", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		/// <summary>
		/// Returns the previous parent handle, or zero on failure.
		/// </summary>
		[DllImport("USER32.DLL", EntryPoint = "SetParent", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

		[DllImport("USER32.DLL", EntryPoint = "IsChild", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern bool IsChild(IntPtr hWndParent, IntPtr hWnd);
		
    [DllImport("USER32.DLL", EntryPoint = "GetAncestor", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern IntPtr GetAncestor(IntPtr hWnd, uint gaFlags);

		/// <summary>
		/// GetWindowRect fills the rectangle in screen coordinates, including the non-client frame.
		/// GetClientRect below gives client coordinates, so its Left and Top are zero.
		/// </summary>
		[DllImport("USER32.DLL", EntryPoint = "GetWindowRect", ExactSpelling = true, CharSet = CharSet.Auto)]
		internal static extern bool GetWindowRect(IntPtr hwnd, ref NativeRect rect);

		[DllImport("USER32.DLL", EntryPoint = "GetClientRect", ExactSpelling = true, CharSet = CharSet.Auto)]
		internal static extern bool GetClientRect(IntPtr hwnd, ref NativeRect rect);		
		#endregion
		#region Convert LParam
		/// <summary>
		/// Each word is cast to short so that it sign-extends: lParam 0x0002FFFD gives X -3 and Y
		/// 2, which matters for coordinates left of or above the origin. In a 64-bit process,
		/// ToInt32 throws OverflowException if lParam lies outside the Int32 range.
		/// </summary>
		internal static Point PointFromLParam(IntPtr lParam) 
		{
			int point = lParam.ToInt32();
			short x = (short)(point & 0xFFFF);
			short Y = (short)(point >> 16);
			return new Point(x, Y);
		}

		/// <summary>
		/// Y &lt;&lt; 16 puts the whole Y into the high word, and a negative Y keeps its sign: (3,
		/// -1) packs to 0xFFFF0003, which PointFromLParam unpacks back to (3, -1).
		/// </summary>
		internal static IntPtr PointToLParam(Point point) 
		{
			// Shift binds tighter than OR. X is masked to its low word, so a negative X leaves Y
			// intact; (3, 2) gives 0x00020003.
			return (IntPtr)((point.X & 0xFFFF) | point.Y << 16);
		}
		#endregion
		
		#region System Functions
		[DllImport("USER32.DLL", EntryPoint = "MessageBeep", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern int MessageBeep(int type);
    /// <summary>
    /// Hides the caret.
    /// </summary>
    /// <param name="hWnd">The handle of the window that owns the caret.</param>
    /// <returns>A Boolean indicating whether the caret is hidden - <b>true</b> - or not - <b>false</b>.</returns>
    [DllImport("USER32.DLL", EntryPoint = "HideCaret", ExactSpelling = true, CharSet = CharSet.Auto)]
    public static extern bool HideCaret(IntPtr hWnd);
    /// <summary>
    /// Makes the caret visible on the screen at the caret's current position.
    /// </summary>
    /// <param name="hWnd">The handle of the window that owns the caret.</param>
    /// <returns>A Boolean indicating whether the caret is now visible - <b>true</b> - or not - <b>false</b>.</returns>
    [DllImport("USER32.DLL", EntryPoint = "ShowCaret", ExactSpelling = true, CharSet = CharSet.Auto)]
    public static extern bool ShowCaret(IntPtr hWnd);
		#endregion

	}
}
