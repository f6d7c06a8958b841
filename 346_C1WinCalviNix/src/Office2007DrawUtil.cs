/*
 * Static helpers that draw one-pixel borders with a given pen, either a full frame with cut
 * corners or single sides. Right and bottom edges are exclusive, so lines end at Right - 1 and
 * Bottom - 1.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
    internal static class Office2007DrawUtil
    {
        /// <summary>
        /// Each side stops one pixel short of the corners, leaving corner pixels undrawn; with dots
        /// on and a real color, a half-alpha pixel goes just inside each corner. E.g. rc
        /// (0,0,10,10): top line x 1 to 8 at y 0, dots at (1,1), (8,1), (8,8), (1,8).
        /// </summary>
        public static void DrawRoundRectBorder(Graphics g, Rectangle rc, Pen p, Color borderColor, bool drawCornerDots = true)
        {
            if (drawCornerDots && borderColor != Color.Transparent && borderColor != Color.Empty)
            {
                using (Bitmap bmp = new Bitmap(1, 1))
                {
                    bmp.SetPixel(0, 0, Color.FromArgb(128, borderColor));
                    g.DrawImageUnscaled(bmp, rc.Left + 1, rc.Top + 1, 1, 1);
                    g.DrawImageUnscaled(bmp, rc.Right - 2, rc.Top + 1, 1, 1);
                    g.DrawImageUnscaled(bmp, rc.Right - 2, rc.Bottom - 2, 1, 1);
                    g.DrawImageUnscaled(bmp, rc.Left + 1, rc.Bottom - 2, 1, 1);
                }
            }
            g.DrawLine(p, rc.Left + 1, rc.Top, rc.Right - 2, rc.Top);
            g.DrawLine(p, rc.Right - 1, rc.Top + 1, rc.Right - 1, rc.Bottom - 2);
            g.DrawLine(p, rc.Left + 1, rc.Bottom - 1, rc.Right - 2, rc.Bottom - 1);
            g.DrawLine(p, rc.Left, rc.Top + 1, rc.Left, rc.Bottom - 2);
        }

        public static void DrawNoTopBorder(Graphics g, Rectangle rc, Pen p)
        {
            // don't draw top border
            g.DrawLine(p, rc.Left, rc.Top, rc.Left, rc.Bottom - 1);
            // Left, bottom and right sides meet at the bottom corners, which are drawn.
            g.DrawLine(p, rc.Left, rc.Bottom - 1, rc.Right - 1, rc.Bottom - 1);
            g.DrawLine(p, rc.Right - 1, rc.Top, rc.Right - 1, rc.Bottom - 1);
        }

        public static void DrawTopBorder(Graphics g, Rectangle rc, Pen p)
        {
            g.DrawLine(p, rc.Left, rc.Top, rc.Right - 1, rc.Top);
        }
        public static void DrawBottomBorder(Graphics g, Rectangle rc, Pen p)
        {
            g.DrawLine(p, rc.Left, rc.Bottom - 1, rc.Right - 1, rc.Bottom - 1);
        }
        public static void DrawLeftBorder(Graphics g, Rectangle rc, Pen p)
        {
            g.DrawLine(p, rc.Left, rc.Top, rc.Left, rc.Bottom - 1);
        }
        public static void DrawRightBorder(Graphics g, Rectangle rc, Pen p)
        {
            g.DrawLine(p, rc.Right - 1, rc.Top,
                                     rc.Right - 1, rc.Bottom - 1);
        }
    }
}
