/*
 * Builds, compares and parses WPF CornerRadius values corner by corner. The uniform overloads of
 * Create, Max and IsGreaterOrEqualTo expand one radius into four equal corners and then call the
 * four-corner versions, so every comparison is done per corner. TryParse turns a text list of one
 * or four numbers into a radius and falls back to a zero radius when it fails.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace C1.WPF.Core
{
    internal static class CornerRadiusEx
    {
        public static CornerRadius Create(double uniformRadius)
        {
            return Create(uniformRadius, uniformRadius, uniformRadius, uniformRadius);
        }

        public static CornerRadius Create(double topLeft, double topRight, double bottomRight, double bottomLeft)
        {
            return new CornerRadius(topLeft, topRight, bottomRight, bottomLeft);
        }

        /// <summary>
        /// Uses exact == with no tolerance, so corners of 4 and 4.0001 count as different.
        /// </summary>
        public static bool IsUniform(this CornerRadius cornerRadius)
        {
            return cornerRadius.TopLeft == cornerRadius.TopRight &&
                   cornerRadius.TopLeft == cornerRadius.BottomRight &&
                   cornerRadius.TopLeft == cornerRadius.BottomLeft;
        }

        /// <summary>
        /// Null text, or any count of parsed numbers other than one or four, returns false with a
        /// zero radius. Tokens that do not parse are dropped silently, including the empty ones
        /// left by ", " spacing, so "3, 4, 5, 6" gives four values while "1 x 2" gives two and
        /// fails.
        /// </summary>
        internal static bool TryParse(string text, out CornerRadius cornerRadius)
        {
            string[] values = text?.Split(',', ' ');
            if (values != null)
            {
                List<double> sides = new List<double>();
                foreach (string val in values)
                {
                    // Parses with the invariant culture; a decimal comma is split apart as a
                    // separator before it is parsed.
                    if (double.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out double side))
                        sides.Add(side);
                }

                if(sides.Count == 1)
                {
                    cornerRadius = CornerRadiusEx.Create(sides[0]);
                    return true;
                }
                else if(sides.Count == 4)
                {
                    // The order follows the CornerRadius constructor: top-left, top-right,
                    // bottom-right, bottom-left.
                    cornerRadius = CornerRadiusEx.Create(sides[0], sides[1], sides[2], sides[3]);
                    return true;
                }
            }

            cornerRadius = CornerRadiusEx.Create(0);
            return false;
        }

        public static CornerRadius Max(this CornerRadius cornerRadius1, double uniformRadius)
        {
            return Max(cornerRadius1, CornerRadiusEx.Create(uniformRadius));
        }

        /// <summary>
        /// Takes the larger value at each corner on its own; for example, (2,8,0,4) against a
        /// uniform 5 gives (5,8,5,5).
        /// </summary>
        public static CornerRadius Max(this CornerRadius cornerRadius1, CornerRadius cornerRadius2)
        {
            return CornerRadiusEx.Create(
                    System.Math.Max(cornerRadius1.TopLeft, cornerRadius2.TopLeft),
                    System.Math.Max(cornerRadius1.TopRight, cornerRadius2.TopRight),
                    System.Math.Max(cornerRadius1.BottomRight, cornerRadius2.BottomRight),
                    System.Math.Max(cornerRadius1.BottomLeft, cornerRadius2.BottomLeft));
        }

        public static bool IsGreaterOrEqualTo(this CornerRadius cornerRadius1, double uniformRadius)
        {
            return IsGreaterOrEqualTo(cornerRadius1, CornerRadiusEx.Create(uniformRadius));
        }

        /// <summary>
        /// True only when all four corners are at least as large, so (4,8,5,5) against 5 is false;
        /// two radii can each fail against the other.
        /// </summary>
        public static bool IsGreaterOrEqualTo(this CornerRadius cornerRadius1, CornerRadius cornerRadius2)
        {
            return cornerRadius1.TopLeft >= cornerRadius2.TopLeft &&
                   cornerRadius1.TopRight >= cornerRadius2.TopRight &&
                   cornerRadius1.BottomRight >= cornerRadius2.BottomRight &&
                   cornerRadius1.BottomLeft >= cornerRadius2.BottomLeft;
        }
    }
}
