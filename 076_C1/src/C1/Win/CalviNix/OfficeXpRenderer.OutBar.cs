using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Painting management collection.
    /// </summary>
    internal partial class OfficeXpRenderer : LinkRenderer
    {
        #region C1OutBar

        /// <summary>
        /// Draws caption.
        /// </summary>
        /// <param name="bar">A C1OutBar object.</param>
        /// <param name="page">A C1OutPage object.</param>
        /// <param name="g">Renderer surface.</param>
        /// <param name="rect">Image rectangle.</param>
        public override void DrawOutPage(C1OutBar bar, C1OutPage page, Graphics g, Rectangle rect)
        {
            Rectangle image = page.CaptionImageRect;
            Rectangle text = page.CaptionRect;

            // Pressed pages look sunken, and their image and text shift one pixel down and right.
            // Empty rectangles aren't offset.
            if (bar.IsPressed(page))
            {
                ControlPaint.DrawBorder3D(g, rect, Border3DStyle.SunkenOuter);
                if (!image.IsEmpty)
                {
                    image.Offset(1, 1);
                }
                if (!text.IsEmpty)
                {
                    text.Offset(1, 1);
                }
            }
            else
            {
                ControlPaint.DrawBorder3D(g, rect, Border3DStyle.RaisedInner);
            }

            // FitOutBarImage can change the image rectangle, and it may return null. In that case
            // no image is drawn.
            Image img = FitOutBarImage(bar, page, ref image);
            if (img != null && !image.IsEmpty)
            {
                g.DrawImage(
                    img,
                    image,
                    0,
                    0,
                    img.Width,
                    img.Height,
                    GraphicsUnit.Pixel);
            }

            if (page.Enabled)
            {
                if (bar.IsPressed(page) || bar.IsHot(page))
                {
                    g.DrawString(page.Text, bar.Font, bar.TitleHiBrush, text, bar.CaptionFormat);
                }
                else
                {
                    g.DrawString(page.Text, bar.Font, bar.TitleBrush, text, bar.CaptionFormat);
                }
            }
            else
            {
                // Disabled captions use the system's embossed disabled text drawn against the
                // bar's back color, so the title brushes aren't used.
                ControlPaint.DrawStringDisabled(g, page.Text, bar.Font, bar.BackColor, text, bar.CaptionFormat);
            }
        }

        /// <summary>
        /// Draws a scroll button.
        /// </summary>
        /// <param name="bar">A C1OutBar object.</param>
        /// <param name="g">Renderer surface.</param>
        /// <param name="rect">Button rectangle.</param>
        /// <param name="enabled">Whether the button is enabled.</param>
        /// <param name="pressed">Whether the button is pressed.</param>
        /// <param name="up">Whether the arrow points up.</param>
        /// <param name="hot">Whether the button is hot.</param>
        public override void DrawOutBarButton(C1OutBar bar, Graphics g, Rectangle rect, bool enabled, bool pressed, bool up, bool hot)
        {
            // A pressed button gets a sunken border and moves its arrow one pixel down and right.
            if (pressed)
            {
                ControlPaint.DrawBorder3D(g, rect, Border3DStyle.SunkenOuter);
                rect.Offset(1, 1);
            }
            else
            {
                ControlPaint.DrawBorder3D(g, rect, Border3DStyle.RaisedInner);
            }

            // Draw arrow.
            Color clr = enabled ? bar.ForeColor : SystemColors.GrayText;
            if (up)
            {
                LinkRenderer.Painter.DrawUpArrow(g, clr, rect);
            }
            else
            {
                LinkRenderer.Painter.DrawDownArrow(g, clr, rect);
            }
        }
        #endregion
    }
}
