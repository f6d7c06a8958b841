/*
 * Renders a table fragment. The table walks its own parts and calls back into this renderer for
 * backgrounds, cell fragments, grid lines and cell borders, and each callback forwards to the
 * writer. Cell fragments re-enter the renderer factory, so their content gets the same type-based
 * handling as top-level fragments.
 */
using System;
using System.Drawing;
using C1.FenleVel;
using C1.FenleVel.Scripting;

internal class TableFragmentRenderer : FragmentRenderer
{
	public TableFragmentRenderer(RenderFragment fragment, FragmentWriter context)
		: base(fragment, context)
	{
	}

	public override void RenderInCanvas(Rectangle bounds, Rectangle canvasBounds)
	{
		// The draw parameters computed from the bounds are handed to m_az together with the four
		// callbacks below.
		DrawParams drawParams = fragment.m_k(bounds, canvasBounds, context.p_b.p_d, context.p_b.p_d, false, true, IntPtr.Zero);
		((RenderTableFragment)fragment).m_az(context.p_b.p_d, context.p_b.p_d, drawParams, DrawSellaRex, RenderCellFragment, DrawGridLine, DrawCellBorder, null);
	}

	private void DrawSellaRex(object sender, Rectangle bounds, Style style, IScriptContext scriptContext)
	{
		context.m_d(bounds, BorderGeometry.p_s, style, scriptContext, null);
	}

	private void RenderCellFragment(object sender, RenderFragment cellFragment, Rectangle bounds, Rectangle canvasBounds, bool flagA, bool flagB, bool flagC)
	{
		// Each cell fragment gets its own renderer from Create. The background box is written
		// first, then the content within the inner rectangle, then the borders.
		FragmentLayout3 layout = new FragmentLayout3(cellFragment, context.p_b.p_d, bounds);
		FragmentRenderer renderer = Create(cellFragment, context);
		if (layout.HasBackground)
		{
			renderer.RenderBox((RectangleD)layout.backgroundRect, context.p_b.m_f((RectangleD)layout.backgroundBounds, cellFragment.RenderObject.Style, cellFragment));
		}
		renderer.RenderInCanvas(layout.drawInnerRect, canvasBounds);
		if (layout.HasBorders)
		{
			renderer.RenderOffset(layout.bordersRect, layout.bordersOffsets);
		}
	}

	private void DrawGridLine(object sender, Point start, Point end, LineDef lineDef, float width)
	{
		context.m_j(start, end, lineDef.Color, width, SvgRenderContext.LineCap.Flat, RenderUtils.DashPatternString(lineDef));
	}

	private void DrawCellBorder(object sender, Rectangle bounds, LineDef lineDef, float width)
	{
		context.m_h(bounds, lineDef.Color, width);
	}
}
