/*
 * Base class and factory for the fragment renderers. Create picks a renderer class from the
 * fragment's runtime type and, for rectangle and line fragments, from its render object.
 * Subclasses override Render or RenderInCanvas and share the helpers here, which hand child
 * fragments to the writer's p_b.m_d with or without canvas bounds. The base RenderInCanvas wraps
 * Render in a Canvas element when canvas bounds are given.
 */
using System;
using System.Drawing;
using C1.FenleVel;
using C1.FenleVel.Scripting;

internal class FragmentRenderer
{
	protected RenderFragment fragment;

	protected FragmentWriter context;

	/// <summary>
	/// Tests run in order and the first match wins. A rectangle fragment whose render object is
	/// none of the listed types yields null, as does a line fragment with neither a line nor a
	/// polygon. Any other unlisted fragment gets DefaultFragmentRenderer.
	/// </summary>
	public static FragmentRenderer Create(RenderFragment renderFragment, FragmentWriter writer)
	{
		if (renderFragment is RenderTextFragmentBase)
		{
			return new TextFragmentRenderer(renderFragment, writer);
		}
		if (renderFragment is RenderTableFragment)
		{
			return new TableFragmentRenderer(renderFragment, writer);
		}
		if (renderFragment is RenderImageFragment)
		{
			return new ImageFragmentRenderer(renderFragment, writer);
		}
		if (renderFragment is RenderRectangleFragment)
		{
			// Pies, arcs, ellipses and rounded rectangles use the default renderer, which hands
			// drawing to the fragment through DrawFragment. Only RenderRectangle gets the
			// path-based renderer.
			if (renderFragment.RenderObject is RenderPie)
			{
				return new DefaultFragmentRenderer(renderFragment, writer);
			}
			if (renderFragment.RenderObject is RenderArc)
			{
				return new DefaultFragmentRenderer(renderFragment, writer);
			}
			if (renderFragment.RenderObject is RenderEllipse)
			{
				return new DefaultFragmentRenderer(renderFragment, writer);
			}
			if (renderFragment.RenderObject is RenderRoundRectangle)
			{
				return new DefaultFragmentRenderer(renderFragment, writer);
			}
			if (renderFragment.RenderObject is RenderRectangle)
			{
				return new RectangleFragmentRenderer(renderFragment, writer);
			}
			return null;
		}
		if (renderFragment is RenderLineFragment)
		{
			if (renderFragment.RenderObject is RenderLine)
			{
				return new LineFragmentRenderer(renderFragment, writer);
			}
			if (renderFragment.RenderObject is RenderPolygon)
			{
				return new PolygonFragmentRenderer(renderFragment, writer);
			}
			return null;
		}
		if (renderFragment is RenderAreaFragment)
		{
			return new AreaFragmentRenderer(renderFragment, writer);
		}
		if (renderFragment is RenderEmptyFragment)
		{
			return new EmptyFragmentRenderer(renderFragment, writer);
		}
		return new DefaultFragmentRenderer(renderFragment, writer);
	}

	public FragmentRenderer(RenderFragment fragment, FragmentWriter context)
	{
		this.fragment = fragment;
		this.context = context;
	}

	/// <summary>
	/// Passes the caller's canvas bounds along with the children, whereas RenderChildrenEmpty below
	/// passes Rectangle.Empty; the bounds argument is not used by either method.
	/// </summary>
	protected void RenderChildren(Rectangle bounds, Rectangle canvasBounds)
	{
		if (fragment.HasChildren)
		{
			context.p_b.m_d(fragment.Children, canvasBounds);
		}
	}

	protected void RenderChildrenEmpty(Rectangle bounds)
	{
		if (fragment.HasChildren)
		{
			context.p_b.m_d(fragment.Children, Rectangle.Empty);
		}
	}

	/// <summary>
	/// Has the callback shape passed to the writer's m_b. It ignores state and passes an empty
	/// rectangle and IntPtr.Zero to the fragment.
	/// </summary>
	protected void DrawFragment(Graphics graphics, Rectangle bounds, object state)
	{
		fragment.m_w(graphics, bounds, Rectangle.Empty, true, false, IntPtr.Zero);
	}

	public virtual void Render(Rectangle bounds)
	{
		RenderChildren(bounds, Rectangle.Empty);
	}

	public virtual void RenderInCanvas(Rectangle bounds, Rectangle canvasBounds)
	{
		// The start and end elements are guarded by the same test, so they always pair. Both casts
		// require the writer to be an SvgRenderContext whenever the canvas bounds are non-empty.
		if (!canvasBounds.IsEmpty)
		{
			((SvgRenderContext)context).p_a.WriteStartElement("Canvas");
			context.m_z(canvasBounds);
		}
		Render(bounds);
		if (!canvasBounds.IsEmpty)
		{
			((SvgRenderContext)context).p_a.WriteEndElement();
		}
	}

	public virtual void RenderBox(RectangleD rect, BorderGeometry geometry)
	{
		context.m_c(fragment, rect, geometry);
	}

	public virtual void RenderOffset(Rectangle bounds, OffsetsI offsets)
	{
		context.m_r(fragment, bounds, offsets);
	}
}
