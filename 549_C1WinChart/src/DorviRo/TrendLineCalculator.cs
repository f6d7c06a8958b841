using System;
using System.ComponentModel;
using System.Linq;

namespace DorviRo
{
    /// <summary>
    /// The curve a trend line fits to a series' points: least squares for a line, a polynomial of the given order,
    /// an exponential (y = a·e^(b·x)), logarithmic (y = a + b·ln x) or power (y = a·x^b) curve, a Fourier series
    /// of the given order, or the straight line at the points' minimum, maximum or average X or Y. The curve is
    /// sampled at SampleCount points from MinX to MaxX (the data's X range when not set). Written from its caller
    /// (TrendLine).
    /// </summary>
    internal class TrendLineCalculator : INotifyPropertyChanged
    {
        private FitType _fitType = FitType.Linear;
        private int _order = 2;
        private int _sampleCount = 100;
        private double _minX = double.NaN, _maxX = double.NaN;
        private double[] _srcX, _srcY;

        public event PropertyChangedEventHandler PropertyChanged;

        public FitType FitType
        {
            get { return _fitType; }
            set { Set(ref _fitType, value, "FitType"); }
        }

        public int Order
        {
            get { return _order; }
            set { Set(ref _order, value, "Order"); }
        }

        public int SampleCount
        {
            get { return _sampleCount; }
            set { Set(ref _sampleCount, value, "SampleCount"); }
        }

        public double MinX
        {
            get { return _minX; }
            set { Set(ref _minX, value, "MinX"); }
        }

        public double MaxX
        {
            get { return _maxX; }
            set { Set(ref _maxX, value, "MaxX"); }
        }

        /// <summary>The coefficients of the last fit (for a polynomial, from the constant term up).</summary>
        public double[] Coeffs { get; private set; }

        public double[] XVals { get; private set; }

        public double[] YVals { get; private set; }

        public void ClearCache()
        {
            _srcX = _srcY = null;
            Coeffs = XVals = YVals = null;
        }

        /// <summary>
        /// Fits the points (X null: the point indexes) and samples the curve.
        /// </summary>
        public void Calculate(double[] xs, double[] ys)
        {
            if (ys == null)
            {
                ClearCache();
                return;
            }
            if (xs == null)
                xs = Enumerable.Range(0, ys.Length).Select(i => (double)i).ToArray();
            if (ReferenceEquals(xs, _srcX) && ReferenceEquals(ys, _srcY) && XVals != null)
                return;
            _srcX = xs;
            _srcY = ys;
            var pts = Enumerable.Range(0, Math.Min(xs.Length, ys.Length))
                .Where(i => DataUtils.IsValid(xs[i], ys[i])).Select(i => new { X = xs[i], Y = ys[i] }).ToArray();
            if (pts.Length == 0)
            {
                Coeffs = XVals = YVals = null;
                return;
            }
            double[] x = pts.Select(p => p.X).ToArray(), y = pts.Select(p => p.Y).ToArray();
            double min = double.IsNaN(_minX) ? x.Min() : _minX, max = double.IsNaN(_maxX) ? x.Max() : _maxX;
            Func<double, double> f;
            switch (_fitType)
            {
                case FitType.Polynom:
                    Coeffs = Polyfit(x, y, Math.Max(1, _order));
                    f = v => Horner(Coeffs, v);
                    break;
                case FitType.Exponent:
                    {
                        // ln y = ln a + b x
                        var idx = Enumerable.Range(0, x.Length).Where(i => y[i] > 0).ToArray();
                        var c = Polyfit(idx.Select(i => x[i]).ToArray(), idx.Select(i => Math.Log(y[i])).ToArray(), 1);
                        Coeffs = new[] { Math.Exp(c[0]), c[1] };
                        f = v => Coeffs[0] * Math.Exp(Coeffs[1] * v);
                        break;
                    }
                case FitType.Logarithmic:
                    {
                        var idx = Enumerable.Range(0, x.Length).Where(i => x[i] > 0).ToArray();
                        Coeffs = Polyfit(idx.Select(i => Math.Log(x[i])).ToArray(), idx.Select(i => y[i]).ToArray(), 1);
                        f = v => v > 0 ? Coeffs[0] + Coeffs[1] * Math.Log(v) : double.NaN;
                        break;
                    }
                case FitType.Power:
                    {
                        // ln y = ln a + b ln x
                        var idx = Enumerable.Range(0, x.Length).Where(i => x[i] > 0 && y[i] > 0).ToArray();
                        var c = Polyfit(idx.Select(i => Math.Log(x[i])).ToArray(), idx.Select(i => Math.Log(y[i])).ToArray(), 1);
                        Coeffs = new[] { Math.Exp(c[0]), c[1] };
                        f = v => v > 0 ? Coeffs[0] * Math.Pow(v, Coeffs[1]) : double.NaN;
                        break;
                    }
                case FitType.Fourier:
                    {
                        // y = a0 + sum(a_k cos kx + b_k sin kx), by least squares over those terms
                        int n = Math.Max(1, _order);
                        Func<double, double[]> terms = v =>
                        {
                            var t = new double[2 * n + 1];
                            t[0] = 1;
                            for (int k = 1; k <= n; k++)
                            {
                                t[2 * k - 1] = Math.Cos(k * v);
                                t[2 * k] = Math.Sin(k * v);
                            }
                            return t;
                        };
                        Coeffs = LeastSquares(x.Select(terms).ToArray(), y);
                        f = v => terms(v).Select((t, i) => t * Coeffs[i]).Sum();
                        break;
                    }
                case FitType.MinX:
                case FitType.MaxX:
                case FitType.AverageX:
                    {
                        // a vertical line at the X statistic, over the Y range
                        double v = _fitType == FitType.MinX ? x.Min() : _fitType == FitType.MaxX ? x.Max() : x.Average();
                        Coeffs = new[] { v };
                        XVals = new[] { v, v };
                        YVals = new[] { y.Min(), y.Max() };
                        return;
                    }
                case FitType.MinY:
                case FitType.MaxY:
                case FitType.AverageY:
                    {
                        double v = _fitType == FitType.MinY ? y.Min() : _fitType == FitType.MaxY ? y.Max() : y.Average();
                        Coeffs = new[] { v };
                        f = u => v;
                        break;
                    }
                default:
                    Coeffs = Polyfit(x, y, 1);
                    f = v => Horner(Coeffs, v);
                    break;
            }
            int count = Math.Max(2, _sampleCount);
            XVals = new double[count];
            YVals = new double[count];
            for (int i = 0; i < count; i++)
            {
                double v = min + (max - min) * i / (count - 1);
                XVals[i] = Math.Round(v, 6);
                YVals[i] = f(v);
            }
        }

