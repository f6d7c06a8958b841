/*
 * Draws a small image-only button that is highlighted while the mouse is over it. Mouse enter and
 * leave set or clear the hot flag and invalidate the control. OnPaint then fills the client area
 * with the renderer's highlighted item brush and a dark border only while hot, and always draws
 * the image centered.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// Button cotrol with support by theme.
    /// </summary>
    [ToolboxItem(false)]
    internal class HighlightButton : Control
    {
        private Image _image;
        private bool _hot;

        /// <summary>
        /// Initializes a new instance of the <see cref="HighlightButton">HighlightButton</see> class.
        /// </summary>
        public HighlightButton(Image image)
        {
            // User painting with double buffering, all done in WM_PAINT, keeps the repaint on
            // every hot change from flickering.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            this._image = image;
            // The button starts at the image's own size, so by default the centering offsets in
            // OnPaint are zero.
            this.Size = this._image.Size;
        }

        [Browsable(false)]
        internal Office2007Renderer Renderer
        {
            get
            {
                return Office2007Renderer.DefaultRenderer;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            this._hot = true;
            this.Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            this._hot = false;
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;

            Rectangle bounds = this.ClientRectangle;

            if (this._hot)
            {
                using (Brush brush = Renderer.GetBackgroundBrushItem(bounds, true, false))
                {
                    g.FillRectangle(brush, bounds);
                }
                // Width and height are cut by one so that the right and bottom border lines fall
                // inside the client area.
                g.DrawRectangle(SystemPens.ControlDarkDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            }

            bounds = new Rectangle(Point.Empty, this._image.Size);
            // Centering example: a 16x16 image in a 20x20 button is offset by (2, 2).
            bounds.Offset((this.Width - this._image.Width) / 2, (this.Height - this._image.Height) / 2);
            g.DrawImage(this._image, bounds);
        }
    }
}
