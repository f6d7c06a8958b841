using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.Design.Client.Floaties
{
    /// <summary>
    /// Layered, non-activating popup that draws a translucent shadow behind an owner form; at most
    /// one per owner is tracked in _shadows.
    /// </summary>
    internal class Shadow : NativeWindow
    {
        #region fields

        internal const int ShadowWidth = 4; // Size of the shadow in all directions.
        internal const int ShadowOffset = 3; // Offset for the shadow (to the right and bottom).

        static readonly Dictionary<Form, Shadow> _shadows = new Dictionary<Form, Shadow>();

        Form _owner;
        Rectangle _bounds = Rectangle.Empty;

        #endregion

        #region constructor

        // Make sure the object is only created in the DrawShadow method.
        public static void DrawShadow(Form owner)
        {
            // Any previous shadow is detached first, so each paint replaces it rather than
            // stacking a second window.
            HideShadow(owner);
            _shadows[owner] = new Shadow(owner);
        }

        public static void HideShadow(Form owner)
        {
            if (_shadows.ContainsKey(owner))
            {
                _shadows[owner]?.Detach();
            }
        }

        private Shadow(Form owner)
        {
            _owner = owner;

            // Register owner events.
            _owner.Closed += Owner_Closed;
            // Any size or visibility change or close detaches the shadow; the next WM_PAINT of the
            // owner draws a new one.
            _owner.VisibleChanged += Owner_VisibleChanged;
            _owner.SizeChanged += Owner_SizeChanged;

            // Calculate offset from upper left corner of the form.
            _bounds = new Rectangle(
                _owner.Left,
                _owner.Top,
                _owner.Width + ShadowWidth,
                _owner.Height + ShadowWidth);

            // Calculate window/form dimension (adding the size of the shadow).
            var cp = new CreateParams
            {
                // Make this window a child of its owner (so it stays on top, hides with owner etc).
                Parent = _owner.Handle,

                // Shift to upper left corner (and offset a bit).
                X = _bounds.X,
                Y = _bounds.Y,

                // Get new bounds.
                Width = _bounds.Width,
                Height = _bounds.Height,

                // Window styles: create a layered tool window that won't activate (stealing focus).
                Style = unchecked((int)0x80000000), // WS_POPUP
                ExStyle =
                    0x00000080 | // WS_EX_TOOLWINDOW      // Tool window
                    0x00080000 | // WS_EX_LAYERED         // Layered window
                    0x08000000, // WS_EX_NOACTIVATE      // Cannot be active window
            };

            //create handle for the the shadow window (and make it native)
            base.CreateHandle(cp);

            // Prepare Z-order (needs to be after create handle).
            Win32.SetWindowPos(Handle, _owner.Handle, cp.X, cp.Y, cp.Width, cp.Height,
                (uint)(SetWindowPosFlags.NOACTIVATE | SetWindowPosFlags.SHOWWINDOW));

            Redraw();
        }

        #endregion

        #region event handlers

        private void Owner_Closed(object sender, EventArgs e)
        {
            Detach();
        }

        private void Owner_SizeChanged(object sender, EventArgs e)
        {
            Detach();
        }

        private void Owner_VisibleChanged(object sender, EventArgs e)
        {
            Detach();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Must run at most once per instance: it clears _owner, and a second call would
        /// dereference null.
        /// </summary>
        private void Detach()
        {
            // Unregister owner events.
            _owner.Closed -= Owner_Closed;
            _owner.VisibleChanged -= Owner_VisibleChanged;
            _owner.SizeChanged -= Owner_SizeChanged;

            _shadows.Remove(_owner);
            _owner = null;

            // Hide shadow to avoid shadow on shadow (if there are more than one)
            Win32.ShowWindow(Handle, (int)SW.HIDE);

            // Release handle.
            DestroyHandle();
        }

        /// <summary>
        /// Builds one shadow band: the owner outline intersected with itself shifted by
        /// ShadowOffset, moved by layer and minus the original, so nothing lies under the owner
        /// itself.
        /// </summary>
        private Region MakeRegion(int layer)
        {
            Region owner;

            // If the owner is our shadow owner we may have some unusual regions which we can't use; in that case we construct our own shadow using owner's Rectangles
            if (_owner is IShadowOwner o)
            {
                owner = o.GetDisposableRegion();

                if (owner == null)
                {
                    var rects = o.GetRectangles();

                    owner = new Region();
                    owner.MakeEmpty();

                    //construct region from rects parts
                    foreach (var rectangle in rects)
                    {
                        owner.Union(rectangle);
                    }
                }
            }
            else
            {
                // Get the region of the owner form as a starting point. The call to
                // Region.Clone() is required else it will throw an invalid parameter
                // exception when using anything in the GDI methods below.
                owner = _owner.Region.Clone();
            }

            // Create a duplicate that will be used for the overlap
            using var original = owner.Clone();
            using var shifted = owner.Clone();

            // Shift original outline by shadow in both directions, leaving
            // an area corresponding to that region which intersects the
            // original outline which is then removed from the shadow
            shifted.Translate(ShadowOffset, ShadowOffset);
            owner.Intersect(shifted);

            // Move shadow to behind window
            owner.Translate(layer, layer);
            // Excludes the unshifted outline so the shadow never darkens pixels that the owner
            // covers.
            owner.Exclude(original);

            // Dispose of clone (don't dispose of original)
            return owner;
        }

        private void Redraw()
        {
            // A plain form with no region has no outline to shadow, so nothing is drawn.
            if (_owner.Region == null && !(_owner is IShadowOwner))
            {
                return;
            }

            // Draw to 32bpp bitmap (to allow alpha channel).
            using (var bmp = new Bitmap(_bounds.Width, _bounds.Height, PixelFormat.Format32bppArgb))
            using (var g = Graphics.FromImage(bmp))
            {
                // Each band has alpha 25; bands for layers 4 down to 1 overlap, so areas nearer
                // the owner end up darker.
                using var brush = new SolidBrush(Color.FromArgb(25, 0, 0, 16));
                for (int index = ShadowWidth; index > 0; index--)
                {
                    using var outline = MakeRegion(index);
                    g.FillRegion(brush, outline);
                }

                // Get screen and current window device contexts.
                IntPtr hdcScreen = Win32.GetDC(IntPtr.Zero);
                IntPtr hdcWindow = Win32.CreateCompatibleDC(hdcScreen);

                // Select the bitmap into the device context (returning the previous one).
                IntPtr hbitmap = bmp.GetHbitmap(Color.FromArgb(0));
                IntPtr hOld = Win32.SelectObject(hdcWindow, hbitmap);

                // Blend new bitmap onto window.
                var size = new Win32.SIZE { cx = _bounds.Width, cy = _bounds.Height };
                var srcLoc = new Win32.POINT { x = _bounds.Left, y = _bounds.Top };
                var dstLoc = new Win32.POINT { x = 0, y = 0 };
                var blend = new Win32.BLENDFUNCTION
                {
                    BlendOp = (byte)Win32.AC.SRC_OVER,
                    BlendFlags = 0, // reserved
                    SourceConstantAlpha = 255, // fully opaque
                    AlphaFormat = (byte)Win32.AC.SRC_ALPHA
                };

                Win32.UpdateLayeredWindow(Handle, hdcScreen, ref srcLoc, ref size, hdcWindow, ref dstLoc, 0, ref blend,
                    (int)Win32.UpdateType.ULW_ALPHA);

                // Release device context.
                Win32.SelectObject(hdcWindow, hOld);
                Win32.ReleaseDC(IntPtr.Zero, hdcScreen);
                Win32.DeleteObject(hbitmap);
                Win32.DeleteDC(hdcWindow);
            }
        }

        #endregion

        #region window messages

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case (int)WM.ERASEBKGND:
                    // Nothing to erase, the layered window paints itself.
                    break;

                case (int)WM.MOUSEACTIVATE:
                    // Make window ignore mouse clicks.
                    m.Result = (IntPtr)4;
                    break;

                default:
                    base.WndProc(ref m);
                    break;
            }
        }
        #endregion
    }
}
