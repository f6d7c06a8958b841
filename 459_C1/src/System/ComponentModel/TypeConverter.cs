using System;
using System.Globalization;
using System.Linq;

namespace System.ComponentModel
{
    /// <summary>
    /// Provides a unified way of converting types of values to other types.
    /// </summary>
    public class TypeConverter
    {
        /// <summary>
        /// Determines whether this converter can convert an object of the given type to the type of this converter, using the specified context.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="sourceType">The Type that represents the type you want to convert from.</param>
        /// <returns>True if the converter can convert from the specified type, false otherwise.</returns>
        public virtual bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // This converter supports nothing: both Can methods answer false and both Convert
            // methods return null instead of throwing, so a subclass must override the pair it
            // supports.
            return false;
        }

        /// <summary>
        /// Converts the given object to the converter's native type.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A CultureInfo object that specifies the culture of the object being converted.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public virtual object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Callers should test CanConvertFrom first, since a null result here cannot be told
            // apart from a converted null.
            return null;
        }

        /// <summary>
        /// Gets a value indicating whether this converter can convert an object to the given destination type using the context.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="destinationType">A Type that represents the type you want to convert to.</param>
        /// <returns>True if this converter can perform the conversion; otherwise, false.</returns>
        public virtual bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Subclasses that do not override this report no conversion to any type, string
            // included.
            return false;
        }

        /// <summary>
        /// Converts the given value object to the specified destination type.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A CultureInfo object that specifies the culture of the object being converted.</param>
        /// <param name="value">The Object to convert.</param>
        /// <param name="destinationType">The Type to convert the value parameter to.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public virtual object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Returns null for every value and destination type.
            return null;
        }
    }
}
