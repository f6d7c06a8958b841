using System;
using System.Windows;
using C1.WPF.Core;

namespace C1.WPF.Grid
{
    internal static class GridLengthEx
    {
        /// <summary>
        /// Sums GridLength objects.
        /// </summary>
        /// <param name="l1">The first length.</param>
        /// <param name="l2">The second length</param>
        /// <returns>The sum length.</returns>
        public static GridLength Sum(GridLength l1, GridLength l2)
        {
            // Star wins over Auto, and Auto over pixels, so any star part makes the sum a single
            // star.
            if (l1.IsStar || l2.IsStar)
                return GridLengthEx.Star;
            if (l1.IsAuto || l2.IsAuto)
                return GridLength.Auto;
            return new GridLength(l1.Value + l2.Value);
        }

        /// <summary>
        /// Checks whether the length is the same. This is different from the automatic == operator which compares values rather than units.
        /// </summary>
        /// <param name="length1">First length.</param>
        /// <param name="length2">Second length.</param>
        /// <returns>True if the lengths are the same.</returns>
        public static bool IsSame(this GridLength length1, GridLength length2)
        {
            return length1.GridUnitType == length2.GridUnitType && length1.Value == length2.Value;
        }

        /// <summary>
        /// Checks whether the length is the same. This is different from the automatic == operator which compares values rather than units.
        /// </summary>
        /// <param name="length1">First length.</param>
        /// <param name="length2">Second length.</param>
        /// <returns>True if the lengths are the same.</returns>
        public static bool IsSame(this GridLength? length1, GridLength? length2)
        {
            if (!length1.HasValue && !length2.HasValue)
            {
                return true;
            }

            if (!length1.HasValue || !length2.HasValue)
            {
                return false;
            }

            return IsSame(length1.Value, length2.Value);
        }

        /// <summary>
        /// Gets star.
        /// </summary>
        public static GridLength Star
        {
            get { return new GridLength(1, GridUnitType.Star); }
        }

        /// <summary>
        /// Returns whether the length is a default length.
        /// </summary>
        /// <param name="length">The length to check.</param>
        /// <returns>True if the length is a default length.</returns>
        public static bool IsDefault(this GridLength length)
        {
            // double.MaxValue pixels marks an unset length.
            return length.GridUnitType == GridUnitType.Pixel && length.Value == double.MaxValue;
        }

        /// <summary>
        /// Gets the default length.
        /// </summary>
        public static GridLength Default
        {
            get { return new GridLength(double.MaxValue); }
        }

        /// <summary>
        /// Gets the first length that is not a default value. As a last resort returns the default value.
        /// </summary>
        /// <param name="lenghts">The lengths.</param>
        /// <returns>The first length that is not a default value.</returns>
        internal static GridLength Cascade(params Func<GridLength>[] lenghts)
        {
            // Callbacks run in order and stop at the first set length, so later ones are never
            // evaluated.
            foreach (Func<GridLength> cb in lenghts)
            {
                GridLength retValue = cb();
                if (!GridLengthEx.IsDefault(retValue))
                    return retValue;
            }
            return GridLengthEx.Default;
        }
    }
}
