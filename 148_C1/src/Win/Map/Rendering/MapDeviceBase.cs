/*
 * Acts as the base GDI+ drawing device for the map engine. It renders vector polygons, polylines,
 * placemark markers and labels, and legend entries onto the Graphics assigned through the Graphics
 * property, and measures text and markers for layout. Subclasses supply tile drawing; the layer,
 * zoom and hit-test hooks here are empty or return fixed defaults for subclasses to override.
 * BeforeRenderMap saves the graphics state and AfterRenderMap restores it, so clips set through
 * SetLimitClip during a paired map pass are undone. Each style lookup falls back to DefaultStyle
 * when an item's style is not a Style.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using C1.FlexMap;
using C1.Win.Interop;
using Padding = System.Windows.Forms.Padding;
using Point = C1.Win.Interop.Point;
using PointF = System.Drawing.PointF;
using RectangleF = System.Drawing.RectangleF;
using Size = C1.Win.Interop.Size;
using SizeF = System.Drawing.SizeF;
using StringAlignment = System.Drawing.StringAlignment;
using StringFormat = System.Drawing.StringFormat;
using Rect = C1.Win.Interop.Rect;
using Color = System.Drawing.Color;

namespace C1.Win.Map.Rendering
{
    using VectorItem = C1.FlexMap.VectorItem;
    using VectorLayer = C1.FlexMap.VectorLayer;
    using VectorPlacemark = C1.FlexMap.VectorPlacemark;
    using VectorPolygon = C1.FlexMap.VectorPolygon;
    using VectorPolyline = C1.FlexMap.VectorPolyline;
    using MapLegend = C1.FlexMap.MapLegend;
    using MapLegendItem = C1.FlexMap.MapLegendItem;

    internal abstract class MapDeviceBase : IMapDevice
    {
        #region Fields

        /// <summary>
        /// Target for every draw, clip and measure call; it must be set through the Graphics
        /// property before any of them run.
        /// </summary>
        private Graphics _g;

        /// <summary>
        /// State saved by BeforeRenderMap and restored by AfterRenderMap; a second BeforeRenderMap
        /// before the restore overwrites it.
        /// </summary>
        private GraphicsState _gState;

        /// <summary>
        /// Fallback for items whose style is missing or not a Style; one instance is shared by
        /// every item drawn through this device.
        /// </summary>
        protected readonly Style DefaultStyle = new Style();

        #endregion

        #region IMapDevice members

        public abstract void RenderTiles(IList<TileItem> tiles);

        public bool ShowEmptyTile { get; set; }

        public bool MergeTiles { get; set; }

        public Graphics Graphics
        {
            get { return _g; }
            set { _g = value; }
        }

        public bool RightToLeft { get; set; }

        public virtual void ClearTileCache()
        {
        }

        #endregion

        #region IVectorLayerDevice members

        /// <summary>
        /// The base device reports no zooming or centering in progress and no label scaling or
        /// removal; subclasses override these.
        /// </summary>
        public virtual bool IsZooming { get { return false; } }

        public virtual bool IsCentering { get { return false; } }

        public virtual bool CanScaleOnZooming(VectorLayer layer)
        {
            return false;
        }

        public virtual bool ShouldRemoveLabelsOnZooming(VectorLayer layer)
        {
            return false;
        }

        public virtual void RemoveLabels(VectorLayer layer)
        {
        }

        public virtual void SetLimitClip(Rect clip)
        {
            // Clips only ever narrow here: each call intersects with the current clip, which
            // widens again only when the state saved in BeforeRenderMap is restored.
            _g.IntersectClip(clip.ToRectangleF());
        }

        /// <summary>
        /// Sets placemark limit by intersecting with polygon created from point collection.
        /// </summary>
        public void SetLimitClip(IEnumerable<Point> points)
        {
            // Reuses the sequence when it is already an array, so it is enumerated only once even
            // though the fallback below walks it again.
            var ptsArray = (points as Point[]) ?? points.ToArray();
            try
            {
                using (var gp = new GraphicsPath())
                {
                    gp.AddPolygon(ptsArray
                        .Select(p => p.ToPointF())
                        .ToArray());
                    using (var region = new Region(gp))
                    {
                        _g.IntersectClip(region);
                    }
                }
            }
            catch (Exception)
            {
                // If building the polygon region throws, the clip falls back to the bounding box
                // of the points; for (0,0), (10,5) and (4,20) that is 0,0,10,20. With no points
                // the clip is left unchanged.
                RectangleF? rect = null;
                foreach (Point point in ptsArray)
                {
                    var r = new RectangleF(point.ToPointF(), new SizeF(0, 0));
                    rect = rect.HasValue ? RectangleF.Union(rect.Value, r) : r;
                }
                if (rect.HasValue)
                    _g.IntersectClip(rect.Value);
            }
        }

        public virtual void ResetMap(C1FlexMap map)
        {
        }

        public virtual void ResetLayer(IMapLayer layer)
        {
        }

        public virtual void SetLayerTransformation(IMapLayer layer, double scaleX, double scaleY, double offsetX, double offsetY)
        {
        }

        public virtual void SetLayerVisible(IMapLayer layer, bool visible)
        {
        }

        public virtual void BeforeRenderMap(C1FlexMap map)
        {
            _gState = _g.Save();
        }

        public virtual void AfterRenderMap(C1FlexMap map)
        {
            _g.Restore(_gState);
        }

        public virtual void BeforeRenderLayer(IMapLayer layer)
        {
        }

        public virtual void AfterRenderLayer(IMapLayer layer)
        {
        }

        public virtual void BeforeRenderVector(VectorItem item)
        {
        }

        public virtual void AfterRenderVector(VectorItem item)
        {
        }

        public virtual void BeforeRenderLegend(MapLegend legend)
        {
        }

        public virtual void AfterRenderLegend(MapLegend legend)
        {
        }

        public virtual void RenderPolygon(VectorPolygon flexPolygon)
        {
            // Each entry of PolygonPoints is one shape whose rings are added to a single path, so
            // inner rings cut holes under the path's default alternate fill mode.
            var style = (flexPolygon.Style as Style) ?? DefaultStyle;
            var backgroundTransparent = style.IsBackgroundTransparent();

            // vector polygon may contain holes
            foreach (var polypoints in flexPolygon.PolygonPoints)
            {
                using (var path = new GraphicsPath())
                {
                    foreach (var polyPoints in polypoints)
                    {
                        path.AddPolygon(polyPoints
                            .Select(p => p.ToPointF())
                            .ToArray());
                    }

                    if (!backgroundTransparent)
                    {
                        // The brush is sized to the path bounds so a gradient spans the shape; the
                        // fill is skipped when the background is transparent.
                        using (var brush = style.CreateBrush(path.GetBounds(), flexPolygon.Opacity))
                        {
                            _g.FillPath(brush, path);
                        }
                    }
                    // The outline is drawn even when the background is transparent.
                    using (var pen = style.CreatePen(flexPolygon.Opacity))
                    {
                        _g.DrawPath(pen, path);
                    }
                }
            }
        }

        public virtual void RenderPolyline(VectorPolyline flexPolyline)
        {
            var style = (flexPolyline.Style as Style) ?? DefaultStyle;
            // One pen serves every part, and each part is drawn as its own open line, so separate
            // parts are never joined.
            using (var pen = style.CreatePen(flexPolyline.Opacity))
            {
                foreach (var linePoints in flexPolyline.LinePoints)
                {
                    _g.DrawLines(
                        pen,
                        linePoints
                            .Select(p => p.ToPointF())
                            .ToArray()
                    );
                }
            }
        }

        public virtual void RenderPlacemarkMarker(VectorPlacemark flexPlacemark, int pointIndex)
        {
            // Markers with no shape draw nothing.
            if (flexPlacemark.Marker.MarkerShape == MarkerShape.None)
                return;

            // pointIndex selects one of the placemark's points, and that point's ShapeBounds give
            // the marker's drawing rectangle.
            var flexPoint = flexPlacemark.Points[pointIndex];
            var style = (flexPlacemark.Style as Style) ?? DefaultStyle;
            MarkerUtils.DrawMarker(_g, flexPlacemark.Marker, style, flexPoint.ShapeBounds.ToRectangleF(), flexPlacemark.Opacity);
        }

        public virtual void RenderPlacemarkLabel(VectorPlacemark placemark, int pointIndex)
        {
            var flexPoint = placemark.Points[pointIndex];
            // Nothing is drawn when the point's label is hidden or the label is not a non-empty
            // string.
            if (!flexPoint.LabelVisible)
                return;
            var text = placemark.Label as string;
            if (string.IsNullOrEmpty(text))
                return;

            var drawingRect = flexPoint.LabelBounds.ToRectangleF();
            var style = (placemark.LabelStyle as Style) ?? DefaultStyle;
            if (!style.IsBackgroundTransparent())
            {
                // The background is filled through the border path so it follows the border's
                // outline and text direction.
                using (var path = BorderUtils.CreateBorderPath(style, drawingRect, RightToLeft))
                using (var brush = style.CreateBrush(drawingRect, placemark.Opacity))
                {
                    _g.FillPath(brush, path);
                }
            }
            if (style.HasBorder())
                BorderUtils.DrawBorder(_g, style, drawingRect, RightToLeft);

            var foreColor = style.ForeColor;
            // A transparent text color is replaced by black, and then the placemark opacity is
            // applied to the text color.
            if (C1Colors.IsTransparent(foreColor))
                foreColor = Color.Black;
            using (var brush = new SolidBrush(RenderingUtils.ApplyTransparency(foreColor, placemark.Opacity)))
            using (var sf = style.GetStringFormat(RightToLeft))
            {
                _g.DrawString(text, style.Font, brush, drawingRect, sf);
            }
        }

        public virtual void RenderLegendMarker(MapLegendItem legendItem, Rect bounds)
        {
            var drawingRect = bounds.ToRectangleF();
            var style = (legendItem.Style as Style) ?? DefaultStyle;
            // Rectangle entries are filled and outlined, Line entries get one horizontal line
            // through the vertical middle, and Marker entries use the shared marker drawing; other
            // kinds draw nothing. Opacity is fixed at 1.
            switch (legendItem.Kind)
            {
                case MapLegendItemKind.Rectangle:
                    using (var brush = style.CreateBrush(drawingRect, 1))
                    {
                        _g.FillRectangle(brush, drawingRect);
                    }
                    using (var pen = style.CreatePen(1))
                    {
                        _g.DrawRectangle(pen, drawingRect.X, drawingRect.Y, drawingRect.Width, drawingRect.Height);
                    }
                    break;
                case MapLegendItemKind.Line:
                    float y = drawingRect.Top + drawingRect.Height / 2;
                    using (var pen = style.CreatePen(1))
                    {
                        _g.DrawLine(pen, drawingRect.X, y, drawingRect.Right, y);
                    }
                    break;
                case MapLegendItemKind.Marker:
                    MarkerUtils.DrawMarker(_g, legendItem.Marker, style, drawingRect, 1);
                    break;
            }
        }

        public virtual void DrawString(string s, IMapStyle mapStyle, Rect bounds)
        {
            var style = (mapStyle as Style) ?? DefaultStyle;
            // Unlike placemark labels, the style's ForeColor is used as is, with no opacity
            // applied and no substitute for a transparent color.
            using (var brush = new SolidBrush(style.ForeColor))
            using (var sf = style.GetStringFormat(RightToLeft))
            {
                _g.DrawString(s, style.Font, brush, bounds.ToRectangleF(), sf);
            }
        }

        public virtual Rect GetPlacemarkShapeBounds(VectorPlacemark flexPlacemark, Rect markerBounds)
        {
            // The default result is a zero-size rectangle at the marker's center; marker bounds
            // 10,20,8,8 give 14,24,0,0. It is returned for no shape and for a custom marker
            // without a CustomShape, while other shapes return markerBounds unchanged.
            Rect shapeBounds = new Rect(markerBounds.Left + markerBounds.Width / 2, markerBounds.Top + markerBounds.Height / 2, 0, 0);
            switch (flexPlacemark.Marker.MarkerShape)
            {
                case MarkerShape.None:
                    return shapeBounds;
                case MarkerShape.Custom:
                    CustomShape shape = flexPlacemark.Marker.CustomShape as CustomShape;
                    if (shape == null)
                        return shapeBounds;
                    Style style = (flexPlacemark.Style as Style) ?? DefaultStyle;
                    // A custom shape measures its own drawing bounds on the current Graphics.
                    return (Rect)shape.GetDrawingBounds(_g, markerBounds.ToRectangleF(), style);
            }

            // In all other cases, return original markerBounds.
            return markerBounds;
        }

        /// <summary>
        /// Gets placemark label size.
        /// </summary>
        public virtual Size GetPlacemarkLabelSize(VectorPlacemark placemark)
        {
            string label = placemark.Label as string;
            // A label that is empty or not a string measures as Size.Empty; otherwise LabelWidth
            // serves as the wrapping width.
            if (string.IsNullOrEmpty(label))
                return Size.Empty;
            return MeasureString(label, placemark.LabelWidth, placemark.LabelStyle);
        }

        /// <summary>
        /// Gets measured legend marker size.
        /// </summary>
        public virtual Size GetLegendMarkerSize(MapLegendItem legendItem)
        {
            // Unset marker sizes are NaN and are replaced by defaults derived from the style's
            // font size.
            double width, height;

            var style = (legendItem.Style as Style) ?? DefaultStyle;
            var customSize = legendItem.Marker.Size;
            float fontSize = style.Font.Size;

            switch (legendItem.Kind)
            {
                case MapLegendItemKind.Line:
                    var stroke = style.Stroke;
                    // A Line entry is as tall as its stroke, or 1 without a stroke, and 20 wide
                    // unless set; its custom height is not used.
                    height = stroke == null ? 1 : stroke.Width;
                    width = double.IsNaN(customSize.Width) ? 20 : customSize.Width;
                    break;
                case MapLegendItemKind.Rectangle:
                    // With a 10-point font, a Rectangle entry defaults to 20 by 8.
                    width = double.IsNaN(customSize.Width) ? 2*fontSize : customSize.Width;
                    height = double.IsNaN(customSize.Height) ? fontSize*0.8 : customSize.Height;
                    break;
                default:
                    // Other kinds default to a square the size of the font.
                    width = double.IsNaN(customSize.Width) ? fontSize : customSize.Width;
                    height = double.IsNaN(customSize.Height) ? fontSize : customSize.Height;
                    break;
            }
            return new Size(width, height);
        }

        /// <summary>
        /// Measures text drawn with the specified style.
        /// </summary>
        public virtual Size MeasureString(string text, double width, IMapStyle mapStyle)
        {
            var style = (mapStyle as Style) ?? DefaultStyle;
            using (var sf = style.GetStringFormat(RightToLeft))
            {
                // The width is truncated to whole units, and zero or less means no wrap limit; so
                // 120.7 wraps at 120, and 0 does not wrap.
                int maxWidth = (int) width;
                if (maxWidth <= 0)
                    maxWidth = int.MaxValue;
                var sizeF = _g.MeasureString(text, style.Font, maxWidth, sf);
                // The measured size is converted to the interop Size type the map engine uses.
                return (Size)sizeF;
            }
        }

        /// <summary>
        /// Get polyline width for hit-testing.
        /// </summary>
        public virtual double GetPolylineWidth(VectorPolyline polyline)
        {
            // The base reports a line width of 1 for hit testing and never reports a placemark
            // hit; subclasses override these.
            return 1;
        }

        /// <summary>
        /// Hit test placemark to see if the point is within its shape or label.
        /// </summary>
        public virtual bool HitTestPlacemark(VectorPlacemark placemark, Point point)
        {
            return false;
        }

        #endregion
    }
}
