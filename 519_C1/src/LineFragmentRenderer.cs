/*
 * Draws a line fragment as one segment. Its points are offset to the target bounds and the first
 * two become the end points, drawn with the style's colour, width, flat cap and dash pattern.
 * Children then render without a canvas.
 */
using C1.FenleVel;

internal class LineFragmentRenderer : ShapeFragmentRenderer
{
	public LineFragmentRenderer(RenderFragment fragment, FragmentWriter context)
		: base(fragment, context)
	{
	}

	public override void Render(System.Drawing.Rectangle bounds)
	{
		RenderLineFragment renderLineFragment = (RenderLineFragment)fragment;
		PointD[] array = OffsetPoints(renderLineFragment.Line.p_b, bounds.Location);
		LineDef lineDef = renderLineFragment.RenderObject.Style.GetShapeLine(fragment);
		context.m_j(array[0], array[1], lineDef.Color, GetLineWidth(), SvgRenderContext.LineCap.Flat, RenderUtils.DashPatternString(lineDef));
		RenderChildrenEmpty(bounds);
	}
}
