/*
 * Paints a themed box, a fill plus a border, into a rectangle. DrawThemedBox picks one of two
 * routes: a square fast path, or a path built from quarter arcs whose border can be one colour or
 * a colour per edge. GetBorderedPath shapes that path, inset by the thickest side, and the helper
 * predicates decide whether a single pen can draw the whole outline. The nested LayoutUtil shrinks
 * rectangles by a Padding. On the path route the Graphics clip is changed while edges are drawn
 * and restored before DrawThemedBox returns.
 */
namespace C1.Win.GaldaZo
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    internal abstract class GaldaZoThemeRenderer
    {
        /// <exclude/>
        public void DrawText(string text, Rectangle rect,
            Graphics g, Font f, Color c, Padding p)
        {
        }

        internal static class LayoutUtil
        {
            /// <summary>
            /// Shrinks each side by its padding with no clamping, so too large a padding yields a
            /// negative size; e.g. a 100x40 rect at (0,0) with Left 2, Top 3, Right 4, Bottom 5
            /// becomes (2,3) sized 94x32.
            /// </summary>
            public static Rectangle DeflateRect(Rectangle rect, Padding padding)
            {
                rect.X += padding.Left;
                rect.Y += padding.Top;
                rect.Width -= (padding.Horizontal);
                rect.Height -= (padding.Vertical);

                return rect;
            }
        }

        /// <summary>
        /// Largest of the four sides, e.g. 3 for Left 1, Top 3, Right 2, Bottom 1; the path is
        /// inset by this one value on every side.
        /// </summary>
        private int GreatestBorderThickness(ThemedBorder border)
        {
            return
                System.Math.Max(
                System.Math.Max(System.Math.Max(border.Thickness.Left, border.Thickness.Top),
                border.Thickness.Bottom), border.Thickness.Right);
        }

        /// <summary>
        /// Builds a rounded rectangle from four quarter arcs, drawn clockwise from top-left.
        /// arcSize is the arc diameter; zero is not valid for AddArc, so an arcSize of 0 gives a
        /// plain rectangle.
        /// </summary>
        private GraphicsPath GetBorderedPath(Rectangle rect, ThemedBorder border, int arcSize)
        {
            GraphicsPath outterRegion = new GraphicsPath();

            int borderThickness = this.GreatestBorderThickness(border);
            // A 100x30 rect at (0,0) with greatest thickness 3 gives a working area at (3,3) sized
            // 94x24.
            Rectangle workingArea =
                Rectangle.Inflate(rect, -borderThickness, -borderThickness);

            if (arcSize == 0)
            {
                outterRegion.AddRectangle(workingArea);
                return outterRegion;
            }

            // top start
            outterRegion.AddArc(
                workingArea.X,
                workingArea.Y,
                arcSize,
                arcSize,
                180, // 0 + 180
                90);

            // top end
            outterRegion.AddArc(
                workingArea.X + workingArea.Width - arcSize,
                workingArea.Y,
                arcSize,
                arcSize,
                270, // 90 + 180
                90);

            // bottom end
            outterRegion.AddArc(
                workingArea.X + workingArea.Width - arcSize,
                workingArea.Y + workingArea.Height - arcSize,
                arcSize,
                arcSize,
                0, // 180 + 180
                90);

            // bottom start
            outterRegion.AddArc(
                workingArea.X,
                workingArea.Y + workingArea.Height - arcSize,
                arcSize,
                arcSize,
                90, // 270 + 180
                90);

            outterRegion.CloseAllFigures();

            return outterRegion;
        }

        private bool IsBorderEqual(ThemedBorder border)
        {
            // Padding.All is -1 unless all four thicknesses match, so this is true only for equal
            // thicknesses and four equal edge colours, letting one pen draw the whole outline.
            return (
                (border.Thickness.All != -1)

                && (border.BorderEdges.Left == border.BorderEdges.Right)

                && (border.BorderEdges.Left == border.BorderEdges.Bottom)

                && (border.BorderEdges.Left == border.BorderEdges.Top));
        }

        private Pen CreatePenFromBorder(Color borderColor, int borderThickness)
        {
            return new Pen(borderColor, borderThickness);
        }

        private bool IsSame(Padding padding)
        {
            return (((padding.Top == padding.Bottom)

                && (padding.Top == padding.Left)

                && (padding.Top == padding.Right)));
        }

        /// <summary>
        /// The square route needs no corners, equal thickness on all sides and no edge colour set;
        /// anything else goes through the arc path. A null brush skips the fill on both routes.
        /// </summary>
        public void DrawThemedBox(Graphics g, Rectangle r, Brush b, ThemedBorder border, int corners)
        {
            Rectangle tempArea = r;
            if ((corners == 0)
                && (this.IsSame(border.Thickness))
                && (border.BorderEdges.IsEmpty))
            {
                int borderWidth = border.Thickness.Top;

                // With a border colour, fill and outline are both inset by the width, e.g. 100x30
                // at (0,0) with width 2 becomes (2,2) sized 96x26.
                if (border.Color.IsEmpty == false)
                {
                    tempArea.Inflate(-1 * borderWidth, -1 * borderWidth);
                }

                if ((b != null) && (r.IsEmpty == false))
                {
                    g.FillRectangle(b, tempArea);
                }

                // Padding.All cannot be -1 here because this route already required equal sides,
                // so only a zero thickness or an empty colour skips the outline.
                if ((border.Color.IsEmpty == false) && (border.Thickness.All > 0))
                {
                    Pen borderPen = new Pen(border.Color, border.Thickness.All);
                    g.DrawRectangle(borderPen, tempArea);
                }
            }
            else
            {
                GraphicsPath gp = new GraphicsPath();
                // The fill and every border stroke below use this same path, so they all follow
                // one rounded outline.
                gp = this.GetBorderedPath(r, border, corners);

                if (b != null)
                {
                    g.FillPath(b, gp);
                }

                // Each edge below replaces the clip with a strip, so the caller's clip is kept to
                // be put back at the end.
                Region oldClip = g.Clip;

                if (this.IsBorderEqual(border))
                {
                    Pen borderPen = new Pen(border.Color, border.Thickness.All);
                    borderPen.StartCap = borderPen.EndCap = LineCap.Round;
                    g.DrawPath(borderPen, gp);
                }
                else
                {
                    // pick defaults if the edge type is not overwritten
                    Color top = border.Color;
                    // An empty edge colour falls back to the border's main colour, so a theme
                    // overrides only the sides it sets.
                    if (border.BorderEdges.Top != Color.Empty)
                    {
                        top = border.BorderEdges.Top;
                    }

                    Color right = border.Color;
                    if (border.BorderEdges.Right != Color.Empty)
                    {
                        right = border.BorderEdges.Right;
                    }

                    Color bottom = border.Color;
                    if (border.BorderEdges.Bottom != Color.Empty)
                    {
                        bottom = border.BorderEdges.Bottom;
                    }

                    Color left = border.Color;
                    if (border.BorderEdges.Left != Color.Empty)
                    {
                        left = border.BorderEdges.Left;
                    }

                    // TOP BORDER
                    if (border.Thickness.Top > 0)
                    {
                        // Each edge starts again from the caller's clip and narrows it to a strip
                        // on its own side; where strips overlap at the corners the later edge
                        // paints over the earlier, in the order top, right, bottom, left.
                        g.SetClip(oldClip, CombineMode.Replace);
                        // The band is the top thickness plus the arc size tall; e.g. Top 2 with
                        // corners 4 gives a 6-pixel band that takes in the curved ends.
                        g.IntersectClip(new Rectangle(r.Left, r.Top, r.Width, border.Thickness.Top + corners));
                        Pen borderPen = this.CreatePenFromBorder(top, border.Thickness.Top);
                        g.DrawPath(borderPen, gp);
                    }

                    // RIGHT BORDER
                    if (border.Thickness.Right > 0)
                    {
                        g.SetClip(oldClip, CombineMode.Replace);
                        g.IntersectClip(
                            new Rectangle(
                                r.Right - corners - border.Thickness.Right,
                                r.Top,
                                corners + border.Thickness.Right,
                                r.Height));
                        Pen borderPen = this.CreatePenFromBorder(right, border.Thickness.Right);
                        g.DrawPath(borderPen, gp);
                    }

                    // BOTTOM BORDER
                    if (border.Thickness.Bottom > 0)
                    {
                        g.SetClip(oldClip, CombineMode.Replace);
                        g.IntersectClip(
                            new Rectangle(
                                r.Left,
                                r.Bottom - border.Thickness.Bottom - corners,
                                r.Width,
                                border.Thickness.Bottom + corners));
                        Pen borderPen =
                            this.CreatePenFromBorder(bottom, border.Thickness.Bottom);
                        g.DrawPath(borderPen, gp);
                    }

                    // LEFT BORDER
                    if (border.Thickness.Left > 0)
                    {
                        g.SetClip(oldClip, CombineMode.Replace);
                        g.IntersectClip(new Rectangle(r.Left, r.Top, corners + border.Thickness.Left, r.Height));
                        Pen borderPen = this.CreatePenFromBorder(left, border.Thickness.Left);
                        g.DrawPath(borderPen, gp);
                    }
                }

                // Without this, later painting on g would stay confined to the last edge's strip.
                g.Clip = oldClip;
            }
        }

        public void ThemeChanged()
        {
        }
    }
}
