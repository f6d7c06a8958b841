/*
 * Compares doubles with a fixed absolute tolerance, and treats two NaNs, or two infinities of the
 * same sign, as equal.
 */
using System;

namespace C1.WPF.Core
{
    internal static class DoubleEx
    {
        /// <summary>
        /// The tolerance is absolute, not relative: 1.0 and 1.0009 count as equal, but 1.0 and
        /// 1.002 do not, at any magnitude.
        /// </summary>
        public const double Epsilon = 0.001;

        public static bool ApproximateEquals(this double src, double dest)
        {
            return Math.Abs(src - dest) <= Epsilon;
        }

        public static bool EqualsOrBothNanOrInfinity(double x, double y)
        {
            if (Double.IsNaN(x) && Double.IsNaN(y))
            {
                return true;
            }

            if (Double.IsPositiveInfinity(x) && Double.IsPositiveInfinity(y))
            {
                return true;
            }

            if (Double.IsNegativeInfinity(x) && Double.IsNegativeInfinity(y))
            {
                return true;
            }

            // Any remaining NaN or infinity gives a NaN or infinite difference, which fails the <=
            // test.
            return ApproximateEquals(x, y);
        }

        internal static bool IsFinite(this double value)
        {
            return !Double.IsNaN(value) && !Double.IsInfinity(value);
        }

    }
}
