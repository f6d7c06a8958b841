/*
 * Caches the screen geometry of a grid of pie charts, with one pie per point and one slice per
 * series, and answers label placement, bounds and hit-test queries from that cache. Slices sit in
 * a flat array addressed through GetSliceIndex. Each RectangleF holds the pie center in X and Y
 * and, as the readers use it, the start angle in Width and the sweep in Height, both in degrees.
 * SetRadiusScale sets a circular pie, while SetRadii switches every distance and label computation
 * to an elliptic pie. FindNearestSlice picks the grid cell under the screen point and tests only
 * that pie's slices. SetSeriesCache adds per-pie element lists that take part in hit testing and
 * feed the iPlotCache shape queries.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.DorviRo;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{	
	/// <summary>
	/// PieCache class.
	/// </summary>
	internal partial class PieSeries : PlotBase, iPlotCache
	{
        /// <summary>
        /// Records the plot area, the grid shape (rows by cols cells) and the series and point
        /// counts, then sizes the slice cache to series times points and the label-center cache to
        /// one entry per point.
        /// </summary>
        internal PieSeries(ChartLayer plotter, ChartGroup group, RectangleF gpPlotArea, int rows, int cols, int series, int points) : base(plotter, group)
		{
			_gpPlotArea		= RectangleF.Empty;
			_nrows			= 0;
			_ncols			= 0;
			_series			= 0;
			_points			= 0;
			_radius			= 1;
			_innerRadius	= 0;
            _bubble = false;

			_rcslices		= null;
			_innerSlices	= null;
            _lblcenters = null;
            _pieoffset = 0;
            _innerSlicesToOne = null;
			
			_gpPlotArea		= gpPlotArea;
			_nrows			= rows;
			_ncols			= cols;
			_series			= series;
			_points			= points;

			// total number of pie slices
			int cnt			= _series * _points;
			// slice rectangles cache
            _rcslices = (RectangleF[])Array.CreateInstance(typeof(RectangleF), cnt);
			// Empty marks a slice that SetSliceBounds has not filled yet; GetPieCenterPointR
			// throws on it and GetTopPoint turns that into an empty point.
			for (int i = 0; i < cnt; ++i)
			{
				_rcslices[i] = RectangleF.Empty;  // set them all to empty
			}

			// label center points cache
            _lblcenters = new Point[_points];
		}

		// return pie slice index
		internal int GetSliceIndex(int s, int p)
		{
			if (s < 0 || s >= _series)
				throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Invalid series index specified"));
			if (p < 0 || p >= _points)
				throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Invalid point index specified"));

			// Slices of one pie are adjacent: with 3 series, series 1 of point 2 lands at 2 * 3 +
			// 1 = 7, and point 2 owns indices 6 to 8.
			return p * _series + s;
		}
        // Inverse of GetSliceIndex
        internal int SplitSliceIndex(int index, out int seriesIdx)
        {
            // The index must address an existing slice, from 0 up to series times points minus
            // one.
            if (index < 0 || index >= _series * _points)
                throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Invalid index specified"));
            int pointidx = ToPixelPair(index, _series);
            // The series index is whatever remains after removing whole groups of _series from the
            // flat index, so with 3 series and a point index of 2, flat index 7 gives series 1.
            seriesIdx = index - pointidx * _series;
            return pointidx;
        }

		// set value to pie geometry from its data
		internal void SetRadiusScale(double radius)
		{
			_radius			= radius;
			// InnerRadius is a percentage of the outer radius: radius 100 with InnerRadius 40
			// gives an inner hole of radius 40 pixels.
			_innerRadius	= _radius * 0.01 * _group.Pie.InnerRadius; 
		}

        // Set parameters for viewing pie from top
        internal void SetRadii(double w, double h)
        {
            // Stores the horizontal and vertical semi-axes and sets _bubble, which routes label
            // points, hit tests and distances through the elliptic code paths from then on.
            _pieWidth = w;
            _pieHeight = h;
            _bubble = true;

            double cf = 0.01 * _group.Pie.InnerRadius;
            // The inner hole keeps the same percentage on both axes, so w 200, h 100 and
            // InnerRadius 50 give inner semi-axes of 100 and 50.
            _valuetooffsetW = w * cf;
            _valuetooffsetH = h * cf;
        }

		// set pie slice value, inner part of the pie, height
		internal void SetSliceBounds(int row, int col, double left, double top, double width, double height)
		{
			// Row is the series and col the point; left and top become the pie center, width the
			// start angle and height the sweep, as the other methods read them.
			int i = GetSliceIndex(row, col);	
            _rcslices[i] = new DoubleBounds(left, top, width, height).ToRectangleF();
		}

		// return a pie slice central point
		private PointD GetPieCenterPointR(int r, int c, bool WantDataPoint)
		{
			// With WantDataPoint the result is a direction from the origin (unit length for a
			// circle), otherwise a screen point on the outer rim of the slice at its middle angle.
			PointD ptcenter;
			int i = GetSliceIndex(r, c);
			RectangleF slice = _rcslices[i];
			// A slice never set by SetSliceBounds has no geometry to measure from.
			if (slice.Equals(RectangleF.Empty))
				throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Pie slice does not exist"));
			double valueToOffset;
			// valueToOffset is the length of the offset along the middle angle, so a data point
			// gets a unit offset and a screen point gets the pie radius.
			if (WantDataPoint)
			{
				valueToOffset = 1;
				ptcenter = new PointD(0f, 0f);
			}
			else
			{
                valueToOffset = _radius;
				ptcenter = new PointD(slice.Location);
			}

            // On an ellipse the middle is taken between the converted boundary angles, not between
            // the raw ones, so the label lands midway along the drawn arc.
            if (_bubble)
            {
                double startAngle = slice.Width;
                // 0.017453292519943295 is pi / 180, the degrees-to-radians factor.
                startAngle *= 0.017453292519943295;
                double stopAngle = slice.Width + slice.Height;
                stopAngle *= 0.017453292519943295;
                startAngle = ToEllipseAngle(startAngle);
                stopAngle = ToEllipseAngle(stopAngle);
                // A slice crossing zero, such as a converted start of 5.9 rad and stop of 0.3 rad,
                // gets 2 * pi added to its stop so the average falls inside the slice and not
                // opposite it.
                if (stopAngle < startAngle)
                    stopAngle = stopAngle + 2 * Math.PI;
                double x = (startAngle + stopAngle) / 2.0;
                // The data point scales the vertical part by the height-to-width ratio, keeping a
                // unit horizontal reach.
                if (WantDataPoint)
                {
                    ptcenter.X = ptcenter.X + Math.Cos(x);
                    ptcenter.Y = ptcenter.Y + (_pieHeight / _pieWidth * Math.Sin(x));
                }
                else
                {
                    ptcenter.X = ptcenter.X + _pieWidth * Math.Cos(x);
                    ptcenter.Y = ptcenter.Y + _pieHeight * Math.Sin(x);
                }
            }
            else
            {
                // MidAngle
                double x = slice.Width + slice.Height / 2f;
                // A slice starting at 30 degrees with a 60 degree sweep has its middle at 60
                // degrees; with radius 100 and center (200, 150) the point is (250, 236.6).
                x *= 0.017453292519943295;
                // ptCenter
                ptcenter.X = ptcenter.X + valueToOffset * Math.Cos(x);
                ptcenter.Y = ptcenter.Y + valueToOffset * Math.Sin(x);
            }
			// all done
			return ptcenter;
		}

		// public stuff

		public override Point GetLabelScreenPoint(int r, int c)
		{	
			// The double-precision rim point is converted to an integer screen point.
			return GetPieCenterPointR(r, c, false).ToPoint();
		}

		/// <summary>
		/// Any failure, such as an out-of-range index or an unset slice, yields the empty point
		/// instead of an exception.
		/// </summary>
		public override PointD GetTopPoint(int r, int c)
		{
			try
			{
				return GetPieCenterPointR(r, c, true);
			}
			catch
			{
				return GetEmptyPoint();
			}	
		}

		public override PointD GetBottomPoint(int r, int c)
		{
			// min and center for pie is the same
			return GetTopPoint(r, c);
		}

        /// <summary>
        /// The incoming sliceIndex is ignored and overwritten; on a hit it receives the series
        /// index and pointIndex the point.
        /// </summary>
        public override bool HitTest(int screenX, int screenY,
                           CoordinateFocusEnum focus, ref int sliceIndex, out int pointIndex, out int pixelDistance)
        {
            sliceIndex = -1;
            pointIndex = -1;
            pixelDistance = -1;
            // False comes only from an empty cache; otherwise the result is true even when no
            // slice was found, in which case the outputs stay -1.
            if (_series <= 0 || _points <= 0)
                return false;

            double distance = double.MaxValue;
            int nearest = FindNearestSlice((double)screenX, (double)screenY, out distance);
            if (nearest >= 0)
            {
                pixelDistance = (int)Math.Round(distance);
                // The flat index from FindNearestSlice is split back into point and series.
                pointIndex = SplitSliceIndex(nearest, out sliceIndex);
            }
            return true;
        }

		// For given screen point find pie geometry type, and return distance to it...
        internal int FindNearestSlice(double X, double Y, out double distance)
        {
            // Returns the flat index of the slice nearest to (X, Y), or -1, and its distance: 0
            // inside a slice ring, the gap to the inner hole edge, or the gap to the rim or edges.
            int sliceIndex = -1;
            distance = double.MaxValue;

            // Each pie occupies one cell of an evenly divided ncols by nrows grid over the plot
            // area.
            double cellWidth = _gpPlotArea.Width / _ncols;
            double cellHeight = _gpPlotArea.Height / _nrows;
            // Points left of, right of, above or below the grid are clamped to the border cells.
            int nPointIndexX = ToPixelFromDouble((X - _gpPlotArea.Left) / cellWidth);
            if (nPointIndexX < 0)
                nPointIndexX = 0;
            if (nPointIndexX >= _ncols)
                nPointIndexX = _ncols - 1;
            int nPointIndexY = ToPixelFromDouble((Y - _gpPlotArea.Top) / cellHeight);
            if (nPointIndexY < 0)
                nPointIndexY = 0;
            if (nPointIndexY >= _nrows)
                nPointIndexY = _nrows - 1;
            // Cells are numbered row by row, matching point order.
            int nPointIndex = nPointIndexY * _ncols + nPointIndexX;
            // The last grid row can hold fewer pies than cells: with 3 columns and 5 points, cell
            // 5 is empty, so the search moves to cell 2 above or cell 4 on its left, and cells
            // further along move up one row.
            if (nPointIndex >= _points)
            {
                if (nPointIndex - 1 < _points)
                {
                    // Inside the empty cell, an offset from its top-left corner with dy not
                    // greater than dx (the upper-right triangle) picks the pie above; otherwise
                    // the pie to the left.
                    if (Y - (_gpPlotArea.Top + nPointIndexY * cellHeight) <= X - (_gpPlotArea.Left + nPointIndexX * cellWidth))
                    {
                        nPointIndex -= _ncols;
                    }
                    else
                    {
                        nPointIndex--;
                    }
                }
                else
                    nPointIndex -= _ncols;
            }
            
            // The outer radius is compared squared to avoid a square root for points inside the
            // pie.
            double power = _radius * _radius;

            int SeriesIndexLast;
            // All series slices of the chosen point are contiguous, so the loop runs from point
            // times series through that plus series minus one.
            int seriesIndex = GetSliceIndex(0, nPointIndex);
            SeriesIndexLast = seriesIndex + _series;
            for (; seriesIndex < SeriesIndexLast; seriesIndex++)
            {
                // Elliptic pies delegate each slice to HitTestBubble and keep the smallest
                // distance.
                if (_bubble)
                {
                    double dist = HitTestBubble(seriesIndex, X, Y);
                    if (dist < distance)
                    {
                        distance = dist;
                        sliceIndex = seriesIndex;
                    }
                    // if we found zero we'll never find one closer,
                    // so stop looking!
                    if (distance == 0)
                        break;
                }
                else
                {
                    RectangleF slice = _rcslices[seriesIndex];

                    // A slice whose center is a hole value is skipped.
                    if (GetChartData().IsHole(slice.X) || GetChartData().IsHole(slice.Y))
                        continue;

                    // calculate distance from pixel to the center of the exploded pie
                    double dX = X - slice.X;
                    double dY = Y - slice.Y;

                    double squaredDist = dX * dX + dY * dY;

                    // dY is negated because screen Y grows downward; the angle is then normalized
                    // into 0 to 360 degrees.
                    double angleBetween = (double)(Math.Atan2(-dY,dX) * 180 / Math.PI) % 360;
                    if (angleBetween < 0) angleBetween += (double)360;

                    // The stored angles are negated before the containment test, so the test
                    // expects the negated start to be below the negated stop.
                    double startAngle = (double)-slice.Width;
                    double stopAngle = (double)-(slice.Width + slice.Height);

                    bool startInside = (angleBetween >= startAngle && angleBetween <= stopAngle);
                    // A range past 360 degrees wraps: with a negated start of 350 and stop of 370,
                    // an angle of 5 is inside because 5 + 360 = 365 is still below 370.
                    if (!startInside)
                        startInside = (stopAngle >= 360 && angleBetween + (double)360 <= stopAngle);

                    if (startInside)
                    {
                        // Within the outer radius the point is in the slice; inside the inner hole
                        // the distance is how far it is from the hole edge.
                        if (squaredDist <= power)
                        {
                            if (squaredDist < _innerRadius * _innerRadius)
                                distance = _innerRadius - Math.Sqrt(squaredDist);
                            else 
                                distance = 0;
                            sliceIndex = seriesIndex;
                            // The first slice that contains the point wins at once; no later slice
                            // can be closer.
                            break;
                        }
                        else
                        {
                            // Beyond the rim the distance is radial: 130 pixels from the center
                            // with radius 100 gives 30.
                            double currentdist = Math.Sqrt(squaredDist) - _radius;

                            if (currentdist < distance)
                            {
                                distance = currentdist;
                                sliceIndex = seriesIndex;
                            }
                        }
                    }
                    else
                    {
                        // Outside the angular range the slice is judged by its two straight edges
                        // from the center to the rim.
                        startAngle *= Math.PI / 180.0;
                        stopAngle *= Math.PI / 180.0;

                        double teta = _radius;

                        // compute end points of line  (start/stop points on circle X teta)
                        double x1pie = (double)slice.X + teta * Math.Cos(startAngle);
                        // The sine is negated to go from the flipped angle back to screen Y.
                        double y1pie = (double)slice.Y + teta * (-Math.Sin(startAngle));

                        double x2pie = (double)slice.X + teta * Math.Cos(stopAngle);
                        double y2pie = (double)slice.Y + teta * (-Math.Sin(stopAngle));

                        double currentdist;
                        // ComputeRatio is evaluated for the center-to-rim line on each side and
                        // the smaller result is kept as the distance.
                        currentdist = base.ComputeRatio((double)(slice.X), (double)(slice.Y), x1pie, y1pie, X, Y);
                        if (currentdist < distance)
                        {
                            distance = currentdist;
                            sliceIndex = seriesIndex;
                        }

                        currentdist = base.ComputeRatio((double)(slice.X), (double)(slice.Y), x2pie, y2pie, X, Y);
                        if (currentdist < distance)
                        {
                            distance = currentdist;
                            sliceIndex = seriesIndex;
                        }

                    }
                }
            }
            // Let data labels participate on hit test
            int seriesIndex2, pointIndex2;
            double dist2;
            // Unless a slice was hit exactly, the element list stored for this pie by
            // SetSeriesCache may report its own series, point and distance, which then replace the
            // slice result.
            if (_innerSlices != null && distance != 0 && nPointIndex < _innerSlices.Length && _innerSlices[nPointIndex] != null && _innerSlices[nPointIndex].HitTest(X, Y, distance, out seriesIndex2, out pointIndex2, out dist2))
            {
                sliceIndex = GetSliceIndex(seriesIndex2, pointIndex2);
                distance = dist2;
            }

            // all done
            return sliceIndex;
        }

		/// <summary>
		/// Returns an empty rectangle for a hole; otherwise X and Y are the center, Width the start
		/// angle and Height the end angle rather than the sweep.
		/// </summary>
		public override RectangleF GetSliceRectangle(int r, int c)
		{
			RectangleF range = RectangleF.Empty;
			int i = GetSliceIndex(r, c);
			RectangleF slice = _rcslices[i];
			if (!GetChartData().IsHole(slice.X) && !GetChartData().IsHole(slice.Y))
			{
				range.X		= slice.X;
				range.Y		= slice.Y;
				range.Width	= slice.Width;
				// A start of 30 and sweep of 60 gives Height 90.
				range.Height = range.Width + slice.Height;
			}
			return range;
		}

		/// <summary>
		/// Maps an angle in radians between circle and ellipse parameterization using the
		/// width-to-height ratio, or height-to-width when inverse; circular pies return it
		/// unchanged.
		/// </summary>
		internal double ConvertAngle(double x, bool inverse)
		{
			if (!_bubble)
				return x;
			double c;
			if (inverse)
				c = _pieHeight / _pieWidth;
			else
				c = _pieWidth / _pieHeight;

			// The angle is brought into 0 to 2 * pi first, so the quadrant test below sees a
			// single turn.
			while (x < 0)
				x += 2 * Math.PI;
			while (x > 2 * Math.PI)
				x -= 2 * Math.PI;
			// With width 200 and height 100, pi / 4 has tangent 1 and becomes atan(2), about 1.107
			// rad.
			double r = Math.Atan(c * Math.Tan(x));
			// Atan only returns values between -pi/2 and pi/2, so angles in the left half get pi
			// added back to keep their quadrant, and negatives are wrapped up by 2 * pi.
			if (x > Math.PI / 2 && x <= Math.PI * 3 / 2)
				r += Math.PI;
			if (r < 0)
				r += 2 * Math.PI;
			return r;
		}

		internal double ToEllipseAngle(double x)
		{
			return ConvertAngle(x, false);
		}

        /// <summary>
        /// Returns the distance from a screen point to slice (s, p) or its label area as an int.
        /// </summary>
        internal int GetSliceDistance(int s, int p, int X, int Y, bool useLabel)
        {
            // Called only for its argument check, which throws on an invalid series or point.
            GetSliceIndex(s, p);
            // Clamping first keeps the double.MaxValue returned for holes from overflowing the int
            // cast.
            return (int)Math.Min(GetCircularDistance(s, p, (double)X, (double)Y, useLabel), int.MaxValue);
        }

        // distance from a point to a round slice or to its label area
        private double GetCircularDistance(int s, int p, double X, double Y, bool useLabel)
        {
            // Same containment and edge rules as FindNearestSlice for a circular pie, but inside
            // the slice the result is 0 with no inner-hole distance.
            int idx = GetSliceIndex(s, p);
            if (_bubble)
                return GetEllipticDistance(s, p, X, Y, useLabel);

            double radius = _radius;
            RectangleF slice = _rcslices[idx];
            // For labels the circle is centered on the point's label center and enlarged by 10
            // percent.
            if (useLabel)
            {
                slice.X = (float)_lblcenters[p].X;
                slice.Y = (float)_lblcenters[p].Y;
                radius = _radius * 1.1;
            }
            double distance = double.MaxValue;
            double power = radius * radius;
            // A hole center leaves the distance at double.MaxValue.
            if (!GetChartData().IsHole(slice.X) && !GetChartData().IsHole(slice.Y))
            {
                double dX = X - slice.X;
                double dY = Y - slice.Y;

                double squaredDist = dX * dX + dY * dY;

                double angleBetween = Math.Atan2(-dY, dX) * 180 / Math.PI % 360;
                if (angleBetween < 0)
                    angleBetween += 360;

                double startAngle = -slice.Width;
                double stopAngle = -(slice.Width + slice.Height);

                // Same wrapped range test as in FindNearestSlice, on negated angles.
                if (angleBetween >= startAngle && angleBetween <= stopAngle || stopAngle >= 360 && angleBetween + 360 <= stopAngle)
                {
                    if (squaredDist <= power)
                    {
                        distance = 0;
                        return distance;
                    }
                    double currentdist = Math.Sqrt(squaredDist) - radius;
                    if (currentdist < distance)
                        distance = currentdist;
                }
                else
                {
                    startAngle *= Math.PI / 180.0;
                    stopAngle *= Math.PI / 180.0;

                    // Edge end points on the rim, with the sine negated for screen Y.
                    double x1pie = slice.X + radius * Math.Cos(startAngle);
                    double y1pie = slice.Y - radius * Math.Sin(startAngle);

                    double x2pie = slice.X + radius * Math.Cos(stopAngle);
                    double y2pie = slice.Y - radius * Math.Sin(stopAngle);

                    double currentdist;
                    currentdist = base.ComputeRatio((double)(slice.X), (double)(slice.Y), x1pie, y1pie, X, Y);
                    if (currentdist < distance)
                        distance = currentdist;

                    currentdist = base.ComputeRatio((double)(slice.X), (double)(slice.Y), x2pie, y2pie, X, Y);
                    if (currentdist < distance)
                        distance = currentdist;
                }
            }
            return distance;
        }

        // distance from a point to an elliptic slice or to its label area
        private double GetEllipticDistance(int s, int p, double X, double Y, bool useLabel)
        {
            // Elliptic version of the slice or label distance; it returns 0 in the ring, the gap
            // to the inner ellipse, or the gap to the outer ellipse or edges.
            double distance = double.MaxValue;
            int idx = GetSliceIndex(s, p);
            RectangleF slice = _rcslices[idx];
            double width = _pieWidth;
            double height = _pieHeight;
            // A label uses its center moved up by _pieoffset and semi-axes enlarged by 10 percent.
            if (useLabel)
            {
                slice.X = (float)_lblcenters[p].X;
                slice.Y = (float)(_lblcenters[p].Y - _pieoffset);
                width = _pieWidth * 1.1;
                height = _pieHeight * 1.1;
            }
            if (!GetChartData().IsHole(slice.X) && !GetChartData().IsHole(slice.Y))
            {
                double dX = X - slice.X;
                double dY = Y - slice.Y;

                double curdist = dX * dX + dY * dY;
                // Unlike the circular path, Y is not flipped and the stored angles are not
                // negated; the angle is in screen degrees from 0 to 360.
                double a = Math.Atan2(dY, dX) * 180 / Math.PI;
                if (a < 0)
                    a += 360;

                double startAngle = slice.Width;
                double stopAngle = slice.Width + slice.Height;

                // The screen angle is converted to the ellipse parameter so the rim point lies
                // along the same ray.
                double da = ToEllipseAngle(a * Math.PI / 180);

                if (a >= startAngle && a <= stopAngle || stopAngle >= 360 && a + 360 <= stopAngle)
                {
                    // (l, h) is the offset of the outer rim at that angle; el is its squared
                    // length, compared with the squared distance of the point.
                    double l = width * Math.Cos(da);
                    double h = height * Math.Sin(da);

                    double el = l * l + h * h;
                    if (curdist <= el)
                    {
                        // The inner rim point uses the inner semi-axes at the same parameter; a
                        // point beyond it is in the ring, one short of it is reported by its gap
                        // to the inner rim.
                        double x = _valuetooffsetW * l / width;
                        double y = _valuetooffsetH * h / height;
                        double xy2 = x * x + y * y;
                        if (curdist > xy2)
                            distance = 0;
                        else
                            distance = Math.Sqrt(xy2) - Math.Sqrt(curdist);
                    }
                    else
                    {
                        // Outside the rim, the distance is the radial gap to the ellipse along
                        // that ray.
                        double currentdist = Math.Sqrt(curdist) - Math.Sqrt(el);

                        if (currentdist < distance)
                            distance = currentdist;
                    }
                }
                else
                {
                    startAngle *= Math.PI / 180.0;
                    stopAngle *= Math.PI / 180.0;

                    // Edge end points are placed with ellipse parameters so they match the drawn
                    // slice boundaries.
                    startAngle = ToEllipseAngle(startAngle);
                    stopAngle = ToEllipseAngle(stopAngle);

                    double x1pie = slice.X + width * Math.Cos(startAngle);
                    double y1pie = slice.Y + height * Math.Sin(startAngle);

                    double x2pie = slice.X + width * Math.Cos(stopAngle);
                    double y2pie = slice.Y + height * Math.Sin(stopAngle);

                    double currentdist;
                    currentdist = base.ComputeRatio((double)(slice.X), (double)(slice.Y), x1pie, y1pie, X, Y);
                    if (currentdist < distance)
                        distance = currentdist;

                    currentdist = base.ComputeRatio((double)(slice.X), (double)(slice.Y), x2pie, y2pie, X, Y);
                    if (currentdist < distance)
                        distance = currentdist;
                }
            }
            return distance;
        }

        /// <summary>
        /// Elliptic distance for a flat slice index with no label option, used by FindNearestSlice;
        /// the rules match GetEllipticDistance with the pie's own semi-axes.
        /// </summary>
        private double HitTestBubble(int idx, double X, double Y)
        {
            double distance = double.MaxValue;
            RectangleF slice = _rcslices[idx];
            if (!GetChartData().IsHole(slice.X) && !GetChartData().IsHole(slice.Y))
            {
                double dX = X - slice.X;
                double dY = Y - slice.Y;

                double curdist = dX * dX + dY * dY;
                double a = Math.Atan2(dY, dX) * 180 / Math.PI;
                if (a < 0)
                    a += 360;

                double startAngle = slice.Width;
                double stopAngle = slice.Width + slice.Height;

                double da = ToEllipseAngle(a * Math.PI / 180);

                if (a >= startAngle && a <= stopAngle || stopAngle >= (double)360 && a + (double)360 <= stopAngle)
                {
                    double l = _pieWidth * Math.Cos(da);
                    double h = _pieHeight * Math.Sin(da);

                    double el = l * l + h * h;
                    if (curdist <= el)
                    {
                        double x = _valuetooffsetW * l / _pieWidth;
                        double y = _valuetooffsetH * h / _pieHeight;
                        double xy2 = x * x + y * y;
                        if (curdist > xy2)
                            distance = 0;
                        else
                            distance = Math.Sqrt(xy2) - Math.Sqrt(curdist);
                    }
                    else
                    {
                        double currentdist = Math.Sqrt(curdist) - Math.Sqrt(el);

                        if (currentdist < distance)
                            distance = currentdist;
                    }
                }
                else
                {
                    startAngle *= (double)(Math.PI / 180.0);
                    stopAngle *= (double)(Math.PI / 180.0);

                    startAngle = ToEllipseAngle(startAngle);
                    stopAngle = ToEllipseAngle(stopAngle);

                    double x1pie = (double)slice.X + _pieWidth * Math.Cos(startAngle);
                    double y1pie = (double)slice.Y + _pieHeight * Math.Sin(startAngle);

                    double x2pie = (double)slice.X + _pieWidth * Math.Cos(stopAngle);
                    double y2pie = (double)slice.Y + _pieHeight * Math.Sin(stopAngle);

                    double currentdist;
                    currentdist = base.ComputeRatio((double)(slice.X), (double)(slice.Y), x1pie, y1pie, X, Y);
                    if (currentdist < distance)
                        distance = currentdist;

                    currentdist = base.ComputeRatio((double)(slice.X), (double)(slice.Y), x2pie, y2pie, X, Y);
                    if (currentdist < distance)
                        distance = currentdist;
                }
            }

            return distance;
        }

        /// <summary>
        /// Stores the element list for a pie, creating the per-point array on first use.
        /// </summary>
        internal void SetSeriesCache(int idx, ElementList hitlist)
        {
            if (_innerSlices == null)
            {
                _innerSlices = new ElementList[_points];
            }
            // An index at or beyond the point count is ignored.
            if (idx < _points)
            {
                _innerSlices[idx] = hitlist;
            }
        }
        #region iPlotCache Members

        /// <summary>
        /// Rebuilds _innerSlicesToOne by joining every stored per-pie list, so it must be called
        /// before GetShapeLocation or GetShapeBounds, which only read that joined list.
        /// </summary>
        int iPlotCache.GetShapesCnt()
        {
            if (_innerSlices != null)
            {
                if (_innerSlicesToOne == null)
                {
                    _innerSlicesToOne = new ElementList();
                }
                else
                {
                    // Clearing a reused list keeps repeated calls from adding the same elements
                    // twice.
                    _innerSlicesToOne.Clear();
                }
                for (int i = 0; i < _innerSlices.Length; i++)
                {
                    if (_innerSlices[i] != null)
                    {
                        _innerSlicesToOne.AddRange(_innerSlices[i].ToArray(typeof(ChartElement2)));
                    }
                }
                return _innerSlicesToOne.Count;
            }
            else
                return 0;
        }

        /// <summary>
        /// Gives the anchor of the element at idx in the joined list, or Point.Empty when idx is
        /// out of range or the list has not been built.
        /// </summary>
        Point iPlotCache.GetShapeLocation(int idx)
        {
            if (_innerSlicesToOne != null && idx >= 0 && idx < _innerSlicesToOne.Count)
            {
                return ((ChartElement2)_innerSlicesToOne[idx]).GetAnchor();
            }
            return Point.Empty;
        }

        /// <summary>
        /// Gives the outline points of the element at idx in the joined list, or null when idx is
        /// out of range or the list has not been built.
        /// </summary>
        PointF[] iPlotCache.GetShapeBounds(int idx)
        {
            if (_innerSlicesToOne != null && idx >= 0 && idx < _innerSlicesToOne.Count)
            {
                return ((ChartElement2)_innerSlicesToOne[idx]).GetPoints();
            }
            return null;
        }
        #endregion

	}
}
