/*
 * Evaluates a curve through a set of data points, either by straight lines between neighbours or
 * by a natural cubic spline. Fit copies the data into SplinePoint objects sorted by X, and it
 * turns splines off unless the X values strictly increase or strictly decrease. Interpolate sends
 * each x to one of the two evaluators, which share the cursor m_indexRef. Because that cursor only
 * moves forward, calls should come in rising x order, with ResetIndex or Reset before starting
 * again. Spline second derivatives are computed on first use and kept until Reset.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.DorviRo
{
	#region SplineInterpolator
	internal class SplineInterpolator
	{
		/// <summary>
		/// Sorted ascending by X once Fit has run.
		/// </summary>
		internal SplinePoint[] points;
		internal bool useSpline;
		/// <summary>
		/// True when there are at most one point, when the first two X values are equal, or when
		/// the X order breaks somewhere. It disables the spline.
		/// </summary>
		internal bool isMonotonic;
		internal bool extrapolate;
		internal double[] secondDerivatives;
		/// <summary>
		/// Index of the segment start reached so far, or -1 before the first lookup.
		/// </summary>
		private int m_indexRef = -1;

		internal void Fit(DataPoint[] data)
		{
			int m_pointCount = data.Length;
			int checkIndex = 0;

			this.points = new SplinePoint[m_pointCount];

			// The short-circuit keeps data[1] from being read when there are 0 or 1 points.
			this.isMonotonic = m_pointCount <= 1 || (data[0].GetX() == data[1].GetX());
			// the case when values are not in a monotone series
			if (!this.isMonotonic)
			{
				checkIndex = 2;
				if (data[0].GetX() < data[1].GetX())
				{
					for (checkIndex = 2; checkIndex< m_pointCount; checkIndex++)
					{
						if (data[checkIndex - 1].GetX() >= data[checkIndex].GetX())
							break;
					}
				}
				else
				{
					for (checkIndex = 2; checkIndex< m_pointCount; checkIndex++)
					{
						if (data[checkIndex - 1].GetX() <= data[checkIndex].GetX())
							break;
					}				
				}
				// For X = 1,2,3 the loop runs to the end, so checkIndex = 3 equals the count and
				// the flag is false. For X = 1,3,2 it breaks at 2, and the flag is true.
				this.isMonotonic = (checkIndex != m_pointCount);
			}

			if (useSpline && this.isMonotonic)
				useSpline = false;
			if (useSpline)
			{
				for (checkIndex = 0; checkIndex< m_pointCount; checkIndex++)
				{
					points[checkIndex] = new SplinePoint(data[checkIndex]);				
				}
			}
			else
			{
				// Storing the input position makes points with equal X sort in their original
				// order.
				for (checkIndex = 0; checkIndex< m_pointCount; checkIndex++)
				{
					points[checkIndex] = new SplinePoint(data[checkIndex], checkIndex);				
				}			
			}

			System.Array.Sort(this.points);
		}

		internal SplineInterpolator(DataPoint[] data)
		{
			this.Fit(data);
		}

		internal SplineInterpolator(DataPoint[] data, bool useSpline)
		{
			this.useSpline = useSpline;
			this.Fit(data);
		}

		/// <summary>
		/// Setting extrapolate after Fit is harmless because Fit never reads it.
		/// </summary>
		internal SplineInterpolator(DataPoint[] data, bool useSpline, bool extrapolate)
		{
			this.useSpline = useSpline;
			this.Fit(data);
			this.extrapolate = extrapolate;
		}

		internal bool GetUseSpline()
		{
			return useSpline;
		}

		internal bool IsMonotonic()
		{
			return isMonotonic;
		}

		internal double[] GetXValues()
		{
			int m_pointCount = points.Length;
			double[] res = new double[m_pointCount];

			for (int i = 0; i < m_pointCount; i++)
			{
				res[i] = points[i].X;
			}
			
			return res;
		}

		internal DataPoint[] GetPoints()
		{
			int m_pointCount = points.Length;
			DataPoint[] result = new DataPoint[m_pointCount];

			for (int i = 0; i < m_pointCount; i++)
			{
				result[i] =	this.points[i].ToDataPoint();
			}
			
			return result;
		}

		internal void ResetIndex ()
		{
			m_indexRef = -1;
		}

		/// <summary>
		/// Unlike ResetIndex, this also discards cached second derivatives so they are recomputed
		/// from points.
		/// </summary>
		internal void Reset()
		{
			m_indexRef = -1;
			secondDerivatives = null;
		}

		private void GetCoeffsLine(SplinePoint ps1, SplinePoint ps2, out double k, out double b)
		{
			// Gives the slope and intercept of the line through two points. If both X values are
			// equal, the double division gives infinity or NaN.
			k = (ps2.Y - ps1.Y)/(ps2.X - ps1.X);
			b = ps1.Y - k * ps1.X;
		}

		/// <summary>
		/// For points (0,0) and (2,4) with x = 1, the segment gives k = 2 and b = 0, so the result
		/// is 2. A single point matches only at its exact X, and everything else returns 0.
		/// </summary>
		private double CalculateValueForLinearMethod(double x)
		{
			if (points.Length != 0)
			{
				int m_pointCount = points.Length;
				if (m_pointCount == 1 && x == points[0].X)
					return points[0].Y;
				if (m_pointCount < 2)
					return 0;

				double k = 1d;
				double b = 0d;

				if (m_indexRef == -1)
				{
					if (x <= points[0].X)
					{
						if (x == points[0].X)
						{
							m_indexRef = 0;
							return points[0].Y;
						}
						// Before the first point, extrapolation uses the first segment's line and
						// leaves the cursor at -1.
						if (extrapolate)
							this.GetCoeffsLine(points[0], points[1], out k, out b);
						else
							return 0;
					}
					else
					{
						m_indexRef = 0;
					}
				}
				if (m_indexRef >= 0)
				{
					// The cursor advances at most to the second-to-last point, so the last segment
					// is always available.
					while (m_indexRef < m_pointCount - 2 && points[m_indexRef + 1].X <= x)
					{
						if (x == points[m_indexRef + 1].X && m_indexRef < m_pointCount - 3 && x == points[m_indexRef + 1].X)
						{
							m_indexRef++;
							return points[m_indexRef].Y;
						}
						m_indexRef++;
					}

					if (x == points[m_indexRef].X)
						return points[m_indexRef].Y;

					int ltLow = m_indexRef;
					// The cursor can reach the last point after the spline evaluator has advanced
					// it. In that case the last segment is used, or 0 when not extrapolating.
					if (ltLow >= m_pointCount - 1)
					{
						if (extrapolate)
							ltLow = m_pointCount - 2;
						else
							return 0;
					}
					this.GetCoeffsLine(points[ltLow], points[ltLow + 1], out k, out b);				
				}
 
				return k * x + b;
			}
			return 0;
		}

		/// <summary>
		/// Solves the tridiagonal system for a natural spline, with the second derivatives at both
		/// ends fixed at 0. It does a forward sweep into y2 and u, then back-substitution.
		/// </summary>
		private void CalculateIntgrCoeffsForSplineMethod()
		{
			int i = 0;
			int n = 0;
			if (this.points.Length == 0)
				return;

			n = this.points.Length;
			double[] u = new double[n - 1];
			double[] y2 = new double[n];
			SplinePoint[] valueSet = points;
			
			u[0] = 0;
			y2[0] = 0;
			y2[n - 1] = 0;

			for (i=1;i<n-1;++i)
			{
				double m_xt1 = (valueSet[i].X - valueSet[i-1].X);
				double m_yt1 = (valueSet[i].Y - valueSet[i-1].Y);
				double m_xt2 = (valueSet[i+1].X - valueSet[i].X);
				double m_yt2 = (valueSet[i+1].Y - valueSet[i].Y);
				double m_xt = m_xt2 + m_xt1;
				double m_sig = m_xt1/m_xt;
				double m_rez = m_sig * y2[i-1] + 2;
			
				y2[i] = (m_sig - 1)/m_rez;
				u[i] = (6*((m_yt2/m_xt2) - (m_yt1/m_xt1))/m_xt - m_sig * u[i-1])/m_rez;
			}
			for (i=n-2;i>=0;--i)
				y2[i] = y2[i] * y2[i+1]+u[i];

			this.secondDerivatives = y2;
		}

		private double CalculateValueForSplineMethod(double x)
		{
			int n = 0;

			if (secondDerivatives == null && this.points.Length != 0)
			{
				// With three or fewer points the spline is skipped and linear interpolation is
				// used.
				if (this.points.Length <= 3)
					return this.CalculateValueForLinearMethod(x);
				this.CalculateIntgrCoeffsForSplineMethod();
			}

			if (this.secondDerivatives != null)
			{
				if (m_indexRef == -1)
				{
					if (x < points[0].X)
						return CalculateValueForLinearMethod(x);
					m_indexRef = 0;
				}

				n = this.points.Length;
				while (m_indexRef < n - 1 && points[m_indexRef + 1].X <= x)
				{
					m_indexRef++;
				}
					
				// The last two segments, and x values past the last point, fall back to linear
				// interpolation.
				if (m_indexRef >= n - 2)
					return this.CalculateValueForLinearMethod(x);
				// normal value calculating
				{
					int low = m_indexRef;
					int high = m_indexRef + 1;

					double xh_xl = this.points[high].X-this.points[low].X;

					// a and b are the distances from x to the two ends of its segment, as
					// fractions of the segment width. At the midpoint both are 0.5, so each
					// second-derivative term is scaled by 0.125 - 0.5 = -0.375 times the width
					// squared over 6.
					double a = (this.points[high].X - x)/xh_xl;
					double b = (x - this.points[low].X)/xh_xl;

					return a*this.points[low].Y+b*this.points[high].Y+((a*a*a-a)*secondDerivatives[low]+(b*b*b-b)*secondDerivatives[high]) * (xh_xl * xh_xl)/6;
				}
			}
			return 0d;
		}

		public double Interpolate(double x)
		{
			double result;
			if (useSpline)
				result = this.CalculateValueForSplineMethod(x);
			else
				result = this.CalculateValueForLinearMethod(x);
			return result;
		}
		
		internal class SplinePoint : System.IComparable
		{
			public double X;
			public double Y;
			private int index;

			public SplinePoint(double x, double y)
			{
				this.X = x;
				this.Y = y;
			}

			public SplinePoint(double x, double y, int tindex)
			{
				this.X = x;
				this.Y = y;
				this.index = tindex;
			}

			public SplinePoint(DataPoint point)
			{
				this.X = point.GetX();
				this.Y = point.GetY();
			}

			public SplinePoint(DataPoint point, int tindex)
			{
				this.X = point.GetX();
				this.Y = point.GetY();
				this.index = tindex;
			}

			#region IComparable Members

			/// <summary>
			/// Orders by X first. Equal X is ordered by the stored index, and then by Y when the
			/// indices are also equal, as with spline points, which all keep index 0.
			/// </summary>
			public int CompareTo(object obj)
			{
				int res = 0;
				SplinePoint p = (SplinePoint)obj;

				if (this.X < p.X)
					res = -1;
				else if (this.X > p.X)
					res = 1;
				else
				{
					if (this.index == p.index)
					{
						if (this.Y < p.Y)
							res = -1;
						else if (this.Y > p.Y)
							res = 1;						
					}
					else if (this.index < p.index)
						res = -1;
					else if (this.index > p.index)
						res = 1;
				}

				return res;
			}

			#endregion

			public DataPoint ToDataPoint()
			{
				return new DataPoint(this.X, this.Y);
			}
		}
	}
	#endregion
}
