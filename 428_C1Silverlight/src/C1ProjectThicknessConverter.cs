/*
 * Converts a Thickness into one double chosen by a dash-separated converter parameter. The value
 * is optionally scaled by a ratio and negated. Conversion back is not supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace C1.Silverlight
{
    public class C1ProjectThicknessConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Thickness thickness = (Thickness)value;
            // The parameter is lower-cased and split on '-'. For example, "Top-Negate-Ratio:0.5"
            // gives the parts top, negate and ratio:0.5.
            List<string> parts = new List<string>(((string)parameter).ToLower().Split('-'));
            double ratio = 1d;
            foreach (string part in parts)
            {
                if (part.StartsWith("ratio:"))
                {
                    // The last ratio: token wins. It is parsed with the invariant culture, so a
                    // decimal point is expected.
                    ratio = double.Parse(part.Substring(6), CultureInfo.InvariantCulture);
                }
            }
            if (parts.Contains("negate"))
            {
                ratio = -ratio;
            }
            // Sides are checked in the order left, top, right, bottom, and the first one present
            // is returned. With a top of 10 and the example parameter, the result is 10 * -0.5 =
            // -5.
            if (parts.Contains("left"))
            {
                return thickness.Left * ratio;
            }
            if (parts.Contains("top"))
            {
                return thickness.Top * ratio;
            }
            if (parts.Contains("right"))
            {
                return thickness.Right * ratio;
            }
            if (parts.Contains("bottom"))
            {
                return thickness.Bottom * ratio;
            }
            // Reached when the parameter names no side.
            throw new ArgumentException();
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public C1ProjectThicknessConverter()
        {
        }
    }
}
