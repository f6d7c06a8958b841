// Written from its caller (464's C1MultiSelect names it in its StringConverter marks): converts a property's
// value of type T to and from the string that XAML or a designer gives, through T's own type converter.
using System;
using System.ComponentModel;
using System.Globalization;
using C1.WPF.Core;

namespace C1.WPF.Input
{
    internal class TypedStringConverter<T> : StringTypeConverter
    {
        public override object ConvertFromString(ITypeDescriptorContext context, CultureInfo culture, string text)
        {
            if (typeof(T) == typeof(object) || typeof(T) == typeof(string))
                return text;
            return TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(context, culture, text);
        }

        public override string ConvertToString(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return value == null ? null : Convert.ToString(value, culture);
        }
    }
}
