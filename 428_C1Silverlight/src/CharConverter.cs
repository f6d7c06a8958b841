/*
 * A TypeConverter that turns a string or char into a single char, and turns a value back into its
 * string form.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Silverlight
{
    public class CharConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // The test runs in the IsAssignableFrom direction. So any type that a string or char
            // can be assigned to, such as object, is reported as a convertible source.
            return sourceType.IsAssignableFrom(typeof(string)) || sourceType.IsAssignableFrom(typeof(char));
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType.IsAssignableFrom(typeof(char));
        }

        /// <summary>
        /// Uses the first character of the value's string form. A null value or an empty string
        /// gives null.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value != null)
            {
                string text = value.ToString();
                if (text.Length > 0)
                {
                    return text[0];
                }
            }
            return null;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Returns the string form only when a string can be assigned to the destination type;
            // otherwise returns null.
            if (value != null && destinationType.IsAssignableFrom(typeof(string)))
            {
                return value.ToString();
            }
            return null;
        }

        public CharConverter()
        {
        }
    }
}
