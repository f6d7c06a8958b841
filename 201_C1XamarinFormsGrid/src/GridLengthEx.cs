/*
 * Helpers for Xamarin.Forms GridLength cover summing with Star over Auto over absolute, and
 * equality by unit and value. An absolute double.MaxValue sentinel stands for an unset length, and
 * Cascade skips it.
 */
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    internal static class GridLengthEx
    {
        /// <summary>
        /// For example, 10 plus Auto gives Auto, Star plus Auto gives Star, and 10 plus 20 gives
        /// absolute 30.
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
        /// Two nulls count as the same; exactly one null does not.
        /// </summary>
        public static bool IsSame(this GridLength? length1, GridLength? length2)
        {
            if (!length1.HasValue && !length2.HasValue)
                return true;
            if (!length1.HasValue || !length2.HasValue)
                return false;
            return IsSame(length1.Value, length2.Value);
        }
        public static GridLength Star
        {
            get
            {
                return GridLength.Star;
            }
        }
        public static bool IsDefault(this GridLength length)
        {
            return length.GridUnitType == GridUnitType.Absolute && length.Value == double.MaxValue;
        }
        public static GridLength Default
        {
            get
            {
                return new GridLength(double.MaxValue);
            }
        }

        /// <summary>
        /// Delegates run in order, and evaluation stops at the first non-sentinel result, so later
        /// delegates are never called. With no delegates, or only sentinels, Default is returned.
        /// </summary>
        internal static GridLength Cascade(params System.Func<GridLength>[] lenghts)
        {
            foreach (var l in lenghts)
            {
                var res = l();
                if (!res.IsDefault())
                    return res;
            }
            return Default;
        }
    }
}
