/*
 * Draws the annotations of a layer onto a chart and records where each one landed, so later taps
 * can be matched back to an annotation. AnnotationLayer builds one AnnotationRenderer per chart
 * and calls Render from the chart's Rendered event; Render refreshes the plot rectangle, clears
 * the hit buffer and sends each annotation to a per-type draw method. Each draw method maps the
 * annotation's coordinates to pixels through CalculatePosition, shifts them by GetOffsetPosition
 * and appends an AnnotationSize through SaveBufferSize. HitTest then searches those AnnotationSize
 * records, so its results reflect the most recent Render only.
 */
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;

namespace C1.iOS.Chart.Annotation
{
    /// <summary>
    /// Holds the chart for its whole life; the plot rectangle and hit buffer are rebuilt on every
    /// Render.
    /// </summary>
    internal class AnnotationRenderer
    {
        #region Fields
        IChart _chart;
        /// <summary>
        /// Cached by Render and read by CalculatePosition for Relative attachment, so Relative
        /// positions use the plot size from the last Render.
        /// </summary>
        _Rect _plotRect;
        /// <summary>
        /// One entry per drawn annotation, in drawing order; HitTest relies on that order to find
        /// the topmost one.
        /// </summary>
        List<AnnotationSize> _sizesBufferArray = new List<AnnotationSize>();
        #endregion

        public AnnotationRenderer(IChart chart)
        {
            _chart = chart;
        }

        #region Methods
        internal void Render(IAnnotationLayer annotationLayer, Core.IRenderEngine engine)
        {
            if (annotationLayer == null || engine == null)
                return;

            // Refreshing here means every annotation in this pass uses the same plot size.
            _plotRect = _chart.GetPlotRect();
            _sizesBufferArray.Clear();

            var clipRect = new CGRect(_plotRect.Left, _plotRect.Top, _plotRect.Width, _plotRect.Height);
            // Clipping to the plot area cuts off any annotation that extends past it; the clip is
            // cleared after the loop so later chart drawing is not clipped.
            engine.SetClipRect(clipRect);

            foreach (var item in annotationLayer.Annotations)
            {
                // Order of checks matters: an item is drawn only by the first interface it
                // matches, and an item matching none is neither drawn nor recorded for hit
                // testing.
                if (item is IText)
                    RenderText(item as IText, engine);
                else if (item is ILine)
                    RenderLine(item as ILine, engine);
                else if (item is IPolygon)
                    RenderPolygon(item as IPolygon, engine);
                else if (item is IImage)
                    RenderImage(item as IImage, engine);
                else if (item is IShape)
                    RenderShape(item as IShape, engine);
            }

            engine.SetClipRect(null);
        }

        /// <summary>
        /// Returns the annotation under pt, or null when none is within minDist.
        /// </summary>
        public IAnnotationBase HitTest(_Point pt, int minDist)
        {
            // Walks backwards so the annotation drawn last, which sits on top, wins when shapes
            // overlap.
            for (int i = _sizesBufferArray.Count - 1; i >= 0; i--)
            {
                // The cheap inflated-rectangle test runs first; the exact shape test only runs for
                // points already near the bounds.
                if (_sizesBufferArray[i].IncreasedRectangleContains(pt, minDist) && _sizesBufferArray[i].HitTest(pt, minDist))
                    return _sizesBufferArray[i].Annotation;
            }

            return null;
        }

        void RenderText(IText anno, Core.IRenderEngine engine)
        {
            var style = ((IStyleProvider)anno).GetStyle(null);
            // Text annotations draw their glyphs with the style's stroke color, set here as the
            // fill.
            engine.SetFont(style.Font as Core.C1Font);
            engine.SetFill(style.Stroke);

            _Point pt = CalculatePosition(anno);

            var size = engine.MeasureString(anno.Content);

            // The measured text size drives the offset, so Top lifts the text by half its own
            // height.
            var offsetPoint = GetOffsetPosition(anno.Position, new _Size(size.Width, size.Height), pt);

            engine.DrawString(anno.Content, new CGPoint(offsetPoint.X, offsetPoint.Y));

            // Records the drawn text box as its hit area.
            SaveBufferSize(anno, new _Rect(offsetPoint.X, offsetPoint.Y, size.Width, size.Height));
        }

