/*
 * Stores a polygon's vertices as an observable collection of CGPoint and measures the polygon by
 * mapping each vertex into chart coordinates. GetSize runs every vertex through CalculatePosition,
 * which reads Attachment, SeriesIndex and PointIndex from the base along with the chart's series
 * and axes, then returns the bounding-box width and height. CalculatePosition needs Chart to be a
 * FlexChart. The IPolygon view builds a new list on every read, so edits to that list never reach
 * Points.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CoreGraphics;
using Foundation;
using UIKit;
using C1.iOS.Core;

namespace C1.iOS.Chart.Annotation
{
    /// <summary>
    /// Represents a polygon in the annotation layer.
    /// </summary>
    public class Polygon : Shape, IPolygon
    {
        /// <summary>
        /// Identifies the <see cref="Points"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PointsProperty =
            DependencyPropertyEx.Register<Polygon, ObservableCollection<CGPoint>>(p => p.Points, null, onChanged: null);

        public Polygon() : base()
        {
	        // Each constructor starts with an empty collection, so Points is not null unless a
	        // caller assigns null.
	        Points = new ObservableCollection<CGPoint>();
        }

        public Polygon(string value) : base(value)
        {
			Points = new ObservableCollection<CGPoint>();
        }

	    /// <summary>
	    /// Gets or sets a collection of points as vertices of the <see cref="Polygon"/>.
	    /// </summary>
	    public ObservableCollection<CGPoint> Points
		{
			get { return (ObservableCollection<CGPoint>)GetValue(PointsProperty); }
			set { SetValue(PointsProperty, value); }
		}

	    List<_Point> IPolygon.Points
		{
			get
			{
				var points = new List<_Point>();
				// Each vertex is copied into a fresh _Point, so the returned list is a snapshot of
				// Points.
				foreach (var cpt in Points)
				{
					points.Add(new _Point(cpt.X, cpt.Y));
				}
				return points;
			}
		}

	    /// <summary>
	    /// Returns the measured size of the <see cref="AnnotationBase"/>, 
	    /// which is used for the layout when positioning <see cref="FlexChart"/> elements.
	    /// </summary>
	    /// <returns>The measured size of the <see cref="AnnotationBase"/>, which is used for the layout.</returns>
	    protected override _Size GetSize()
	    {
		    // NaN marks that no vertex has been seen yet, so an empty Points gives a NaN width and
		    // height.
		    double maxX = double.NaN, maxY = double.NaN, minX = double.NaN, minY = double.NaN;
		    foreach (var pt in Points.Select(x => CalculatePosition(x)))
		    {
			    minX = double.IsNaN(minX) ? pt.X : Math.Min(minX, pt.X);
			    minY = double.IsNaN(minY) ? pt.Y : Math.Min(minY, pt.Y);
			    maxX = double.IsNaN(maxX) ? pt.X : Math.Max(maxX, pt.X);
			    maxY = double.IsNaN(maxY) ? pt.Y : Math.Max(maxY, pt.Y);
		    }


		    // For example, vertices mapped to (10,40), (30,5) and (20,20) give a size of 20 by 35.
		    return new _Size(maxX - minX, maxY - minY);
	    }

	    internal _Point CalculatePosition(CGPoint calcPoint)
	    {
		    // The result stays NaN when the attachment case cannot resolve the vertex.
		    var pt = new _Point(double.NaN, double.NaN);

		    var pt0 = new _Point(calcPoint.X, calcPoint.Y);

		    var sind = SeriesIndex;
		    var chart = (FlexChart)Chart;

		    // The series is null when the chart has no series or SeriesIndex is past the last one.
		    var series = chart.Series == null || sind > chart.Series.Count - 1 ? (IChartSeries)null : chart.Series[sind];
		    // The chart's own axes are used when there is no series or the series has no axis.
		    var xaxis = series?.AxisX ?? chart.AxisX;
		    var yaxis = series?.AxisY ?? chart.AxisY;

		    switch (Attachment)
		    {
			    case AnnotationAttachment.Absolute:
				    pt = pt0;
				    break;

			    case AnnotationAttachment.DataIndex:
				    if (series != null && xaxis != null && yaxis != null)
				    {
					    var ind = PointIndex;
					    // Dimension 1 holds the X values and dimension 0 the Y values; with no X
					    // values, the index itself is converted as the X value.
					    var xs = series.GetValues(1);
					    var ys = series.GetValues(0);
					    if ((xs == null || ind <= xs.Length - 1) && (ys != null && ind <= ys.Length - 1))
					    {
						    var pt2 = new _Point(xs == null ? xaxis.Convert(ind) : xaxis.Convert(xs[ind]), yaxis.Convert(ys[ind]));

						    // The vertex acts as a pixel offset from the converted data point; for
						    // example, it is added to yaxis.Convert(ys[2]) when PointIndex is 2.
						    pt.X = pt2.X + calcPoint.X;
						    pt.Y = pt2.Y + calcPoint.Y;
					    }
				    }
				    break;

				case AnnotationAttachment.DataCoordinate:
					if (series != null && xaxis != null && yaxis != null)
					{
						// Here the vertex is a pair of data values converted by the axes.
						pt.X = xaxis.Convert(pt0.X);
						pt.Y = yaxis.Convert(pt0.Y);
					}
					break;

                case AnnotationAttachment.Relative:
			    {
				    var wt = chart.AxisX.Convert(chart.AxisX.Max) - chart.AxisX.Convert(chart.AxisX.Min);
                    // Min is taken minus Max, so the height is positive when larger values map
                    // higher on screen.
                    var ht = chart.AxisY.Convert(chart.AxisY.Min) - chart.AxisY.Convert(chart.AxisY.Max);
				    // The vertex is a fraction of the axis extents; for example, 0.5 across a
				    // 400-pixel span gives 200.
				    pt.X = wt * pt0.X;
				    pt.Y = ht * pt0.Y;
			    }
				    break;
            }

		    return pt;
	    }

	    void Points_Changed(object sender, EventArgs e)
	    {
	    }
    }
}
