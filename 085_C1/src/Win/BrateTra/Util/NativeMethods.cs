/*
 * Wraps a handful of user32 calls in helpers that take a WinForms Control or a raw window handle,
 * and adds two blittable structs and a 3D border painter. The Send and Post helpers turn int or
 * Point arguments into the IntPtr wParam and lParam the native calls expect; PackPoint packs a
 * point, and GetLowWord and GetHighWord unpack one. Each scroll helper builds a fresh ScrollInfo
 * whose mask picks the fields Win32 fills or applies, so no state is kept between calls.
 * DrawBorder3D paints one or two rings of system-colored lines through the private DrawTopLeft and
 * DrawBottomRight helpers.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.BrateTra.Util
{
	/// <summary>
	/// Skips the per-call runtime stack walk for unmanaged-code permission on every P/Invoke
	/// declared in this class.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity()] 
	internal class NativeMethods 
	{
		#region Win32 constants

		/// <summary>
		/// The constants are plain numbers, and several names carry the same value (Flag8 and
		/// Flag8Alt, Flag1048576 and Flag1048576Alt, the many Flag1 variants), so any of those
		/// names can be passed where that number is wanted.
		/// </summary>
		internal const int Flag8 = 8;
		internal const int Flag32 = 32;
		internal const int Flag128 = 128;
		internal const int Flag512 = 512;
		internal const int Flag16384 = 16384;
		internal const int Flag131072 = 131072;
		internal const int Flag1048576 = 1048576;
		internal const int Flag4194304 = 4194304;
		internal const int Flag1048576Alt = 1048576;
		internal const int Flag2097152 = 2097152;
		internal const int Flag8388608 = 8388608;
		internal const int Flag67108864 = 67108864;
		internal const int Flag33554432 = 33554432;
		/// <summary>
		/// FlagSignBit is the only uint here, since 2147483648 does not fit in an int.
		/// </summary>
		internal const uint FlagSignBit = 2147483648u;
		internal const int Flag32Alt = 32;
		internal const int KeyCodeCapital = 20;
		/// <summary>
		/// Message numbers passed as the message argument of the Send and Post helpers below.
		/// </summary>
		internal const int MsgKeyDown = 256;
		internal const int MsgKeyUp = 257;
		internal const int MsgCharInput = 258;
		internal const int MsgLeftButtonDown = 513;
		internal const int MsgLeftButtonUp = 514;
		internal const int MsgLeftButtonDoubleClick = 515;
		internal const int MsgRightButtonDown = 516;
		internal const int MsgRightButtonUp = 517;
		internal const int MsgRightButtonDoubleClick = 518;
		internal const int MsgMiddleButtonDown = 519;
		internal const int MsgMiddleButtonUp = 520;
		internal const int MsgMiddleButtonDoubleClick = 521;
		internal const int MsgHScroll = 276;
		internal const int MsgVScroll = 277;
		internal const int MsgMouseWheel = 522;
		internal const int MsgMouseMove = 512;
		internal const int MsgNcLeftButtonDown = 161;
		internal const int MsgNcLeftButtonUp = 162;
		internal const int MsgNcPaint = 133;
		internal const int Flag269 = 269;
		internal const int Flag794 = 794;
		internal const int Flag308 = 308;
		internal const int MsgNcHitTest = 132;
		internal const int Flag215 = 215;
		internal const int Flag201 = 201;
		internal const int Flag186 = 186;
		internal const int Flag178 = 178;
		internal const int Flag179 = 179;
		internal const int FlagMinusOne = -1;
		internal const int Flag135 = 135;
		internal const int Flag1 = 1;
		internal const int Flag2 = 2;
		internal const int Flag4 = 4;
		internal const int Flag4Alt = 4;
		internal const int Flag8Alt = 8;
		internal const int Flag16 = 16;
		internal const int Flag32Third = 32;
		internal const int Flag64 = 64;
		internal const int Flag128Alt = 128;
		internal const int Flag256 = 256;
		internal const int Flag8192 = 8192;
		internal const int Flag1Alt = 1;
		internal const int Flag2Alt = 2;
		internal const int Flag4Third = 4;
		internal const int Flag8Third = 8;
		internal const int Flag16Alt = 16;
		internal const int Flag32Fourth = 32;
		internal const int Flag64Alt = 64;
		internal const int Flag128Third = 128;
		internal const int Flag256Alt = 256;
		internal const int Flag512Alt = 512;
		internal const int Flag1024 = 1024;
		internal const int Flag2097152Alt = 2097152;
		internal const int Flag20 = 20;
		internal const int Flag144 = 144;
		internal const int Flag145 = 145;
		internal const int Flag120 = 120;
		internal const int Flag0 = 0;
		internal const int Flag1Third = 1;
		internal const int Flag2Third = 2;
		internal const int Flag3 = 3;
		internal const int Flag0Alt = 0;
		internal const int Flag1Fourth = 1;
		internal const int Flag2Fourth = 2;
		internal const int Flag3Alt = 3;
		internal const int Flag4Fourth = 4;
		internal const int Flag5 = 5;
		internal const int Flag6 = 6;
		internal const int Flag7 = 7;
		internal const int Flag8Fourth = 8;
		internal const int Flag1Fifth = 1;
		internal const int Flag2Fifth = 2;
		internal const int Flag4Fifth = 4;
		internal const int Flag8Fifth = 8;
		internal const int Flag16Third = 16;
		internal const int Flag23 = 23;
		internal const int Flag1Sixth = 1;
		internal const int Flag2Sixth = 2;
		internal const int Flag4Sixth = 4;
		internal const int Flag16Fourth = 16;
		internal const int Flag1Seventh = 1;
		internal const int Flag2Seventh = 2;
		internal const int Flag4Seventh = 4;
		internal const int Flag8Sixth = 8;
		internal const int Flag16Fifth = 16;
		internal const int Flag32Fifth = 32;
		internal const int Flag64Third = 64;
		internal const int Flag128Fourth = 128;
		internal const int Flag256Third = 256;
		internal const int Flag512Third = 512;
		#endregion

		#region PInvoke declarations

		/// <summary>
		/// A device context obtained from GetDCEx must be handed back through ReleaseDC with the
		/// same window handle.
		/// </summary>
		[DllImport("user32")]
		internal static extern IntPtr GetDCEx(IntPtr hWnd, IntPtr hrgnclip, uint flags);
		[DllImport("user32")]
		internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
		/// <summary>
		/// There are two SendMessage overloads. One takes an IntPtr lParam for numbers and packed
		/// points; the other marshals a NativeRect by reference for messages that read or write a
		/// rectangle.
		/// </summary>
		[DllImport("user32")]
		private static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);
		[DllImport("user32")]
		private static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, ref NativeRect lParam);
		[DllImport("user32")]
		private static extern int PostMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);
		[DllImport("user32")]
		private static extern int GetKeyState(int vk);
		[DllImport("user32")]
		private static extern int ScrollWindowEx(IntPtr hWnd, int dx, int dy, 
			ref NativeRect rcScroll, ref NativeRect rcClip, IntPtr hrgnUpdate, 
			IntPtr prcUpdate, uint flags);
		[DllImport("user32")]
		private static extern bool GetScrollInfo(IntPtr hWnd, int nBar, ref ScrollInfo si);
		[DllImport("user32")]
		private static extern int SetScrollInfo(IntPtr hWnd, int nBar, ref ScrollInfo si, int bRedraw);
		[DllImport("user32")]
		internal static extern int GetWindowRect(IntPtr hWnd, ref NativeRect r);
		[DllImport("user32")]
		internal static extern int SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, 
			int x, int y, int cx, int cy, int flags);

		/// <summary>
		/// Casting an int to IntPtr sign-extends, so a negative wParam or lParam stays negative in
		/// a 64-bit process. Reading Control.Handle creates the window handle if it does not exist
		/// yet.
		/// </summary>
		internal static int SendIntMessage(Control c, int message, int wParam, int lParam)
		{
			return SendMessage(
				c.Handle,
				message,
				(IntPtr)wParam,
				(IntPtr)lParam);
		}

		/// <summary>
		/// PackPoint puts X in the low word of lParam and Y in the high word.
		/// </summary>
		internal static int SendPointMessage(Control c, int message, int wParam, Point lParam)
		{
			return SendMessage(
				c.Handle,
				message,
				(IntPtr)wParam,
				PackPoint(lParam));
		}

		internal static int SendMessageWithZeroLParam(Control c, int message, int wParam)
		{
			return SendMessage(
				c.Handle,
				message,
				(IntPtr)wParam,
				IntPtr.Zero);
		}

		internal static int SendMessageNoParams(Control c, int message)
		{
			return SendMessage(
				c.Handle,
				message,
				IntPtr.Zero,
				IntPtr.Zero);
		}

		/// <summary>
		/// This goes through SendMessage, so it returns only after the target window has handled
		/// the message. Because r is a by-value copy, anything the receiver writes into the
		/// rectangle does not reach the caller.
		/// </summary>
		internal static int SendRectMessageAsync(Control c, int message, NativeRect r)
		{
			return SendMessage(
				c.Handle,
				message,
				IntPtr.Zero,
				ref r);
		}

		/// <summary>
		/// PostMessage queues the message and returns at once. Its result is nonzero when queuing
		/// succeeded; it is not the target window's reply.
		/// </summary>
		internal static int PostIntMessage(Control c, int message, int wParam, int lParam)
		{
			return PostMessage(
				c.Handle,
				message,
				(IntPtr)wParam,
				(IntPtr)lParam);
		}

		internal static int PostPointMessage(Control c, int message, int wParam, Point lParam)
		{
			return PostMessage(
				c.Handle,
				message,
				(IntPtr)wParam,
				PackPoint(lParam));
		}

		internal static int PostMessageWithZeroLParam(Control c, int message, int wParam)
		{
			return PostMessage(
				c.Handle,
				message,
				(IntPtr)wParam,
				IntPtr.Zero);
		}

		internal static int PostMessageNoParams(Control c, int message)
		{
			return PostMessage(
				c.Handle,
				message,
				IntPtr.Zero,
				IntPtr.Zero);
		}

		/// <summary>
		/// The low bit of GetKeyState is the toggle state, so this reports whether Caps Lock is
		/// toggled on, not whether the key is held down.
		/// </summary>
		internal static bool IsCapsLockOn()
		{
			return (GetKeyState(KeyCodeCapital) & 0x0001) != 0 ? true : false;
		}

		/// <summary>
		/// The mask given to the ScrollInfo constructor selects which fields GetScrollInfo fills.
		/// Fields outside the mask keep the constructor's zeros.
		/// </summary>
		internal static int GetScrollTrackPosition(IntPtr hWnd, int bar)
		{
			ScrollInfo si = new ScrollInfo(20);
			NativeMethods.GetScrollInfo(hWnd, bar, ref si);
			return si.TrackPos;
		}
		internal static int GetScrollPosition(IntPtr hWnd, int bar)
		{
			ScrollInfo si = new ScrollInfo(20);
			NativeMethods.GetScrollInfo(hWnd, bar, ref si);
			return si.Pos;
		}

		/// <summary>
		/// Returns Max - Min - Page + 1. For Min 0, Max 99 and Page 10 that is 90.
		/// </summary>
		internal static int GetScrollVisibleCount(IntPtr hWnd, int bar)
		{
			ScrollInfo si = new ScrollInfo(3);
			NativeMethods.GetScrollInfo(hWnd, bar, ref si);
			return si.Max - si.Min - si.Page + 1;
		}

		/// <summary>
		/// The redraw argument -1 is nonzero, so the scroll bar is redrawn. The result is whatever
		/// SetScrollInfo returns.
		/// </summary>
		internal static int SetScrollPosition(IntPtr hWnd, int bar, int pos)
		{
			ScrollInfo si = new ScrollInfo(4);
			si.Pos = pos;
			return NativeMethods.SetScrollInfo(hWnd, bar, ref si, -1);
		}

		/// <summary>
		/// Min is never set here and stays at the constructor's 0. The mask is fixed at 3, and
		/// disableNoScroll only adds bit 8 to it.
		/// </summary>
		internal static int SetScrollRange(IntPtr hWnd, int bar, int nMax, 
			int nPage, bool disableNoScroll)
		{
			uint fMask = 3;
			if (disableNoScroll)
				fMask |= 8;
			ScrollInfo si = new ScrollInfo(fMask);
			si.Max = nMax;
			si.Page = nPage;
			return NativeMethods.SetScrollInfo(hWnd, bar, ref si, -1);
		}

		/// <summary>
		/// True only when Max exceeds Page. Max 50 with Page 50 gives false; Max 51 gives true.
		/// </summary>
		internal static bool IsScrollable(IntPtr hWnd, int bar)
		{
			ScrollInfo si = new ScrollInfo(3);
			NativeMethods.GetScrollInfo(hWnd, bar, ref si);
			return si.Max > si.Page;
		}

		/// <summary>
		/// The same rectangle is passed as both the scroll and the clip rectangle, and no update
		/// region or update rectangle is requested. rcRect is passed by ref to match the native
		/// pointer parameters.
		/// </summary>
		internal static int ScrollWindowContents(IntPtr hWnd, ref NativeRect rcRect, 
			int dx, int dy)
		{
			uint flags = 2;

			return ScrollWindowEx(hWnd, dx, dy, 
				ref rcRect, ref rcRect, IntPtr.Zero, IntPtr.Zero, flags);
		}

		/// <summary>
		/// Calls SetWindowPos with zero position and size and no insert-after window, so the fixed
		/// flag value alone decides what the call changes.
		/// </summary>
		internal static void RefreshNonClientArea(IntPtr hwnd)
		{
			const int flags = 0x0237;
			SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, flags);
		}

		/// <summary>
		/// The cast to short sign-extends the 16 bits. For lParam 0x0005FFFF the low word is -1 and
		/// the high word is 5, so negative coordinates stay negative.
		/// </summary>
		internal static short GetLowWord(IntPtr lParam)
		{
			return (short)(((long)lParam) & 0xFFFF);
		}

		internal static short GetHighWord(IntPtr lParam)
		{
			return (short)((((long)lParam) >> 16) & 0xFFFF);
		}

		/// <summary>
		/// X is masked to its low word, so a negative X leaves Y intact.
		/// </summary>
		internal static IntPtr PackPoint(Point p)
		{
			// Example: Point(-1, 2) becomes 0xFFFF | 0x20000 = 0x2FFFF.
			return (IntPtr)((p.X & 0xffff) | (p.Y << 16));
		}
		#endregion

		#region Win32 structs

		/// <summary>
		/// Field order and types follow the native SCROLLINFO layout that user32 reads, so the
		/// fields must not be reordered or retyped.
		/// </summary>
		internal struct ScrollInfo
		{
			internal uint Size;
			internal uint Mask;
			internal int Min;
			internal int Max;
			internal int Page;
			internal int Pos;
			internal int TrackPos;

			internal ScrollInfo(uint _fMask)
			{
				Mask = _fMask;
				// The native calls read Size to learn the struct's size, so it is taken from the
				// marshalled size rather than written as a number.
				Size = (uint)Marshal.SizeOf(typeof(ScrollInfo));
				Min = Max = Pos = TrackPos = 0;
				Page = 0;
			}
		}

		/// <summary>
		/// Four ints in the order user32 expects for a rectangle. Right and Bottom are exclusive
		/// edges, matching Rectangle.Right and Rectangle.Bottom.
		/// </summary>
		internal struct NativeRect
		{
			internal int Left;
			internal int Top;
			internal int Right;
			internal int Bottom;

			/// <summary>
			/// Rectangle(10, 20, 30, 40) becomes Left 10, Top 20, Right 40, Bottom 60. ToRectangle
			/// rebuilds the same Rectangle from Width and Height.
			/// </summary>
			internal NativeRect(Rectangle r)
			{
				Left = r.X;
				Top = r.Y;
				Right = r.Right;
				Bottom = r.Bottom;
			}

			internal int Height
			{
				get { return Bottom - Top; }
			}

			internal int Width
			{
				get { return Right - Left; }
			}

			/// <summary>
			/// Moving both edges of each pair by the same amount leaves Width and Height unchanged.
			/// </summary>
			internal void Offset(int dx, int dy)
			{
				this.Left += dx;
				this.Right += dx;
				this.Top += dy;
				this.Bottom += dy;
			}

			public static Rectangle ToRectangle(NativeRect r)
			{
				return new Rectangle(r.Left, r.Top, r.Width, r.Height);
			}

			public static NativeRect FromRectangle(Rectangle r)
			{
				return new NativeRect(r);
			}
		}
		#endregion

		#region Drawing helpers
		/// <summary>
		/// All four pens are shared system pens, so none of them is disposed here.
		/// </summary>
		internal static void DrawBorder3D(Graphics g, Rectangle rcBounds, Border3DStyle bs)
		{
			Pen p1 = SystemPens.Control;
			Pen p2 = SystemPens.ControlLightLight;
			Pen p3 = SystemPens.ControlDark;
			Pen p4 = SystemPens.ControlDarkDark;

			// DrawLine includes its end points, while Rectangle.Right is one past the last pixel.
			// Width and height are therefore cut by one to keep every line inside the original
			// bounds; for bounds (0, 0, 10, 10) the right and bottom lines fall on 9.
			rcBounds.Width -= 1;
			rcBounds.Height -= 1;

			switch (bs)
			{
				case Border3DStyle.Bump:
					DrawTopLeft(g, rcBounds, p1);
					DrawBottomRight(g, rcBounds, p4);
					// Two-ring styles draw the outer ring first, then shrink the rectangle by one
					// pixel on each side and draw the inner ring.
					rcBounds.Inflate(-1, -1);
					DrawTopLeft(g, rcBounds, p4);
					DrawBottomRight(g, rcBounds, p1);
					break;
				case Border3DStyle.Etched:
					DrawTopLeft(g, rcBounds, p3);
					DrawBottomRight(g, rcBounds, p2);
					rcBounds.Inflate(-1, -1);
					DrawTopLeft(g, rcBounds, p2);
					DrawBottomRight(g, rcBounds, p3);
					break;
				case Border3DStyle.Raised:
					DrawTopLeft(g, rcBounds, p1);
					DrawBottomRight(g, rcBounds, p4);
					rcBounds.Inflate(-1, -1);
					DrawTopLeft(g, rcBounds, p2);
					DrawBottomRight(g, rcBounds, p3);
					break;
				case Border3DStyle.RaisedInner:
					DrawTopLeft(g, rcBounds, p2);
					DrawBottomRight(g, rcBounds, p3);
					break;
				case Border3DStyle.RaisedOuter:
					DrawTopLeft(g, rcBounds, p1);
					DrawBottomRight(g, rcBounds, p4);

					break;
				case Border3DStyle.Sunken:
					DrawTopLeft(g, rcBounds, p3);
					DrawBottomRight(g, rcBounds, p2);
					rcBounds.Inflate(-1, -1);
					DrawTopLeft(g, rcBounds, p4);
					DrawBottomRight(g, rcBounds, p1);
					break;
				case Border3DStyle.SunkenInner:
					DrawTopLeft(g, rcBounds, p4);
					DrawBottomRight(g, rcBounds, p1);
					break;
				case Border3DStyle.SunkenOuter:
					DrawTopLeft(g, rcBounds, p3);
					DrawBottomRight(g, rcBounds, p2);
					break;
				// Flat, like any unlisted value, draws two plain rectangles: ControlDark outside
				// and Control inside.
				case Border3DStyle.Flat:
					g.DrawRectangle(p3, rcBounds);
					rcBounds.Inflate(-1, -1);
					g.DrawRectangle(p1, rcBounds);
					break;
				default:
					g.DrawRectangle(p3, rcBounds);
					rcBounds.Inflate(-1, -1);
					g.DrawRectangle(p1, rcBounds);
					break;
			}
		}

		/// <summary>
		/// Draws the left edge from bottom to top, then the top edge from left to right, so the two
		/// lines share the top-left corner.
		/// </summary>
		private static void DrawTopLeft(Graphics g, Rectangle rcBounds, Pen p)
		{
			g.DrawLine(p, rcBounds.Left, rcBounds.Bottom,
				rcBounds.Left, rcBounds.Top);
			g.DrawLine(p, rcBounds.Left, rcBounds.Top,
				rcBounds.Right, rcBounds.Top);
		}

		/// <summary>
		/// The bottom and right edges meet at the bottom-right corner. Together with DrawTopLeft
		/// this closes the rectangle.
		/// </summary>
		private static void DrawBottomRight(Graphics g, Rectangle rcBounds, Pen p)
		{
			g.DrawLine(p, rcBounds.Left, rcBounds.Bottom,
				rcBounds.Right, rcBounds.Bottom);
			g.DrawLine(p, rcBounds.Right, rcBounds.Bottom,
				rcBounds.Right, rcBounds.Top);
		}
		#endregion
	}
}