        void RenderShape(IShape anno, Core.IRenderEngine engine)
        {
            var style = ((IStyleProvider)anno).GetStyle(null);
            engine.SetFont(style.Font as Core.C1Font);
            engine.SetFill(style.Fill);
            engine.SetStroke(style.Stroke);
            engine.SetStrokePattern(style.StrokePattern);
            engine.SetStrokeThickness(style.StrokeThickness);

            _Point pt = CalculatePosition(anno);
            // GetSize comes from the shape subclass, for example a circle of radius 10 gives 20 by
            // 20.
            _Size size = anno.GetSize();

            // offsetPoint is treated as the centre of the shape by every branch below.
            var offsetPoint = GetOffsetPosition(anno.Position, size, pt);

            if (anno is IEllipse)
            {
                var ell = (IEllipse)anno;
                var w = ell.Width;
                var h = ell.Height;
                // DrawEllipse takes the centre and the two radii, so the width and height are
                // halved.
                engine.DrawEllipse(offsetPoint.X, offsetPoint.Y, w / 2, h / 2);
            }
            else if (anno is ICircle)
            {
                var circle = (ICircle)anno;
                var r = circle.Radius;
                engine.DrawEllipse(offsetPoint.X, offsetPoint.Y, r, r);
            }
            else if (anno is IRectangle)
            {
                var s = (IRectangle)anno;
                var w = s.Width;
                var h = s.Height;
                // The rectangle's top-left corner is the centre minus half the size, e.g. centre
                // (100, 50) with size 40 by 20 gives (80, 40).
                engine.DrawRect(offsetPoint.X - size.Width / 2, offsetPoint.Y - size.Height / 2, w, h);
            }
            else if (anno is ISquare)
            {
                var s = (ISquare)anno;
                var l = s.Length;
                engine.DrawRect(offsetPoint.X - size.Width / 2, offsetPoint.Y - size.Height / 2, l, l);
            }

            var contentStyle = ((IStyleProvider)anno).GetStyle("Content");
            engine.SetFill(contentStyle.Stroke);
            engine.SetFont(contentStyle.Font as Core.C1Font);
            var contentSize = engine.MeasureString(anno.Content);
            var contentPoint =
                new CGPoint(offsetPoint.X - contentSize.Width / 2, offsetPoint.Y - contentSize.Height / 2);
            // Content is drawn only when it fits inside the shape's size; the shape itself is
            // drawn either way.
            if (contentSize.Width <= size.Width && contentSize.Height <= size.Height)
                engine.DrawString(anno.Content, contentPoint);

            // The hit area is the shape's bounding box centred on offsetPoint.
            SaveBufferSize(anno, new _Rect(offsetPoint.X - size.Width / 2, offsetPoint.Y - size.Height / 2,
                size.Width, size.Height));
        }

        void RenderPolygon(IPolygon anno, Core.IRenderEngine engine)
        {
            var style = ((IStyleProvider)anno).GetStyle(null);
            engine.SetFont(style.Font as Core.C1Font);
            engine.SetFill(style.Fill);
            engine.SetStroke(style.Stroke);
            engine.SetStrokePattern(style.StrokePattern);
            engine.SetStrokeThickness(style.StrokeThickness);

            // The size is used only to decide whether the content text fits.
            _Size size = anno.GetSize();

            var polygon = anno as IPolygon;
            if (polygon == null || polygon.Points == null || polygon.Points.Count == 0) return;
            // Each vertex goes through CalculatePosition as its own point; pts is a deferred LINQ
            // query, so each ToArray below runs those conversions again.
            var pts = polygon.Points.Select(x => CalculatePosition(anno, x));

            var x_s = pts.Select(x => x.X).ToArray();
            var y_s = pts.Select(y => y.Y).ToArray();

            engine.DrawPolygon(x_s, y_s);

            var contentStyle = ((IStyleProvider)anno).GetStyle("Content");
            engine.SetFill(contentStyle.Stroke);
            engine.SetFont(contentStyle.Font as Core.C1Font);
            var contentSize = engine.MeasureString(polygon.Content);
            if (contentSize.Width <= size.Width && contentSize.Height <= size.Height)
            {
                // Content is placed around the centre of the vertices' bounding box.
                var contentPoint = new CGPoint((x_s.Min() + x_s.Max()) / 2 - contentSize.Width / 2,
                    (y_s.Min() + y_s.Max()) / 2 - contentSize.Height + 10);
                engine.DrawString(polygon.Content, contentPoint);
            }

            // The vertex pixels are kept so hit testing can use the real outline, not just the
            // bounding box.
            SaveBufferSize(anno,
                new _Rect(x_s.Min(), y_s.Min(), x_s.Max() - x_s.Min(), y_s.Max() - y_s.Min()),
                pts.ToArray());
        }

