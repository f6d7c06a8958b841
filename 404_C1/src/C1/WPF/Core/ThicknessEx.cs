using System;
using System.Collections.Generic;
using System.Windows;

namespace C1.WPF.Core
{
    internal static class ThicknessEx
    {
        // Creates an uniform Thickness object with specified length in all four dimensions of Left, Top, Right and Bottom.
        public static Thickness Create(double uniformLength)
        {
            return Create(uniformLength, uniformLength, uniformLength, uniformLength);
        }

        // Creates a Thickness with specified lengths on horizontal dimensions and vertical dimensions.
        public static Thickness Create(double horizontal, double vertical)
        {
            // Horizontal goes to left and right, vertical to top and bottom, the same order as a
            // two-value XAML thickness.
            return Create(horizontal, vertical, horizontal, vertical);
        }

        public static Thickness Create(double left, double top, double right, double bottom)
        {
            return new Thickness(left, top, right, bottom);
        }

        // Gets the opposite thickness of the current thickness.
        public static Thickness Opposite(this Thickness thickness)
        {
            // Negates every side, so inflating by the opposite undoes inflating by the original.
            return Create(-thickness.Left, -thickness.Top, -thickness.Right, -thickness.Bottom);
        }

        // Multiply the two thickness objects.
        // For each dimension of left, top, right and bottom, the corresponding dimension in the result thickness object
        // is the production of the dimensions of these two thickness objects
        public static Thickness Multiply(this Thickness thickness1, Thickness thickness2)
        {
            // Side by side, e.g. (1,2,3,4) times (2,2,2,2) gives (2,4,6,8).
            return Create(
                thickness1.Left * thickness2.Left,
                thickness1.Top * thickness2.Top,
                thickness1.Right * thickness2.Right,
                thickness1.Bottom * thickness2.Bottom);
        }

        // Sums the two thickness objects.
        // For each dimension of left, top, right and bottom, the corresponding dimension in the result thickness object
        // is the summary of the dimensions of these two thickness objects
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
            // Compares all four sides exactly, with no tolerance.
            return thickness1 == thickness2;
        } 

        // parses a thickness from one, two or four numbers separated by commas or spaces
        internal static bool TryParse(string text, out Thickness cellPadding)
        {
            // Commas and spaces both split, so "1, 2" yields an empty token in between; empty and
            // unparseable tokens are dropped, so "1,x,3" counts as two values and gives (1,3,1,3).
            var digits = text?.Split(new char[] { ',', ' ' });
            if (digits != null)
            {
                var values = new List<double>();
                double d;
                foreach (string digit in digits)
                {
                    // Parsing follows the current culture's number format.
                    if (double.TryParse(digit, out d))
                        values.Add(d);
                }

                if (values.Count == 1)
                {
                    cellPadding = Create(values[0]);
                    return true;
                }

                if (values.Count == 2)
                {
                    cellPadding = Create(values[0], values[1]);
                    return true;
                }

                // Three values, or more than four, fall through and fail.
                if (values.Count == 4)
                {
                    cellPadding = Create(values[0], values[1], values[2], values[3]);
                    return true;
                }

            }

            // On failure, including null text, the out value is a zero thickness and false is
            // returned.
            cellPadding = Create(0);
            return false;
        } 

        // Gets whether the specified thickness is uniform, i.e. All dimensions are the same value.
        public static bool IsUniform(this Thickness thickness) => 
            thickness.Top == thickness.Right && 
            thickness.Top == thickness.Bottom &&
            thickness.Top == thickness.Left;
    }
}
