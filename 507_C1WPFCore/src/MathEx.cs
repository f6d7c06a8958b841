/*
 * Numeric helpers: the earlier or later of two dates, a modulo that stays non-negative for a
 * positive divisor, maxima over argument lists, clamping, and rounding wrappers over Math.
 */
using System;

namespace C1.WPF.Core
{
    internal static class MathEx
    {
        public static DateTime Min(DateTime date1, DateTime date2)
        {
            // Compares Ticks only, ignoring Kind; the result is rebuilt from ticks, so its Kind is
            // Unspecified.
            return new DateTime(Math.Min(date1.Ticks, date2.Ticks));
        }

        public static DateTime Max(DateTime date1, DateTime date2)
        {
            return new DateTime(Math.Max(date1.Ticks, date2.Ticks));
        }

        public static int AbsMod(int x, int m)
        {
            // C# % keeps the dividend's sign, so a negative remainder is shifted by m: AbsMod(-7,
            // 3) gives -1 + 3 = 2.
            var r = x % m;
            return (r < 0 ? r + m : r);
        }

        internal static double Max(params double[] values)
        {
            // An empty list throws instead of returning the seed value.
            if (values.Length < 1)
            {
                throw new ArgumentException("values should have at least one element");
            }

            // Seeding with the smallest double means any element replaces it.
            var result = double.MinValue;

            foreach (var value in values)
            {
                result = Math.Max(result, value);
            }

            return result;
        }

        internal static int Max(params int[] values)
        {
            if (values.Length < 1)
            {
                throw new ArgumentException("values should have at least one element");
            }

            var result = int.MinValue;

            foreach (var value in values)
            {
                result = Math.Max(result, value);
            }

            return result;
        }

        /// <summary>
        /// Clamps value to [min, max]; when min &gt; max the flag picks the winner: Between(10, 5,
        /// 7) gives 5 with maxPriority and 10 without.
        /// </summary>
        internal static int Between(int min, int max, int value, bool maxPriority = true)
        {
            if (maxPriority)
            {
                return Math.Min(max, Math.Max(min, value));
            }

            return Math.Max(min, Math.Min(max, value));
        }

        internal static double Between(double min, double max, double value, bool maxPriority = true)
        {
            if (maxPriority)
            {
                return Math.Min(max, Math.Max(min, value));
            }

            return Math.Max(min, Math.Min(max, value));
        }

        internal static float Between(float min, float max, float value, bool maxPriority = true)
        {
            if (maxPriority)
            {
                return Math.Min(max, Math.Max(min, value));
            }

            return Math.Max(min, Math.Min(max, value));
        }

        public static double Ceiling(double value)
        {
            return Math.Ceiling(value);
        }

        public static double Floor(double value)
        {
            return Math.Floor(value);
        }
    }
}
