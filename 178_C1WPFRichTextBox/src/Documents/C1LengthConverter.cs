using System.ComponentModel;
using System.Globalization;

namespace C1.WPF.RichTextBox.Documents
{
    /// <summary>
    /// Converts the value and destination types when managing instances of the <see cref="C1Length"/>.
    /// </summary>
    public class C1LengthConverter : TypeConverter
    {
        /// <summary>
        /// Determines whether the value can be converted from the specified type to a <see cref="C1Length"/>.
        /// </summary>
        /// <param name="context">An object which provides a format context, which can be used to extract additional information about the environment.</param>
        /// <param name="sourceType">The type of the source that is being evaluated for conversion.</param>
        /// <returns>true if the specified value can be converted from the specified type to a <see cref="C1Length"/> object; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
        {
            // ConvertFrom reads both source kinds through their ToString text.
            return sourceType.IsValidChild(typeof(string)) || sourceType.IsValidChild(typeof(C1Length));
        }

        /// <summary>
        /// Determines whether the value can be converted to a <see cref="C1Length"/>.
        /// </summary>
        /// <param name="context">An object that provides a format context, which can be used to extract additional information about the environment.</param>
        /// <param name="destinationType">The type to which the <see cref="C1Length"/> object is to be converted.</param>
        /// <returns>true if this <see cref="C1LengthConverter"/> can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
        {
            return destinationType.IsValidChild(typeof(string));
        }

        /// <summary>
        /// Converts the specified value to a <see cref="C1Length"/> object.
        /// </summary>
        /// <param name="context">An object that provides a format context, which can be used to extract additional information about the environment.</param>
        /// <param name="culture">The <see cref="CultureInfo"/> to use as the current culture.</param>
        /// <param name="value">The Object to be converted.</param>
        /// <returns>A <see cref="C1Length"/> that represents the converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value != null)
            {
                // Any non-null value is read through its ToString text. Trimming lets " 50% "
                // parse like "50%".
                var stringValue = value.ToString().Trim();
                double parsedValue;
                // A trailing percent sign marks a percentage, so "50%" becomes 50 percent. TrimEnd
                // removes every trailing '%', so "50%%" is read the same way. A lone "%" leaves
                // nothing to parse and falls through.
                if(stringValue.EndsWith("%") && double.TryParse(stringValue.TrimEnd('%'), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsedValue))
                {
                    return new C1Length(parsedValue, C1LengthUnitType.Percent);
                }
                else if (double.TryParse(stringValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsedValue))
                {
                    // A bare number such as "12" uses the one-argument constructor, with no unit
                    // given.
                    return new C1Length(parsedValue);
                }
            }
            // Null, empty or unreadable input such as "abc" yields Auto, so this method never
            // throws on bad text.
            return C1Length.Auto;
        }

        /// <summary>
        /// Converts the specified value object to the specified type.
        /// </summary>
        /// <param name="context">An object that provides a format context, which can be used to extract additional information about the environment.</param>
        /// <param name="culture">The <see cref="CultureInfo"/> to use as the current culture.</param>
        /// <param name="value">The Object to be converted.</param>
        /// <param name="destinationType">The type to convert the value to. </param>
        /// <returns>object that represents the converted value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            if( value != null && destinationType.IsValidChild(typeof(string)))
            {
                return value.ToString();
            }
            // A null value or any other destination type yields null rather than an exception.
            return null;
        }
    }
}
