using C1.UWP.Chart;
using System;
using C1.UWP.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Media;
using Windows.Foundation;

namespace C1.UWP.Chart
{
    /// <summary>
    /// Displays an (x, y) plot of the supplied data.
    /// </summary>
    public class TestSeries : ChartSeries
    {
        private int _npts;
        private bool _hasNans;
        private double[] xvals, yvals;

        /// <summary>
        /// Initializes a new instance of the <see cref="TestSeries"/> class.
        /// </summary>
        /// <param name="npts">Number of points</param>
        public TestSeries(int npts = 100, bool hasNaNs = false)
        {
            // Values are generated on the first GetValues call, so the count is fixed by then.
            _npts = npts;
            _hasNans = hasNaNs;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TestSeries"/> class.
        /// </summary>
        /// <param name="x">X values </param>
        /// <param name="y">Y values</param>
        public TestSeries(double[] x, double[] y)
        {
            xvals = x; yvals = y;
        }

        /// <summary>
        /// dim 0 gives y values, created at random once and then cached; dim 1 gives x values,
        /// which are null for the point-count constructor; any other dim gives null.
        /// </summary>
        public override double[] GetValues(int dim)
        {
            if (dim == 0)
            {
                if (yvals == null)
                {
                    int cnt = _npts;
                    yvals = new double[cnt];
                    // Example: with amp 0.2 and a0 0.5 each y is 0.5 + 0.5*sin(0.2*i), so the
                    // values stay between 0 and 2*a0.
                    double amp = 0.5 * rnd.NextDouble();
                    double a0 = rnd.NextDouble();
                    for (int i = 0; i < cnt; i++)
                    {
                        yvals[i] = a0 + a0 * Math.Sin(amp * i);
                        // With NaNs requested, every fifth point, starting at index 0, is blanked
                        // to test gaps.
                        if (_hasNans && (i % 5) == 0)
                            yvals[i] = double.NaN;
                    }
                }
                return yvals;
            }
            if (dim == 1)
                return xvals;
            return null;
        }

        /// <summary>
        /// Shared across all instances, so each series gets a different random curve.
        /// </summary>
        static Random rnd = new Random();
    }
}
