/*
 * Converts between bool and Visibility in either direction, with optional inversion.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace C1.WPF.Core
{
    public class VisibilityConverter : IValueConverter
    {
        public VisibilityConverter()
        {
            Opposite = false;
        }

        public bool Opposite { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Inversion applies when the parameter is the string "not" or Opposite is set.
            var isNot = Equals(parameter, "not") || Opposite;
            if (value is bool && targetType == typeof(Visibility))
            {
                // Example: true without inversion gives Visible; with inversion it gives
                // Collapsed.
                return (bool)value != isNot ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (value is Visibility && TypeEx.GetNonNullableType(targetType) == typeof(bool))
            {
                // Hidden and Collapsed both count as not visible, so without inversion they give
                // false; nullable bool targets are accepted too.
                return ((Visibility)value == Visibility.Visible) == isNot ? false : true;
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Reuses Convert because the mapping works in both directions.
            return Convert(value, targetType, parameter, culture);
        }
    }
}
