/*
 * Draws a fixed image centred in a small owner-painted control. While the mouse is over it, the
 * control first fills a highlighted background from the shared default renderer and outlines it.
 * Mouse enter and leave flip the hover flag and invalidate, so the next paint shows the new look.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.NormeRel.Internal
{
    [ToolboxItem(false), SmartAssembly.Attributes.DoNotObfuscateType]
    internal class HighlightButton : Control
    {
        Image _image;

        public HighlightButton(Image image)
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            _image = image;
            // The control takes the image's size, so the image must not be null.
            Size = _image.Size;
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
            _hot = true;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _hot = false;
            Invalidate();
        }

        bool _hot = false;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics gr = e.Graphics;
            Rectangle rect = ClientRectangle;
            if (_hot)
            {
                using (Brush brush = Renderer.GetBackgroundBrushItem(rect, true, false))
                {
                    gr.FillRectangle(brush, rect);
                }
                // Width and height are reduced by one to keep the one-pixel outline inside the
                // client area.
                gr.DrawRectangle(SystemPens.ControlDarkDark, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
            }
            rect = new Rectangle(Point.Empty, _image.Size);
            // Centres the image: a 20x20 control with a 16x16 image draws it at (2, 2).
            rect.Offset((Width - _image.Width) / 2, (Height - _image.Height) / 2);
            gr.DrawImage(_image, rect);
        }
    }
}
