/*
 * Declares the user32 and gdi32 functions, window-style, message and scroll constants, and a
 * native-layout RECT that the text controls use for painting and for edit-control messages. The
 * helpers pack a point into one pointer-sized value with X in the low 16 bits and Y in the high 16
 * bits, and unpack it again. This matches how lParam and many message results carry coordinates.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Drawing;

namespace C1.Util
{
	/// <summary>
	/// This attribute skips the runtime's unmanaged-code permission stack walk on every call to
	/// these native functions.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class Win32
	{
		/// <summary>
		/// The wide entry point is named explicitly and ExactSpelling stops any A/W name probing;
		/// the return value's meaning depends on the message sent.
		/// </summary>
		[DllImport("USER32.DLL", EntryPoint="SendMessageW", CharSet=CharSet.Auto, ExactSpelling=true, SetLastError=false)]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);

		[DllImport("USER32.DLL", CharSet=CharSet.Auto, ExactSpelling=true, SetLastError=false)]
		internal static extern IntPtr MoveWindow(IntPtr hWnd, int x, int y, int nWidth, int nHeight, int bRepaint);

		[DllImport("USER32.DLL", CharSet=CharSet.Auto, ExactSpelling=true, SetLastError=false)]
		internal static extern IntPtr SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, int flags);

		internal const int WS_EX_CLIENTEDGE = 0x000000200;
		internal const int WS_EX_LAYOUTRTL = 0x000400000;
		internal const int WS_BORDER = unchecked((int)0x800000);
		internal const int WS_VSCROLL = 0x00200000;
		/// <summary>
		/// Declared as uint because 0x80000000 is larger than int.MaxValue.
		/// </summary>
		internal const uint WS_POPUP = 0x80000000;
		internal const int WS_CHILD = 0x40000000;
		internal const int WS_EX_TOPMOST = 0x000000008;
		internal const int WS_EX_TOOLWINDOW = 0x000000080;
		internal const int WS_HSCROLL = 0x00100000;


		internal const int WM_ERASEBKGND = 0x0014;

		/// <summary>
		/// The fields hold edges, not a size, in the same order as the native RECT so the struct
		/// can be passed by reference to ScrollWindowEx.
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
			/// Converts width and height into far edges: Rectangle(10, 20, 30, 40) becomes left 10,
			/// top 20, right 40, bottom 60.
			/// </summary>
			internal RECT(Rectangle r)
			{
				this.left = r.Left;
				this.top = r.Top;
				this.right = r.Left + r.Width;
				this.bottom = r.Top + r.Height;
			}

			static internal RECT FromXYWH(int x, int y, int width, int height)
			{
				return new RECT(x, y, x + width, y + height);
			}
		}

		[DllImport("USER32.DLL", CharSet=CharSet.Auto, ExactSpelling=true, SetLastError=false)]
		internal static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("USER32.DLL", CharSet=CharSet.Auto, ExactSpelling=true, SetLastError=false)]
		internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		/// <summary>
		/// The rectangles are passed by reference, so native code gets pointers to them; prcUpdate
		/// is marshalled both ways so it receives the area the scroll invalidated.
		/// </summary>
		[DllImport("USER32.DLL", CharSet=CharSet.Auto, ExactSpelling=true, SetLastError=false)]
		internal static extern int ScrollWindowEx(
			IntPtr hWnd,
			int dx,
			int dy,
			ref RECT prcScroll,
			ref RECT prcClip,
			IntPtr hrgnUpdate, [In, Out] ref RECT prcUpdate,
			int flags);

		[DllImport("GDI32.DLL", CharSet=CharSet.Auto, ExactSpelling=true, SetLastError=false)]
		internal static extern bool BitBlt(IntPtr hDC, int x, int y, int nWidth, int nHeight, IntPtr hSrcDC, int xSrc, int ySrc, int dwRop);

		/// <summary>
		/// The raster operation for BitBlt's dwRop that copies source pixels straight to the
		/// destination.
		/// </summary>
		internal const int SRCCOPY = 13369376;
		internal const int SW_ERASE = 0x0001;
		internal const int SW_INVALIDATE = 0x0002;
		internal const int SW_SCROLLCHILDREN = 0x0004;

		/// <summary>
		/// A DC from CreateCompatibleDC is freed with DeleteDC and a bitmap with DeleteObject,
		/// while a DC from GetDC goes back through ReleaseDC.
		/// </summary>
		[DllImport("GDI32.DLL", CharSet=CharSet.Auto, ExactSpelling=true, SetLastError=false)]
		public static extern IntPtr CreateCompatibleDC(IntPtr hDC);

		[DllImport("GDI32.DLL", CharSet=CharSet.Auto, ExactSpelling=true, SetLastError=false)]
		public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int nWidth, int nHeight);

		[DllImport("GDI32.DLL", CharSet=CharSet.Auto, ExactSpelling=true, SetLastError=false)]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

		[DllImport("GDI32.DLL", CharSet=CharSet.Auto, ExactSpelling=true, SetLastError=false)]
		public static extern bool DeleteObject(IntPtr hObject);

		[DllImport("GDI32.DLL", CharSet=CharSet.Auto, ExactSpelling=true, SetLastError=false)]
		public static extern bool DeleteDC(IntPtr hDC);


		[DllImport("USER32.DLL", CharSet=CharSet.Auto, ExactSpelling=true, SetLastError=false)]
		public static extern int SetParent(int hWndChild, int hWndNewParent);

		internal const int WM_KEYDOWN	= 0x0100;
		internal const int WM_LBUTTONDOWN = 0x0201;
		internal const int WM_LBUTTONUP	= 0x0202;

		internal const int EM_CHARFROMPOS = 0xD7;
		internal const int EM_LINEFROMCHAR = 0x00C9;
		internal const int EM_GETLINECOUNT = 0x00BA;

		internal const int EM_POSFROMCHAR = 0xD6;

		/// <summary>
		/// Example: (5, 3) packs to 0x00030005. X is masked, so -1 becomes 0xFFFF, while Y is
		/// shifted unmasked, so a Y of 0x8000 or more sets the sign bit.
		/// </summary>
		internal static IntPtr IntPtrFromPoint(Point pt)
		{
			Int32 lParam = (Int32)((pt.X & 0xFFFF) | pt.Y << 16);
			return (IntPtr)lParam;
		}

		/// <summary>
		/// Reverses IntPtrFromPoint: 0x00030005 gives (5, 3). X is read as an unsigned low word,
		/// but the arithmetic shift makes Y negative when the top bit is set.
		/// </summary>
		internal static Point PointFromIntPtr(IntPtr intPtr)
		{
			int x = (int)intPtr & 0xFFFF;
			int y = (int)intPtr >> 16;
			return new Point(x, y);
		}

		/// <summary>
		/// Unlike PointFromIntPtr, the mask keeps the result in 0..65535 even when the sign bit is
		/// set.
		/// </summary>
		internal static int HIWORD(Int32 n)
		{
			return (n >> 16) & 0xffff;
		}		
		internal static int HIWORD(IntPtr n)
		{
			return HIWORD((Int32)n);
		}

		/// <summary>
		/// Returns the unsigned low 16 bits; for example, 0x00030005 gives 5.
		/// </summary>
		internal static int LOWORD(Int32 n)
		{
			return (n) & 0xffff;
		}
		internal static int LOWORD(IntPtr n)
		{
			return LOWORD((Int32)n);
		}
	}
}
