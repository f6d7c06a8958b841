/*
 * Produces a Thickness that keeps only the sides named in a dash-separated converter parameter,
 * where "all" selects every side. Kept sides are scaled by an optional ratio and negated when
 * "negate" is present. Conversion back is not supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace C1.Silverlight
{
    public class C1SideThicknessConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a Thickness, because this unboxing cast throws for anything else.
            Thickness thickness = (Thickness)value;
            List<string> parts = new List<string>(((string)parameter).ToLower().Split('-'));
            double ratio = 1d;
            foreach (string part in parts)
            {
                if (part.StartsWith("ratio:"))
                {
                    // The last ratio: token wins, parsed with the invariant culture.
                    ratio = double.Parse(part.Substring(6), CultureInfo.InvariantCulture);
                }
            }
            if (parts.Contains("negate"))
            {
                ratio = -ratio;
            }
            // Each side is kept if its own name or "all" appears, and zeroed otherwise. For
            // example, Thickness(1,2,3,4) with "Left-Bottom-Negate" gives (-1, 0, 0, -4).
            double left = Extensions.ContainsAny<string>(parts, new string[] { "left", "all" }) ? thickness.Left * ratio : 0d;
            double top = Extensions.ContainsAny<string>(parts, new string[] { "top", "all" }) ? thickness.Top * ratio : 0d;
            double right = Extensions.ContainsAny<string>(parts, new string[] { "right", "all" }) ? thickness.Right * ratio : 0d;
            double bottom = Extensions.ContainsAny<string>(parts, new string[] { "bottom", "all" }) ? thickness.Bottom * ratio : 0d;
            return new Thickness(left, top, right, bottom);
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public C1SideThicknessConverter()
        {
        }
    }
}
