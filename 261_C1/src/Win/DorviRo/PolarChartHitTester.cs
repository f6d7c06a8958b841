/*
 * Converts between polar-chart data values and pixels, and finds the data point or line segment
 * nearest a mouse position. The constructor caches the angular settings from the X axis and the
 * radial settings from the Y axis, and every other method reads those cached fields. GetPixelPoint
 * maps an (angle, radius) value pair to pixels, and GetFallbackPoint maps a pixel back to an
 * (angle, radius) pair. The hit-test methods walk each series, skip holes, and keep the smallest
 * distance found. When extra points exist, ResolvePoint replaces a point's Y before it is measured
 * or drawn.
 */
namespace C1.Win.DorviRo
{
    using C1.Win.DorviRoBase;
    using System;
    using System.Drawing;

    internal class PolarChartHitTester : SeriesRenderBase
    {
        protected Circular polarAxis;
        /// <summary>
        /// Data value that sits at the center: the radial axis Min, or its Max when that axis is
        /// reversed.
        /// </summary>
        protected double radialOrigin;
        protected double angleOffset;
        protected bool angleWrap;
        protected bool isRadiusInverted;
        /// <summary>
        /// Sign applied to the vertical pixel component. The constructor sets it to -1 unless the
        /// angular axis is reversed.
        /// </summary>
        protected double angleDirection = 1.0;
        protected PointD center = PointD.Empty();
        protected double radiusScale = 1.0;
        protected double maxY = double.NaN;
        protected double minY = double.NaN;
        protected double maxX = double.NaN;
        protected double minX = double.NaN;

        internal PolarChartHitTester(ChartControl chart, ChartGroup group) : base(chart, group)
        {
            // The X axis holds the angles and the Y axis holds the radii.
            Axis2 axis = this.GetPrimaryConfig();
            if (axis.Reversed())
            {
                this.angleDirection = 1.0;
            }
            else
            {
                this.angleDirection = -1.0;
            }
            this.polarAxis = axis.GetCircularGroup();
            this.angleOffset = axis.GetStartAngle();
            this.center = new PointD(axis.GetCenterF());
            this.angleWrap = axis.IsDegrees();
            this.radiusScale = axis.GetPixelsPerUnit();
            this.minX = axis.Min();
            this.maxX = axis.Max();
            axis = this.GetSecondaryConfig();
            this.isRadiusInverted = axis.Reversed();
            if (this.isRadiusInverted)
            {
                // With a reversed radial axis, radii are measured down from Max. For an axis from
                // 0 to 10, a value of 4 lies 6 units from the center.
                this.radialOrigin = axis.Max();
            }
            else
            {
                this.radialOrigin = axis.Min();
            }
            this.minY = axis.Min();
            this.maxY = axis.Max();
        }

        internal Axis2 GetPrimaryConfig()
        {
            return this.Axes.GetAxisGroup().GetAxisX();
        }

        internal Axis2 GetSecondaryConfig()
        {
            return this.Axes.GetAxisGroup().GetAxisY();
        }

        public override Point GetPixelPoint(double x, double y)
        {
            Point point = this.DefaultPixelPoint();
            // The start offset is added in axis units before the polarAxis converts the sum to
            // radians.
            double angle = this.polarAxis.ToRadians(x + this.angleOffset);
            double radius = this.isRadiusInverted ? (this.radialOrigin - y) : (y - this.radialOrigin);
            // Example: radius 2, angle 0, radiusScale 50 and center (100,100) give X = 200 and Y =
            // 100.
            point.X = (int) Math.Round((double) (((radius * Math.Cos(angle)) * this.radiusScale) + this.center.GetX()));
            point.Y = (int) Math.Round((double) ((((radius * Math.Sin(angle)) * this.angleDirection) * this.radiusScale) + this.center.GetY()));
            return point;
        }

