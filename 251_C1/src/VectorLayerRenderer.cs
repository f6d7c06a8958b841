/*
 * Draws a vector layer and avoids full redraws while the view only moves. Redraw resets the layer,
 * culls and draws each item, and records a ViewSnapshot of zoom and centre; later renders compare
 * the current view with that snapshot. Pans are shown by shifting the already-drawn layer, and
 * zoom gestures by scaling it when the device allows. A settled zoom change or a pan beyond the
 * active bounds triggers a new Redraw. Placemark labels can be suppressed where they overlap
 * labels already placed in the same Redraw.
 */
using C1.FlexMap;
using C1.Win.Interop;
using System;
using System.Collections.Generic;
using System.Linq;

internal class VectorLayerRenderer : LayerRenderer, IDisposable
{
    private readonly VectorLayer layer;

    private readonly C1FlexMap map;

    /// <summary>
    /// Rectangles of labels placed since the last Redraw, which Auto visibility checks for
    /// overlaps; cleared at each Redraw.
    /// </summary>
    private readonly List<Rect> labelRects = new List<Rect>();

    private ViewSnapshot snapshot;

    private bool needsRedraw = true;

    /// <summary>
    /// Set once any placemark with a label and non-empty label bounds is rendered; cleared when the
    /// device removes labels during a zoom.
    /// </summary>
    private bool hasLabels;


    public VectorLayerRenderer(VectorLayer vectorLayer)
    {
        layer = vectorLayer;
        map = vectorLayer.ParentMap;
    }

    public void Render(IMapDevice device)
    {
        RenderLayer(device);
    }

    public void Dispose()
    {
    }

    public void Invalidate()
    {
        needsRedraw = true;
    }

    private void RenderLayer(IMapDevice device)
    {
        if (snapshot == null || needsRedraw)
        {
            Redraw(device);
            return;
        }

        Point center = map.GeographicToScreen(map.Center);
        Point renderCenter = map.GeographicToScreen(snapshot.Center);
        // Offset of the snapshot centre from the current centre in screen pixels, which is how far
        // the drawn content must shift.
        double dx = renderCenter.X - center.X;
        double dy = renderCenter.Y - center.Y;

        if (device.IsZooming)
        {
            if (hasLabels && device.ShouldRemoveLabelsOnZooming(layer))
            {
                device.RemoveLabels(layer);
                hasLabels = false;
            }

            // The scale is 2^(Zoom - snapshot zoom), so zooming in by one level doubles the drawn
            // layer. If the device cannot scale, the gesture leaves the existing drawing
            // untouched.
            if (device.CanScaleOnZooming(layer))
            {
                double scale = Math.Pow(2, map.Zoom) / Math.Pow(2, snapshot.Zoom);
                device.SetLayerTransformation(layer, scale, scale, dx, dy);
                return;
            }
        }
        else
        {
            // Once the gesture ends, any zoom difference beyond double.Epsilon forces a full
            // Redraw, because the old drawing was made for a different zoom.
            if (Math.Abs(map.Zoom - snapshot.Zoom) > double.Epsilon || IsOutOfBounds(dx, dy))
            {
                Redraw(device);
                return;
            }

            Translate(device, dx, dy);
        }
    }

    private bool IsOutOfBounds(double dx, double dy)
    {
        // モニタサイズを超えるような移動は再描画する。
        Rect renderBounds = map.ViewportBounds;
        // Shifting the viewport by the pan offset gives the area now shown in the snapshot's
        // screen coordinates; if the active bounds no longer contain it, areas the last Redraw did
        // not cover would show.
        renderBounds.Offset(-dx, -dy);
        bool outOfBounds = !map.ActiveBounds.Contains(renderBounds);
        return outOfBounds;
    }

    private void Translate(IMapDevice device, double x, double y)
    {
        // レイヤを平行移動して描画する。
        device.SetLayerTransformation(layer, 1, 1, x, y);
    }

