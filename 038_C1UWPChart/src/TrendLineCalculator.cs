using System;
using System.ComponentModel;

namespace C1.UWP.Chart
{
    /// <summary>
    /// Represents calculator used to calculate series TrendLine calculation.
    /// </summary>
    internal class TrendLineCalculator : INotifyPropertyChanged
    {
        private FitType _fitType;
        private double[] _xvals;
        private double[] _yvals;
        private double[] _coeffs;
        /// <summary>
        /// With the polynomial fit, the default of 2 gives a quadratic with three coefficients.
        /// </summary>
        private int _order = 2;
        private int _sampleCount = 200;
        /// <summary>
        /// NaN means the sampled range follows the data's own x range.
        /// </summary>
        private double _minx = Double.NaN;
        private double _maxx = Double.NaN;

        /// <summary>
        /// Initializes a new instance of the <see cref="TrendLineCalculator"/> class.
        /// </summary>
        public TrendLineCalculator() { }

        /// <summary>
        /// Gets or sets type of fitting curve.
        /// </summary>
        public FitType FitType
        {
            get
            {
                return _fitType;
            }
            set
            {
                // Each setter clears the cached results so the next Calculate recomputes. An
                // unchanged value neither clears the cache nor notifies.
                if (_fitType != value)
                {
                    _fitType = value;
                    ClearCache();
                    OnPropertyChanged("FitType");
                }
            }
        }

        /// <summary>
        /// Order of polynom fit.
        /// </summary>
        public int Order
        {
            get
            {
                return _order;
            }
            set
            {
                if (_order != value)
                {
                    _order = value;
                    ClearCache();
                    OnPropertyChanged("Order");
                }
            }
        }

