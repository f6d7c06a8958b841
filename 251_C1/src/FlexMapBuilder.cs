/*
 * Builds a C1FlexMap from the current state of a parent C1Map control. CreateFlexMap copies the
 * viewport bounds, horizontal looping and coordinate system. It fills an unset Cartesian limit
 * from the visible vector geometry and copies the zoom and lat/long limits. It then converts the
 * tile layer, followed by each visible layer in collection order, into the flex map's layers. The
 * actual layer conversion is delegated to the tile, vector and virtual layer converter classes.
 */
using System;
using System.Linq;
using C1.FlexMap;
using System.Drawing;
using C1.Win.Interop;

internal class FlexMapBuilder
{
    readonly C1.Win.Map.C1Map _parent;

    public FlexMapBuilder(C1.Win.Map.C1Map C1Map)
    {
        _parent = C1Map;
    }

    public C1FlexMap CreateFlexMap(RectangleF viewport)
    {
        C1FlexMap flexMap = new C1FlexMap();
        flexMap.ViewportBounds = (Rect)viewport;
        flexMap.HorizontalLoop = _parent.HorizontalLoop;
        flexMap.CoordinateSystem = _parent.CoordinateSystem;

        // When a Cartesian system has no LimitBounds, its EffectiveBounds is set on the parent's
        // coordinate system object to the union of the visible item bounds. It is left untouched
        // when there is no visible geometry.
        if (_parent.CoordinateSystem is CartesianCoordinateSystem)
        {
            if ((_parent.CoordinateSystem as CartesianCoordinateSystem).LimitBounds.IsEmpty)
            {
                Rect layersBounds = GetFullLayersBounds(false);
                if (layersBounds.IsEmpty == false)
                    (_parent.CoordinateSystem as CartesianCoordinateSystem).EffectiveBounds = layersBounds;
            }
        }

        SaveViewport(flexMap);

        // The tile layer is added first, so it comes before every other layer in flexMap.Layers.
        SaveLayerPack(_parent.TileLayer, flexMap);
        foreach (var layer in _parent.Layers)
            if (layer.Visible)
                SaveLayerPack(layer, flexMap);

        return flexMap;
    }

    /// <summary>
    /// Dispatches on the layer's runtime type. Hidden layers and tile layers without a TileSource
    /// are skipped, and layers of any other type are silently ignored.
    /// </summary>
    private void SaveLayerPack(C1.Win.Map.MapLayer layer, C1FlexMap flexMap)
    {
        var tileLayer = layer as C1.Win.Map.TileLayer;
        if (tileLayer != null)
        {
            if (tileLayer.Visible == false || tileLayer.TileSource == null)
                return;
            var layerCore = new TileLayerConverter().ConvertTileLayer(tileLayer, flexMap);
            flexMap.Layers.Add(layerCore);
            return;
        }

        var vecLayer = layer as C1.Win.Map.VectorLayer;
        if (vecLayer != null)
        {
            if (vecLayer.Visible == false)
                return;
            var vectorLayer = new VectorLayerConverter().ConvertLayer(vecLayer, flexMap);
            flexMap.Layers.Add(vectorLayer);
            return;
        }

        var vLayer = layer as C1.Win.Map.VirtualLayer;
        if (vLayer != null)
        {
            if (vLayer.Visible == false)
                return;
            var vectorLayer = new VirtualLayerConverter().ConvertLayer(vLayer, flexMap);
            flexMap.Layers.Add(vectorLayer);
            return;
        }
    }

    /// <summary>
    /// The first flag makes the first rectangle seed the union, so the result stays Rect.Empty when
    /// no visible, non-empty geometry exists. With doTrack true, only Track layers and Track items
    /// count.
    /// </summary>
    Rect GetFullLayersBounds(bool doTrack)
    {
        var bounds = Rect.Empty;
        bool first = true;
        Action<Rect> uniteFunc = rect =>
        {
            if (first)
            {
                first = false;
                bounds = rect;
            }
            else
                bounds = Rect.Union(bounds, rect);
        };

        foreach (var layer in _parent.Layers.OfType<C1.Win.Map.VectorLayer>().Where(l => l.Visible && (!doTrack || l.Track)))
        {
            foreach (var item in layer.Items)
            {
                if (item.Visible == false)
                    continue;

                if (doTrack && !item.Track)
                    continue;

                var geom = item.Geometry;
                if (geom != null && !geom.IsEmpty)
                    uniteFunc(geom.Bounds);
            }
        }

        return bounds;
    }

    private void SaveViewport(C1FlexMap flexMap)
    {
        var viewport = _parent.Viewport;
        flexMap.ZoomSize = viewport.ZoomSize;
        flexMap.Center = viewport.Center;
        flexMap.Zoom = viewport.Zoom;
        flexMap.MinZoom = viewport.MinZoom;
        flexMap.MaxZoom = viewport.MaxZoom;

        var vlimits = viewport.Limits;
        var clim = _parent.CoordinateSystem.LimitBounds;

        // NaN means no limit is set, and that limit is left at the flex map's default. Otherwise
        // the viewport limit is clamped by the coordinate system's limit. For example, MaxLat 80
        // with clim.Bottom 60 gives 60.
        if (!double.IsNaN(vlimits.MaxLat))
            flexMap.MaxLat = clim.IsEmpty ? vlimits.MaxLat : Math.Min(clim.Bottom, vlimits.MaxLat);
        if (!double.IsNaN(vlimits.MinLat))
            flexMap.MinLat = clim.IsEmpty ? vlimits.MinLat : Math.Max(clim.Top, vlimits.MinLat);
        if (!double.IsNaN(vlimits.MaxLong))
            flexMap.MaxLong = clim.IsEmpty ? vlimits.MaxLong : Math.Min(clim.Right, vlimits.MaxLong);
        if (!double.IsNaN(vlimits.MinLong))
            flexMap.MinLong = clim.IsEmpty ? vlimits.MinLong : Math.Max(clim.Left, vlimits.MinLong);
    }
}
