/*
 * Passes values through unchanged except when a string is requested, in which case it formats
 * them.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace C1.WPF.Core
{
    internal class DefaultValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo language)
        {
            if (targetType == typeof(string))
            {
                // The converter parameter acts as a format string; for example 3.5 with "F2" gives
                // "3.50" under an English culture, since the current culture is used rather than
                // the one passed in.
                return GetFormattedString(value, parameter as string);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo language)
        {
            return ObjectEx.Convert(value, targetType);
        }

        private static string GetFormattedString(object value, string format)
        {
            if (!String.IsNullOrWhiteSpace(format) && value is IFormattable)
            {
                return ((IFormattable)value).ToString(format, CultureInfo.CurrentCulture);
            }
            // Without a usable format, null becomes an empty string.
            return value != null ? value.ToString() : "";
        }
    }
}
