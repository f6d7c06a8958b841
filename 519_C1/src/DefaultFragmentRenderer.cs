/*
 * Renders a fragment that has no specialised renderer by passing DrawFragment to the writer's m_b
 * as a drawing callback, then rendering its children in the same canvas bounds.
 */
using C1.FenleVel;

internal class DefaultFragmentRenderer : FragmentRenderer
{
	public DefaultFragmentRenderer(RenderFragment fragment, FragmentWriter context)
		: base(fragment, context)
	{
	}

	public override void RenderInCanvas(System.Drawing.Rectangle bounds, System.Drawing.Rectangle canvasBounds)
	{
		context.m_b(bounds, canvasBounds, DrawFragment, null, null);
		RenderChildren(bounds, canvasBounds);
	}
}
