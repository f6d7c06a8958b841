/*
 * Prepares controls whose WM_PRINT output needs special handling and renders control trees into
 * bitmaps. CustomizeDrawToBitmap walks a control and all its descendants and attaches a helper
 * window to each RichTextBox, WebBrowser, or control deriving from a type matched by full name;
 * each helper subclasses its control's window and answers WM_PRINT through RenderTo. The static
 * DrawToBitmap sends WM_PRINT to a control and, for controls with children, draws each visible
 * child itself by shifting the device context's window origin. The clip region is saved before and
 * restored after each level, and disposing the CustomizeDrawToBitmap releases every helper's
 * subclassing.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    internal class CustomizeDrawToBitmap : IDisposable
    {
        #region Ctor
        public CustomizeDrawToBitmap(Control control)
        {
            AddDrawToBitmapHelper(control);
        }
        #endregion

        #region Fields
        private List<DrawToBitmapHelper> customizeDrawToBitmapHelpers = new List<DrawToBitmapHelper>();
        #endregion

        #region LoopInternal
        void AddDrawToBitmapHelper(Control control)
        {
            // The if/else chain attaches at most one helper per control, but the loop below still
            // visits the children of every control.
            if (control is RichTextBox)
            {
                customizeDrawToBitmapHelpers.Add(new RichTextBoxDrawToBitmapHelper() { Owner = control });
            }
            else if (control is WebBrowser)
            {
                customizeDrawToBitmapHelpers.Add(new WebBrowserDrawToBitmapHelper() { Owner = control });
            }
            else if (control != null && IsControl(control.GetType(), "FarPoint.Win.Spread.FpSpread"))
            {
                customizeDrawToBitmapHelpers.Add(new SpreadDrawToBitmapHelper() { Owner = control });
            }
            for (int index = 0; index < control.Controls.Count; index++)
            {
                AddDrawToBitmapHelper(control.Controls[index]);
            }
        }

        /// <summary>
        /// Walks up the base types, so subclasses of the named type match too; the comparison is on
        /// the full name, so the type's assembly does not need to be referenced.
        /// </summary>
        public bool IsControl(Type type, string fullName)
        {
            if (type.FullName == fullName)
            {
                return true;
            }

            if (type.BaseType != null)
            {
                return IsControl(type.BaseType, fullName);
            }

            return false;
        }
        #endregion

        public void Dispose()
        {
            // Each helper releases its window handle, ending the WM_PRINT interception.
            for (int k = 0; k < customizeDrawToBitmapHelpers.Count; k++)
            {
                customizeDrawToBitmapHelpers[k].Dispose();
            }
        }
    }

    internal abstract class DrawToBitmapHelper : NativeWindow, IDisposable
    {
        #region Fields
        protected Control _owner;
        internal abstract bool RenderTo(Graphics g, Rectangle bounds);
        #endregion

        #region Ctor
        public DrawToBitmapHelper()
        {
        }
        #endregion

        #region WndProc
        public virtual Control Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
                // Reading Handle creates the window if needed, and AssignHandle routes its
                // messages through this WndProc; Owner must therefore be set before any rendering.
                base.AssignHandle(_owner.Handle);
            }
        }

        protected override void WndProc(ref Message m)
        {
            //WM_PRINT
            if (m.Msg == 0x317)
            {
                // WM_PRINT carries the target device context in WParam. When RenderTo fails, the
                // message is swallowed; when it succeeds, default processing also runs.
                Graphics g = Graphics.FromHdc(m.WParam);
                bool isSuccess = RenderTo(g, _owner.ClientRectangle);
                g.Dispose();
                if (!isSuccess)
                {
                    return;
                }
            }
            base.WndProc(ref m);
        }

        public virtual void Dispose()
        {
            ReleaseHandle();
        }
        #endregion

        #region DrawToBitmap
        internal static void DrawToBitmap(Control control, Bitmap image, Rectangle targetBounds)
        {
            if (image == null)
            {
                throw new ArgumentNullException("bitmap");
            }

            // The bounds must be non-empty and start at or beyond the bitmap origin, otherwise the
            // call fails before drawing.
            if ((targetBounds.Width <= 0) || (targetBounds.Height <= 0) || (targetBounds.X < 0) || (targetBounds.Y < 0))
            {
                throw new ArgumentException("targetBounds");
            }

            using (Graphics graphics = Graphics.FromImage(image))
            {
                // The whole bitmap's device context is used, and it is released again once the
                // recursive drawing is done.
                IntPtr hdc = graphics.GetHdc();
                DrawToBitmap(control, hdc);
                graphics.ReleaseHdcInternal(hdc);
            }
        }

        private static void DrawToBitmap(Control control, IntPtr dc)
        {
            int restore;
            // The existing clip region is saved here and restored at the end of this level.
            IntPtr oldClipRegion = IntersectOldClipAndBounds(dc, out restore);

            //PRF_NONCLIENT | PRF_CLIENT | PRF_ERASEBKGND | PRF_OWNED
            long flags = 0x2E;

            // A control with no children prints itself and its children in one message; a
            // container prints only itself, and its children are drawn below.
            if (control.Controls.Count < 1)
            {
                //PRF_CHILDREN
                flags |= 0x10;
            }

            //WM_PRINT
            User32.SendMessage(control.Handle, 0x317, dc, (IntPtr)flags);

            // Children are drawn manually only when the children flag was not set, that is, for
            // controls that have children.
            if ((flags & 0x10) == 0)
            {
                // Children are clipped to the parent's client area.
                Gdi32.IntersectClipRect(dc, 0, 0, control.ClientSize.Width, control.ClientSize.Height);
                // Index 0 in a WinForms Controls collection is the front of the z-order, so
                // drawing from the end paints back to front and the frontmost child ends up on
                // top.
                for (int i = control.Controls.Count - 1; i >= 0; i--)
                {
                    Control c = control.Controls[i];

                    if (c.Visible)
                    {
                        Point parentOffset = Point.Empty;
                        // The offset is the distance from the control's outer corner to its client
                        // origin, which accounts for borders; for example, a 2-pixel border gives
                        // (2,2).
                        if (control.Parent != null)
                        {
                            Point ul1 = control.PointToScreen(Point.Empty);
                            Point ul2 = control.Parent.PointToScreen(control.Location);
                            parentOffset = new Point(ul1.X - ul2.X, ul1.Y - ul2.Y);
                        }

                        User32.POINT pp = new User32.POINT();
                        // The origin is shifted so the child paints at its own location, and it is
                        // put back before the next child.
                        Gdi32.GetWindowOrgEx(dc, ref pp);
                        Gdi32.SetWindowOrgEx(dc, pp.x - c.Location.X - parentOffset.X, pp.y - c.Location.Y - parentOffset.Y, IntPtr.Zero);
                        DrawToBitmap(c, dc);

                        Gdi32.SetWindowOrgEx(dc, pp.x, pp.y, IntPtr.Zero);
                    }
                }
            }

            // A result of 1 from GetClipRgn means a clip region existed and is restored; 0 means
            // there was none, so a rectangle from the control's location to the parent's client
            // size is used instead, or with no parent the clip is cleared.
            if (restore != 0)
            {
                RestoreClipRgn(dc, oldClipRegion);
            }
            else
            {
                IntPtr oldRegion = IntPtr.Zero;
                if (control.Parent != null)
                {
                    oldRegion = Gdi32.CreateRectRgn(control.Location.X,
                            control.Location.Y,
                            control.Parent.ClientSize.Width,
                            control.Parent.ClientSize.Height);
                }
                RestoreClipRgn(dc, oldRegion);
                if (oldRegion != IntPtr.Zero)
                {
                    Gdi32.DeleteObject(oldRegion);
                }
            }
            // The saved region is a copy owned by this call, so it is deleted after use in both
            // branches.
            Gdi32.DeleteObject(oldClipRegion);
        }

        private static IntPtr IntersectOldClipAndBounds(IntPtr dc, out int restore)
        {
            // GetClipRgn needs an existing region to copy into; a result of -1 is an error and
            // stops rendering.
            IntPtr oldClipRegion = Gdi32.CreateRectRgn(0, 0, 0, 0);
            restore = Gdi32.GetClipRgn(dc, oldClipRegion);
            if (restore == -1)
            {
                throw new Exception();
            }
            return oldClipRegion;
        }

        private static void RestoreClipRgn(IntPtr dc, IntPtr oldClipRegion)
        {
            // RGN_COPY replaces the current clip with the given region, and a zero region removes
            // clipping entirely.
            Gdi32.ExtSelectClipRgn(dc, oldClipRegion, RegionCombine.RGN_COPY);
        }
        #endregion
    }
}
