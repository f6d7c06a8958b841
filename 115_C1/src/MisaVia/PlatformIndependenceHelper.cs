/*
 * Small color helpers that convert a packed 32-bit value, test for all-zero components and parse a
 * comma-separated component string.
 */
using System;
using System.Drawing;

namespace C1.MisaVia
{
    internal static class PlatformIndependenceHelper
    {
        public static Color GetColor(uint color)
        {
            // The bits are read as 0xAARRGGBB, so 0xFF0000FF gives opaque blue.
            return Color.FromArgb((int)color);
        }

        public static bool IsEmptyColor(Color color)
        {
            // Only the components are checked, so any fully transparent black counts, whatever its
            // name.
            return color.A == 0 && color.R == 0 && color.G == 0 && color.B == 0;
        }

        /// <summary>
        /// Reads "A,R,G,B" or "R,G,B"; parts are matched from the end, so with three values alpha
        /// stays 255.
        /// </summary>
        public static Color ParseARGBString(string str)
        {
            int[] colorComponents = new int[4] { 255, 0, 0, 0 };
            bool isEmpty = true;

            if (!string.IsNullOrEmpty(str))
            {
                string[] parts = str.Split(',');

                if (parts.Length >= 3 && parts.Length <= 4)
                {
                    // Walks parts and components from the end together; for example, "10,20,30"
                    // sets B=30, G=20 and R=10.
                    for (int i = parts.Length - 1, j = 3; i >= 0; i-- , j--)
                    {
                        int colorComponent;

                        // Unparseable parts keep their defaults, and if no part parses the result
                        // is Color.Empty; out-of-range values make Color.FromArgb throw.
                        if (int.TryParse(parts[i].Trim(), out colorComponent))
                        {
                            colorComponents[j] = colorComponent;
                            isEmpty = false;
                        }
                    }
                }
            }

            return isEmpty ? Color.Empty : Color.FromArgb(colorComponents[0], colorComponents[1], colorComponents[2], colorComponents[3]);
        }
    }
}
