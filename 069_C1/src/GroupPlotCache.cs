/*
 * Caches the mapping between one chart group's data and the panel's pixels, and answers position
 * and hit-test queries for that group. SetTransform stores scale and offset per screen axis and
 * pulls axis ranges and log flags from the host, so it must run before any conversion is
 * meaningful. DataToPointD and GetScreenPoint convert in opposite directions, and PixelToData
 * builds on the first to place a series point on screen, including 3D depth shifts. The hit-test
 * methods use PendingEntries when it is set and otherwise scan the series' raw point arrays. The
 * last region reads shapes from plotPoints and value arrays from Items.
 */
using System;
using System.Drawing;
using C1.Win.DorviRo;

#region Plot Caching Classes

internal partial class GroupPlotCache : PlotCacheBase, iPlotCache
{
	#region Construction
	/// <summary>
	/// Bounds start as NaN, and every comparison with NaN is false, so IsInBounds and
	/// IsSegmentVisible report nothing visible until UpdateBounds runs.
	/// </summary>
	internal GroupPlotCache(ChartPanel panel, ChartGroup group) : base(panel, group)
	{
		xScale = 1;
		yScale = 1;
		xMin = double.NaN;
		xMax = double.NaN;
		yMin = double.NaN;
		yMax = double.NaN;
	}
	#endregion Construction