        void RenderLine(ILine anno, Core.IRenderEngine engine)
        {
            var style = ((IStyleProvider)anno).GetStyle(null);
            engine.SetStrokeThickness(style.StrokeThickness);
            engine.SetStrokePattern(style.StrokePattern);
            engine.SetStroke(style.Stroke);

            // Both ends are converted independently, so under DataIndex each end is an offset from
            // the same data point.
            _Point start = CalculatePosition(anno, anno.Start);
            _Point end = CalculatePosition(anno, anno.End);

            engine.DrawLine(start.X, start.Y, end.X, end.Y);

            // Without content the third stored point is (0, 0), which gives the hit test no extra
            // label height.
            if (string.IsNullOrEmpty(anno.Content))
            {
                SaveBufferSize(anno, new _Rect(System.Math.Min(start.X, end.X), System.Math.Min(start.Y, end.Y),
                    System.Math.Abs(end.X - start.X), System.Math.Abs(end.Y - start.Y)), new _Point[] { start, end, new _Point(0, 0) });
                return;
            }

            var contentSize = engine.MeasureString(anno.Content);
            var contentPoint = new CGPoint((start.X + end.X) / 2, (start.Y + end.Y) / 2);

            double lineAngle = System.Math.Atan2(end.Y - start.Y, end.X - start.X) * 180 / System.Math.PI;
            // Folds the angle into -90 to 90 degrees so the label never reads upside down; e.g. a
            // leftward line at 180 degrees becomes 0.
            lineAngle = lineAngle < -90 ? lineAngle + 180 : lineAngle > 90 ? lineAngle - 180 : lineAngle;
            // Holds half the label's vertical extent along the line; the next value holds half its
            // horizontal extent.
            double width = System.Math.Abs(
                System.Math.Sin(lineAngle * System.Math.PI / 180) * (double)contentSize.Width) / 2;
            double height = System.Math.Abs(
                System.Math.Cos(lineAngle * System.Math.PI / 180) * (double)contentSize.Width) / 2;
            // Keeps the label clear of the stroke: with thickness 2 the gap is 4.
            double offset = 3 + style.StrokeThickness / 2;

            // The four branches pick which side of the line the label goes on from the direction
            // of the line; e.g. from (0,0) to (100,100) with a 40-wide label, angle 45, both
            // half-extents are about 14.14, so the midpoint (50,50) moves to about (35.86, 31.86).
            if (start.X < end.X)
            {
                if (start.Y < end.Y)
                {
                    contentPoint.X -= (System.nfloat)height;
                    contentPoint.Y -= (System.nfloat)(width + offset);
                }
                else
                {
                    contentPoint.X -= (System.nfloat)height;
                    contentPoint.Y += (System.nfloat)(width - offset);
                }
            }
            else
            {
                if (start.Y < end.Y)
                {
                    contentPoint.X -= (System.nfloat)height;
                    contentPoint.Y += (System.nfloat)(width - offset);
                }
                else
                {
                    contentPoint.X -= (System.nfloat)height;
                    contentPoint.Y -= (System.nfloat)(width + offset);
                }
            }

            var contentStyle = ((IStyleProvider)anno).GetStyle("Content");
            engine.SetFill(contentStyle.Stroke);
            engine.SetFont(contentStyle.Font as Core.C1Font);
            // Rotates about the label's own anchor by the negated angle, matching the line's
            // slope.
            engine.DrawStringRotated(anno.Content, contentPoint, contentPoint, -lineAngle);

            // The third stored point packs the label size, which the line hit test reads as extra
            // height.
            SaveBufferSize(anno, new _Rect(System.Math.Min(start.X, end.X), System.Math.Min(start.Y, end.Y),
                System.Math.Abs(end.X - start.X), System.Math.Abs(end.Y - start.Y)), new _Point[] { start, end, new _Point(contentSize.Width, contentSize.Height) });
        }

