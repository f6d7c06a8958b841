/*
 * One-way WPF converter that turns a value into a label by appending a colon. Null becomes an
 * empty string, and ConvertBack always throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace C1.LightSwitch.Schedule
{
    [System.Windows.Data.ValueConversion(typeof(string), typeof(string))]
    public class DisplayNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // For example, "Start" gives "Start:". The format uses the current culture, not
                // the culture argument, and any non-string value is formatted into the string.
                return string.Format(CultureInfo.CurrentCulture, "{0}:", value);
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