        /// <summary>
        /// Inverse of GetPixelPoint. It returns the angle in X-axis units (or in radians when
        /// angleWrap is false) and the radius in Y-axis units.
        /// </summary>
        public override PointD GetFallbackPoint(int x, int y)
        {
            double dx = ((double) x) - this.center.GetX();
            double dy = ((double) y) - this.center.GetY();
            double radius = Math.Sqrt((dx * dx) + (dy * dy));
            // A click exactly on the center has no direction, so both components become 0 and
            // Atan2 returns angle 0.
            if (radius != 0.0)
            {
                dx /= radius;
                // Dividing by angleDirection undoes the sign flip that GetPixelPoint applies to
                // the vertical component.
                dy /= radius * this.angleDirection;
            }
            else
            {
                dx = 0.0;
                dy = 0.0;
            }
            double angle = Math.Atan2(dy, dx);
            double fullCircle = 6.2831853071795862;
            angle -= this.polarAxis.GetStartRadians();
            // Brings the angle into [0, 2π). For example, -π/2 stays -π/2 after %, then becomes
            // 3π/2 after adding a full circle.
            angle %= fullCircle;
            if (angle < 0.0)
            {
                angle += fullCircle;
            }
            if (this.angleWrap)
            {
                angle = this.polarAxis.FromRadians(angle);
            }
            // Converts pixels to units and measures from the origin. Example: 100 px at 50 px per
            // unit is 2 units, which gives 2 with origin 0, or 8 when inverted with origin 10.
            radius /= this.radiusScale;
            radius = this.isRadiusInverted ? (this.radialOrigin - radius) : (radius + this.radialOrigin);
            return new PointD(angle, radius);
        }

        /// <summary>
        /// Searches ExtraPoints in order for the first entry with the same series index and exactly
        /// equal X, and copies its Y into value. If no entry matches, it returns DefaultPoint
        /// rather than the input.
        /// </summary>
        public virtual PointD ResolvePoint(int series, int point, PointD value)
        {
            int index = 0;
            int count = this.ExtraPoints.Count;
            while (index < count)
            {
                SeriesRenderBase.IndexedPoint extra = this.ExtraPoints.GetPoint(index);
                if ((extra.Index == series) && (extra.X == value.GetX()))
                {
                    value.SetY(extra.Y);
                    break;
                }
                index++;
            }
            if (index == count)
            {
                return this.DefaultPoint();
            }
            return value;
        }

        /// <summary>
        /// Points outside the bounds map to the default pixel. With extra points the Y range check
        /// is skipped, because the Y comes from ResolvePoint instead.
        /// </summary>
        public override Point GetDefaultPixelAt(int series, int point)
        {
            PointD value = this.GetDataPoint(series, point);
            if (!this.IsWithinBounds(value))
            {
                return this.DefaultPixelPoint();
            }
            if (this.HasExtraPoints())
            {
                value = this.ResolvePoint(series, point, value);
            }
            else if ((value.GetY() < this.minY) || (value.GetY() > this.maxY))
            {
                return this.DefaultPixelPoint();
            }
            return this.GetPixelPoint(value.GetX(), value.GetY());
        }

        public override PointD GetSeriesPoint(int series, int point)
        {
            // Passes the point's chart-space position and the cached center to
            // SeriesRenderBase.CreateUnitVector.
            PointD target = this.ToChartPoint(series, point);
            PointD origin = this.center;
            return SeriesRenderBase.CreateUnitVector(origin.GetX(), origin.GetY(), target.GetX(), target.GetY());
        }

        public override PointD GetDefaultPointAt(int series, int point)
        {
            return this.GetSeriesPoint(series, point);
        }

        /// <summary>
        /// Returns the gap between the mouse and one data point under the chosen focus. Any other
        /// focus value leaves double.MaxValue, which can never win the strict comparison in
        /// TryHitTest.
        /// </summary>
        private double ComputeDistance(int x, int y, CoordinateFocusEnum focus, int series, int point)
        {
            double distance = double.MaxValue;
            PointD mouse = this.DefaultPoint();
            PointD value = this.DefaultPoint();
            switch (focus)
            {
                case CoordinateFocusEnum.XCoord:
                    // Compares angles in axis units, not pixels, so the result is not a pixel
                    // distance.
                    mouse = this.GetFallbackPoint(x, y);
                    value = this.GetDataPoint(series, point);
                    distance = Math.Abs((double) (value.GetX() - mouse.GetX()));
                    break;

                case CoordinateFocusEnum.YCoord:
                    // Compares radii, using the resolved Y when extra points exist.
                    mouse = this.GetFallbackPoint(x, y);
                    value = this.GetDataPoint(series, point);
                    if (this.HasExtraPoints())
                    {
                        value = this.ResolvePoint(series, point, value);
                    }
                    distance = Math.Abs((double) (value.GetY() - mouse.GetY()));
                    break;

                case CoordinateFocusEnum.XandYCoord:
                    // Measures straight pixel distance, reusing mouse as the difference vector.
                    value = this.ToChartPoint(series, point);
                    mouse.SetX(value.GetX() - x);
                    mouse.SetY(value.GetY() - y);
                    distance = Math.Sqrt((mouse.GetX() * mouse.GetX()) + (mouse.GetY() * mouse.GetY()));
                    break;
            }
            return distance;
        }