        void RenderImage(IImage anno, Core.IRenderEngine engine)
        {
            _Point pt = CalculatePosition(anno);
            _Size size = anno.GetSize();
            var offsetPosition = GetOffsetPosition(anno.Position, size, pt);
            // Images are centred on the offset position, like shapes.
            var x = offsetPosition.X - size.Width / 2;
            var y = offsetPosition.Y - size.Height / 2;
            engine.DrawImage(anno.SourceImage, x, y, size.Width, size.Height);
            SaveBufferSize(anno, new _Rect(x, y, size.Width, size.Height));
        }


        /// <summary>
        /// Maps an annotation's coordinates to pixels according to its Attachment; calcPoint
        /// overrides Location for vertex or endpoint conversion.
        /// </summary>
        internal _Point CalculatePosition(IAnnotationBase anno, _Point? calcPoint = null)
        {
            _Point point = new _Point(0, 0);
            _Point renderPoint = calcPoint.HasValue ? calcPoint.Value : anno.Location;
            int series = anno.SeriesIndex;
            // A series index past the end yields no series, and then DataIndex and DataCoordinate
            // both leave the result at (0, 0).
            IChartSeries currentSeries = _chart.Series == null || series > _chart.Series.Count - 1 ? null : _chart.Series[series];
            // Series axes take precedence; the chart's axes are used when a series has none.
            IChartAxis xaxis = currentSeries == null ? null : currentSeries.AxisX != null ? currentSeries.AxisX : _chart.AxisX;
            IChartAxis yaxis = currentSeries == null ? null : currentSeries.AxisY != null ? currentSeries.AxisY : _chart.AxisY;
            switch (anno.Attachment)
            {
                case AnnotationAttachment.Absolute:
                    point = renderPoint;
                    break;
                case AnnotationAttachment.DataIndex:
                    if (currentSeries != null)
                    {
                        int x = anno.PointIndex;
                        var yValues = currentSeries.GetValues(1);
                        var xValues = currentSeries.GetValues(0);
                        // && binds tighter than ||, so each array is checked only when present; a
                        // PointIndex past either array leaves the point at (0, 0).
                        if (yValues != null && x > yValues.Length - 1 || xValues != null && x > xValues.Length - 1)
                            break;

                        _Point pt = new _Point();
                        // xValues holds dimension 0, the Y values, and yValues dimension 1, the X values:
                        // when the chart is rotated, the Y values go through the x axis.
                        if (_chart.IsRotated())
                        {
                            double xPoint = xValues == null ? xaxis.Convert(x) : xaxis.Convert(xValues[x]);
                            double yPoint = yValues == null ? yaxis.Convert(x) : yaxis.Convert(yValues[x]);
                            pt = new _Point(xPoint, yPoint);
                        }
                        else
                        {
                            pt = new _Point(yValues == null ? xaxis.Convert(x) : xaxis.Convert(yValues[x]),
                                            xValues == null ? yaxis.Convert(x) : yaxis.Convert(xValues[x]));
                        }

                        // With calcPoint, its coordinates are treated as pixel offsets added to
                        // the data point.
                        if (calcPoint.HasValue)
                        {
                            point.X = pt.X + calcPoint.Value.X;
                            point.Y = pt.Y + calcPoint.Value.Y;
                        }
                        else
                        {
                            point.X = pt.X;
                            point.Y = pt.Y;
                        }

                    }
                    break;

                case AnnotationAttachment.DataCoordinate:
                    if (currentSeries != null)
                    {
                        point.X = xaxis.Convert(renderPoint.X);
                        point.Y = yaxis.Convert(renderPoint.Y);
                    }
                    break;

                case AnnotationAttachment.Relative:
                    // Relative values are fractions of the plot size, e.g. (0.5, 0.5) on a 400 by
                    // 300 plot gives (200, 150); the plot's own origin is not added.
                    point.X = _plotRect.Width * renderPoint.X;
                    point.Y = _plotRect.Height * renderPoint.Y;
                    break;
            }

            return point;
        }

