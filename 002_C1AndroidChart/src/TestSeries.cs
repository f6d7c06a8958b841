/*
 * Supplies series data from given x and y arrays, or generates y values on the first request for
 * dimension 0 and reuses them afterwards.
 */
using System;
using Android.Graphics;

namespace C1.Android.Chart
{
    public class TestSeries : ChartSeries
    {
        private int _npts;
        private bool _hasNans;
        private double[] xvals;
        private double[] yvals;
        private static Random rnd = new Random();

        public TestSeries(int npts = 100, bool hasNaNs = false)
        {
            _npts = npts;
            _hasNans = hasNaNs;
        }

        /// <summary>
        /// Only this constructor sets x values, so the other leaves dimension 1 returning null.
        /// </summary>
        public TestSeries(double[] x, double[] y)
        {
            this.xvals = x;
            this.yvals = y;
        }

        public override double[] GetValues(int dim)
        {
            if (dim == 0)
            {
                if (yvals == null)
                {
                    int n = _npts;
                    yvals = new double[n];
                    // The random frequency is below 0.5, and amplitude a keeps each value between
                    // 0 and 2a; for example, a = 0.4 gives 0 to 0.8.
                    double w = 0.5 * rnd.NextDouble();
                    double a = rnd.NextDouble();
                    for (int i = 0; i < n; i++)
                    {
                        yvals[i] = a + a * Math.Sin(w * i);
                        if (_hasNans)
                        {
                            // With NaNs on, indices 0, 5, 10 and so on become gaps.
                            if (i % 5 == 0)
                            {
                                yvals[i] = Double.NaN;
                            }
                        }
                    }
                }

                return yvals;
            }
            else if (dim == 1)
            {
                return xvals;
            }

            return null;
        }
    }
}
