/*
 * Draws the map control into a rendering context and records what was drawn for later hit testing.
 * Render clears the context's trackers, insets the bounds by the padding, draws the viewport
 * through a ViewportRenderer and registers the viewport tracker first. It then draws the overlay
 * items (distance scale, pan tool, zoom tool and legends) in ascending ZOrder, placing each at its
 * own bounds or by its alignment. Each enabled overlay tracker is registered after the viewport's,
 * so overlays are tested before the viewport.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace C1.Win.Map.Rendering
{
  /// <summary>
  /// Rectangles built by RenderingUtils.BuildDrawingParams and passed to item renderers. The border
  /// and content rectangles are also stored on trackers for hit testing.
  /// </summary>
  internal class DrawingParams
  {
    public RectangleF Bounds { get; set; }
    public RectangleF BorderBounds { get; set; }
    public RectangleF ContentBounds { get; set; }
  }
  internal class MapRenderer
  {
    private readonly C1Map _map;
    private readonly ViewportRenderer _viewportRenderer;

    public MapRenderer(C1Map map)
    {
      _map = map;
      _viewportRenderer = new ViewportRenderer(_map);
    }

    /// <summary>
    /// The FlexMap held by the viewport renderer, which is also handed to the distance scale
    /// renderer.
    /// </summary>
    public C1.FlexMap.C1FlexMap FlexMap
    {
      get { return _viewportRenderer.FlexMap; }
    }

    public void Render(RenderingContext context, RectangleF bounds)
    {
      context.ClearItemTrackers();
      RectangleF contentBounds = RenderingUtils.InnerRect(bounds, _map.Padding, context.RightToLeft);

      DrawingParams drawingParams = RenderingUtils.BuildDrawingParams(_map.Viewport, contentBounds, context.RightToLeft);
      _map.Viewport.Tracker.Enabled = true;
      _viewportRenderer.Draw(context, drawingParams);
      _map.Viewport.Tracker.BorderBounds = drawingParams.BorderBounds;
      _map.Viewport.Tracker.ContentBounds = drawingParams.ContentBounds;
      context.AddItemTracker(_map.Viewport, _map.Viewport.Tracker);

      DrawSubItems(context, contentBounds);
    }

    private void DrawSubItems(RenderingContext context, RectangleF bounds)
    {
      IEnumerable<MapSubItem> subItems = GetSubItems();
      foreach (var subItem in subItems)
      {
        if (!subItem.Visible) continue;
        MapItemRenderer itemRenderer = CreateSubItemRenderer(_map, subItem, _viewportRenderer.FlexMap);
        // Non-empty Bounds are taken as relative to the content area. Empty Bounds mean the item
        // is measured and then placed by its Alignment.
        RectangleF itemRect = (RectangleF)subItem.Bounds;
        if (itemRect.IsEmpty)
        {
          SizeF itemSize = itemRenderer.Measure(context, bounds.Size);
          itemRect = GetItemBounds(subItem, bounds, itemSize, context.RightToLeft);
        }
        else
        {
          if (context.RightToLeft)
          {
            // Mirrors the item horizontally. With a width of 400, X 10 and item width 50 (Right
            // 60), X becomes 340 before the offset.
            itemRect.X = bounds.Width - itemRect.Right;
          }
          itemRect.Offset(bounds.Location);
        }

        // Enabled is reset on every pass. If a renderer clears it during Draw, the item gets no
        // tracker this time.
        subItem.Tracker.Enabled = true;
        DrawingParams drawingParams = RenderingUtils.BuildDrawingParams(subItem, itemRect, context.RightToLeft);
        itemRenderer.Draw(context, drawingParams);
        if (subItem.Tracker.Enabled)
        {
          subItem.Tracker.BorderBounds = drawingParams.BorderBounds;
          subItem.Tracker.ContentBounds = drawingParams.ContentBounds;
          context.AddItemTracker(subItem, subItem.Tracker);
        }
      }
    }

    /// <summary>
    /// Places an item of itemSize inside bounds by its Alignment. Top rows keep y at the top, and
    /// right-to-left swaps left and right. Example: bounds (10,20,400,300) and size 100x50 with
    /// BottomRight give (310,270); with right-to-left they give (10,270).
    /// </summary>
    private RectangleF GetItemBounds(MapSubItem subItem, RectangleF bounds, SizeF itemSize, bool rightToLeft)
    {
      float x = bounds.Left;
      float y = bounds.Top;

      switch (subItem.Alignment)
      {
        case System.Drawing.ContentAlignment.BottomLeft:
        case System.Drawing.ContentAlignment.BottomCenter:
        case System.Drawing.ContentAlignment.BottomRight:
          y = bounds.Top + (bounds.Height - itemSize.Height);
          break;
        case System.Drawing.ContentAlignment.MiddleLeft:
        case System.Drawing.ContentAlignment.MiddleCenter:
        case System.Drawing.ContentAlignment.MiddleRight:
          y = bounds.Top + (bounds.Height - itemSize.Height) / 2;
          break;
      }

      switch (subItem.Alignment)
      {
        case System.Drawing.ContentAlignment.TopCenter:
        case System.Drawing.ContentAlignment.MiddleCenter:
        case System.Drawing.ContentAlignment.BottomCenter:
          x = bounds.Left + (bounds.Width - itemSize.Width) / 2;
          break;
        case System.Drawing.ContentAlignment.TopRight:
        case System.Drawing.ContentAlignment.MiddleRight:
        case System.Drawing.ContentAlignment.BottomRight:
          x = rightToLeft ? bounds.Left : (bounds.Left + (bounds.Width - itemSize.Width));
          break;
        case System.Drawing.ContentAlignment.TopLeft:
        case System.Drawing.ContentAlignment.MiddleLeft:
        case System.Drawing.ContentAlignment.BottomLeft:
          x = rightToLeft ? (bounds.Left + (bounds.Width - itemSize.Width)) : bounds.Left;
          break;
      }

      return new RectangleF(new PointF(x, y), itemSize);
    }

    /// <summary>
    /// The three fixed items come before the legends. OrderBy is stable, so items with equal ZOrder
    /// keep that order, and the item drawn last is hit-tested first.
    /// </summary>
    private IEnumerable<MapSubItem> GetSubItems()
    {
      return new MapSubItem[] { _map.DistanceScale, _map.PanTool, _map.ZoomTool }
        .Concat(_map.Legends)
        .OrderBy(item => item.ZOrder);
    }


    /// <summary>
    /// Picks a renderer by runtime type; a type not listed yields null.
    /// </summary>
    private static MapItemRenderer CreateSubItemRenderer(C1Map map, MapSubItem subItem, C1.FlexMap.C1FlexMap flexMap)
    {
      if (subItem is MapDistanceScale) return new DistanceScaleRenderer(subItem as MapDistanceScale, flexMap);
      if (subItem is MapLegend) return new MapLegendRenderer(subItem as MapLegend);
      if (subItem is MapPanTool) return new PanToolRenderer(map, subItem as MapPanTool);
      if (subItem is MapZoomTool) return new ZoomToolRenderer(map, subItem as MapZoomTool);
      return null;
    }

  }
}
