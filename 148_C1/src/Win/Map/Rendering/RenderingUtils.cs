/*
 * Helpers that turn map item styles into GDI+ drawing objects and layout rectangles.
 * BuildDrawingParams peels margin, half the border widths and padding off an item's bounds through
 * the InnerRect overloads. The GetStringFormat overloads build a StringFormat from a style
 * alignment or a label position, mapping it through the matching GetStringAlignment overload and
 * mirroring left and right when rightToLeft is set. CreatePen and CreateBrush scale colour alpha
 * by an opacity through ApplyTransparency, and CreateBrush picks a solid, linear or path gradient
 * brush from the style's GradientStyle. All pens, brushes and formats returned are new objects
 * that the caller owns and should dispose.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.Interop;

namespace C1.Win.Map.Rendering
{
	// A bunch of helper methods for rendering
	internal static class RenderingUtils
	{
		// constructs DrawingParams from MapVisualItem bounds, margin, border and padding values
		public static DrawingParams BuildDrawingParams(MapVisualItem item, RectangleF bounds, bool rightToLeft)
		{
			// from the specified bounds subtract Margin -> get Border valid bounds
			RectangleF borderBounds = InnerRect(bounds, item.Margin, rightToLeft);

			// from the border bounds subtract half of each Border width -> get content bounds
			Border border = item.Style.Border;
			// Example: bounds width 100, margin 5 on each side, border width 2 on each side and
			// padding 3 give borderBounds width 90, then 90 - 1 - 1 = 88, then 88 - 3 - 3 = 82 for
			// content.
			RectangleF contentBounds = InnerRect(borderBounds,
				border.Left.Width / 2, border.Top.Width / 2, border.Right.Width / 2, border.Bottom.Width / 2, rightToLeft);

			// from the content bounds subtract Padding -> valid bounds for drawing content (text etc.)
			contentBounds = InnerRect(contentBounds, item.Padding, rightToLeft);

			// Only the three rectangles are filled in; any other DrawingParams members keep their
			// defaults.
			DrawingParams drawingParams = new DrawingParams();

			drawingParams.Bounds = bounds;
			drawingParams.BorderBounds = borderBounds;
			drawingParams.ContentBounds = contentBounds;

			return drawingParams;
		}

		/// <summary>
		/// RectangleF is a struct passed by value, so the caller's rectangle is unchanged and the
		/// shrunk copy is returned. Under rightToLeft the left offset comes from the Right padding.
		/// Example: X=0, Width=100, Left=10, Right=20 gives X=10 left-to-right or X=20
		/// right-to-left, and Width=70 in both. Nothing is clamped, so padding wider than the
		/// rectangle leaves a negative width.
		/// </summary>
		public static RectangleF InnerRect(this RectangleF r, Padding m, bool rightToLeft)
		{
			r.X += rightToLeft ? m.Right : m.Left;
			r.Y += m.Top;
			r.Width -= m.Horizontal;
			r.Height -= m.Vertical;
			return r;
		}

		/// <summary>
		/// Same as the Padding overload but with explicit side sizes, so it can take fractional
		/// values such as half a border width.
		/// </summary>
		public static RectangleF InnerRect(this RectangleF r, float pl, float pt, float pr, float pb, bool rightToLeft)
		{
			r.X += rightToLeft ? pr : pl;
			r.Y += pt;
			r.Width -= pl + pr;
			r.Height -= pt + pb;
			return r;
		}

		/// <summary>
		/// Returns Rectangle.Empty for an empty sequence. Because the IsEmpty test is true only for
		/// an all-zero rectangle, a leading all-zero rectangle is replaced by the next one rather
		/// than unioned with it.
		/// </summary>
		public static Rectangle GetBounds(IEnumerable<Rectangle> rects)
		{
			Rectangle bounds = Rectangle.Empty;
			foreach (Rectangle r in rects)
			{
				if (bounds.IsEmpty)
					bounds = r;
				else
					bounds = Rectangle.Union(bounds, r);
			}

			return bounds;
		}

		/// <summary>
		/// Each edge is rounded on its own rather than the width, so rectangles that share an edge
		/// still meet on the same pixel. Example: X=0.4, Right=1.6 gives left 0 and right 2, width
		/// 2. Math.Round rounds halves to even, so 2.5 becomes 2.
		/// </summary>
		public static Rectangle RoundRect(Rect rect)
		{
			return Rectangle.FromLTRB(
				(int)System.Math.Round(rect.X),
				(int)System.Math.Round(rect.Y),
				(int)System.Math.Round(rect.Right),
				(int)System.Math.Round(rect.Bottom));
		}

		public static StringFormat GetStringFormat(this Style style, bool rightToLeft)
		{
			// The format is cloned so the changes below touch only a new instance that the caller
			// owns.
			var format = (StringFormat)StringFormat.GenericTypographic.Clone();
			// XOR flips LineLimit: it clears the flag if the cloned format has it set and sets it
			// otherwise.
			format.FormatFlags ^= StringFormatFlags.LineLimit;
			StringAlignment h, v;
			GetStringAlignment(style.Alignment, rightToLeft, out h, out v);
			format.Alignment = h;
			format.LineAlignment = v;
			return format;
		}

		public static StringFormat GetStringFormat(C1.FlexMap.LabelPosition labelPosition, bool rightToLeft)
		{
			var format = (StringFormat)StringFormat.GenericTypographic.Clone();
			StringAlignment h, v;
			GetStringAlignment(labelPosition, rightToLeft, out h, out v);
			format.Alignment = h;
			format.LineAlignment = v;
			// Unlike the Style overload, this one turns off trimming and keeps the cloned
			// LineLimit flag as it is.
			format.Trimming = StringTrimming.None;
			return format;
		}

		/// <summary>
		/// Left and Right alignments swap Near and Far under rightToLeft, while Center stays
		/// Center. Any value outside the nine single cases, such as a combination of flags, falls
		/// to Near, Near.
		/// </summary>
		public static void GetStringAlignment(ContentAlignment align, bool rightToLeft, out StringAlignment halign, out StringAlignment valign)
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
		/// Unlike the ContentAlignment overload, unknown positions fall back to Center, Center here
		/// rather than Near, Near.
		/// </summary>
		public static void GetStringAlignment(C1.FlexMap.LabelPosition labelPosition, bool rightToLeft, out StringAlignment halign, out StringAlignment valign)
		{
			switch (labelPosition)
			{
				case C1.FlexMap.LabelPosition.Bottom:
					halign = StringAlignment.Center;
					valign = StringAlignment.Far;
					break;
				case C1.FlexMap.LabelPosition.Center:
					halign = StringAlignment.Center;
					valign = StringAlignment.Center;
					break;
				case C1.FlexMap.LabelPosition.Left:
					halign = rightToLeft ? StringAlignment.Far : StringAlignment.Near;
					valign = StringAlignment.Center;
					break;
				case C1.FlexMap.LabelPosition.Right:
					halign = rightToLeft ? StringAlignment.Near : StringAlignment.Far;
					valign = StringAlignment.Center;
					break;
				case C1.FlexMap.LabelPosition.Top:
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
		/// Only alpha is scaled, and RGB is kept. Example: A=255 with opacity 0.5 gives 127.5,
		/// which the byte cast truncates to 127.
		/// </summary>
		public static Color ApplyTransparency(Color color, double opacity)
		{
			return Color.FromArgb(
			  (byte)(color.A * opacity),
			  color.R, color.G, color.B);
		}

		/// <summary>
		/// BackColor2 only matters when a gradient is set, because with GradientStyle.None only
		/// BackColor is painted.
		/// </summary>
		public static bool IsBackgroundTransparent(this Style style)
		{
			return C1Colors.IsTransparent(style.BackColor)
				&& (style.GradientStyle == GradientStyle.None || C1Colors.IsTransparent(style.BackColor2));
		}

		/// <summary>
		/// The expression is true whenever at least one of the four sides is not transparent.
		/// </summary>
		public static bool HasBorder(this Style style)
		{
			Border border = style.Border;
			return !(IsLineTransparent(border.Left) && IsLineTransparent(border.Top) &&
				IsLineTransparent(border.Right)) || !IsLineTransparent(border.Bottom);
		}

		/// <summary>
		/// A missing line, a transparent colour, or a zero or negative width all count as no line.
		/// </summary>
		public static bool IsLineTransparent(this Line line)
		{
			if (line == null)
				return true;

			return C1Colors.IsTransparent(line.Color) || line.Width <= 0;
		}

		public static Pen CreatePen(this Style style, double opacity)
		{
			Color color = ApplyTransparency(style.Stroke.Color, opacity);
			// The stroke style value is cast numerically to DashStyle, so the two enums' numbers
			// must line up.
			return new Pen(color, style.Stroke.Width) { DashStyle = (DashStyle)style.Stroke.Style };
		}

		public static Pen CreatePen(this Line line)
		{
			return new Pen(line.Color, line.Width) { DashStyle = (DashStyle)line.Style };
		}

		public static Brush CreateBrush(this Style style, RectangleF r, double opacity)
		{
			return CreateBrush(style, r, opacity, false);
		}

		/// <summary>
		/// Both colours get the opacity first and are then darkened by 10% when darker is set. The
		/// four linear styles only set the two end points and fall through to the
		/// LinearGradientBrush at the end. Every path-based style returns early, and an unknown
		/// style gives a solid brush of BackColor alone.
		/// </summary>
		public static Brush CreateBrush(this Style style, RectangleF r, double opacity, bool darker)
		{
			Color color1 = ApplyTransparency(style.BackColor, opacity);
			Color color2 = ApplyTransparency(style.BackColor2, opacity);
			if (darker)
			{
				color1 = ControlPaint.Dark(color1, 0.1f);
				color2 = ControlPaint.Dark(color2, 0.1f);
			}

			C1.Win.Interop.Point point1 = C1.Win.Interop.Point.Empty, point2 = C1.Win.Interop.Point.Empty;
			float x, y;
			PathGradientBrush pgb = null;
			switch (style.GradientStyle)
			{
				case GradientStyle.Horizontal:
					point1.X = r.Left; point1.Y = r.Top;
					point2.X = r.Right; point2.Y = r.Top;
					break;
				case GradientStyle.Vertical:
					point1.X = r.Left; point1.Y = r.Top;
					point2.X = r.Left; point2.Y = r.Bottom;
					break;
				case GradientStyle.Diagonal:
					point1.X = r.Left; point1.Y = r.Bottom;
					point2.X = r.Right; point2.Y = r.Top;
					break;
				case GradientStyle.DiagonalBack:
					point1.X = r.Left; point1.Y = r.Top;
					point2.X = r.Right; point2.Y = r.Bottom;
					break;
				case GradientStyle.Radial:
					x = (r.Left + r.Right) / 2f;
					y = (r.Top + r.Bottom) / 2f;

					var path = new GraphicsPath();

					// The ellipse is sized to run through the rectangle's corners: rh works out to
					// Width / sqrt(2) and rv to Height / sqrt(2), each plus 1 so the corners fall
					// inside. Example: 100 x 50 gives ratio 4, rh = int(sqrt(2500 + 4 * 625)) + 1
					// = 71 and rv = int(sqrt(625 + 625)) + 1 = 36.
					double ratio = r.Width / (double)r.Height;
					ratio *= ratio;
					double r2 = r.Width / 2.0;
					r2 *= r2;
					double r1 = r.Height / 2.0;
					r1 *= r1;

					int rh = (int)System.Math.Sqrt(r2 + ratio * r1) + 1;
					int rv = (int)System.Math.Sqrt(r2 / ratio + r1) + 1;

					path.AddEllipse(x - rh, y - rv, rh * 2, rv * 2);

					pgb = new PathGradientBrush(path);
					pgb.CenterPoint = new PointF(x, y);
					pgb.CenterColor = color1;
					pgb.SurroundColors = new Color[] { color2 };
					return pgb;
				case GradientStyle.FromCenter:
					// BackColor sits at the centre and fades to BackColor2 at all four corners.
					pgb = new PathGradientBrush(new[] {
										  new PointF(r.Left, r.Top),
										  new PointF(r.Left, r.Bottom),
										  new PointF(r.Right, r.Bottom),
										  new PointF(r.Right, r.Top)});
					pgb.CenterPoint = new PointF((r.Left + r.Right) / 2, (r.Top + r.Bottom) / 2);
					pgb.CenterColor = color1;
					pgb.SurroundColors = new Color[] { color2, color2, color2, color2 };
					return pgb;
				case GradientStyle.VerticalCenter:
					y = (r.Top + r.Bottom) / 2;
					// The midpoints of the left and right edges take color1, like the centre, so
					// the horizontal middle line stays color1 and fades to color2 toward the top
					// and bottom corners. CenterPoint is not set here, so the brush's default
					// centre is used.
					pgb = new PathGradientBrush(new[] {
											  new PointF(r.Left, r.Top),
											  new PointF(r.Left, y),
											  new PointF(r.Left, r.Bottom),
											  new PointF(r.Right, r.Bottom),
											  new PointF(r.Right, y),
											  new PointF(r.Right, r.Top)});
					pgb.CenterColor = color1;
					pgb.SurroundColors = new Color[] { color2, color1, color2, color2, color1, color2 };
					return pgb;
				case GradientStyle.HorizontalCenter:
					x = (r.Left + r.Right) / 2;
					// The midpoints of the bottom and top edges take color1, so the vertical
					// middle line stays color1 and fades to color2 toward the left and right
					// corners.
					pgb = new PathGradientBrush(new[] {
											  new PointF(r.Left, r.Top),
											  new PointF(r.Left, r.Bottom),
											  new PointF(x, r.Bottom),
											  new PointF(r.Right, r.Bottom),
											  new PointF(r.Right, r.Top),
											  new PointF(x, r.Top)});
					pgb.CenterColor = color1;
					pgb.SurroundColors = new Color[] { color2, color2, color1, color2, color2, color1 };
					return pgb;
				case GradientStyle.DiagonalCenter:
					// The top-left and bottom-right corners take color1 and the other two take
					// color2, so the colour runs along that diagonal.
					pgb = new PathGradientBrush(new[] {
											  new PointF(r.Left, r.Top),
											  new PointF(r.Left, r.Bottom),
											  new PointF(r.Right, r.Bottom),
											  new PointF(r.Right, r.Top)});
					pgb.CenterColor = color1;
					pgb.SurroundColors = new Color[] { color1, color2, color1, color2 };
					return pgb;
				case GradientStyle.DiagonalBackCenter:
					// The mirror of DiagonalCenter: the bottom-left and top-right corners take
					// color1.
					pgb = new PathGradientBrush(new[] {
											  new PointF(r.Left, r.Top),
											  new PointF(r.Left, r.Bottom),
											  new PointF(r.Right, r.Bottom),
											  new PointF(r.Right, r.Top)});
					pgb.CenterColor = color1;
					pgb.SurroundColors = new Color[] { color2, color1, color2, color1 };
					return pgb;
				default:
					return new SolidBrush(color1);
			}

			// Reached only by Horizontal, Vertical, Diagonal and DiagonalBack, which go from
			// point1 to point2.
			return new LinearGradientBrush(point1.ToPointF(), point2.ToPointF(), color1, color2);
		}
	}
}
