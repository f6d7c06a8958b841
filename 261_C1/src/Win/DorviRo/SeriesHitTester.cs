using System;
using System.Drawing;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Create a Cartesian plot.
	/// </summary>
	internal class SeriesHitTester : SeriesRenderBase
	{
		/// <summary>
		/// true if XY should be swapped
		/// </summary>
		internal bool Transposed;
		/// <summary>
		/// Factor to multiply X by
		/// </summary>
		internal double ScaleX = 1;
		/// <summary>
		/// Factor to multiply Y by
		/// </summary>
		internal double ScaleY = 1;
		/// <summary>
		/// X coord to add
		/// </summary>
		internal double OffsetX;
		/// <summary>
		/// Y coord to add
		/// </summary>
		internal double OffsetY;
		/// <summary>
		/// starting x coordinate for valid data in points
		/// </summary>
		private double _minX = double.NaN;
		/// <summary>
		/// ending x coordinate for valid data in points
		/// </summary>
		private double _maxX = double.NaN;
		/// <summary>
		/// starting y coordinate for valid data in points
		/// </summary>
		private double _minY = double.NaN;
		/// <summary>
		/// ending y coordinate for valid data in points
		/// </summary>
		private double _maxY = double.NaN;
		/// <summary>
		/// Symbol size for each point of each series
		/// </summary>
		private int[][] _pointSizes;
		/// <summary>
		/// The list of 3d Polygons 
		/// </summary>
		internal Polygons3DList Polygons3D;
		/// <summary>
		/// Use a Log scale for the XAxis
		/// </summary>
		protected bool LogScaleX;
		/// <summary>
		/// Use a Log scale for the YAxis
		/// </summary>
		protected bool LogScaleY;
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="plotArea">Plot area that contains this Cartesian plot.</param>
		/// <param name="group">The group this plot presents.</param>
		internal SeriesHitTester(ChartControl plotArea, ChartGroup group)
			: base(plotArea, group)
		{
		}

		/// <summary>
		/// Stores the transform already swapped when axes are swapped, so ScaleX and OffsetX always
		/// apply to the horizontal screen axis. Callers pass factors in data-axis order.
		/// </summary>
		internal void SetTransform(bool axesSwapped, double factorX, double factorY, double offsetX, double offsetY)
		{
			this.Transposed = axesSwapped;
			if (axesSwapped)
			{
				this.ScaleX = factorY;
				this.ScaleY = factorX;
				this.OffsetX = offsetY;
				this.OffsetY = offsetX;
			}
			else
			{
				this.ScaleX = factorX;
				this.ScaleY = factorY;
				this.OffsetX = offsetX;
				this.OffsetY = offsetY;
			}

			// The bounds and log flags must be reloaded after every transform change.
			// IsWithinBounds and the log branches below read them.
			this.LoadBounds();
		}

		internal void SetPointSizes(int[][] pointSizes)
		{
			_pointSizes = pointSizes;
		}

		internal void LoadBounds()
		{
			_minX = Axes.g().g().b4();
			_maxX = Axes.g().g().ba();
			LogScaleX = Axes.g().g().b6();
			// Group1 takes its Y bounds and log flag from one axis and every other group from
			// another. A group that does not equal Group1 always uses the second.
			if (this.SourceData()._group.Equals(this.SourceData()._chart.ChartGroups.Group1))
			{
				_minY = Axes.g().j().b4();
				_maxY = Axes.g().j().ba();
				LogScaleY = Axes.g().j().b6();
			}
			else
			{
				_minY = Axes.g().f().b4();
				_maxY = Axes.g().f().ba();
				LogScaleY = Axes.g().f().b6();
			}
		}

		/// <summary>
		/// Checks if the coordinate are a valid in this plot.
		/// </summary>
		/// <param name="x">The x coordinate to test.</param>
		/// <param name="y">The y coordinate to test.</param>
		/// <returns>True if the values are valid.</returns>
		public override bool IsValidPoint(double x, double y)
		{
			// The comparisons are inclusive. While the bounds are still NaN, every comparison
			// fails, so no point is valid until LoadBounds has run.
			return x >= _minX && x <= _maxX && y >= _minY && y <= _maxY;
		}

		/// <summary>
		/// Checks if the coordinate are a valid in this plot.
		/// </summary>
		/// <param name="x">The x coordinate to test.</param>
		/// <param name="y">The y coordinate to test.</param>
		/// <returns>True if the values are valid.</returns>
		internal bool IsWithinBounds(double x, double y)
		{
			return x >= _minX && x <= _maxX && y >= _minY && y <= _maxY;
		}

		/// <summary>
		/// Checks if the coordinate are a valid in this plot, undoing the log scales first.
		/// </summary>
		/// <param name="x">The x coordinate to test.</param>
		/// <param name="y">The y coordinate to test.</param>
		/// <returns>True if the values are valid.</returns>
		private bool IsValidDataPoint(double x, double y)
		{
			// On a log axis the coordinates arrive already converted, so InverseX/InverseY map
			// them back before they are compared with the bounds.
			if (LogScaleX)
			{
				x = InverseX(x);
			}
			if (LogScaleY)
			{
				y = InverseY(y);
			}

			return IsWithinBounds(x, y);
		}

		/// <summary>
		/// Checks if the line segement overlaps with the plot area
		/// </summary>
		/// <param name="x">The x coordinate to test.</param>
		/// <param name="y1">The first y coordinate to test.</param>
		/// <param name="y2">The second y coordinate to test.</param>
		/// <returns>True if the line defined by the values overlaps the plot area.</returns>
		internal bool IntersectsRange(double x, double y1, double y2)
		{
			bool rtn = false;
			// True when x lies inside the X range and the span from y1 to y2 reaches into the Y
			// range. For example, with a Y range of 0..10, y1 = -5 and y2 = 3 overlaps, while y1 =
			// -5 and y2 = -1 does not.
			if(x >= _minX && x <= _maxX)
			{
				if(y1 >= _minY)
				{
					rtn = y1 <= _maxY || y2 <= _maxY;
				}
				else
				{
					rtn = y2 >= _minY;
				}
			}

			return rtn;
		}

		#region Coordinate Transforms
		
		/// <summary>
		/// Transforms a pair of x,y coordinates into scaled pixel coordinates.
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <returns>A cooresponding point where the x,y coordinates should appear.</returns>
		protected aj ToScaledPoint(double x, double y)
		{
			bool doX = true;
			bool doY = true;

			// On a log axis a value of zero or less has no logarithm. That coordinate is set to 0
			// and is not scaled or offset, so it comes out as raw 0 rather than a plotted
			// position.
			if (LogScaleX)
			{
				if (x > 0)
				{
					x = ConvertX(x);
				}
				else
				{
					x = 0;
					doX = false;
				}
			}
			if (LogScaleY)
			{
				if (y > 0)
				{
					y = ConvertY(y);
				}
				else
				{
					y = 0;
					doY = false;
				}
			}

			// The swap happens after the log conversion and before scaling. ScaleX and ScaleY were
			// swapped in SetTransform, so they already match the swapped coordinates.
			if(this.Transposed)
			{
				double t = x;
				x = y;
				y = t;
			}
			if (doX)
			{
				// Linear mapping to pixels. For example, x = 2 with ScaleX = 10 and OffsetX = 5
				// gives 25.
				x = (x * ScaleX + OffsetX);
			}
			if (doY)
			{
				y = (y * ScaleY + OffsetY);
			}

			return new aj(x, y);
		}

		/// <summary>
		/// Transforms a pair of x,y coordinates into pixel coordinates.
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <returns>A PointF where the x,y coordinates should appear.</returns>
		public System.Drawing.PointF ToScreenPointF(double x, double y)
		{
			return ToScaledPoint(x, y).g();
		}

		/// <summary>
		/// Transforms a pair of x,y coordinates into pixel coordinates.
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <returns>A Point where the x,y coordinates should appear.</returns>
		public override System.Drawing.Point GetPixelPoint(double x, double y)
		{
			return ToScaledPoint(x, y).h();
		}

		/// <summary>
		/// Inverse transform a pair of pixel coordinates into x,y coordinates.
		/// </summary>
		/// <param name="x">The pixel x coordinate.</param>
		/// <param name="y">The pixel y coordinate.</param>
		/// <returns>A cooresponding x,y coordinate for this coordinates.</returns>
		public override aj GetFallbackPoint(int x, int y)
		{
			// This is the exact reverse of ToScaledPoint: remove the offset, divide by the scale,
			// swap back, then undo the log. For example, pixel 25 with ScaleX = 10 and OffsetX = 5
			// gives 2. A ScaleX of zero gives an infinite or NaN result.
			double iX = (double)(x - OffsetX) / ScaleX;
			double iY = (double)(y - OffsetY) / ScaleY;
			if (Transposed)
			{
				double t = iX;
				iX = iY;
				iY = t;
			}
			if (LogScaleX)
			{
				iX = InverseX(iX);
			}
			if (LogScaleY)
			{
				iY = InverseY(iY);
			}

			return new aj(iX, iY);
		}

		/// <summary>
		/// Gets the pixel location of a data point.
		/// </summary>
		/// <param name="x">The index of the series.</param>
		/// <param name="y">The index of the point.</param>
		/// <returns>A Point representing the location of the data point in pixels.</returns>
		public override System.Drawing.Point GetDefaultPixelAt(int x, int y)
		{
			aj p = GetDataPoint(x, y);
			// A point outside the bounds gets the default pixel rather than a position off the
			// plot.
			if (!IsWithinBounds(p))
			{
				return DefaultPixelPoint();
			}
			
			if(!OwnerGroup.s)
			{
				if ( !IsWithinBounds( p.k(), p.j() ) )
				{
					return DefaultPixelPoint();
				}
			}

			// When extra points exist, the point's Y is replaced by the matching extra point for
			// this series and X. If no entry matches, the loop ends with i == N and the default
			// pixel is returned.
			if(ExtraPoints != null)
			{
				int i, N=ExtraPoints.Count;
				for(i=0; i<N; ++i)
				{
					SeriesRenderBase.IndexedPoint pc = ExtraPoints.a(i);
					if (pc.Index == x && pc.X == p.k() )
					{
						p.a(pc.Y);
						break;
					}
				}
				if (i==N) return DefaultPixelPoint();
			}

			System.Drawing.Point rVal = this.GetPixelPoint( p.k(), p.j() );

			if(Axes.alx.Is3D)
			{
				if(OwnerGroup.Is3DPlot)
				{
					// The group slot counts from the far end. With 3 groups, the group at index 0
					// gets slot 2 and the last group gets slot 0.
					int group = Axes.alx.Num3DGroups - Axes.b(OwnerGroup) - 1;
					float offset = 0;
					float xo, yo;
					// Bar, area, step and histogram series are spread across the group's depth.
					// Only series not marked Exclude take a slot.
					if(OwnerGroup.ChartType == Chart2DTypeEnum.Bar || OwnerGroup.ChartType == Chart2DTypeEnum.Area || OwnerGroup.ChartType == Chart2DTypeEnum.Step || OwnerGroup.ChartType == Chart2DTypeEnum.Histogram)
					{
						int dii = 0;
						int num = 0;
						for(int i=0; i<SourceSeries().Count; ++i)
						{
							if(GetSeries(i).Display != SeriesDisplayEnum.Exclude)
							{
								if(i < x) ++num;
								++dii;
							}
						}

						if(dii != 0)
						{
							if(OwnerGroup.Stacked)
							{
								// Example with 4 shown series where this is the second (num = 1):
								// stacked gives 1/4 = 0.25, unstacked gives 1 - 2/4 = 0.5.
								// Unstacked series therefore run in the opposite depth order.
								offset = (float)num/(float)dii;
							}
							else
							{
								offset = 1 - (float)(num+1)/(float)dii;
							}
						}
					}
					xo = Axes.alx.DeltaXG * (group + offset);
					yo = Axes.alx.DeltaYG * (group + offset);
					// The sum is truncated to int, so fractional depth offsets are dropped pixel
					// by pixel.
					rVal.X = (int)(rVal.X + xo);
					rVal.Y = (int)(rVal.Y + yo);
				}
				else
				{
					// A group that is not itself a 3D plot is shifted by one full depth step
					// unless it is the first group in the collection.
					if(OwnerGroup._chart.ChartGroups.ChartGroupsCollection.a(OwnerGroup) != 0)
					{
						rVal.X = (int)(rVal.X + Axes.alx.DeltaX);
						rVal.Y = (int)(rVal.Y + Axes.alx.DeltaY);
					}
				}
			}

			return rVal;
		}

		/// <summary>
		/// This function is like GetDefaultPixelAt except that it gets the offset for a 3d point
		/// </summary>
		/// <param name="sIndex">The index of the series</param>
		/// <returns>The 3d offset in pixels.</returns>
		private System.Drawing.PointF Get3DOffset(int sIndex)
		{
			System.Drawing.PointF rVal = System.Drawing.PointF.Empty;

			if(Axes.alx.Is3D)
			{
				if(OwnerGroup.Is3DPlot)
				{
					int group = Axes.alx.Num3DGroups - Axes.b(OwnerGroup) - 1;
					float offset = 0;
					float xo, yo;
					if(OwnerGroup.ChartType == Chart2DTypeEnum.Bar || OwnerGroup.ChartType == Chart2DTypeEnum.Area || OwnerGroup.ChartType == Chart2DTypeEnum.Step || OwnerGroup.ChartType == Chart2DTypeEnum.Histogram)
					{
						int dii = 0;
						int num = 0;
						for(int i=0; i<SourceSeries().Count; ++i)
						{
							if(GetSeries(i).Display != SeriesDisplayEnum.Exclude)
							{
								if(i < sIndex) ++num;
								++dii;
							}
						}

						if(dii != 0)
						{
							if(OwnerGroup.Stacked)
							{
								offset = (float)num/(float)dii;
							}
							else
							{
								offset = 1 - (float)(num+1)/(float)dii;
							}
						}
					}
					xo = Axes.alx.DeltaXG * (group + offset);
					yo = Axes.alx.DeltaYG * (group + offset);
					rVal.X = xo;
					rVal.Y = yo;
				}
				else
				{
					if(OwnerGroup._chart.ChartGroups.ChartGroupsCollection.a(OwnerGroup) != 0)
					{
						rVal.X = Axes.alx.DeltaX;
						rVal.Y = Axes.alx.DeltaY;
					}
				}
			}
			return rVal;
		}


		/// <summary>
		/// Gets the bounds of the symbol of a data point.
		/// </summary>
		/// <param name="x">The index of the series.</param>
		/// <param name="y">The index of the point.</param>
		/// <returns>A RectangleF representing the symbol bounds in pixels</returns>
		public override RectangleF GetSymbolBounds(int x, int y)
		{
			RectangleF rVal = base.GetSymbolBounds(x, y);
			// Per-point sizes replace the base symbol size only where a positive size is given.
			// Any exception, such as a series or point index beyond the size arrays, leaves the
			// base bounds unchanged.
			if (_pointSizes != null && !rVal.IsEmpty)
			{
				try
				{
					int[] xs = _pointSizes[x];
					if (xs != null)
					{
						int width = 0;
						if (_pointSizes[x] != null)
						{
							width = xs[y];
						}
						if (width > 0)
						{
							// This keeps the symbol centred on the same spot. For example, base
							// width 20 and size 10 gives X += 5. The result is then clipped to the
							// plot rectangle.
							rVal.X += (rVal.Width - width) / 2;
							rVal.Y += (rVal.Height - width) / 2;
							rVal.Width = width;
							rVal.Height = width;
							rVal.Intersect(Axes._rect);
						}
					}
				}
				catch {}
			}
			return rVal;
		}

		/// <summary>
		/// Method to retrive the unit vector that points from the center of the plot area to a data point.
		/// </summary>
		/// <param name="iSeries">The index of the series.</param>
		/// <param name="iPoint">The index of the point.</param>
		/// <returns>The unit vector, or the default point if the data point is not valid.</returns>
		public override aj GetSeriesPoint(int iSeries, int iPoint)
		{
			ChartControl rectPlotArea = this.Axes;
			aj pt = ToChartPoint(iSeries, iPoint);
			if (!IsWithinBounds(pt))
			{
				return DefaultPoint();
			}
			
			// The centre is the midpoint of the plot rectangle. The result is the unit direction
			// from the data point to it.
			aj center = new aj((rectPlotArea._left + rectPlotArea._right)/2,(rectPlotArea._top + rectPlotArea._bottom)/2);
			center = CreateUnitVector(pt.k(), pt.j(), center.k(), center.j());

			return center;
		}

		/// <summary>
		/// Method to retrive the unit vector that points to the profile direction in pixel space.
		/// </summary>
		/// <param name="iSeries">The index of the series.</param>
		/// <param name="iPoint">The index of the point.</param>
		/// <returns>
		/// A unit direction vector that is perpendicular to the line segement. If the
		/// the point no longer exist, or for other reasons the vector
		/// can't be caculated, it returns the default point.
		/// </returns>
		public override aj GetDefaultPointAt(int iSeries, int iPoint)
		{
			aj pt = ToChartPoint(iSeries, iPoint);
			
			if (!IsWithinBounds(pt))
			{
				return DefaultPoint();
			}
			// These start as the default point, which is treated as out of bounds, and walk
			// outward to the nearest in-bounds neighbour on each side. They stay default when the
			// walk reaches the end of the series.
			aj ptLeft = DefaultPoint();
			int j = iPoint;
			while (j > 0 && !IsWithinBounds(ptLeft))
			{
				--j;
				ptLeft = this.ToChartPoint(iSeries, j);
			}

			aj ptRight = DefaultPoint();
			j = iPoint;
			int max = (this.GetSeries(iSeries).PointData.Length - 1);
			while (j < max && !IsWithinBounds(ptRight))
			{
				++j;
				ptRight = this.ToChartPoint(iSeries, j);
			}

			// If the two sides are equal, no direction can be formed (for example when there are
			// no neighbours at all), so the default point is returned.
			if (ptLeft.Equals(ptRight))
			{
				return DefaultPoint();
			}
			// With only one neighbour, the point itself stands in for the missing side, and the
			// segment runs between the point and that neighbour.
			if (!IsWithinBounds(ptLeft))
			{
				ptLeft = pt;
			}
			else if (!IsWithinBounds(ptRight))
			{
				ptRight = pt;
			}

			ptRight.b(ptRight.k() - ptLeft.k());
			ptRight.a(ptRight.j() - ptLeft.j());
			double tst = Math.Atan2( ptRight.j(), ptRight.k() );
			// Turns 90 degrees from the neighbour-to-neighbour direction, toward the side the
			// point lies on relative to that chord. The result is a unit normal written back into
			// pt.
			if ( Math.Atan2( pt.j() - ptLeft.j(), pt.k() - ptLeft.k() ) >= tst )
			{
				tst += Math.PI * 0.5;
			}
			else
			{
				tst -= Math.PI * 0.5;
			}
			pt.b( Math.Cos(tst) );
			pt.a( Math.Sin(tst) );

			return pt;
		}

		/// <summary>
		/// Returns one data point from the chart
		/// </summary>
		/// <param name="x">the x coordinate to test</param>
		/// <param name="y">the y coordinate to test</param>
		/// <param name="iFocus">Focus type.</param>
		/// <param name="seriesNum">A refernce to the index of the series to return.
		/// If set to -1 all the series will be looked at and the
		/// reference will be modified to the appropriate index.</param>
		/// <param name="pointIndex">Receives the index of the closest point.</param>
		/// <param name="distance">Receives the distance in pixels to the closest point.</param>
		/// <returns>True if a point was found.</returns>
		public virtual bool HitTestSeries(int x, int y, CoordinateFocusEnum iFocus, ref int seriesNum, out int pointIndex, out int distance)
		{
			bool rVal = false;
			pointIndex = -1;
			distance = -1;
			aj coordinate = this.GetFallbackPoint(x, y);
			aj closestPoint = this.DefaultPoint();
			double closestDistance = Double.MaxValue;
			double dis = 0;
			// iCurPoint becomes 1 once a stepped histogram series is handled and -1 once any other
			// series is seen. After it turns negative, the histogram branch is never entered
			// again.
			int iCurPoint = 0; // 0 - unset (don't know), 1 - all following lines inside, -1 not all inside

			int closestIndex = -1;
			int count = ExtraPoints.Count;
			SeriesRenderBase.IndexedPoint pc = null;
			for (int i = 0; i < count; i++)
			{
				pc = ExtraPoints.a(i);
				if (pc.Index >= 0 && pc.Index < this.SourceSeries().Count && (seriesNum < 0 || pc.Index == seriesNum))
				{
					// For 3D bar plots the mouse is moved back by each series' depth offset before
					// it is converted to data units, because every series is drawn at a different
					// depth.
					if (Axes.alx.Is3D && OwnerGroup.Is3DPlot && OwnerGroup.ChartType == Chart2DTypeEnum.Bar)
					{
						System.Drawing.PointF offset = this.Get3DOffset(pc.Index);
						coordinate = this.GetFallbackPoint((int)(x - offset.X), (int)(y - offset.Y));
					}

					if (iCurPoint >= 0)
					{
						ChartDataSeries cds = this.SourceSeries()[pc.Index];
						if( cds._isHistogram )
						{
							DisplayTypeEnum type = cds.Histogram.DisplayType;
							if( !type.Equals(DisplayTypeEnum.FrequencyGraph))
							{
								iCurPoint = 1;

								// get series form this point to the next
								int startI = i;
								// Extra points of one series are assumed to be contiguous. j stops
								// at the first entry of a different series or at the end of the
								// list.
								int j = i + 1;
								SeriesRenderBase.IndexedPoint next = null;
								for(; j < count; ++j)
								{
									next = ExtraPoints.a(j);
									if( next.Index != pc.Index)
									{
										break;
									}
								}

								aj[] points = new aj[j-i];
								int offsetIndex = 0;
								for(; i < j; ++i)
								{
									next = ExtraPoints.a(i);
									points[offsetIndex].b(next.X);
									points[offsetIndex].a(next.Y);
									++offsetIndex;
								}
								// Minus one to start at the startI on the next pass
								if(i > 0 && i < count)
								{
									--i;
								}

								// Pass 1 - see if we are in realm for first story
								if (this.IsInStep(coordinate, cds, iFocus, points, pc.Index, ref pointIndex, ref distance))
								{
									seriesNum = pc.Index;
									// Pass 2 - find the closest step
									points = cds.PointData.l();
									return this.IsInStep(coordinate, cds, CoordinateFocusEnum.XCoord, points, seriesNum, ref pointIndex, ref distance);
								}
								// See if we are in the realm for the vertical point
								else if(this.HitTestStep(x, y, cds, coordinate, pc.Index, iFocus, points, ref closestDistance, ref j, ref pointIndex, true))
								{
									closestIndex = startI + pointIndex;
									rVal = true;
								}
								continue;
							}
						}
						iCurPoint = -1;
					}
					// For Other series (must be done last)
					if(this.IsValidDataPoint(pc.X, pc.Y))
					{
						switch(iFocus)
						{
							case CoordinateFocusEnum.XandYCoord:
							{
								if(Transposed)
								{
									if(this.LogScaleX)
									{
										closestPoint.b( (pc.Y - this.ConvertX(coordinate.j())) * this.ScaleX);
									}
									else
									{
										closestPoint.b( (pc.Y - coordinate.j()) * this.ScaleX);
									}
									if(this.LogScaleY)
									{
										closestPoint.a( (pc.X - this.ConvertY(coordinate.k())) * this.ScaleY);
									}
									else
									{
										closestPoint.a( (pc.X - coordinate.k()) * this.ScaleY);
									}
								}
								else
								{
									if(this.LogScaleX)
									{
										closestPoint.b( (pc.X - this.ConvertX(coordinate.k())) * this.ScaleX);
									}
									else
									{
										closestPoint.b( (pc.X - coordinate.k()) * this.ScaleX);
									}
									if(this.LogScaleY)
									{
										closestPoint.a( (pc.Y - this.ConvertY(coordinate.j())) * this.ScaleY);
									}
									else
									{
										closestPoint.a( (pc.Y - coordinate.j()) * this.ScaleY);
									}
								}
								// Squared pixel distance is kept during the search, and the square
								// root is taken once at the end.
								dis = closestPoint.k() * closestPoint.k() + closestPoint.j() * closestPoint.j();
								break;
							}
							case CoordinateFocusEnum.XCoord:
								if (this.LogScaleX)
								{
									dis = Math.Abs(pc.X - this.ConvertX(coordinate.k()));
								}
								else
								{
									dis = Math.Abs(pc.X - coordinate.k());
								}
								break;

							case CoordinateFocusEnum.YCoord:
								if (this.LogScaleY)
								{
									dis = Math.Abs(pc.Y - this.ConvertY(coordinate.j()));
								}
								else
								{
									dis = Math.Abs(pc.Y - coordinate.j());
								}
								break;
						}
						if (dis < closestDistance)
						{
							closestIndex = i;
							closestDistance = dis;
							rVal = true;
						}
					}
				}
			}

			if (rVal)
			{
				switch(iFocus)
				{
					case CoordinateFocusEnum.XandYCoord:
						closestDistance = Math.Sqrt(closestDistance);
						break;

					case CoordinateFocusEnum.XCoord:
						if(Transposed)
						{
							// For a single-axis focus the stored distance is in data units. It is
							// scaled to pixels with the factor of whichever screen axis carries
							// that data axis.
							closestDistance = Math.Abs(ScaleY*closestDistance);
						}
						else
						{
							closestDistance = Math.Abs(ScaleX*closestDistance);
						}
						break;

					case CoordinateFocusEnum.YCoord:
						if(Transposed)
						{
							closestDistance = Math.Abs(ScaleX*closestDistance);
						}
						else
						{
							closestDistance = Math.Abs(ScaleY*closestDistance);
						}
						break;
				}
				distance = (int)Math.Round(closestDistance);
			}

			if (closestIndex < 0 || closestIndex >= ExtraPoints.Count)
			{
				return rVal;
			}

			pc = ExtraPoints.a(closestIndex);
			seriesNum = pc.Index;
			ChartDataSeries ser = this.SourceSeries()[seriesNum];
			aj[] p = ser.PointData.l();
			// the second test is for histogram frequency graph
			if (iCurPoint > 0)
			{
				if( ser.Histogram.DisplayType.Equals(DisplayTypeEnum.FrequencyGraph))
				{
					p = HistogramConverter.a(p, ser);
				}
				else
				{
					closestIndex = seriesNum;
					this.HitTestStep(x,
						 y,
						ser,
						coordinate,
						seriesNum,
						CoordinateFocusEnum.XCoord,
						p,
						ref closestDistance,
						ref closestIndex,
						ref pointIndex,
						 false);
						 return rVal;
				}
			}

			int cnt = p.Length;
			closestIndex = 0;
			for (; closestIndex < cnt; ++closestIndex)
			{
				// The point index is the first point in the series whose X equals the chosen extra
				// point's X. pointIndex stays -1 when none matches.
				if (  p[closestIndex].k() == pc.X && this.IsWithinBounds(pc.X, pc.Y) )
				{
					pointIndex = closestIndex;
					break;
				}
			}
			return rVal;
		}


		/// <summary>
		/// Checks if the x coordiante belongs to a given series.
		/// </summary>
		/// <param name="mouse">The test coordinate.</param>
		/// <param name="xs">The series to check.</param>
		/// <param name="iFocus">How the point is used.</param>
		/// <param name="points">Points of the series.</param>
		/// <param name="seriesIndex">Index of the series.</param>
		/// <param name="pointIndex">Receives the index of the step.</param>
		/// <param name="distance">Receives the distance to the step.</param>
		/// <returns>True if the x coordinate is in the series.</returns>
		private bool IsInStep(aj mouse, ChartDataSeries xs, CoordinateFocusEnum iFocus, aj[] points, int seriesIndex, ref int pointIndex, ref int distance)
		{
			double min = YScale.b4();
			if(points == null)
			{
				return false;
			}

			// Make sure the mouse coordinate is in this series
			if (iFocus.Equals(CoordinateFocusEnum.YCoord))
			{
				if (mouse.j() < min)
				{
					return false;
				}
			}
			else if (mouse.k() < points[0].k() || mouse.k() > points[points.Length-1].k())
			{
				return false;
			}

			bool rVal = false;
			for (int i = 0; i < points.Length - 1; ++i)
			{
				if (this.IsWithinBounds(points[i].k(), points[i].j()))
				{
					// Determine which step we are in
					if (iFocus.Equals(CoordinateFocusEnum.YCoord))
					{
						rVal = mouse.j() >= 0 && mouse.j() <= points[i].j();
					}
					else
					{
						// The test is strict, so a mouse exactly on a step edge is in neither
						// neighbouring step. The last point only closes the final step.
						if (mouse.k() > points[i].k() && mouse.k() < points[i + 1].k())
						{
							if (iFocus.Equals(CoordinateFocusEnum.XCoord))
							{
								rVal = true;
							}
							else if (iFocus.Equals(CoordinateFocusEnum.XandYCoord))
							{
								// With X and Y focus, the mouse must also lie between the axis
								// minimum and the step's height.
								rVal = mouse.j() >= min && mouse.j() <= points[i].j();
							}
						}
					}

					if (rVal)
					{
						pointIndex = i;
						distance = 0;
						break;
					}
				}
			}
			return rVal;
		}

		/// <summary>
		/// Finds the step of a stepped series that is closest to a pixel coordinate.
		/// </summary>
		/// <param name="x">The pixel x coordinate.</param>
		/// <param name="y">The pixel y coordinate.</param>
		/// <param name="ser">The series to search.</param>
		/// <param name="mouse">The coordinate in data units.</param>
		/// <param name="serIndex">Index of the series.</param>
		/// <param name="iFocus">How the distance is measured.</param>
		/// <param name="points">Points of the series.</param>
		/// <param name="currentClosest">The closest distance found so far.</param>
		/// <param name="seriesNum">Receives the series index when a closer step is found.</param>
		/// <param name="pointIndex">Receives the index of the closer step.</param>
		/// <param name="searchOnX">True to look for the step only.</param>
		/// <returns>True if a closer step was found.</returns>
		private bool HitTestStep(int x, int y, ChartDataSeries ser, aj mouse, int serIndex, CoordinateFocusEnum iFocus, aj[] points, ref double currentClosest, ref int seriesNum, ref int pointIndex, bool searchOnX)
		{
			bool rVal = false;
			if(points == null) 
			{
				return false;
			}
			
			int halfIndex = -1; // Which Half of step the data is in
			int index=-1;

			double min = YScale.b4();
			// This is a copy, so the caller's array is not changed. Every point after the first is
			// dropped to the axis minimum, so segments from one point to the next run toward the
			// baseline.
			aj[] newPoints = (aj[])points.Clone();
			for(int i=1; i<newPoints.Length; ++i)
			{
				newPoints[i].a(min);
			}

			// Point of Lines
			points = HistogramConverter.a(points, ser);

			// Test which is closer, the horizontal segment or the vertical segment
			double pointDistance = double.MaxValue;
			double vertDistance = double.MaxValue;
			// Points of stair segments
			if (!this.TestSegmentDistance(x, y, ser, newPoints, ref vertDistance, ref index))
			{
				vertDistance = double.MaxValue;
			}
			// Points of line - this gives us width
			if(!this.TestSegmentDistance(x, y, ser, points, ref pointDistance, ref halfIndex))
			{
				pointDistance = double.MaxValue;
			}

			// Which do we use - the vertical line or the horizontal line
			if (pointDistance < vertDistance)
			{
				if (!searchOnX)
				{
					// If we are on the second line for the step define the width on the line after it (1-based)
					if ((halfIndex & 1) == 0)
					{
						halfIndex = halfIndex / 2;
					}
						// Look at the point's x coordinate. If its to the left choose the 
						// line after otherwise take the index within the line.
					else if (mouse.k() <= points[halfIndex].k())
					{
						halfIndex = (halfIndex + 1) / 2;
					}
					else
					{
						halfIndex = halfIndex / 2;
					}
				}
			}
			else
			{
				pointDistance = vertDistance;
				halfIndex = index;
			}

		
			switch (iFocus)
			{
				case CoordinateFocusEnum.XandYCoord:
					// Squared here so it can be compared with the squared distances that
					// HitTestSeries and TryHitTest collect for this focus. Those callers take the
					// square root once at the end.
					pointDistance = pointDistance * pointDistance;
					break;

				case CoordinateFocusEnum.XCoord:
					if (Transposed)
					{
						// Distance is actually the distance perpendicular from the y line.
						pointDistance = ScaleY == 0d ? double.MaxValue : pointDistance / ScaleY;
					}
					else
					{
						// Distance is actually the distance perpendicular from the x line.
						pointDistance = ScaleX == 0d ? double.MaxValue : pointDistance / ScaleX;
					}
					break;

				case CoordinateFocusEnum.YCoord:
					if (Transposed)
					{
						// Distance is actually the distance perpendicular from the x line.
						pointDistance = ScaleX == 0d ? double.MaxValue : pointDistance / ScaleX;
					}
					else
					{
						// Distance is actually the distance perpendicular from the y line.
						pointDistance = ScaleY == 0d ? double.MaxValue : pointDistance / ScaleY;
					}
					break;
			}

			if (pointDistance < currentClosest)
			{
				seriesNum = serIndex;
				pointIndex = halfIndex;
				currentClosest = pointDistance;
				rVal = true;
			}

			return rVal;	
		}
		
		
		/// <summary>
		/// This method attempts to find the series whose line passes closest
		/// to a given x,y coordinate.
		/// </summary>
		/// <param name="x">x coord for mouse</param>
		/// <param name="y">y coord for mouse</param>
		/// <param name="index">index of the series to search,
		/// or -1 for no preference; receives the index of the closest series</param>
		/// <param name="iLine">output distance from mouse to line</param>
		/// <returns>True if a line was found.</returns>
		public bool HitTestLineSegments(int x, int y, ref int index, out int iLine)
		{
			bool rVal = false;
			int i = index;
			iLine = -1;
			
			aj coordinate = this.GetFallbackPoint(x, y);
			aj closestPoint = this.DefaultPoint();
			double dis = 0;
			double closestDistance = Double.MaxValue;
			int count = ExtraPoints.Count;

			SeriesRenderBase.IndexedPoint pc;
			SeriesRenderBase.IndexedPoint pcn;
			for (int j = 0; j < count-1; ++j)
			{
				// Check that seriesIndex is on the right side of range
				pc = ExtraPoints.a(j);
				pcn = ExtraPoints.a(j+1);
				// Only consecutive extra points of the same series form a line segment. The pair
				// that spans two series is skipped.
				if ( pc.Index == pcn.Index )
				{
					if( pc.Index >= 0 && pc.Index < SourceSeries().Count && pcn.Index >= 0 && pcn.Index < SourceSeries().Count)
					{
						if( i < 0 || pc.Index == i)
						{
							ChartDataSeries ser = SourceSeries()[pc.Index];
							// A segment is skipped when either end has a hole value in X or Y.
							if(!ser.IsHole(pc.X) && !ser.IsHole(pc.Y) && !ser.IsHole(pcn.X) && !ser.IsHole(pcn.Y))
							{
								aj lp1 = aj.a();
								aj lp2 = aj.a();
								if(Transposed)
								{
									if(this.LogScaleX)
									{
										lp1.b(pc.Y * ScaleX + OffsetX);
										lp2.b(pcn.Y * ScaleX + OffsetX);
									}
									else
									{
										lp1.b(pc.Y * ScaleX + OffsetX);
										lp2.b(pcn.Y * ScaleX + OffsetX);
									}
									if(LogScaleY)
									{
										lp1.a(pc.X * ScaleY + OffsetY);
										lp2.a(pcn.X * ScaleY + OffsetY);
									}
									else
									{
										lp1.a(pc.X * ScaleY + OffsetY);
										lp2.a(pcn.X * ScaleY + OffsetY);
									}
								}
								else
								{
									if(this.LogScaleX)
									{
										lp1.b(pc.X * ScaleX + OffsetX);
										lp2.b(pcn.X * ScaleX + OffsetX);											
									}
									else
									{
										lp1.b(pc.X * ScaleX + OffsetX);
										lp2.b(pcn.X * ScaleX + OffsetX);
									}
									if(LogScaleY)
									{
										lp1.a(pc.Y * ScaleY + OffsetY);
										lp2.a(pcn.Y * ScaleY + OffsetY);
									}
									else
									{
										lp1.a(pc.Y * ScaleY + OffsetY);
										lp2.a(pcn.Y * ScaleY + OffsetY);
									}
								}
								// Distance from the mouse pixel to the segment between the two
								// mapped ends. It is already in pixels, so no rescaling follows.
								dis = C1.Win.DorviRoBase.ChartGeometry.a(lp1.k(), lp1.j(), lp2.k(), lp2.j(), x, y);

								if (dis < closestDistance)
								{
									index = pc.Index;
									closestDistance = dis;
									rVal = true;
								}
							}
						}
					}
				}
			}

			if (rVal)
			{
				iLine = (int)Math.Round(closestDistance);
			}

			return rVal;
		}

		/// <summary>
		/// Finds the series whose line passes closest to a pixel coordinate.
		/// </summary>
		/// <param name="x">x coord for mouse</param>
		/// <param name="y">y coord for mouse</param>
		/// <param name="index">index of the series to search,
		/// or -1 for all; receives the index of the closest series</param>
		/// <param name="iLine">output distance from mouse to line</param>
		/// <returns>True if a line was found.</returns>
		public override bool TryHitTestXY(int x, int y, ref int index, out int iLine)
		{
			if(ExtraPoints != null)
			{
				return HitTestLineSegments(x, y, ref index, out iLine);
			}

			bool rVal = false;
			iLine = -1;
			double closestDistance = Double.MaxValue;
			int count = this.SourceSeries().Count;
			int i = 0;
			// A valid index limits the search to that one series. Any other value searches all
			// series.
			if( index >= 0 && index < count)
			{
				i = index;
				count = index+1;
			}
			for (; i < count; ++i)
			{
				if (this.TestSeriesDistance(x, y, i, ref closestDistance))
				{
					rVal = true;
					index = i;
				}
			}

			if (rVal)
			{
				iLine = (int)Math.Round(closestDistance);
			}
			return rVal;
		}

		/// <summary>
		/// Finds the data point closest to a pixel coordinate.
		/// </summary>
		/// <param name="x">The pixel x coordinate.</param>
		/// <param name="y">The pixel y coordinate.</param>
		/// <param name="iFocus">
		/// XandYCoord - search distance based on x and y coordinate,
		/// XCoord - search distance based on x coordinate,
		/// YCoord - search distance based on y coordinate
		/// </param>
		/// <param name="seriesNum">
		/// The index of the series to search, or -1 for all series;
		/// receives the index of the series of the closest point.
		/// </param>
		/// <param name="pointIndex">Receives the index of the closest point.</param>
		/// <param name="distance">Receives the distance in pixels to the closest point.</param>
		/// <returns>True if a point was found.</returns>
		public override bool TryHitTest(int x, int y, CoordinateFocusEnum iFocus, ref int seriesNum, out int pointIndex, out int distance)
		{
			if(ExtraPoints != null)
			{
				return HitTestSeries(x, y, iFocus, ref seriesNum, out pointIndex, out distance);
			}

			bool rVal = false;
			pointIndex = -1;
			distance = -1;
			aj closestPoint = this.DefaultPoint();
			double dis = 0;
			double closestDistance = Double.MaxValue;
			int count = this.SourceSeries().Count;
			// In 3D the mouse coordinate depends on each series' depth offset, so it is computed
			// inside the loop instead.
			aj coordinate = OwnerGroup.Is3DPlot && Axes.alx.Is3D ? aj.a() : this.GetFallbackPoint(x, y);

			int i = 0;
			if( seriesNum >=0 && seriesNum < count)
			{
				i = seriesNum;
				count = seriesNum+1;
			}
			for (; i < count; ++i)
			{
				if (OwnerGroup.Is3DPlot && Axes.alx.Is3D)
				{
					System.Drawing.PointF offset = this.Get3DOffset(i);
					coordinate = this.GetFallbackPoint((int)(x - offset.X), (int)(y - offset.Y));
				}
				ChartDataSeries cds = this.SourceSeries()[i];
				if (this.IsDisplayed(cds))
				{
					aj[] p = cds.PointData.l();
					if(cds._isHistogram)
					{
						DisplayTypeEnum type = cds.Histogram.DisplayType;
						if( type.Equals(DisplayTypeEnum.Histogram) || type.Equals(DisplayTypeEnum.SteppedFrequencyGraph))
						{
							// The mouse inside a step of a stepped histogram ends the search at
							// once, with distance 0.
							if( this.IsInStep(coordinate, cds, iFocus, p, i, ref pointIndex, ref distance))
							{
								seriesNum = i;
								return true;
							}
									// Other wise do the special case stuff
							else if(this.HitTestStep(x, y, cds, coordinate, i, iFocus, p, ref closestDistance, ref seriesNum, ref pointIndex, false))
							{
								rVal = true;
							}
							continue;
						}
						else
						{
							// if we are just using frequency histogram revert back the points
							p = HistogramConverter.a(p, cds);
						}
					}

					// For any other case (must be done last)
					int count2 = p.Length;
					for (int j=0; j < count2; ++j)
					{
						aj o = p[j];
						// Hole values and points outside the axis bounds are never candidates.
						if (!cds.IsHole(o.k()) && !cds.IsHole(o.j()) && this.IsWithinBounds(o.k(), o.j()))
						{
							switch(iFocus)
							{
								case CoordinateFocusEnum.XandYCoord:
								{
									if(this.Transposed)
									{
										if(this.LogScaleX)
										{
											// On a log axis the difference is taken as a ratio.
											// ConvertX of o / mouse is the gap in log units, valid
											// only while both values are positive.
											closestPoint.b( this.ConvertX(o.j() / coordinate.j()) * this.ScaleX );
										}
										else
										{
											closestPoint.b( (o.j() - coordinate.j()) * this.ScaleX );
										}
										if(this.LogScaleY)
										{
											closestPoint.a( this.ConvertY(o.k() / coordinate.k()) * this.ScaleY );
										}
										else
										{
											closestPoint.a( (o.k() - coordinate.k()) * this.ScaleY );
										}
									}
									else
									{
										if(this.LogScaleX)
										{
											closestPoint.b( this.ConvertX(o.k() / coordinate.k()) * this.ScaleX );
										}
										else
										{
											closestPoint.b( (o.k() - coordinate.k()) * this.ScaleX );
										}
										if(this.LogScaleY)
										{
											closestPoint.a( this.ConvertY(o.j() / coordinate.j()) * this.ScaleY );
										}
										else
										{
											closestPoint.a( (o.j() - coordinate.j()) * this.ScaleY );
										}
									}
									dis = closestPoint.k() * closestPoint.k() + closestPoint.j() * closestPoint.j();
									break;
								}
								case CoordinateFocusEnum.XCoord:
									if (this.LogScaleX)
									{
										dis = Math.Abs( this.ConvertX(o.k() / coordinate.k()) );
									}
									else
									{
										dis = Math.Abs(o.k() - coordinate.k());
									}
									break;

								case CoordinateFocusEnum.YCoord:
									if (this.LogScaleY)
									{
										dis = Math.Abs( this.ConvertY(o.j() / coordinate.j()) );
									}
									else
									{
										dis = Math.Abs(o.j() - coordinate.j());
									}
									break;
							}
							if (dis < closestDistance)
							{
								seriesNum = i;
								pointIndex = j;
								closestDistance = dis;
								rVal = true;
							}
						}
					}
				}
			}

			if (rVal)
			{
				switch(iFocus)
				{
					case CoordinateFocusEnum.XandYCoord:
						// Taking the square root restores the pixel distance. Single-axis
						// distances are in data units and are multiplied by the matching scale
						// instead.
						closestDistance = Math.Sqrt(closestDistance);
						break;

					case CoordinateFocusEnum.XCoord:
						if(Transposed)
						{
							closestDistance = Math.Abs(ScaleY*closestDistance);
						}
						else
						{
							closestDistance = Math.Abs(ScaleX*closestDistance);
						}
						break;

					case CoordinateFocusEnum.YCoord:
						if(Transposed)
						{
							closestDistance = Math.Abs(ScaleX*closestDistance);
						}
						else
						{
							closestDistance = Math.Abs(ScaleY*closestDistance);
						}
						break;
				}
					
				distance = (int)Math.Round(closestDistance);
			}
			return rVal;
		}

		public bool TestSeriesDistance(int x, int y, int i, ref double pointDistance)
		{
			// Strategy: Find two points and use the point distance algorithm
			bool rVal = false;
			int pointNum = -1;
			ChartDataSeries ser = SourceSeries()[i];
			if(this.IsDisplayed(ser))
			{
				aj[] points = ser.PointData.l();
				// The distance is measured against the drawn shape. Step charts and histograms are
				// first converted to their outline points.
				if(OwnerGroup.ChartType == Chart2DTypeEnum.Step)
				{
					points = StepPointConverter.a(points, ser);
				}
				else if(ser._isHistogram)
				{
					points = HistogramConverter.a(points, ser);
				}
				rVal = this.TestSegmentDistance(x, y, ser, points, ref pointDistance, ref pointNum);
			}
			return rVal;
		}

		public bool TestSegmentDistance(int x, int y, ChartDataSeries ser, aj[] points, ref double pointDistance, ref int pointNum)
		{
			bool rVal = false;
			int last = points.Length;
			System.Drawing.PointF offset = this.Get3DOffset(SourceSeries().IndexOf(ser));

			for (int i=0; i<last-1; ++i)
			{
				aj pOne = points[i];
				aj pTwo = points[i + 1];
				bool firstHole = ser.IsHole(pOne.k()) || ser.IsHole(pOne.j());
				bool secondHole = ser.IsHole(pTwo.k()) || ser.IsHole(pTwo.j());
				// When one end of a segment is a hole, the segment collapses to the other end,
				// which is then tested as a single point. When both ends are holes, the segment is
				// skipped.
				if(firstHole && !secondHole)
					pOne = pTwo;
				else if(!firstHole && secondHole)
					pTwo = pOne;
				if(!firstHole || !secondHole)
				{
					// Convert coordinates to pixel data units
					if(Transposed)
					{
						double t = pOne.k();
						double t2 = pTwo.k();
						// In the transposed case the data Y goes to the screen X. The log flags
						// here are crossed relative to the other axis.
						if(LogScaleY)
						{
							pOne.b(this.ConvertX(pOne.j()) * ScaleX + OffsetX);
							pTwo.b(this.ConvertX(pTwo.j()) * ScaleX + OffsetX);
						}
						else
						{
							pOne.b(pOne.j() * ScaleX + OffsetX);
							pTwo.b(pTwo.j() * ScaleX + OffsetX);
						}
						if(this.LogScaleX)
						{
							pOne.a(this.ConvertY(t) * ScaleY + OffsetY);
							pTwo.a(this.ConvertY(t2) * ScaleY + OffsetY);
						}
						else
						{
							pOne.a(t * ScaleY + OffsetY);
							pTwo.a(t2 * ScaleY + OffsetY);
						}
					}
					else
					{
						if(this.LogScaleX)
						{
							pOne.b(this.ConvertX(pOne.k()) * ScaleX + OffsetX);
							pTwo.b(this.ConvertX(pTwo.k()) * ScaleX + OffsetX);
						}
						else
						{
							pOne.b(pOne.k() * ScaleX + OffsetX);
							pTwo.b(pTwo.k() * ScaleX + OffsetX);
						}
						if(LogScaleY)
						{
							pOne.a(this.ConvertY(pOne.j()) * ScaleY + OffsetY);
							pTwo.a(this.ConvertY(pTwo.j()) * ScaleY + OffsetY);
						}
						else
						{
							pOne.a(pOne.j() * ScaleY + OffsetY);
							pTwo.a(pTwo.j() * ScaleY + OffsetY);
						}
					}

					// The series' 3D depth offset shifts both ends so the segment matches where
					// the series is drawn.
					if(!offset.IsEmpty)
					{
						pOne.b(pOne.k() + offset.X);
						pOne.a(pOne.j() + offset.Y);
						pTwo.b(pTwo.k() + offset.X);
						pTwo.a(pTwo.j() + offset.Y);
					}
					double tst = C1.Win.DorviRoBase.ChartGeometry.a(pOne.k(), pOne.j(), pTwo.k(), pTwo.j(), x, y);
					// pointDistance carries the best distance so far across calls. This only
					// reports true when a segment beats it.
					if(tst < pointDistance)
					{
						pointDistance = tst;
						pointNum = i;
						rVal = true;
					}
				}
			}
			return rVal;
		}
		
		#endregion // End of Coordinate Transforms
		
		/// <summary>
		/// This function applies the 3d offset.
		/// </summary>
		/// <param name="point">The Cartesian pixel point.</param>
		/// <returns>The new Cartesian pixel point.</returns>
		protected aj ApplyGroupOffset(aj point)
		{
			if(OwnerGroup.Is3DPlot)
			{
				int groupOffset = Axes.alx.Num3DGroups - Axes.b(OwnerGroup) - 1;
				float xo = Axes.alx.DeltaXG * groupOffset;
				float yo = Axes.alx.DeltaYG * groupOffset;
				point.b(point.k()+xo);
				// Y is subtracted here, while GetDefaultPixelAt adds the depth offset to Y. This
				// applies only the whole-group part, without the per-series fraction.
				point.a(point.j()-yo);
			}
			return point;
		}

		/// <summary>
		/// This returns the number of particpants in 3d
		/// </summary>
		/// <returns>The number of 3d polygons uses for drawing</returns>
		public override int get3DPolyCount()
		{
			if(Polygons3D != null)
			{
				return Polygons3D.Count;
			}
			return 0;
		}

		public override System.Drawing.Point get3DPolyDataIndex(int i)
		{
			if(Polygons3D != null)
			{
				return Polygons3D.a(i).d();
			}
			return System.Drawing.Point.Empty;
		}

		public override System.Drawing.PointF[] get3DPoly(int i)
		{
			// An index out of range or a missing list returns null rather than throwing.
			if(Polygons3D != null && i >= 0 && i < Polygons3D.Count)
			{
				return Polygons3D.a(i).b();
			}
			return null;
		}
		
		public override int getAreaArrayCount(int iser)
		{
			int count = 0;
			if (Markers != null)
			{
				foreach( object o in Markers )
				{
					// Every Markers entry is cast to AreaArrayEntry, so any other type there
					// throws. Entries are counted by series number c.
					HistogramConverter.AreaArrayEntry entry = (HistogramConverter.AreaArrayEntry) o;
					if( entry.c == iser )
					{
						++count;
					}
				}
			}
			return count;
		}

		private HistogramConverter.AreaArrayEntry FindAreaArray(int iser, int iarr) 
		{
			if (Markers != null)
			{
				foreach( object o in Markers )
				{
					HistogramConverter.AreaArrayEntry entry = (HistogramConverter.AreaArrayEntry) o;
					// This is a linear scan for the entry with series c and array number d. It
					// returns null when there is none, so both getters below return null too.
					if( entry.c == iser && entry.d == iarr )
					{
						return entry;
					}
				}
			}
			return null;
		}

		public override double[] getAreaX(int iser, int iarr)
		{
			HistogramConverter.AreaArrayEntry entry = this.FindAreaArray(iser, iarr);
			if (entry != null)
			{
				return entry.amr;
			}
			return null;
		}

		public override double[] getAreaY(int iser, int iarr)
		{
			HistogramConverter.AreaArrayEntry entry = this.FindAreaArray(iser, iarr);
			if (entry != null)
			{
				return entry.b;
			}
			return null;
		}
	}
}