	#region Scaling info and Pixel coordinates
	/// <summary>
	/// The caller passes scale and offset per data axis, but the fields are per screen axis. When
	/// the chart is transposed the Y pair goes into the x fields, which matches DataToPointD
	/// swapping the coordinates before it scales them.
	/// </summary>
	internal void SetTransform(bool transposed,
		double scaleX, double scaleY, double offsetX, double offsetY)
	{
		isTransposed = transposed;
		if (transposed)
		{
			xScale = scaleY;
			yScale = scaleX;
			xOffset = offsetY;
			yOffset = offsetX;
		}
		else
		{
			xScale = scaleX;
			yScale = scaleY;
			xOffset = offsetX;
			yOffset = offsetY;
		}
		// Re-reads the axis ranges so the bounds match the axes in effect for this transform.
		UpdateBounds();

	}
	/// <summary>
	/// Jagged array indexed [series][point] of pixel sizes used by GetRawPoint; null leaves the
	/// base bounds unchanged.
	/// </summary>
	internal void SetPointSizes(int[][] sizes)
	{
		pointSizes = sizes;
	}
	/// <summary>
	/// The X range always comes from the X axis. The Y range comes from Y2 when this cache's group
	/// is the chart's Group1, and from Y otherwise.
	/// </summary>
	internal void UpdateBounds()
	{
		xMin = Host.GetChartHost().GetAxisX().Minimum();
		xMax = Host.GetChartHost().GetAxisX().Maximum();
		xLogarithmic = Host.GetChartHost().GetAxisX().IsLogScale();
		if (GetChartData()._group.Equals(GetChartData()._chart.ChartGroups.Group1))
		{
			yMin = Host.GetChartHost().GetAxisY2().Minimum();
			yMax = Host.GetChartHost().GetAxisY2().Maximum();
			yLogarithmic = Host.GetChartHost().GetAxisY2().IsLogScale();
		}
		else
		{
			yMin = Host.GetChartHost().GetAxisY().Minimum();
			yMax = Host.GetChartHost().GetAxisY().Maximum();
			yLogarithmic = Host.GetChartHost().GetAxisY().IsLogScale();
		}
	}
	/// <summary>
	/// Inclusive range test on both axes, in axis units.
	/// </summary>
	internal bool IsInBounds(double x,double y)
	{
		return(x>=xMin && x<=xMax && y>=yMin && y<=yMax);
	}
	/// <summary>
	/// Values on a logarithmic axis go through ToXValue/ToYValue first, the same conversion
	/// GetScreenPoint applies, before the inclusive range check.
	/// </summary>
	private bool IsDataInBounds(double x, double y)
	{
		if (xLogarithmic) 
		{
			x = ToXValue(x);
		}
		if(yLogarithmic)
		{
			y = ToYValue(y);
		}
		return IsInBounds(x,y);
	}
	/// <summary>
	/// Tests a vertical span at x from y1 to y2 against the Y range. For example, with yMin 0 and
	/// yMax 10, y1 -5 and y2 3 is visible through the y2 &gt;= yMin branch, while y1 12 and y2 15
	/// is not, because neither end is at or below 10.
	/// </summary>
	internal bool IsSegmentVisible(double x, double y1, double y2)
	{
		bool visible = false;
		if(x>=xMin && x<=xMax)
		{
			if ( y1 >= yMin )
			{
				visible = y1<=yMax || y2<=yMax;
			}
			else
			{
				visible = y2>=yMin;
			}
		}
		return visible;
	}
	/// <summary>
	/// Maps a data point to fractional pixels: log mapping first, then the transpose swap, then
	/// scale and offset. For example, on a linear, untransposed chart with xScale 2 and xOffset 10,
	/// x = 3 gives 16.
	/// </summary>
	private PointD DataToPointD(double x, double y)
	{
		bool validX = true;
		bool validY = true;
		// Manage all the legal logarithmic points first.
		if (xLogarithmic)
		{
			if (x > 0)
			{
				x = ToXPixel(x);
			}
			else
			{
				// A non-positive value has no logarithm, so the coordinate is pinned at 0 and the
				// scaling step below is skipped for it.
				x = 0;
				validX = false;
			}
		}
		if(yLogarithmic)
		{
			if (y > 0) 
			{
				y = ToYPixel(y);
			}
			else
			{
				y = 0;
				validY = false;
			}
		}

		double swap;
		// The swap comes after log mapping and before scaling, so xScale and xOffset apply to
		// whatever value ends up on the horizontal screen axis.
		if (isTransposed) // Transpose.
		{
			swap = x;
			x = y;
			y = swap;
		}
		if (validX)
		{
			x = x * xScale + xOffset;
		}
		if (validY)
		{
			y = y * yScale + yOffset;
		}
		PointD result = new PointD(x,y);
		return result;
	}
	/// <summary>
	/// Float variant of DataToPoint for callers that draw with sub-pixel precision.
	/// </summary>
	public System.Drawing.PointF DataToPointF(double x, double y)
	{
		return DataToPointD(x, y).ToPointF();
	}
	public override Point DataToPoint(double x, double y)
	{
		return DataToPointD(x, y).ToPoint();
	}
	/// <summary>
	/// Inverts DataToPointD: removes offset and scale, undoes log mapping, then swaps back when
	/// transposed. For example, pixel x 110 with xOffset 10 and xScale 2 gives 50.
	/// </summary>
	public override PointD GetScreenPoint(int x,int y)
	{
		double dataX = (x-xOffset)/xScale;
		double dataY = (y-yOffset)/yScale;
		if (xLogarithmic) 
		{
			dataX = ToXValue(dataX);
		}
		if (yLogarithmic)
		{
			dataY = ToYValue(dataY);
		}
		PointD result;
		if (isTransposed)
		{
			result = new PointD(dataY,dataX);
		}
		else 
		{
			result = new PointD(dataX,dataY);
		}
		return result;
	}

