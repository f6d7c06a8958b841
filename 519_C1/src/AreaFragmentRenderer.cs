/*
 * Renders an area fragment by emitting nothing of its own and rendering its children inside the
 * given canvas bounds.
 */
using C1.FenleVel;

internal class AreaFragmentRenderer : FragmentRenderer
{
	public AreaFragmentRenderer(RenderFragment fragment, FragmentWriter context)
		: base(fragment, context)
	{
	}

	public override void RenderInCanvas(System.Drawing.Rectangle bounds, System.Drawing.Rectangle canvasBounds)
	{
		RenderChildren(bounds, canvasBounds);
	}
}
