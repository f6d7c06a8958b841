using System;

/// <summary>
/// Interpolates a series of points, either piecewise linearly or with a natural cubic spline. It
/// relies on a forward-moving cursor, so queries must use ascending x until ResetCursor is called.
/// </summary>
internal class PointSeries
{
	internal DataPoint[] sortedPoints;
	internal bool isSpline; // true for cubic splines
	internal bool isMonotonic; // true when x values are not strictly ordered
	internal bool extrapolate; // true to extrapolate
	internal double[] secondDerivatives; // array of spline coefficients

	// initialize sortedPoints with the given points
	internal void LoadPoints(PointD[] points)
	{
		int count = points.Length;
		int index = 0;
		sortedPoints = new DataPoint[count];
		
		// Despite its name, isMonotonic is true when the x values are not strictly ordered: fewer
		// than two points, a repeated x, or a change of direction.
		isMonotonic = (count <= 1) || (points[0].X == points[1].X);
		if (!isMonotonic)
		{
			if (points[0].X < points[1].X)
			{
				//find position of first element with x >= x of previous one
				for (index = 2; index < count; ++index)
					if (points[index - 1].X >= points[index].X)
						break;
			}
			else
			{
				//find position of first element with x <= x of previous one
				for (index = 2; index < count; ++index)
					if (points[index - 1].X <= points[index].X)
						break;
			}
			isMonotonic = (index != count);
		}

		if (isSpline && isMonotonic)	// same x for spline set b to false
			isSpline = false;

		if (isSpline)
		{
			for (index = 0; index < count; ++index)
				sortedPoints[index] = new DataPoint(points[index]);
		}
		else
		{	// we need x _index for Array.Sort for lineat interpolation
			// because x can be the same
			for (index = 0; index < count; ++index)
				sortedPoints[index] = new DataPoint(points[index], index);
		}
		Array.Sort(sortedPoints);

	}

	
	internal bool IsSpline()
	{
		return isSpline;
	}

	internal bool IsMonotonic()
	{
		return isMonotonic;
	}

	internal double[] GetXValues()
	{
		int count = sortedPoints.Length;
		double[] values = new double[count];
		for (int i = 0; i < count; ++i)
			values[i] = sortedPoints[i].XValue;
		return values;
	}

	internal PointD[] GetPoints()
	{
		int count = sortedPoints.Length;
		PointD[] points = new PointD[count];
		for (int i = 0; i < count; ++i)
			points[i] = sortedPoints[i].ToPoint();
		return points;
	}

	private int cursor = -1; // current index in X and AX arrays
	
	//------------------------------------------------------
	// ctor with points
	//------------------------------------------------------
	internal PointSeries(PointD[] points)
	{
		LoadPoints(points);
	}

	//------------------------------------------------------
	// ctor with points, bool
	//------------------------------------------------------
	internal PointSeries(PointD[] points, bool spline)
	{
		isSpline = spline;
		LoadPoints(points);
	}

	//------------------------------------------------------
	// ctor with points, bool, bool
	//------------------------------------------------------
	internal PointSeries(PointD[] points, bool spline, bool extrapolateValues)
	{
		isSpline = spline;
		LoadPoints(points);
		extrapolate = extrapolateValues;
	}

	internal void ResetCursor()
	{
		cursor = -1; // reset for next iteration
	}
	
	internal void ResetCursorAndCurves()
	{
		cursor = -1; // reset for next iteration
		secondDerivatives = null;
	}

	private void ComputeLine(DataPoint first, DataPoint second, out double slope, out double intercept)
	{
		// Equal x values give a division by zero here, producing infinity or NaN.
		slope = (second.YValue - first.YValue) / (second.XValue - first.XValue);
		intercept = first.YValue - slope * first.XValue;
	}

	
	// look back for proper index, and hit if it's ordered or not
	private double InterpolateLinear(double x)
	{
		if (sortedPoints.Length > 0)
		{
			int count = sortedPoints.Length;
			if (count == 1 && x == sortedPoints[0].XValue)
				return sortedPoints[0].YValue;
			// With one point, only its exact x returns a value. Anything else returns 0.
			if (count < 2)
				return 0;

			// if this is first call calculate index
			double slope = 1;
			double intercept = 0;

			if (cursor == -1)
			{
				if (x <= sortedPoints[0].XValue)
				{
					if (x == sortedPoints[0].XValue)
					{
						cursor = 0;
						return sortedPoints[0].YValue;
					}
					// Left of the first point: returns 0 unless extrapolating. The cursor stays at
					// -1, so later calls further left extrapolate again.
					if (!extrapolate)
						return 0;
					ComputeLine(sortedPoints[0], sortedPoints[1], out slope, out intercept);
				}
				else
					cursor = 0;
			}
			if (cursor >= 0)
			{
				// if we are not at the end yet and the last X is greater than current
				while (cursor < count - 2 && sortedPoints[cursor + 1].XValue <= x)
				{
					if (x == sortedPoints[cursor + 1].XValue && cursor < count - 3 && x == sortedPoints[cursor+1].XValue)
					{
						++cursor;
						return sortedPoints[cursor].YValue;
					}
					++cursor;
				}

				if (x == sortedPoints[cursor].XValue)
					return sortedPoints[cursor].YValue;

				{
					int start = cursor;
					// An x beyond the last point lies outside the data, which extrapolates
					// only when enabled.
					if (x > sortedPoints[count - 1].XValue)
					{
						if (!extrapolate)
							return 0;
						start = count - 2;
					}
					ComputeLine(sortedPoints[start], sortedPoints[start + 1], out slope, out intercept);
				}
			}
			
			// y = m*x + b
			double result = (slope * x) + intercept;
			return result;
		}
		return 0;
	}
	