	/// <summary>
	/// Returns the screen position of a series point, or the empty point when the coordinate is
	/// invalid, out of range on a 2D group, or absent from the pending entries.
	/// </summary>
	public override Point PixelToData(int series, int point)
	{
		PointD coord = GetCoordinate(series, point);
		if (!IsCoordinateValid(coord))
		{
			return GetEmptyPoint();
		}
		// Points outside the axis range get an empty point unless the group is drawn in 3D.
		if (!Group.Is3DPlot && !IsInBounds(coord.X, coord.Y))
		{
			return GetEmptyPoint();
		}
		// When pending entries exist, the Y drawn is taken from the first entry with the same
		// series and X. This lets the position reflect values held in those entries.
		if (PendingEntries != null)
		{
			int index = 0;
			int count = PendingEntries.Count;
			for (; index < count; index++)
			{
				CoordinateEntry entry = PendingEntries[index];
				if (entry.SeriesIndex == series && entry.X == coord.X)
				{
					coord.Y = entry.Y;
					break;
				}
			}
			// Reaching count means the loop never broke, so no entry matched.
			if (index == count)
				return GetEmptyPoint();
		}
		System.Drawing.Point result = DataToPoint(coord.X, coord.Y);
		// A 3D group is shifted by its depth slot, counted from the back. For example, with 3
		// groups and depth index 0, depth is 2. For XYPlot and Area, a fraction for the series'
		// place among non-excluded series is added. With 4 visible series and 1 preceding, stacked
		// gives 0.25 and unstacked gives 1 - 2/4 = 0.5. A non-3D group other than the first is
		// shifted by one DeltaX/DeltaY step.
		if (Host.view3D.Is3D)
		{
			if (Group.Is3DPlot)
			{
				int depth = Host.view3D.Num3DGroups - Host.GetGroupDepthIndex(Group) - 1;
				float seriesOffset = 0f;
				int visibleCount, precedingCount, seriesIndex;
				if (Group.ChartType == Chart2DTypeEnum.XYPlot ||
					Group.ChartType == Chart2DTypeEnum.Area)
				{
					visibleCount = 0;
					precedingCount = 0;
					for (seriesIndex = 0; seriesIndex < GetSeriesList().Count; seriesIndex++)
					{
						if (GetSeries(seriesIndex).Display != SeriesDisplayEnum.Exclude)
						{
							if (seriesIndex < series)
							{
								precedingCount++;
							}
							visibleCount++;
						}
					}
					if (visibleCount != 0)
					{
						if (Group.Stacked)
						{
							seriesOffset = (float)precedingCount / (float)visibleCount;
						}
						else
						{
							seriesOffset = 1.0f - (float)(precedingCount + 1) / (float)visibleCount;
						}
					}
				}
				float deltaX = Host.view3D.DeltaXG * (depth + seriesOffset);
				float deltaY = Host.view3D.DeltaYG * (depth + seriesOffset);
				// The int casts truncate toward zero.
				result.X = (int)(result.X + deltaX);
				result.Y = (int)(result.Y + deltaY);
			}
			else if (Group._chart.ChartGroups.ChartGroupsCollection.IndexOfItem(Group) != 0)
			{
				result.X = (int)(result.X + Host.view3D.DeltaX);
				result.Y = (int)(result.Y + Host.view3D.DeltaY);
			}
		}
		return result;
	}

	/// <summary>
	/// When a size is set for the point, replaces the base bounds with a square of that size
	/// centred on them and clipped to the panel rectangle. For example, bounds (10,10,20,20) with
	/// size 8 become (16,16,8,8). A size of 0 or less keeps the base bounds.
	/// </summary>
	public override Rectangle GetRawPoint(int series, int point)
	{
		Rectangle bounds = base.GetRawPoint(series, point);
		if (pointSizes != null && !bounds.IsEmpty)
		{
			// An index outside pointSizes throws here and is swallowed before any field is
			// changed, so the base bounds are returned.
			try
			{
				int[] _row;
				_row = pointSizes[series];
				if (_row != null)
				{
					int size =0;
					if (pointSizes[series] != null)
						size = _row[point];
					if (size > 0)
					{
						bounds.X += (bounds.Width - size) / 2;
						bounds.Y += (bounds.Height - size) / 2;
						bounds.Width = size;
						bounds.Height = size;
						bounds.Intersect(Host._rect);
					}
				}
			}
			catch
			{
			}
		}
		return bounds;
	}

