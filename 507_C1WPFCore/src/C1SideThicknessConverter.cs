/*
 * Converts a Thickness by keeping only the sides named in a dash-separated parameter, scaling them
 * by an optional ratio and an optional sign flip. Unnamed sides become 0; "all" keeps every side.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace C1.WPF.Core
{
    public class C1SideThicknessConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var thickness = (Thickness)value;
            // The parameter is lower-cased, so names are case-insensitive. Example:
            // "Left-Bottom-Ratio:0.5-Negate" on (4,2,4,2) gives ratio -0.5 and the result
            // (-2,0,0,-1).
            var param = new List<string>(((string)parameter).ToLower().Split('-'));

            double ratio = 1;
            foreach (var item in param)
            {
                if (item.StartsWith("ratio:"))
                {
                    // The number after "ratio:" is parsed with invariant culture, so it needs '.'
                    // as the decimal point.
                    ratio = double.Parse(item.Substring(6), CultureInfo.InvariantCulture);
                }
            }

            if (param.Contains("negate"))
            {
                ratio = -ratio;
            }

            return new Thickness(
                param.ContainsAny("left", "all") ? thickness.Left * ratio : 0,
                param.ContainsAny("top", "all") ? thickness.Top * ratio : 0,
                param.ContainsAny("right", "all") ? thickness.Right * ratio : 0,
                param.ContainsAny("bottom", "all") ? thickness.Bottom * ratio : 0);
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: a two-way binding through this converter throws when the target
            // changes.
            throw new NotSupportedException();
        }
    }
}
