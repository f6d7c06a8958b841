/*
 * Polygon annotation whose corner points live in a bindable ObservableCollection. The IPolygon
 * view copies them into a new _Point list on every read. GetSize maps each point through
 * CalculatePosition and returns the width and height of their bounding box. CalculatePosition
 * chooses the conversion by Attachment, using the series at SeriesIndex and that series' axes, or
 * the chart's axes where the series has none.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart.Annotation
{
    /// <summary>
    /// Represents an annotation of polygon shape.
    /// </summary>
    public class Polygon : Shape, IPolygon
    {
        /// <summary>
        /// Identifies the <see cref="Polygon.Points"/> dependency property.
        /// </summary>
        public static readonly BindableProperty PointsProperty =
            BindablePropertyEx.Register<Polygon, ObservableCollection<Point>>(
                nameof(Points), 
                null);
        /// <summary>
        /// Initializes a new instance of the <see cref="Polygon"/> class.
        /// </summary>
        public Polygon()
        {
            // The property's registered default is null, so each constructor supplies an empty
            // collection that GetSize and IPolygon.Points can enumerate.
            this.Points = new ObservableCollection<Point>();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Polygon" /> class.
        /// </summary>
        public Polygon(string value)
            : base(value)
        {
            this.Points = new ObservableCollection<Point>();
        }
        /// <summary>
        /// Gets or sets the collection of points that define the polyline.
        /// </summary>
        public ObservableCollection<Point> Points
        {
            get
            {
                return (ObservableCollection<Point>)GetValue(PointsProperty);
            }
            set
            {
                SetValue(PointsProperty, value);
            }
        }

        List<_Point> IPolygon.Points
        {
            get
            {
                // A fresh list is built on each read, so editing the returned list leaves Points
                // unchanged.
                List<_Point> points = new List<_Point>();
                foreach (Point p in Points)
                {
                    points.Add(new _Point(p.X, p.Y));
                }
                return points;
            }
        }
        /// <summary>
        /// Gets the size of the annotation.
        /// </summary>
        protected override _Size GetSize()
        {
            // NaN seeds let the first point set every extreme. With no points all four stay NaN,
            // and the size comes out NaN by NaN.
            var max = double.NaN;
            var min = double.NaN;
            var min2 = max;
            var max2 = max;
            // Select is lazy, so CalculatePosition runs inside the loop. Example: mapped points
            // (10,5), (30,20) and (15,40) give a size of 20 by 35.
            var points = Points.Select(x => CalculatePosition(x));
            foreach (var point in points)
            {
                min = double.IsNaN(min) ? point.X : System.Math.Min(min, point.X);
                min2 = double.IsNaN(min2) ? point.Y : System.Math.Min(min2, point.Y);
                max = double.IsNaN(max) ? point.X : System.Math.Max(max, point.X);
                max2 = double.IsNaN(max2) ? point.Y : System.Math.Max(max2, point.Y);
            }
            return new _Size(max - min, max2 - min2);
        }
        internal _Point CalculatePosition(Point calcPoint)
        {
            // Starting at NaN means a case whose conditions fail returns NaN rather than a stale
            // value.
            var result = new _Point(double.NaN, double.NaN);
            var location = new _Point(calcPoint.X, calcPoint.Y);

            int index = SeriesIndex;
            FlexChart chart = (FlexChart)Chart;
            // A SeriesIndex past the last series yields no series, and the data-based cases then
            // leave the result NaN.
            IChartSeries series = ((chart.Series != null) && (index <= chart.Series.Count - 1)) ? chart.Series[index] : null;
            IChartAxis seriesAxisX = series != null ? (series.AxisX ?? chart.AxisX) : null;
            IChartAxis seriesAxisY = series != null ? (series.AxisY ?? chart.AxisY) : null;

            switch (Attachment)
            {

                case AnnotationAttachment.Absolute:
                    result = location;

                    break;
                case AnnotationAttachment.DataIndex:
                    if (series != null && seriesAxisX != null && seriesAxisY != null)
                    {
                        var pointIndex = PointIndex;
                        // Index 1 is read as the x values and index 0 as the y values. A null x
                        // array makes the point index itself the x value.
                        double[] xVals = series.GetValues(1);
                        double[] yVals = series.GetValues(0);
                        if (xVals == null || pointIndex <= xVals.Length - 1)
                        {
                            if (yVals != null && pointIndex <= yVals.Length - 1)
                            {
                                // Example: PointIndex 2, no x values and yVals[2] = 7 give
                                // (AxisX.Convert(2), AxisY.Convert(7)), and calcPoint is then
                                // added as an offset.
                                _Point pt = new _Point(xVals == null ? seriesAxisX.Convert(pointIndex) : seriesAxisX.Convert(xVals[pointIndex]),
                                   seriesAxisY.Convert(yVals[pointIndex]));
                                result.X = pt.X + calcPoint.X;
                                result.Y = pt.Y + calcPoint.Y;
                            }
                        }
                    }
                    break;
                // Here the point is taken as data values on both axes, with no offset added.
                case AnnotationAttachment.DataCoordinate:
                    if (series != null && seriesAxisX != null && seriesAxisY != null)
                    {
                        result.X = seriesAxisX.Convert(location.X);
                        result.Y = seriesAxisY.Convert(location.Y);
                    }
                    break;
                case AnnotationAttachment.Relative:
                    // Location is read as fractions of the converted axis spans. Example: (0.5,
                    // 0.25) with w = 400 and h = 200 gives (200, 50).
                    var w = chart.AxisX.Convert(chart.AxisX.Max) - chart.AxisX.Convert(chart.AxisX.Min);
                    var h = chart.AxisY.Convert(chart.AxisY.Min) - chart.AxisY.Convert(chart.AxisY.Max);
                    result.X = w * location.X;
                    result.Y = h * location.Y;
                    break;
            }
            return result;
        }
        private void Points_Changed(object sender, System.EventArgs e)
        {
        }
    }
}
