/*
 * Gathers the Win32 interop this library uses: integer constants, P/Invoke declarations for
 * USER32.DLL and GDI32.DLL window, device-context and bitmap calls, helpers that pack and unpack
 * two 16-bit values in one word, and two sequential-layout types for rectangles and points.
 * Everything is static apart from the two nested types, so callers use the class like a namespace,
 * and its only state is the two cached handle fields. SuppressUnmanagedCodeSecurity on the class
 * skips the per-call stack walk for unmanaged-code permission on these imports. NativeRect is the
 * type ScrollWindowEx takes by reference, and a point packed by PointToIntPtr unpacks again with
 * IntPtrToPoint.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Drawing;

namespace C1.Util
{
	// -------------------------------------------------------------------------
	// Native Win32 API:
	[SuppressUnmanagedCodeSecurity]
	internal class NativeMethods
	{
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		#region -Constants-

        internal const uint ScrollBarHorizontal     = 0;
        internal const uint ScrollBarVertical       = 1;
        /// <summary>
        /// Same value as ScrollBarVertical, so the two names are interchangeable in comparisons;
        /// ScrollBarBothKind likewise equals ScrollBarBoth.
        /// </summary>
        internal const uint ScrollBarVerticalKind   = 1;
        internal const uint ScrollBarControl        = 2;
        internal const uint ScrollBarBoth           = 3;
        internal const uint ScrollBarBothKind       = 3;
        /// <summary>
        /// The ScrollInfo values run on consecutively from 4 to 10, so they are ordinal codes, not
        /// bit flags: OR-ing two of them gives another code, e.g. ScrollInfoPage | ScrollInfoRange
        /// is 4 | 5 = 5.
        /// </summary>
        internal const uint ScrollInfoPage          = 4;
        internal const uint ScrollInfoRange         = 5;
        internal const uint ScrollInfoTrack         = 6;
        internal const uint ScrollInfoPosition      = 7;
        internal const uint ScrollInfoAll           = 8;
        internal const uint ScrollInfoReserved      = 9;
        internal const uint ScrollInfoLimit         = 10;
        internal const uint WindowSwpFlags          = 11;
        /// <summary>
        /// WindowSwpFlagsAlt repeats the value 11 of WindowSwpFlags.
        /// </summary>
        internal const uint WindowSwpFlagsAlt       = 11;

        /// <summary>
        /// Every value from here to StyleFlagCaption is a single bit, so they combine with bitwise
        /// OR; WsBorder and StyleFlagBorder are the same bit, 0x00010000, and OR-ing both adds
        /// nothing.
        /// </summary>
        internal const int WsBorder                 = 0x00010000;
        internal const int WsVisibleFlag            = 0x00800000;
        internal const int WsClipSiblings           = 0x00200000;
        internal const int WsChild                  = 0x40000000;
        internal const int KeyShift                 = 0x0008;
        internal const int KeyAlt                   = 0x0080;
        internal const int KeyMenuFlag              = 0x0200;
        internal const int MouseWheelFlag           = 0x2000;
        internal const int MouseLeftFlag            = 0x4000;
        internal const int MouseRightFlag           = 0x00020000;
        internal const int MouseMiddleFlag          = 0x00040000;
        internal const int ClipChildren             = 0x00400000;
        internal const int StyleFlagFocusable       = 0x1000;
        internal const int StyleFlagSelectable      = 0x00100000;
        internal const int StyleFlagVisible         = 0x04000000;
        internal const int StyleFlagBorder          = 0x00010000;
        internal const int StyleFlagCaption         = 0x02000000;

        /// <summary>
        /// ExStyleNone is zero, the empty combination; each later value in this group is a distinct
        /// single bit from 0x0001 to 0x2000, e.g. ExStyleToolWindow | ExStyleTopmost gives 0x0018.
        /// </summary>
        internal const int ExStyleNone              = 0x0000;
        internal const int ExStyleDlgModalFrame     = 0x0001;
        internal const int ExStyleClientEdge        = 0x0002;
        internal const int ExStyleStaticEdge        = 0x0004;
        internal const int ExStyleToolWindow        = 0x0008;
        internal const int ExStyleTopmost           = 0x0010;
        internal const int ExStyleAcceptFiles       = 0x0020;
        internal const int ExStyleTransparent       = 0x0040;
        internal const int ExStyleMdiChild          = 0x0080;
        internal const int ExStyleNoParentNotify    = 0x0100;
        internal const int ExStyleControlParent     = 0x0400;
        internal const int ExStyleAppWindow         = 0x0800;
        internal const int ExStyleLayered           = 0x1000;
        internal const int ExStyleNoInheritLayout   = 0x2000;

        /// <summary>
        /// Declared uint because 0x80000000 sets the sign bit and does not fit a positive int
        /// constant; the type matches the uint that GetWindowLong returns and SetWindowLong takes.
        /// </summary>
        internal const uint WindowLongHigh          = 0x80000000;

        /// <summary>
        /// These are int constants, but constant ints within range convert implicitly, so they can
        /// be passed straight to the uint nCmdShow parameter of ShowWindow.
        /// </summary>
        internal const int ShowNormal               = 1;
        internal const int ShowMinimized            = 2;

		/// <summary>
		/// Message codes are plain ints for comparison or for the message argument of SendMessageW;
		/// they are not in numeric order, so look a code up by name rather than by position.
		/// </summary>
		internal const int MessageSetCursor         = 20;
		internal const int MessageEraseBackground   = 32;
		internal const int MessageNotify            = 78;
		internal const int MessageNcCreate          = 83;
		internal const int MessageNcPaint           = 132;
		internal const int MessageKeyDown           = 256;
		internal const int MessageKeyDownAlt        = 257;
		internal const int MessageKeyChar           = 258;
		internal const int MessageCommand           = 273;
		internal const int MessageMouseActivate     = 646;
		internal const int MessageMouseMove         = 260;
		internal const int MessageLButtonDown       = 261;
		internal const int MessageLButtonUp         = 262;
		internal const int MessageRButtonDown       = 513;
		internal const int MessageRButtonUp         = 514;
		internal const int MessageRButtonDownAlt    = 515;
		internal const int MessageRButtonUpAlt      = 516;
		internal const int MessageMButtonDown       = 517;
		internal const int MessageMButtonUp         = 518;
		internal const int MessageMButtonDownAlt    = 519;
		internal const int MessageMouseWheel        = 520;
		internal const int MessageXButtonDown       = 521;
		internal const int MessageXButtonUp         = 522;
		internal const int MessageCaptionClick      = 768;
		internal const int MessageCaptionRelease    = 769;
		internal const int MessageDropFiles         = 770;
		internal const int MessageDropFilesAlt      = 771;
		internal const int MessageDropFilesEnd      = 772;
		internal const int MessageQueryEndSession   = 215;
		internal const int MessageQueryNewPalette   = 201;
		internal const int MessageMenuSelect        = 533;
		internal const int KeyTab                   = 7;
		internal const int KeyReturn                = 8;
		internal const int MessageSysCommand        = 186;

		internal const int ColorRefMask             = 0x00CC0020;

		/// <summary>
		/// FlagOne to FlagFiveTwelve are powers of two and the Alt names repeat 1, 2 and 4, so
		/// FlagOne | FlagFour and FlagOneAlt | FlagFourAlt both give 5.
		/// </summary>
		internal const int FlagOne                  = 1;
		internal const int FlagTwo                  = 2;
		internal const int FlagFour                 = 4;
		internal const int FlagOneAlt               = 1;
		internal const int FlagTwoAlt               = 2;
		internal const int FlagFourAlt              = 4;
		internal const int FlagThirtyTwo            = 32;
		internal const int FlagSixtyFour            = 64;
		internal const int FlagOneTwentyEight       = 128;
		internal const int FlagFiveTwelve           = 512;

		internal const int MessageParentNotify      = 673;
		internal const int MessageMdiActivate       = 675;
		internal const int MessageSetWindowText     = 176;
		internal const int MessageGetText           = 177;
		internal const int MessageGetTextLength     = 31;
		internal const int MessageWindowPosChanged  = 123;
		/// <summary>
		/// Yet another alias for the value 1.
		/// </summary>
		internal const int FlagOneAlt2              = 1;
		internal const int MessageNcHitTest         = 135;

		/// <summary>
		/// All seven offsets are negative and distinct, and are not listed in numeric order (-12
		/// comes last).
		/// </summary>
		internal const int OffsetMinusFour          = -4;
		internal const int OffsetMinusSix           = -6;
		internal const int OffsetMinusEight         = -8;
		internal const int OffsetMinusSixteen       = -16;
		internal const int OffsetMinusTwenty        = -20;
		internal const int OffsetMinusTwentyOne     = -21;
		internal const int OffsetMinusTwelve        = -12;

		/// <summary>
		/// 120 is the Windows wheel delta for one notch, so a reported delta of 240 divided by it
		/// gives 2 notches.
		/// </summary>
		internal const int KeyWheelDelta            = 120;
		#endregion -Constants-

		/// <summary>
		/// Static, so shared by every user of NativeMethods in the process; both start as a zero
		/// handle and nothing in this class changes them.
		/// </summary>
		internal static IntPtr cachedHandle = (IntPtr)0;
		internal static IntPtr cachedHandleAlt = (IntPtr)0;

		//--------------------------------------------------------------------
		// WINAPI PINVOKE:
		#region -PINVOKE-

		// SendMessage
		[DllImport("USER32.DLL", 
			 CallingConvention=CallingConvention.Winapi, 
			 CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern IntPtr SendMessageW(IntPtr hHandle,
			int message,
			IntPtr lparam,
			IntPtr wparam );

		// MoveWindow
		[DllImport("USER32.DLL", 
			 CallingConvention=CallingConvention.Winapi, 
			 CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern IntPtr MoveWindow( IntPtr hHandle, int x, int y, int cx, int cy, int repaint );
			
		// SetWindowPos
		[DllImport("USER32.DLL", 
			 CallingConvention=CallingConvention.Winapi, 
			 CharSet=CharSet.Auto, ExactSpelling=true)]
		internal extern static bool SetWindowPos( IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags );

        // GetDC
		[DllImport("USER32.DLL", 
			 CallingConvention=CallingConvention.Winapi, 
			 CharSet=CharSet.Auto, ExactSpelling=true)]
        internal static extern IntPtr GetDC( IntPtr hWnd );

        // ReleaseDC
		[DllImport("USER32.DLL", 
			 CallingConvention=CallingConvention.Winapi, 
			 CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern int ReleaseDC( IntPtr hWnd, IntPtr hDC );

        // ScrollWindowEx
		[DllImport("USER32.DLL", 
			 CallingConvention=CallingConvention.Winapi, 
			 CharSet=CharSet.Auto ,ExactSpelling=true)]
        internal static extern int ScrollWindowEx(
            IntPtr hWnd,
            int dx,
            int dy,
            ref NativeRect prcScroll,
            ref NativeRect prcClip,
            IntPtr hrgnUpdate,
		[ In, Out ]
            ref NativeRect prcUpdate,
            int flags);

        // BitBlt
		[DllImport("GDI32.DLL", 
			 CallingConvention=CallingConvention.Winapi, 
             CharSet=CharSet.Auto, ExactSpelling=true)]
        internal static extern bool BitBlt(
            IntPtr hdcDest,
            int nXDest,
            int nYDest,
            int nWDest,
            int nHDest,
            IntPtr hdcSrc,
            int nXSrc,
            int nYSrc,
            int dwRop);

        // CreateCompatibleDC
		[DllImport("GDI32.DLL", 
			 CallingConvention=CallingConvention.Winapi, 
			 CharSet=CharSet.Auto, ExactSpelling=true)]
        internal static extern IntPtr CreateCompatibleDC( IntPtr hdc );

        // CreateCompatibleBitmap
		[DllImport("GDI32.DLL", 
			 CallingConvention=CallingConvention.Winapi, 
			 CharSet=CharSet.Auto, ExactSpelling=true)]
        internal static extern IntPtr CreateCompatibleBitmap( IntPtr hdc, int nWidth, int nHeight );

        // SelectObject
		[DllImport("GDI32.DLL", 
			 CallingConvention=CallingConvention.Winapi, 
			 CharSet=CharSet.Auto, ExactSpelling=true)]
        internal static extern IntPtr SelectObject( IntPtr hdc, IntPtr hgdiobj );

        // DeleteObject
		[DllImport("GDI32.DLL", 
			 CallingConvention=CallingConvention.Winapi, 
			 CharSet=CharSet.Auto, ExactSpelling=true)]
        internal static extern bool DeleteObject( IntPtr hObject );

        // DeleteDC
		[DllImport("GDI32.DLL", 
			 CallingConvention=CallingConvention.Winapi, 
			 CharSet=CharSet.Auto, ExactSpelling=true)]
        internal static extern bool DeleteDC( IntPtr hdc );

		// SetParent
		[DllImport("USER32.DLL", 
			 CallingConvention=CallingConvention.Winapi, 
			 CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern int SetParent( int hWndChild, int hWndNewParent );

		// SetWindowLong
		[ DllImport("USER32.DLL", CallingConvention=CallingConvention.Winapi) ]
		internal static extern uint SetWindowLong( IntPtr hWnd, int nIndex, uint dwNewLong );

		// GetWindowLong
		[ DllImport("USER32.DLL", CallingConvention=CallingConvention.Winapi) ]
		internal static extern uint GetWindowLong( IntPtr hWnd, int nIndex );

		// IsWindow
		[DllImport("USER32.DLL", 
			 CallingConvention=CallingConvention.Winapi, 
			 CharSet=CharSet.Auto, ExactSpelling=true)]
		internal static extern bool IsWindow( IntPtr hHandle );

        // ShowWindow
        [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi)]
        internal static extern bool ShowWindow(IntPtr hWnd, uint nCmdShow);

		/// <summary>
		/// Unlike most imports here this one sets no CharSet or ExactSpelling; its only argument is
		/// a window handle, so no string marshalling is involved.
		/// </summary>
		[ DllImport("USER32.DLL", CallingConvention=CallingConvention.Winapi) ]
		internal static extern bool BringWindowToTop( IntPtr hWnd );

        // LockWindowUpdate
		[DllImport("USER32.DLL", 
			 CallingConvention=CallingConvention.Winapi, 
			 CharSet=CharSet.Auto, ExactSpelling=true)]
        public static extern bool LockWindowUpdate(IntPtr hWndLock);
        #endregion -PINVOKE-
		
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		#region -Methods-
		internal static IntPtr PointToIntPtr( Point pt )
		{
			// X is masked to the low 16 bits and Y shifted into the high 16, e.g. (5, 3) gives
			// 0x00030005 and (-1, 2) gives 0x0002FFFF; bits of Y above 16 are shifted out of the
			// int.
			return (IntPtr)((pt.X & 0xFFFF) | (pt.Y << 16 ));
		}

		internal static Point IntPtrToPoint( IntPtr p )
		{
			// The low word is cast to short so it is sign-extended, and the arithmetic right shift
			// keeps the sign of the high word: 0x00030005 gives (5, 3) and 0xFFFEFFFF gives (-1,
			// -2). On 64-bit the (int) conversion throws OverflowException if the pointer value
			// exceeds the int range.
			return new Point( unchecked((short)((int)p & 0xffff)), (int)p >> 16);
		}

		/// <summary>
		/// Shift then mask, so the result is unsigned in 0..65535: 0xFFFE0001 gives 65534, not -2
		/// as IntPtrToPoint would give.
		/// </summary>
		internal static int HiWord( int n )
		{
			return (n >> 16) & 0xffff;
		}

		/// <summary>
		/// Same (int) conversion as IntPtrToPoint, so a 64-bit value outside the int range throws
		/// before HiWord runs.
		/// </summary>
		internal static int HiWordFromIntPtr( IntPtr n )
		{
			return HiWord( (int)n);
		}

		/// <summary>
		/// Masks only, so 0xFFFE0001 gives 1 and a low word of 0xFFFF stays 65535 rather than -1.
		/// </summary>
		internal static int LoWord( int n )
		{
			return n & 0xffff;
		}

		/// <summary>
		/// Uses the same checked (int) conversion as HiWordFromIntPtr.
		/// </summary>
		internal static int LoWordFromIntPtr( IntPtr n )
		{
			return LoWord( (int)n );
		}
		#endregion -Methods-

		//--------------------------------------------------------------------
		// WINAPI structures
		#region -Structures-
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
		internal struct NativeRect
		{
			/// <summary>
			/// Stores edges rather than a size, in the RECT order that sequential layout preserves
			/// for ScrollWindowEx.
			/// </summary>
			internal NativeRect( int left, int top, int right, int bottom )
			{
				this.Left = left;
				this.Top = top;
				this.Right = right;
				this.Bottom = bottom;
			}

			/// <summary>
			/// Right and Bottom are exclusive edges from size: Rectangle(10, 20, 30, 40) becomes
			/// Left 10, Top 20, Right 40, Bottom 60.
			/// </summary>
			internal NativeRect( Rectangle r )
			{
				this.Left = r.Left;
				this.Top = r.Top;
				this.Right = r.Left + r.Width;
				this.Bottom = r.Top + r.Height;
			}

            /// <summary>
            /// Field order is the marshalled order Left, Top, Right, Bottom; reordering these
            /// declarations would change what ScrollWindowEx reads.
            /// </summary>
            internal int Left;
			internal int Top;
			internal int Right;
			internal int Bottom;

			/// <summary>
			/// Same conversion as the Rectangle constructor from loose values: (10, 20, 30, 40)
			/// gives edges 10, 20, 40, 60.
			/// </summary>
			internal static NativeRect FromLeftTopWidthHeight(int x, int y, int cx, int cy)
			{
				return new NativeRect(x, y, x + cx, y + cy);
			}
		}

        // POINT structure
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
		public class NativePoint
		{
            /// <summary>
            /// A class, not a struct, so instances travel by reference and may be null; sequential
            /// layout keeps X before Y.
            /// </summary>
            public NativePoint(int x, int y)
            {
                this.X = x;
                this.Y = y;
            }
			public int X;
			public int Y;
		}
		#endregion
	}
}
