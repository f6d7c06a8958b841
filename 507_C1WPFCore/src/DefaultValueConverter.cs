using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Markup;

namespace C1.WPF.Core
{
    /// <summary>
    /// Defines a <see cref="System.Windows.Data.IValueConverter" /> to format or convert a value to a specific type.
    /// </summary>
    public class DefaultValueConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Implementation of the IValueConverter Convert method.
        /// </summary>
        /// <param name="value">
        /// The value that is being converted.
        /// </param>
        /// <param name="targetType">
        /// The type of the property on the clr object.
        /// </param>
        /// <param name="parameter">
        /// The optional parameter.
        /// </param>
        /// <param name="language">
        /// The culture of the string, if they support internationalization.
        /// </param>
        /// <returns>
        /// The converted value.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo language)
        {
            // A string target always goes through formatting. The parameter is used as the format
            // string, and a non-string parameter counts as no format.
            if (targetType == typeof(string))
            {
                return GetFormattedString(value, parameter as string);
            }

            // The value is returned unchanged when its non-nullable type fits the target. A null
            // value makes IsAssignableFrom return false, so null is passed to Convert.
            return !targetType.IsAssignableFrom(value?.GetType()?.GetNonNullableType())
                ? value.Convert(targetType)
                : value;
        }

        /// <summary>
        /// Implementation of the IValueConverter ConvertBack method.
        /// </summary>
        /// <param name="value">
        /// The value that exists in the binding target.
        /// </param>
        /// <param name="targetType">
        /// The type of the property on the clr binding source object.
        /// </param>
        /// <param name="parameter">
        /// The optional parameter.
        /// </param>
        /// <param name="language">
        /// The culture of the string, if they support internationalization.
        /// </param>
        /// <returns>
        /// The converted value.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo language)
        {
            // Ignores the parameter and the culture.
            return value.Convert(targetType);
        }

        /// <summary>
        /// Gets a string representing the given value object formatted according to the format string.
        /// </summary>
        /// <param name="value">
        /// The object to format.
        /// </param>
        /// <param name="format">
        /// The format string, which may be a standard or custom format string.
        /// </param>
        /// <returns>
		/// The formatted string.
        /// </returns>
        protected virtual string GetFormattedString(object value, string format)
        {
            // The format is applied only when it is non-blank and the value is IFormattable. It
            // uses CurrentCulture, not the culture argument; 3.5 with "F2" gives "3.50" under
            // en-US.
            if (!string.IsNullOrWhiteSpace(format) && value is IFormattable)
            {
                return (value as IFormattable).ToString(format, System.Globalization.CultureInfo.CurrentCulture);
            }
            // Null formats as an empty string.
            return value == null ? "" : value.ToString();
        }
    }
}