        /// <summary>
        /// Moves a centre point by half the size toward the requested side; any other position,
        /// such as Center, leaves it unchanged. For example Top with height 20 moves the point up
        /// by 10.
        /// </summary>
        internal _Point GetOffsetPosition(AnnotationPosition position, _Size size, _Point point)
        {
            _Point offsetPoint = point;
            switch (position)
            {
                case AnnotationPosition.Top:
                    offsetPoint.Y -= size.Height / 2;
                    break;
                case AnnotationPosition.Bottom:
                    offsetPoint.Y += size.Height / 2;
                    break;
                case AnnotationPosition.Left:
                    offsetPoint.X -= size.Width / 2;
                    break;
                case AnnotationPosition.Right:
                    offsetPoint.X += size.Width / 2;
                    break;
            }
            return offsetPoint;
        }

        /// <summary>
        /// Appends in call order, which is drawing order, so HitTest can favour later entries.
        /// </summary>
        internal void SaveBufferSize(IAnnotationBase anno, _Rect rect, _Point[] pArray = null)
        {
            _sizesBufferArray.Add(new AnnotationSize()
            {
                Annotation = anno,
                ShapeBoundsRectangle = rect,
                Points = pArray
            });
        }
        #endregion
    }

    /// <summary>
    /// The hit area of one drawn annotation: its bounds, plus vertex pixels for polygons, or start,
    /// end and label size for lines.
    /// </summary>
    internal class AnnotationSize
    {
        public IAnnotationBase Annotation;
        public _Rect ShapeBoundsRectangle;
        public _Point[] Points;

        public bool HitTest(_Point pt, int minDist)
        {
            // Normalized ellipse test with both semi-axes grown by minDist: width 20, height 10
            // and minDist 5 give semi-axes 15 and 10, so a point 12 right of centre scores 144/225
            // = 0.64 and hits.
            if (this.Annotation is IEllipse)
            {
                var xMod = System.Math.Pow(pt.X - this.ShapeBoundsRectangle.Left - this.ShapeBoundsRectangle.Width / 2, 2);
                var yMod = System.Math.Pow(pt.Y - this.ShapeBoundsRectangle.Top - this.ShapeBoundsRectangle.Height / 2, 2);
                return xMod / System.Math.Pow(((this.Annotation as IEllipse).Width) / 2 + minDist, 2) +
                    yMod / System.Math.Pow(((this.Annotation as IEllipse).Height) / 2 + minDist, 2) <= 1;
            }

            if (this.Annotation is ICircle)
            {
                var xMod = System.Math.Pow(pt.X - this.ShapeBoundsRectangle.Left - this.ShapeBoundsRectangle.Width / 2, 2);
                // The bounds are square for a circle, so half the width serves as the centre
                // offset on both axes.
                var yMod = System.Math.Pow(pt.Y - this.ShapeBoundsRectangle.Top - this.ShapeBoundsRectangle.Width / 2, 2);
                return xMod + yMod <= System.Math.Pow(((this.Annotation as ICircle).Radius) + minDist, 2);
            }

            if (this.Annotation is IPolygon)
            {
                // Fewer than three points cannot enclose an area and fall through to a miss.
                if (Points != null && Points.Count() > 2)
                {
                    if (IsPointInPolygon(Points, pt, minDist))
                        return true;
                    // Also tests each edge within minDist, including the closing edge from the
                    // last vertex back to the first.
                    for (int i = Points.Count(), j = 0; j <= i - 1; j++)
                    {
                        var start = Points[j];
                        var end = (j < i - 1) ? Points[j + 1] : Points[0];
                        if (LineHitTest(start, end, pt, minDist))
                            return true;
                    }
                    return false;
                }
            }
            else if (this.Annotation is ILine)
            {
                if (Points != null && Points.Count() == 3)
                {
                    // Height of the line's label, zero when the line has no content.
                    double h = Points[2].Y;
                    // A vertical line has no finite slope, so it is tested against its X position.
                    if (Points[0].X == Points[1].X)
                        return System.Math.Abs(pt.X - Points[0].X) < minDist + ((IStyleProvider)(this.Annotation as ILine)).GetStyle("Content").StrokeThickness / 2
                            && pt.Y >= System.Math.Min(Points[0].Y, Points[1].Y) - minDist && pt.Y <= System.Math.Max(Points[0].Y, Points[1].Y) + minDist;
                    // Builds y = kx + b through both endpoints.
                    double k = (Points[0].Y - Points[1].Y) / (Points[0].X - Points[1].X);
                    double b = Points[0].Y - k * Points[0].X;

                    // Hits inside a band around the infinite line, widened by minDist and half the
                    // content stroke thickness on both sides and by the label height on the low-Y
                    // side; HitTest's rectangle check limits it to the line's bounds.
                    return (k * pt.X + b - minDist) - ((IStyleProvider)(this.Annotation as ILine)).GetStyle("Content").StrokeThickness / 2 - h < pt.Y && pt.Y < (k * pt.X + b + minDist + ((IStyleProvider)(this.Annotation as ILine)).GetStyle("Content").StrokeThickness / 2);
                }
            }
            else
            {
                return IncreasedRectangleContains(pt, minDist);
            }
            return false;
        }

