/*
 * Renders an empty fragment: it emits nothing itself and only renders its children within the
 * canvas bounds.
 */
using C1.FenleVel;

internal class EmptyFragmentRenderer : FragmentRenderer
{
	public EmptyFragmentRenderer(RenderFragment fragment, FragmentWriter context)
		: base(fragment, context)
	{
	}

	public override void RenderInCanvas(System.Drawing.Rectangle bounds, System.Drawing.Rectangle canvasBounds)
	{
		RenderChildren(bounds, canvasBounds);
	}
}