	/// <summary>
	/// Combines the point's coordinate with the centre of the panel rectangle through
	/// PlotCacheBase.ComputeUnitDirection. An invalid coordinate yields the empty coordinate.
	/// </summary>
	public override PointD GetAnchorPoint(int series, int point)
	{
		ChartPanel panel = Host;
		PointD coord = GetPointCoordinate(series, point);
		if (!IsCoordinateValid(coord))
		{
			return GetEmptyCoordinate();
		}
		PointD center = new PointD((panel._left + panel._right) / 2, (panel._top + panel._bottom) / 2);
		center = PlotCacheBase.ComputeUnitDirection(coord.X,coord.Y,center.X,center.Y);
		return center;
	}
	/// <summary>
	/// Returns a unit vector perpendicular to the chord joining the nearest valid neighbours, on
	/// the side where the current point lies. For example, with previous (0,0), next (2,0) and
	/// current (1,1), the chord angle is 0 and the current angle is 45°, so the result is (0,1).
	/// </summary>
	public override PointD GetDirectionPoint(int series, int point)
	{
		PointD current = GetPointCoordinate(series, point);
		if (!IsCoordinateValid(current))
		{
			return GetEmptyCoordinate();
		}
		PointD previous = GetEmptyCoordinate();
		int index = point;
		// Steps back from point-1 toward 0 and stops at the first valid coordinate. The loop body
		// is empty because the work happens in the increment clause.
		for (; index > 0 && !IsCoordinateValid(previous); --index, previous = GetPointCoordinate(series, index)){}
		PointD next = GetEmptyCoordinate();
		index = point;
		int last;
		for (last = GetSeries(series).PointData.Length - 1; index < last && !IsCoordinateValid(next); ++index, next = GetPointCoordinate(series, index)){}
		// Coinciding neighbours give a zero-length chord with no defined angle.
		if (previous.IsSamePoint(next))
		{
			return GetEmptyCoordinate();
		}
		// With only one neighbour, the current point stands in for the missing one so a chord
		// still exists.
		if (!IsCoordinateValid(previous))
		{
			previous = current;
		}
		else if (!IsCoordinateValid(next))
		{
			next = current;
		}
		next.X = next.X - previous.X;
		next.Y = next.Y - previous.Y;
		double angle = System.Math.Atan2(next.Y,next.X);
		double currentAngle = System.Math.Atan2(current.Y - previous.Y,current.X - previous.X);
		if (currentAngle >= angle)
		{
			// A quarter turn toward the side of the current point.
			angle += 1.5707963267948966; //1.5707963267948966 = Π/2=90°
		}
		else
		{
			angle -= 1.5707963267948966; //1.5707963267948966 = Π/2=90°
		}
		current.X = System.Math.Cos(angle);
		current.Y = System.Math.Sin(angle);
		return current;
	}

