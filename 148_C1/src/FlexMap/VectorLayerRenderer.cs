/*
 * Renders a vector layer and avoids full redraws where it can. The first render, or one after
 * SetFullRepaint, redraws every visible item and snapshots zoom and center in a MapState. Later
 * renders compare against that snapshot and either scale or shift the existing drawing on the
 * device or redraw in full. Placemark labels can be auto-hidden so that drawn labels never
 * overlap.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;
using System;

namespace C1.FlexMap
{
    internal class VectorLayerRenderer : IMapLayerRenderer
    {
        private readonly C1FlexMap _map;
        private readonly VectorLayer _layer;

        private MapState _cache = null;
        private bool _hasLabels = false;
        /// <summary>
        /// Screen rectangles of labels drawn so far in the current full update, used by the
        /// AutoHide overlap check.
        /// </summary>
        private readonly List<C1.Win.Interop.Rect> _labels = new List<C1.Win.Interop.Rect>();

        private bool _fullRepaint = true;

        public VectorLayerRenderer(VectorLayer layer)
        {
            _layer = layer;
            _map = layer.ParentMap;
        }

        public void Render(IMapDevice device)
        {
            UpdateShape(device);
        }

        public void Dispose()
        {
        }

        public void SetFullRepaint() {
            _fullRepaint = true;
        }

        private void UpdateShape(IMapDevice device)
        {
            if (_cache == null || _fullRepaint) {
                FullUpdateShape(device);
                return;
            }

            Point cacheCenter = _map.GeographicToScreen(_map.Center);
            Point currentCenter = _map.GeographicToScreen(_cache.Center);
            // Screen offset from the current center to where the cached center now lies, i.e. how
            // far the drawn content must move.
            double dx = currentCenter.X - cacheCenter.X;
            double dy = currentCenter.Y - cacheCenter.Y;

            if (device.IsZooming) {
                // Labels are removed at most once per zoom gesture, since _hasLabels stays false
                // until a full update draws labels again.
                if (_hasLabels && device.ShouldRemoveLabelsOnZooming(_layer)) {
                    device.RemoveLabels(_layer);
                    _hasLabels = false;
                }
                if (device.CanScaleOnZooming(_layer)) {
                    // The scale between two zoom levels is 2 to their difference; e.g. a cached
                    // zoom of 3 and a zoom of 4 give 2.
                    double zoomScale = Math.Pow(2, _map.Zoom) / Math.Pow(2, _cache.Zoom);
                    device.SetLayerTransformation(_layer, zoomScale, zoomScale, dx, dy);
                }
            }else{
                // When not zooming, any zoom change forces a redraw; a pure pan only shifts the
                // layer unless the shifted viewport leaves the area drawn last time.
                if (Math.Abs(_map.Zoom - _cache.Zoom) > double.Epsilon || OffsetOutClipping(dx, dy)) {
                    FullUpdateShape(device);
                }else{
                    TranslateLayer(device, dx, dy);
                }
            }
        }

        private bool OffsetOutClipping(double dx, double dy) {
            Rect rect = _map.ViewportBounds;
            rect.Offset(-dx, -dy);
            // The last full update clipped to ActualClipBounds, so a viewport that leaves it would
            // show parts that were never drawn.
            return !_map.ActualClipBounds.Contains(rect);
        }

        private void TranslateLayer(IMapDevice device, double dx, double dy)
        {
            device.SetLayerTransformation(_layer, 1, 1, dx, dy);
        }

        private void FullUpdateShape(IMapDevice device)
        {
            device.ResetLayer(_layer);
            double zoom = _map.Zoom;
            double minSize = _layer.MinSize * _layer.MinSize;
            Rect clipBounds = _map.ScreenToGeographic(_map.ActualClipBounds);
            if (_map.HasLimitBounds) {
                clipBounds.Intersect(_map.LimitBounds);
            }

            _labels.Clear();
            _fullRepaint = false;
            _cache = new MapState(_map.Zoom, _map.Center);

            foreach (VectorItem item in _layer.Items) {
                // Cleared first, so items skipped by any check below end up marked as not visible.
                item.ActualVisible = false;

                if (!item.Visible)
                    continue;

                // The geographic rectangle test is used only when neither meridians nor parallels
                // curve; on curved projections every visible item goes on to the size and zoom
                // check.
                if ((!_map.CoordinateSystem.IsMeridianCurved() && !_map.CoordinateSystem.IsParallelCurved()) && !MapUtils.IsIntersect(item.GetBounds(), clipBounds)) {
                    continue;
                }

                item.GetScreenBounds(_map);

                if (!item.IsVisible(minSize, zoom)) {
                    continue;
                }

                item.ActualVisible = true;

                item.UpdateShape(device, _map);

                device.BeforeRenderVector(item);
                RenderItem(device, item);
                device.AfterRenderVector(item);
            }
        }

        private void RenderItem(IMapDevice device, VectorItem item)
        {
            var polygon = item as VectorPolygon;
            // Types are checked in the order polygon, placemark, polyline, and any other item type
            // draws nothing.
            if (polygon != null) {
                RenderPolygon(device, polygon);
                return;
            }
            var placemark = item as VectorPlacemark;
            if (placemark != null) {
                for (int i = 0; i < placemark.Points.Length; i++)
                {
                    RenderPlacemark(device, placemark, i);
                }
                return;
            }
            var polyline = item as VectorPolyline;
            if (polyline != null) {
                RenderPolyline(device, polyline);
                return;
            }
        }

        private void RenderPlacemark(IMapDevice device, VectorPlacemark placemark, int pointIndex)
        {
            device.RenderPlacemarkMarker(placemark, pointIndex);

            VectorPoint p = placemark.Points[pointIndex];
            if (placemark.Label != null && placemark.ShowLabel && !p.LabelBounds.IsEmpty)
            {
                _hasLabels = true;
                p.LabelVisible = false;
                // Any LabelVisibility other than Visible or AutoHide leaves the label hidden.
                if (_layer.LabelVisibility == LabelVisibility.Visible)
                {
                    p.LabelVisible = true;
                    device.RenderPlacemarkLabel(placemark, pointIndex);
                }
                else if (_layer.LabelVisibility == LabelVisibility.AutoHide)
                {
                    Rect rlbl = p.LabelBounds;
                    // Labels are placed first come, first served: a label is dropped if it
                    // overlaps one already drawn in this full update, so item order decides which
                    // labels win.
                    bool hasIntersection = _labels.Any(r => r.IntersectsWith(rlbl));
                    p.LabelVisible = !hasIntersection;
                    if (!hasIntersection)
                    {
                        _labels.Add(rlbl);
                        device.RenderPlacemarkLabel(placemark, pointIndex);
                    }
                }
            }
        }
        private void RenderPolyline(IMapDevice device, VectorPolyline polyline)
        {
            device.RenderPolyline(polyline);
        }

        private void RenderPolygon(IMapDevice device, VectorPolygon polygon)
        {
            device.RenderPolygon(polygon);
        }
    }
}
