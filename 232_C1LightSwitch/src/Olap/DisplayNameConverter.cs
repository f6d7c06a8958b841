/*
 * A binding converter that appends a colon to a value's string form, so "Rows" becomes "Rows:". A
 * null value gives an empty string, and ConvertBack throws NotSupportedException.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace C1.LightSwitch.Olap
{
    public class DisplayNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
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