        /// <summary>
        /// A seriesIndex inside the valid range restricts the search to that series. Otherwise all
        /// series are searched. On success seriesIndex and pointIndex name the nearest point; on
        /// failure both pointIndex and distance stay -1.
        /// </summary>
        public override bool TryHitTest(int x, int y, CoordinateFocusEnum focus, ref int seriesIndex, out int pointIndex, out int distance)
        {
            bool found = false;
            pointIndex = -1;
            distance = -1;
            double minDistance = double.MaxValue;
            double current = 0.0;
            int seriesCount = this.SourceSeries().Count;
            int series = 0;
            if ((seriesIndex >= 0) && (seriesIndex < seriesCount))
            {
                series = seriesIndex;
                seriesCount = seriesIndex + 1;
            }
            for (; series < seriesCount; series++)
            {
                ChartDataSeries dataSeries = this.SourceSeries()[series];
                PointD[] points = dataSeries.PointData.GetPoints();
                int length = points.Length;
                for (int point = 0; point < length; point++)
                {
                    PointD value = points[point];
                    // A point is skipped if either of its coordinates is a hole.
                    if (!dataSeries.IsHole(value.GetX()) && !dataSeries.IsHole(value.GetY()))
                    {
                        current = this.ComputeDistance(x, y, focus, series, point);
                        // The strict < keeps the earliest point when several are equally close.
                        if (current < minDistance)
                        {
                            seriesIndex = series;
                            pointIndex = point;
                            minDistance = current;
                            found = true;
                        }
                    }
                }
            }
            if (found)
            {
                // Rounded to int only after the search, so points are compared at full precision.
                distance = (int) Math.Round(minDistance);
            }
            return found;
        }

        /// <summary>
        /// Same search rules as TryHitTest, but it measures the pixel distance to each line segment
        /// between consecutive points and reports only the series, not a point.
        /// </summary>
        public override bool TryHitTestXY(int x, int y, ref int seriesIndex, out int distance)
        {
            bool found = false;
            distance = -1;
            double minDistance = double.MaxValue;
            double current = 0.0;
            int seriesCount = this.SourceSeries().Count;
            int series = 0;
            if ((seriesIndex >= 0) && (seriesIndex < seriesCount))
            {
                series = seriesIndex;
                seriesCount = seriesIndex + 1;
            }
            for (; series < seriesCount; series++)
            {
                ChartDataSeries dataSeries = this.SourceSeries()[series];
                PointD[] points = dataSeries.PointData.GetPoints();
                int length = points.Length;
                // A series with fewer than two points has no segments and is never matched.
                for (int point = 0; point < (length - 1); point++)
                {
                    PointD start = points[point];
                    PointD end = points[point + 1];
                    // A segment is skipped when any coordinate of either endpoint is a hole.
                    if ((!dataSeries.IsHole(start.GetX()) && !dataSeries.IsHole(start.GetY())) && (!dataSeries.IsHole(end.GetX()) && !dataSeries.IsHole(end.GetY())))
                    {
                        // The endpoints are converted to chart positions so the segment distance
                        // is measured in pixels against the mouse.
                        start = this.ToChartPoint(series, point);
                        end = this.ToChartPoint(series, point + 1);
                        current = C1.Win.DorviRoBase.ChartGeometry.DistanceToSegment(start.GetX(), start.GetY(), end.GetX(), end.GetY(), (double) x, (double) y);
                        if (current < minDistance)
                        {
                            seriesIndex = series;
                            minDistance = current;
                            found = true;
                        }
                    }
                }
            }
            if (found)
            {
                distance = (int) Math.Round(minDistance);
            }
            return found;
        }

        public override bool IsValidPoint(double x, double y)
        {
            // Both ranges are inclusive and use the axis limits cached by the constructor.
            return ((((x >= this.minX) && (x <= this.maxX)) && (y >= this.minY)) && (y <= this.maxY));
        }
    }
}