        /// <summary>
        /// Number of points used to draw curve.
        /// </summary>
        /// <remarks>
        /// Set the <see cref="SampleCount"/> property to specifies the number of points to draw fitting curves.
        /// For example, when the value is 80, 80 points will be calculated along the X axis.
        /// Each point matching the calculated X value is calculated on the curve. These points are connected to draw a fitting curve.
        /// </remarks>
        public int SampleCount
        {
            get
            {
                return _sampleCount;
            }
            set
            {
                if (_sampleCount != value)
                {
                    _sampleCount = value;
                    ClearCache();
                    OnPropertyChanged("SampleCount");
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum value of the flat that passes through the range of the curve.
        /// </summary>
        public double MinX
        {
            get
            {
                return _minx;
            }
            set
            {
                // NaN != NaN is true, so assigning NaN when the value is already NaN still clears
                // the cache and raises PropertyChanged.
                if (_minx != value)
                {
                    _minx = value;
                    ClearCache();
                    OnPropertyChanged("MinX");
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum value of the flat that passes through the range of the curve.
        /// </summary>
        public double MaxX
        {
            get
            {
                return _maxx;
            }
            set
            {
                if (_maxx != value)
                {
                    _maxx = value;
                    ClearCache();
                    OnPropertyChanged("MaxX");
                }
            }
        }

        /// <summary>
        /// Gets the calculated X values of fitting curve.
        /// </summary>
        public double[] XVals
        {
            get
            {
                return _xvals;
            }
        }

        /// <summary>
        /// Gets the calculated Y values of fitting curve.
        /// </summary>
        public double[] YVals
        {
            get
            {
                return _yvals;
            }
        }

        /// <summary>
        /// Gets the calculated coefficients of fitting curve.
        /// </summary>
        public double[] Coeffs
        {
            get
            {
                return _coeffs;
            }
        }

        /// <summary>
        /// Reset the calculated data.
        /// </summary>
        public void ClearCache()
        {
            // Calculate reuses results while these are non-null and never compares its input
            // arrays, so call this whenever the series data changes.
            _xvals = null;
            _yvals = null;
            _coeffs = null;
        }

        /// <summary>
        /// Calculate TrendLine.
        /// </summary>
        /// <param name="xvals">X values in the origin chart series.</param>
        /// <param name="yvals">Y values in the origin chart series.</param>
        public bool Calculate(double[] xvals, double[] yvals)
        {
            if (_xvals != null && _yvals != null)
            {
                return true;
            }

            // Missing x values default to 0, 1, 2, .... If yvals is null, nothing is computed and
            // true is still returned.
            if (xvals == null && yvals != null)
            {
                int cnt = yvals.Length;
                xvals = new double[cnt];
                for (int i = 0; i < cnt; i++)
                {
                    xvals[i] = i;
                }
            }
            if (xvals != null && yvals != null)
            {
                var minx = MinX;
                var maxx = MaxX;
                FitType fit = _fitType;
                if (fit == FitType.AverageX || fit == FitType.AverageY
                    || fit == FitType.MinX || fit == FitType.MinY
                    || fit == FitType.MaxX || fit == FitType.MaxY)
                {
                    // These simple lines ignore Order, SampleCount, MinX and MaxX.
                    return CalculateSimple(xvals, yvals);
                }

                // Values beyond the shorter array are ignored.
                int originalCount = Math.Min(xvals.Length, yvals.Length);

                double[] xt = new double[originalCount];
                double[] yt = new double[originalCount];

                double minValue = Double.MaxValue;
                double maxValue = Double.MinValue;
                for (int i = 0; i < originalCount; i++)
                {
                    xt[i] = xvals[i];
                    if (xt[i] < minValue) { minValue = xt[i]; }
                    if (xt[i] > maxValue) { maxValue = xt[i]; }
                    yt[i] = yvals[i];
                }

                // Uses one more coefficient than the order, capped at the point count because the
                // solver rejects more terms than points. Order 2 with 2 points gives a straight
                // line.
                int ncoeff = Math.Min(_order + 1, originalCount);
                int calcCount = Math.Max(_sampleCount - 1, 1);
                _coeffs = new double[ncoeff];
                try
                {
                    // Fewer than two points makes every curve fit throw. Calculate then returns
                    // false with _xvals still null, so the next call retries; _coeffs keeps
                    // whatever the solver left.
                    LeastSquaresMethod.SolveLeastSquares(originalCount, xt, yt, ncoeff, _coeffs, fit, false);
                }
                catch (Exception) 
                {
                    return false;
                }

                // These change only the sampled range, not the fitted data, so the curve can
                // extend past the data.
                if (!Double.IsNaN(minx))
                {
                    minValue = minx;
                }

                if (!Double.IsNaN(maxx))
                {
                    maxValue = maxx;
                }

                // The samples include both ends. SampleCount 200 gives 199 points, and over the
                // range 0..198 the step is 1.
                double step = (maxValue - minValue) / (calcCount - 1);

                _xvals = new double[calcCount];
                _yvals = new double[calcCount];

                for (int i = 0; i < calcCount; i++)
                {
                    double xvalue = minValue + step * i;
                    double yvalue = LeastSquaresMethod.Aproximate(fit, _coeffs, xvalue);
                    _xvals[i] = xvalue;
                    _yvals[i] = yvalue;
                }
            }
            return true;
        }

        private bool CalculateSimple(double[] xvals, double[] yvals)
        {
            // Always produces a two-point segment. MinX, MaxX and AverageX give a vertical line
            // across the y range; MinY, MaxY and AverageY give a horizontal line across the x
            // range. With no points, the averages are NaN (0/0) and the extremes keep their
            // starting values, but true is still returned.
            int originalCount = Math.Min(xvals.Length, yvals.Length);
            FitType fit = _fitType;

            double minX = Double.MaxValue;
            double maxX = Double.MinValue;
            double minY = Double.MaxValue;
            double maxY = Double.MinValue;
            double avgX = 0;
            double avgY = 0;
            for (int i = 0; i < originalCount; i++)
            {
                double x = xvals[i];
                if (x < minX) { minX = x; }
                if (x > maxX) { maxX = x; }
                avgX += x;
                double y = yvals[i];
                if (y < minY) { minY = y; }
                if (y > maxY) { maxY = y; }
                avgY += y;
            }
            avgX /= originalCount;
            avgY /= originalCount;

            _xvals = new double[2];
            _yvals = new double[2];

            switch (fit)
            {
                case FitType.MinX:
                    _xvals[0] = minX;
                    _xvals[1] = minX;
                    _yvals[0] = minY;
                    _yvals[1] = maxY;
                    break;
                case FitType.MaxX:
                    _xvals[0] = maxX;
                    _xvals[1] = maxX;
                    _yvals[0] = minY;
                    _yvals[1] = maxY;
                    break;
                case FitType.MinY:
                    _xvals[0] = minX;
                    _xvals[1] = maxX;
                    _yvals[0] = minY;
                    _yvals[1] = minY;
                    break;
                case FitType.MaxY:
                    _xvals[0] = minX;
                    _xvals[1] = maxX;
                    _yvals[0] = maxY;
                    _yvals[1] = maxY;
                    break;
                case FitType.AverageX:
                    _xvals[0] = avgX;
                    _xvals[1] = avgX;
                    _yvals[0] = minY;
                    _yvals[1] = maxY;
                    break;
                case FitType.AverageY:
                    _xvals[0] = minX;
                    _xvals[1] = maxX;
                    _yvals[0] = avgY;
                    _yvals[1] = avgY;
                    break;
            }

            return true;
        }

        /// <summary>
        /// Event PropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// OnPropertyChanged.
        /// </summary>
        /// <param name="propertyName">PropertyName.</param>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
