/*
 * Builds and combines WPF Thickness values. The Create overloads fill all four sides from one, two
 * or four numbers. The extension methods negate, add or multiply side by side and test for zero or
 * uniform sides. TryParse turns a comma- or space-separated string into a Thickness.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace C1.WPF.Core
{
    internal static class ThicknessEx
    {
        public static Thickness Create(double uniformLength)
        {
            return Create(uniformLength, uniformLength, uniformLength, uniformLength);
        }

        /// <summary>
        /// Horizontal goes to Left and Right, vertical to Top and Bottom, so Create(4, 8) gives
        /// 4,8,4,8.
        /// </summary>
        public static Thickness Create(double horizontal, double vertical)
        {
            return Create(horizontal, vertical, horizontal, vertical);
        }

        public static Thickness Create(double left, double top, double right, double bottom)
        {
            return new Thickness(left, top, right, bottom);
        }

        public static Thickness Opposite(this Thickness thickness)
        {
            return Create(
                -thickness.Left,
                -thickness.Top,
                -thickness.Right,
                -thickness.Bottom);
        }

        /// <summary>
        /// Multiplies side by side, not as a scale factor: (2,2,2,2) times (1,0,3,1) gives
        /// (2,0,6,2).
        /// </summary>
        public static Thickness Multiply(this Thickness thickness1, Thickness thickness2)
        {
            return Create(
                thickness1.Left * thickness2.Left,
                thickness1.Top * thickness2.Top,
                thickness1.Right * thickness2.Right,
                thickness1.Bottom * thickness2.Bottom);
        }

        public static Thickness Sum(this Thickness thickness1, Thickness thickness2)
        {
            return Create(
                thickness1.Left + thickness2.Left,
                thickness1.Top + thickness2.Top,
                thickness1.Right + thickness2.Right,
                thickness1.Bottom + thickness2.Bottom);
        }

        public static bool Equals(Thickness thickness1, Thickness thickness2)
        {
            return thickness1 == thickness2;
        }

        internal static bool TryParse(string text, out Thickness thickness)
        {
            // A null text skips to the failure path; splitting on both separators makes "1, 2"
            // yield "1", "" and "2".
            var strings = text?.Split(',', ' ');
            if (strings != null)
            {
                var values = new List<double>();
                foreach (var s in strings)
                {
                    double value;
                    // Tokens that do not parse, such as the empty one above, are dropped silently,
                    // so the count below holds only the numbers found; parsing follows the current
                    // culture.
                    if (double.TryParse(s, out value))
                    {
                        values.Add(value);
                    }
                }

                // Only one, two or four numbers are accepted, matching the Create overloads; zero,
                // three or more than four numbers fall through.
                if (values.Count == 1)
                {
                    thickness = Create(values[0]);
                    return true;
                }

                if (values.Count == 2)
                {
                    thickness = Create(values[0], values[1]);
                    return true;
                }

                if (values.Count == 4)
                {
                    thickness = Create(values[0], values[1], values[2], values[3]);
                    return true;
                }
            }

            // On failure the out value is a zero Thickness and the result is false.
            thickness = Create(0);
            return false;
        }

        public static bool IsUniform(this Thickness thickness)
        {
            // Compares Top with each other side, so all four must be equal.
            return
                thickness.Top == thickness.Right &&
                thickness.Top == thickness.Bottom &&
                thickness.Top == thickness.Left;
        }

        public static bool IsZero(this Thickness thickness)
        {
            return
                thickness.Left == 0 &&
                thickness.Top == 0 &&
                thickness.Right == 0 &&
                thickness.Bottom == 0;
        }
    }
}
