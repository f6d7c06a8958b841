/*
 * Defines a polygon annotation whose vertices live in an observable Point collection, handed to
 * the renderer as a fresh _Point list. GetSize maps every vertex to pixels through the local
 * CalculatePosition and returns the width and height of their bounding box, which the renderer
 * uses to decide whether content text fits. That CalculatePosition follows the renderer's
 * attachment modes but yields NaN for unresolved points, applies no axis swap for rotated charts,
 * and measures Relative against the axes' pixel span.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using C1.UWP.Core;
using Windows.Foundation;
using Windows.UI.Xaml;

namespace C1.UWP.Chart.Annotation
{

    /// <summary>
    /// Serves as a custom region in the <see cref="FlexChart"/>, based on a collection of points in the data coordinates.
    /// </summary>
    public class Polygon : Shape, IPolygon
    {
        #region ** fields

        /// <summary>
        /// Identifies the <see cref="Points"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PointsProperty = DependencyPropertyEx.Register<Polygon, ObservableCollection<Point>>(
            p => p.Points, null);

        #endregion

        #region ** constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Polygon"/> class.
        /// </summary>
        public Polygon()
            : base()
        {
            // The property is registered with a null default, so each instance creates its own
            // collection here and Points is never null after construction.
            Points = new ObservableCollection<Point>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Polygon"/> class.
        /// </summary>
        /// <param name="value">The content to draw in the text box.</param>
        public Polygon(string value) : base(value)
        {
            Points = new ObservableCollection<Point>();
        }

        #endregion

        #region ** properties


        /// <summary>
        /// Collection of points that define the polygon region.
        /// </summary>
        public ObservableCollection<Point> Points
        {
            get { return (ObservableCollection<Point>)GetValue(PointsProperty); }
            set { SetValue(PointsProperty, value); }
        }

        /// <summary>
        /// Builds a new copy on every read, so changes to the returned list do not reach the Points
        /// collection.
        /// </summary>
        List<_Point> IPolygon.Points
        {
            get
            {
                List<_Point> points = new List<_Point>();
                foreach (var item in Points)
                {
                    points.Add(new _Point(item.X, item.Y));
                }
                return points;
            }
        }

        #endregion

        #region ** overrides

        /// <summary>
        /// Provides the size of the anotation.
        /// </summary>
        /// <returns>The size of the annotation.</returns>
        protected override _Size GetSize()
        {
            // NaN marks "no value yet"; the first vertex seeds all four bounds, and with no
            // vertices the size comes out NaN by NaN.
            double minX = double.NaN, minY = double.NaN, maxX = double.NaN, maxY = double.NaN;
            var items = Points.Select(x => this.CalculatePosition(x));
            foreach (var item in items)
            {
                minX = (double.IsNaN(minX)) ? item.X : Math.Min(minX, item.X);
                minY = (double.IsNaN(minY)) ? item.Y : Math.Min(minY, item.Y);
                maxX = (double.IsNaN(maxX)) ? item.X : Math.Max(maxX, item.X);
                maxY = (double.IsNaN(maxY)) ? item.Y : Math.Max(maxY, item.Y);
            }
            return new _Size(maxX - minX, maxY - minY);
        }

        #endregion

        #region ** methods

        internal _Point CalculatePosition(Point calcPoint)
        {
            // Starts as NaN so vertices whose attachment cannot be resolved stay NaN.
            var point = new _Point(Double.NaN, Double.NaN);
            var calc = new _Point(calcPoint.X, calcPoint.Y);
            var seriesIndex = SeriesIndex;

            var chart = this.Chart as FlexChart;
            // An index past the end of the series list leaves series null, and the attachments
            // that need it give NaN.
            var series = (chart.Series != null && seriesIndex <= chart.Series.Count - 1) ? chart.Series[seriesIndex] : null;
            var axisX = (series != null) ? series.AxisX ?? chart.AxisX : null;
            var axisY = (series != null) ? series.AxisY ?? chart.AxisY : null;

            switch (this.Attachment)
            {
                case AnnotationAttachment.Absolute:
                    point = calc;
                    break;
                case AnnotationAttachment.DataIndex:
                    if (series != null && axisX != null && axisY != null)
                    {
                        var pointIndex = this.PointIndex;
                        var dataX = series.GetValues(1);
                        var dataY = series.GetValues(0);
                        if (dataX == null || pointIndex <= dataX.Length - 1)
                        {
                            // Unlike the renderer, a null Y value set is not replaced by the point
                            // index; the vertex stays NaN.
                            if (dataY != null && pointIndex <= dataY.Length - 1)
                            {
                                // The vertex is a pixel offset from the data point's position.
                                var orgPoint = new _Point(dataX == null ? axisX.Convert(pointIndex) : axisX.Convert(dataX[pointIndex]), axisY.Convert(dataY[pointIndex]));
                                point.X = orgPoint.X + calcPoint.X;
                                point.Y = orgPoint.Y + calcPoint.Y;
                            }
                        }
                    }
                    break;
                case AnnotationAttachment.DataCoordinate:
                    if (series != null && axisX != null && axisY != null)
                    {
                        point.X = axisX.Convert(calc.X);
                        point.Y = axisY.Convert(calc.Y);
                    }
                    break;
                case AnnotationAttachment.Relative:
                    // The width is the pixel distance between the X axis ends, so fractions scale
                    // to the axis span.
                    double plotterWidth = chart.AxisX.Convert(chart.AxisX.Max) - chart.AxisX.Convert(chart.AxisX.Min);
                    // Min minus Max gives a positive height when the Y axis maps larger values to
                    // smaller pixel Y.
                    double plotterHeight = chart.AxisY.Convert(chart.AxisY.Min) - chart.AxisY.Convert(chart.AxisY.Max);
                    point.X = plotterWidth * calc.X;
                    point.Y = plotterHeight * calc.Y;
                    break;
            }
            return point;
        }

        private void Points_Changed(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
