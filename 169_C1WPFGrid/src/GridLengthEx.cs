/*
 * Helpers for WPF GridLength values: combining, comparing, and a pixel length of Double.MaxValue
 * used as a not-set marker. Cascade calls each supplier in turn and returns the first length that
 * is not that marker.
 */
using System;
using System.Windows;

namespace C1.WPF.Grid
{
    internal static class GridLengthEx
    {
        /// <summary>
        /// Star wins over Auto, and Auto over pixels; only two pixel lengths are added, e.g. 20 and
        /// 30 give 50.
        /// </summary>
        public static GridLength Sum(GridLength l1, GridLength l2)
        {
            if (l1.IsStar || l2.IsStar)
                return Star;
            if (l1.IsAuto || l2.IsAuto)
                return GridLength.Auto;
            return new GridLength(l1.Value + l2.Value);
        }

        public static bool IsSame(this GridLength length1, GridLength length2)
        {
            return length1.GridUnitType == length2.GridUnitType && length1.Value == length2.Value;
        }

        /// <summary>
        /// Two nulls count as the same; one null alone does not.
        /// </summary>
        public static bool IsSame(this GridLength? length1, GridLength? length2)
        {
            if (length1 == null && length2 == null)
                return true;
            else if (length1 == null || length2 == null)
                return false;
            return IsSame(length1.Value, length2.Value);
        }

        public static GridLength Star
        {
            get
            {
                return new GridLength(1, GridUnitType.Star);
            }
        }

        public static bool IsDefault(this GridLength length)
        {
            return length.GridUnitType == GridUnitType.Pixel && length.Value == Double.MaxValue;
        }

        public static GridLength Default
        {
            get
            {
                return new GridLength(Double.MaxValue);
            }
        }

        /// <summary>
        /// Suppliers after the first non-default result are not called; if every one gives Default,
        /// Default is returned.
        /// </summary>
        internal static GridLength Cascade(params Func<GridLength>[] lenghts)
        {
            foreach (var length in lenghts)
            {
                var l = length();
                if (!l.IsDefault()) return l;
            }
            return GridLengthEx.Default;
        }
    }
}
