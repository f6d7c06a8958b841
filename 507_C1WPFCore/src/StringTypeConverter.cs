using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.WPF.Core
{
    /// <summary>
    /// Base for converters that go only to and from string; subclasses supply the two abstract
    /// conversions.
    /// </summary>
    internal abstract class StringTypeConverter : TypeConverter
    {
        public abstract object ConvertFromString(ITypeDescriptorContext context, CultureInfo culture, string text);

        public abstract string ConvertToString(ITypeDescriptorContext context, CultureInfo culture, object value);

        /// <summary>
        /// Returns whether this converter can convert an object of the specified type
        /// to the type of this converter.
        /// </summary>
        /// <param name="context">The <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that is used to tell whether we can convert from a given type.</param>
        /// <param name="sourceType">The <see cref="T:System.Type"/> that is being queried for a conversion.</param>
        /// <returns>
        /// True if this converter can convert from the provided type, false if not.
        /// </returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // A null source type throws instead of returning false.
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }

            // Only string is reported as a convertible source type.
            return sourceType == typeof(string) || sourceType == typeof(string);
        }

        /// <summary>
        /// Returns whether this converter can convert the object to the specified type.
        /// </summary>
        /// <param name="context">
        /// An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/>
        /// used to tell whether this converter can convert a value
        /// to the given <paramref name="destinationType"/>.
        /// </param>
        /// <param name="destinationType">
        /// The <see cref="T:System.Type"/> being queried for a conversion.
        /// </param>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Only string is reported as a convertible destination type.
            return destinationType == typeof(string)
                || destinationType == typeof(string);
        }

        /// <summary>
        /// Converts the given object to this converter's type.
        /// </summary>
        /// <param name="context">
        /// An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> used
        /// to provide extra information.
        /// </param>
        /// <param name="culture">
        /// The <see cref="T:System.Globalization.CultureInfo"/> used
        /// to convert the object.
        /// </param>
        /// <param name="value">
        /// The object being converted.
        /// </param>
        public override object ConvertFrom(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value)
        {
            // Does not check CanConvertFrom: any value is turned into text with ToString, and null
            // becomes string.Empty before reaching the subclass.
            return ConvertFromString(context, culture, value == null ? string.Empty : value.ToString());
        }

        /// <summary>
        /// Converts a given value object to a specified type using the specified
        /// <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> and
        /// <see cref="T:System.Globalization.CultureInfo"/>.
        /// </summary>
        /// <param name="context">
        /// An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> used
        /// to provide extra context.
        /// </param>
        /// <param name="culture">
        /// The <see cref="T:System.Globalization.CultureInfo"/> used
        /// to convert the object.
        /// </param>
        /// <param name="value">
        /// The object being converted.
        /// </param>
        /// <param name="destinationType">The type being converted to.</param>
        public override object ConvertTo(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value,
            Type destinationType)
        {
            if (destinationType != typeof(string))
            {
                return new ArgumentNullException("Only supports string ");
            }

            // The destination type is string here.
            return ConvertToString(context, culture, value);
        }
    }
}
