using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Windows.UI.Text;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Converts strings to values of the given type.
    /// </summary>
    /// <typeparam name="T">The ValueType.</typeparam>
    public class NullableObjectConverter<T> : TypeConverter
    {
        /// <summary>
        /// Determines whether this converter can convert an object of the given type to the type of this converter, using the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="sourceType">The source type.</param>
        /// <returns>True if the converter can convert from the specified type, false otherwise.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only strings are accepted; ConvertFrom casts the value to string, so other types
            // throw InvalidCastException in the enum and font branches.
            return sourceType == typeof(string);
        }

        /// <summary>
        /// Converts the given object to the converter's native type.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A CultureInfo object that specifies the culture of the object being converted.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (typeof(T).GetTypeInfo().IsEnum)
            {
                // Case-insensitive; Enum.Parse also accepts numeric text and comma-separated
                // names, and throws on an unknown name.
                return Enum.Parse(typeof(T), (string)value, true);
            }

            if (typeof(T) == typeof(FontWeight))
            {
                // FontWeight has no names of its own, so the text is matched against the static
                // properties of FontWeights, e.g. "bold" yields FontWeights.Bold.
                foreach (var p in typeof(FontWeights).GetRuntimeProperties())
                {
                    if (string.Equals(p.Name, (string)value, StringComparison.OrdinalIgnoreCase))
                    {
                        return p.GetValue(null, null);
                    }
                }
            }
            if (typeof(T) == typeof(FontStyle))
            {
                foreach (var p in Enum.GetValues(typeof(FontStyle)))
                {
                    if (string.Equals(p.ToString(), (string)value, StringComparison.OrdinalIgnoreCase))
                    {
                        return p;
                    }
                }
            }
            // Reached for other types and for unmatched weight names; the decimal separator
            // follows the given culture, and a type ChangeType cannot produce from a string
            // throws.
            return Convert.ChangeType(value, typeof(T), culture);
        }

        /// <summary>
        /// Gets a value indicating whether this converter can convert an object to the given destination type using the context.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="destinationType">A Type that represents the type you want to convert to.</param>
        /// <returns>True if this converter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Conversion back to any type is not supported; the base answers false.
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts the given value object to the specified destination type.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A CultureInfo object that specifies the culture of the object being converted.</param>
        /// <param name="value">The Object to convert.</param>
        /// <param name="destinationType">The Type to convert the value parameter to.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
