// Written from its caller (TrendLine), in no part: the least-squares fit behind the chart's trend lines. It fits
// a polynomial of NumTerms coefficients (optionally through a fixed y intercept), an exponential y = a*e^(b*x), a
// logarithmic y = a + b*ln(x), a power y = a*x^b or a Fourier series a0 + a1*cos(x) + b1*sin(x) + ..., solving
// the normal equations with LinearSolver, and fills the trend line's RegressionStatistics.
using System;

namespace C1.Win.DorviRo
{
	internal class Regressor
	{
		/// <summary>The fitted curves, in the order of TrendLineTypeEnum.</summary>
		internal enum RegressionKind
		{
			Polynom = 0,
			Exponent = 1,
			Logarithmic = 2,
			Power = 3,
			Fourier = 4
		}

		private RegressionKind kind = RegressionKind.Polynom;
		private int numTerms = 2;
		private bool useIntercept = false;
		private double intercept = 0;
		private double[] coeffs;
		private bool read = false;

		/// <summary>Whether the curve has been fitted to the current data and settings.</summary>
		internal bool IsAlgRead()
		{
			return read;
		}

		internal void Reset()
		{
			read = false;
		}

		internal void SetTrendType(RegressionKind value)
		{
			if (value != kind)
			{
				kind = value;
				read = false;
			}
		}

		internal void SetNumTerms(int value)
		{
			if (value < 1)
				value = 1;
			if (value != numTerms)
			{
				numTerms = value;
				read = false;
			}
		}

		/// <summary>Whether a polynomial passes through the fixed y intercept.</summary>
		internal bool UseInverse()
		{
			return useIntercept;
		}

		internal void UseInverse(bool value)
		{
			if (value != useIntercept)
			{
				useIntercept = value;
				read = false;
			}
		}

		internal double YIntercept()
		{
			return intercept;
		}

		internal void YIntercept(double value)
		{
			if (value != intercept)
			{
				intercept = value;
				if (useIntercept)
					read = false;
			}
		}

		/// <summary>The fitted coefficients.</summary>
		internal double[] CurveArray()
		{
			return coeffs;
		}

		/// <summary>The fitted curve's value at x (NaN before a fit).</summary>
		internal double FuncValue(double x)
		{
			if (coeffs == null)
				return double.NaN;
			switch (kind)
			{
				case RegressionKind.Exponent:
					return coeffs[0] * Math.Exp(coeffs[1] * x);
				case RegressionKind.Logarithmic:
					return coeffs[0] + coeffs[1] * Math.Log(x);
				case RegressionKind.Power:
					return coeffs[0] * Math.Pow(x, coeffs[1]);
				default:
					double y = 0;
					for (int i = 0; i < coeffs.Length; i++)
						y += coeffs[i] * Basis(i, x);
					return y;
			}
		}

		// the i-th basis function of the polynomial and Fourier fits
		private double Basis(int i, double x)
		{
			if (kind == RegressionKind.Fourier)
			{
				if (i == 0)
					return 1;
				int k = (i + 1) / 2;
				return (i % 2 == 1) ? Math.Cos(k * x) : Math.Sin(k * x);
			}
			return Math.Pow(x, i);
		}

		/// <summary>
		/// Fits the curve to the points; false when there are too few usable points or the equations are singular.
		/// Fills stats when given.
		/// </summary>
		internal bool Read(double[] xs, double[] ys, RegressionStatistics stats)
		{
			read = false;
			coeffs = null;
			int n = Math.Min(xs.Length, ys.Length);
			// the exponential, logarithmic and power fits are linear fits of transformed values
			double[] tx = new double[n], ty = new double[n];
			int m = 0;
			for (int i = 0; i < n; i++)
			{
				double x = xs[i], y = ys[i];
				if (double.IsNaN(x) || double.IsNaN(y))
					continue;
				if ((kind == RegressionKind.Logarithmic || kind == RegressionKind.Power) && x <= 0)
					continue;
				if ((kind == RegressionKind.Exponent || kind == RegressionKind.Power) && y <= 0)
					continue;
				tx[m] = (kind == RegressionKind.Logarithmic || kind == RegressionKind.Power) ? Math.Log(x) : x;
				ty[m] = (kind == RegressionKind.Exponent || kind == RegressionKind.Power) ? Math.Log(y) : y;
				m++;
			}
			bool linearized = kind == RegressionKind.Exponent || kind == RegressionKind.Logarithmic
				|| kind == RegressionKind.Power;
			int terms = linearized ? 2 : numTerms;
			bool fixedIntercept = kind == RegressionKind.Polynom && useIntercept;
			int first = fixedIntercept ? 1 : 0;
			int unknowns = terms - first;
			if (unknowns < 1 || m < unknowns)
				return false;

			// normal equations of the basis functions first..terms-1
			double[,] a = new double[unknowns, unknowns + 1];
			for (int p = 0; p < m; p++)
			{
				double target = ty[p] - (fixedIntercept ? intercept : 0);
				for (int r = 0; r < unknowns; r++)
				{
					double br = LinearBasis(r + first, tx[p]);
					for (int c = 0; c < unknowns; c++)
						a[r, c] += br * LinearBasis(c + first, tx[p]);
					a[r, unknowns] += br * target;
				}
			}
			double[] solution = new double[unknowns];
			if (!LinearSolver.Solve(a, solution, 1e-12))
				return false;

			double[] c2 = new double[terms];
			if (fixedIntercept)
				c2[0] = intercept;
			for (int i = 0; i < unknowns; i++)
				c2[i + first] = solution[i];
			if (kind == RegressionKind.Exponent || kind == RegressionKind.Power)
				c2[0] = Math.Exp(c2[0]);
			coeffs = c2;
			read = true;

			if (stats != null)
				FillStatistics(xs, ys, n, stats);
			return true;
		}

		// the basis of the fit in transformed values: polynomial and linearized fits use powers, Fourier its terms
		private double LinearBasis(int i, double x)
		{
			if (kind == RegressionKind.Fourier)
				return Basis(i, x);
			return Math.Pow(x, i);
		}

		private void FillStatistics(double[] xs, double[] ys, int n, RegressionStatistics stats)
		{
			double mean = 0;
			int count = 0;
			for (int i = 0; i < n; i++)
			{
				if (double.IsNaN(xs[i]) || double.IsNaN(ys[i]))
					continue;
				mean += ys[i];
				count++;
			}
			if (count == 0)
				return;
			mean /= count;
			double sse = 0, ssr = 0;
			for (int i = 0; i < n; i++)
			{
				if (double.IsNaN(xs[i]) || double.IsNaN(ys[i]))
					continue;
				double f = FuncValue(xs[i]);
				if (double.IsNaN(f) || double.IsInfinity(f))
					continue;
				sse += (ys[i] - f) * (ys[i] - f);
				ssr += (f - mean) * (f - mean);
			}
			int df = count - coeffs.Length;
			stats.coeffs = (double[])coeffs.Clone();
			stats.sse = sse;
			stats.ssr = ssr;
			stats.df = df;
			stats.sey = df > 0 ? Math.Sqrt(sse / df) : 0;
			stats.rsq = (ssr + sse) > 0 ? ssr / (ssr + sse) : 1;
			int regressors = coeffs.Length - 1;
			stats.fStatistic = (regressors > 0 && df > 0 && sse > 0) ? (ssr / regressors) / (sse / df) : 0;
		}
	}
}
