using System;
using System.ComponentModel;
using System.Windows;
using System.Linq;
using System.Globalization;

namespace C1.WPF
{
    /// <summary>
    /// A type converter for string to object conversions.
    /// </summary>
    internal class StringToObjectConverter : StringTypeConverter
    {
        /// <summary>
        /// Fixed for the life of the converter. When true, strings pass through unchanged. When
        /// false, every string converts to null.
        /// </summary>
        private bool _convertFromStringToString;

        #region ** ctor
        /// <summary>
        /// Initializes an instance of the StringToObjectConverter class.
        /// </summary>
        /// <param name="convertFromStringToString">Gets or sets whether should the conversion go from string to a string or to null.</param>
        public StringToObjectConverter(bool convertFromStringToString)
        {
            _convertFromStringToString = convertFromStringToString;
        }
        #endregion

        #region ** object model

        /// <summary>
        /// Overridden.
        /// Converts a string to an object with value of that string (if member's Converter property indicates so) or null.
        /// </summary>
        /// <param name="context">The context of the converter.</param>
        /// <param name="culture">The current culture.</param>
        /// <param name="text">The string to convert.</param>
        /// <returns>An object representing the converted value.</returns>
        public override object ConvertFromString(ITypeDescriptorContext context, CultureInfo culture, string text)
        {
            if (_convertFromStringToString)
            {
                return text;
            }
            else
            {
                // Every input, the empty string included, gives null in this mode.
                return null;
            }
        }

        /// <summary>
        /// Overridden.
        /// Converts an object back to a string.
        /// </summary>
        /// <param name="context">The context of the converter.</param>
        /// <param name="culture">The current culture to use.
        /// The type converter checks if this value is null; if it is null, the invariant culture is used.</param>
        /// <param name="value">The value to convert.</param>
        /// <returns>A string representing the specified value.</returns>
        public override string ConvertToString(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Null becomes an empty string, so ConvertToString never returns null for a null
            // value.
            return value == null ? string.Empty : value.ToString();
        }
        #endregion
    }
}
