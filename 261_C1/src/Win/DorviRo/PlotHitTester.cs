/*
 * Maps between data coordinates and pixels for one chart group, and finds the data point, bar or
 * series line nearest to a pixel. SetTransform stores the scale and origin, swapping them for
 * horizontal charts, then calls UpdateBounds to read the axis ranges. Every later conversion and
 * range test reads those fields, so SetTransform must run first; until then the ranges stay NaN
 * and every range test fails. Hit testing uses the cached seriesPoints when they exist and
 * otherwise walks each series' point data, testing bar-style histograms as bars and then as
 * outlines. In 3D views, a group offset shifts pixel positions, and the iPlotCache members read
 * the cached pixel points and cached histogram data.
 */
using System;
using System.Drawing;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// The PlotHitTester class calculate the positions of all scatter points.
	/// </summary>
	internal class PlotHitTester : PlotBase, iPlotCache
	{
		/// <summary>
		/// True for horizontal charts, where data X runs along the vertical pixel axis and data Y
		/// along the horizontal one, so the pair is swapped between data and pixel order.
		/// </summary>
		private bool _isHorz;
		/// <summary>
		/// Pixels per data unit along the horizontal pixel direction; yOffset is the same for the
		/// vertical pixel direction.
		/// </summary>
		private double xOffset;
		private double yOffset;
		/// <summary>
		/// Pixel origin added after scaling: _left on the horizontal pixel axis, _top on the
		/// vertical one.
		/// </summary>
		private double _left;
		private double _top;
		/// <summary>
		/// NaN makes every comparison false, so IsInsideBounds and IsWithinPlot reject all points
		/// until UpdateBounds fills these.
		/// </summary>
		private double xMinRange;
		private double xMaxRange;
		private double yMinRange;
		private double yMaxRange;
		/// <summary>
		/// Copied from the axes; when set, values pass through ConvertX/ConvertY or ScaleX/ScaleY
		/// before they are compared or scaled.
		/// </summary>
		private bool xLogReversed;
		private bool yLogReversed;
		/// <summary>
		/// Marker sizes in pixels, indexed by series and then by point; null leaves GetMarkerBounds
		/// with the base bounds.
		/// </summary>
		private int[][] _sizes;

		/// <summary>
		/// Initializes a new instance of the <see cref="PlotHitTester"/> class.
		/// </summary>
		/// <param name="model">The chart model.</param>
		/// <param name="group">The chart group.</param>
		internal PlotHitTester(ChartModel model, ChartGroup group) : base(model, group)
		{			
			// Neutral scale and NaN ranges until SetTransform supplies the real transform.
			xOffset = 1.0;
			yOffset = 1.0;
			xMinRange = double.NaN;
			xMaxRange = double.NaN;
			yMinRange = double.NaN;
			yMaxRange = double.NaN;
		}

		/// <summary>
		/// A function which is called before doing any work in a dataset.
		/// </summary>
		/// <param name="isHorz">horizontial or vertical orientation</param>
		/// <param name="xScale">scale of the first direction</param>
		/// <param name="yScale">scale of the second direction</param>
		/// <param name="xOrigin">offset of the first direction</param>
		/// <param name="yOrigin">offset of the second direction</param>
		internal void SetTransform(bool isHorz, double xScale, double yScale, double xOrigin, double yOrigin)
		{
			_isHorz = isHorz;
			// The horizontal pixel axis carries data Y on horizontal charts, so the Y scale and
			// origin go to xOffset and _left. Example: xScale 2 and yScale 3 give xOffset 3 and
			// yOffset 2.
			if (isHorz)
			{
				xOffset = yScale;
				yOffset = xScale;
				_left = yOrigin;
				_top = xOrigin;
			}
			else
			{
				xOffset = xScale;
				yOffset = yScale;
				_left = xOrigin;
				_top = yOrigin;
			}
			//Define the range of X and Y axis
			UpdateBounds();
		}

		/// <summary>
		/// Stores the reference, so later changes to the caller's arrays show up in
		/// GetMarkerBounds.
		/// </summary>
		internal void SetHitMask(int[][] sizes)
		{
			_sizes = sizes;
		}


		/// <summary>
		/// Define the range of X and Y axis
		/// </summary>
		internal void UpdateBounds()
		{
			// The X range always comes from the X axis; the Y range comes from Y or Y2, depending
			// on the group.
			xMinRange = chartModel.GetAxes().GetAxisX().GetMin();
			xMaxRange = chartModel.GetAxes().GetAxisX().GetMax();
			xLogReversed = chartModel.GetAxes().GetAxisX().IsLogReversed();

			// Only Group1 is measured against the primary Y axis; every other group uses Y2.
			if (GetOwner()._group.Equals(GetOwner()._chart.ChartGroups.Group1))
			{
				yMinRange = chartModel.GetAxes().GetAxisY().GetMin();
				yMaxRange = chartModel.GetAxes().GetAxisY().GetMax();
				yLogReversed = chartModel.GetAxes().GetAxisY().IsLogReversed();
			}
			else
			{
				yMinRange = chartModel.GetAxes().GetAxisY2().GetMin();
				yMaxRange = chartModel.GetAxes().GetAxisY2().GetMax();
				yLogReversed = chartModel.GetAxes().GetAxisY2().IsLogReversed();
			}
		}

		/// <summary>
		/// determine, if a point with the given coordinates lies within the plot area.
		/// </summary>
		/// <param name="X">x coordinate</param>
		/// <param name="Y">y coordinate</param>
		/// <returns>true: if the point with the given coordinates lies within the plot area, otherwise false</returns>
		public override bool IsWithinPlot(double X, double Y)
		{
			// A non-positive value on a log-reversed axis is rejected outright instead of being
			// converted; other values are converted and then compared inclusively against the
			// ranges.
			if (xLogReversed)
			{
				if (X > 0)
				{
					X = ConvertX(X);
				}
				else
				{
					return false;
				}
			}

			if (yLogReversed)
			{
				if (Y > 0)
				{
					Y = ConvertY(Y);
				}
				else
				{
					return false;
				}
			}

			return X >= xMinRange && X <= xMaxRange
				&& Y >= yMinRange && Y <= yMaxRange;
		}

		/// <summary>
		/// Compares raw values with no log conversion, so callers must pass values that are already
		/// in axis terms.
		/// </summary>
		internal bool IsInsideBounds(double d, double e)
		{
			return d >= xMinRange && d <= xMaxRange
				&& e >= yMinRange && e <= yMaxRange;
		}

		/// <summary>
		/// Converts log-reversed values without the positivity check that IsWithinPlot applies.
		/// </summary>
		private bool IsInsideBoundsScaled(double x, double y)
		{
			if (xLogReversed)
			{
				x = ConvertX(x);
			}

			if (yLogReversed)
			{
				y = ConvertY(y);
			}
			return IsInsideBounds(x, y);
		}

		/// <summary>
		/// x must lie in the X range, and the span from y to z must touch the Y range. With a Y
		/// range of 0..10: y=-5, z=3 gives true; y=12, z=8 gives true; y=12, z=15 gives false.
		/// </summary>
		internal bool IsInRange(double x, double y, double z)
		{
			bool retVal =
				x >= xMinRange
				&& x <= xMaxRange
				&& (y >= yMinRange ? (y <= yMaxRange || z <= yMaxRange) : z >= yMinRange);
			return retVal;
		}
		/// <summary>
		/// Applies the log mapping, then the horizontal swap, then scale and origin. A non-positive
		/// value on a log-reversed axis is set to 0 and its flag is cleared, so that coordinate
		/// skips the scale-and-origin step.
		/// </summary>
		private PlotPoint ToPixelPoint(double X, double Y)
		{
			bool doX = true;
			bool doY = true;
			if (xLogReversed)
			{
				if (X > 0)
				{
					X = ScaleX(X);
				}
				else
				{
					X = 0;
					doX = false;
				}
			}

			if (yLogReversed)
			{
				if (Y > 0)
				{
					Y = ScaleY(Y);
				}
				else
				{
					Y = 0;
					doY = false;
				}
			}
			double tmp;
			if (_isHorz)
			{
				tmp = X;
				X = Y;
				Y = tmp;
			}
			if (doX)
			{
				// Example: xOffset 2, _left 50 and X 10 give pixel 70.
				X = (xOffset * (X) + _left);
			}
			if (doY)
			{
				Y = (yOffset * (Y) + _top);
			}

			PlotPoint p = new PlotPoint(X, Y);
			return p;
		}

		/// <summary>
		/// transforms the given data coordinates to float precision screen coordinates.
		/// </summary>
		/// <param name="x">x data coordinate</param>
		/// <param name="y">y data coordinate</param>
		/// <returns>float precision screen coordinates of the given data coordinates</returns>
		public PointF TransformToPointF(double x, double y)
		{
			// Keeps fractional pixels; PlotToPixel goes through the same path but returns an
			// integer Point.
			return ToPixelPoint(x, y).ToPointF();
		}

		public override Point PlotToPixel(double x, double y)
		{
			return ToPixelPoint(x, y).ToPoint();
		}

		/// <summary>
		/// transforms the given pixel coordinates to the corresponding data coordinates.
		/// </summary>
		/// <param name="x">pixel x coordinate</param>
		/// <param name="y">pixel y coordinate</param>
		/// <returns>returns the data coordinates</returns>
		public override PlotPoint PixelToPlot(int x, int y)
		{
			// take care of the inverse mapping
			double x1, y1;
			// This is the inverse of ToPixelPoint. It undoes scale and origin first, then the
			// horizontal swap, then the log mapping.
			x1 = ((x - _left) / xOffset);
			// Reverses the forward example: pixel 70 with _left 50 and xOffset 2 gives 10.
			y1 = ((y - _top) / yOffset);
			if (_isHorz)
			{
				double tmp = x1;
				x1 = y1;
				y1 = tmp;
			}
			// The log conversion runs last, on values already back in data order.
			if (xLogReversed)
			{
				x1 = ConvertX(x1);
			}
			if (yLogReversed)
			{
				y1 = ConvertY(y1);
			}
			return new PlotPoint(x1, y1);
		}

		/// <summary>
		/// Gets the pixel position of the specified data point.
		/// </summary>
		/// <param name="x">index of the series</param>
		/// <param name="y">index of the data point</param>
		/// <returns>Pixel position of the data point</returns>
		public override Point FindNearestPoint(int x, int y)
		{
			// x is the series index and y the point index. The point is rejected if invalid, or if
			// it lies outside the ranges and the group does not allow outside points. When a cache
			// exists, Y is replaced by the cached Y before the point is converted to pixels and
			// shifted for 3D.
			PlotPoint p = GetPlotValue(x, y);
			if (!IsValid(p))
			{
				return EmptyPixel();
			}

			if (!chartGroup._allowOutside && !IsInsideBounds(p.GetX(), p.GetY()))
			{
				return EmptyPixel();
			}

			// The first cached entry with the same series and exactly the same X supplies Y; if
			// none matches, the result is an empty pixel even for a valid data point.
			if (seriesPoints != null)
			{
				int i, count;
				for (i = 0, count = seriesPoints.Count; i < count; i++)
				{
					var p1 = seriesPoints.GetPlot(i);
					if (p1.PlotIndex == x && p1.XCoord == p.GetX())
					{
						p.SetY(p1.YCoord);
						break;
					}
				}
				
				// i equals count only when the loop ran to the end without a match.
				if (i == count)
				{
					return EmptyPixel();
				}
			}

			Point d = PlotToPixel(p.GetX(), p.GetY());

			// Same 3D shift as GetGroupOffset, but each coordinate is truncated to an int.
			if (chartModel.view3D.Is3D)
			{
				if (chartGroup.Is3DPlot)
				{
					// Counts groups from the back: with Num3DGroups 3, group index 0 gives nGrp 2.
					int nGrp = chartModel.view3D.Num3DGroups - chartModel.GetGroupIndex(chartGroup) - 1;
					float offsetIdx = 0;
					if ((chartGroup.ChartType == (Chart2DTypeEnum)Chart3DTypeEnum.Bar || chartGroup.ChartType == Chart2DTypeEnum.Step || chartGroup.ChartType == Chart2DTypeEnum.Area
						 || chartGroup.ChartType == Chart2DTypeEnum.Histogram))
					{
						// num counts included series before this one and tot all included series.
						// Example: four included series and series 1 give num 1 and tot 4; stacked
						// gives offsetIdx 0.25, unstacked gives 1 - 2/4 = 0.5.
						int tot = 0, num = 0;
						for (int i = 0; i < GetSeries().Count; i++)
						{
							if (GetSeries(i).Display != SeriesDisplayEnum.Exclude)
							{
								if (i < x)
								{
									num++;
								}
								tot++;
							}
						}

						if (tot != 0)
						{
							if (chartGroup.Stacked)
							{
								offsetIdx = (float)num / (float)tot;
							}
							else
							{
								offsetIdx = 1.0f - (float)(num + 1) / (float)tot;
							}
						}
					}
					float deltax = chartModel.view3D.DeltaXG * (nGrp + offsetIdx);
					float deltay = chartModel.view3D.DeltaYG * (nGrp + offsetIdx);
					d.X = (int)(d.X + deltax);
					d.Y = (int)(d.Y + deltay);
				}
				else if (chartGroup._chart.ChartGroups.ChartGroupsCollection.IndexOf(chartGroup) != 0)
				{
					d.X = (int)(d.X + chartModel.view3D.DeltaX);
					d.Y = (int)(d.Y + chartModel.view3D.DeltaY);
				}
			}


			return d;
		}

		/// <summary>
		/// Float form of the 3D offset in FindNearestPoint, with the same series-slot fraction. It
		/// returns PointF.Empty when the view is not 3D, or for the first non-3D group;
		/// TestPolylineSegments adds it to every segment end.
		/// </summary>
		private PointF GetGroupOffset(int seriesIndex)
		{
			PointF r = PointF.Empty;

			if (chartModel.view3D.Is3D)
			{
				if (chartGroup.Is3DPlot)
				{
					int nGrp = chartModel.view3D.Num3DGroups - chartModel.GetGroupIndex(chartGroup) - 1;
					float offsetIdx = 0;
					if ((chartGroup.ChartType == (Chart2DTypeEnum)Chart3DTypeEnum.Bar || chartGroup.ChartType == Chart2DTypeEnum.Step || chartGroup.ChartType == Chart2DTypeEnum.Area
						 || chartGroup.ChartType == Chart2DTypeEnum.Histogram))
					{
						int tot = 0, num = 0;
						for (int i = 0; i < GetSeries().Count; i++)
						{
							if (GetSeries(i).Display != SeriesDisplayEnum.Exclude)
							{
								if (i < seriesIndex)
								{
									num++;
								}
								tot++;
							}
						}

						if (tot != 0)
						{
							if (chartGroup.Stacked)
							{
								offsetIdx = (float)num / (float)tot;
							}
							else
							{
								offsetIdx = 1.0f - (float)(num + 1) / (float)tot;
							}
						}
					}
					float deltax = chartModel.view3D.DeltaXG * (nGrp + offsetIdx);
					float deltay = chartModel.view3D.DeltaYG * (nGrp + offsetIdx);
					r.X = deltax;
					r.Y = deltay;
				}
				else if (chartGroup._chart.ChartGroups.ChartGroupsCollection.IndexOf(chartGroup) != 0)
				{
					r.X = chartModel.view3D.DeltaX;
					r.Y = chartModel.view3D.DeltaY;
				}
			}

			return r;
		}

		/// <summary>
		/// Shrinks the base bounds to a square of the size in _sizes, centred on the old centre and
		/// clipped to the model rectangle. Example: base 10x10 at (0,0) and size 4 give 4x4 at
		/// (3,3). A null row, a short row or a size of 0 or less keeps the base bounds.
		/// </summary>
		public override RectangleF GetMarkerBounds(int x, int y)
		{
			RectangleF retVal;
			retVal = base.GetMarkerBounds(x, y);

			if (_sizes == null)
				return retVal;
			if (retVal.IsEmpty)
				return retVal;

			// An out-of-range series index throws before any change to retVal; the exception is
			// swallowed, so the base bounds are returned.
			try
			{
				int[] sizes = _sizes[x];
				int size = 0;
				// A null row leaves size at 0, so the base bounds stand.
				if (null != _sizes[x])
				{
                    if (sizes.Length > y)
                        size = sizes[y];
                    else
                        return retVal;
				}
				if (size > 0)
				{
					retVal.X += (retVal.Width - size) / 2;
					retVal.Y += (retVal.Height - size) / 2;
					retVal.Width = size;
					retVal.Height = size;
					retVal.Intersect(chartModel._rect);
				}
			}
			catch
			{
			}
			return retVal;

		}

		/// <summary>
		/// transform the given datas set index and data point index to data coordinates
		/// </summary>
		/// <param name="datasetIndex">index of the dataset</param>
		/// <param name="pointIndex">index of the data index</param>
		/// <returns>the point computed from the data point and the center of the chart area</returns>
		public override PlotPoint PixelToPlotCentered(int datasetIndex, int pointIndex)
		{
			// Takes the model's edges to find the centre of the chart area, then hands the data
			// point and that centre to PlotBase.GetDirection.
			ChartModel ai = chartModel;

			PlotPoint p = GetDataPoint(datasetIndex, pointIndex);
			if (!IsValid(p))
			{
				return EmptyPoint();
			}

			PlotPoint p2 = new PlotPoint((ai._left + ai._right) / 2, (ai._top + ai._bottom) / 2);

			p2 = PlotBase.GetDirection(p.GetX(), p.GetY(), p2.GetX(), p2.GetY());

			return p2;
		}

		/// <summary>
		/// determine the direction perpendicular to the series at the given data point
		/// </summary>
		/// <param name="datasetIndex">index of the dataset</param>
		/// <param name="pointIndex">index of the data index</param>
		/// <returns>the unit vector perpendicular to the series at the data point</returns>
		public override PlotPoint GetPerpendicularPoint(int datasetIndex, int pointIndex)
		{
			// Takes the nearest valid point before and the nearest valid point after this one, and
			// builds a unit vector at right angles to the chord between them.
			PlotPoint p = GetDataPoint(datasetIndex, pointIndex);
			if (!IsValid(p))
			{
				return EmptyPoint();
			}

			PlotPoint point2 = EmptyPoint();

			int i;
			for (i = pointIndex; i > 0
					 && !(IsValid(point2)); )
			{
				i--;
				point2 = GetDataPoint(datasetIndex, i);
			}

			PlotPoint point3 = EmptyPoint();

			for (i = pointIndex; i < GetSeries(datasetIndex).PointData.Length - 1
					 && !(IsValid(point3)); )
			{
				i++;
				point3 = GetDataPoint(datasetIndex, i);
			}

			// Two neighbours that compare the same, such as both left empty around a lone valid
			// point, give no direction.
			if (point2.IsSameAs(point3))
			{
				return EmptyPoint();
			}

			// A missing neighbour is replaced by the point itself, so the chord runs from the
			// point to the neighbour that exists.
			if (!IsValid(point2))
			{
				point2 = p;
			}
			else if (!IsValid(point3))
			{
				point3 = p;
			}

			// point3 now holds the chord vector from the previous neighbour to the next one.
			point3.SetX(point3.GetX() - point2.GetX());
			point3.SetY(point3.GetY() - point2.GetY());

			double angle1 = Math.Atan2(point3.GetY(), point3.GetX());
			double angle2 = Math.Atan2(p.GetY() - point2.GetY(), p.GetX() - point2.GetX());

			// Rotates the chord by a quarter turn toward the side the point lies on. Example:
			// neighbours (0,0) and (2,0) with the point at (1,1) give angle1 0 and angle2 π/4, so
			// the result is about (0,1).
			if (angle2 >= angle1)
			{
				angle1 += Math.PI/2;
			}
			else
			{
				angle1 -= Math.PI/2;
			}


			// p is reused to hold the unit vector, so the result is a direction, not a position.
			p.SetX(Math.Cos(angle1));
			p.SetY(Math.Sin(angle1));



			return p;
		}

		/// <summary>
		/// determine the data point, which is the closest to the given pixel position, using the cached series points
		/// </summary>
		/// <param name="x">pixel x coordinate</param>
		/// <param name="y">pixel y coordinate</param>
		/// <param name="coordinates">the coordinates to take into account</param>
		/// <param name="plotIndex">index of the series</param>
		/// <param name="serieIndex">index of the nearest data point</param>
		/// <param name="pointIndex">distance to the nearest data point</param>
		/// <returns>true, if a data point was found</returns>
		public virtual bool HitTestFocused(int x, int y,
							 CoordinateFocusEnum coordinates,
							 ref int plotIndex, out int serieIndex, out int pointIndex)
		{
			// Walks the cached entries in order; each series' entries must be contiguous, because
			// the histogram block scan relies on it. Despite the parameter docs, serieIndex
			// receives the data point index and pointIndex the rounded pixel distance.
			bool foundPoint = false;
			serieIndex = -1;
			pointIndex = -1;

			// examine the series by the given xpixel,ypixel
			PlotPoint p = PixelToPlot(x, y);
			PlotPoint cl = EmptyPoint();
			double minVal = Double.MaxValue;
			double val = 0.0;
			// 0 means not yet checked and 1 means a bar-style histogram was met. -1 is set at the
			// first entry whose series is not one, and from then on no series is checked for
			// histograms.
			int histogramCount = 0;
			int pointPlot = -1;
			int n = seriesPoints.Count;
			SeriesPointEntry point = null;

			for (int i = 0; i < n; i++)
			{
				point = seriesPoints.GetPlot(i);

				// A non-negative plotIndex restricts the search to that series.
				if (plotIndex >= 0 && point.PlotIndex != plotIndex)
				{
					continue;
				}

				if (histogramCount >= 0)
				{
					ChartDataSeries sd = GetSeries()[point.PlotIndex];
					if (sd._isHistogram)
					{
						DisplayTypeEnum histType = sd.Histogram.DisplayType;

						if (!histType.Equals(DisplayTypeEnum.FrequencyGraph))
						{
							histogramCount = 1;
							// j keeps the start of the block, so a segment index from the outline
							// test maps back to a cache position as j plus that index.
							int j = i;
							int k = i + 1;
							SeriesPointEntry nextPoint = null;
							
							// k stops at the first entry of another series, or at n.
							for (; k < n; k++)
							{
								nextPoint = seriesPoints.GetPlot(k);
								if (nextPoint.PlotIndex != point.PlotIndex)
								{
									break;
								}
							}

							// Copies the series' cached coordinates into ap and advances i to k.
							PlotPoint[] ap = new PlotPoint[k-i];
							int l = 0;
							for (; i < k; i++)
							{
								nextPoint = seriesPoints.GetPlot(i);
								ap[l].SetX(nextPoint.XCoord);
								ap[l].SetY(nextPoint.YCoord);
								l++;
							}
							// Steps back so that the loop's i++ lands on k, the first entry of the
							// next series; at n the loop ends anyway.
							if (i > 0 && i < n)
							{
								i--; //--i must be there for the other methods to be right.
							}

							// On a bar hit, the bar test is repeated on the series' own point data
							// with X focus, so the bar index refers to the series data and the
							// distance is 0.
							if (TestHistogramBars(p, sd, coordinates, ap, point.PlotIndex, ref serieIndex, ref pointIndex))
							{
								plotIndex = point.PlotIndex;
								ap = sd.PointData.GetPlotPoints();
								return TestHistogramBars(p, sd, CoordinateFocusEnum.XCoord, ap, plotIndex, ref serieIndex, ref pointIndex);
							}
							// Passing keepIndex true leaves the raw segment index in serieIndex.
							if (TestHistogramOutline(x, y, sd, p, point.PlotIndex, coordinates, ap, ref minVal, ref k, ref serieIndex, true))
							{
								pointPlot = j + serieIndex;
								foundPoint = true;
							}
							continue;
						}
					}

					histogramCount = -1;
				}
				// Ordinary points are compared in data units weighted by the offsets. XandY keeps
				// the squared sum; for example, vertical offsets 2 and 3 with point (5,4) and
				// target (4,2) give 2²+6² = 40.
				if (IsInsideBoundsScaled(point.XCoord, point.YCoord))
				{
					switch (coordinates)
					{
						case CoordinateFocusEnum.XandYCoord: // XandY m_pointer-coordinates
							if (_isHorz)
							{
								if (xLogReversed)
								{
									cl.SetX((point.YCoord - ScaleX(p.GetY())) * xOffset);
								}
								else
								{
									cl.SetX((point.YCoord - p.GetY()) * xOffset);
								}
								if (yLogReversed)
								{
									cl.SetY((point.XCoord - ScaleY(p.GetX())) * yOffset);
								}
								else
								{
									cl.SetY((point.XCoord - p.GetX()) * yOffset);
								}
							}
							else
							{
								if (xLogReversed)
								{
									cl.SetX((point.XCoord - ScaleX(p.GetX())) * xOffset);
								}
								else
								{
									cl.SetX((point.XCoord - p.GetX()) * xOffset);
								}
								if (yLogReversed)
								{
									cl.SetY((point.YCoord - ScaleY(p.GetY())) * yOffset);
								}
								else
								{
									cl.SetY((point.YCoord - p.GetY()) * yOffset);
								}
							}
							val = cl.GetX() * cl.GetX() + cl.GetY() * cl.GetY();
							break;
						case CoordinateFocusEnum.XCoord: // only X-coordinates
							// The X-only and Y-only values stay in data units; they are scaled to
							// pixels after the loop.
							if (xLogReversed)
							{
								val = Math.Abs(point.XCoord - ScaleX(p.GetX()));
							}
							else
							{
								val = Math.Abs(point.XCoord - p.GetX());
							}
							break;
						case CoordinateFocusEnum.YCoord: // only Y-coordinates
							if (yLogReversed)
							{
								val = Math.Abs(point.YCoord - ScaleY(p.GetY()));
							}
							else
							{
								val = Math.Abs(point.YCoord - p.GetY());
							}
							break;
					}
					// Strictly less, so ties keep the earlier entry.
					if (val < minVal)
					{
						pointPlot = i;
						minVal = val;
						foundPoint = true;
					}
				}
			}
			// Turns the winner into pixels: XandY takes the square root, for example √40 ≈ 6.3 and
			// then 6. X or Y focus multiplies by the offset of the pixel direction carrying that
			// data axis; for example xOffset 2 and 1.4 give 2.8 and then 3.
			if (foundPoint)
			{
				switch (coordinates)
				{
					case CoordinateFocusEnum.XandYCoord: // XandY m_pointer-coordinates
						minVal = Math.Sqrt(minVal);
						break;
					case CoordinateFocusEnum.XCoord: // only X-coordinates
						if (_isHorz)
						{
							minVal = Math.Abs(yOffset * minVal);
						}
						else
						{
							minVal = Math.Abs(xOffset * minVal);
						}
						break;
					case CoordinateFocusEnum.YCoord: // only Y-coordinates
						if (_isHorz)
						{
							minVal = Math.Abs(xOffset * minVal);
						}
						else
						{
							minVal = Math.Abs(yOffset * minVal);
						}
						break;
				}
				pointIndex = (int)Math.Round(minVal);
			}

			// No winning cache entry, so there is nothing to resolve into a data point index.
			if (pointPlot < 0 || pointPlot >= seriesPoints.Count)
			{
				return foundPoint;
			}
			
			point = seriesPoints.GetPlot(pointPlot);
				
			plotIndex = point.PlotIndex;
			ChartDataSeries retSD = GetSeries()[plotIndex];
			PlotPoint[] data = retSD.PointData.GetPlotPoints();
			if (histogramCount > 0)
			{
				// Frequency-graph data is converted so that indices match the drawn points. A
				// bar-style histogram reruns the outline test on the series data to set
				// serieIndex; pointPlot is only a ref sink there.
				if (retSD.Histogram.DisplayType.Equals(DisplayTypeEnum.FrequencyGraph))
					data = HistogramPointConverter.Convert(data, retSD);
				else
				{
					pointPlot = plotIndex;
					TestHistogramOutline(x, y, retSD, p, plotIndex, CoordinateFocusEnum.XCoord,
								 data, ref minVal, ref pointPlot, ref serieIndex, false);
					return foundPoint;
				}
			}
			int cnt = data.Length;
			// The bounds test looks at the cached entry, so once it passes, matching is by exact X
			// alone and the first match wins.
			for (pointPlot = 0; pointPlot < cnt; pointPlot++)
			{
				if (data[pointPlot].GetX() == point.XCoord 
					 && IsInsideBounds(point.XCoord, point.YCoord))
				{
					serieIndex = pointPlot;
					break;
				}
			}
			return foundPoint;
		}


		/// <summary>
		/// First a quick reject: Y focus needs pt.Y at or above the axis minimum, and other focuses
		/// need pt.X between the first and last X. Bar i spans points[i].X to points[i+1].X
		/// exclusive, with height points[i].Y. Example: X 0,1,2 and Y 5,3,0 with pt (1.5,2), XandY
		/// focus and minimum 0 give bar 1 at distance 0.
		/// </summary>
		private bool TestHistogramBars(PlotPoint pt, ChartDataSeries series, CoordinateFocusEnum coordinates,
								   PlotPoint[] points, int plotIndex,
								   ref int barIndex, ref int distance)
		{
			double mmin = axisY.GetMin();
            
            if (points == null)
            {
                return false;
            }

            if (coordinates.Equals(CoordinateFocusEnum.YCoord))
			{
                if (pt.GetY() < mmin)
                {
                    return false;
                }
            }
            else if (pt.GetX() < points[0].GetX()
                || pt.GetX() > points[points.Length - 1].GetX())
            {
                return false;
            }


			bool flag = false;

			for (int i = 0; i < points.Length - 1; i++)
			{
                if (IsInsideBounds(points[i].GetX(), points[i].GetY()))
                {
                    if (coordinates.Equals(CoordinateFocusEnum.YCoord))
                    {
                        // Y focus ignores X: the first in-range bar whose top reaches pt.Y wins,
                        // tested against 0 rather than the axis minimum.
                        flag = pt.GetY() >= 0 && pt.GetY() <= points[i].GetY();
                    }
                    else if (pt.GetX() > points[i].GetX()
                        && pt.GetX() < points[i + 1].GetX())
                    {
                        if (coordinates.Equals(CoordinateFocusEnum.XCoord))
                        {
                            flag = true;
                        }
                        else if (coordinates.Equals(CoordinateFocusEnum.XandYCoord))
                        {
                            flag = pt.GetY() >= mmin && pt.GetY() <= points[i].GetY();
                        }
                    }
                    if (flag)
                    {
                        barIndex = i;
                        distance = 0;
                        break;
                    }
                }
			}
			return flag;
		}

        /// <summary>
        /// Compares two pixel polylines: a copy of the points with every Y after the first set to
        /// the axis minimum, and the converted histogram outline. The closer one wins, and its
        /// segment index and distance are reported when they beat minDistance.
        /// </summary>
        private bool TestHistogramOutline(int x, int y,
                                 ChartDataSeries series, PlotPoint pt,
                                 int plotIndex, CoordinateFocusEnum coordinates,
                                 PlotPoint[] points, ref double minDistance, ref int nearestPlot,
                                 ref int nearestPoint, bool keepIndex)
        {
            bool flag = false;
            if (points == null)
            {
                return false;
            }
            double num5 = axisY.GetMin();

            PlotPoint[] retVal = (PlotPoint[])points.Clone();
            for (int i = 1; i < retVal.Length; i++)
            {
                retVal[i].SetY(num5);
            }
            points = HistogramPointConverter.Convert(points, series);
            int num = -1;
            int num2 = -1;
            double num3 = Double.MaxValue;
            double num4 = Double.MaxValue;
            if (!TestPolylineSegments(x, y, series, retVal, ref num4, ref num2))
            {
                num4 = Double.MaxValue;
            }
            if (!TestPolylineSegments(x, y, series, points, ref num3, ref num))
            {
                num3 = Double.MaxValue;
            }
            if (num3 < num4)
            {
                if (keepIndex == false)
                {
                    // With keepIndex false, an outline segment index becomes a bar index: even n
                    // becomes n/2. Odd n goes to (n+1)/2 when pt.X is at or left of points[n].X,
                    // else n/2; for example n=3 gives 2 or 1.
                    if ((num & 1) == 0)
                    {
                        num /= 2;
                    }
                    else if (pt.GetX() <= points[num].GetX())
                    {
                        num = (num + 1) / 2;
                    }
                    else
                    {
                        num /= 2;
                    }
                }
            }
            else
            {
                // The baseline copy was closer, so its distance and segment index are used
                // unchanged.
                num3 = num4;
                num = num2;
            }
            // Brings the pixel distance into the caller's units: XandY is squared to match
            // HitTestFocused's squared sums, and X or Y focus is divided by the matching offset
            // back into data units. A zero offset gives MaxValue, which never wins.
            switch (coordinates)
            {
                case CoordinateFocusEnum.XandYCoord: // XandY m_pointer-coordinates
                    num3 *= num3;
                    break;
                case CoordinateFocusEnum.XCoord: // only X-coordinates
                    num3 = _isHorz ? yOffset == 0 ? Double.MaxValue : num3 / yOffset : xOffset == 0 ? Double.MaxValue : num3 / xOffset;
                    break;
                case CoordinateFocusEnum.YCoord: // only Y-coordinates
                    num3 = _isHorz ? xOffset == 0 ? Double.MaxValue : num3 / xOffset : yOffset == 0 ? Double.MaxValue : num3 / yOffset;
                    break;
            }
            // Writes the results only when they beat the caller's current minimum; nearestPlot
            // receives the series index.
            if (num3 < minDistance)
            {
                nearestPlot = plotIndex;
                nearestPoint = num;
                minDistance = num3;
                flag = true;
            }
            return flag;
        }

		/// <summary>
		/// Uses the cache path when seriesPoints exists. Otherwise it walks every series, or only
		/// plotIndex when that is a valid index, and skips hidden series, holes and out-of-range
		/// points. Bar-style histograms are tested as bars and then as outlines; other histograms
		/// are converted first.
		/// </summary>
		public override bool HitTest(int x, int y, CoordinateFocusEnum coordinates, ref int plotIndex, out int serieIndex, out int pointIndex)
		{
			if (seriesPoints != null)
			{
				return HitTestFocused(x, y, coordinates, ref plotIndex, out serieIndex, out pointIndex);
			}

			bool retVal = false;

			serieIndex = -1;
			pointIndex = -1;
			PlotPoint p = PixelToPlot(x, y);
			PlotPoint cl = EmptyPoint();

			double minVal = Double.MaxValue;
			double val = 0.0;
			int n = GetSeries().Count;
			int i = 0;
			// Example: plotIndex 2 with five series tests only series 2; -1 or 5 tests all of
			// them.
			if (plotIndex >= 0 && plotIndex < n)
			{
				i = plotIndex;
				n = plotIndex + 1;
			}

			for (; i < n; i++)
			{
				ChartDataSeries d = GetSeries()[i];
				if (IsSeriesVisible(d))
				{
					PlotPoint[] ap = d.PointData.GetPlotPoints();
					if (d._isHistogram)
					{
						var displayType = d.Histogram.DisplayType;

						if (displayType.Equals(DisplayTypeEnum.Histogram) || displayType.Equals(DisplayTypeEnum.SteppedFrequencyGraph))
						{
							if (TestHistogramBars(p, d, coordinates, ap, i, ref serieIndex, ref pointIndex))
							{
								plotIndex = i;
								// A bar hit returns at once, with serieIndex set to the bar and
								// pointIndex to 0.
								return true;
							}
							// plotIndex and serieIndex are passed as sinks, so they change only
							// when the outline beats the current minimum.
							if (TestHistogramOutline(x, y, d, p, i, coordinates, ap, ref minVal, ref plotIndex, ref serieIndex, false))
							{
								retVal = true;
							}
							continue;
						}
						else
						{
							ap = HistogramPointConverter.Convert(ap, d);
						}
					}
					int cnt = ap.Length;
					for (int j = 0; j < cnt; j++)
					{
						PlotPoint point = ap[j];
						if (!d.IsHole(point.GetX()) && !d.IsHole(point.GetY())
							&& IsInsideBounds(point.GetX(), point.GetY()))
						{
							switch (coordinates)
							{
								case CoordinateFocusEnum.XandYCoord: // XandY m_pointer-coordinates
									if (_isHorz)
									{
										// On a log-reversed axis, the distance term is ScaleX of
										// the ratio between the point and the target, times the
										// offset, rather than a difference.
										if (xLogReversed)
										{
											cl.SetX(ScaleX(point.GetY() / p.GetY()) * xOffset);
										}
										else
										{
											cl.SetX((point.GetY() - p.GetY()) * xOffset);
										}
										if (yLogReversed)
										{
											cl.SetY(ScaleY(point.GetX() / p.GetX()) * yOffset);
										}
										else
										{
											cl.SetY((point.GetX() - p.GetX()) * yOffset);
										}
									}
									else
									{
										if (xLogReversed)
										{
											cl.SetX(ScaleX(point.GetX() / p.GetX()) * xOffset);
										}
										else
										{
											cl.SetX((point.GetX() - p.GetX()) * xOffset);
										}
										if (yLogReversed)
										{
											cl.SetY(ScaleY(point.GetY() / p.GetY()) * yOffset);
										}
										else
										{
											cl.SetY((point.GetY() - p.GetY()) * yOffset);
										}
									}
									val = cl.GetX() * cl.GetX() + cl.GetY() * cl.GetY();
									break;
								case CoordinateFocusEnum.XCoord: // only X-coordinates
									if (xLogReversed)
									{
										val = Math.Abs(ScaleX(point.GetX() / p.GetX()));
									}
									else
									{
										val = Math.Abs(point.GetX() - p.GetX());
									}
									break;
								case CoordinateFocusEnum.YCoord: // only Y-coordinates
									if (yLogReversed)
									{
										val = Math.Abs(ScaleY(point.GetY() / p.GetY()));
									}
									else
									{
										val = Math.Abs(point.GetY() - p.GetY());
									}
									break;
							}
							// Strictly less, so ties keep the earlier series and point.
							if (val < minVal)
							{
								plotIndex = i;
								serieIndex = j;
								minVal = val;
								retVal = true;
							}
						}
					}
				}
			}
			if (retVal)
			{
				// Same pixel conversion and rounding as in HitTestFocused, giving the distance in
				// pointIndex.
				switch (coordinates)
				{
					case CoordinateFocusEnum.XandYCoord: // XandY m_pointer-coordinates
						minVal = Math.Sqrt(minVal);
						break;
					case CoordinateFocusEnum.XCoord: // only X-coordinates
						if (_isHorz)
						{
							minVal = Math.Abs(yOffset * minVal);
						}
						else
						{
							minVal = Math.Abs(xOffset * minVal);
						}
						break;
					case CoordinateFocusEnum.YCoord: // only Y-coordinates
						if (_isHorz)
						{
							minVal = Math.Abs(xOffset * minVal);
						}
						else
						{
							minVal = Math.Abs(yOffset * minVal);
						}
						break;
				}
				pointIndex = (int)Math.Round(minVal);
			}
			return retVal;
		}

		/// <summary>
		/// Determines the distance of the given pixel position to the lines of a series.
		/// </summary>
		/// <param name="x">pixel x coordinate</param>
		/// <param name="y">pixel y coordinate</param>
		/// <param name="seriesIndex">index of the series</param>
		/// <param name="distance">smallest distance found so far</param>
		/// <returns>true, if a closer segment was found</returns>
		public bool TestSeriesDistance(int x, int y, int seriesIndex, ref double distance)
		{
			// The polyline depends on the chart: step charts go through StepPointConverter,
			// histograms through HistogramPointConverter, and other charts use the raw points. A
			// hidden series returns false and leaves distance untouched.
			bool retVal = false;
			int cnt = -1;
			ChartDataSeries d = GetSeries()[seriesIndex];
			if (IsSeriesVisible(d))
			{
				PlotPoint[] p = d.PointData.GetPlotPoints();
                if (chartGroup.ChartType == Chart2DTypeEnum.Step)
                {
                    p = StepPointConverter.Convert(p, d);
                }
                else if (d._isHistogram)
                {
                    p = HistogramPointConverter.Convert(p, d);
                }

				retVal = TestPolylineSegments(x, y, d, p, ref distance, ref cnt);
			}
			return retVal;
		}

        /// <summary>
        /// Converts each pair of consecutive points to pixels, adds the group offset and measures
        /// the distance from (x,y) to the segment. distance and segmentIndex change only on a
        /// strictly smaller result.
        /// </summary>
        public bool TestPolylineSegments(int x, int y, ChartDataSeries series, PlotPoint[] points, ref double distance, ref int segmentIndex)
        {

            bool flag = false;
			int length = points.Length;
            PointF retVal2 = GetGroupOffset(GetSeries().IndexOf(series));
            for (int i = 0; i < length - 1; i++)
            {
                PlotPoint point = points[i];
                PlotPoint point2 = points[i + 1];

                bool hole1 = series.IsHole(point.GetX()) || series.IsHole(point.GetY());
                bool hole2 = series.IsHole(point2.GetX()) || series.IsHole(point2.GetY());
                // When one end is a hole, the segment collapses onto the other end, so only that
                // point's distance counts; when both ends are holes, the pair is skipped.
                if (hole1 && !hole2)
                {
                    point = point2;
                }
                else if (!hole1)
                {
                    if (hole2)
                        point2 = point;
                }
                if (!hole1 || !hole2)
                {
                    double num12;
                    double num13;
                    // num12 and num13 save data X before SetX overwrites it, because on horizontal
                    // charts data Y becomes pixel X and data X becomes pixel Y.
                    if (_isHorz)
                    {
                        num12 = point.GetX();
                        num13 = point2.GetX();
                        if (yLogReversed)
                        {
                            point.SetX((ScaleX(point.GetY()) * xOffset) + _left);
                            point2.SetX((ScaleX(point2.GetY()) * xOffset) + _left);
                        }
                        else
                        {
                            point.SetX((point.GetY() * xOffset) + _left);
                            point2.SetX((point2.GetY() * xOffset) + _left);
                        }
                        if (xLogReversed)
                        {
                            point.SetY((ScaleY(num12) * yOffset) + _top);
                            point2.SetY((ScaleY(num13) * yOffset) + _top);
                        }
                        else
                        {
                            point.SetY((num12 * yOffset) + _top);
                            point2.SetY((num13 * yOffset) + _top);
                        }
                    }
                    else
                    {
                        if (xLogReversed)
                        {
                            point.SetX((ScaleX(point.GetX()) * xOffset) + _left);
                            point2.SetX((ScaleX(point2.GetX()) * xOffset) + _left);
                        }
                        else
                        {
                            // Example: xOffset 2, _left 50 and X 10 give pixel 70.
                            point.SetX((point.GetX() * xOffset) + _left);
                            point2.SetX((point2.GetX() * xOffset) + _left);
                        }
                        if (yLogReversed)
                        {
                            point.SetY((ScaleY(point.GetY()) * yOffset) + _top);
                            point2.SetY((ScaleY(point2.GetY()) * yOffset) + _top);
                        }
                        else
                        {
                            point.SetY((point.GetY() * yOffset) + _top);
                            point2.SetY((point2.GetY() * yOffset) + _top);
                        }
                    }
                    // translate to relative
                    if (!retVal2.IsEmpty)
                    {
                        point.SetX(point.GetX() + retVal2.X);
                        point.SetY(point.GetY() + retVal2.Y);
                        point2.SetX(point2.GetX() + retVal2.X);
                        point2.SetY(point2.GetY() + retVal2.Y);
                    }
					// Distance from the pixel (x,y) to the segment between the two transformed
					// ends, in pixels.
					double num14 = C1.Win.DorviRoBase.GeometryHelper.DistanceToSegment(point.GetX(), point.GetY(), point2.GetX(), point2.GetY(), x, y);
					if (num14 < distance)
					{
						distance = num14;
						segmentIndex = i;
						flag = true;
					}
				}
			}
			return flag;
		}

		/// <summary>
		/// determine the series whose line is the closest to the given pixel position, using the cached series points
		/// </summary>
		/// <param name="x">pixel coordiante</param>
		/// <param name="y">pixel coordinate</param>
		/// <param name="plotIndex">index of the series, which is nearest to the given position is returned in this parameter</param>
		/// <param name="pntNum">distance to the nearest series is returned in this parameter</param>
		/// <returns>true, if a series was found</returns>
		public bool FindNearestSegment(int x, int y, ref int plotIndex, out int pntNum)
		{
			bool retVal = false;

			// Keeps the caller's filter, because plotIndex is overwritten with each closer match.
			int co_retVal = plotIndex;
			pntNum = -1;

			PlotPoint p = PixelToPlot(x, y);
			PlotPoint cl = EmptyPoint();

			double minVal = Double.MaxValue;
			double val = 0.0;
			int n = seriesPoints.Count;

			SeriesPointEntry f1 = null;
			SeriesPointEntry f2 = null;

			for (int i = 0; i < n - 1; i++)
			{
				f1 = seriesPoints.GetPlot(i);
				f2 = seriesPoints.GetPlot(i + 1);

				// Consecutive entries from different series are never joined into a segment.
				if (f1.PlotIndex != f2.PlotIndex)
				{
					continue;
				}

				if (co_retVal >= 0 && f1.PlotIndex != co_retVal)
				{
					continue;
				}

				ChartDataSeries d = GetSeries()[f1.PlotIndex];
				// A segment with a hole at either end is skipped.
				if (d.IsHole(f1.XCoord) || d.IsHole(f1.YCoord) || d.IsHole(f2.XCoord) || d.IsHole(f2.YCoord))
				{
					continue;
				}
				PlotPoint point = PlotPoint.Create();
				PlotPoint point2 = PlotPoint.Create();

				if (_isHorz)
				{
					if (xLogReversed)
					{
						point.SetX(f1.YCoord * xOffset + _left);
						point2.SetX(f2.YCoord * xOffset + _left);
					}
					else
					{
						point.SetX(f1.YCoord * xOffset + _left);
						point2.SetX(f2.YCoord * xOffset + _left);
					}
					if (yLogReversed)
					{
						point.SetY(f1.XCoord * yOffset + _top);
						point2.SetY(f2.XCoord * yOffset + _top);
					}
					else
					{
						point.SetY(f1.XCoord * yOffset + _top);
						point2.SetY(f2.XCoord * yOffset + _top);
					}
				}
				else
				{
					if (xLogReversed)
					{
						point.SetX(f1.XCoord * xOffset + _left);
						point2.SetX(f2.XCoord * xOffset + _left);
					}
					else
					{
						point.SetX(f1.XCoord * xOffset + _left);
						point2.SetX(f2.XCoord * xOffset + _left);
					}
					if (yLogReversed)
					{
						point.SetY(f1.YCoord * yOffset + _top);
						point2.SetY(f2.YCoord * yOffset + _top);
					}
					else
					{
						point.SetY(f1.YCoord * yOffset + _top);
						point2.SetY(f2.YCoord * yOffset + _top);
					}
				}

				val = C1.Win.DorviRoBase.GeometryHelper.DistanceToSegment(point.GetX(), point.GetY(), point2.GetX(), point2.GetY(), x, y);
				if (val < minVal)
				{
					plotIndex = f1.PlotIndex;
					minVal = val;
					retVal = true;
				}

			}
			// Example: a closest distance of 3.6 gives pntNum 4.
			if (retVal)
			{
				pntNum = (int)Math.Round(minVal);
			}
			return retVal;
		}

		/// <summary>
		/// determine the series whose line is the closest to the given pixel position
		/// </summary>
		/// <param name="x">pixel coordiante</param>
		/// <param name="y">pixel coordinate</param>
		/// <param name="plotIndex">index of the series, which is nearest to the given position is returned in this parameter</param>
		/// <param name="pntNum">distance to the nearest series is returned in this parameter</param>
		/// <returns>true, if a series was found</returns>
		public override bool HitTestSeries(int x, int y, ref int plotIndex, out int pntNum)
		{
			// Without a cache, each series is measured through TestSeriesDistance with a shared
			// minimum, so a series is reported only when it comes closer; the last series that
			// improved wins.
			if (seriesPoints != null)
			{
				return FindNearestSegment(x, y, ref plotIndex, out pntNum);
			}

			bool retVal = false;

			pntNum = -1;

			double minVal = Double.MaxValue;

			int n = GetSeries().Count;
			int i = 0;
			// A valid plotIndex limits the search to that series; otherwise all series are tried.
			if (plotIndex >= 0 && plotIndex < n)
			{
				i = plotIndex;
				n = plotIndex + 1;
			}

			for (; i < n; i++)
			{
				if (TestSeriesDistance(x, y, i, ref minVal))
				{
					retVal = true;
					plotIndex = i;
				}
			}
			if (retVal)
			{
				pntNum = (int)Math.Round(minVal);
			}
			return retVal;
		}

		/// <summary>
		/// Shifts a point by the group's 3D depth: X increases by DeltaXG times the group number
		/// and Y decreases by DeltaYG times it, with no per-series fraction. The point is changed
		/// and returned.
		/// </summary>
		protected PlotPoint OffsetForGroup(PlotPoint pt)
		{
			if (chartGroup.Is3DPlot)
			{
				int groupNum = chartModel.view3D.Num3DGroups - chartModel.GetGroupIndex(chartGroup) - 1;
				float deltax = chartModel.view3D.DeltaXG * groupNum;
				float deltay = chartModel.view3D.DeltaYG * groupNum;
				pt.SetX(pt.GetX() + deltax);
				pt.SetY(pt.GetY() - deltay);
			}
			return pt;
		}

		/// <summary>
		/// Returns 0 when there is no point cache.
		/// </summary>
		public virtual int GetPointCount()
		{
			if (pointCache != null)
			{
				return pointCache.Count;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Returns Point.Empty when there is no point cache.
		/// </summary>
		public virtual Point GetPoint(int index)
		{
			if (pointCache != null)
			{
				return pointCache.GetItem(index).GetLocation();
			}
			return Point.Empty;
		}

		/// <summary>
		/// Returns null when there is no cache or the index is out of range.
		/// </summary>
		PointF[] iPlotCache.GetPoints(int index)
		{
			if (pointCache != null && index >= 0 && index < pointCache.Count)
			{
				return pointCache.GetItem(index).GetPoints();
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Counts the cached histogram entries whose series index matches; 0 when nothing is
		/// cached.
		/// </summary>
		int iPlotCache.CountPoints(int serieIndex)
		{
			int r = 0;
			if (cachedData != null)
			{
				foreach (HistogramPointConverter.CachedPlotData f in cachedData)
				{
					if (f.SerieIndex == serieIndex)
						r++;
				}
			}
			return r;
		}

		/// <summary>
		/// Linear search for the first entry matching both indices; null when none matches. The
		/// interface names the first argument plot, but it is matched against SerieIndex.
		/// </summary>
		private HistogramPointConverter.CachedPlotData FindCachedData(int serieIndex, int plotIndex)
		{
			if (cachedData != null)
			{
				foreach (HistogramPointConverter.CachedPlotData serie in cachedData)
				{
					if (serie.SerieIndex == serieIndex && serie.PlotIndex == plotIndex)
					{
						return serie;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// XCoords of the matching cache entry, or null when none matches.
		/// </summary>
		double[] iPlotCache.GetXValues(int serieIndex, int plotIndex)
		{
			var serie = FindCachedData(serieIndex, plotIndex);
			if (serie != null)
			{
				return serie.XCoords;
			}
			return null;
		}

		double[] iPlotCache.GetYValues(int serieIndex, int plotIndex)
		{
			var serie = FindCachedData(serieIndex, plotIndex);
			if (serie != null)
			{
				return serie.YCoords;
			}
			return null;
		}
	}
}