	/// <summary>
	/// Finds the nearest pending entry to the pixel (x, y). A negative series searches all series.
	/// HitTest calls this only when PendingEntries is set. On return, series and point name the
	/// match, and point stays -1 if no series point has the entry's X.
	/// </summary>
	public virtual bool HitTestPoints(int x, int y, CoordinateFocusEnum focus, ref int series, out int point, out int distance)
	{
		bool found = false;
		point = -1;
		distance = -1;
		// The pixel is converted to data coordinates once and compared against every entry.
		PointD data = GetScreenPoint(x, y);
		PointD delta = GetEmptyCoordinate();
		double best = double.MaxValue;
		double current = 0.0f;
		int bestIndex = -1;
		int count = PendingEntries.Count;
		CoordinateEntry entry = null;
		int index;
		for (index = 0; index < count; ++index)
		{
			entry = PendingEntries[index];
			if (series < 0 || entry.SeriesIndex == series)
			{
				if (IsDataInBounds(entry.X, entry.Y))
				{
					switch (focus)
					{
						case CoordinateFocusEnum.XandYCoord:
							if (isTransposed)
							{
								if (xLogarithmic)
								{
									delta.X = (entry.Y - ToXPixel(data.Y)) * xScale;
								}
								else
								{
									delta.X = (entry.Y - data.Y) * xScale;
								}
								if (yLogarithmic)
								{
									delta.Y = (entry.X - ToYPixel(data.X)) * yScale;
								}
								else
								{
									delta.Y = (entry.X - data.X) * yScale;
								}
							}
							else
							{
								if (xLogarithmic)
								{
									delta.X = (entry.X - ToXPixel(data.X)) * xScale;
								}
								else
								{
									delta.X = (entry.X - data.X) * xScale;
								}
								if (yLogarithmic)
								{
									delta.Y = (entry.Y - ToYPixel(data.Y)) * yScale;
								}
								else
								{
									delta.Y = (entry.Y - data.Y) * yScale;
								}
							}
							// Squared pixel distance; the square root is taken once, after the
							// loop.
							current = delta.X * delta.X + delta.Y * delta.Y;
							break;
						case CoordinateFocusEnum.XCoord:
							if (xLogarithmic)
							{
								current = System.Math.Abs(entry.X - ToXPixel(data.X));
							}
							else
							{
								current = System.Math.Abs(entry.X - data.X);
							}
							break;
						case CoordinateFocusEnum.YCoord:
							if (yLogarithmic)
							{
								current = System.Math.Abs(entry.Y - ToYPixel(data.Y));
							}
							else
							{
								current = System.Math.Abs(entry.Y - data.Y);
							}
							break;
					}
					// Strict less-than keeps the earliest entry on ties.
					if (current < best)
					{
						bestIndex = index;
						best = current;
						found = true;
					}
				}
			}
		}
		// Turns the winner's measure into pixels. Single-axis differences are still in data units
		// and are multiplied by the scale of the screen axis that data axis lies on, which is the
		// other one when transposed. For example, xScale 2 and a difference of 3 give 6.
		if (found)
		{
			switch (focus)
			{
				case CoordinateFocusEnum.XandYCoord:
					best = System.Math.Sqrt(best);
					break;
				case CoordinateFocusEnum.XCoord:
					if (isTransposed)
					{
						best = System.Math.Abs(yScale * best);
					}
					else
					{
						best = System.Math.Abs(xScale * best);
					}
					break;
				case CoordinateFocusEnum.YCoord:
					if (isTransposed)
					{
						best = System.Math.Abs(xScale * best);
					}
					else
					{
						best = System.Math.Abs(yScale * best);
					}
					break;
			}
			distance = (int)System.Math.Round(best);
		}
		if (bestIndex < 0 || bestIndex >= PendingEntries.Count)
			return found;
		entry = PendingEntries[bestIndex];
		series = entry.SeriesIndex;
		ChartDataSeries dataSeries = GetSeriesList()[series];
		PointD[] points = dataSeries.PointData.GetPointArray();
		int length = points.Length;
		// Maps the entry back to a point index by the first point with the same X. bestIndex is
		// reused as the loop counter.
		for (bestIndex = 0; bestIndex < length; bestIndex++)
		{
			if (points[bestIndex].X == entry.X && IsInBounds(entry.X, entry.Y))
			{
				point = bestIndex;
				break;
			}
		}
		return found;
	}

