/*
 * Builds, compares and parses WPF CornerRadius values, with corners in the constructor's order:
 * top-left, top-right, bottom-right, bottom-left. TryParse turns text into either one uniform
 * radius or four separate corners. Max and IsGreaterOrEqualTo work corner by corner, and their
 * uniform overloads first expand the single number through Create.
 */
using System;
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

        public static bool IsUniform(this CornerRadius cornerRadius)
        {
            return cornerRadius.TopLeft == cornerRadius.TopRight
                && cornerRadius.TopLeft == cornerRadius.BottomRight
                && cornerRadius.TopLeft == cornerRadius.BottomLeft;
        }

        internal static bool TryParse(string text, out CornerRadius cornerRadius)
        {
            // Splits on commas and spaces and keeps only tokens that parse, so the empty tokens
            // left by ", " are skipped and "4, 4, 0, 0" gives four values. Exactly one or four
            // numbers succeed. Any other count, or null text, returns false with a zero radius.
            var split = text?.Split(new[] { ',', ' ' });
            if (split != null)
            {
                var list = new List<double>();
                foreach (var s in split)
                {
                    double d;
                    // Parses with the invariant culture; a decimal comma is split apart as a
                    // separator before it is parsed.
                    if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    {
                        list.Add(d);
                    }
                }

                if (list.Count == 1)
                {
                    //uniform
                    cornerRadius = Create(list[0]);
                    return true;
                }
                else if (list.Count == 4)
                {
                    cornerRadius = Create(list[0], list[1], list[2], list[3]);
                    return true;
                }
            }

            cornerRadius = Create(0);
            return false;
        }

        public static CornerRadius Max(this CornerRadius cornerRadius1, double uniformRadius)
        {
            return Max(cornerRadius1, Create(uniformRadius));
        }

        /// <summary>
        /// Takes the larger radius at each corner, so (2, 8, 2, 8) against a uniform 4 gives (4, 8,
        /// 4, 8).
        /// </summary>
        public static CornerRadius Max(this CornerRadius cornerRadius1, CornerRadius cornerRadius2)
        {
            return Create(
                Math.Max(cornerRadius1.TopLeft, cornerRadius2.TopLeft),
                Math.Max(cornerRadius1.TopRight, cornerRadius2.TopRight),
                Math.Max(cornerRadius1.BottomRight, cornerRadius2.BottomRight),
                Math.Max(cornerRadius1.BottomLeft, cornerRadius2.BottomLeft));
        }

        public static bool IsGreaterOrEqualTo(this CornerRadius cornerRadius1, double uniformRadius)
        {
            return IsGreaterOrEqualTo(cornerRadius1, Create(uniformRadius));
        }

        /// <summary>
        /// True only when every corner is at least the matching corner of the other radius; one
        /// smaller corner makes it false.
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