        /// <summary>
        /// Checks whether the point lies within minDist of the segment, measured vertically, and
        /// within its x range (a vertical segment: horizontally, within its y range). The
        /// endpoints are swapped so start is the leftmost.
        /// </summary>
        private bool LineHitTest(_Point start, _Point end, _Point pt, int minDist)
        {
            if (start.X > end.X)
            {
                var t = end;
                end = start;
                start = t;
            }
            if (start.X == end.X)
            {
                return System.Math.Abs(pt.X - start.X) < minDist &&
                    pt.Y >= System.Math.Min(start.Y, end.Y) &&
                    pt.Y <= System.Math.Max(start.Y, end.Y);
            }
            // Slope and intercept are safe here because the vertical case has already returned.
            double k = (start.Y - end.Y) / (start.X - end.X);
            double b = start.Y - k * start.X;

            // Unlike the line annotation test, this band also requires pt.X to lie between the
            // endpoints.
            return (k * pt.X + b - minDist) < pt.Y && pt.Y < (k * pt.X + b + minDist) && pt.X >= start.X && pt.X <= end.X;
        }

        /// <summary>
        /// Inclusive bounds test with the rectangle grown by minDist on every side.
        /// </summary>
        public bool IncreasedRectangleContains(_Point pt, int minDist)
            => this.ShapeBoundsRectangle.Left - minDist <= pt.X &&
               this.ShapeBoundsRectangle.Left + this.ShapeBoundsRectangle.Width + minDist >= pt.X &&
               this.ShapeBoundsRectangle.Top - minDist <= pt.Y &&
               this.ShapeBoundsRectangle.Top + this.ShapeBoundsRectangle.Height + minDist >= pt.Y;

        /// <summary>
        /// Even-odd rule: counts edges crossed by a horizontal ray from the test point to the left;
        /// an odd count means inside. For the square (0,0),(10,0),(10,10),(0,10) and point (5,5),
        /// only the edge at x = 0 lies left, so it is inside.
        /// </summary>
        private static bool IsPointInPolygon(_Point[] points, _Point testPoint, int minDist = 0)
        {
            bool oddNodes = false;
            int polyCorners = points.Length; int j = polyCorners - 1;
            for (int i = 0; i < polyCorners; i++)
            {
                // Only edges that straddle the test point's Y are counted, which also keeps the
                // division below from being by zero.
                if (points[i].Y < testPoint.Y && points[j].Y >= testPoint.Y
                || points[j].Y < testPoint.Y && points[i].Y >= testPoint.Y)
                {
                    if (points[i].X + (testPoint.Y - points[i].Y) / (points[j].Y - points[i].Y) * (points[j].X - points[i].X) < testPoint.X)
                    {
                        oddNodes = !oddNodes;
                    }
                }
                // j trails i by one so each pass looks at the edge from the previous vertex,
                // starting with the closing edge.
                j = i;
            }

            return oddNodes;
        }
    }
}
