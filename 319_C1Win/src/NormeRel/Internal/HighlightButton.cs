/*
 * Small image button that draws its image centred and, while the mouse is over it, first paints a
 * renderer background and a dark border. The mouse enter and leave handlers set and clear the hot
 * flag and each forces a repaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
    [System.ComponentModel.ToolboxItem(false)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class HighlightButton : Control
    {
        private readonly Image _image;
        private bool _hot;

        /// <summary>
        /// The image must be non-null since its Size is read at once; the control starts exactly
        /// image-sized.
        /// </summary>
        public HighlightButton(Image image)
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            _image = image;
            Size = _image.Size;
        }

        [System.ComponentModel.Browsable(false)]
        internal Office2007Renderer Renderer
        {
            get
            {
                return Office2007Renderer.DefaultRenderer;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            _hot = true;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _hot = false;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle rect = ClientRectangle;
            if (_hot) {
                using (Brush backBrush = Renderer.GetBackgroundBrushItem(rect, true, false)) {
                    g.FillRectangle(backBrush, rect);
                }

                // Width and height are reduced by one because DrawRectangle covers one pixel more
                // than the size given.
                g.DrawRectangle(SystemPens.ControlDarkDark, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
            }

            rect = new Rectangle(Point.Empty, _image.Size);
            // Centres the image: a 20 by 20 button with a 16 by 16 image draws it at offset (2,
            // 2).
            rect.Offset((Width - _image.Width) / 2, (Height - _image.Height) / 2);

            g.DrawImage(_image, rect);
        }
    }
}
