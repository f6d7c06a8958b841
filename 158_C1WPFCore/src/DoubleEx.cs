/*
 * Floating-point helpers for tolerance equality, special-value equality, finiteness and degree
 * conversion.
 */
using System;

namespace C1.WPF.Core
{
    internal static class DoubleEx
    {
        /// <summary>
        /// The tolerance is absolute, not relative: 1.0 and 1.0009 are equal, but 1.0 and 1.002 are
        /// not.
        /// </summary>
        public const double Epsilon = 0.001;
        private const double DegreesToRadians = Math.PI / 180.0;

        public static bool ApproximateEquals(this double src, double dest)
        {
            return Math.Abs(src - dest) <= Epsilon;
        }

        /// <summary>
        /// Special values need their own checks because infinity minus infinity is NaN and every
        /// comparison with NaN is false, so ApproximateEquals alone would reject equal infinities
        /// and NaNs.
        /// </summary>
        public static bool EqualsOrBothNanOrInfinity(double x, double y)
        {
            if (Double.IsNaN(x) && Double.IsNaN(y))
            {
                return true;
            }
            else if (Double.IsPositiveInfinity(x) && Double.IsPositiveInfinity(y))
            {
                return true;
            }
            else if (Double.IsNegativeInfinity(x) && Double.IsNegativeInfinity(y))
            {
                return true;
            }

            return x.ApproximateEquals(y);
        }

        internal static bool IsFinite(this double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value);
        }

        public static double ConvertDegreesToRadians(this double degrees)
        {
            return DegreesToRadians * degrees;
        }
    }
}
