using System;
using System.Drawing;

namespace C1.Win.DorviRo
{
    /// <summary>
    /// Locates and measures bars, using the bar layout computed for the plot.
    /// </summary>
    internal class BarHitTester : SeriesHitTester
    {
        /// <summary>
        /// Layout of the plotted bars, looked up by x-value.
        /// </summary>
        internal p PlotLayout;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="chart">Specifies the parent chart of this chart grouping.</param>
        /// <param name="group">Specifies the ChartGroup to associate with this instance.</param>
        internal BarHitTester(ChartControl chart, ChartGroup group) : base(chart, group)
        {            
        }

		private bool IsAxisReversed
		{
			get
			{
				return this.Axes.g().f().b1();
			}
		}

		/// <summary>
		/// Return the location of a point in a chart, taken from the bounds of its bar.
		/// </summary>
		/// <param name="seriesIndex">specifies the index of the chart series.</param>
		/// <param name="pointIndex">Specifies the index of the desired point in a chart series.</param>
		/// <returns>Returns the location of the point.</returns>
		public override Point GetDefaultPixelAt(int seriesIndex, int pointIndex)
		{
			Point point = this.DefaultPixelPoint();
			// The location comes from the drawn bar, so it tracks the bar layout rather than the
			// raw data value.
			RectangleF rectangleF = this.GetSymbolBounds(seriesIndex, pointIndex);
			Rectangle rectangle = Rectangle.Round(rectangleF);
			// An empty or degenerate rectangle leaves the default point.
			if (rectangleF.Width > 0f && rectangleF.Height > 0f)
			{
				point = rectangle.Location;
				if (this.Transposed)
				{
					// Adding 1 before halving rounds the center up on odd sizes, e.g. height 5
					// gives an offset of 3.
					point.Y += (rectangle.Height + 1) / 2;
					if (!this.IsAxisReversed)
					{
						// The point is put at the bar's far end, which changes side when the axis
						// is reversed.
						point.X += rectangle.Width;
					}
				}
				else
				{
					point.X += (rectangle.Width + 1) / 2;
					if (this.IsAxisReversed)
					{
						point.Y += rectangle.Height;
					}
				}
			}
			return point;
		}

		/// <summary>
		/// Gets the axis-aligned rectangle which describes the size of a data point in a chart series.
		/// </summary>
		/// <param name="seriesIndex">Specifies the index of a chart series.</param>
		/// <param name="pointIndex">Specifies the index of a desired data point.</param>
		/// <returns>Returns a RectangleF that describes the size of the chart data point.</returns>
		public override RectangleF GetSymbolBounds(int seriesIndex, int pointIndex)
		{
			RectangleF result = RectangleF.Empty;
			aj point = base.GetDataPoint(seriesIndex, pointIndex);
			// Points outside the bounds have no bar and return an empty rectangle.
			if (!this.IsWithinBounds(point))
			{
				return result;
			}
			// The layout is only present once bars have been laid out; until then every point
			// measures as empty.
			if (this.PlotLayout == null)
			{
				return result;
			}
			double xValue = point.k();
			// Float x-values are passed through the converter before the lookup, so keys match
			// those stored in the layout.
			if (this.GetSeries(seriesIndex).X.DataType == typeof(float))
			{
				xValue = C1.Win.DorviRo.DorviRoDataConverter.a(xValue);
			}
			// The layout groups bars by x-value; either the bucket or the series' cell in it may
			// be missing, and both cases give an empty rectangle.
			p.BarBucket bucket = this.PlotLayout.a(xValue);
			if (bucket != null)
			{
				p.BarCell cell = bucket.a(seriesIndex);
				if (cell != null)
				{
					result = cell.d;
				}
			}
			return result;
		}

