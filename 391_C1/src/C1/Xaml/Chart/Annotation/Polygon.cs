/*
 * Describes a polygon annotation by its vertex list and measures it in chart coordinates. Points
 * holds the vertices, and the IPolygon view copies them and the optional ContentCenter into
 * DorviRo point types. GetSize maps every vertex through CalculatePosition, which resolves a point
 * according to the Attachment mode, the series picked by SeriesIndex and that series' axes. It
 * then returns the width and height of the resulting bounding box.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Chart.Annotation
{
    [ContentProperty(Name = "Points")]
    public partial class Polygon : Shape, DorviRo.Annotation.IPolygon
    {
        #region Dependency Property Handling
        public PointCollection Points
        {
            get { return (PointCollection)GetValue(PointsProperty); }
            set { SetValue(PointsProperty, value); }
        }

        /// <summary>
        /// PointsProperty DependencyProperty.<br/>
        /// You can use this dependency property to bind/set value.
        /// <see cref="Points"/>
        /// </summary>
        // Using a DependencyProperty as the backing store for PointsProperty.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PointsProperty =
          DependencyProperty.Register("Points", typeof(PointCollection), typeof(C1.Xaml.Chart.Annotation.Polygon), new PropertyMetadata(null));
        #endregion Dependency Property Handling

        public Polygon() : base()
        {
            // The metadata default is null, so each instance gets its own empty collection;
            // without it, GetSize and the IPolygon view would enumerate null.
            this.Points = new PointCollection();
        }

        public Polygon(string value) : base(value)
        {
            this.Points = new PointCollection();
        }

        #region IPolygon Members
        List<DorviRo._Point> DorviRo.Annotation.IPolygon.Points
        {
            get
            {
                // Builds a new list on every read, so editing the returned list does not change
                // Points.
                List<DorviRo._Point> newPoints = new List<DorviRo._Point>();
                foreach (var item in Points)
                {
                    newPoints.Add(new DorviRo._Point(item.X, item.Y));
                }
                return newPoints;
            }

        }

        #endregion IPolygon Members

        public Point? ContentCenter
        {
            get { return (Point?)GetValue(ContentCenterProperty); }
            set { SetValue(ContentCenterProperty, value); }
        }

        public static readonly DependencyProperty ContentCenterProperty =
          DependencyProperty.Register("ContentCenter", typeof(Point?), typeof(C1.Xaml.Chart.Annotation.Polygon), new PropertyMetadata(null));

        Nullable<DorviRo._Point> DorviRo.Annotation.IPolygon.ContentCenter
        {
            get
            {
                if (this.ContentCenter != null)
                {
                    return new Nullable<DorviRo._Point>(new DorviRo._Point(ContentCenter.Value.X, ContentCenter.Value.Y));
                }
                return null;
            }
            set
            {
                // A null value clears ContentCenter; otherwise X and Y are copied into a
                // Windows.Foundation.Point.
                if (value == null)
                    this.ContentCenter = null;
                else
                    this.ContentCenter = new Point(value.Value.X, value.Value.Y);
            }
        }

        protected override DorviRo._Size GetSize()
        {
            // NaN marks a bound not yet seen, so the first vertex sets all four bounds; with no
            // vertices they stay NaN, and so does the returned size.
            double minX = double.NaN;
            double minY = double.NaN;
            double maxX = double.NaN;
            double maxY = double.NaN;

            foreach (DorviRo._Point item in this.Points.Select<Point, DorviRo._Point>(x => this.CalculatePosition(x)))
            {
                minX = double.IsNaN(minX) ? item.X : Math.Min(minX, item.X);
                minY = double.IsNaN(minY) ? item.Y : Math.Min(minY, item.Y);
                maxX = double.IsNaN(maxX) ? item.X : Math.Max(maxX, item.X);
                maxY = double.IsNaN(maxY) ? item.Y : Math.Max(maxY, item.Y);
            }

            // Example with Absolute attachment and vertices (0,0), (10,5) and (4,-3): the bounds
            // run from (0,-3) to (10,5), giving a size of 10 by 8.
            return new DorviRo._Size(maxX - minX, maxY - minY);
        }

        /// <summary>
        /// Calculates the point based on the specified attachment type.
        /// </summary>
        /// <param name="calcPoint">The evaluated point.</param>
        /// <returns>The point where the annotation is displayed.</returns>
        internal DorviRo._Point CalculatePosition(Point calcPoint)
        {
            // Starts as NaN on both axes, and that is what comes back when the mode cannot be
            // resolved, such as with no series or a point index past the data.
            DorviRo._Point cal = new DorviRo._Point(double.NaN, double.NaN);
            DorviRo._Point point = new DorviRo._Point(calcPoint.X, calcPoint.Y);
            int index = SeriesIndex;
            var flex = (C1FlexChart)Chart;
            // A SeriesIndex past the last series leaves ser null; a series without its own axes
            // falls back to the chart's X and Y axes.
            var ser = flex.Series != null && index <= flex.Series.Count - 1 ? flex.Series[index] : null;
            var axisX = ser != null ? (ser.AxisX ?? flex.AxisX) : null;
            var axisY = ser != null ? (ser.AxisY ?? flex.AxisY) : null;
            switch (this.Attachment)
            {
                case DorviRo.Annotation.AnnotationAttachment.Absolute:
                    cal = point;
                    break;
                case DorviRo.Annotation.AnnotationAttachment.DataIndex:
                    if (ser != null && axisX != null && axisY != null)
                    {
                        int pointIndex = this.PointIndex;
                        // Index 1 supplies the X values and index 0 the Y values; when there are
                        // no X values, the point index itself is converted as the X value.
                        var xs = ser.GetValues(1);
                        var ys = ser.GetValues(0);
                        if ((xs == null || pointIndex <= xs.Length - 1))
                        {
                            if ((ys != null && pointIndex <= ys.Length - 1))
                            {
                                var pos = new DorviRo._Point(
                                    xs == null ? axisX.Convert(pointIndex) : axisX.Convert(xs[pointIndex]),
                                    axisY.Convert(ys[pointIndex]));
                                // In this mode calcPoint acts as an offset added to the converted
                                // position of the data point.
                                cal.X = pos.X + calcPoint.X;
                                cal.Y = pos.Y + calcPoint.Y;
                            }
                        }
                    }
                    break;
                case DorviRo.Annotation.AnnotationAttachment.DataCoordinate:
                    if (ser != null && axisX != null && axisY != null)
                    {
                        cal.X = axisX.Convert(point.X);
                        cal.Y = axisY.Convert(point.Y);
                    }
                    break;
                case DorviRo.Annotation.AnnotationAttachment.Relative:
                    {
                        // Relative mode uses the chart's own axes and needs no series, scaling
                        // each coordinate by the converted axis extent with no offset added. If
                        // AxisX converts its minimum to 50 and its maximum to 450, the range is
                        // 400 and an X of 0.25 gives 100. For Y the converted maximum is
                        // subtracted from the converted minimum.
                        var actRangeX = flex.AxisX.Convert(flex.AxisX.GetMax()) - flex.AxisX.Convert(flex.AxisX.GetMin());
                        var actRangeY = flex.AxisY.Convert(flex.AxisY.GetMin()) - flex.AxisY.Convert(flex.AxisY.GetMax());
                        cal.X = actRangeX * point.X;
                        cal.Y = actRangeY * point.Y;
                        break;
                    }
            }
            return cal;
        }

        private void Points_Changed(object sender, EventArgs e)
        {
        }
    }
}
