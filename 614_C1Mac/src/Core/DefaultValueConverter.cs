// Written from its caller (C1TableViewSource's default Converter): no Mac part declares it. The cells' text
// conversion, as the other platforms' cores do it: values shown as text, edited text parsed to the property's type
// in the current culture (an empty text gives null for a nullable property).
using System;
using System.Globalization;
using C1.Core;

namespace C1.Mac.Core
{
    internal class DefaultValueConverter : IValueConverter
    {
        /// <summary>
        /// A string target gets the value's text (formatted by a format string in the parameter); others get the value.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            if (targetType != typeof(string))
                return value;
            var format = parameter as string;
            if (!string.IsNullOrWhiteSpace(format) && value is IFormattable f)
                return f.ToString(format, CultureInfo.CurrentCulture);
            return value == null ? string.Empty : value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            var s = value as string;
            if (targetType.IsNullableType() && (value == null || (s != null && string.IsNullOrWhiteSpace(s))))
                return null;
            var t = targetType.GetNonNullableType();
            if (value == null || t.IsInstanceOfType(value))
                return value;
            if (t.IsEnum && s != null)
                return Enum.Parse(t, s);
            if (t == typeof(TimeSpan) && s != null)
                return TimeSpan.Parse(s, CultureInfo.CurrentCulture);
            return System.Convert.ChangeType(value, t, CultureInfo.CurrentCulture);
        }
    }
}