	/// <summary>
	/// Without pending entries, scans every displayed series' points, skipping holes and
	/// out-of-range points. A series index in range limits the search to that series; any other
	/// value, such as -1, searches them all.
	/// </summary>
	public override bool HitTest(int x, int y, CoordinateFocusEnum focus, ref int series, out int point, out int distance)
	{
		if (PendingEntries != null)
			return HitTestPoints(x, y, focus, ref series, out point, out distance);
		bool found = false;
		point = -1;
		distance = -1;
		PointD data = GetScreenPoint(x, y);
		PointD delta = GetEmptyCoordinate();
		double best = double.MaxValue;
		double current = 0.0f;
		int last = GetSeriesList().Count;
		int seriesIndex = 0;
		if (series >= 0 && series < last)
		{
			seriesIndex = series;
			last = series + 1;
		}
		for (; seriesIndex < last; ++seriesIndex)
		{
			ChartDataSeries dataSeries = GetSeriesList()[seriesIndex];
			if (IsSeriesDisplayed(dataSeries))
			{
				PointD[] points = dataSeries.PointData.GetPointArray();
				int length = points.Length;
				for (int pointIndex = 0; pointIndex < length; ++pointIndex)
				{
					PointD candidate = points[pointIndex];
					if (!dataSeries.IsHole(candidate.X) &&
						!dataSeries.IsHole(candidate.Y) &&
						IsInBounds(candidate.X, candidate.Y))
					{
						switch (focus)
						{
							case CoordinateFocusEnum.XandYCoord:
								if (isTransposed)
								{
									if (xLogarithmic)
									{
										delta.X = ToXPixel(candidate.Y / data.Y) * xScale;
									}
									else
									{
										delta.X = (candidate.Y - data.Y) * xScale;
									}
									if (yLogarithmic)
									{
										delta.Y = ToYPixel(candidate.X / data.X) * yScale;
									}
									else
									{
										delta.Y = (candidate.X - data.X) * yScale;
									}
								}
								else
								{
									if (xLogarithmic)
									{
										delta.X = ToXPixel(candidate.X / data.X) * xScale;
									}
									else
									{
										delta.X = (candidate.X - data.X) * xScale;
									}
									if (yLogarithmic)
									{
										delta.Y = ToYPixel(candidate.Y / data.Y) * yScale;
									}
									else
									{
										delta.Y = (candidate.Y - data.Y) * yScale;
									}
								}
								current = delta.X * delta.X + delta.Y * delta.Y;
								break;
							case CoordinateFocusEnum.XCoord:
								if (xLogarithmic)
								{
									current = System.Math.Abs(ToXPixel(candidate.X / data.X));
								}
								else
								{
									current = System.Math.Abs(candidate.X - data.X);
								}
								break;
							case CoordinateFocusEnum.YCoord:
								if (yLogarithmic)
								{
									current = System.Math.Abs(ToYPixel(candidate.Y / data.Y));
								}
								else
								{
									current = System.Math.Abs(candidate.Y - data.Y);
								}
								break;
						}
						// Each improvement overwrites series and point. When nothing is found,
						// series keeps the caller's value and point and distance stay -1.
						if (current < best)
						{
							series = seriesIndex;
							point = pointIndex;
							best = current;
							found = true;
						}
					}
				}
			}
		}
		if (found)
		{
			switch (focus)
			{
				case CoordinateFocusEnum.XandYCoord:
					best = System.Math.Sqrt(best);
					break;
				case CoordinateFocusEnum.XCoord:
					if (isTransposed)
					{
						best = System.Math.Abs(yScale * best);
					}
					else
					{
						best = System.Math.Abs(xScale * best);
					}
					break;
				case CoordinateFocusEnum.YCoord:
					if (isTransposed)
					{
						best = System.Math.Abs(xScale * best);
					}
					else
					{
						best = System.Math.Abs(yScale * best);
					}
					break;
			}
			// Rounded to the nearest whole pixel.
			distance = (int)System.Math.Round(best);
		}
		return found;
	}

	/// <summary>
	/// Checks each pair of consecutive points of one series as a pixel segment, skipping pairs that
	/// contain a hole. distance is both input and output: only segments closer than the incoming
	/// value count, and each one lowers it. Fewer than two points return false.
	/// </summary>
	public bool HitTestSegment(int x, int y, int series, ref double distance)
	{
		bool found = false;
		ChartDataSeries dataSeries = GetSeriesList()[series];
		if (!IsSeriesDisplayed(dataSeries))
		{
			return found;
		}
		PointD[] points = dataSeries.PointData.GetPointArray();
		int length = points.Length;
		for (int index = 0; index < length - 1; ++index)
		{
			PointD start = points[index];
			PointD end = points[index + 1];
			if (!dataSeries.IsHole(start.X) &&
				!dataSeries.IsHole(start.Y) &&
				!dataSeries.IsHole(end.X) &&
				!dataSeries.IsHole(end.Y))
			{
				if (isTransposed)
				{
					if (xLogarithmic)
					{
						start.X = ToXPixel(start.Y) * xScale + xOffset;
						end.X = ToXPixel(end.Y) * xScale + xOffset;
					}
					else
					{
						start.X = start.Y * xScale + xOffset;
						end.X = end.Y * xScale + xOffset;
					}
					if (yLogarithmic)
					{
						start.Y = ToYPixel(start.X) * yScale + yOffset;
						end.Y = ToYPixel(end.X) * yScale + yOffset;
					}
					else
					{
						start.Y = start.X * yScale + yOffset;
						end.Y = end.X * yScale + yOffset;
					}
				}
				else
				{
					if (xLogarithmic)
					{
						start.X = ToXPixel(start.X) * xScale + xOffset;
						end.X = ToXPixel(end.X) * xScale + xOffset;
					}
					else
					{
						start.X = start.X * xScale + xOffset;
						end.X = end.X * xScale + xOffset;
					}
					if (yLogarithmic)
					{
						start.Y = ToYPixel(start.Y) * yScale + yOffset;
						end.Y = ToYPixel(end.Y) * yScale + yOffset;
					}
					else
					{
						start.Y = start.Y * yScale + yOffset;
						end.Y = end.Y * yScale + yOffset;
					}
				}
				// The segment ends are now in pixels, so the result is measured in pixels against
				// the raw mouse position.
				double segmentDistance = C1.Win.DorviRoBase.ChartPainter.DistanceFromLine2(start.X, start.Y, end.X, end.Y, x, y);
				if (segmentDistance < distance)
				{
					distance = segmentDistance;
					found = true;
				}
			}
		}
		return found;
	}

