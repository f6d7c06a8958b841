/*
 * Draws the map by wrapping the whole pass, and each visible layer, in device callbacks, after
 * first clipping to the limit bounds when they are set. One renderer per layer is created on first
 * use and kept in a dictionary so it can reuse work between frames. SetFullRepaint and Dispose act
 * only on those cached renderers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
    internal sealed class MapRenderer : IDisposable
    {
        private readonly C1FlexMap _map;
        private readonly IDictionary<IMapLayer, IMapLayerRenderer> _renders = new ConcurrentDictionary<IMapLayer, IMapLayerRenderer>();

        public MapRenderer(C1FlexMap map)
        {
            _map = map;
        }

        public void Render(IMapDevice device, IEnumerable<IMapLayer> layers)
        {
            device.BeforeRenderMap(_map);
            if (_map.HasLimitBounds) {
                // On projections where meridians or parallels curve, the geographic limit box is
                // not a screen rectangle, so its outline is projected point by point into a
                // polygon clip.
                if (_map.CoordinateSystem.IsMeridianCurved() || _map.CoordinateSystem.IsParallelCurved()) {
                    IEnumerable<Point> boundPoints = MapUtils.GetViewportBoundingPoints(_map.CoordinateSystem, _map.LimitBounds);
                    IEnumerable<Point> limitPoints = boundPoints.Select(p => _map.GeographicToScreen(p));
                    device.SetLimitClip(limitPoints);

                }else{
                    device.SetLimitClip(_map.GeographicToScreen(_map.LimitBounds));
                }

            }


            foreach (var layer in layers) {
                // Hidden layers are only flagged on the device; no renderer is created or called
                // for them at this zoom.
                if (!MapUtils.IsLayerVisible(layer, _map.Zoom)) {
                    device.SetLayerVisible(layer, false);
                    continue;
                }

                device.SetLayerVisible(layer, true);
                device.BeforeRenderLayer(layer);
                IMapLayerRenderer renderer = GetLayerRenderer(layer);
                renderer.Render(device);
                device.AfterRenderLayer(layer);
            }
            device.AfterRenderMap(_map);
        }

        public void SetFullRepaint(IMapLayer layer) {
            // A null layer, or one that has not been rendered yet, falls through to marking every
            // cached renderer.
            if (layer != null && _renders.ContainsKey(layer)) {
                _renders[layer].SetFullRepaint();
            }else{
                foreach (KeyValuePair<IMapLayer, IMapLayerRenderer> pair in _renders) {
                    pair.Value.SetFullRepaint();
                }
            }
        }

        public void Dispose()
        {
            foreach (KeyValuePair<IMapLayer, IMapLayerRenderer> pair in _renders)
            {
                pair.Value.Dispose();
            }
            _renders.Clear();
        }

        private IMapLayerRenderer GetLayerRenderer(IMapLayer layer)
        {
            IMapLayerRenderer renderer;

            if (!_renders.TryGetValue(layer, out renderer))
            {
                // Only tile and vector layers are supported; any other layer type makes Render
                // throw NotSupportedException.
                if (layer is TileLayer)
                    renderer = new TileLayerRenderer(layer as TileLayer);
                else if (layer is VectorLayer)
                    renderer = new VectorLayerRenderer(layer as VectorLayer);
                else
                    throw new NotSupportedException();

                _renders[layer] = renderer;
            }
            return renderer;
        }

    }
}
