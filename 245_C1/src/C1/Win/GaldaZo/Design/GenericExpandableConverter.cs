/*
 * Converter for expandable sub-objects. It rejects conversion from text and shows any non-null
 * value as its runtime type's name after the last dot.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.GaldaZo.Design
{
    internal class GenericExpandableConverter : ExpandableObjectConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // String sources are refused, so the value cannot be typed in; other source types
            // defer to the base converter.
            return !(sourceType == typeof(string)) && base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            if (destinationType.Equals(typeof(string)) && value != null)
            {
                // Example: a value of type "A.B.Widget" displays as "Widget", and a name with no
                // dot is returned whole.
                string str = value.GetType().ToString();
                int index = str.LastIndexOf('.');
                if (index != -1)
                    return str.Substring(index + 1);
                return str;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
