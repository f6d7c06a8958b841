// Written from its caller (443's Border names it in its TypeConverter attribute): shows a border in a property grid as
// its text, expandable into its edges and corner radius; an edge is edited there, not typed.
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.BeldaTor
{
    internal class BorderConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Border)
                return value.ToString();
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
