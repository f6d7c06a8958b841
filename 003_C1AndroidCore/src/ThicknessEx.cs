/*
 * Builds C1Thickness values from one, two or four lengths and parses them from text such as "4" or
 * "4,8,4,8".
 */
using System;
using System.Collections.Generic;

namespace C1.Android.Core
{
    internal static class ThicknessEx
    {
        #region Methods
        public static C1Thickness Create(double uniformLength)
        {
            return Create(uniformLength, uniformLength, uniformLength, uniformLength);
        }

        /// <summary>
        /// Horizontal sets left and right, and vertical sets top and bottom; e.g. (4, 8) gives 4,
        /// 8, 4, 8.
        /// </summary>
        public static C1Thickness Create(double horizontal, double vertical)
        {
            return Create(horizontal, vertical, horizontal, vertical);
        }

        public static C1Thickness Create(double left, double top, double right, double bottom)
        {
            return new C1Thickness(left, top, right, bottom);
        }

        public static bool Equals(C1Thickness thickness1, C1Thickness thickness2)
        {
            return thickness1 == thickness2;
        }

        internal static bool TryParse(string text, out C1Thickness cellPadding)
        {
            // Splits on commas and spaces and drops pieces that are not numbers, including the
            // empty ones left by ", ". E.g. "4, 8" splits into "4", "" and "8" and gives 4 for
            // left and right and 8 for top and bottom. Numbers are parsed with the current
            // culture.
            string[] components = text?.Split(new char[] {',', ' '});
            if (components != null)
            {
                List<double> values = new List<double>();
                foreach (string component in components)
                {
                    if (double.TryParse(component, out double result))
                    {
                        values.Add(result);
                    }
                }

                // Only one, two or four numbers are accepted; any other count fails.
                if (values.Count == 1)
                {
                    cellPadding = Create(values[0]);
                    return true;
                }
                else if (values.Count == 2)
                {
                    cellPadding = Create(values[0], values[1]);
                    return true;
                }
                else if (values.Count == 4)
                {
                    cellPadding = Create(values[0], values[1], values[2], values[3]);
                    return true;
                }
            }

            // For null text or an unsupported count, the out value is a zero thickness and the
            // method returns false.
            cellPadding = Create(0);
            return false;
        }
        #endregion Methods
    }
}
