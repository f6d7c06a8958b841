/*
 * Turns the map control's state into a new FlexMap object for one render. Convert copies the
 * viewport bounds, loop flag and coordinate system, and fills in Cartesian limit bounds when none
 * are set. It then applies zoom, center and lat/long limits through ApplyViewport and converts
 * layers: the map's tile layer first, then each visible entry of Layers. ConvertLayer picks a
 * converter by layer type, and GetBounds supplies the content extent used as a fallback limit.
 */
using System;
using System.Drawing;
using System.Text;
using MapType = C1.FlexMap.C1FlexMap;
using MapLayer = C1.Win.Map.MapLayer;
using System.Linq;
using C1.Win.Interop;

namespace C1.Win.Map.Rendering
{
  internal class MapConverter
  {
    private readonly C1Map _c1Map;

    public MapConverter(C1Map map)
    {
      _c1Map = map;
    }

    public C1.FlexMap.C1FlexMap Convert(RectangleF viewportBounds)
    {
      var flexMap = new MapType();

      flexMap.ViewportBounds = (Rect)viewportBounds;
      flexMap.HorizontalLoop = _c1Map.HorizontalLoop;
      flexMap.CoordinateSystem = _c1Map.CoordinateSystem;
      var cartesianCoordinateSystem = _c1Map.CoordinateSystem as C1.FlexMap.CartesianCoordinateSystem;
      if (cartesianCoordinateSystem != null)
      {
        // With no explicit limit on a Cartesian system, the union of visible vector geometry
        // becomes the actual limit. If there is no such geometry, the bounds stay empty and
        // nothing is set.
        if (cartesianCoordinateSystem.LimitBounds.IsEmpty)
        {
          Rect bounds = GetBounds(false);
          if (!bounds.IsEmpty)
            cartesianCoordinateSystem.ActualLimitBounds = bounds;
        }
      }
      ApplyViewport(flexMap);

      // The tile layer is added to flexMap.Layers before any entry of Layers.
      ConvertLayer(_c1Map.TileLayer, flexMap);

      foreach (var layer in _c1Map.Layers)
      {
        if (layer.Visible)
        {
          ConvertLayer(layer, flexMap);
        }
      }
      return flexMap;
    }

    /// <summary>
    /// Dispatches on the runtime type, checked in the order tile, vector, virtual. A hidden layer,
    /// a tile layer without a TileSource, or any other type adds nothing.
    /// </summary>
    private void ConvertLayer(MapLayer layer, C1.FlexMap.C1FlexMap flexMap)
    {

      var tileLayer = layer as TileLayer;
      if (tileLayer != null)
      {
        if (tileLayer.Visible && tileLayer.TileSource != null)
        {
          C1.FlexMap.TileLayer flexTileLayer = new TileLayerConverter().Convert(tileLayer, flexMap);
          flexMap.Layers.Add(flexTileLayer);
        }
      }
      else
      {
        var vectorLayer = layer as VectorLayer;
        if (vectorLayer != null)
        {
          if (vectorLayer.Visible)
          {
            C1.FlexMap.VectorLayer flexVectorLayer = new VectorLayerConverter().Convert(vectorLayer, flexMap);
            flexMap.Layers.Add(flexVectorLayer);
          }
        }
        else
        {
          var virtualLayer = layer as VirtualLayer;
          if (virtualLayer != null)
          {
            if (virtualLayer.Visible)
            {
              var virtualLayerConverter = new VirtualLayerConverter();
              C1.FlexMap.VectorLayer flexVectorLayer = virtualLayerConverter.Convert(virtualLayer, flexMap);
              flexMap.Layers.Add(flexVectorLayer);
            }

          }
        }
      }
    }

    /// <summary>
    /// Unions the bounds of every visible, non-empty geometry on visible vector layers. With
    /// doTrack true, the layer and the item must also have Track set. Returns Rect.Empty when
    /// nothing qualifies.
    /// </summary>
    private Rect GetBounds(bool doTrack)
    {
      Rect bounds = Rect.Empty;
      bool first = true;

      // The first rectangle seeds the result, so Rect.Empty is never passed to Union.
      Action<Rect> processGeometryBounds = (rect) =>
      {
        if (first)
        {
          first = false;
          bounds = rect;
        }
        else
        {
          bounds = Rect.Union(bounds, rect);
        }
      };

      foreach (var layer in _c1Map.Layers.OfType<VectorLayer>().Where(l => l.Visible && (!doTrack || l.Track)))
      {
        foreach (var item in layer.Items)
        {
          if (item.Visible && (!doTrack || item.Track))
          {
            var geometry = item.Geometry;
            if (geometry != null && !geometry.IsEmpty)
            {
              processGeometryBounds(geometry.Bounds);
            }
          }
        }
      }
      return bounds;
    }

    /// <summary>
    /// Copies the zoom state, then narrows each latitude and longitude limit to the coordinate
    /// system's LimitBounds when that is set. A NaN limit is left unapplied.
    /// </summary>
    private void ApplyViewport(C1.FlexMap.C1FlexMap flexMap)
    {
      MapViewport viewport = _c1Map.Viewport;

      flexMap.ZoomSize = (C1.Win.Interop.Size)viewport.ZoomSize;
      flexMap.Center = viewport.Center;
      flexMap.Zoom = viewport.Zoom;
      flexMap.MinZoom = viewport.MinZoom;
      flexMap.MaxZoom = viewport.MaxZoom;

      MapViewportLimits maxBounds = viewport.Limits;
      Rect limitBounds = _c1Map.CoordinateSystem.LimitBounds;
      if (!Double.IsNaN(maxBounds.MaxLat))
      {
        // Example: LimitBounds.Bottom 60 and MaxLat 80 give MaxLat 60, so the tighter value wins.
        // The minimum limits use Max for the same reason.
        flexMap.MaxLat = limitBounds.IsEmpty ? maxBounds.MaxLat : Math.Min(limitBounds.Bottom, maxBounds.MaxLat);
      }

      if (!Double.IsNaN(maxBounds.MinLat))
      {
        flexMap.MinLat = limitBounds.IsEmpty ? maxBounds.MinLat : Math.Max(limitBounds.Top, maxBounds.MinLat);
      }

      if (!Double.IsNaN(maxBounds.MaxLong))
      {
        flexMap.MaxLong = limitBounds.IsEmpty ? maxBounds.MaxLong : Math.Min(limitBounds.Right, maxBounds.MaxLong);
      }

      if (!Double.IsNaN(maxBounds.MinLong))
      {
        flexMap.MinLong = limitBounds.IsEmpty ? maxBounds.MinLong : Math.Max(limitBounds.Left, maxBounds.MinLong);
      }

    }
  }
}
