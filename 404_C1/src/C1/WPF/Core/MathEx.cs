using System;
using System.Windows;

namespace C1.WPF.Core
{
    internal static class MathEx
    {
        public static DateTime Min(DateTime date1, DateTime date2)
        {
            // Only ticks are compared, so the result's Kind is always Unspecified whatever the
            // inputs carried.
            return new DateTime(Math.Min(date1.Ticks, date2.Ticks));
        }

        public static DateTime Max(DateTime date1, DateTime date2)
        {
            return new DateTime(Math.Max(date1.Ticks, date2.Ticks));
        }

        /// <summary>
        /// Maps x into 0..m-1 for positive m; C# % keeps the sign of x, e.g. -7 % 3 is -1, plus 3
        /// gives 2. m == 0 throws DivideByZeroException.
        /// </summary>
        public static int AbsMod(int x, int m)
        {
            var remainder = x % m;
            return remainder < 0 ? remainder + m : remainder;
        }

        // returns maximum value in the specified array of doubles
        internal static double Max(params double[] values)
        {
            // An empty array throws; a null array fails on Length before this check.
            if (values.Length < 1)
            {
                 throw new ArgumentException("values should have at least one element");
            }

            // Seeded with the smallest double, so a single element is returned as is; Math.Max
            // propagates NaN, so any NaN element makes the result NaN.
            var result = double.MinValue;
            foreach(var value in values)
            {
                result = Math.Max(result, value);
            }

            return result;
        }


        // returns maximum value in the specified array of ints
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


        // fits the specified value between the lower bound (min) and the uppder bound(max)
        // i.e
        // Between(0, 5, value: 0) = 0
        // Between(0, 5, value: 10) = 5
        // Between(0, 5, value: -10) = 0
        // Between(0, 5, value: 3) = 3

        internal static int Between (int min, int max, int value, bool maxPriority = true)
        {
            // maxPriority only matters when min > max: Between(5, 0, 3) gives 0 when max wins and
            // 5 when min wins.
            return (maxPriority) ? Math.Min(max, Math.Max(min, value)) : Math.Max(min, Math.Min(max, value)); 
        }


        // fits the specified value between the lower bound (min) and the uppder bound(max)
        // i.e
        // Between(0, 5, value: 0) = 0
        // Between(0, 5, value: 10) = 5
        // Between(0, 5, value: -10) = 0
        // Between(0, 5, value: 3) = 3

        internal static double Between(double min, double max, double value, bool maxPriority = true)
        {
            return (maxPriority) ? Math.Min(max, Math.Max(min, value)) : Math.Max(min, Math.Min(max, value));
        }


        // fits the specified value between the lower bound (min) and the uppder bound(max)
        // i.e
        // Between(0, 5, value: 0) = 0
        // Between(0, 5, value: 10) = 5
        // Between(0, 5, value: -10) = 0
        // Between(0, 5, value: 3) = 3

        internal static float Between(float min, float max, float value, bool maxPriority = true)
        {
            return (maxPriority) ? Math.Min(max, Math.Max(min, value)) : Math.Max(min, Math.Min(max, value));
        }



    }
}
