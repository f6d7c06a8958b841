/*
 * Maps polar and radar chart data between value space and screen space and finds the point or line
 * segment nearest a screen position. PolarSeries turns an angle value and a radius into screen
 * coordinates around _center using _scale and _aspect, and GetLabelPoint inverts that back into
 * angle and radius. When pending points exist, label positions take their radius from a stored
 * value before projection. RadarSeries places each category value on an evenly spaced spoke taken
 * from the primary axis tick values and snaps screen angles back to the nearest spoke. It also
 * looks up values in a PieSliceIndex map set through SetPointSource and in _dataset records.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.DorviRo;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{	
	internal partial class PolarSeries : PlotBase
	{
        /// <summary>
        /// The angle axis is the plot area's X axis and the radial axis its Y axis.
        /// </summary>
        internal ChartAxis PrimaryAxis
        {
            get { return _plotter.GetPlotArea().GetAxisX(); }
        }

        internal ChartAxis SecondaryAxis
        {
            get { return _plotter.GetPlotArea().GetAxisY(); }
        }

		/// <summary>
		/// X is an angle value shifted by _angleOffset, Y a radius measured from _radialOrigin,
		/// inward when reversed.
		/// </summary>
		public override Point ToScreenPoint(double dX, double dY)
		{
			Point pt = GetDefaultPoint();
			
			double teta = _angleAxis.AngleVtoRad(dX + _angleOffset);

			double dR;
			if (_reversed)
				dR = _radialOrigin - dY;
			else
				dR = dY - _radialOrigin;

			// With origin 0, Y 10, scale 5 and angle 0, the point sits 50 pixels right of the
			// center; aspect stretches only the vertical part.
			pt.X = (int)Math.Round(dR * Math.Cos(teta) * _scale + _center.X);
			pt.Y = (int)Math.Round(dR * Math.Sin(teta) * _aspect * _scale + _center.Y);
			return pt;			
		}

		/// <summary>
		/// Inverse of ToScreenPoint: returns (angle, radius), with the angle in radians unless
		/// _convertAngle asks for an axis value.
		/// </summary>
		public override PointD GetLabelPoint(int screenX, int screenY)
		{			
			double X = (double) (screenX - _center.X);
			double Y = (double) (screenY - _center.Y);
				
			double R = (double) (Math.Sqrt(X*X + Y*Y));
			// At the exact center the direction is undefined, so it is taken as zero.
			if (R != 0)
			{
				X = (double) (X/R);
				Y = (double) (Y/(R*_aspect));
			}
			else
			{
				X = 0;
				Y = 0;
			}
			double teta = Math.Atan2 (Y, X);

			double circularMax = (double)(2 * Math.PI);
			// The angle is measured from the axis start and wrapped into 0 to 2 * pi.
			teta = teta - _angleAxis.GetStartRadians();
			teta = teta % circularMax;

			if (teta < 0) 
				teta = teta + circularMax;

			if (_convertAngle) 
				teta = _angleAxis.RadToAngleV(teta);

			// The pixel distance becomes a data radius and is offset by the origin in the same
			// direction as ToScreenPoint.
			R = (double) (R / _scale);
			if (_reversed)
				R = (double) (_radialOrigin - R);
			else
				R = (double) (R + _radialOrigin);
			PointD returned = new PointD(teta, R);
			return returned;
		}

		/// <summary>
		/// Looks for a pending entry of the same series with exactly the same X and takes its Y.
		/// </summary>
		public virtual PointD SnapToPoint(int seriesIndex, int pointIndex, PointD returned)
		{
			int i = 0;
			int n = _pendingPoints.Count;
			for (; i < n; i++)
			{
				PlotBase.PointEntry entry = _pendingPoints.GetEntry(i);
				if (entry.SeriesIndex == seriesIndex && entry.X == returned.X)
				{
					returned.Y = entry.Y;
					break;
				}				
			}
			// No matching entry yields the empty point.
			if (i == n)
				return GetEmptyPoint();

			return returned;
		}

		/// <summary>
		/// The label goes to the data point, after any pending snap, unless it is out of bounds or
		/// its radius falls outside the Y range.
		/// </summary>
		public override Point GetLabelScreenPoint(int sliceIndex, int pointIndex)
		{
			// sanity check
			PointD xy = GetPlotPoint(sliceIndex, pointIndex); 
			if (!IsWithinBounds(xy)) 
				return GetDefaultPoint(); // invalid value or no slices in this sample

			if (HasPendingPoints)
			{
				xy = SnapToPoint(sliceIndex, pointIndex, xy);
			} 

			if (xy.Y < _minY || xy.Y > _maxY) 
				return GetDefaultPoint();

			// we are ready to define point
			return ToScreenPoint(xy.X, xy.Y);
		}

		/// <summary>
		/// Both top and bottom give the direction from the center towards the point, as returned by
		/// GetUnitVector.
		/// </summary>
		public override PointD GetTopPoint(int r, int c)
		{
			PointD pt = GetPlotPointCopy(r, c);
			PointD center = _center;
			return PlotBase.GetUnitVector(center.X, center.Y, pt.X, pt.Y);
		}

		public override PointD GetBottomPoint(int r, int c)
		{
			return GetTopPoint(r, c);
		}

		// get distance between two points
        private double GetDistance(int seriesIndex, int pointIndex, CoordinateFocusEnum focus, int X, int Y)
		{
            // XCoord compares angles and YCoord compares radii after mapping the screen point to
            // data values; XandYCoord takes the straight distance between the plotted point copy
            // and the screen point. Other focus values return double.MaxValue.
            double returned = System.Double.MaxValue;
			PointD newXY = GetEmptyPoint();
			PointD screenXY = GetEmptyPoint();

			switch (focus)
			{
				case CoordinateFocusEnum.XCoord:
					screenXY = GetLabelPoint(X, Y);
					// will get current point
					newXY = GetPlotPoint(seriesIndex, pointIndex);
					returned = global::System.Math.Abs(newXY.X - screenXY.X);
					break;

				case CoordinateFocusEnum.YCoord:
					screenXY = GetLabelPoint(X, Y);
					// will get current point
					newXY = GetPlotPoint(seriesIndex, pointIndex);
					if (HasPendingPoints)
						newXY = SnapToPoint(seriesIndex, pointIndex, newXY);		
					returned = global::System.Math.Abs(newXY.Y - screenXY.Y);
					break;

				case CoordinateFocusEnum.XandYCoord:
					newXY = GetPlotPointCopy(seriesIndex, pointIndex);
					screenXY.X = newXY.X - X;
					screenXY.Y = newXY.Y - Y;
					returned = global::System.Math.Sqrt (screenXY.X*screenXY.X + screenXY.Y*screenXY.Y);
					break;
			}

			return returned;
		}

        // Converts x and y to pointindex and series index
        public override bool HitTest(int screenX, int screenY, CoordinateFocusEnum focus,
                                                 ref int seriesIndex, out int pointIndex, out int pixelDistance)
        {
            // Scans every point of every series, or only of seriesIndex when it is a valid index,
            // and keeps the nearest non-hole point; ties keep the first found.
            bool bFound = false;
            pointIndex = -1;
            pixelDistance = -1;

            double olddist = double.MaxValue;
            double dist = 0;

            int numSeries = this.GetSeriesList().Count;
            int i = 0;
            if (seriesIndex >= 0 && seriesIndex < numSeries)
            {
                i = seriesIndex;
                numSeries = seriesIndex + 1;
            }
            for (; i < numSeries; ++i)
            {
                ChartDataSeries s = this.GetSeriesList()[i];
                PointD[] XY = s.PointData.GetPoints();
                int numpoints = XY.Length;
                for (int j = 0; j < numpoints; j++)
                {
                    PointD pt = XY[j];
                    // skip NaN values
                    if (s.IsHole(pt.X) || s.IsHole(pt.Y)) continue;

                    dist = GetDistance(i, j, focus, screenX, screenY);

                    if (dist < olddist)
                    {
                        seriesIndex = i;
                        pointIndex = j;
                        olddist = dist;
                        bFound = true;
                    }
                }
            }

            // pixelDistance is the rounded GetDistance of the winner and stays -1 when nothing
            // qualifies.
            if (bFound)
                pixelDistance = (int)System.Math.Round(olddist);

            return bFound;
        }

		/// <summary>
		/// Finds the series whose line passes nearest the screen point, optionally limited to one
		/// series; only seriesIndex and the distance are reported.
		/// </summary>
		public override bool HitTestSegment(int X, int Y, ref int seriesIndex, out int pixelDistance)
		{
			bool bFound = false;
			pixelDistance = -1;
			double dist = 0;

			double oldX = double.MaxValue;

            int numSeries = this.GetSeriesList().Count;
            int i = 0;
            if (seriesIndex >= 0 && seriesIndex < numSeries)
            {
                i = seriesIndex;
                numSeries = seriesIndex + 1;
            }
			for (; i < numSeries; ++i)
			{
				ChartDataSeries s = this.GetSeriesList()[i];
		
				PointD[] pts = s.PointData.GetPoints();
				int numpoints = pts.Length;
				// Each pair of neighbours forms one segment, skipped when either end is a hole.
				for (int j = 0; j < numpoints-1; j++)
				{
					PointD p1 = pts[j];
					PointD p2 = pts[j+1];
					// skip NaN values
					if (s.IsHole(p1.X) || s.IsHole(p1.Y)) continue;
					if (s.IsHole(p2.X) || s.IsHole(p2.Y)) continue;
					// get end points
					p1 = GetPlotPointCopy(i, j); 
					p2 = GetPlotPointCopy(i, j+1);
                    // Distance is taken to the segment between the plotted copies of the two
                    // points.
                    dist = ChartPainter.DistToSegment(p1.X, p1.Y, p2.X, p2.Y, (double)X, (double)Y);
					if (dist < oldX)
					{
						seriesIndex = i;
						oldX = dist;
						bFound = true;
					}
				}
			}

			if (bFound)
				pixelDistance = (int)System.Math.Round(oldX);

			return bFound;
		}

		/// <summary>
		/// Both bounds of each range are inclusive.
		/// </summary>
		public override bool IsValidValue(double X, double Y)
		{
			if (X >= _minX && X <= _maxX && Y >= _minY && Y <= _maxY)
				return true;

			return false;
		}
	}

	internal partial class RadarSeries : PolarSeries
	{
		/// <summary>
		/// The spoke values are the primary axis tick values, read once here; their order fixes the
		/// order of the spokes.
		/// </summary>
		internal RadarSeries(ChartLayer plotter, ChartGroup group) : base(plotter, group)
		{
			_valuesToAngles = null;
			_vectorangles = null;	
			_valuesToAngles = PrimaryAxis.GetTickValues();		
		}

		internal void SetPointSource(PieSliceIndex map)
		{
			_vectorangles = map;
		}

        /// <summary>
        /// Snapping applies once SetPointSource has supplied a map.
        /// </summary>
        protected override bool HasPendingPoints
        {
            get { return !(_vectorangles == null); }
        }

		// Auxiliary routines
		public override Point ToScreenPoint(double dX, double dY)
		{
			// X must equal one of the spoke values exactly, or the default point is returned.
			Point pt = GetDefaultPoint();
			// angle index
			int len = _valuesToAngles.Length;
			int i = 0;
            for (i = 0; i < len; i++)
			{
                if (dX == _valuesToAngles[i]) break;
			}
            if (i >= len) return pt;

            dX = _angleAxis._circularMax;

            // Spoke i of len sits a quarter turn plus i / len of a full turn: with a maximum of
            // 360 and 4 spokes, spoke 1 is at 90 + 90 = 180.
            dX = ((double).25 * dX) + (i * dX) / len;

            double teta = _angleAxis.AngleVtoRad(dX + _angleOffset);

            double _r;
            if (_reversed)
                _r = _radialOrigin - dY;
            else
                _r = dY - _radialOrigin;                
 
            // Both axes are negated here and the aspect scales X, unlike the base polar
            // projection.
            pt.X = (int)Math.Round(-_aspect * _r * Math.Cos(teta) * _scale + _center.X);
            pt.Y = (int)Math.Round(-_r * Math.Sin(teta) * _scale + _center.Y);
			return pt;
		}

		/// <summary>
		/// Inverts the radar projection, removing the negations, the aspect, the axis start and the
		/// quarter turn, then returns the nearest spoke value and the data radius.
		/// </summary>
		public override PointD GetLabelPoint(int screenX, int screenY)
		{
			// get radian between the center and point on
			// the screen, convert radians into vector values,
			// the same ValuesToAngles structure built
			double X = (double) (screenX - _center.X);
            double Y = (double) (screenY - _center.Y);
				
			// normalize them
            double R = (double) (Math.Sqrt(X*X + Y*Y));

			// If the screen point is exactly the center, R is 0 and both values become 0.
			if (R != 0)
			{
				X = (double) (X/(-R*_aspect));
				Y = (double) (Y/-R);
			}
			else
			{
				X = 0;
				Y = 0;
			}

			double teta = Math.Atan2 (Y, X);
			double circularMax = (double)(2 * Math.PI);
			teta = teta - _angleAxis.GetStartRadians();
            teta = teta - Math.PI / 2;
            teta = teta % circularMax;
            if (teta < 0) 
                teta = teta + circularMax;

			// tricky: get number of values of the vector,
			// round the radians to the nearest index number with the same 
			// number of values				
			int maxelems = _valuesToAngles.Length;
			// increment for one from 0 to max
			double incr = circularMax / maxelems;
			// With 4 spokes each step is pi / 2; if the index given for 1.2 rad is 0, the next
			// spoke is nearer (0.37 against 1.2) and index 1 wins. At the last spoke, an angle
			// nearer to a full turn wraps to spoke 0.
			int indx = ToPixelFromDouble(teta / incr);
			if ((indx < maxelems - 1))
			{
				if( (Math.Abs(teta- (incr*indx)) > Math.Abs ((incr*(indx+1)) - teta)) )
					indx++;
			}
			else if (Math.Abs(teta-(incr*indx)) > Math.Abs (circularMax-teta))
				indx = 0;

			R = (double) (R / _scale);
			if (_reversed)
                R = (double)(_radialOrigin - R);
            else
                R = (double)(R + _radialOrigin);
			PointD returned = new PointD(_valuesToAngles[indx], R);

			return returned;
		}

		/// <summary>
		/// The radius comes from the map entry for this spoke value and series; a missing entry, a
		/// hole or a value outside the Y range gives the empty point.
		/// </summary>
		public override PointD SnapToPoint(int seriesIndex, int pointIndex, PointD returned)
		{
			PieSliceIndex.SliceGroup valueMap = _vectorangles.FindGroupByValue(returned.X);
			if (valueMap == null)
			{
				return GetEmptyPoint();
			}
			PieSliceIndex.SliceEntry map = valueMap.FindEntry(seriesIndex);

			if (map == null || map.Value < _minY || map.Value > _maxY || GetChartData().IsHole(map.Value))
			{
				return GetEmptyPoint();
			}

			returned.Y = map.Value;
			return returned;
		}

		/// <summary>
		/// Without a map this defers to the polar version; with one, the point's radius is snapped
		/// before the range check and projection.
		/// </summary>
		public override Point GetLabelScreenPoint(int seriesIndex, int pointIndex)
		{
			if (_vectorangles == null)
			{
				return base.GetLabelScreenPoint(seriesIndex, pointIndex);
			}

			// sanity check
			PointD xy = GetPlotPoint(seriesIndex, pointIndex);
			if (!IsWithinBounds(xy)) 
				return GetDefaultPoint(); // invalid value or no slices in this sample

			if (HasPendingPoints)
			{
				xy = SnapToPoint(seriesIndex, pointIndex, xy);
			} 

			if (xy.Y < _minY || xy.Y > _maxY) 
				return GetDefaultPoint();

			return ToScreenPoint(xy.X, xy.Y);			
		}

		/// <summary>
		/// Linear search of _dataset for the record of this series and point; null when there is no
		/// dataset or no match.
		/// </summary>
		private 
			Chart2DRenderer2.SeriesPointData FindUnstackedData(int seriesIndex, int pointIndex)
		{
			Chart2DRenderer2.SeriesPointData pdmapBefore = null;
			if (_dataset != null)
			{
				foreach (Chart2DRenderer2.SeriesPointData pd in _dataset)
				{
					if (pd.SeriesIndex == seriesIndex && pd.PointIndex == pointIndex)
					{
						pdmapBefore = pd;
						break;
					}
				}
			}
			return pdmapBefore;
		}

		/// <summary>
		/// Returns how many _dataset records belong to the series, 0 without a dataset.
		/// </summary>
		public virtual int GetSeries(int seriesIndex)
		{
			int num = 0;
			if (_dataset != null)
			{
				foreach (Chart2DRenderer2.SeriesPointData pd in _dataset)
				{
					if (pd.SeriesIndex == seriesIndex)
					{
						num ++;
					}
				}
			}
			return num;
		}

		/// <summary>
		/// X values of the matching _dataset record, or null when none matches.
		/// </summary>
		public virtual double[] GetXValues(int seriesIndex, int pointIndex)
		{
			Chart2DRenderer2.SeriesPointData pdmapBefore = FindUnstackedData(seriesIndex, pointIndex);
			if (pdmapBefore != null)
			{
				return pdmapBefore.XValues;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Y values of the matching _dataset record, or null when none matches.
		/// </summary>
		public virtual double[] GetYValues(int seriesIndex, int pointIndex)
		{
			Chart2DRenderer2.SeriesPointData pdmapBefore = FindUnstackedData(seriesIndex, pointIndex);
			if (pdmapBefore != null)
			{
				return pdmapBefore.YValues;
			}
			else
			{
				return null;
			}
		}
	}
}
