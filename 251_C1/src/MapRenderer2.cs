/*
 * Lays out and renders a C1Map. The map itself is rendered first through FlexMapRenderer inside
 * the padded bounds. The visible sub-items (distance scale, pan tool, zoom tool and legends)
 * follow in ZOrder. After each part renders, the visible area and anchor from its relative
 * location are copied back onto the model and the part is registered in the context. Render clears
 * the context first, so each call rebuilds it from scratch.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using C1.Win.Map;

internal class MapRenderer2
{
	private readonly C1Map _c1Map;
	private readonly FlexMapRenderer _mapRender;

	public MapRenderer2(C1Map c1Map)
	{
		_c1Map = c1Map;
		// One FlexMapRenderer per instance, built from the same C1Map.
		_mapRender = new FlexMapRenderer(_c1Map);
	}

	public C1.FlexMap.C1FlexMap FlexMap
	{
		get { return _mapRender.FlexMap; }
	}

	public void Render(MapRenderContext context, RectangleF layoutBounds)
	{
		context.Clear();

		// Removes the map's padding, mirrored for right-to-left, before anything is placed.
		var bounds = StyleHelper.RectangleFAdjust(layoutBounds, _c1Map.Padding, context.RightToLeft);

		// Update viewport.
		var mr = StyleHelper.ScreenToRelativeLocation(_c1Map.Viewport, bounds, context.RightToLeft);
		// AutoSizing is set before rendering, and VisibleArea and Anchor are then copied from mr
		// once rendering has run.
		_c1Map.Viewport.MapBounds.AutoSizing = true;
		_mapRender.Render(context, mr);
		_c1Map.Viewport.MapBounds.VisibleArea = mr.VisibleArea;
		_c1Map.Viewport.MapBounds.Anchor = mr.Anchor;
		context.Add(_c1Map.Viewport, _c1Map.Viewport.MapBounds);

		// Sub-items get the padded bounds, so they are placed inside the same area as the map.
		RenderSubitems(context, bounds);
	}

	private void RenderSubitems(MapRenderContext context, RectangleF bounds)
	{
		foreach (var item in GetSubItems())
		{
			if (!item.Visible)
				continue;

			var s = GetSubitemRenderer(_c1Map, item, _mapRender.FlexMap);
			var r = (RectangleF)item.Bounds;
			// Empty Bounds means the item is placed automatically by alignment at its preferred
			// size. Otherwise Bounds is relative to the padded area and is mirrored for
			// right-to-left: with a width of 300 and a rectangle spanning X 10 to 60, X becomes
			// 240 before the offset.
			if (r.IsEmpty)
			{
				var size = s.GetPreferredSize(context, bounds.Size);
				r = GetSubitemStartBounds(item, bounds, size, context.RightToLeft);
			}
			else
			{
				if (context.RightToLeft)
					r.X = bounds.Width - r.Right;
				r.Offset(bounds.Location);
			}
			item.Renderer.AutoSizing = true;
			var mr = StyleHelper.ScreenToRelativeLocation(item, r, context.RightToLeft);
			s.Render(context, mr);
			// The item is only written back and registered if AutoSizing is still true after its
			// renderer has run.
			if (item.Renderer.AutoSizing)
			{
				item.Renderer.VisibleArea = mr.VisibleArea;
				item.Renderer.Anchor = mr.Anchor;
				context.Add(item, item.Renderer);
			}
		}
	}

	/// <summary>
	/// r means right-to-left and swaps the left and right alignments. For layout (0,0,400,300) and
	/// size 100 by 50, BottomRight gives top 250 and left 300, or left 0 when r is true. Top
	/// alignments keep the layout's top.
	/// </summary>
	private RectangleF GetSubitemStartBounds(MapSubItem mapSubItem, RectangleF layoutBounds, SizeF size, bool r)
	{
		float left = layoutBounds.Left;
		float top = layoutBounds.Top;

		switch (mapSubItem.Alignment)
		{
			case ContentAlignment.BottomLeft:
			case ContentAlignment.BottomCenter:
			case ContentAlignment.BottomRight:
				top = layoutBounds.Top + (layoutBounds.Height - size.Height);
				break;
			case ContentAlignment.MiddleLeft:
			case ContentAlignment.MiddleCenter:
			case ContentAlignment.MiddleRight:
				top = layoutBounds.Top + (layoutBounds.Height - size.Height) / 2;
				break;
		}
		switch (mapSubItem.Alignment)
		{
			case ContentAlignment.TopCenter:
			case ContentAlignment.MiddleCenter:
			case ContentAlignment.BottomCenter:
				left = layoutBounds.Left + (layoutBounds.Width - size.Width) / 2;
				break;

			case ContentAlignment.TopRight:
			case ContentAlignment.MiddleRight:
			case ContentAlignment.BottomRight:
				left = r ? layoutBounds.Left : layoutBounds.Left + (layoutBounds.Width - size.Width);
				break;
			case ContentAlignment.TopLeft:
			case ContentAlignment.MiddleLeft:
			case ContentAlignment.BottomLeft:
				left = r ? layoutBounds.Left + (layoutBounds.Width - size.Width) : layoutBounds.Left;
				break;
		}

		return new RectangleF(new PointF(left, top), size);
	}

	/// <summary>
	/// The three fixed tools come first, then legends, sorted by ascending ZOrder. OrderBy is
	/// stable, so items with the same ZOrder keep this order and lower values render first.
	/// </summary>
	private IEnumerable<MapSubItem> GetSubItems()
	{
		return new MapSubItem[] { _c1Map.DistanceScale, _c1Map.PanTool, _c1Map.ZoomTool }
			.Concat(_c1Map.Legends)
			.OrderBy(item => item.ZOrder);
	}

	/// <summary>
	/// Picks the renderer by the runtime type of the sub-item and returns null for any other type.
	/// </summary>
	private static VisualItemRenderer GetSubitemRenderer(C1Map c1Map, MapSubItem mapSubItem, C1.FlexMap.C1FlexMap fm)
	{
		if (mapSubItem is C1.Win.Map.MapDistanceScale)
			return new DistanceScaleRenderer(mapSubItem as C1.Win.Map.MapDistanceScale, fm);
		if (mapSubItem is C1.Win.Map.MapLegend)
			return new LegendRenderer2(mapSubItem as C1.Win.Map.MapLegend);
		if (mapSubItem is C1.Win.Map.MapPanTool)
			return new PanToolRenderer(c1Map, mapSubItem as C1.Win.Map.MapPanTool);
		if (mapSubItem is C1.Win.Map.MapZoomTool)
			return new ZoomToolRenderer(c1Map, mapSubItem as C1.Win.Map.MapZoomTool);
		return null;
	}
}
