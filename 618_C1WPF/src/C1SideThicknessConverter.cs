/*
 * A converter that keeps the sides of a Thickness named in the dash-separated parameter, or every
 * side with "all", and sets the rest to zero. Kept sides are scaled by an optional "ratio:" value,
 * which is negated when "negate" is present.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace C1.WPF
{
    /// <summary>
    /// This is a utility class. Removes the two side of a thickness.
    /// </summary>
    public class C1SideThicknessConverter : IValueConverter
    {
        #region IValueConverter Members

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Thickness thickness = (Thickness)value;
            // The value must be a Thickness and the parameter a string, or these casts throw.
            // Tokens ignore case.
            var parameters = new List<string>(((string)parameter).ToLower().Split('-'));

            double ratio = 1.0;
            foreach (var p in parameters)
            {
                if (p.StartsWith("ratio:"))
                    ratio = double.Parse(p.Substring(6), CultureInfo.InvariantCulture);
            }
            if (parameters.Contains("negate"))
                ratio = -ratio;

            // Each side is tested against its own name and "all"; a side that matches neither
            // becomes 0. Example: (1,2,3,4) with "top-bottom-ratio:2" gives (0,4,0,8).
            return new Thickness(
                parameters.ContainsAny("left", "all") ? thickness.Left * ratio : 0,
                parameters.ContainsAny("top", "all") ? thickness.Top * ratio : 0,
                parameters.ContainsAny("right", "all") ? thickness.Right * ratio : 0,
                parameters.ContainsAny("bottom", "all") ? thickness.Bottom * ratio : 0);
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
