/*
 * Renders the map through a C1FlexMap that the constructor builds from the control, and refreshes
 * virtual layers before each render. VirtualLayerUpdater splits the visible part of the logical
 * 0..1 map space into grid cells, using the slice that matches the current zoom. It asks the
 * layer's ItemsSource for items only in newly visible cells and drops cells that are no longer
 * visible. It then rebuilds the layer's internal items and the FlexMap vector layer from the cells
 * it kept. Update returns true only when the set of cells changed, and the renderer then marks
 * that layer for repaint.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.Map.Rendering;
using C1.FlexMap;
using System.Collections.Generic;

namespace C1.Win.Map.Rendering
{
  internal class ViewportRenderer : MapItemRenderer
  {
    private readonly C1Map _map;
    private readonly C1FlexMap _flexMap;

    /// <summary>
    /// The FlexMap is built against content bounds taken from the client area minus padding and
    /// border; DrawContent replaces ViewportBounds whenever the real bounds differ.
    /// </summary>
    public ViewportRenderer(C1Map map) : base(map.Viewport)
    {
      _map = map;

      var isRightToLeft = map.RightToLeft == RightToLeft.Yes;

      var innerRect = RenderingUtils.InnerRect(_map.ClientRectangle, _map.Padding, isRightToLeft);

      var borderBounds = GetBorderBounds(innerRect, isRightToLeft);

      var contentBounds = GetContentBounds(borderBounds, isRightToLeft);

      _flexMap = new MapConverter(_map).Convert(contentBounds);
    }

    internal C1FlexMap FlexMap { get { return _flexMap; } }

    protected override void DrawContent(RenderingContext context, RectangleF bounds)
    {
      if (_flexMap.ViewportBounds != (Win.Interop.Rect)bounds)
      {
        _flexMap.ViewportBounds = (Win.Interop.Rect)bounds;
        _flexMap.SetFullRepaint();
      }

      UpdateVirtualLayers();

      // UpdateVirtualLayers invalidates geometry cache
      _flexMap.SetFullRepaint();
      _flexMap.Render((IMapDevice)context.Device);
    }

    private void UpdateVirtualLayers()
    {
      foreach (var layer in _flexMap.Layers)
      {
        // Only FlexMap layers whose Tag holds a VirtualLayer are refreshed; all other layers are
        // skipped.
        var virtualLayer = layer.Tag as VirtualLayer;
        if (virtualLayer == null) continue;

        if (virtualLayer.Updater.Update(_flexMap, layer as C1.FlexMap.VectorLayer)) _flexMap.SetFullRepaint(layer);
      }
    }
  }

  internal class VirtualLayerUpdater
  {
    /// <summary>
    /// Equality and hashing use only Slice, Lat and Long, never Items. This lets a newly computed
    /// region with null Items match the stored one in Except and Intersect.
    /// </summary>
    internal class VirtualLayerRegion
    {
      public MapSlice Slice { get; set; }
      public int Lat { get; set; }
      public int Long { get; set; }
      public IList<VectorItem> Items { get; set; }

      public override bool Equals(object obj)
      {
        var r = obj as VirtualLayerRegion;
        return r != null && r.Slice == Slice && r.Lat == Lat && r.Long == Long;
      }

      public override int GetHashCode()
      {
        return Lat.GetHashCode() ^ Long.GetHashCode() ^ Slice.GetHashCode();
      }
    }

    private readonly VirtualLayer _layer;
    private readonly IList<MapSlice> _slices;
    private IList<VirtualLayerRegion> _visibleRegions = new List<VirtualLayerRegion>();

    public VirtualLayerUpdater(VirtualLayer layer)
    {
      _layer = layer;
      // Slices are sorted by descending zoom so that FirstOrDefault in Update picks the most
      // detailed slice at or below the current zoom. Example: slices 10, 5 and 2 at zoom 7 pick 5,
      // whose next zoom is 10; the top slice uses MaxZoom instead. A zoom below every slice
      // returns false.
      _slices = _layer.Slices.OrderByDescending(s => s.Zoom).ToList();
    }

    public bool Update(C1FlexMap flexMap, C1.FlexMap.VectorLayer flexLayer)
    {
      if (_layer.ItemsSource == null) return false;

      var mapSlice = _slices.FirstOrDefault(s => s.Zoom <= flexMap.Zoom);
      if (mapSlice == null) return false;

      var mapSliceIndex = _slices.IndexOf(mapSlice);
      var mapSliceNextZoom = mapSliceIndex > 0 ? _slices[mapSliceIndex - 1].Zoom : flexMap.MaxZoom;

      Win.Interop.Point lowerLeft, upperRight;
      GetMapBounds(flexMap, out lowerLeft, out upperRight);

      var visibleRegions = new List<VirtualLayerRegion>();
      // Logical coordinates times the slice counts give cell indices. Example: LongSlices 4 and X
      // from 0.3 to 0.6 give i = 1 and 2, since i starts at (int)1.2 and runs while i < 2.4.
      for (var i = (int)(lowerLeft.X * mapSlice.LongSlices); i < upperRight.X * mapSlice.LongSlices; i++)
        for (var j = (int)(lowerLeft.Y * mapSlice.LatSlices); j < upperRight.Y * mapSlice.LatSlices; j++)
        {
          visibleRegions.Add(new VirtualLayerRegion { Slice = mapSlice, Long = i, Lat = j });
        }

      var itemsForDelete = _visibleRegions.Except(visibleRegions).ToArray();
      var itemsForRequest = visibleRegions.Except(_visibleRegions).ToArray();

      if (!itemsForDelete.Any() && !itemsForRequest.Any()) return false;

      // Kept regions come from the old list so they keep their loaded Items; new regions are
      // appended with null Items until they are filled below.
      _visibleRegions = _visibleRegions.Intersect(visibleRegions).Concat(itemsForRequest).ToList();

      foreach (var item in itemsForRequest)
      {
        // Each request covers the cell between logical corners (Long/LongSlices,
        // (Lat+1)/LatSlices) and ((Long+1)/LongSlices, Lat/LatSlices), converted to geographic
        // coordinates. A null reply leaves the region's Items null, and the region is not
        // requested again while it stays visible.
        var items = _layer.ItemsSource.Request(mapSlice.Zoom, mapSliceNextZoom, 
          flexMap.LogicToGeographic(new Win.Interop.Point(item.Long * 1.0 / mapSlice.LongSlices, (item.Lat + 1) * 1.0 / mapSlice.LatSlices)),
          flexMap.LogicToGeographic(new Win.Interop.Point((item.Long + 1) * 1.0 / mapSlice.LongSlices, item.Lat * 1.0 / mapSlice.LatSlices)));
        if (items == null) continue;
        var i = _visibleRegions.FirstOrDefault(r2 => item.Equals(r2));
        if (i != null) i.Items = items.ToList();
      }

      // Both item collections are cleared and rebuilt from every kept region. Items that
      // VectorItemConverter turns into null stay in InternalItems but are left out of the FlexMap
      // layer.
      _layer.InternalItems.Clear();
      flexLayer.Items.Clear();
      foreach (var region in _visibleRegions)
      {
        if (region.Items == null) continue;
        foreach (var item in region.Items)
        {
          _layer.InternalItems.Add(item);
          var flexItem = VectorItemConverter.Convert(item, _layer);
          if (flexItem != null)
          {
            flexLayer.Items.Add(flexItem);
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Maps the screen origin and the viewport's far corner into logical coordinates and clamps
    /// each component to [0,1], so the cell loops never go outside the map.
    /// </summary>
    private void GetMapBounds(C1FlexMap flexMap, out Win.Interop.Point lowerLeft, out Win.Interop.Point upperRight)
    {
      lowerLeft = flexMap.ScreenToLogic(new Win.Interop.Point(0, 0));
      upperRight = flexMap.ScreenToLogic(new Win.Interop.Point(flexMap.ViewportBounds.Width, flexMap.ViewportBounds.Height));

      lowerLeft.X = Math.Min(1, Math.Max(0, lowerLeft.X));
      upperRight.X = Math.Min(1, Math.Max(0, upperRight.X));
      lowerLeft.Y = Math.Min(1, Math.Max(0, lowerLeft.Y));
      upperRight.Y = Math.Min(1, Math.Max(0, upperRight.Y));
    }
  }
}
