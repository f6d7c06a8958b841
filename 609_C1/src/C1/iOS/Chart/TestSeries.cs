/*
 * Debug series that returns y values for dimension 0, x values for dimension 1 and null for any
 * other dimension. Without explicit arrays, a sine wave is generated once on the first request,
 * with random amplitude and frequency from a shared static Random.
 */
using System;

namespace C1.iOS.Chart
{
	/// <summary>
	/// Test series for debugging.
	/// </summary>
	public class TestSeries : ChartSeries
	{
		int _npts;
		bool _hasNans;

		public TestSeries(int npts = 100, bool hasNaNs = false)
		{
			_npts = npts;
			_hasNans = hasNaNs;
		}

		public TestSeries(double[] x, double[] y)
		{
			xvals = x;
			yvals = y;
		}

		double[] xvals;
		double[] yvals;
		public override double[] GetValues(int dim)
		{
			if (dim == 0)
			{
				if (yvals == null)
				{
					int npts = _npts;
					yvals = new double[npts];
					double a = 0.5 *rnd.NextDouble();
					double off = rnd.NextDouble();
					for (int i = 0; i < npts; i++)
					{
						// Example: with off 0.4, each value is 0.4 + 0.4·sin(a·i), so it stays
						// between 0 and 0.8. When NaNs are requested, indexes 0, 5, 10 and so on
						// become NaN.
						yvals[i] = off + off * Math.Sin(a * i);
						if (_hasNans && i % 5 == 0)
						{
							yvals[i] = double.NaN;
						}
					}
				}
				return yvals;
			}
			if (dim == 1)
			{
				return xvals;
			}
			return null;
		}

		static Random rnd = new Random();
	}
}
