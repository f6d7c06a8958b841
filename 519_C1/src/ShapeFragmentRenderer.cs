/*
 * Helpers for path-based shape renderers. Each coordinate is passed through the writer's p_b.m_b
 * and added to an origin. DrawShape chooses among a solid fill, a linear gradient fill, a fill
 * drawn by the fragment itself and a plain outline.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.FenleVel;

internal abstract class ShapeFragmentRenderer : FragmentRenderer
{
	public ShapeFragmentRenderer(RenderFragment fragment, FragmentWriter context)
		: base(fragment, context)
	{
	}

	protected RectangleD OffsetRect(RectangleD rect, PointD origin)
	{
		return new RectangleD(origin.X + context.p_b.m_b(rect.X), origin.Y + context.p_b.m_b(rect.Y), context.p_b.m_b(rect.Width), context.p_b.m_b(rect.Height));
	}

	/// <summary>
	/// Returns a new array and leaves the fragment's own points unchanged; X and Y are each
	/// converted separately and shifted by the origin.
	/// </summary>
	protected PointD[] OffsetPoints(PointD[] points, PointD origin)
	{
		PointD[] array = new PointD[points.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array[i].X = origin.X + context.p_b.m_b(points[i].X);
			array[i].Y = origin.Y + context.p_b.m_b(points[i].Y);
		}
		return array;
	}

	protected double GetLineWidth()
	{
		return context.p_b.m_a(fragment.RenderObject.Style.GetShapeLine(fragment).Width);
	}

	protected void DrawShape(System.Drawing.Rectangle bounds, PointD[] points, bool closed)
	{
		// Records that a fill call has already emitted the shape, so the outline-only call at the
		// end is skipped.
		bool flag = false;
		if (closed)
		{
			System.Drawing.Color fillColor = fragment.RenderObject.Style.GetShapeFillColor(fragment);
			LineDef ld = fragment.RenderObject.Style.GetShapeLine(fragment);
			// A non-empty solid colour takes precedence over any brush, and the fill call also
			// carries the line colour, width and dash pattern.
			if (!Utils.IsColorEmpty(fillColor))
			{
				context.m_n(points, ld.Color, GetLineWidth(), SvgRenderContext.LineCap.Flat, fillColor, RenderUtils.DashPatternString(ld));
				flag = true;
			}
			else
			{
				Brush brush = fragment.RenderObject.Style.GetShapeFillBrush(fragment);
				if (brush != null)
				{
					if (brush is LinearGradientBrush linearGradientBrush)
					{
						context.m_o(points, fragment.RenderObject.Style.ShapeLine.Color, GetLineWidth(), SvgRenderContext.LineCap.Flat, RenderUtils.DashPatternString(ld), linearGradientBrush, bounds);
					}
					else
					{
						// A brush that is not a linear gradient falls back to the fragment drawing
						// itself through DrawFragment, with no canvas bounds.
						context.m_b(bounds, System.Drawing.Rectangle.Empty, DrawFragment, null, null);
					}
					flag = true;
				}
			}
		}
		if (flag)
		{
			return;
		}
		// Reached for open shapes and for closed shapes that have neither a fill colour nor a
		// brush, so open shapes are never filled.
		LineDef lineDef = fragment.RenderObject.Style.GetShapeLine(fragment);
		context.m_m(points, closed, lineDef.Color, GetLineWidth(), SvgRenderContext.LineCap.Flat, RenderUtils.DashPatternString(lineDef));
	}
}
