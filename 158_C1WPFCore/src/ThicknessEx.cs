/*
 * Helpers that build, combine, compare and parse WPF Thickness values. Every factory and
 * arithmetic helper funnels into the four-value Create. TryParse maps one, two or four parsed
 * numbers onto those same overloads, and the remaining checks inspect the four sides directly.
 */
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
        /// Horizontal fills left and right, and vertical fills top and bottom, so Create(4, 2)
        /// gives left 4, top 2, right 4, bottom 2.
        /// </summary>
        public static Thickness Create(double horizontal, double vertical)
        {
            return Create(horizontal, vertical, horizontal, vertical);
        }

        public static Thickness Create(double left, double top, double right, double bottom)
        {
            return new Thickness(left, top, right, bottom);
        }

        /// <summary>
        /// Negates every side, so adding the result with Sum to the original gives a zero
        /// thickness.
        /// </summary>
        public static Thickness Opposite(this Thickness thickness)
        {
            return Create(-thickness.Left, -thickness.Top, -thickness.Right, -thickness.Bottom);
        }

        /// <summary>
        /// Component-wise product rather than a scalar scale: (1,2,3,4) times (2,2,2,2) gives
        /// (2,4,6,8).
        /// </summary>
        public static Thickness Multiply(this Thickness thickness1, Thickness thickness2)
        {
            return Create(thickness1.Left * thickness2.Left, thickness1.Top * thickness2.Top, thickness1.Right * thickness2.Right, thickness1.Bottom * thickness2.Bottom);
        }

        public static Thickness Sum(this Thickness thickness1, Thickness thickness2)
        {
            return Create(thickness1.Left + thickness2.Left, thickness1.Top + thickness2.Top, thickness1.Right + thickness2.Right, thickness1.Bottom + thickness2.Bottom);
        }

        public static bool Equals(Thickness thickness1, Thickness thickness2)
        {
            return thickness1 == thickness2;
        }

        /// <summary>
        /// Splits on commas and spaces and silently drops tokens that double.TryParse rejects,
        /// including the empty ones left by ", ". So "1, 2" yields [1, 2] and then Create(1, 2).
        /// Null text, or zero, three or more than four numbers, return false with a zero thickness.
        /// Numbers parse with the current culture.
        /// </summary>
        internal static bool TryParse(string text, out Thickness thickness)
        {
            var arr = text?.Split(new char[] { ',', ' ' });
            if (arr != null)
            {
                var list = new List<double>();
                foreach (var item in arr)
                {
                    if (double.TryParse(item, out var db))
                    {
                        list.Add(db);
                    }
                }

                if (list.Count == 1)
                {
                    thickness = Create(list[0]);
                    return true;
                }
                if (list.Count == 2)
                {
                    thickness = Create(list[0], list[1]);
                    return true;
                }
                if (list.Count == 4)
                {
                    thickness = Create(list[0], list[1], list[2], list[3]);
                    return true;
                }
            }
            thickness = Create(0);
            return false;
        }

        /// <summary>
        /// Uses exact double comparison, so a NaN side makes the result false.
        /// </summary>
        public static bool IsUniform(this Thickness thickness)
        {
            return thickness.Top == thickness.Right && thickness.Top == thickness.Bottom && thickness.Top == thickness.Left;
        }

        public static bool IsZero(this Thickness thickness)
        {
            return thickness.Left == 0 && thickness.Top == 0 && thickness.Right == 0 && thickness.Bottom == 0;
        }
    }
}
