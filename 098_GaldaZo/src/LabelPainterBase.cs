/*
 * Fills a rectangle and strokes its border according to a BorderAppearance. DrawBorder takes a
 * direct path for square corners with equal thickness and no edge colors. Otherwise it builds a
 * path inset by the thickest side, with rounded corners of size rad, and fills it. It then strokes
 * that path either once in the background color or once per side in that side's color, clipped to
 * a strip along the side. PaddingHelper shrinks rectangles by a Padding for text layout.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

/// <summary>
/// Provides methods for drawing borders.
/// </summary>
internal abstract class LabelPainterBase
{
    public void DrawText(string text, Rectangle rc, Graphics g, Font fnt, Color color, Padding padding)
    {
    }

    /// <summary>
    /// Largest of the four side thicknesses, used to inset the border path evenly.
    /// </summary>
    private int GetMaxThickness(BorderAppearance bs)
    {
        return Math.Max(Math.Max(Math.Max(bs.BorderThickness.Left, bs.BorderThickness.Top),
                                        bs.BorderThickness.Bottom), bs.BorderThickness.Right);
    }

    /// <summary>
    /// The path is inset by the largest thickness on every side, and rad is the width and height of
    /// each corner arc's bounding box. Example: rect 0,0,100,40 with thickness 2 and rad 8 gives an
    /// inner rectangle of 2,2,96,36 and places the NE arc at x 90. A zero radius yields a plain
    /// rectangle.
    /// </summary>
    private GraphicsPath CreateBorderPath(Rectangle rect, BorderAppearance bs, int rad)
    {
        GraphicsPath gPath = new GraphicsPath();
        int thickness = this.GetMaxThickness(bs);
        Rectangle rct = Rectangle.Inflate(rect, (0 - thickness), (0 - thickness));
        // проверка RoundRectangleRadius = 0 на всякий случай
        if (rad == 0)
        {
            gPath.AddRectangle(rct);
        }
        else 
        {
            gPath.AddArc((rct.X), (rct.Y), rad, rad, 180, 90); // NW corner
            gPath.AddArc((rct.X + rct.Width - rad), (rct.Y), rad, rad, 270, 90); // NE corner
            gPath.AddArc((rct.X + rct.Width - rad), (rct.Y + rct.Height - rad), rad, rad, 0, 90); // SE corner
            gPath.AddArc((rct.X), (rct.Y + rct.Height - rad), rad, rad, 90, 90); // SW corner
            gPath.CloseAllFigures(); 
        }
        return gPath;
    }

    /// <summary>
    /// Padding.All is -1 when the sides differ, so this requires equal thickness on all sides and
    /// the same color on all four edges; four Empty edge colors also count as uniform.
    /// </summary>
    private bool IsUniformBorder(BorderAppearance s)
    {
        return (s.BorderThickness.All != -1 &&
                s.BorderEdges.Left == s.BorderEdges.Right &&
                s.BorderEdges.Left == s.BorderEdges.Bottom &&
                s.BorderEdges.Left == s.BorderEdges.Top);
    }

    private Pen CreatePen(Color c, int width)
    {
        Pen p = new Pen(c, width);
        return p;
    }

    private bool IsUniform(Padding margin)
    {
        return margin.Top == margin.Bottom && margin.Top == margin.Left && margin.Top == margin.Right;
    }

    public void DrawBorder(Graphics g, Rectangle rect, Brush b, BorderAppearance bs, int rad)
    {
        Rectangle rct = rect;
        // Square corners, equal thickness and no visible edge color use a plain fill and stroke
        // without a path.
        if (rad == 0 && this.IsUniform(bs.BorderThickness) && bs.BorderEdges.IsNone)
        {
            // With a border color, the fill is shrunk by the thickness on each side and then
            // outlined by a pen of that width; for example, thickness 2 turns 0,0,50,20 into
            // 2,2,46,16. With an Empty color, the whole rectangle is filled and no outline is
            // drawn.
            int adj = bs.BorderThickness.Top - 0;
            if (!bs.Background.IsEmpty)
            {
                rct.Inflate((-1 * adj), (-1 * adj));
            }

            if (b != null && !rect.IsEmpty)
            {
                g.FillRectangle(b, rct);
            }

            if (!bs.Background.IsEmpty)
            {
                if (bs.BorderThickness.All > 0)
                {
                    Pen pen = new Pen(bs.Background, bs.BorderThickness.All);
                    g.DrawRectangle(pen, rct);
                }
            }
            return;
        }

        // draw the background:
        GraphicsPath path;
        path = new GraphicsPath();
        path = this.CreateBorderPath(rect, bs, rad);
        if (b != null)
        {
            g.FillPath(b, path);
        }

        // draw the border:
        // if the standard (single) border is set:
        Region prevClip = g.Clip;
        // The clip saved above is replaced by the per-side strokes below and is restored at the
        // end on both branches.
        if (this.IsUniformBorder(bs))
        {
            Color toUse = bs.Background;
            int wt = bs.BorderThickness.All;
            // A uniform border is a single stroke of the whole path with round caps, skipped when
            // the width is zero or the color is Transparent.
            if (wt != 0 && toUse != Color.Transparent)
            {
                Pen pen = new Pen(toUse, wt);
                pen.StartCap = pen.EndCap = LineCap.Round;
                g.DrawPath(pen, path);
            }
        }
        else
        {
            // Each side uses its own edge color when that color is not Empty, and falls back to
            // Background otherwise. A Transparent side, or a side of zero thickness, is not drawn.
            Color cLeft = bs.Background;
            if (bs.BorderEdges.Left != Color.Empty) { cLeft = bs.BorderEdges.Left; }

            Color cTop = bs.Background;
            if (bs.BorderEdges.Top != Color.Empty) { cTop = bs.BorderEdges.Top; }

            Color cBottom = bs.Background;
            if (bs.BorderEdges.Bottom != Color.Empty) { cBottom = bs.BorderEdges.Bottom; }

            Color cRight = bs.Background;
            if (bs.BorderEdges.Right != Color.Empty) { cRight = bs.BorderEdges.Right; }

            // The whole path is stroked once per side, but each stroke is clipped to a strip along
            // that side. The left and right strips stop halfLength short of the top and bottom, so
            // the full-width top and bottom strips own the corners. For example, rad 8 on a rect
            // 40 high gives side strips from y 4 to 36.
            int halfLength = rad / 2;
            if (bs.BorderThickness.Right > 0 && cRight != Color.Transparent)
            {
                Region tmpRect = new Region(new Rectangle(rect.Right - rad - bs.BorderThickness.Right, rect.Top + halfLength, rad + bs.BorderThickness.Right, rect.Height - halfLength * 2));
                g.SetClip(tmpRect, CombineMode.Replace);
                Pen pen = this.CreatePen(cRight, bs.BorderThickness.Right);
                g.DrawPath(pen, path);
            }

            if (bs.BorderThickness.Left > 0 && cLeft != Color.Transparent)
            {
                Region tmpRect = new Region(new Rectangle(rect.Left, rect.Top + halfLength, rad + bs.BorderThickness.Left, rect.Height - halfLength * 2));
                g.SetClip(tmpRect, CombineMode.Replace);
                Pen pen = this.CreatePen(cLeft, bs.BorderThickness.Left);
                g.DrawPath(pen, path);
            }

            if (bs.BorderThickness.Top > 0 && cTop != Color.Transparent)
            {
                Region tmpRect = new Region(new Rectangle(rect.Left, rect.Top, rect.Width, bs.BorderThickness.Top + halfLength));
                g.SetClip(tmpRect, CombineMode.Replace);
                Pen pen = this.CreatePen(cTop, bs.BorderThickness.Top);
                g.DrawPath(pen, path);
            }

            if (bs.BorderThickness.Bottom > 0 && cBottom != Color.Transparent)
            {
                Region tmpRect = new Region(new Rectangle(rect.Left, rect.Bottom - bs.BorderThickness.Bottom - halfLength, rect.Width, bs.BorderThickness.Bottom + halfLength));
                g.SetClip(tmpRect, CombineMode.Replace);
                Pen pen = this.CreatePen(cBottom, bs.BorderThickness.Bottom);
                g.DrawPath(pen, path);
            }
        }
        g.SetClip(prevClip, CombineMode.Replace);
    }

    /// <summary>
    /// Вызывается при смене тем.
    /// </summary>
    public void ThemeChanged()
    {
    }

    internal static class PaddingHelper
    {

        /// <summary>
        /// Moves the left and top edges in by the matching padding and shrinks the size by the
        /// horizontal and vertical totals; large padding can make the width or height negative.
        /// </summary>
        public static Rectangle Inset(Rectangle rect, Padding padding)
        {
            rect.X = (rect.X + padding.Left);
            rect.Y = (rect.Y + padding.Top);
            rect.Width = (rect.Width - padding.Horizontal);
            rect.Height = (rect.Height - padding.Vertical);
            return rect;
        }


    }

}
