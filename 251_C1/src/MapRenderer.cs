/*
 * Renders a map's layers in the given order onto a device. It keeps one LayerRenderer per layer in
 * a dictionary that is filled on first render and reused later, so each renderer keeps its own
 * cached state. Before drawing the layers it clips to the map's limit area when one is set; layers
 * failing the r.n zoom check are marked hidden and skipped. Invalidate and Dispose forward to the
 * cached renderers, and Dispose also empties the cache.
 */
using C1.FlexMap;
using C1.Win.Interop;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

internal sealed class MapRenderer : IDisposable
{
    private readonly C1FlexMap map;

    private readonly IDictionary<IMapLayer, LayerRenderer> renderers = new ConcurrentDictionary<IMapLayer, LayerRenderer>();

    public MapRenderer(C1FlexMap map)
    {
        this.map = map;
    }

    public void Render(IMapDevice device, IEnumerable<IMapLayer> layers)
    {
        device.BeforeRenderMap(map);

        if (map.HasLimits)
        {
            // With curved meridians or parallels the limit area is not a screen rectangle, so the
            // points returned by r.f are each projected; otherwise projecting the rectangle itself
            // is enough.
            if (map.CoordinateSystem.IsMeridianCurved() || map.CoordinateSystem.IsParallelCurved())
            {
                var points = r.f(map.CoordinateSystem, map.LimitArea).Select(p => map.GeographicToScreen(p));
                device.SetLimitClip(points);
            }
            else
            {
                device.SetLimitClip(map.GeographicToScreen(map.LimitArea));
            }
        }

        foreach (var layer in layers)
        {
            if (!r.n(layer, map.Zoom))
            {
                device.SetLayerVisible(layer, false);
                continue;
            }

            device.SetLayerVisible(layer, true);

            device.BeforeRenderLayer(layer);

            GetRenderer(layer).Render(device);
            device.AfterRenderLayer(layer);
        }

        device.AfterRenderMap(map);
    }

    public void Invalidate(IMapLayer layer)
    {
        // A null layer, or one that has not been rendered yet, invalidates every cached renderer.
        if (layer != null && renderers.ContainsKey(layer))
        {
            renderers[layer].Invalidate();
        }
        else
        {
            foreach (var kvp in renderers)
            {
                kvp.Value.Invalidate();
            }
        }
    }

    public void Dispose()
    {
        foreach (var kvp in renderers)
        {
            kvp.Value.Dispose();
        }
        renderers.Clear();
    }

    private LayerRenderer GetRenderer(IMapLayer layer)
    {
        LayerRenderer renderer;
        if (!renderers.TryGetValue(layer, out renderer))
        {
            // Only TileLayer and VectorLayer have renderers; any other layer type throws on its
            // first render.
            if (layer is TileLayer)
            {
                renderer = new TileLayerRenderer(layer as TileLayer);
            }
            else if (layer is VectorLayer)
            {
                renderer = new VectorLayerRenderer(layer as VectorLayer);
            }
            else
            {
                throw new NotSupportedException();
            }
            // Stored so that later frames reuse this renderer and whatever view it cached.
            renderers[layer] = renderer;
        }

        return renderer;
    }
}
