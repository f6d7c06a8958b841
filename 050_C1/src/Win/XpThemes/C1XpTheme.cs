using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Resources;
using C1.Win.DorviRo;

namespace C1.Win.XpThemes
{
    /// <summary>
    /// Draws scroll bar elements using the xp-theme visual styles
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal class C1XpTheme : System.IDisposable
    {
        #region constructors and destructor
        /// <summary>
        /// Construct the XpTheme by specified form/control
        /// </summary>
        /// <param name="control">the form or the control</param>
        internal C1XpTheme(System.Windows.Forms.Control control)
        {
            _control = control;
        }

        /// <summary>
        /// Releases the theme data
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Closes underlying resources.
        /// </summary>
        internal virtual void Close()
        {
            // The theme handle is opened lazily by the drawing methods and closed only here;
            // resetting it to zero lets a later draw reopen it instead of reusing a closed handle.
            if (_hScrollBar != IntPtr.Zero)
            {
                CloseThemeData(_hScrollBar);
                _hScrollBar = IntPtr.Zero;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Draw a arrow
        /// </summary>
        internal void DrawScrollArrow(Graphics g, Rectangle rc, Orientation orientation, ThemeStateEnum state, bool far)
        {
            //enter drawing operations
            _hdc = g.GetHdc();

            //get a scroll bar context if you don't have one
            if (_hScrollBar == IntPtr.Zero)
            {
                // The handle is tied to the control's window, so reading Handle here creates the
                // window if it does not exist yet.
                _hScrollBar = OpenThemeData(_control.Handle, "SCROLLBAR");
            }

            // OpenThemeData returns zero when no theme applies; in that case nothing is drawn but
            // the device context is still released below.
            if (_hScrollBar != IntPtr.Zero)
            {
                //this if-mess maps our state enum to the state values in the scrollbarstates subset of enum SCROLLBARSTATES
                int iState = (int)state;
                // Any state other than Disabled, Pressed or Hot keeps its numeric enum value as
                // the base state.
                if (state == ThemeStateEnum.Disabled)
                {
                    iState = 4;
                }
                else if (state == ThemeStateEnum.Pressed)
                {
                    iState = 3;
                }
                else if (state == ThemeStateEnum.Hot)
                {
                    iState = 2;
                }

                //map part, cf. enum ScrollBarParts
                if (orientation == Orientation.Horizontal)
                {
                    // The arrow states come in groups of four per direction, so the orientation
                    // and far flags pick a group by offset. For example, a pressed horizontal far
                    // arrow gives 3 + 8 + 4 = 15.
                    iState += 8;
                }
                if (far)
                {
                    iState += 4;
                }
                // Draw the item
                DrawItem(_hScrollBar, 1, iState, rc);
            }

            // return hdc
            g.ReleaseHdc(_hdc);
        }
        /// <summary>
        /// Draw a arrow into bitMap. This Function must be used, if you change resolution.
        /// If you don't use this function, the arrow will be very bad look display color.
        /// </summary>
        internal void DrawScrollArrowBitmap(Graphics g, Rectangle r, Orientation orientation, ThemeStateEnum state, bool far)
        {
            // The arrow is drawn into an off-screen bitmap first and then copied to the target,
            // rather than being drawn straight onto g.
            System.Drawing.Bitmap scrollArrow = null;
            System.Drawing.Graphics scrollArrowGraph = null;
            try
            {
                scrollArrow = new Bitmap(r.Width, r.Height);
                Rectangle r_ = new Rectangle(0, 0, r.Width, r.Height);
                scrollArrowGraph = Graphics.FromImage(scrollArrow);
                DrawScrollArrow(scrollArrowGraph, r_, orientation, state, far);
                // The source rectangle is the whole bitmap, so the copy is pixel for pixel with no
                // scaling.
                g.DrawImage(scrollArrow, r, r_, GraphicsUnit.Pixel);
            }
            finally
            {
                // The graphics object is disposed before the bitmap it draws on.
                if (scrollArrowGraph != null)
                {
                    scrollArrowGraph.Dispose();
                }
                if (scrollArrow != null)
                {
                    scrollArrow.Dispose();
                }
            }
        }
        /// <summary>
        /// Draw a gripper
        /// </summary>
        internal void DrawScrollGripper(Graphics g, Rectangle rc, Orientation orientation, ThemeStateEnum state)
        {
            int w = rc.Width, h = rc.Height;
            // Rectangles smaller than 12 pixels on either side get no gripper, and no device
            // context is taken.
            if (Math.Min(w, h) < 12) return;

            //enter drawing operations
            _hdc = g.GetHdc();

            //get a scroll bar context if you don't have one
            if (_hScrollBar == IntPtr.Zero)
            {
                _hScrollBar = OpenThemeData(_control.Handle, "SCROLLBAR");
            }

            if (_hScrollBar != IntPtr.Zero)
            {
                // The part ids differ from those used for the thumb in DrawScrollThumb.
                int srt = 8; // thumb horizontal
                if (orientation == Orientation.Vertical)
                {
                    srt = 9;// thumb vertical
                }

                // Draw the item
                DrawItem(_hScrollBar, srt, (int)state, rc);
            }
            // return hdc
            g.ReleaseHdc(_hdc);
        }
        /// <summary>
        /// Draw a thumb
        /// </summary>
        internal void DrawScrollThumb(Graphics g, Rectangle rc, Orientation orientation, ThemeStateEnum state)
        {

            //enter drawing operations
            _hdc = g.GetHdc();

            //get a scroll bar context if you don't have one
            if (_hScrollBar == IntPtr.Zero)
            {
                _hScrollBar = OpenThemeData(_control.Handle, "SCROLLBAR");
            }

            if (_hScrollBar != IntPtr.Zero)
            {
                int part = 2;	// horizontal thumb
                if (orientation == Orientation.Vertical)
                {
                    part = 3;	// vertical thumb
                }

                // Draw the item
                DrawItem(_hScrollBar, part, (int)state, rc);
            }
            // return hdc
            g.ReleaseHdc(_hdc);
        }

        /// <summary>
        /// Draw a track
        /// </summary>
        internal void DrawScrollTrack(Graphics g, Rectangle rc, Orientation orientation, ThemeStateEnum state, bool far)
        {
            //enter drawing operations
            _hdc = g.GetHdc();

            //get a scroll bar context if you don't have one
            if (_hScrollBar == IntPtr.Zero)
            {
                _hScrollBar = OpenThemeData(_control.Handle, "SCROLLBAR");
            }

            if (_hScrollBar != IntPtr.Zero)
            {
                int part = 4;	// horizontal draw far-track
                if (orientation == Orientation.Vertical)
                {
                    part = 6;		// vertical draw far-track
                }
                if (far)
                {
                    // The far flag moves the part to the next id for the same orientation, so
                    // horizontal uses 4 or 5 and vertical uses 6 or 7.
                    part++;			// 1 more for near track
                }
                // Draw the item
                DrawItem(_hScrollBar, part, (int)state, rc);
            }
            // return hdc
            g.ReleaseHdc(_hdc);
        }

        /// <summary>
        /// Draw a SizeBox
        /// </summary>
        internal void DrawSizeBox(Graphics g, Rectangle rc, bool far)
        {
            //enter drawing operations
            _hdc = g.GetHdc();

            //get a scroll bar context if you don't have one
            if (_hScrollBar == IntPtr.Zero)
            {
                _hScrollBar = OpenThemeData(_control.Handle, "SCROLLBAR");
            }

            if (_hScrollBar != IntPtr.Zero)
            {
                // The far flag picks one of two state ids for the size box part (10).
                int state = 1;		// normal
                if (!far)
                    state = 2;		// hot

                // Draw the item
                DrawItem(_hScrollBar, 10, state, rc);
            }
            // return hdc
            g.ReleaseHdc(_hdc);
        }
        #endregion

        #region low-level utilities
        /// <summary>
        /// Holds the device context only between GetHdc and ReleaseHdc in each drawing method.
        /// DrawItem must not be called outside that window.
        /// </summary>
        private IntPtr _hdc = IntPtr.Zero;
        private IntPtr _hScrollBar = IntPtr.Zero;
        /// <summary>
        /// Clips to the whole client area of the control, starting at the origin.
        /// </summary>
        internal void DrawItem(IntPtr hTheme, int part, int state, Rectangle rc)
        {
            DrawItem(hTheme, part, state, rc, new Rectangle(new Point(0, 0), _control.Size));
        }

        internal void DrawItem(IntPtr hTheme, int part, int state, Rectangle rc, Rectangle clip)
        {
            // RECT stores right and bottom edges, not width and height.
            RECT r = new RECT(rc), cr = new RECT(clip);
            DrawThemeBackground(hTheme, _hdc, part, state, ref r, ref cr);
        }

        #endregion

        #region static members
        public static bool Available { get { return _avail; } }
        /// <summary>
        /// Sets Available. It runs once from the static constructor, and callers may call it again
        /// to pick up a theme change.
        /// </summary>
        public static void TestState()
        {
            //xptheme has no sence on windows versions before xp
            if (Environment.OSVersion.Version <= new Version(5, 1))
            {
                _avail = false;
                return;
            }
            // Both the system theme and the application theme must be on.
            if (IsThemeActive() && IsAppThemed()) // unmanaged methods
            {
                // Also requires bit 2 of the application theme properties to be set.
                if ((GetThemeAppProperties() & 2) > 0)
                {
                    _avail = true;
                    return;
                }
            }
            _avail = false;
        }
        static C1XpTheme()
        {
            TestState();
        }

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
            internal RECT(Rectangle r)
            {
                this.left = r.Left;
                this.top = r.Top;
                // The right and bottom edges are exclusive. For example, (10, 20, 30, 40) becomes
                // left 10, top 20, right 40, bottom 60.
                this.right = r.Left + r.Width;
                this.bottom = r.Top + r.Height;
            }
        }
        #endregion

        #region externed API

        [DllImport("UxTheme.dll", CharSet = CharSet.Unicode)]
        private static extern bool IsThemeActive();
        [DllImport("UxTheme.dll", CharSet = CharSet.Unicode)]
        private static extern bool IsAppThemed();

        [DllImport("UxTheme.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr OpenThemeData(IntPtr hwnd, string pszClassList);
        [DllImport("UxTheme.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr CloseThemeData(IntPtr hTheme);
        [DllImport("UxTheme.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int part, int state, ref RECT pRect, ref RECT pClipRect);
        [DllImport("UxTheme.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr DrawThemeParentBackground(IntPtr hwnd, IntPtr hdc, ref RECT pRect);
        [DllImport("UxTheme.dll", CharSet = CharSet.Unicode)]
        private static extern bool IsThemeBackgroundPartiallyTransparent(IntPtr hTheme, int part, int state);
        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
        private static extern int GetThemeAppProperties();

        #endregion
        #region private members
        private static bool _avail;
        protected System.Windows.Forms.Control _control;
        #endregion
    }
}
