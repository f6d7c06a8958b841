using System;
using System.Drawing;

namespace C1.Win.DorviRo
{
    #region PolarSeries class
    // places each x value of the base series on its own angle and each y value on the radius.
    internal class PolarSeries : PolarChartHitTester
    {
        protected double[] Angles;              // base series x values
        protected SeriesGrouper DataSource;     // grouped values of the series.

        #region Non-properties

        // constructor.
        internal PolarSeries(ChartControl services, ChartGroup group)
            : base(services, group)
		{
			// Read once at construction. A value's angle comes from its index in this array, not
			// from the value itself.
			Angles = GetPrimaryConfig().PickoffBaseValues();
        }

		internal void SetDataSource(SeriesGrouper source)
		{
			DataSource = source;
        }
        #endregion

        #region Abstract methods (and properties) implementation
        [System.Runtime.CompilerServices.SpecialName]
		protected override bool HasData()
		{
			return DataSource != null;
		}

        // get chart coordinates of the specified data point.
        public override Point GetPixelPoint(double vx, double vy)
        {
            // point returned when the x value is not found.
            Point rendOff = GetOutOfRangePoint();

            // traverse the values of base series until the x value is found.
            int nvals = Angles.Length;
            int ix = 0;
            for (ix = 0; ix < nvals; ++ix)
            {
                // The match is exact double equality, so the x value must equal a base value
                // exactly or the out-of-range point is returned.
                if (vx == Angles[ix])
                    break;
            }

            // is the value of x there?
            if (ix >= nvals)
                return rendOff;

            // we've got the x.
            vx = polarAxis._circularMax;
            // Each base index gets an equal share of the circle, shifted by a quarter turn. With
            // _circularMax 360, 4 values and ix 1: 0.25*360 + 1*360/4 = 180.
            vx = 0.25 * vx + ix * vx / nvals; // times 0.25 to start at the upper-left quadrant.
            double valf = polarAxis.ToRadians(vx + angleOffset);

            double radius_y;
            // When inverted, larger values lie nearer the center.
            if (isRadiusInverted)
                radius_y = radialOrigin - vy;
            else
                radius_y = vy - radialOrigin;

            // obtain chart coordinate relative to the center.
            rendOff.X = (int)Math.Round(-angleDirection * radius_y * Math.Cos(valf) * radiusScale + center.GetX());
            // Y is negated because screen y grows downward. angleDirection scales only X, so its
            // sign mirrors the sweep left to right.
            rendOff.Y = (int)Math.Round(-radius_y * Math.Sin(valf) * radiusScale + center.GetY());

            return rendOff;
        }

		public override DataPoint GetFallbackPoint(int X, int Y)
		{
            const double twopi = 2.0 * Math.PI;
            
            // just to simplify, move the origin to the center of the element.
            double x = X - center.GetX();
            double y = Y - center.GetY();

            // polar radius in dislocated plot area
            double one_radius = Math.Sqrt(x * x + y * y);

            // now get the radius in the expanded eclipse
            x = -x / (one_radius * angleDirection);
            // This leaves a unit-length direction. Dividing x by angleDirection and negating both
            // parts undo the signs applied in GetPixelPoint.
            y = -y / one_radius;

            // and being an expanded circle, we can get the other cordinate.
            double radf = Math.Atan2(y, x);

            // get count of base values and the radius relative to one series.
            int nvals = Angles.Length;
            // This is the angle between neighbouring base values. For example, 8 values give PI/4.
            double radInc = twopi / nvals;
             
            // remove the start angle of the axis.
            radf -= polarAxis.GetStartRadians();

            // and the quarter turn that places the first value at the top.
            radf -= 0.5 * Math.PI;

            // make it within the 0..2*PI range.
            radf %= twopi;
            // C# % keeps the sign of the dividend, so a negative remainder needs one more full
            // turn to land in 0..2*PI.
            if (radf < 0)
                radf += twopi;

            // now adjust it to become relative to that plot.
            int ix = ToInt(radf / radInc);

            // adjust it to be related to the nearest value.
            if (ix < nvals - 1)
            {
                // Move to ix+1 when its angle is closer than ix's.
                if ((Math.Abs(radf - ix * radInc)) > (Math.Abs((ix + 1) * radInc - radf)))
                    ++ix;
            } // end if this is not the last series.
            else
            {
                // Past the last value the next angle is the full turn, which is index 0 again.
                // With 4 values and radf 5.9, 5.9-4.71 > 6.28-5.9, so ix becomes 0.
                if ((Math.Abs(radf - ix * radInc)) > (Math.Abs(twopi - radf)))
                    ix = 0;
            }

            // finally restore the radius.
            one_radius /= radiusScale;

            // This is the inverse of the radius mapping in GetPixelPoint.
            if (isRadiusInverted)
                one_radius = radialOrigin - one_radius;
            else
                one_radius += radialOrigin;

			return new DataPoint(Angles[ix], one_radius);
		}