	/// <summary>
	/// Pending-entry version of line hit testing. Only neighbouring entries of the same series form
	/// a segment, so no line joins the end of one series to the start of the next. Entry values are
	/// scaled and offset directly, without log mapping, in both branches.
	/// </summary>
	public bool FindNearestLine(int x, int y, ref int series, out int distance)
	{
		bool found = false;
		int wanted = series;
		distance = -1;
		GetScreenPoint(x, y);
		GetEmptyCoordinate();
		double best = double.MaxValue;
		double current = 0.0f;
		int count = PendingEntries.Count;
		CoordinateEntry entry = null;
		CoordinateEntry nextEntry = null;
		for (int index = 0; index < count - 1; ++index)
		{
			entry = PendingEntries[index];
			nextEntry = PendingEntries[index + 1];
			if (entry.SeriesIndex == nextEntry.SeriesIndex)
			{
				if (wanted < 0 || entry.SeriesIndex == wanted)
				{
					ChartDataSeries dataSeries = GetSeriesList()[entry.SeriesIndex];
					if (!dataSeries.IsHole(entry.X) &&
						!dataSeries.IsHole(entry.Y) &&
						!dataSeries.IsHole(nextEntry.X) &&
						!dataSeries.IsHole(nextEntry.Y))
					{
						PointD start = PointD.Zero;
						PointD end = PointD.Zero;
						if (isTransposed)
						{
							if (xLogarithmic)
							{
								start.X = entry.Y * xScale + xOffset;
								end.X = nextEntry.Y * xScale + xOffset;
							}
							else
							{
								start.X = entry.Y * xScale + xOffset;
								end.X = nextEntry.Y * xScale + xOffset;
							}
							if (yLogarithmic)
							{
								start.Y = entry.X * yScale + yOffset;
								end.Y = nextEntry.X * yScale + yOffset;
							}
							else
							{
								start.Y = entry.X * yScale + yOffset;
								end.Y = nextEntry.X * yScale + yOffset;
							}
						}
						else
						{
							if (xLogarithmic)
							{
								start.X = entry.X * xScale + xOffset;
								end.X = nextEntry.X * xScale + xOffset;
							}
							else
							{
								start.X = entry.X * xScale + xOffset;
								end.X = nextEntry.X * xScale + xOffset;
							}
							if (yLogarithmic)
							{
								start.Y = entry.Y * yScale + yOffset;
								end.Y = nextEntry.Y * yScale + yOffset;
							}
							else
							{
								start.Y = entry.Y * yScale + yOffset;
								end.Y = nextEntry.Y * yScale + yOffset;
							}
						}
						// The closest segment across all wanted series wins, and series reports
						// its owner.
						current = C1.Win.DorviRoBase.ChartPainter.DistanceFromLine2(start.X, start.Y, end.X, end.Y, x, y);
						if (current < best)
						{
							series = entry.SeriesIndex;
							best = current;
							found = true;
						}
					}
				}
			}
		}
		if (found)
		{
			distance = (int)System.Math.Round(best);
		}
		return found;
	}

