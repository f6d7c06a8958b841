/*
 * Renders an image fragment. It resolves the alignment from the style, passes the bounds, image
 * and image name to the writer's m_m, and then renders the children with empty canvas bounds.
 */
using C1.FenleVel;

internal class ImageFragmentRenderer : FragmentRenderer
{
	public ImageFragmentRenderer(RenderFragment fragment, FragmentWriter context)
		: base(fragment, context)
	{
	}

	public override void Render(System.Drawing.Rectangle bounds)
	{
		RenderImageFragment renderImageFragment = (RenderImageFragment)fragment;
		ImageAlign imageAlign = renderImageFragment.RenderObject.Style.GetFullLightWeightImageAlign(renderImageFragment);
		context.m_m(bounds, renderImageFragment.RenderObject.Image, renderImageFragment.RenderObject.ImageName, imageAlign, null);
		RenderChildrenEmpty(bounds);
	}
}
