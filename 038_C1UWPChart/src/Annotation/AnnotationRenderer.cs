/*
 * Draws chart annotations and records where each one was drawn, so that a later pointer position
 * can be mapped back to an annotation. Render reads the plot rectangle, clips drawing to it, and
 * sends each annotation to a draw method chosen by its interface. Each draw method turns the
 * annotation's coordinates into pixels with CalculatePosition and GetOffsetPosition, draws it, and
 * appends its bounds through SaveBufferSize. HitTest walks that buffer from newest to oldest,
 * filters by inflated bounds, then asks AnnotationSize for a shape-specific test. The buffer and
 * plot rectangle are rewritten on every Render, so hit testing and Relative positions reflect the
 * most recent render.
 */
using C1.UWP.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.UWP.Chart.Annotation
{
    internal class AnnotationRenderer
    {
        private IChart _chart;
        /// <summary>
        /// Cached by Render; Relative attachment scales by its width and height, so
        /// CalculatePosition gives stale or default results until Render has run.
        /// </summary>
        private _Rect _plotRect;
        /// <summary>
        /// Hit-test entries in drawing order, cleared at the start of every Render; HitTest reads
        /// from the end so the annotation drawn last, which sits on top, is found first.
        /// </summary>
        private List<AnnotationSize> _sizesBufferArray = new List<AnnotationSize>();

        public AnnotationRenderer(IChart chart)
        {
            _chart = chart;
        }

        internal void Render(IAnnotationLayer annotationLayer, IRenderEngine engine)
        {
            // With no layer or engine nothing is drawn and the previous hit buffer is left
            // untouched.
            if (annotationLayer == null || engine == null)
            {
                return;
            }

            _plotRect = _chart.GetPlotRect();
            _sizesBufferArray.Clear();
            engine.SetClipRect(new Rect(_plotRect.Left, _plotRect.Top, _plotRect.Width, _plotRect.Height));
            foreach (var anno in annotationLayer.Annotations)
            {
                // Checks run in this order and the first match wins; Polygon derives from Shape,
                // so IPolygon must be tested before IShape or polygons would be drawn as plain
                // shapes. An annotation matching none of these is skipped and gets no hit entry.
                if (anno is IText)
                {
                    RenderText((IText)anno, engine);
                }
                else if (anno is ILine)
                {
                    RenderLine((ILine)anno, engine);
                }
                else if (anno is IPolygon)
                {
                    RenderPolygon((IPolygon)anno, engine);
                }
                else if (anno is IImage)
                {
                    RenderImage((IImage)anno, engine);
                }
                else if (anno is IShape)
                {
                    RenderShape((IShape)anno, engine);
                }
            }
            // Passing null lifts the plot-area clip set before the loop.
            engine.SetClipRect(null);
        }

        public IAnnotationBase HitTest(_Point pt, int minDist)
        {
            // Scans newest to oldest so overlapping annotations resolve to the topmost one;
            // returns null when nothing matches.
            for (int i = _sizesBufferArray.Count - 1; i >= 0; i--)
            {
                // Cheap inflated-bounds check first; the exact shape test runs only for candidates
                // inside it.
                if (_sizesBufferArray[i].IncreasedRectangleContains(pt, minDist))
                {
                    if (_sizesBufferArray[i].HitTest(pt, minDist))
                        return _sizesBufferArray[i].Annotation;
                }
            }
            return null;
        }

        private void RenderText(IText anno, IRenderEngine engine)
        {
            var style = (anno as IStyleProvider).GetStyle(null);
            engine.SetFont(style.Font as C1Font);
            // The style's Stroke color, not its Fill, is the brush used for the text.
            engine.SetFill(style.Stroke);

            var anchor = CalculatePosition(anno);
            var size = engine.MeasureString(anno.Content);
            // The string is drawn with pos as its top-left corner; e.g. anchor (100,50), text
            // 40x20 and Position Left give pos (80,50).
            var pos = GetOffsetPosition(anno.Position, new _Size(size.Width, size.Height), anchor);

            engine.DrawString(anno.Content, new Point(pos.X, pos.Y));
            SaveBufferSize(anno, new _Rect(pos.X, pos.Y, size.Width, size.Height));
        }

        private void RenderShape(IShape anno, IRenderEngine engine)
        {
            var style = (anno as IStyleProvider).GetStyle(null);
            engine.SetFont(style.Font as C1Font);
            engine.SetFill(style.Fill);
            engine.SetStroke(style.Stroke);
            engine.SetStrokePattern(style.StrokePattern);
            engine.SetStrokeThickness(style.StrokeThickness);

            var anchor = CalculatePosition(anno);
            // Size comes from the annotation's GetSize and drives the offset, the centering, the
            // content-fit check and the hit rectangle.
            var size = anno.GetSize();
            // pos is treated as the shape's center: ellipses are drawn around it and rectangles
            // start half the size up and left of it.
            var pos = GetOffsetPosition(anno.Position, size, anchor);

            if (anno is IEllipse)
            {
                double width = ((IEllipse)anno).Width;
                double height = ((IEllipse)anno).Height;
                // DrawEllipse takes the center and the two radii, hence the halved width and
                // height.
                engine.DrawEllipse(pos.X, pos.Y, width / 2, height / 2);
            }
            else if (anno is ICircle)
            {
                double r = ((ICircle)anno).Radius;
                engine.DrawEllipse(pos.X, pos.Y, r, r);
            }
            else if (anno is IRectangle)
            {
                double width = ((IRectangle)anno).Width;
                double height = ((IRectangle)anno).Height;
                // Example: center (200,100) with size 80x40 gives a rectangle starting at
                // (160,80).
                engine.DrawRect(pos.X - size.Width / 2, pos.Y - size.Height / 2, width, height);
            }
            else if (anno is ISquare)
            {
                double length = ((ISquare)anno).Length;
                engine.DrawRect(pos.X - size.Width / 2, pos.Y - size.Height / 2, length, length);
            }

            // Content text uses the "Content" style, which Shape builds by layering ContentStyle
            // over the annotation and chart styles.
            _Style contentStyle = (anno as IStyleProvider).GetStyle("Content");
            if (contentStyle != null)
            {
                engine.SetFill(contentStyle.Stroke);
                engine.SetFont(contentStyle.Font as C1Font);

                Size contentSize = engine.MeasureString(anno.Content);
                Point contentPoint = new Point(pos.X - contentSize.Width / 2, pos.Y - contentSize.Height / 2);
                // Text is centered on the shape and drawn only when it fits: in an 80x40 shape a
                // 60x16 string is drawn at (center.X-30, center.Y-8), a 90-wide one is not drawn
                // at all.
                if ((contentSize.Width <= size.Width) && (contentSize.Height <= size.Height))
                    engine.DrawString(anno.Content, contentPoint);
            }

            // The hit rectangle is the GetSize box centered on pos.
            SaveBufferSize(anno, new _Rect(pos.X - size.Width / 2, pos.Y - size.Height / 2, size.Width, size.Height));
        }

        private void RenderPolygon(IPolygon anno, IRenderEngine engine)
        {
            var style = (anno as IStyleProvider).GetStyle(null);
            engine.SetFont(style.Font as C1Font);
            engine.SetFill(style.Fill);
            engine.SetStroke(style.Stroke);
            engine.SetStrokePattern(style.StrokePattern);
            engine.SetStrokeThickness(style.StrokeThickness);

            // Size is the pixel extent of the vertices from Polygon.GetSize and is used only for
            // the content-fit check.
            var size = anno.GetSize();
            var polygon = anno as IPolygon;
            // Returns after the engine state is set but before anything is drawn, so an empty
            // polygon gets no hit entry.
            if (polygon == null || polygon.Points == null || polygon.Points.Count == 0) return;

            // Each vertex is resolved with itself as calcPoint; this is a deferred query, so each
            // ToArray below evaluates CalculatePosition again.
            var points = polygon.Points.Select(x => this.CalculatePosition(anno, x));
            var arrX = points.Select(x => x.X).ToArray();
            var arrY = points.Select(x => x.Y).ToArray();

            engine.DrawPolygon(arrX, arrY);

            var contentStyle = (anno as IStyleProvider).GetStyle("Content");
            if (contentStyle != null)
            {
                engine.SetFill(contentStyle.Stroke);
                engine.SetFont(contentStyle.Font as C1Font);

                Size contentSize = engine.MeasureString(polygon.Content);
                if ((contentSize.Width <= size.Width) && (contentSize.Height <= size.Height))
                {
                    // Text is centered horizontally on the vertex bounding box; vertically it
                    // starts at centerY - textHeight + 10, e.g. vertices spanning Y 100..200 with
                    // 16-high text give Y 144.
                    Point contentPoint = new Point((arrX.Min() + arrX.Max()) / 2 - contentSize.Width / 2, (arrY.Min() + arrY.Max()) / 2 - contentSize.Height + 10);
                    engine.DrawString(polygon.Content, contentPoint);
                }
            }

            // The resolved vertices are stored so HitTest can test the polygon interior and edges,
            // not just its bounding box.
            SaveBufferSize(anno, new _Rect(arrX.Min(), arrY.Min(), arrX.Max() - arrX.Min(), arrY.Max() - arrY.Min()), points.ToArray());
        }

        private void RenderLine(ILine anno, IRenderEngine engine)
        {
            var style = (anno as IStyleProvider).GetStyle(null);
            engine.SetStrokeThickness(style.StrokeThickness);
            engine.SetStrokePattern(style.StrokePattern);
            engine.SetStroke(style.Stroke);
            var start = CalculatePosition(anno, anno.Start);
            var end = CalculatePosition(anno, anno.End);
            engine.DrawLine(start.X, start.Y, end.X, end.Y);

            // A line without content returns here before SaveBufferSize, so it never gets a
            // hit-test entry.
            if (string.IsNullOrEmpty(anno.Content)) return;

            var size = engine.MeasureString(anno.Content);
            Point contentPoint = new Point((start.X + end.X) / 2, (start.Y + end.Y) / 2);

            // Angle of the line in degrees, measured in pixel space, from -180 to 180.
            double angle = Math.Atan2(end.Y - start.Y, end.X - start.X) * 180 / Math.PI;
            // Folds the angle into -90..90 so the label never reads upside down: 180 becomes 0 and
            // -135 becomes 45.
            angle = angle < -90 ? angle + 180 : angle > 90 ? angle - 180 : angle;

            // Half of the text width projected onto each axis, used to center the rotated label on
            // the midpoint.
            double height = Math.Abs(Math.Sin(angle * Math.PI / 180) * size.Width) / 2;
            double width = Math.Abs(Math.Cos(angle * Math.PI / 180) * size.Width) / 2;
            // Keeps the label clear of the stroke: 3 pixels plus half the line thickness.
            double gap = 3 + style.StrokeThickness / 2;
            // X always moves left by the half projection; Y moves up by height+gap when X and Y
            // both grow or both shrink along the line, otherwise down by height-gap. Example:
            // (0,0) to (100,0), 40-wide text, thickness 2 gives (30,-4).
            if (start.X < end.X)
            {
                if (start.Y < end.Y)
                {
                    contentPoint.X -= width;
                    contentPoint.Y -= height + gap;
                }
                else
                {
                    contentPoint.X -= width;
                    contentPoint.Y += height - gap;
                }
            }
            else
            {
                if (start.Y < end.Y)
                {
                    contentPoint.X -= width;
                    contentPoint.Y += height - gap;
                }
                else
                {
                    contentPoint.X -= width;
                    contentPoint.Y -= height + gap;
                }
            }

            var contentStyle = (anno as IStyleProvider).GetStyle("Content");
            engine.SetFill(contentStyle.Stroke);
            engine.SetFont(contentStyle.Font as C1Font);
            // The label is rotated about its own anchor by the negated angle.
            engine.DrawStringRotated(anno.Content, contentPoint, contentPoint, -angle);

            // The third entry is not a position: it carries the text width and height, and HitTest
            // reads its Y as the label height.
            SaveBufferSize(anno, new _Rect(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y), Math.Abs(end.X - start.X), Math.Abs(end.Y - start.Y)), new _Point[] { start, end, new _Point(size.Width, size.Height) });
        }

        private void RenderImage(IImage anno, IRenderEngine engine)
        {
            var anchor = CalculatePosition(anno);
            var size = anno.GetSize();
            // Images use their GetSize both for the offset and for drawing, and are drawn without
            // any style.
            var adjusted = GetOffsetPosition(anno.Position, size, anchor);

            // Converts the center to the top-left corner that DrawImage expects.
            var x = adjusted.X - size.Width / 2;
            var y = adjusted.Y - size.Height / 2;

            engine.DrawImage(anno.SourceImage, x, y, size.Width, size.Height);
            SaveBufferSize(anno, new _Rect(x, y, size.Width, size.Height));
        }

        /// <summary>
        /// Calculate based on attachment of anno.
        /// For Polygon,calcPoint will not be null, it is the point in points collection
        /// For Line, calcPoint is Start or End
        /// For other shape, it is null, just representing the location of anno
        /// </summary>
        /// <param name="anno">The annotation to position.</param>
        /// <param name="calcPoint">The point to position, or null to use the location of the annotation.</param>
        /// <returns>The calculated position.</returns>
        internal _Point CalculatePosition(IAnnotationBase anno, _Point? calcPoint = null)
        {
            // Stays (0,0) when the attachment cannot be resolved, such as a missing series or an
            // out-of-range point index.
            var point = new _Point(0, 0);
            var calc = calcPoint == null ? anno.Location : calcPoint.Value;
            var seriesIndex = anno.SeriesIndex;

            // An index past the end of the series list leaves series null; series axes fall back
            // to the chart's axes.
            var series = (_chart.Series != null && seriesIndex <= _chart.Series.Count - 1) ? _chart.Series[seriesIndex] : null;
            var axisX = (series != null) ? series.AxisX ?? _chart.AxisX : null;
            var axisY = (series != null) ? series.AxisY ?? _chart.AxisY : null;

            switch (anno.Attachment)
            {
                case AnnotationAttachment.Absolute:
                    // Absolute values are already pixels and pass through unchanged.
                    point = calc;
                    break;
                case AnnotationAttachment.DataIndex:
                    if (series != null)
                    {
                        var pointIndex = anno.PointIndex;
                        // Series value set 1 is used as X and set 0 as Y; when a set is null the
                        // point index itself is converted instead.
                        var dataX = series.GetValues(1);
                        var dataY = series.GetValues(0);
                        if (dataX == null || pointIndex <= dataX.Length - 1)
                        {
                            if (dataY == null || pointIndex <= dataY.Length - 1)
                            {
                                var orgPoint = new _Point();
                                // On a rotated chart the data roles swap: the X axis converts the
                                // Y values and the Y axis the X values.
                                if (_chart.IsRotated())
                                {
                                    orgPoint = new _Point(dataY == null ? axisX.Convert(pointIndex) : axisX.Convert(dataY[pointIndex]), dataX == null ? axisY.Convert(pointIndex) : axisY.Convert(dataX[pointIndex]));
                                }
                                else
                                {
                                    orgPoint = new _Point(dataX == null ? axisX.Convert(pointIndex) : axisX.Convert(dataX[pointIndex]), dataY == null ? axisY.Convert(pointIndex) : axisY.Convert(dataY[pointIndex]));
                                }

                                // For polygon vertices and line ends the given point is a pixel
                                // offset from the data point; other annotations sit on the data
                                // point itself.
                                if (calcPoint != null)//Calculate for polygon or line
                                {
                                    point.X = orgPoint.X + calcPoint.Value.X;
                                    point.Y = orgPoint.Y + calcPoint.Value.Y;
                                }
                                else
                                {//Calculate for other shapes
                                    point.X = orgPoint.X;
                                    point.Y = orgPoint.Y;
                                }
                            }
                        }
                    }
                    break;
                case AnnotationAttachment.DataCoordinate:
                    if (series != null)
                    {
                        // Data coordinates go straight through the resolved axes.
                        point.X = axisX.Convert(calc.X);
                        point.Y = axisY.Convert(calc.Y);
                    }
                    break;
                case AnnotationAttachment.Relative:
                    // Fractions of the plot size, not offset by its left or top: (0.5,0.5) in a
                    // 400x300 plot gives (200,150).
                    point.X = _plotRect.Width * calc.X;
                    point.Y = _plotRect.Height * calc.Y;
                    break;
            }
            return point;
        }

        /// <summary>
        /// Moves the point by half the size toward the requested side; e.g. Top with height 40
        /// moves it up 20, so a shape drawn around its center ends up with its bottom edge on the
        /// anchor. Other positions leave it unchanged.
        /// </summary>
        internal _Point GetOffsetPosition(AnnotationPosition position, _Size size, _Point point)
        {
            var p = point;
            switch (position)
            {
                case AnnotationPosition.Top:
                    p.Y -= size.Height / 2;
                    break;
                case AnnotationPosition.Bottom:
                    p.Y += size.Height / 2;
                    break;
                case AnnotationPosition.Left:
                    p.X -= size.Width / 2;
                    break;
                case AnnotationPosition.Right:
                    p.X += size.Width / 2;
                    break;
                default://Do nothing
                    break;
            }
            return p;
        }

        /// <summary>
        /// Entries are appended in drawing order, which HitTest relies on to pick the topmost
        /// annotation.
        /// </summary>
        internal void SaveBufferSize(IAnnotationBase anno, _Rect rect, _Point[] pArray = null)
        {
            _sizesBufferArray.Add(new AnnotationSize() { Annotation = anno, ShapeBoundsRectangle = rect, Points = pArray });
        }
    }

    /// <summary>
    /// Hit-test record for one drawn annotation: its pixel bounds and, for polygons and lines, the
    /// points the exact test needs.
    /// </summary>
    internal class AnnotationSize
    {
        public IAnnotationBase Annotation;
        public _Rect ShapeBoundsRectangle;
        public _Point[] Points;

        /// <summary>
        /// Picks the test by annotation type; minDist widens every shape so points just outside
        /// still hit.
        /// </summary>
        public bool HitTest(_Point pt, int minDist)
        {
            if (this.Annotation is IEllipse)
            {
                // Normalized ellipse equation with both semi-axes grown by minDist: a 100x50
                // ellipse with minDist 5 accepts points within semi-axes 55 and 30 of the bounds
                // center.
                return (Math.Pow(pt.X - ShapeBoundsRectangle.Left - ShapeBoundsRectangle.Width / 2, 2) / Math.Pow((((IEllipse)this.Annotation).Width / 2 + minDist), 2)) + (Math.Pow(pt.Y - ShapeBoundsRectangle.Top - ShapeBoundsRectangle.Height / 2, 2) / Math.Pow((((IEllipse)this.Annotation).Height / 2 + minDist), 2)) <= 1;
            }
            else if (this.Annotation is ICircle)
            {
                // Squared distance from the point to the circle's center is compared with (Radius
                // + minDist) squared, e.g. radius 10 and minDist 4 accept distances up to 14.
                return Math.Pow(pt.X - ShapeBoundsRectangle.Left - ShapeBoundsRectangle.Width / 2, 2) + Math.Pow(pt.Y - ShapeBoundsRectangle.Top - ShapeBoundsRectangle.Width / 2, 2) <= Math.Pow(((ICircle)this.Annotation).Radius + minDist, 2);
            }
            else if (this.Annotation is IPolygon)
            {
                // Needs at least three vertices; an interior point hits at once, otherwise each
                // edge is checked.
                if (Points != null && Points.Count() > 2)
                {
                    //Internal
                    if(IsPointInPolygon(Points, pt, minDist))
                    {
                        return true;
                    }

                    //Stroke
                    var count = Points.Count();
                    for (int i = 0; i <= count - 1; i++)
                    {
                        var start = Points[i];
                        // The last edge wraps from the final vertex back to the first to close the
                        // outline.
                        var end = (i < count - 1) ? Points[i + 1] : Points[0];
                        if(LineHitTest(start, end, pt, minDist))
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            else if (this.Annotation is ILine)
            {
                if (Points != null && Points.Count() == 3)
                {
                    // Points[2] holds the label size, so this value is the label height used to
                    // widen the band.
                    double center = Points[2].Y;
                    // A vertical line has no finite slope, so it is tested against its X position.
                    if (Points[0].X == Points[1].X)
                        return Math.Abs(pt.X - Points[0].X) < minDist + ((IStyleProvider)this.Annotation).GetStyle("Content").StrokeThickness / 2
                            && pt.Y >= Math.Min(Points[0].Y, Points[1].Y) - minDist && pt.Y <= Math.Max(Points[0].Y, Points[1].Y) + minDist;
                    // Slope of the line.
                    double a = (Points[0].Y - Points[1].Y) / (Points[0].X - Points[1].X);
                    // Intercept of the line through both ends, giving y = a*x + b.
                    double b = Points[0].Y - a * Points[0].X;
                    
                    // Hits a band around the line of minDist plus half the stroke thickness,
                    // widened on the smaller-Y side by the label height; the X extent is limited
                    // only by the bounds pre-check in the renderer.
                    return a * pt.X + b - minDist - ((IStyleProvider)this.Annotation).GetStyle("Content").StrokeThickness / 2 - center < pt.Y 
                        && pt.Y < a * pt.X + b + minDist + ((IStyleProvider)this.Annotation).GetStyle("Content").StrokeThickness / 2;
                }
            }
            else
            {
                // Text, images, rectangles, squares and other annotations use their inflated
                // bounding box.
                return this.IncreasedRectangleContains(pt, minDist);
            }
            // Reached by polygons with fewer than three points and lines without three stored
            // points.
            return false;
        }

        private bool LineHitTest(_Point start, _Point end, _Point pt, int minDist)
        {
            //Make sure  start.x < end.x
            if (start.X > end.X)
            {
                // Swapping lets the X-range check below assume start.X <= end.X.
                var temp = end;
                end = start;
                start = temp;
            }
            // A vertical edge has no slope: the tolerance is measured horizontally, within its Y range.
            if (start.X == end.X)
            {
                return Math.Abs(pt.X - start.X) < minDist &&
                    pt.Y >= Math.Min(start.Y, end.Y) &&
                    pt.Y <= Math.Max(start.Y, end.Y);
            }
            // Non-vertical edges hit when the point is within minDist above or below the edge and
            // inside its X span.
            double slope = (start.Y - end.Y) / (start.X - end.X);
            double intercept = start.Y - slope * start.X;
            return (slope * pt.X + intercept - minDist < pt.Y && pt.Y < slope * pt.X + intercept + minDist && pt.X >= start.X && pt.X <= end.X);
        }

        /// <summary>
        /// Inclusive test against the bounds grown by minDist on every side: bounds (10,10,20,20)
        /// with minDist 3 accept X and Y from 7 to 33.
        /// </summary>
        public bool IncreasedRectangleContains(_Point pt, int minDist)
        {
            return ShapeBoundsRectangle.Left - minDist <= pt.X 
                && ShapeBoundsRectangle.Left + ShapeBoundsRectangle.Width + minDist >= pt.X 
                && ShapeBoundsRectangle.Top - minDist <= pt.Y 
                && ShapeBoundsRectangle.Top + ShapeBoundsRectangle.Height + minDist >= pt.Y;
        }

        /// <summary>
        /// Even-odd ray casting: each edge crossed by a horizontal ray to the left of the point
        /// flips the result.
        /// </summary>
        private static bool IsPointInPolygon(_Point[] points, _Point testPoint, int minDist = 0)
        {
            bool result = false;
            int j = points.Length - 1;
            for (int i = 0; i < points.Length; i++)
            {
                // An edge counts only when its ends lie on opposite sides of the point's Y, which
                // also keeps the division below from being by zero.
                if (points[i].Y < testPoint.Y && points[j].Y >= testPoint.Y || points[j].Y < testPoint.Y && points[i].Y >= testPoint.Y)
                {
                    // X where the edge crosses the point's Y; a crossing left of the point toggles
                    // inside/outside.
                    if (points[i].X + (testPoint.Y - points[i].Y) / (points[j].Y - points[i].Y) * (points[j].X - points[i].X) < testPoint.X)
                    {
                        result = !result;
                    }
                }
                j = i;
            }
            return result;
        }
    }
}
