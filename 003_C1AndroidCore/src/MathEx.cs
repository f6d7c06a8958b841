using System;

namespace C1.Android.Core
{
    /// <summary>
    /// Defines the extension methods for <see cref="Math"/>.
    /// </summary>
    static partial class MathEx
    {
        /// <summary>
        /// Returns smallest <see cref="DateTime"/> between <paramref name="date1"/> and <paramref name="date2"/>
        /// </summary>
        /// <param name="date1">The first date.</param>
        /// <param name="date2">The second date.</param>
        public static DateTime Min(DateTime date1, DateTime date2)
        {
            // Only ticks are compared. The result's Kind is always Unspecified, whatever the
            // inputs were.
            return new DateTime(Math.Min(date1.Ticks, date2.Ticks));
        }

        /// <summary>
        /// Returns largest <see cref="DateTime"/> between <paramref name="date1"/> and <paramref name="date2"/>
        /// </summary>
        /// <param name="date1">The first date.</param>
        /// <param name="date2">The second date.</param>
        public static DateTime Max(DateTime date1, DateTime date2)
        {
            return new DateTime(Math.Max(date1.Ticks, date2.Ticks));
        }

        /// <summary>
        /// Compute Mod in the sense of x mod m = 0, 1, 2, ... m-1 (not like -2 mod 10 = -2, but = 8)
        /// </summary>
        /// <param name="x">The x parameter for x mod m.</param>
        /// <param name="m">The m parameter for x mod m.</param>
        /// <returns>The non-negative remainder.</returns>
        public static int AbsMod(int x, int m)
        {
            // e.g. AbsMod(-2, 10): -2 % 10 is -2, plus 10 gives 8. A zero m throws
            // DivideByZeroException.
            int r = x % m;
            return r < 0 ? r + m : r;
        }

        internal static double Max(params double[] values)
        {
            if(values.Length < 1)
            {
                throw new ArgumentException("values should have at least one element");
            }
            // Starting from MinValue means any element replaces the seed. Math.Max returns NaN
            // when either argument is NaN, so a single NaN element makes the result NaN.
            var max = double.MinValue;
            foreach (var v in values)
            {
                max = Math.Max(max, v);
            }
            return max;
        }

        internal static int Max(params int[] values)
        {
            if (values.Length < 1)
            {
                throw new ArgumentException("values should have at least one element");
            }
            var max = int.MinValue;
            foreach (var v in values)
            {
                max = Math.Max(max, v);
            }
            return max;
        }

        /// <summary>
        /// When min &lt;= max both branches clamp the same way. When min &gt; max, maxPriority
        /// decides which bound wins: Between(10, 5, 7) gives 5 when true and 10 when false.
        /// </summary>
        internal static int Between(int min, int max, int value, bool maxPriority = true)
        {
            if (maxPriority)
            {
                return Math.Min(max, Math.Max(min, value));
            }
            else
            {
                return Math.Max(min, Math.Min(max, value));
            }
        }

        /// <summary>
        /// Same bound-priority rule as the int overload.
        /// </summary>
        internal static double Between(double min, double max, double value, bool maxPriority = true)
        {
            if (maxPriority)
            {
                return Math.Min(max, Math.Max(min, value));
            }
            else
            {
                return Math.Max(min, Math.Min(max, value));
            }
        }

        /// <summary>
        /// Same bound-priority rule as the int overload.
        /// </summary>
        internal static float Between(float min, float max, float value, bool maxPriority = true)
        {
            if (maxPriority)
            {
                return Math.Min(max, Math.Max(min, value));
            }
            else
            {
                return Math.Max(min, Math.Min(max, value));
            }
        }
    }
}
