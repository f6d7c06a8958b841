/*
 * One-way converter that replaces an unset property name with a "<Not Set>" placeholder and
 * otherwise returns the value unchanged. ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace C1.LightSwitch.Schedule
{
    [System.Windows.Data.ValueConversion(typeof(string), typeof(string))]
    public class PropertyNameToDisplayNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both null and an empty string count as unset. A non-string value skips the emptiness
            // test and is returned as is.
            if (value == null || (value is string && string.IsNullOrEmpty((string)value)))
            {
                return "<Not Set>";
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