		/// <summary>
		/// Determine the distance between a chart series data point and a focus point. 
		/// </summary>
		/// <param name="x">The x-coordinate.</param>
		/// <param name="y">The y-coordinate.</param>
		/// <param name="focus">Specifies which coordinate should be focused on.</param>
		/// <param name="seriesIndex">The index of a chart series.</param>
		/// <param name="pointIndex">The index of a point in a chart series.</param>
		/// <returns>Return the distance.</returns>
		private double GetDistance(int x, int y, CoordinateFocusEnum focus, int seriesIndex, int pointIndex)
		{
			// Points with no bar get double.MaxValue so they can never win the search.
			double result = 1.7976931348623157E+308;
			RectangleF rectangleF = this.GetSymbolBounds(seriesIndex, pointIndex);
			if (rectangleF.IsEmpty)
			{
				return result;
			}
			double dx = 0.0;
			double dy = 0.0;
			switch (focus)
			{
			case CoordinateFocusEnum.XandYCoord:
				// Measures from the nearest edge, with corner regions using the straight-line
				// distance, e.g. 3 px left and 4 px above gives 5.
				if ((float)x < rectangleF.Left)
				{
					dx = rectangleF.Left - (float)x;
					if ((float)y < rectangleF.Top)
					{
						dy = rectangleF.Top - (float)y;
						result = Math.Sqrt(dx * dx + dy * dy);
					}
					else if ((float)y > rectangleF.Bottom)
					{
						dy = (float)y - rectangleF.Bottom;
						result = Math.Sqrt(dx * dx + dy * dy);
					}
					else
					{
						result = dx;
					}
				}
				else if ((float)x > rectangleF.Right)
				{
					dx = (float)x - rectangleF.Right;
					if ((float)y < rectangleF.Top)
					{
						dy = rectangleF.Top - (float)y;
						result = Math.Sqrt(dx * dx + dy * dy);
					}
					else if ((float)y > rectangleF.Bottom)
					{
						dy = (float)y - rectangleF.Bottom;
						result = Math.Sqrt(dx * dx + dy * dy);
					}
					else
					{
						result = dx;
					}
				}
				else if ((float)y < rectangleF.Top)
				{
					result = rectangleF.Top - (float)y;
				}
				else if ((float)y > rectangleF.Bottom)
				{
					result = (float)y - rectangleF.Bottom;
				}
				else
				{
					// A position inside the bar gives distance 0.
					result = 0.0;
				}
				break;
			case CoordinateFocusEnum.XCoord:
				// When transposed, the x-axis runs vertically, so the mouse y is compared against
				// the top and bottom.
				if (this.Transposed)
				{
					if ((float)y >= rectangleF.Top && (float)y <= rectangleF.Bottom)
					{
						dx = 0.0;
						dy = 0.0;
					}
					else
					{
						dx = Math.Abs((float)y - rectangleF.Top);
						dy = Math.Abs((float)y - rectangleF.Bottom);
					}
				}
				else if ((float)x >= rectangleF.Left && (float)x <= rectangleF.Right)
				{
					dx = 0.0;
					dy = 0.0;
				}
				else
				{
					dx = Math.Abs((float)x - rectangleF.Left);
					dy = Math.Abs((float)x - rectangleF.Right);
				}
				// Outside the bar, the smaller gap to its two edges is the distance.
				if (dx < dy)
				{
					result = dx;
				}
				else
				{
					result = dy;
				}
				break;
			case CoordinateFocusEnum.YCoord:
				// When transposed, the y-axis runs horizontally, so the mouse x is compared
				// against the left and right edges.
				if (this.Transposed)
				{
					if ((float)x >= rectangleF.Left && (float)x <= rectangleF.Right)
					{
						dx = 0.0;
						dy = 0.0;
					}
					else
					{
						dx = Math.Abs((float)x - rectangleF.Left);
						dy = Math.Abs((float)x - rectangleF.Right);
					}
				}
				else if ((float)y >= rectangleF.Top && (float)y <= rectangleF.Bottom)
				{
					dx = 0.0;
					dy = 0.0;
				}
				else
				{
					dx = Math.Abs((float)y - rectangleF.Top);
					dy = Math.Abs((float)y - rectangleF.Bottom);
				}
				if (dx < dy)
				{
					result = dx;
				}
				else
				{
					result = dy;
				}
				break;
			}
			return result;
		}

		/// <summary>
		/// Find the nearest chart data point to the specified coordinate.
		/// </summary>
		/// <param name="x">The x-coordinate.</param>
		/// <param name="y">The y-coordinate.</param>
		/// <param name="focus">Specifies which coordinate should be focused on.</param>
		/// <param name="seriesIndex">Specifies the index of a chart series; if it is out of range, all chart series are searched. Receives the index of the series found.</param>
		/// <param name="pointIndex">Calculated index of a point in a chart series.</param>
		/// <param name="distance">Calculated distance.</param>
		/// <returns>Returns True is success. Otherwise False.</returns>
		public override bool TryHitTest(int x, int y, CoordinateFocusEnum focus, ref int seriesIndex, out int pointIndex, out int distance)
		{
			bool result = false;
			pointIndex = -1;
			distance = -1;
			double minDistance = 1.7976931348623157E+308;
			double currentDistance = 0.0;
			int seriesEnd = this.SourceSeries().Count;
			int current = 0;
			int requestedSeries = -1;
			if (seriesIndex >= 0 && seriesIndex < seriesEnd)
			{
				// The requested series is kept apart from current so the 3D search below gets the
				// caller's original request, not the series found here.
				requestedSeries = (current = seriesIndex);
				seriesEnd = seriesIndex + 1;
			}
			bool hasPathShapes = this.Polygons3D != null && this.Polygons3D.Count > 0 && this.Polygons3D.a(0) is PathShape;
			bool multiRow = this.Polygons3D != null && this.Polygons3D.Count > 0 && this.OwnerGroup.Bar.MultiRow && !this.OwnerGroup._isStacked;
			bool shapedBars = this.OwnerGroup.Bar.Appearance == BarAppearanceEnum.Cone || this.OwnerGroup.Bar.Appearance == BarAppearanceEnum.Pyramid;
			// Path shapes, multi-row unstacked 3D bars and cone or pyramid bars are not searched
			// by rectangle; only the shape search below handles them.
			if (!hasPathShapes && !multiRow && !shapedBars)
			{
				while (current < seriesEnd)
				{
					ChartDataSeries series = this.SourceSeries()[current];
					aj[] points = series.PointData.l();
					int count = points.Length;
					for (int i = 0; i < count; i++)
					{
						aj point = points[i];
						if (!series.IsHole(point.k()) && !series.IsHole(point.j()))
						{
							currentDistance = this.GetDistance(x, y, focus, current, i);
							// Strict less-than keeps the first bar found when distances tie.
							if (currentDistance < minDistance)
							{
								seriesIndex = current;
								pointIndex = i;
								minDistance = currentDistance;
								result = true;
							}
						}
					}
					current++;
				}
				if (result)
				{
					distance = (int)Math.Round(minDistance);
				}
			}
			// An exact hit of distance 0 skips the shape search; otherwise the shapes are searched
			// using the best rectangle distance so far, and a shape hit replaces the rectangle
			// result.
			if (this.Polygons3D != null && distance != 0)
			{
				int hitSeries = requestedSeries;
				int hitPoint;
				int hitDistance;
				if (this.Polygons3D.a(x, y, minDistance, ref hitSeries, out hitPoint, out hitDistance))
				{
					seriesIndex = hitSeries;
					pointIndex = hitPoint;
					distance = hitDistance;
					result = true;
				}
			}
			return result;
		}
    }
}
