/*
 * A converter that keeps only the corners named in the parameter, each scaled by an optional
 * ratio, and sets the other corners to zero. A CornerRadius value is used as given, and a double
 * becomes a uniform radius on all four corners.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace C1.WPF
{
    /// <summary>
    /// This is a utility class. Removes and extends the side-radius depend on parameter.
    /// </summary>
    public class C1SideRadiusConverter : IValueConverter
    {
        #region IValueConverter Members
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other input type leaves every corner at zero, so the result is all zeros
            // whatever the parameter says.
            CornerRadius radius = new CornerRadius();
            if (value is CornerRadius)
            {
                radius = (CornerRadius)value;
            }
            else if (value is double)
            {
                radius = new CornerRadius((double)value);
            }
            // The parameter is split on both '-' and space, so "topleft topright" and
            // "topleft-topright" both work. Corner names must match whole tokens after
            // lowercasing, and unknown tokens are ignored.
            var parameters = new List<string>(((string)parameter).ToLower().Split('-', ' '));

            var ratio = 1.0;
            foreach (var p in parameters)
            {
                if (p.StartsWith("ratio:"))
                    ratio = double.Parse(p.Substring(6), CultureInfo.InvariantCulture);
            }

            // Unlike the thickness converters, there is no negate token. Example: value 4.0 with
            // "TopLeft-BottomLeft-ratio:2" gives (8, 0, 0, 8).
            return new CornerRadius(
                parameters.Contains("topleft") ? radius.TopLeft * ratio : 0,
                parameters.Contains("topright") ? radius.TopRight * ratio : 0,
                parameters.Contains("bottomright") ? radius.BottomRight * ratio : 0,
                parameters.Contains("bottomleft") ? radius.BottomLeft * ratio : 0
                );
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
