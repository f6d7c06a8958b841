/*
 * Paints a box background and border described by a BoxStyle. When there is no corner diameter,
 * all four thicknesses are equal and no side color is set, Paint fills a rectangle and outlines it
 * in BackColor. Otherwise it builds an inset outline with GetBorderPath, which can have round
 * corners, and fills it. It then strokes that outline either with one pen or side by side through
 * temporary clip bands, restoring the caller's clip region afterwards. ContentLayout provides the
 * padding arithmetic for placing content inside the box.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

internal abstract class BorderRenderer
{
	public void DrawContent(string text, Rectangle rect, Graphics gr, Font boldFont, Color color, Padding countIcon)
	{
	}

	/// <summary>
	/// Largest of the four side thicknesses; GetBorderPath insets every side by it, so thicknesses
	/// 1,4,1,1 inset the outline by 4 all round.
	/// </summary>
	private int GetMaxThickness(BoxStyle borderPainter)
	{
		return Math.Max(Math.Max(Math.Max(borderPainter.Thickness.Left, borderPainter.Thickness.Top), borderPainter.Thickness.Bottom), borderPainter.Thickness.Right);
	}

	/// <summary>
	/// Builds the outline inset by the thickest side. diameter is the corner arc diameter; 0 gives a
	/// square rectangle. Example: a 100x40 rect with max thickness 2 and diameter 8 gives a 96x36 path
	/// with 8px corner arcs.
	/// </summary>
	private GraphicsPath GetBorderPath(Rectangle rectangle, BoxStyle borderPainter, int diameter)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		int maxThickness = GetMaxThickness(borderPainter);
		Rectangle rectangle2 = Rectangle.Inflate(rectangle, -maxThickness, -maxThickness);
		if (diameter == 0)
		{
			graphicsPath.AddRectangle(rectangle2);
		}
		else
		{
			// Quarter arcs run clockwise from the top-left corner; AddArc joins consecutive arcs
			// with straight segments, and CloseAllFigures adds the final left edge.
			graphicsPath.AddArc(rectangle2.X, rectangle2.Y, diameter, diameter, 180f, 90f);
			graphicsPath.AddArc(rectangle2.X + rectangle2.Width - diameter, rectangle2.Y, diameter, diameter, 270f, 90f);
			graphicsPath.AddArc(rectangle2.X + rectangle2.Width - diameter, rectangle2.Y + rectangle2.Height - diameter, diameter, diameter, 0f, 90f);
			graphicsPath.AddArc(rectangle2.X, rectangle2.Y + rectangle2.Height - diameter, diameter, diameter, 90f, 90f);
			graphicsPath.CloseAllFigures();
		}
		return graphicsPath;
	}

	/// <summary>
	/// Padding.All is -1 unless all four thicknesses match, so this is true only when every side
	/// has the same thickness and the same color.
	/// </summary>
	private bool HasUniformBorderColors(BoxStyle painter)
	{
		if (painter.Thickness.All != -1 && painter.Borders.Left == painter.Borders.Right && painter.Borders.Left == painter.Borders.Bottom)
		{
			return painter.Borders.Left == painter.Borders.Top;
		}
		return false;
	}

	private Pen CreateBorderPen(Color color, int width)
	{
		return new Pen(color, width);
	}

	private bool HasEqualSides(Padding padding)
	{
		if (padding.Top == padding.Bottom && padding.Top == padding.Left)
		{
			return padding.Top == padding.Right;
		}
		return false;
	}

	public void Paint(Graphics Gr, Rectangle RectForDraw, Brush Background, BoxStyle thisBorderPainter, int borderInflateSize)
	{
		// In this plain-rectangle case BackColor serves as the border color.
		if (borderInflateSize == 0 && HasEqualSides(thisBorderPainter.Thickness) && thisBorderPainter.Borders.IsUnset)
		{
			Rectangle _r = RectForDraw;
			int all = thisBorderPainter.Thickness.Top;
			// With a border color the fill shrinks by the thickness, e.g. 100x40 with thickness 2
			// becomes 96x36 at (2,2), and the pen stroke is centred on that edge.
			if (!thisBorderPainter.BackColor.IsEmpty)
			{
				_r.Inflate(-1 * all, -1 * all);
			}
			if (Background != null && !RectForDraw.IsEmpty)
			{
				Gr.FillRectangle(Background, _r);
			}
			if (!thisBorderPainter.BackColor.IsEmpty && thisBorderPainter.Thickness.All > 0)
			{
				Pen borderPen = new Pen(thisBorderPainter.BackColor, thisBorderPainter.Thickness.All);
				Gr.DrawRectangle(borderPen, _r);
			}
			return;
		}
		GraphicsPath borderPath = new GraphicsPath();
		// borderInflateSize is the corner arc diameter, so 0 gives square corners.
		borderPath = GetBorderPath(RectForDraw, thisBorderPainter, borderInflateSize);
		if (Background != null)
		{
			Gr.FillPath(Background, borderPath);
		}
		// Gr.Clip returns a copy, kept so the per-side SetClip calls can be undone at the end.
		Region clipRegion = Gr.Clip;
		if (HasUniformBorderColors(thisBorderPainter))
		{
			Color color = (thisBorderPainter.Borders.Left != Color.Empty) ? thisBorderPainter.Borders.Left : thisBorderPainter.BackColor;
			int all2 = thisBorderPainter.Thickness.All;
			if (all2 != 0 && color != Color.Transparent)
			{
				Pen borderPen2 = new Pen(color, all2);
				LineCap lineCap = (borderPen2.EndCap = LineCap.Flat);
				borderPen2.StartCap = lineCap;
				Gr.DrawPath(borderPen2, borderPath);
			}
		}
		else
		{
			// Each side color falls back to BackColor when Empty; a Transparent color or zero
			// thickness skips that side.
			Color color2 = thisBorderPainter.BackColor;
			if (thisBorderPainter.Borders.Top != Color.Empty)
			{
				color2 = thisBorderPainter.Borders.Top;
			}
			Color color3 = thisBorderPainter.BackColor;
			if (thisBorderPainter.Borders.Right != Color.Empty)
			{
				color3 = thisBorderPainter.Borders.Right;
			}
			Color color4 = thisBorderPainter.BackColor;
			if (thisBorderPainter.Borders.Bottom != Color.Empty)
			{
				color4 = thisBorderPainter.Borders.Bottom;
			}
			Color color5 = thisBorderPainter.BackColor;
			if (thisBorderPainter.Borders.Left != Color.Empty)
			{
				color5 = thisBorderPainter.Borders.Left;
			}
			// Each side strokes the whole path through a clip band along that side. Left and right
			// bands are shortened by halfDiameter at both ends, while top and bottom bands reach
			// halfDiameter past their thickness, so the corner arcs fall in the top and bottom
			// bands. Example: 100x40, diameter 8, right thickness 2 gives a right band x 90..100,
			// y 4..36.
			int halfDiameter = borderInflateSize / 2;
			if (thisBorderPainter.Thickness.Right > 0 && color3 != Color.Transparent)
			{
				Rectangle rect = new Rectangle(RectForDraw.Right - borderInflateSize - thisBorderPainter.Thickness.Right, RectForDraw.Top + halfDiameter, borderInflateSize + thisBorderPainter.Thickness.Right, RectForDraw.Height - halfDiameter * 2);
				Gr.SetClip(rect, CombineMode.Replace);
				Pen borderPen3 = CreateBorderPen(color3, thisBorderPainter.Thickness.Right);
				Gr.DrawPath(borderPen3, borderPath);
			}
			if (thisBorderPainter.Thickness.Left > 0 && color5 != Color.Transparent)
			{
				RectangleF rect2 = new RectangleF((float)RectForDraw.Left, (float)((float)RectForDraw.Top + (float)halfDiameter), (float)((float)borderInflateSize + (float)thisBorderPainter.Thickness.Left), RectForDraw.Height - halfDiameter * 2);
				Gr.SetClip(rect2, CombineMode.Replace);
				Pen borderPen4 = CreateBorderPen(color5, thisBorderPainter.Thickness.Left);
				Gr.DrawPath(borderPen4, borderPath);
			}
			// Top and bottom draw after left and right, so their colors win where the bands
			// overlap.
			if (thisBorderPainter.Thickness.Top > 0 && color2 != Color.Transparent)
			{
				RectangleF rect3 = new RectangleF((float)RectForDraw.Left, RectForDraw.Top, RectForDraw.Width, (float)thisBorderPainter.Thickness.Top + (float)halfDiameter);
				Gr.SetClip(rect3, CombineMode.Replace);
				Pen borderPen5 = CreateBorderPen(color2, thisBorderPainter.Thickness.Top);
				Gr.DrawPath(borderPen5, borderPath);
			}
			if (thisBorderPainter.Thickness.Bottom > 0 && color4 != Color.Transparent)
			{
				RectangleF rect4 = new RectangleF(RectForDraw.Left, (float)((float)RectForDraw.Bottom - (float)thisBorderPainter.Thickness.Bottom) - (float)halfDiameter, RectForDraw.Width, (float)thisBorderPainter.Thickness.Bottom + (float)halfDiameter);
				Gr.SetClip(rect4, CombineMode.Replace);
				Pen borderPen6 = CreateBorderPen(color4, thisBorderPainter.Thickness.Bottom);
				Gr.DrawPath(borderPen6, borderPath);
			}
		}
		Gr.SetClip(clipRegion, CombineMode.Replace);
	}

	public void ThemeChanged()
	{
	}

	internal static class ContentLayout
	{
		/// <summary>
		/// Shrinks rect by padding on each side, e.g. (0,0,100,40) with Left 2, Top 3, Right 4,
		/// Bottom 5 gives (2,3,94,32). The size goes negative when the padding exceeds it.
		/// </summary>
		public static Rectangle InsetByPadding(Rectangle rect, Padding padding)
		{
			rect.X += padding.Left;
			rect.Y += padding.Top;
			rect.Width -= padding.Horizontal;
			rect.Height -= padding.Vertical;
			return rect;
		}
	}
}
