using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.WPF
{
    /// <summary>
    /// Provides a type converter to convert certain type objects to and from other representations.
    /// </summary>
    internal abstract class StringTypeConverter : TypeConverter
    {
        #region ** object model

        /// <summary>
        /// Overridden. 
        /// Converts from a string to an instance of a certain type.
        /// </summary>
        /// <param name="context">The context of the converter.</param>
        /// <param name="culture">The current culture.</param>
        /// <param name="text">The text to convert.</param>
        /// <returns>An instance of certain type.</returns>
        public abstract object ConvertFromString(ITypeDescriptorContext context, CultureInfo culture, string text);

        /// <summary>
        /// Overridden.
        /// Converts a string instance to a string.
        /// </summary>
        /// <param name="context">The context of the converter.</param>
        /// <param name="culture">The current culture to use.
        /// The type converter checks if this value is null; if it is null, the invariant culture is used.</param>
        /// <param name="value">The value to convert.</param>
        /// <returns>A string representing the specified value.</returns>
        public abstract string ConvertToString(ITypeDescriptorContext context, CultureInfo culture, object value);

        /// <summary>
        /// Overridden.
        /// Returns whether this converter can convert an object of the given type to the type of this converter.
        /// </summary>
        /// <param name="context">The context of the converter.</param>
        /// <param name="sourceType">The type to convert from.</param>
        /// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // A null source type throws instead of returning false.
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }

            // Only string is accepted as a source type. The second comparison repeats the first.
            return sourceType == typeof(string) ||
                   sourceType == typeof(string);
        }

        /// <summary>
        /// Overridden.
        /// Returns whether this converter can convert the object to the specified type.
        /// </summary>
        /// <param name="context">The context of the converter.</param>
        /// <param name="destinationType">The type to convert to.</param>
        /// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) ||
                   destinationType == typeof(string);
        }
        
        /// <summary>
        /// Overridden.
        /// Converts the given object to the type of this converter, using the specified context and culture information.
        /// </summary>
        /// <param name="context">The context of the converter.</param>
        /// <param name="culture">The current culture.</param>
        /// <param name="value">The object to convert.</param>
        /// <returns>An object that represents the converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A null value is converted as an empty string, and other values through ToString,
            // before ConvertFromString is called.
            return ConvertFromString(context, culture, value == null ? string.Empty : value.ToString());
        }
        
        /// <summary>
        /// Overridden.
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">The context of the converter.</param>
        /// <param name="culture">The current culture.</param>
        /// <param name="value">The instance to convert.</param>
        /// <param name="destinationType">The type to convert to.</param>
        /// <returns>An object that represents the converted value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Any destination type other than string gets an exception object returned as its
            // result, and nothing is thrown.
            if(destinationType != typeof(string))
                return new ArgumentNullException("Only supports string ");
            return ConvertToString(context, culture, value);
        }
        #endregion
    }
}
