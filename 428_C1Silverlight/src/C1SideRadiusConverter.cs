/*
 * Produces a CornerRadius that keeps only the corners named in the converter parameter, each
 * scaled by an optional ratio. The input may be a CornerRadius or a uniform double. Conversion
 * back is not supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace C1.Silverlight
{
    public class C1SideRadiusConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other value type leaves the radius at its default, so every corner comes out as
            // zero.
            CornerRadius radius = default(CornerRadius);
            if (value is CornerRadius)
            {
                radius = (CornerRadius)value;
            }
            else if (value is double)
            {
                radius = new CornerRadius((double)value);
            }
            // After lower-casing, tokens are split on both '-' and spaces. So "TopLeft
            // TopRight-Ratio:2" names two corners with a ratio of 2.
            List<string> parts = new List<string>(((string)parameter).ToLower().Split('-', ' '));
            double ratio = 1d;
            foreach (string part in parts)
            {
                if (part.StartsWith("ratio:"))
                {
                    // The last ratio: token wins, parsed with the invariant culture.
                    ratio = double.Parse(part.Substring(6), CultureInfo.InvariantCulture);
                }
            }
            // Corners that are not named become 0. For example, the value 4 with the parameter
            // above gives (8, 8, 0, 0).
            return new CornerRadius(
                parts.Contains("topleft") ? radius.TopLeft * ratio : 0d,
                parts.Contains("topright") ? radius.TopRight * ratio : 0d,
                parts.Contains("bottomright") ? radius.BottomRight * ratio : 0d,
                parts.Contains("bottomleft") ? radius.BottomLeft * ratio : 0d);
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public C1SideRadiusConverter()
        {
        }
    }
}
