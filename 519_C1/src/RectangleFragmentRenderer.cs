/*
 * Draws a rectangle fragment as a closed four-point path, so DrawShape may fill it. After
 * offsetting to the bounds, the corners run top-left, top-right, bottom-right, bottom-left, and
 * children then render without canvas bounds.
 */
using C1.FenleVel;

internal class RectangleFragmentRenderer : ShapeFragmentRenderer
{
	public RectangleFragmentRenderer(RenderFragment fragment, FragmentWriter context)
		: base(fragment, context)
	{
	}

	public override void Render(System.Drawing.Rectangle bounds)
	{
		RenderRectangleFragment renderRectangleFragment = (RenderRectangleFragment)fragment;
		RectangleD rectangleD = OffsetRect(renderRectangleFragment.Rectangle.p_a, bounds.Location);
		PointD[] pointDs = new PointD[4] { rectangleD.TopLeft, rectangleD.TopRight, rectangleD.BottomRight, rectangleD.BottomLeft };
		DrawShape(bounds, pointDs, closed: true);
		RenderChildrenEmpty(bounds);
	}
}
