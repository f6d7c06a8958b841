/*
 * Small conversions: a 32-bit tag to four characters, and a tolerant string-to-double parse.
 */
using Windows.Foundation;
using Windows.UI.Xaml.Media;

namespace C1.Font
{
    internal class Util
    {
        /// <summary>
        /// Takes the bytes from high to low, one char each, so 0x41424344 becomes "ABCD".
        /// </summary>
        public static string IntToString(uint val)
        {
            return string.Concat(
                   (char)((val & 0xFF000000) >> 24),
                   (char)((val & 0x00FF0000) >> 16),
                   (char)((val & 0x0000FF00) >> 8),
                   (char)(val & 0x000000FF));
        }

        public static double ParseDouble(string inputstring)
        {
            double result = 0.0;
            // First tries the current culture, then any number style under the invariant culture;
            // if both fail, the result is 0.
            if (!double.TryParse(inputstring, out result))
            {
                double.TryParse(inputstring, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out result);
            }
            return result;
        }


    }

}
