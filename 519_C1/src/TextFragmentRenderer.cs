/*
 * Builds a text layout for the fragment and passes it, with the bounds and canvas bounds, to the
 * writer's m_f. The layout is disposed before the children are rendered in the same canvas.
 */
using C1.FenleVel;

internal class TextFragmentRenderer : FragmentRenderer
{
	public TextFragmentRenderer(RenderFragment fragment, FragmentWriter context)
		: base(fragment, context)
	{
	}

	public override void RenderInCanvas(System.Drawing.Rectangle bounds, System.Drawing.Rectangle canvasBounds)
	{
		using (TextLayoutBase textLayout = ((RenderTextFragmentBase)fragment).m_c())
		{
			context.m_f(fragment, bounds, textLayout, canvasBounds);
		}
		RenderChildren(bounds, canvasBounds);
	}
}
