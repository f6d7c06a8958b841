/*
 * Compares doubles with an absolute tolerance and treats matching NaN or matching infinities as
 * equal.
 */
using System;

namespace C1.WPF.Core
{
	internal static class DoubleEx
	{
		private const double Epsilon = 1e-15;
		public static bool ApproximateEquals(this double src, double dest)
			=> Math.Abs(src - dest) <= Epsilon;

		public static bool EqualsOrBothNanOrInfinity(double x, double y)
		{
			// These checks are needed because NaN - NaN and ∞ - ∞ both give NaN, which fails the
			// tolerance test. By contrast, 1.0 and 1.0 + 1e-16 pass it.
			if (double.IsNaN(x) && double.IsNaN(y))
				return true;

			if (double.IsPositiveInfinity(x) && double.IsPositiveInfinity(y))
				return true;

			if (double.IsNegativeInfinity(x) && double.IsNegativeInfinity(y))
				return true;

			return x.ApproximateEquals(y);
		}

		internal static bool IsFinite(this double value)
		{
			return !double.IsNaN(value) && !double.IsInfinity(value);
		}
	}
}
