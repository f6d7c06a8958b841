/*
 * GDI+ helpers for drawing map visual items. They compute nested outer, border and content
 * rectangles from margin, border width and padding, mirroring for right-to-left layout. They also
 * build StringFormat alignment from content alignments or label positions, test styles for
 * transparent backgrounds and borders, and create pens and brushes with opacity applied.
 * CreateBrush turns each GradientStyle into a solid, linear or path-gradient brush over a given
 * rectangle. Each created Pen, Brush and StringFormat is handed to the caller, who must dispose
 * it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.Interop;
using C1.FlexMap;

namespace C1.Win.Map.Rendering
{
    internal static class RenderingUtils
    {
        /// <summary>
        /// Builds three nested rectangles. Removing the margin gives BorderBounds, removing half of
        /// each side's border width comes next, and removing the padding then gives ContentBounds.
        /// Example: bounds (0,0,100,50) with margin 5, border width 2 and padding 3 on all sides
        /// give BorderBounds (5,5,90,40), then (6,6,88,38), and ContentBounds (9,9,82,32).
        /// </summary>
        public static DrawingParams BuildDrawingParams(MapVisualItem item, RectangleF bounds,
            bool rightToLeft)
        {
            var borderBounds = InnerRect(bounds, item.Margin, rightToLeft);

            var border = item.Style.Border;
            var contentBounds = InnerRect(borderBounds,
                border.Left.Width / 2f, border.Top.Width / 2f,
                border.Right.Width / 2f, border.Bottom.Width / 2f,
                rightToLeft);

            contentBounds = InnerRect(contentBounds, item.Padding, rightToLeft);

            return new DrawingParams
            {
                Bounds = bounds,
                BorderBounds = borderBounds,
                ContentBounds = contentBounds
            };
        }

        /// <summary>
        /// In right-to-left layout the leading offset comes from the right-side value, which
        /// mirrors the item; width always loses both sides. Example: Left 2 and Right 8 move X by 2
        /// normally and by 8 in right-to-left, while Width drops by 10 either way. Width or height
        /// go negative when the insets exceed the size.
        /// </summary>
        public static RectangleF InnerRect(RectangleF r, Padding m, bool rightToLeft)
        {
            r.X += rightToLeft ? m.Right : m.Left;
            r.Y += m.Top;
            r.Width -= m.Horizontal;
            r.Height -= m.Vertical;
            return r;
        }

        /// <summary>
        /// Same inset rule with separate float values, which allows fractional amounts such as half
        /// border widths.
        /// </summary>
        public static RectangleF InnerRect(RectangleF r, float pl, float pt, float pr, float pb, bool rightToLeft)
        {
            r.X += rightToLeft ? pr : pl;
            r.Y += pt;
            r.Width -= pl + pr;
            r.Height -= pt + pb;
            return r;
        }

        /// <summary>
        /// Returns the union of all rectangles; an empty sequence returns Rectangle.Empty. While
        /// the running result is all zeros it is replaced, so leading all-zero rectangles are
        /// dropped, but a later one is unioned and pulls the result toward the origin.
        /// </summary>
        public static Rectangle GetBounds(IEnumerable<Rectangle> rects)
        {
            var resultRect = Rectangle.Empty;
            foreach (var rect in rects)
            {
                if (resultRect.IsEmpty)
                    resultRect = rect;
                else
                    resultRect = Rectangle.Union(resultRect, rect);
            }
            return resultRect;
        }

        /// <summary>
        /// Each edge is rounded on its own, so the width is rounded Right minus rounded Left.
        /// Example: X 0.4 and width 1.2 give Left 0 and Right round(1.6) = 2, so the width is 2.
        /// Math.Round rounds halves to even, so 2.5 becomes 2.
        /// </summary>
        public static Rectangle RoundRect(Rect rect)
        {
            return Rectangle.FromLTRB((int)Math.Round(rect.X), (int)Math.Round(rect.Y),
                (int) Math.Round(rect.Right), (int) Math.Round(rect.Bottom));
        }

        public static StringFormat GetStringFormat(Style style, bool rightToLeft)
        {
            var format = (StringFormat)StringFormat.GenericTypographic.Clone();
            // if this flag is not removed, text can be clipped
            format.FormatFlags &= ~StringFormatFlags.LineLimit;
            StringAlignment halign, valign;
            // Alignment comes from GetStringAlignment, so left and right swap when rightToLeft is
            // set.
            GetStringAlignment(style.Alignment, rightToLeft, out halign, out valign);
            format.Alignment = halign;
            format.LineAlignment = valign;
            return format;
        }

        /// <summary>
        /// Trimming is turned off here, and unlike the style overload this one leaves LineLimit as
        /// GenericTypographic sets it.
        /// </summary>
        public static StringFormat GetStringFormat(LabelPosition labelPosition, bool rightToLeft)
        {
            var format = (StringFormat)StringFormat.GenericTypographic.Clone();
            StringAlignment halign, valign;
            GetStringAlignment(labelPosition, rightToLeft, out halign, out valign);
            format.Alignment = halign;
            format.LineAlignment = valign;
            format.Trimming = StringTrimming.None;
            return format;
        }

        /// <summary>
        /// Left and Right columns swap Near and Far when rightToLeft is true, and centered columns
        /// don't change. Rows map Top, Middle and Bottom to Near, Center and Far. Values outside
        /// the nine named cases give Near, Near.
        /// </summary>
        public static void GetStringAlignment(ContentAlignment align, bool rightToLeft,
            out StringAlignment halign, out StringAlignment valign)
        {
            switch (align)
            {
                case ContentAlignment.BottomCenter:
                    halign = StringAlignment.Center;
                    valign = StringAlignment.Far;
                    break;

                case ContentAlignment.BottomLeft:
                    halign = rightToLeft ? StringAlignment.Far : StringAlignment.Near;
                    valign = StringAlignment.Far;
                    break;

                case ContentAlignment.BottomRight:
                    halign = rightToLeft ? StringAlignment.Near : StringAlignment.Far;
                    valign = StringAlignment.Far;
                    break;

                case ContentAlignment.MiddleCenter:
                    halign = StringAlignment.Center;
                    valign = StringAlignment.Center;
                    break;

                case ContentAlignment.MiddleLeft:
                    halign = rightToLeft ? StringAlignment.Far : StringAlignment.Near;
                    valign = StringAlignment.Center;
                    break;

                case ContentAlignment.MiddleRight:
                    halign = rightToLeft ? StringAlignment.Near : StringAlignment.Far;
                    valign = StringAlignment.Center;
                    break;

                case ContentAlignment.TopCenter:
                    halign = StringAlignment.Center;
                    valign = StringAlignment.Near;
                    break;

                case ContentAlignment.TopLeft:
                    halign = rightToLeft ? StringAlignment.Far : StringAlignment.Near;
                    valign = StringAlignment.Near;
                    break;

                case ContentAlignment.TopRight:
                    halign = rightToLeft ? StringAlignment.Near : StringAlignment.Far;
                    valign = StringAlignment.Near;
                    break;

                default:
                    halign = StringAlignment.Near;
                    valign = StringAlignment.Near;
                    break;
            }
        }

        /// <summary>
        /// Top and Bottom center horizontally, while Left and Right center vertically and swap Near
        /// and Far under right-to-left. Anything else, including Center, centers both ways.
        /// </summary>
        public static void GetStringAlignment(LabelPosition labelPosition, bool rightToLeft,
            out StringAlignment halign, out StringAlignment valign)
        {
            switch (labelPosition)
            {
                case LabelPosition.Bottom:
                    halign = StringAlignment.Center;
                    valign = StringAlignment.Far;
                    break;

                case LabelPosition.Center:
                    halign = StringAlignment.Center;
                    valign = StringAlignment.Center;
                    break;

                case LabelPosition.Left:
                    halign = rightToLeft ? StringAlignment.Far : StringAlignment.Near;
                    valign = StringAlignment.Center;
                    break;

                case LabelPosition.Right:
                    halign = rightToLeft ? StringAlignment.Near : StringAlignment.Far;
                    valign = StringAlignment.Center;
                    break;

                case LabelPosition.Top:
                    halign = StringAlignment.Center;
                    valign = StringAlignment.Near;
                    break;

                default:
                    halign = StringAlignment.Center;
                    valign = StringAlignment.Center;
                    break;
            }
        }

        /// <summary>
        /// Only alpha is scaled, and the byte cast truncates toward zero: A 200 at opacity 0.5
        /// gives 100, and at 0.333 gives 66. Opacity between 0 and 1 keeps alpha between 0 and A.
        /// </summary>
        public static Color ApplyTransparency(Color color, double opacity)
        {
            return Color.FromArgb(
                (byte)(color.A * opacity),
                color.R, color.G, color.B);
        }

        /// <summary>
        /// Transparent only when the first back color is transparent and either no gradient is set
        /// or the second gradient color is transparent too.
        /// </summary>
        public static bool IsBackgroundTransparent(Style style)
        {
            return C1Colors.IsTransparent(style.BackColor) &&
                   (style.GradientStyle == GradientStyle.None || C1Colors.IsTransparent(style.BackColor2));
        }

        public static bool HasBorder(Style style)
        {
            var border = style.Border;
            return !IsLineTransparent(border.Left) || !IsLineTransparent(border.Top) ||
                   !IsLineTransparent(border.Right) || !IsLineTransparent(border.Bottom);
        }

        /// <summary>
        /// A side counts as absent when the line is null, its color is transparent, or its width is
        /// zero or negative. HasBorder is true when any one of the four sides is drawable.
        /// </summary>
        public static bool IsLineTransparent(Line line)
        {
            return line == null || C1Colors.IsTransparent(line.Color) || line.Width <= 0;
        }

        /// <summary>
        /// The stroke color gets opacity, and the stroke style is cast by number to DashStyle, so
        /// its values must line up with DashStyle's.
        /// </summary>
        public static Pen CreatePen(Style style, double opacity)
        {
            return new Pen(ApplyTransparency(style.Stroke.Color, opacity), style.Stroke.Width)
            {
                DashStyle = (DashStyle)style.Stroke.Style
            };
        }

        /// <summary>
        /// No opacity is applied here; the line's color is used as is.
        /// </summary>
        public static Pen CreatePen(Line line)
        {
            return new Pen(line.Color, line.Width) { DashStyle = (DashStyle)line.Style };
        }

        public static Brush CreateBrush(Style style, RectangleF r, double opacity)
        {
            return CreateBrush(style, r, opacity, false);
        }

        /// <summary>
        /// Both colors get opacity first, and darker then darkens each by 10%. Linear styles only
        /// set two end points and fall through to the LinearGradientBrush at the end. Path-gradient
        /// styles return their own brush, and None or unknown styles give a solid brush of the
        /// first color.
        /// </summary>
        public static Brush CreateBrush(Style style, RectangleF r, double opacity, bool darker)
        {
            var color1 = ApplyTransparency(style.BackColor, opacity);
            var color2 = ApplyTransparency(style.BackColor2, opacity);
            if (darker)
            {
                color1 = ControlPaint.Dark(color1, 0.1f);
                color2 = ControlPaint.Dark(color2, 0.1f);
            }
            var point1 = C1.Win.Interop.Point.Empty;
            var point2 = C1.Win.Interop.Point.Empty;
            float cx, cy;
            switch (style.GradientStyle)
            {
                case GradientStyle.Horizontal:
                    point1.X = r.Left;
                    point1.Y = r.Top;
                    point2.X = r.Right;
                    point2.Y = r.Top;
                    break;
                case GradientStyle.Vertical:
                    point1.X = r.Left;
                    point1.Y = r.Top;
                    point2.X = r.Left;
                    point2.Y = r.Bottom;
                    break;
                // Diagonal runs from bottom-left to top-right, and DiagonalBack below runs from
                // top-left to bottom-right.
                case GradientStyle.Diagonal:
                    point1.X = r.Left;
                    point1.Y = r.Bottom;
                    point2.X = r.Right;
                    point2.Y = r.Top;
                    break;
                case GradientStyle.DiagonalBack:
                    point1.X = r.Left;
                    point1.Y = r.Top;
                    point2.X = r.Right;
                    point2.Y = r.Bottom;
                    break;
                case GradientStyle.Radial:
                {
                    // The ellipse is the rectangle's inscribed ellipse scaled by the square root
                    // of 2 so that all four corners lie on it, plus one pixel. Example: 100 by 50
                    // gives coef 4, rw = int(sqrt(2500 + 625*4)) + 1 = 71 and rh = int(sqrt(2500/4
                    // + 625)) + 1 = 36, about 100/√2 and 50/√2 rounded up.
                    cx = (r.Left + r.Right) / 2;
                    cy = (r.Top + r.Bottom) / 2;
                    var path = new GraphicsPath();
                    double coef = r.Width / (double)r.Height;
                    coef = coef * coef;
                    double radius = r.Width / 2.0;
                    double swelvaZodius = radius * radius;
                    double sqo = r.Height / 2.0;
                    sqo *= sqo;
                    int rw = (int)Math.Sqrt(swelvaZodius + sqo * coef) + 1;
                    int rh = (int)Math.Sqrt(swelvaZodius / coef + sqo) + 1;
                    path.AddEllipse(cx - rw, cy - rh, rw * 2, rh * 2);
                    var radial = new PathGradientBrush(path);
                    radial.CenterPoint = new PointF(cx, cy);
                    radial.CenterColor = color1;
                    radial.SurroundColors = new[] { color2 };
                    return radial;
                }
                case GradientStyle.FromCenter:
                {
                    // Four corners around a center point in the middle, with the first color at
                    // the center fading to the second color at every corner.
                    var radial = new PathGradientBrush(new[] {
                        new PointF(r.Left, r.Top),
                        new PointF(r.Left, r.Bottom),
                        new PointF(r.Right, r.Bottom),
                        new PointF(r.Right, r.Top)
                    });
                    radial.CenterPoint = new PointF((r.Left + r.Right) / 2, (r.Top + r.Bottom) / 2);
                    radial.CenterColor = color1;
                    radial.SurroundColors = new[] { color2, color2, color2, color2 };
                    return radial;
                }
                case GradientStyle.VerticalCenter:
                {
                    cy = (r.Top + r.Bottom) / 2;
                    // Six points put the first color on the left and right midpoints, so the
                    // horizontal middle line keeps the first color and fades to the second toward
                    // top and bottom.
                    var radial = new PathGradientBrush(new[] {
                        new PointF(r.Left, r.Top),
                        new PointF(r.Left, cy),
                        new PointF(r.Left, r.Bottom),
                        new PointF(r.Right, r.Bottom),
                        new PointF(r.Right, cy),
                        new PointF(r.Right, r.Top)});
                    radial.CenterColor = color1;
                    radial.SurroundColors = new[] { color2, color1, color2, color2, color1, color2 };
                    return radial;
                }
                case GradientStyle.HorizontalCenter:
                {
                    cx = (r.Left + r.Right) / 2;
                    // The midpoints of the top and bottom edges carry the first color, so the
                    // vertical middle line keeps it and fades to the second toward the left and
                    // right edges.
                    var radial = new PathGradientBrush(new[] {
                        new PointF(r.Left, r.Top),
                        new PointF(r.Left, r.Bottom),
                        new PointF(cx, r.Bottom),
                        new PointF(r.Right, r.Bottom),
                        new PointF(r.Right, r.Top),
                        new PointF(cx, r.Top)});
                    radial.CenterColor = color1;
                    radial.SurroundColors = new[] { color2, color2, color1, color2, color2, color1 };
                    return radial;
                }
                case GradientStyle.DiagonalCenter:
                {
                    var radial = new PathGradientBrush(new[] {
                        new PointF(r.Left, r.Top),
                        new PointF(r.Left, r.Bottom),
                        new PointF(r.Right, r.Bottom),
                        new PointF(r.Right, r.Top)
                    });
                    radial.CenterColor = color1;
                    // The points run top-left, bottom-left, bottom-right, top-right, so the first
                    // color sits on the top-left and bottom-right corners and the second on the
                    // other two; DiagonalBackCenter below swaps them.
                    radial.SurroundColors = new[] { color1, color2, color1, color2 };
                    return radial;
                }
                case GradientStyle.DiagonalBackCenter:
                {
                    var radial = new PathGradientBrush(new[] {
                        new PointF(r.Left, r.Top),
                        new PointF(r.Left, r.Bottom),
                        new PointF(r.Right, r.Bottom),
                        new PointF(r.Right, r.Top)
                    });
                    radial.CenterColor = color1;
                    radial.SurroundColors = new[] { color2, color1, color2, color1 };
                    return radial;
                }
                default:
                    return new SolidBrush(color1);
            }

            // Reached only by the four linear styles.
            return new LinearGradientBrush(point1.ToPointF(), point2.ToPointF(), color1, color2);
        }
    }
}
