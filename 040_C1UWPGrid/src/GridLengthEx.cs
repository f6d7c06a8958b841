/*
 * Helpers for GridLength: adding two lengths, a one-star length, and comparing by unit and value,
 * including for nullable lengths.
 */
using Windows.UI.Xaml;

namespace C1.UWP.Grid
{
    internal static class GridLengthEx
    {
        public static GridLength Sum(GridLength l1, GridLength l2)
        {
            // Star outranks Auto, which outranks pixels: Star plus Auto gives 1*, Auto plus 20
            // gives Auto, and 10 plus 20 gives 30 pixels.
            if (l1.IsStar || l2.IsStar) return Star;
            if (l1.IsAuto || l2.IsAuto) return GridLength.Auto;
            return new GridLength(l1.Value + l2.Value);
        }

        /// <summary>
        /// Gets GridLength with star units and value equal to 1.
        /// </summary>
        public static GridLength Star { get { return new GridLength(1, GridUnitType.Star); } }

        public static bool IsSame(this GridLength length1, GridLength length2)
        {
            return length1.GridUnitType == length2.GridUnitType && length1.Value == length2.Value;
        }

        public static bool IsSame(this GridLength? length1, GridLength? length2)
        {
            // Two missing values count as the same; one missing value never matches.
            if (!length1.HasValue && !length2.HasValue) return true;
            if (!length1.HasValue || !length2.HasValue) return false;
            return IsSame(length1.Value, length2.Value);
        }
    }
}