    // レイヤをリセットして再描画
    private void Redraw(IMapDevice device)
    {
        device.ResetLayer(layer);

        double currentZoom = map.Zoom;
        double sizeLimit = layer.MinSize * layer.MinSize;

        // Items are culled against the active bounds in geographic terms, cut down to the limit
        // area when one is set.
        Rect fovGeoRect = map.ScreenToGeographic(map.ActiveBounds);
        if (map.HasLimits)
        {
            fovGeoRect.Intersect(map.LimitArea);
        }

        this.labelRects.Clear();
        needsRedraw = false;

        // The snapshot records the view this drawing was made for; later renders measure pans and
        // zoom changes against it.
        snapshot = new ViewSnapshot(map.Zoom, map.Center);

        foreach (VectorItem item in layer.Items)
        {
            // Reset for every item so that hit testing only finds items drawn in this pass.
            item.IsDrawn = false;

            if (!item.Visible)
            {
                continue;
            }

            // The rectangle cull only applies when neither meridians nor parallels are curved;
            // with a curved projection every visible item goes on to the size check.
            if (!map.CoordinateSystem.IsMeridianCurved() && !map.CoordinateSystem.IsParallelCurved() && !r.b(item.GetBounds(), fovGeoRect))
            {
                continue;
            }

            // The screen bounds are stored on the item here because IsInRange reads them through
            // the parameterless GetScreenBounds.
            item.GetScreenBounds(map);
            if (!item.IsInRange(sizeLimit, currentZoom))
            {
                continue;
            }

            item.IsDrawn = true;
            item.Prepare(device, map);

            device.BeforeRenderVector(item);
            RenderItem(device, item);
            device.AfterRenderVector(item);
        }
    }

    private void RenderPlacemark(IMapDevice device, VectorPlacemark p, int pointIndex)
    {
        device.RenderPlacemarkMarker(p, pointIndex);

        VectorPoint curPoint = p.Points[pointIndex];

        if (p.Label == null || !p.ShowLabel)
        {
            return;
        }

        // Points with empty label bounds get no label, and their LabelVisible flag is left
        // unchanged.
        if (curPoint.LabelBounds.IsEmpty)
        {
            return;
        }

        hasLabels = true;

        // Hidden unless the layer's visibility is Visible, or Auto with no overlap.
        curPoint.LabelVisible = false;

        if (layer.LabelVisibility == LabelVisibility.Visible)
        {
            curPoint.LabelVisible = true;
            device.RenderPlacemarkLabel(p, pointIndex);
        }
        else if (layer.LabelVisibility == LabelVisibility.Auto)
        {
            // Auto is first come, first served: a label intersecting one already placed in this
            // Redraw is hidden, so item and point order decide which labels appear.
            var rlbl = curPoint.LabelBounds;
            var isOverlaped = this.labelRects.Any(r => r.IntersectsWith(rlbl));
            curPoint.LabelVisible = !isOverlaped;
            if (!isOverlaped)
            {
                this.labelRects.Add(rlbl);
                device.RenderPlacemarkLabel(p, pointIndex);
            }
        }
    }

    private void RenderPolyline(IMapDevice device, VectorPolyline p)
    {
        device.RenderPolyline(p);
    }

    private void RenderPolygon(IMapDevice device, VectorPolygon p)
    {
        device.RenderPolygon(p);
    }

    private void RenderItem(IMapDevice device, VectorItem item)
    {
        // Placemarks render each of their points; other item types reach the default case and draw
        // nothing, although Redraw has already marked them drawn.
        switch (item)
        {
            case VectorPolygon poly:
                RenderPolygon(device, poly);
                break;
            case VectorPlacemark plc:
                for (int i = 0; i < plc.Points.Length; i++)
                {
                    RenderPlacemark(device, plc, i);
                }
                break;
            case VectorPolyline pl:
                RenderPolyline(device, pl);
                break;
            default:
                break;
        }
    }
}
