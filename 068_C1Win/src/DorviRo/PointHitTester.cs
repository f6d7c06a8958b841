/*
 * Maps chart data coordinates to screen pixels with a linear transform per axis (scale plus
 * offset, optionally swapping the axes) and uses that mapping to hit-test mouse positions against
 * a chart group's points, line segments and histogram bins. SetAxisTransform stores the transform
 * and calls RefreshRanges, which caches the axis limits that every bounds check reads, so the
 * transform must be set before hit testing is meaningful. Hit tests take one of two routes: when
 * _aPlots holds plotted point entries they work from those entries, otherwise they read each
 * series' PointData directly. Distances are measured in screen pixels, kept as the smallest value
 * seen across series, and returned rounded. The class also serves iPlotCache lookups from
 * plotCache and from the trend entries in _itsTrendsIndexes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	#region PlotCache 
	internal partial class PointHitTester : PlotBase, iPlotCache
	{
#region Setup
		/// <summary>
		/// Starts with an identity transform (scale 1, offset 0) and NaN axis ranges. Any
		/// comparison with NaN is false, so IsWithinBounds rejects every point until RefreshRanges
		/// loads real limits.
		/// </summary>
		internal PointHitTester(ChartLayer owner, ChartGroup chartGroup)
			: base(owner, chartGroup)
		{
			axesSwapped = false;
			xScale = 1.0;
			yScale = 1.0;
			xOffset = 0;
			yOffset = 0;
			minX = double.NaN;
			maxX = double.NaN;
			minY = double.NaN;
			_bottom = double.NaN;
			hitMap = null;
			plotCache = null;
			xIsLogScale = false;
			_logOfY = false;
		}

		/// <summary>
		/// The fields are kept per screen axis, while kx/dx belong to data X and ky/dy to data Y.
		/// With swapAxis=true, kx=2, ky=3, dx=10 and dy=20, the fields become xScale=3, xOffset=20,
		/// yScale=2, yOffset=10. myPointF then maps data (5,7) to (7*3+20, 5*2+10) = (41,20).
		/// </summary>
		internal void SetAxisTransform(bool swapAxis, double kx, double ky, double dx, double dy)
		{
			axesSwapped = swapAxis;
			if (swapAxis)
			{
				xScale = ky;
				yScale = kx;
				xOffset = dy;
				yOffset = dx;
			}
			else
			{
				xScale = kx;
				yScale = ky;
				xOffset = dx;
				yOffset = dy;
			}
			
			// The cached ranges are reloaded on every transform change so that the bounds checks
			// match the current axes.
			this.RefreshRanges();
		}
		/// <summary>
		/// Stores a jagged array indexed [series][point] of marker sizes in pixels, which
		/// GetMarkerBounds reads. Passing null turns that resizing off.
		/// </summary>
		internal void SetHitMap(int[][] size)
		{
			hitMap = size;
		}
		/// <summary>
		/// Caches the X axis limits and log flag. The Y limits come from the primary Y axis when
		/// this group is Group1 and from Y2 otherwise. _bottom receives the axis maximum and serves
		/// as the upper Y limit in every range check below.
		/// </summary>
		internal void RefreshRanges()
		{
			minX = _owner.GetPlotArea().GetAxisX().GetMin();
			maxX = _owner.GetPlotArea().GetAxisX().GetMax();
			xIsLogScale = _owner.GetPlotArea().GetAxisX().IsLogarithmic();
			if (this.GetChartData()._group.Equals(this.GetChartData()._chart.ChartGroups.Group1))
			{
				minY = _owner.GetPlotArea().GetAxisY().GetMin();
				_bottom = _owner.GetPlotArea().GetAxisY().GetMax();
				_logOfY = _owner.GetPlotArea().GetAxisY().IsLogarithmic();
			}
			else
			{
				minY = _owner.GetPlotArea().GetAxisY2().GetMin();
				_bottom = _owner.GetPlotArea().GetAxisY2().GetMax();
				_logOfY = _owner.GetPlotArea().GetAxisY2().IsLogarithmic();
			}
		}
#endregion

#region Plot functions
		/// <summary>
		/// On a log axis a value of zero or less is rejected at once. A positive value is passed
		/// through ToScreenPrimary or ToScreenSecondary before the inclusive range test, so it is
		/// compared in the same space as the cached limits.
		/// </summary>
		public override bool IsValidValue(double x, double y)
		{
			if (xIsLogScale)
				if( x > 0)
					x = base.ToScreenPrimary(x);
				else 
					return false;
			if (_logOfY)
				if (y > 0)
					y = base.ToScreenSecondary(y);
				else
					return false;

			return (x >= minX) && (x <= maxX) &&
					(y >= minY) && (y <= _bottom);
		}
		/// <summary>
		/// Inclusive range test with no log conversion, so callers must pass values that are
		/// already in the space the cached limits use.
		/// </summary>
		internal bool IsWithinBounds( double x, double y)
		{
			return (x >= minX) && (x <= maxX) &&
					(y >= minY) && (y <= _bottom);
		}
		/// <summary>
		/// Applies the same log conversion as IsValidValue, but without the positivity check, then
		/// defers to IsWithinBounds.
		/// </summary>
		private bool IsWithinLogBounds( double x, double y)
		{
			if (xIsLogScale)
				x = base.ToScreenPrimary(x);
			if (_logOfY)
				y = base.ToScreenSecondary(y);
			return this.IsWithinBounds(x, y);
		}
		/// <summary>
		/// Checks whether the vertical span from y to x2 touches the Y range, given that x lies
		/// within the X range. With minY=0 and _bottom=10: y=-5, x2=3 gives true; y=12, x2=5 gives
		/// true; y=12, x2=15 gives false.
		/// </summary>
		internal bool HasValueSpanInRange( double x, double y, double x2)
		{
			bool blIs = false;
			if( x >= minX && x <= maxX)
			{
				if( y >= minY )
					blIs = (y <= _bottom || x2 <= _bottom);
				else
					blIs = (x2 >= minY);
			}
			return blIs;
		}
		/// <summary>
		/// Converts a data point to screen coordinates in three steps: optional log conversion,
		/// axis swap, then value*scale+offset. A value of zero or less on a log axis becomes 0 and
		/// skips the scale and offset entirely. Example with no swap, xScale=2 and xOffset=10: x=3
		/// maps to 16.
		/// </summary>
		private  DataPoint myPointF( double x, double y)
		{
			bool yIsVisible = true, xIsVisible = true;
			if (xIsLogScale)
				if (x > 0)
					x = this.ToValuePrimary(x);
				else
				{
					x = 0.0;
					xIsVisible = false;
				}
			if (_logOfY)
				if (y > 0)
					y = this.ToValueSecondary(y);
				else
				{
					y = 0.0;
					yIsVisible = false;
				}
			double temp;
			// The swap has to happen before scaling, because xScale and xOffset describe the
			// screen X axis, which carries data Y when the axes are swapped.
			if (axesSwapped)
			{
				temp = x;
				x = y;
				y = temp;
			}

			if( xIsVisible )
				x = x * xScale + xOffset;
			if (yIsVisible )
				y = y * yScale + yOffset;

			DataPoint result = new DataPoint( x, y);
			return result;
		}
#endregion

#region Convertation of coordinates functions
		/// <summary>
		/// Transform coordinates only 
		/// </summary>
		public PointF ToPointF(double x, double y)
		{
			// Both public converters share myPointF. They differ only in whether the result is
			// read as a PointF or as an integer Point.
			return myPointF( x, y).getPointF();
		}
		public override Point ToScreenPoint(double x, double y)
		{
			return myPointF(x, y).getPoint();
		}

		/// <summary>
		/// Inverts the linear map and then swaps the result back into data order. With xOffset=10
		/// and xScale=2, screen x=16 gives 3. A zero scale makes the double division produce
		/// infinity or NaN.
		/// </summary>
		public override DataPoint GetLabelPoint(int x, int y)
		{
			double coord_x = (x - xOffset) / xScale;
			double coord_y = (y - yOffset) / yScale;
			if (xIsLogScale)
				coord_x = base.ToScreenPrimary(coord_x);
			if (_logOfY)
				coord_y = base.ToScreenSecondary(coord_y);
			DataPoint result;
			if( axesSwapped)
				result = new DataPoint( coord_y, coord_x);
			else
				result = new DataPoint( coord_x, coord_y);
			return result;
		}
		/// <summary>
		/// x is a series index and y a point index. The default point is returned when the data
		/// point is outside the base bounds, or outside this group's ranges while bands are hidden.
		/// When _aPlots exists, the Y value is replaced by the Y of the entry with the same series
		/// and X, so the label sits at the plotted position.
		/// </summary>
		public override Point GetLabelScreenPoint( int x, int y)
		{
			DataPoint v = this.GetPlotPoint( x, y);
			if( ! base.IsWithinBounds( v ))
				return this.GetDefaultPoint();

			if( ! _chart.ShowBands && ! IsWithinBounds( v.getX(), v.getY()))
				return this.GetDefaultPoint();

			int iCount, iPlot;
			PlotBase.PointEntry p;
			if( _aPlots != null )
			{
				iCount = _aPlots.Count;
				for( iPlot = 0; iPlot < iCount; iPlot ++)
				{
					p = this._aPlots.GetAt(iPlot);
					if( p.SeriesIndex == x && p.X == v.getX())
					{
						v.setY(p.Y);
						break;						
					}
				}
				// The loop only reaches iCount when no entry matched and break never ran.
				if( iPlot == iCount )
					return this.GetDefaultPoint();
			}
			Point ptResult;
			ptResult = this.ToScreenPoint( v.getX(), v.getY());
#region Add 3D and chart groups offset
			// In 3D, a group-depth offset is added, plus a fractional per-series offset for XY,
			// Area, Step and Histogram charts. Example: Num3DGroups=3 and depth 0 give
			// nGroupNum=2. With 4 included series and x=2, the series before it give seriesNum=2.
			// Stacked, the fraction is 2/4=0.5; unstacked, it is 1-3/4=0.25, so X shifts by
			// DeltaXG*2.25.
			if (_owner.view3D.Is3D)
			{
				if (_chart.Is3DPlot)
				{
					int nGroupNum = _owner.view3D.Num3DGroups - _owner.Get3DGroupDepth(_chart) - 1;
					float f3DBarOffset = 0f;

					if (_chart.ChartType == Chart2DTypeEnum.XYPlot || _chart.ChartType == Chart2DTypeEnum.Area ||
						_chart.ChartType == Chart2DTypeEnum.Step || _chart.ChartType == Chart2DTypeEnum.Histogram)
					{
						int seriesCount = 0;
						int seriesNum = 0;
						for (int c = 0; c < this.GetSeriesList().Count; c++)
						{
							if (this.GetSeries(c).Display == SeriesDisplayEnum.Exclude)
								continue;//Series Hided
							// Counts the included series that come before series x. Excluded
							// series are counted in neither total.
							if (c < x)
								seriesNum++;
							seriesCount++;
						}
						if (seriesCount != 0)
						{
							if (_chart.Stacked)
								f3DBarOffset = (float)seriesNum / (float)seriesCount;
							else
								f3DBarOffset = 1f - ((float)seriesNum + 1) / (float)seriesCount;
						}
					}

					float f3DOffsetX = _owner.view3D.DeltaXG * (nGroupNum + f3DBarOffset);
					float f3DOffsetY = _owner.view3D.DeltaYG * (nGroupNum + f3DBarOffset);
					ptResult.X = (int)(ptResult.X + f3DOffsetX);
					ptResult.Y = (int)(ptResult.Y + f3DOffsetY);
				}
				else if (_chart._chart.ChartGroups.ChartGroupsCollection.IndexOf(_chart) != 0)
				{
					ptResult.X = (int)(ptResult.X + _owner.view3D.DeltaX);
					ptResult.Y = (int)(ptResult.Y + _owner.view3D.DeltaY);
				}
			}
#endregion Add 3D and chart groups offset
			return ptResult;
		}
		/// <summary>
		/// Returns the same 3D offset that GetLabelScreenPoint adds, kept as unrounded floats. The
		/// result is PointF.Empty outside 3D, which tells TestPolylineDistance to skip the shift.
		/// Any change to one calculation should be matched in the other.
		/// </summary>
		private PointF GetDeltaOf3D(int x)
		{
			PointF ptResult = PointF.Empty;
			if (_owner.view3D.Is3D)
			{
				if (_chart.Is3DPlot)
				{
					int nGroupNum = _owner.view3D.Num3DGroups - _owner.Get3DGroupDepth(_chart) - 1;
					float f3DBarOffset = 0f;

					if (_chart.ChartType == Chart2DTypeEnum.XYPlot || _chart.ChartType == Chart2DTypeEnum.Area ||
						_chart.ChartType == Chart2DTypeEnum.Step || _chart.ChartType == Chart2DTypeEnum.Histogram)
					{
						int seriesCount = 0;
						int seriesNum = 0;
						for (int c = 0; c < this.GetSeriesList().Count; c++)
						{
							if (this.GetSeries(c).Display == SeriesDisplayEnum.Exclude)
								continue;//Series Hided
							if (c < x)
								seriesNum++;
							seriesCount++;
						}
						if (seriesCount != 0)
						{
							if (_chart.Stacked)
								f3DBarOffset = (float)seriesNum / (float)seriesCount;
							else
								f3DBarOffset = 1f - ((float)seriesNum + 1) / (float)seriesCount;
						}
					}

					float f3DOffsetX = _owner.view3D.DeltaXG * (nGroupNum + f3DBarOffset);
					float f3DOffsetY = _owner.view3D.DeltaYG * (nGroupNum + f3DBarOffset);
					ptResult.X = f3DOffsetX;
					ptResult.Y = f3DOffsetY;
				}
				else if (_chart._chart.ChartGroups.ChartGroupsCollection.IndexOf(_chart) != 0)
				{
					ptResult.X = _owner.view3D.DeltaX;
					ptResult.Y = _owner.view3D.DeltaY;
				}
			}
			return ptResult;
		}
		/// <summary>
		/// Starts from the base symbol bounds. If hitMap gives a positive size for [series][point],
		/// the rectangle is replaced by a square of that size on the same centre, clipped to the
		/// layer rectangle. Example: (10,10,20,20) with size 8 becomes (16,16,8,8).
		/// </summary>
		public override RectangleF GetMarkerBounds(int x, int y)
		{
			RectangleF r = base.GetSymbolBounds(x, y);
			if (hitMap != null && !r.IsEmpty)
			{
				// Any exception, such as an index past the end of hitMap or of its row, is caught
				// before the rectangle is changed, so the base bounds are returned.
				try
				{
				int[] size = hitMap[x];
				if( size != null )
				{
					int iS = 0;
					if( hitMap[x] != null )
						iS = size[y];
					if( iS > 0)
					{
						r.X += (r.Width - iS) / 2;
						r.Y += (r.Height - iS) / 2;
						r.Width = iS;
						r.Height = iS;
						r.Intersect( _owner._rect);
					}
				}
				}
				catch
				{}
			}

			return r;
		}

		/// <summary>
		/// Builds a unit vector with GetUnitVector from the data point and the centre of the layer
		/// rectangle. The empty point is returned when the point is out of bounds.
		/// </summary>
		public override DataPoint GetTopPoint(int x, int y)
		{
			ChartLayer owner = _owner;
			DataPoint dd = this.GetPlotPointCopy(x, y);
			if( ! base.IsWithinBounds( dd ))
				return this.GetEmptyPoint();

			DataPoint origD = new DataPoint( (owner._left + owner._right) / 2, (owner._top + owner._bottom) / 2);

			origD = PlotBase.GetUnitVector( dd.getX(), dd.getY(), origD.getX(), origD.getY());
			return origD;
		}
		/// <summary>
		/// Returns a unit vector perpendicular to the line through the nearest in-bounds neighbours
		/// of point y in series x. The vector is turned toward the side where the point itself
		/// lies.
		/// </summary>
		public override DataPoint GetBottomPoint(int x, int y)
		{
			DataPoint dd = this.GetPlotPointCopy( x, y);
			if( ! base.IsWithinBounds( dd ))
				return this.GetEmptyPoint();

			DataPoint result;
			DataPoint a, b;
			int c;

			a = this.GetEmptyPoint();
			// Walks backwards from y until an in-bounds point is found or index 0 is reached. a
			// stays the empty point if none is found.
			for (c = y ; c > 0 && !base.IsWithinBounds(a); )
			{
				c--;
				a = this.GetPlotPointCopy(x, c);
			}
			b = this.GetEmptyPoint();
			int yEnd;
			yEnd = this.GetSeries(x).PointData.Length - 1;
			// Walks forward up to the last index of the series' PointData in the same way.
			for (c = y ; c < yEnd && !base.IsWithinBounds(b); )
			{
				c++;
				b = this.GetPlotPointCopy(x, c);
			}

			// When both searches found nothing, both neighbours are still the empty point and
			// equal, so no direction can be built.
			if( a.isEqual( b))
				return this.GetEmptyPoint();
			
			// A missing neighbour is replaced by the point itself, so the line runs from the one
			// real neighbour to the point.
			if (!base.IsWithinBounds(a))
				a = dd; 
			else
			    if (!base.IsWithinBounds(b))
					b = dd;

			//a is the point before
			//b is the point next
			
			b.setX( b.getX() - a.getX());
			b.setY( b.getY() - a.getY());
			
			double dAngle, curAngle;
			// Example: a=(0,0), b=(10,0) and dd=(5,5) give dAngle=0 and curAngle=π/4. Since
			// curAngle ≥ dAngle, a quarter turn is added, and the result is (cos π/2, sin π/2) =
			// (0,1).
			dAngle = Math.Atan2( b.getY(), b.getX() );

			double dx = dd.getX() - a.getX();
			double dy = dd.getY() - a.getY();
			curAngle = Math.Atan2( dy, dx);
			if (curAngle >= dAngle)
				dAngle += Math.PI / 2;
			else
                dAngle -= Math.PI / 2;

			dd.setX( Math.Cos( dAngle ));
			dd.setY( Math.Sin( dAngle ));

			result = dd;
			return result;
		}

		/// <summary>
		/// Hit-tests against the _aPlots entries. A seriesNumber below zero searches every series;
		/// on success seriesNumber is set to the series found. A histogram series (other than
		/// FrequencyGraph) is processed as one run of consecutive entries. t starts at 0, becomes 1
		/// after a histogram run and -1 after any other entry; once it is -1, the histogram branch
		/// is skipped for all later entries.
		/// </summary>
		public virtual bool HitTestSeries( int x, int y, CoordinateFocusEnum coordinateFocus, ref int seriesNumber, out int index, out int round)
		{
			bool ret = false;
			index = -1;
			round = -1;

			DataPoint v = GetLabelPoint(x, y);
			DataPoint v2 = this.GetEmptyPoint();
			double dr = double.MaxValue;
			double sqr = 0;
			int t = 0;
			int iSeriesFound = -1;
			int nCount = _aPlots.Count;
			PlotBase.PointEntry p = null;
			PlotBase.PointEntry p1 = null;
			for (int c = 0; c < nCount; c++)
			{
				p = this._aPlots.GetAt(c);
				if (seriesNumber < 0 || p.SeriesIndex == seriesNumber)
				{
					if( t >= 0)
					{
						ChartDataSeries series = this.GetSeriesList()[p.SeriesIndex];
						if( series._isHistogram && series.Histogram.DisplayType != DisplayTypeEnum.FrequencyGraph)
						{
							t = 1;
							int firstIndex = c;
							int iEnd = c + 1;
							p1 = null;
							while( iEnd < nCount )
							{
								p1 = this._aPlots.GetAt(iEnd);
								if( p1.SeriesIndex != p.SeriesIndex)
									break;
								iEnd++;
							}
							// The array holds exactly the run of consecutive entries belonging to
							// this series.
							DataPoint[] points = new DataPoint[(iEnd - c)];
							int j = 0;
							while( c < iEnd )
							{
								p1 = this._aPlots.GetAt(c);
								points[j].setX( p1.X);
								points[j].setY( p1.Y);
								c++;
								j++;
							}

							// c now points past the run. It is stepped back one so that the loop's
							// c++ lands on the first entry after the run; at the end of the list
							// it is left alone and the loop ends.
							if( c > 0 && c < nCount )
								c --;

							// If the mouse lies inside a bin, the bin index is found again against
							// the series' full point data with X focus, and that result is
							// returned directly.
							if( this.GetPointBoundByPoints( v, series, coordinateFocus, points, p.SeriesIndex, ref index, ref round ))
							{
								seriesNumber = p.SeriesIndex;
								points = series.PointData.ToPointArray();
								return GetPointBoundByPoints( v, series, CoordinateFocusEnum.XCoord, points, seriesNumber, ref index, ref round );
							}
							// Otherwise the pixel distance to the bin outline competes through dr.
							// On a hit, iSeriesFound becomes the position in _aPlots: the run
							// start plus the index found.
							if( !this.GetPointBoundByPoints(x, y, series, v, p.SeriesIndex, coordinateFocus, points, ref dr, ref iEnd, ref index, true))
								continue;
							iSeriesFound = firstIndex + index;
							ret = true;
							continue;
						}
						else
							t = -1;
					}
					if( this.IsWithinLogBounds( p.X, p.Y))
					{
						switch( coordinateFocus)
						{
							// Data-unit differences are multiplied by each screen axis's scale to
							// give pixel deltas. Example with no swap, xScale=2, yScale=-3,
							// p=(5,4) and v=(4,2): v2=(2,-6) and sqr=40, which becomes √40 ≈ 6.32
							// and rounds to 6 below.
							case CoordinateFocusEnum.XandYCoord:
							{
								if (this.axesSwapped)
								{
									if (xIsLogScale)
										v2.setX((p.Y - this.ToValuePrimary(v.getY())) * xScale);
									else
										v2.setX((p.Y - v.getY()) * xScale);
									if (_logOfY)
										v2.setY((p.X - this.ToValueSecondary(v.getX())) * yScale);
									else
										v2.setY((p.X - v.getX()) * yScale);
								}
								else
								{
									if (xIsLogScale)
										v2.setX((p.X - this.ToValuePrimary(v.getX())) * xScale);
									else
										v2.setX((p.X - v.getX()) * xScale);
									if (_logOfY)
										v2.setY((p.Y - this.ToValueSecondary(v.getY())) * yScale);
									else
										v2.setY((p.Y - v.getY()) * yScale);
								}
									
								sqr = v2.getX() * v2.getX() + v2.getY() * v2.getY();
								break;
							}
							// Single-axis focus keeps an unscaled data-unit difference. It is
							// converted to pixels after the loop.
							case CoordinateFocusEnum.XCoord:
							{
								if (xIsLogScale)
									sqr = Math.Abs(p.X - this.ToValuePrimary(v.getX()));
								else
									sqr = Math.Abs(p.X - v.getX());
								break;
							}
							case CoordinateFocusEnum.YCoord:
							{
								if (_logOfY)
									sqr = Math.Abs(p.Y - this.ToValueSecondary(v.getY()));
								else
									sqr = Math.Abs(p.Y - v.getY());
								break;
							}
						}
						// The comparison is strict, so on equal distances the earlier entry wins.
						if (sqr < dr)
						{
							iSeriesFound = c;
							dr = sqr;
							ret = true;
						}
					}
				}
			}

			// Converts the best value to pixels: square root for XandY, or multiplication by the
			// scale of the screen axis that carries the focused data axis. The histogram path
			// stores d² or d/scale, so this step turns its values back into pixels as well.
			if (ret)
			{
				switch( coordinateFocus )
				{
					case CoordinateFocusEnum.XandYCoord:
						dr = Math.Sqrt(dr);
						break;
					case CoordinateFocusEnum.XCoord:
						if (axesSwapped)
							dr = Math.Abs(yScale * dr);
						else
							dr = Math.Abs(xScale * dr);
						break;
					case CoordinateFocusEnum.YCoord:
						if (axesSwapped)
							dr = Math.Abs(xScale * dr);
						else
							dr = Math.Abs(yScale * dr);
						break;
				}
				round = (int)Math.Round(dr);
			}

			// When nothing was found, index stays -1.
			if (iSeriesFound < 0 || iSeriesFound >= _aPlots.Count) 
				return ret;
			p = this._aPlots.GetAt( iSeriesFound);
			seriesNumber = p.SeriesIndex;
			ChartDataSeries ser = this.GetSeriesList()[seriesNumber];
			DataPoint[] points1 = ser.PointData.ToPointArray();
			// For a histogram run, a FrequencyGraph is turned into its plotted points. Any other
			// display type has its bin index recomputed with X focus against the full data, and
			// the method returns at once.
			if( t > 0)
			{
				// Process Histogram Point Search
				if( ser.Histogram.DisplayType == DisplayTypeEnum.FrequencyGraph )
					points1 = Chart2DRenderer2.GetHistogramPoints( points1, ser);
				else
				{
					iSeriesFound = seriesNumber;
					this.GetPointBoundByPoints( x, y, ser, v, seriesNumber, CoordinateFocusEnum.XCoord, points1, ref dr, ref iSeriesFound, ref index, false);
					return ret;
				}
			}
			// Maps the chosen entry back to a data index: the first point whose X equals the
			// entry's X exactly, provided the entry is within bounds. index stays -1 if there is
			// no match.
			int yLen = points1.Length;
			for (iSeriesFound = 0 ; iSeriesFound < yLen; iSeriesFound++)
				if ( points1[iSeriesFound].getX() == p.X && this.IsWithinBounds( p.X, p.Y ))
				{
					index = iSeriesFound;
					break;
				}
			return ret;
		}
		/// <summary>
		/// Tests whether v lies inside a histogram bin, where bin i spans points[i] to points[i+1]
		/// in X. points must hold at least one element. Example: X values 0,10,20, heights 5 and 8,
		/// and v=(15,3) with baseline 0 give index 1 for both X and XandY focus. round=0 marks a
		/// hit inside a bin.
		/// </summary>
		private bool GetPointBoundByPoints( DataPoint v, ChartDataSeries series, CoordinateFocusEnum coordinateFocus, DataPoint[] points, int iSeriesNumber, ref int index, ref int round )
		{
			double dr = HitToleranceProvider.GetBaseline();
			if( points == null )
			    return false;
			// Y focus rejects points below the baseline. The other focuses reject points outside
			// the first-to-last X span.
			if( coordinateFocus == CoordinateFocusEnum.YCoord )
			{
				if( v.getY() < dr )
					return false;
			}
			else
				if (v.getX() < points[0].getX() || v.getX() > points[points.Length-1].getX())
					return false;

			bool Found = false;

			for( int i = 0; i < points.Length - 1; i ++)
			{			
				if( this.IsWithinBounds( points[i].getX(), points[i].getY()))
				{
					if( coordinateFocus == CoordinateFocusEnum.YCoord )
						Found = v.getY() >= 0 && v.getY() <= points[i].getY();
					else
						if (v.getX() > points[i].getX() && v.getX() < points[i+1].getX())
							if( coordinateFocus == CoordinateFocusEnum.XCoord )
								Found = true; 
							else 
								if (coordinateFocus == CoordinateFocusEnum.XandYCoord)
									Found = v.getY() >= dr && v.getY() <= points[i].getY();
					if( Found )
					{
						index = i;
						round = 0;
						break;
					}
				}
			}
			return Found;
		}
		/// <summary>
		/// Compares the pixel distance to a baseline copy of the points (every Y after the first
		/// set to the baseline) with the distance to the histogram outline from GetHistogramPoints,
		/// and keeps the nearer one. The winner is converted into the caller's dr units and stored
		/// only if it beats dr.
		/// </summary>
		private bool GetPointBoundByPoints(int mouseX, int mouseY, ChartDataSeries series, DataPoint mPoint, int iSeriesNumber, CoordinateFocusEnum coordinateFocus, DataPoint[] points, ref double dr, ref int seriesIndex, ref int dataIndex, bool isFound )
		{
			bool ret = false;
			if( points == null )
				return ret;

			double zeroLimit = HitToleranceProvider.GetBaseline();
			DataPoint[] opiginal_points = (DataPoint[])points.Clone();
			int yLen = opiginal_points.Length;
			for( int i = 1; i < yLen; i++)
				opiginal_points[i].setY( zeroLimit );

			points = Chart2DRenderer2.GetHistogramPoints( points, series);
			
			int i1 = -1;
			int i2 = -1;
			double d1 = double.MaxValue;
			double d2 = double.MaxValue;
			// A failed test resets the distance to MaxValue so that the other shape wins the
			// comparison.
			if( !this.TestPolylineDistance( mouseX, mouseY, series, opiginal_points, ref d1, ref i2))
				d1 = double.MaxValue;
			if( !this.TestPolylineDistance( mouseX, mouseY, series, points, ref d2, ref i1))
				d2 = double.MaxValue;
			if( d2 < d1)
			{
				if( ! isFound)
				{ // Need to Correct bin num

					// Outline segment numbers are mapped to bin numbers. An even segment i gives
					// i/2. An odd segment 5 gives 3 when the mouse X is at or left of outline
					// vertex 5, and 2 otherwise. isFound skips this step.
					if( (i1 & 1) == 0)
						i1 /= 2;
					else
					{
						if( mPoint.getX() <=points[i1].getX())
							i1 = (i1+1) /2;
						else
							i1 /= 2;
					}
				}
			}
			else
			{
				d2 = d1;
				i1 = i2;
			}
			
			// Squaring for XandY, or dividing by the axis scale, matches the units the callers
			// keep in dr. A zero scale yields MaxValue so that the candidate never wins.
			switch( coordinateFocus )
			{
				case CoordinateFocusEnum.XandYCoord:
					d2 *= d2;
					break;
				case CoordinateFocusEnum.XCoord:
					if (axesSwapped)
						d2 = yScale == 0 ? double.MaxValue : d2 / yScale;
					else
						d2 = xScale == 0 ? double.MaxValue : d2 / xScale;
					break;
				case CoordinateFocusEnum.YCoord:
					if (axesSwapped)
						d2 = xScale == 0 ? double.MaxValue : d2 / xScale;
					else
						d2 = yScale == 0 ? double.MaxValue : d2 / yScale;
					break;
			}

			if (d2 < dr )
			{
				seriesIndex = iSeriesNumber;
				dataIndex = i1;
				dr = d2;
				ret = true;
			}
			return ret;
		}
			
		/// <summary>
		/// Uses HitTestSeries when _aPlots exists. Otherwise it scans series PointData directly. A
		/// seriesNumber within range restricts the search to that series; any other value searches
		/// all series.
		/// </summary>
		public override bool HitTestSeriesPoints(int mouseX, int mouseY, CoordinateFocusEnum coordinateFocus, ref int seriesNumber, out int index, out int round)
		{
			if (this._aPlots != null)
				return this.HitTestSeries( mouseX, mouseY, coordinateFocus, ref seriesNumber, out index, out round);
			bool ret = false;
			index = -1;
			round = -1;

			DataPoint v = GetLabelPoint(mouseX, mouseY);
			DataPoint v2 = this.GetEmptyPoint();
			double dr = double.MaxValue;
			double sqr = 0;
			int nSeriesStart = 0;
			int nSeriesEnd = this.GetSeriesList().Count;

			if (seriesNumber >= 0 && seriesNumber < nSeriesEnd)
			{
				nSeriesStart = seriesNumber;
				nSeriesEnd = seriesNumber + 1;
			}
			for (int nSeriesNum = nSeriesStart; nSeriesNum < nSeriesEnd; nSeriesNum++)
			{
				ChartDataSeries series = this.GetSeriesList()[nSeriesNum];
				if( this.IsSeriesVisible( series))
				{
					DataPoint[] points = series.PointData.ToPointArray();
					if( series._isHistogram)
					{
						DisplayTypeEnum type = series.Histogram.DisplayType;
						// Bar-style histograms test bin containment first and return at once on a
						// hit. Otherwise the outline distance competes through the shared dr and
						// updates seriesNumber through the ref parameter.
						if( type == DisplayTypeEnum.Histogram || type == DisplayTypeEnum.SteppedFrequencyGraph) 
						{
							if( this.GetPointBoundByPoints( v, series, coordinateFocus, points, nSeriesNum, ref index, ref round))
							{
								seriesNumber = nSeriesNum;
								return true;
							}
							if( !this.GetPointBoundByPoints( mouseX, mouseY, series, v, nSeriesNum, coordinateFocus, points, ref dr, ref seriesNumber, ref index, false))
								continue;
							ret = true;
							continue;
						}
						// Other histogram display types are expanded into their plotted points and
						// then tested point by point like ordinary data.
						points = Chart2DRenderer2.GetHistogramPoints( points, series);
					}
					int yLen = points.Length;
					for (int i = 0 ; i < yLen; i++)
					{
						DataPoint p = points[i];
						// Holes and out-of-range points are skipped. On log axes the difference is
						// formed from the ratio p/v passed through ToValuePrimary or
						// ToValueSecondary.
						if (!series.IsHole(p.getX() ) && !series.IsHole(p.getY() ) && 
							this.IsWithinBounds( p.getX(), p.getY()))					
						{
							switch( coordinateFocus )
							{
								case CoordinateFocusEnum.XandYCoord:
								{
									if (this.axesSwapped)
									{
										if (xIsLogScale)
											v2.setX(this.ToValuePrimary(p.getY() / v.getY()) * xScale);
										else
											v2.setX((p.getY() - v.getY()) * xScale);
										if (_logOfY)
											v2.setY(this.ToValueSecondary(p.getX() / v.getX()) * yScale);
										else
											v2.setY((p.getX() - v.getX()) * yScale);
									}
									else
									{
										if (xIsLogScale)
											v2.setX(this.ToValuePrimary(p.getX() / v.getX()) * xScale);
										else
											v2.setX((p.getX() - v.getX()) * xScale);
										if (_logOfY)
											v2.setY(this.ToValueSecondary(p.getY() / v.getY()) * yScale);
										else
											v2.setY((p.getY() - v.getY()) * yScale);
									}
									sqr = v2.getX() * v2.getX() + v2.getY() * v2.getY();
									break;
								}
								case CoordinateFocusEnum.XCoord:
								{
									if (xIsLogScale)
										sqr = Math.Abs(this.ToValuePrimary(p.getX() / v.getX()));
									else
										sqr = Math.Abs(p.getX() - v.getX());
									break;
								}
								case CoordinateFocusEnum.YCoord:
								{
									if (_logOfY)
										sqr = Math.Abs(this.ToValueSecondary(p.getY() / v.getY()));
									else
										sqr = Math.Abs(p.getY() - v.getY());
									break;
								}
							}
							if (sqr < dr)
							{
								seriesNumber = nSeriesNum;
								index = i;
								dr = sqr;
								ret = true;
							}
						}
					}
				}
			}
			if (ret)
			{
				switch( coordinateFocus )
				{
					case CoordinateFocusEnum.XandYCoord:
						dr = Math.Sqrt(dr);
						break;
					case CoordinateFocusEnum.XCoord:
						if (axesSwapped)
							dr = Math.Abs(yScale * dr);
						else
							dr = Math.Abs(xScale * dr);
						break;
					case CoordinateFocusEnum.YCoord:
						if (axesSwapped)
							dr = Math.Abs(xScale * dr);
						else
							dr = Math.Abs(yScale * dr);
						break;
				}
				round = (int)Math.Round(dr);
			}
			return ret;
		}
		/// <summary>
		/// dResult is both the threshold and the output. The method returns true only when some
		/// segment is nearer than the incoming value. Step charts are reduced with FilterPoints
		/// first, and histograms are turned into their outline.
		/// </summary>
		public bool TestSeriesDistance( int iMouseX, int iMouseY, int iSeriesNumber, ref double dResult)
		{
			bool ret = false;
			int iDataIndex = -1;
			ChartDataSeries series = this.GetSeriesList()[ iSeriesNumber ];
			if (this.IsSeriesVisible( series))
			{
				DataPoint[] points = series.PointData.ToPointArray();
				if (this._chart.ChartType == Chart2DTypeEnum.Step)
					points = Chart2DRenderer.FilterPoints( points, series );
				else
					if( series._isHistogram)
						points = Chart2DRenderer2.GetHistogramPoints( points, series );
				ret = this.TestPolylineDistance( iMouseX, iMouseY, series, points, ref dResult, ref iDataIndex);
			}
			return ret;
		}
		/// <summary>
		/// Finds the nearest segment, in pixels, between consecutive points. A pair with one hole
		/// collapses to its other end, so the test becomes a distance to that point; a pair with
		/// two holes is skipped. Fewer than two points give false.
		/// </summary>
		public bool TestPolylineDistance(int iMouseX, int iMouseY, ChartDataSeries series, DataPoint[] points, ref double dResult, ref int iDataIndex)
		{
			bool blReturn = false;
			int yLen = points.Length;
			// The 3D shift is looked up by the series' index in the list, so segments are tested
			// where they are drawn.
			PointF ptP1 = this.GetDeltaOf3D( this.GetSeriesList().IndexOf( series ));
			
			for (int i = 0; i < yLen - 1; i++)
			{
				DataPoint p1 = points[i];
				DataPoint p2 = points[i + 1];
				bool p1Empty = series.IsHole( p1.getX()) || series.IsHole( p1.getY() );
				bool p2Empty = series.IsHole( p2.getX()) || series.IsHole( p2.getY() );
				if( p1Empty && !p2Empty )
					p1 = p2;
				else if( !p1Empty && p2Empty )
					p2 = p1;

				if( p1Empty && p2Empty)
					continue ;

				double tmp1, tmp2;
				if (axesSwapped)
				{
					tmp1 = p1.getX();
					tmp2 = p2.getX();
					if (_logOfY)
					{
						p1.setX((this.ToValuePrimary(p1.getY()) * xScale) + xOffset);
						p2.setX((this.ToValuePrimary(p2.getY()) * xScale) + xOffset);
					}
					else
					{
						p1.setX((p1.getY() * xScale) + xOffset);
						p2.setX((p2.getY() * xScale) + xOffset);
					}
					if (xIsLogScale)
					{
						p1.setY((this.ToValueSecondary(tmp1) * yScale) + yOffset);
						p2.setY((this.ToValueSecondary(tmp2) * yScale) + yOffset);
					}
					else
					{
						p1.setY((tmp1 * yScale) + yOffset);
						p2.setY((tmp2 * yScale) + yOffset);
					}
				}
				else
				{
					if (xIsLogScale)
					{
						p1.setX((this.ToValuePrimary(p1.getX()) * xScale) + xOffset);
						p2.setX((this.ToValuePrimary(p2.getX()) * xScale) + xOffset);
					}
					else
					{
						p1.setX((p1.getX() * xScale) + xOffset);
						p2.setX((p2.getX() * xScale) + xOffset);
					}
					if (_logOfY)
					{
						p1.setY((this.ToValueSecondary(p1.getY()) * yScale) + yOffset);
						p2.setY((this.ToValueSecondary(p2.getY()) * yScale) + yOffset);
					}
					else
					{
						p1.setY((p1.getY() * yScale) + yOffset);
						p2.setY((p2.getY() * yScale) + yOffset);
					}
				}
				if( !ptP1.IsEmpty)
				{
					p1.setX( p1.getX() + ptP1.X );
					p1.setY( p1.getY() + ptP1.Y );
					p2.setX( p2.getX() + ptP1.X );
					p2.setY( p2.getY() + ptP1.Y );
				}
				double temp = ChartPainter.DistanceToSegment(p1.getX(), p1.getY(),
					p2.getX(), p2.getY(), iMouseX, iMouseY);


				// The comparison is strict, so equal distances keep the earlier segment.
				if (temp < dResult)
				{
					dResult = temp;
					iDataIndex = i;
					blReturn = true;
				}
			}
			return blReturn;
		}
		/// <summary>
		/// With _aPlots present, the search goes through TestSegmentDistance. Otherwise each series
		/// is tested with a shared dr, so only a series nearer than all earlier ones updates
		/// seriesNumber. iSeriesRound is the rounded pixel distance.
		/// </summary>
		public override bool HitTestNearest(int iMouseX, int iMouseY, ref int seriesNumber, out int iSeriesRound)
		{
			if(_aPlots != null)
				return this.TestSegmentDistance( iMouseX, iMouseY, ref seriesNumber, out iSeriesRound);
			bool blReturn = false;
			iSeriesRound = -1;

			double dr = double.MaxValue;
			int nSeriesEnd = this.GetSeriesList().Count;
			int nSeriesStart = 0;

			if (seriesNumber >= 0 && seriesNumber < nSeriesEnd)
			{
				nSeriesStart = seriesNumber;
				nSeriesEnd = seriesNumber + 1;
			}
			for (int nSeriesNum = nSeriesStart; nSeriesNum < nSeriesEnd; nSeriesNum++)
			{
				if (this.TestSeriesDistance( iMouseX, iMouseY, nSeriesNum, ref dr))
				{
					blReturn = true;
					seriesNumber = nSeriesNum;
				}
			}

			if (blReturn)
				iSeriesRound = (int)Math.Round(dr);
			return blReturn;
		}
#endregion
		
		/// <summary>
		/// Forms segments from consecutive _aPlots entries of the same series; a pair that crosses
		/// a series boundary is skipped. A segment with any hole at either end is dropped entirely.
		/// Entries are mapped with the linear transform only, with no 3D shift. iSeries holds the
		/// requested filter, because seriesNumber is overwritten on each improvement.
		/// </summary>
		public bool TestSegmentDistance( int iMouseX, int iMouseY, ref int seriesNumber, out int iRound )
		{
			bool blReturn = false;
			int iSeries = seriesNumber;
			iRound = -1;		
			double dTempResult = double.MaxValue;
			int nPlotCount = this._aPlots.Count;
			PlotBase.PointEntry currentPlotNext, currentPlot = null;
			for( int i = 0; i < nPlotCount-1; i++)
			{
				currentPlot = this._aPlots.GetAt( i );
				currentPlotNext = this._aPlots.GetAt( i+1);
				if (currentPlot.SeriesIndex != currentPlotNext.SeriesIndex)
					continue;
				if( iSeries < 0 || currentPlot.SeriesIndex == iSeries)
				{
					ChartDataSeries series = this.GetSeriesList()[currentPlot.SeriesIndex];
					if( ! series.IsHole( currentPlot.X ) && 
						! series.IsHole( currentPlot.Y ) &&
						! series.IsHole( currentPlotNext.X ) &&
						! series.IsHole( currentPlotNext.Y )	) 
					{
						DataPoint pMouse2;
						DataPoint pMouse3;
						pMouse2 = DataPoint.Create();
						pMouse3 = DataPoint.Create();
						if (axesSwapped)
						{
							if ( xIsLogScale )
							{
								pMouse2.setX(currentPlot.Y * xScale + xOffset);
								pMouse3.setX(currentPlotNext.Y * xScale + xOffset);
							}
							else
							{
								pMouse2.setX(currentPlot.Y * xScale + xOffset);
								pMouse3.setX(currentPlotNext.Y * xScale + xOffset);
							}
							if (_logOfY)
							{
								pMouse2.setY(currentPlot.X * yScale + yOffset);
								pMouse3.setY(currentPlotNext.X * yScale + yOffset);
							}
							else
							{
								pMouse2.setY(currentPlot.X * yScale + yOffset);
								pMouse3.setY(currentPlotNext.X * yScale + yOffset);
							}
						}
						else
						{
							if (xIsLogScale)
							{
								pMouse2.setX(currentPlot.X * xScale + xOffset);
								pMouse3.setX(currentPlotNext.X * xScale + xOffset);
							}
							else
							{
								pMouse2.setX(currentPlot.X * xScale + xOffset);
								pMouse3.setX(currentPlotNext.X * xScale + xOffset);
							}
							if (_logOfY)
							{
								pMouse2.setY(currentPlot.Y * yScale + yOffset);
								pMouse3.setY(currentPlotNext.Y * yScale + yOffset);
							}
							else
							{
								pMouse2.setY(currentPlot.Y * yScale + yOffset);
								pMouse3.setY(currentPlotNext.Y * yScale + yOffset);
							}
						}
								
						double dTemp = ChartPainter.DistanceToSegment(pMouse2.getX(), pMouse2.getY(), pMouse3.getX(), pMouse3.getY(), iMouseX, iMouseY);

						if (dTemp < dTempResult)
						{
							seriesNumber = currentPlot.SeriesIndex;
							dTempResult = dTemp;
							blReturn = true;
						}
					}		
				}
			}

			if ( blReturn )
			{
				iRound = (int) Math.Round( dTempResult );
			}

			return blReturn;
		}

		/// <summary>
		/// For 3D plot groups, shifts the point by the group's depth steps: X grows by DeltaXG per
		/// group and Y shrinks by DeltaYG per group. Other groups are returned unchanged.
		/// </summary>
		protected DataPoint Apply3DOffset( DataPoint pf)
		{
			if( _chart.Is3DPlot )
			{
				int nGroupNum = _owner.view3D.Num3DGroups - _owner.Get3DGroupDepth( _chart ) - 1;
				float f3DOffsetX = _owner.view3D.DeltaXG * nGroupNum;
				float f3DOffsetY = _owner.view3D.DeltaYG * nGroupNum;
				pf.setX( pf.getX() + f3DOffsetX);
				pf.setY( pf.getY() - f3DOffsetY);
			}
			return pf;
		}

		/// <summary>
		/// Reports zero when no cache has been built.
		/// </summary>
		int iPlotCache.CacheSize() 
		{ 
			if( this.plotCache != null )
				return this.plotCache.Count;
			return 0;
		}

		/// <summary>
		/// Point.Empty is returned only when no cache exists.
		/// </summary>
		System.Drawing.Point iPlotCache.CachePoint( int index ) 
		{ 
			if( this.plotCache != null )
				return this.plotCache.GetAt(index).getPoint();
			return System.Drawing.Point.Empty;
		}


		/// <summary>
		/// null is returned when there is no cache or the index falls outside 0..Count-1.
		/// </summary>
		System.Drawing.PointF[] iPlotCache.CacheXY( int index )
		{
			if (this.plotCache != null && index >=0 && index < plotCache.Count)
			{
				return this.plotCache.GetAt(index).getPointF();
			}
			else
				return null ;
		}
		
		/// <summary>
		/// Counts the trend entries whose SeriesIndex equals the given index, giving 0 when there
		/// are none.
		/// </summary>
		int iPlotCache.getCountOfIndexes( int index )
		{
			int i = 0;
			if( _itsTrendsIndexes != null )
				foreach( Chart2DRenderer2.SeriesPointData item in _itsTrendsIndexes )
				{
					if( item.SeriesIndex == index )
						i++;
				}
			return i;
		}
		/// <summary>
		/// Linear search that returns the first entry matching both the series and point index, or
		/// null.
		/// </summary>
		private Chart2DRenderer2.SeriesPointData getTrendsObject( int nOriginalSeriesIndex, int nIndex)
		{
			if( _itsTrendsIndexes != null )
				foreach( Chart2DRenderer2.SeriesPointData item in _itsTrendsIndexes )
				{
					if( item.SeriesIndex == nOriginalSeriesIndex  &&
						item.PointIndex == nIndex )
						return item;
				}
			return null;
		}
		/// <summary>
		/// X values of the matching trend entry, or null when no entry matches.
		/// </summary>
		double[] iPlotCache.itsCacheValues( int nOriginalSeriesIndex, int nIndex)
		{
			Chart2DRenderer2.SeriesPointData trend = this.getTrendsObject( nOriginalSeriesIndex, nIndex);
			if( trend != null )
				return trend.XValues;

			return null;
		}
		/// <summary>
		/// Y values of the matching trend entry, or null when no entry matches.
		/// </summary>
		public virtual double[] GetYValues( int nOriginalSeriesIndex, int nIndex)
		{
			Chart2DRenderer2.SeriesPointData trend = this.getTrendsObject( nOriginalSeriesIndex, nIndex);
			if( trend != null )
				return trend.YValues;
			return null;
		}
	}

	#endregion
}
