/*
 * A string converter whose reading side either returns the text as it is or discards it, depending
 * on the constructor flag.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.WPF.Core
{
    internal class StringToObjectConverter : StringTypeConverter
    {
        private readonly Boolean _convertFromStringToString;

        public StringToObjectConverter(bool convertFromStringToString)
        {
            _convertFromStringToString = convertFromStringToString;
        }

        public override object ConvertFromString(ITypeDescriptorContext context, CultureInfo culture, string text)
        {
            // The base ConvertFrom passes value.ToString(), or an empty string for null; this
            // returns that text or null.
            return _convertFromStringToString ? text : null;
        }

        public override string ConvertToString(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return value == null ? string.Empty : value.ToString();
        }
    }
}
