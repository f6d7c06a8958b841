// Written from its caller (443's CornerRadius names it in its TypeConverter attribute): shows a corner radius in a
// property grid as its eight radii, expandable, and reads it back from that text or from one number for all radii.
using System;
using System.ComponentModel;
using System.Globalization;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.BeldaTor
{
    internal class CornerRadiusConverter : ExpandableObjectConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var s = value as string;
            if (s == null)
                return base.ConvertFrom(context, culture, value);
            CornerRadius cr;
            if (C1Serializer.TryCornerRadiusFromString(s, out cr))
                return cr;
            double all;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out all))
                return new CornerRadius(all);
            throw new FormatException(string.Format(DevStrings.InvalidString, s, typeof(CornerRadius)));
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is CornerRadius)
                return C1Serializer.CornerRadiusToString((CornerRadius)value);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
