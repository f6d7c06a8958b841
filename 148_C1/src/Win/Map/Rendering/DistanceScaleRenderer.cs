/*
 * Draws a map distance scale as one or two step-shaped bars, metric above and imperial below, each
 * with a label giving its length. DrawContent first sets the available width as a pixel range on
 * the map's distance-scale calculator and calls UpdateScale. It then reads back the metric and
 * imperial bar lengths and their labels. CreateScalePath turns those lengths into an outline
 * polygon and text rectangles, mirrored for right-to-left layouts, and DrawContent fills, strokes
 * and labels that shape with the item's bar style. MeasureContent caps the item at 100 by 36
 * pixels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using C1.FlexMap;
using Padding = System.Windows.Forms.Padding;

namespace C1.Win.Map.Rendering
{
    internal class DistanceScaleRenderer : MapItemRenderer
    {
        #region Constants

        /// <summary>
        /// Below this content width, or below DistanceScaleMinHeight in height, DrawContent
        /// disables the tracker and draws nothing.
        /// </summary>
        const float DistanceScaleMinWidth = 20;
        const float DistanceScaleMaxWidth = 100;

        /// <summary>
        /// Also the height MeasureContent asks for, so a measured item is tall enough to be drawn.
        /// </summary>
        const float DistanceScaleMinHeight = 36;


        #endregion

        #region Fields

        /// <summary>
        /// Supplies the display options read here: which systems to show, BarWidth, BarStyle, and
        /// the Tracker that is switched off when there is no room.
        /// </summary>
        readonly MapDistanceScale _distanceScale;

        /// <summary>
        /// Owner map whose DistanceScale computes the bar lengths in pixels and their labels;
        /// DrawContent writes its pixel range before reading those values.
        /// </summary>
        readonly C1FlexMap _flexMap;

        #endregion

        #region Ctor

        public DistanceScaleRenderer(MapDistanceScale distanceScale, C1FlexMap flexMap)
            : base(distanceScale)
        {
            _distanceScale = distanceScale;
            _flexMap = flexMap;
        }

        #endregion

        #region Overrides

        protected override SizeF MeasureContent(RenderingContext context, SizeF constraints)
        {
            // Asks for at most 100 wide and 36 high, shrinking to smaller constraints; for example
            // 250 by 80 gives 100 by 36, and 60 by 30 gives 60 by 30.
            return new SizeF(Math.Min(constraints.Width, DistanceScaleMaxWidth), Math.Min(constraints.Height, DistanceScaleMinHeight));
        }

        protected override void DrawContent(RenderingContext context, RectangleF bounds)
        {
            // With neither system shown there is nothing to draw, and the tracker is left as it
            // is.
            if (!_distanceScale.ShowMetric && !_distanceScale.ShowImperial)
                return;

            if (bounds.Width < DistanceScaleMinWidth || bounds.Height < DistanceScaleMinHeight)
            {
                _distanceScale.Tracker.Enabled = false;
                return;
            }
            
            int BarWidth = _distanceScale.BarWidth;
            // The path spends one BarWidth of inset on each side and one BarWidth on each end
            // tick, so 4 × BarWidth is reserved; width 100 with BarWidth 4 leaves 84 pixels for
            // the longest bar.
            double newMaxPixels = bounds.Width - 4 * BarWidth;
            // The range is set before UpdateScale so that the MetricPixels, ImperialPixels and
            // labels read below fit it.
            _flexMap.DistanceScale.MaxPixels = Math.Min(newMaxPixels, 100);
            _flexMap.DistanceScale.MinPixels = 20;
            _flexMap.DistanceScale.UpdateScale();

            var style = _distanceScale.BarStyle;
            bool filled = !style.IsBackgroundTransparent();

            RectangleF scaleRect, metricTextRect, imperialTextRect;
            using (var path = CreateScalePath(context, bounds, (float) _flexMap.DistanceScale.MetricPixels, (float) _flexMap.DistanceScale.ImperialPixels, BarWidth, _distanceScale.ShowMetric, _distanceScale.ShowImperial, filled, out scaleRect, out metricTextRect, out imperialTextRect))
            {
                if (!style.IsBackgroundTransparent())
                {
                    // The fill narrows the clip, so the graphics state is saved and then restored
                    // in finally, keeping that clip off the outline and labels drawn afterwards.
                    var gs = context.Graphics.Save();
                    try
                    {
                        using (var clip = new Region(path))
                        {
                            context.Graphics.IntersectClip(clip);
                            using (var brush = style.CreateBrush(scaleRect, 1))
                            {
                                // The brush is built for and fills the bounding rectangle, but the
                                // clip limits the paint to the polygon, so a gradient spans the
                                // whole scale.
                                context.Graphics.FillRectangle(brush, scaleRect);
                            }
                        }
                    }
                    finally
                    {
                        context.Graphics.Restore(gs);
                    }
                }
                if (!style.Stroke.IsLineTransparent())
                {
                    using (var pen = style.CreatePen(1))
                    {
                        context.Graphics.DrawPath(pen, path);
                    }
                }
                using (var brush = new SolidBrush(style.ForeColor))
                using(var sf = style.GetStringFormat(context.RightToLeft))
                {
                    if (_distanceScale.ShowMetric)
                    {
                        // The metric text rectangle lies above the bar, so its label is
                        // bottom-aligned to sit on the bar.
                        sf.LineAlignment = StringAlignment.Far;
                        string text = _flexMap.DistanceScale.MetricLabel;
                        context.Graphics.DrawString(text, style.Font, brush, metricTextRect, sf);
                    }
                    if (_distanceScale.ShowImperial)
                    {
                        // With both systems shown, the imperial rectangle lies below the bar and
                        // its label hugs the top. Shown alone, it lies above the bar like the
                        // metric one. The StringFormat is shared, so the alignment is set on each
                        // use.
                        sf.LineAlignment = _distanceScale.ShowMetric ? StringAlignment.Near : StringAlignment.Far;
                        string text = _flexMap.DistanceScale.ImperialLabel;
                        context.Graphics.DrawString(text, style.Font, brush, imperialTextRect, sf);
                    }
                }
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Builds the bar outline for the given bar lengths and returns it with three out
        /// rectangles: scaleRect bounds the outline, and each text rectangle spans its bar's
        /// length. Example: drawingRect 0,0,100,36, shift 4, metric 60 and imperial 50 give y0..y3
        /// = 12,16,20,24 and x0..x5 = 4,8,68,72,58,62; the metric label gets 8,0,60,16 and the
        /// imperial label 8,20,50,16. With neither flag set the path is empty and all rectangles
        /// are Empty. The caller disposes the path.
        /// </summary>
        private static GraphicsPath CreateScalePath(RenderingContext context, RectangleF drawingRect, float metricScaleWidth, float imperialScaleWidth, float shift, bool showMetric, bool showImperial, bool filled, out RectangleF scaleRect, out RectangleF metricTextRect, out RectangleF imperialTextRect)
        {
            var path = new GraphicsPath();
            metricTextRect = RectangleF.Empty;
            imperialTextRect = RectangleF.Empty;
            scaleRect = RectangleF.Empty;
            RectangleF barRect = drawingRect;
            // Shrinks the band to 3 × shift tall, centered vertically, and insets shift on the
            // left and right; with height 36 and shift 4, 12 is cut from top and bottom.
            barRect.Inflate(-shift, -(barRect.Height - shift * 3) / 2);

            float y0 = barRect.Top;
            float y1 = y0 + shift;
            float y2 = y1 + shift;
            float y3 = y2 + shift;

            float x0 = barRect.Left;
            // x0..x1 is the shared left end tick; each bar runs from x1 for its length and ends in
            // a tick of width shift (x2..x3 for metric, x4..x5 for imperial).
            float x1 = x0 + shift;
            float x2 = x1 + metricScaleWidth;
            float x3 = x2 + shift;
            float x4 = x1 + imperialScaleWidth;
            float x5 = x4 + shift;

            PointF[] polygon = null;
            if (showMetric && showImperial)
            {
                // The outline's right side steps at y2 when the metric bar is longer and at y1
                // otherwise, so it joins the end ticks of two bars of different lengths.
                bool isMetricWider = metricScaleWidth > imperialScaleWidth;
                var points = new List<PointF>();
                points.AddRange(new PointF[]
                {
                    new PointF(x0, y0),
                    new PointF(x1, y0),
                    new PointF(x1, y1),
                    new PointF(x2, y1),
                    new PointF(x2, y0),
                    new PointF(x3, y0)
                });
                points.AddRange(isMetricWider ?
                    new PointF[] {new PointF(x3, y2),new PointF(x5, y2) } : 
                    new PointF[] {new PointF(x3, y1),new PointF(x5, y1) });
                points.AddRange(new PointF[]
                {
                    new PointF(x5, y3),
                    new PointF(x4, y3),
                    new PointF(x4, y2),
                    new PointF(x1, y2),
                    new PointF(x1, y3),
                    new PointF(x0, y3),
                });

                polygon = points.ToArray();
                // The width reaches whichever bar end lies further right.
                scaleRect = new RectangleF(x0, y0, Math.Max(x3, x5) - x0, y3 - y0);
                metricTextRect = new RectangleF(x1, drawingRect.Top, x2 - x1, y1 - drawingRect.Top);
                imperialTextRect = new RectangleF(x1, y2, x4 - x1, drawingRect.Bottom - y2);
            }
            else if (showMetric)
            {
                // A single bar is two shift units tall, so moving it down half a unit centers it
                // in the three-unit band.
                y0 += shift/2;
                y1 += shift/2;
                y2 += shift/2;

                polygon = new PointF[]
                {
                    new PointF(x0, y0),
                    new PointF(x1, y0),
                    new PointF(x1, y1),
                    new PointF(x2, y1),
                    new PointF(x2, y0),
                    new PointF(x3, y0),
                    new PointF(x3, y2),
                    new PointF(x0, y2),
                };
                scaleRect = new RectangleF(x0, y0, x3 - x0, y2 - y0);
                metricTextRect = new RectangleF(x1, drawingRect.Top, x2 - x1, y1 - drawingRect.Top);
            }
            else if (showImperial)
            {
                y0 += shift / 2;
                y1 += shift / 2;
                y2 += shift / 2;

                polygon = new PointF[]
                {
                    new PointF(x0, y0),
                    new PointF(x1, y0),
                    new PointF(x1, y1),
                    new PointF(x4, y1),
                    new PointF(x4, y0),
                    new PointF(x5, y0),
                    new PointF(x5, y2),
                    new PointF(x0, y2),
                };
                scaleRect = new RectangleF(x0, y0, x5 - x0, y2 - y0);
                imperialTextRect = new RectangleF(x1, drawingRect.Top, x4 - x1, y1 - drawingRect.Top);
            }

            // Mirroring happens after all coordinates are computed, so the geometry above is
            // always worked out left to right.
            if (context.RightToLeft)
            {
                // Mirrors the points in place; polygon is null when neither scale is shown, which
                // this overload accepts.
                MakeRightToLeft(polygon, drawingRect);
                scaleRect = MakeRightToLeft(scaleRect, drawingRect);
                metricTextRect = MakeRightToLeft(metricTextRect, drawingRect);
                imperialTextRect = MakeRightToLeft(imperialTextRect, drawingRect);
            }

            if (polygon != null)
                path.AddPolygon(polygon);
            return path;
        }

        /// <summary>
        /// Reflects each point's X about the center of bounds, x' = left + right - x; with bounds
        /// 0..100, an x of 4 becomes 96.
        /// </summary>
        private static void MakeRightToLeft(PointF[] points, RectangleF bounds)
        {
            if (points == null)
                return;
            var left = bounds.Left;
            var right = bounds.Right;
            for (int i = 0; i < points.Length; i++)
            {
                var p = points[i];
                p.X = right - p.X + left;
                points[i] = p;
            }
        }

        private static RectangleF MakeRightToLeft(RectangleF rect, RectangleF bounds)
        {
            var left = bounds.Left;
            var right = bounds.Right;
            // Mirrors the rectangle while keeping its width: with bounds 0..100, a rectangle at X
            // 8 with width 60 (8..68) moves to X 32 (32..92). An Empty rectangle gets X equal to
            // left + right and stays zero-sized.
            rect.X = right - rect.Left + left - rect.Width;
            return rect;
        }

        #endregion
    }
}