	private double InterpolateSpline(double x)
	{
		int count = 0, index = 0;
		if (secondDerivatives == null && sortedPoints.Length > 0)
		{
			count = sortedPoints.Length;
			// Three or fewer points use linear interpolation. The second derivatives stay null, so
			// this check runs again on each call.
			if (count <= 3) // allow linear interpolation for few points
				return InterpolateLinear(x);
			double[] rhs = new double[count - 1];
			double[] sigma = new double[count];
			DataPoint[] points = sortedPoints; // local alias

			rhs[0] = 0;
			sigma[0] = 0;
			// Natural spline: the second derivative is zero at both ends.
			sigma[count - 1] = 0;
			index = 1;
			for (; index < count - 1; ++index)
			{
				double hPrev = points[index].XValue - points[index - 1].XValue; // h[i-1]
				double dyPrev = points[index].YValue - points[index - 1].YValue; // y[i] - y[i-1]
				double hNext = points[index + 1].XValue - points[index].XValue; // h[i]
				double dyNext = points[index + 1].YValue - points[index].YValue; // y[i+1] - y[i]
				double span = hNext + hPrev;
				double ratio = hPrev / span; //x[i]
				double pivot = ratio * sigma[index - 1] + 2; // r[i]
				sigma[index] = (ratio - 1) / pivot; // Sigma[i]: a[i]/=r
				rhs[index] = (6 * (dyNext / hNext - dyPrev / hPrev)/span - ratio * rhs[index - 1]) / pivot; // d[i] Right hand side
			}
			index = count - 2;
			// Back substitution of the tridiagonal system leaves the second derivatives in sigma.
			for (; index >= 0; --index)
				sigma[index] = sigma[index] * sigma[index + 1] + rhs[index];
			secondDerivatives = sigma;
			points = null;
			sigma = null;
		}

		if (secondDerivatives != null)
		{
			if (cursor == -1)
			{
				if (x < sortedPoints[0].XValue)
					return InterpolateLinear(x);
				cursor = 0;
			}

			// we do have enough points so try spline
			count = sortedPoints.Length;
			while (cursor < count - 1 && sortedPoints[cursor + 1].XValue <= x)
			{
				++cursor;
			}
			// The last interval uses linear interpolation rather than the spline.
			if (cursor >= count - 2)
				return InterpolateLinear(x);

			int lower = cursor;
			int upper = cursor + 1;
			// y = A*y_1 + B*y_2 + C*y2_1 + D*y2_2 
			// A = (x_2 - x)/(x_2 - x_1)
			// B = 1 - A
			// C = (A*A*A - A)*(x_2 - x_1)*(x_2 - x_1)/6
			// D = (B*B*B - B)*(x_2 - x_1)*(x_2 - x_1)/6
			// y = A*y_1 + B*y_2 + (A3-A)*y2_1 + (B3-B)*y2_2

			double h = sortedPoints[upper].XValue - sortedPoints[lower].XValue; //h = x_2 - x_1
				double A = (sortedPoints[upper].XValue - x) / h;
				double B = (x - sortedPoints[lower].XValue) / h;
				double y = A*sortedPoints[lower].YValue + B*sortedPoints[upper].YValue +
					((A*A*A - A)*secondDerivatives[lower] + (B*B*B - B)*secondDerivatives[upper])*(h*h) / 6;
				return y;
		}
		return 0;
	}

	public double Interpolate(double x)
	{
		double result;
		if (isSpline)
			result = InterpolateSpline(x);
		else
			result = InterpolateLinear(x);
		return result;
	}


	// inner helper class to hold x and y values in sorted order
	internal class DataPoint : IComparable
	{
		public double XValue, YValue;
		private int order;

		public DataPoint(double x, double y)
		{
			XValue = x;
			YValue = y;
		}
		public DataPoint(double x, double y, int position)
		{
			XValue = x;
			YValue = y;
			order = position;
		}
		public DataPoint(PointD point)
		{
			XValue = point.X;
			YValue = point.Y;
		}
		public DataPoint(PointD point, int position)
		{
			XValue = point.X;
			YValue = point.Y;
			order = position;
		}

		public PointD ToPoint()
		{
			return new PointD(XValue, YValue);
		}

		#region IComparable Members

		/// <summary>
		/// Orders by x, then by insertion order. Y breaks ties only when the orders are equal,
		/// which holds for all spline points since their order is 0.
		/// </summary>
		public int CompareTo(object other)
		{
			int result = 0;
			DataPoint point = (DataPoint)other;
			if (XValue < point.XValue)
			{
				result = -1;
			}
			else if (XValue > point.XValue)
			{
				result = 1;
			}
			else if (order == point.order)
			{
				if (YValue < point.YValue)
				{
					result = -1;
				}
				else if (YValue > point.YValue)
				{
					result = 1;
				}
			}
			else if (order < point.order)
			{
				result = -1;
			}
			else if (order > point.order)
			{
				result = 1;
			}
			return result;
		}
		#endregion
	}
}
