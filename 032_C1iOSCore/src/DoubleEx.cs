/*
 * Double and nfloat helpers for tolerance-based equality, finiteness tests and equality that also
 * matches NaN or same-signed infinities.
 */
using System;

namespace C1.iOS.Core
{
    internal static class DoubleEx
    {
        /// <summary>
        /// An absolute tolerance, not a relative one: for values near 1e6 the gap between adjacent
        /// doubles exceeds it, so only exact matches count as equal.
        /// </summary>
        const double Epsilon = 1e-15;
        public static bool ApproximateEquals(this double src, double dest)
        {
            return Math.Abs(src - dest) <= Epsilon;
        }

        /// <summary>
        /// Unlike ==, treats two NaNs as equal, so unchanged NaN values compare as unchanged.
        /// </summary>
        public static bool EqualsOrBothNanOrInfinity(double x, double y)
        {
            if (double.IsNaN(x) && double.IsNaN(y))
            {
                return true;
            }

            if (double.IsPositiveInfinity(x) && double.IsPositiveInfinity(y))
            {
                return true;
            }

            if (double.IsNegativeInfinity(x) && double.IsNegativeInfinity(y))
            {
                return true;
            }

            // Mixed cases, such as NaN against a number, reach here and compare false.
            return x == y;
        }

        internal static bool IsFinite(this double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value);
        }

        internal static bool IsFinite(this nfloat value)
        {
            return !nfloat.IsNaN(value) && !nfloat.IsInfinity(value);
        }

        /// <summary>
        /// The difference is widened to double before comparing with the same absolute tolerance.
        /// </summary>
        public static bool ApproximateEquals(this nfloat src, nfloat dest)
        {
            return Math.Abs((double)(src - dest)) <= Epsilon;
        }
    }
}