		/// <summary>
		/// Returns pExtreme with Y replaced by the stored series value. Returns MinusOneOnXAxis
		/// when there is no group, no point, a value outside minY..maxY, or a hole.
		/// </summary>
		public override DataPoint ResolvePoint(int x, int y, DataPoint pExtreme)
		{
            // get the group of values at the x value and check the return value.
            SeriesGrouper.XValueGroup group = DataSource.FindGroup(pExtreme.GetX());
            if (group == null)
                return MinusOneOnXAxis();

            SeriesGrouper.SeriesPoint seriesPoint = group.FindPoint(x);
            if (seriesPoint == null || seriesPoint.Value < minY || seriesPoint.Value > maxY || GetSeries().IsHole(seriesPoint.Value))
                return MinusOneOnXAxis();

            pExtreme.SetY(seriesPoint.Value);

			return pExtreme;
		}

		/// <summary>
		/// Gets the chart coordinates of the data point found at the given location.
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <returns>The chart coordinates of the point, or an out-of-range point.</returns>
		public override Point GetDefaultPixelAt(int x, int y)
		{
			if (DataSource == null)
				return base.GetDefaultPixelAt(x, y);

			// get the logical value from the given point.
			DataPoint point = GetValuePoint(x, y);

			if (!CheckPoint(point))
				return GetOutOfRangePoint();

			// Always true here because of the null check above.
			if (HasData())
				point = ResolvePoint(x, y, point);

			// Also rejects the MinusOneOnXAxis result from ResolvePoint when it falls outside
			// minY..maxY.
			if (point.GetY() < minY || point.GetY() > maxY)
				return GetOutOfRangePoint();
			else
				return GetPixelPoint(point.GetX(), point.GetY());
		}
        #endregion

        #region Overriden methods

        /// <summary>
        /// Counts the area entries of series iser. Returns 0 when there are no areas.
        /// </summary>
        public override int getAreaArrayCount(int iser)
        {
            int count = 0;

			if (areaPoints != null)
            {
				foreach (Chart2DRenderer2.PlotSeriesData area in areaPoints)
                    if (area.SeriesIndex == iser)
                        ++count;
            }

            return count;
        }
        #endregion

        #region Private non-overriden methods
        /// <summary>
        /// Returns the first entry matching both series and point index, or null.
        /// </summary>
        private Chart2DRenderer2.PlotSeriesData GetArea(int iser, int iarr)
        {
            if (areaPoints != null)
            {
                foreach (Chart2DRenderer2.PlotSeriesData pArea in areaPoints)
                {
                    if (pArea.SeriesIndex == iser && pArea.PointIndex == iarr)
                        return pArea;
                } // end traversing the areas table.
            }

            return null;
        }
        #endregion

        #region Overriden public methods
        public override double[] getAreaX(int iser, int iarr)
        {
            Chart2DRenderer2.PlotSeriesData arr = GetArea(iser, iarr);
            if (arr != null)
                return arr.XValues;
            else
                return null;
        }

        public override double[] getAreaY(int iser, int iarr)
        {
            Chart2DRenderer2.PlotSeriesData arr = GetArea(iser, iarr);
            if (arr != null)
                return arr.YValues;
            else
                return null;
        }
        #endregion
    }
    #endregion
}
