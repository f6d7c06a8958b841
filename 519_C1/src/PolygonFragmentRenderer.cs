/*
 * Draws a polygon fragment from its offset points, closed or open as the polygon's line says.
 * DrawShape fills only closed outlines, and children then render without canvas bounds.
 */
using C1.FenleVel;

internal class PolygonFragmentRenderer : ShapeFragmentRenderer
{
	public PolygonFragmentRenderer(RenderFragment fragment, FragmentWriter context)
		: base(fragment, context)
	{
	}

	public override void Render(System.Drawing.Rectangle bounds)
	{
		RenderLineFragment renderLineFragment = (RenderLineFragment)fragment;
		PointD[] pointDs = OffsetPoints(renderLineFragment.Line.p_b, bounds.Location);
		bool closed = ((RenderPolygon)renderLineFragment.RenderObject).Line.Closed;
		DrawShape(bounds, pointDs, closed);
		RenderChildrenEmpty(bounds);
	}
}
