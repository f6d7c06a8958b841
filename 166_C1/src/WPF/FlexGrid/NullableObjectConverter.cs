namespace C1.WPF.FlexGrid
{
    using System;
    using System.ComponentModel;
    using System.Windows;

    /// <summary>
    /// Generic object converter, used in place of TypeConverter attribute.
    /// </summary>
    /// <typeparam name="T">Conversion type for the object.</typeparam>
    /// <remarks>
    /// <para>This is implemented to bypass silverlight restrictions on having more than
    /// one TypeConverter attribute.</para>
    /// </remarks>
    public class NullableObjectConverter<T> : TypeConverter
    {
        /// <summary>
        /// Can convert from string.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides
        /// a format context.</param>
        /// <param name="sourceType">A <see cref="Type"/> that represents the type you want
        /// to convert from.</param>
        /// <returns><c>True</c> if can convert from string.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only strings are accepted, so ConvertFrom may cast the value to string without a
            // check.
            return sourceType == typeof(string);
        }

        /// <summary>
        /// Convert value from string to T.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides
        /// a format context.</param>
        /// <param name="culture">The <see cref="System.Globalization.CultureInfo"/> to use as the current culture.</param>
        /// <param name="value">The <see cref="Object"/> to convert.</param>
        /// <returns>An <see cref="Object"/> that represents the converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Enum names match case-insensitively, so "center" gives the same value as "Center".
            // An unknown name makes Enum.Parse throw.
            if (typeof(T).IsEnum)
            {
                return Enum.Parse(typeof(T), (string)value, true);
            }

            if (typeof(T) == typeof(FontWeight))
            {
                // Matches the text against the static property names on FontWeights, ignoring
                // case, so "bold" returns FontWeights.Bold. Text that matches no name falls
                // through to ChangeType below.
                foreach (var item in typeof(FontWeights).GetProperties())
                {
                    if (string.Equals(item.Name, (string)value, StringComparison.OrdinalIgnoreCase))
                    {
                        return item.GetValue(null, null);
                    }
                }
            }

            if (typeof(T) == typeof(FontStyle))
            {
                // Same lookup against FontStyles, so "italic" returns FontStyles.Italic.
                foreach (var item in typeof(FontStyles).GetProperties())
                {
                    if (string.Equals(item.Name, (string)value, StringComparison.OrdinalIgnoreCase))
                    {
                        return item.GetValue(null, null);
                    }
                }
            }

            // Every other type goes through ChangeType with the given culture, so "1,5" under a
            // comma-decimal culture becomes 1.5 for a double.
            return Convert.ChangeType(value, typeof(T), culture);
        }

        /// <summary>
        /// Can convert back to object type.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides
        /// a format context.</param>
        /// <param name="destinationType">A <see cref="Type"/> that represents the type you want
        /// to convert to.</param>
        /// <returns><c>True</c> if type can be converted.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Conversion back is left to the base TypeConverter.
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Convert back to original value.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides
        /// a format context.</param>
        /// <param name="culture">The <see cref="System.Globalization.CultureInfo"/> to use as the current culture.</param>
        /// <param name="value">The <see cref="Object"/> to convert.</param>
        /// <param name="destinationType">The <see cref="Type"/> to convert the value parameter to.</param>
        /// <returns>An <see cref="Object"/> that represents the converted value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value,
            Type destinationType)
        {
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