        private static double Horner(double[] c, double x)
        {
            double r = 0;
            for (int i = c.Length - 1; i >= 0; i--)
                r = r * x + c[i];
            return r;
        }

        // the least squares polynomial of the given degree, coefficients from the constant term up
        private static double[] Polyfit(double[] x, double[] y, int degree)
        {
            return LeastSquares(x.Select(v => Enumerable.Range(0, degree + 1).Select(k => Math.Pow(v, k)).ToArray()).ToArray(), y);
        }

        // solves the normal equations (AᵀA) c = Aᵀy by Gaussian elimination with partial pivoting
        private static double[] LeastSquares(double[][] rows, double[] y)
        {
            int m = rows.Length == 0 ? 1 : rows[0].Length;
            var a = new double[m, m + 1];
            for (int r = 0; r < rows.Length; r++)
                for (int i = 0; i < m; i++)
                {
                    for (int j = 0; j < m; j++)
                        a[i, j] += rows[r][i] * rows[r][j];
                    a[i, m] += rows[r][i] * y[r];
                }
            for (int col = 0; col < m; col++)
            {
                int piv = col;
                for (int r = col + 1; r < m; r++)
                    if (Math.Abs(a[r, col]) > Math.Abs(a[piv, col]))
                        piv = r;
                for (int j = 0; j <= m; j++)
                {
                    double t = a[col, j];
                    a[col, j] = a[piv, j];
                    a[piv, j] = t;
                }
                if (a[col, col] == 0)
                    continue;
                for (int r = 0; r < m; r++)
                {
                    if (r == col)
                        continue;
                    double k = a[r, col] / a[col, col];
                    for (int j = col; j <= m; j++)
                        a[r, j] -= k * a[col, j];
                }
            }
            var c = new double[m];
            for (int i = 0; i < m; i++)
                c[i] = a[i, i] == 0 ? 0 : a[i, m] / a[i, i];
            return c;
        }

        private void Set<T>(ref T field, T value, string name)
        {
            if (!Equals(field, value))
            {
                field = value;
                ClearCache();
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