	/// <summary>
	/// Shares one running best across series, so each series must beat every earlier one. The last
	/// series that improved is reported.
	/// </summary>
	public override bool HitTestLine(int x, int y, ref int series, out int distance)
	{
		if (PendingEntries != null)
			return FindNearestLine(x, y, ref series, out distance);
		bool found = false;
		distance = -1;
		double best = double.MaxValue;
		int last = GetSeriesList().Count;
		int seriesIndex = 0;
		if (series >= 0 && series < last)
		{
			seriesIndex = series;
			last = series + 1;
		}
		for (; seriesIndex < last; ++seriesIndex)
		{
			if (HitTestSegment(x, y, seriesIndex, ref best))
			{
				found = true;
				series = seriesIndex;
			}
		}
		if (found)
		{
			distance = (int)System.Math.Round(best);
		}
		return found;
	}

	// Not used for a 2D chart. Only 3D.
	protected PointD ApplyDepthOffset(PointD point)
	{
		// Shifts by whole depth slots only. Unlike PixelToData, it adds no per-series fraction and
		// subtracts the Y delta.
		if (Group.Is3DPlot)
		{
			int depth = Host.view3D.Num3DGroups - Host.GetGroupDepthIndex(Group) - 1;
			float deltaX = Host.view3D.DeltaXG * depth;
			float deltaY = Host.view3D.DeltaYG * depth;
			point.X = point.X + deltaX;
			point.Y = point.Y - deltaY;
		}
		return point;
	}
	#endregion 

	#region iPlotCache

	/// <summary>
	/// Counts shapes in plotPoints, or returns 0 when none are cached.
	/// </summary>
	public virtual int GetPointCount()
	{
		if (plotPoints != null)
			return plotPoints.Count;
		return 0;
	}

	/// <summary>
	/// Has no index check, unlike GetSeriesPoints below.
	/// </summary>
	public virtual Point GetPoint(int index)
	{
		if (plotPoints != null)
			return plotPoints.GetShape(index).GetHitPoint();
		return Point.Empty;
	}
	/// <summary>
	/// Returns the shape's outline, or null when the index is out of range or nothing is cached.
	/// </summary>
	PointF[] iPlotCache.GetSeriesPoints(int index)
	{
		if (plotPoints != null && index >= 0 && index < plotPoints.Count)
			return plotPoints.GetShape(index).GetOutline();
		return null;
	}
	/// <summary>
	/// Linear count of Items entries whose SeriesIndex matches.
	/// </summary>
	int iPlotCache.CountPoints(int series)
	{
		int count = 0;
		if (Items != null)
		{
			foreach (AreaRenderer.ChartDataEntry entry in Items)
			{
				if (entry.SeriesIndex == series)
				{
					count++;
				}
			}
		}
		return count;
	}


	/// <summary>
	/// Returns the first entry whose SeriesIndex and MathHelper equal the arguments, or null when
	/// Items is null or holds no match.
	/// </summary>
	private AreaRenderer.ChartDataEntry FindEntry(int series, int point)
	{
		if (Items != null)
		{
			foreach (AreaRenderer.ChartDataEntry entry in Items)
			{
				if (entry.SeriesIndex == series && entry.MathHelper == point)
				{
					return entry;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the entry's array itself, or null when FindEntry finds nothing.
	/// </summary>
	public virtual double[] GetXValues(int series, int point)
	{
		AreaRenderer.ChartDataEntry entry = FindEntry(series, point);
		if (entry != null)
			return entry.XValues;
		return null;
	}

	/// <summary>
	/// Same lookup as GetXValues, returning the Y array.
	/// </summary>
	public virtual double[] GetYValues(int series, int point)
	{
		AreaRenderer.ChartDataEntry entry = FindEntry(series, point);
		if (entry != null)
			return entry.YValues;
		return null;
	}
	#endregion
}
#endregion
