/*
 * Turns an alignment name such as "Center" into LayoutOptions that do not expand.
 */
using System;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    public class C1LayoutOptionsConverter : TypeConverter
    {
        public override bool CanConvertFrom(Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFromInvariantString(string value)
        {
            // Enum.Parse here is case-sensitive and throws on an unknown name or on null.
            return new LayoutOptions((LayoutAlignment)Enum.Parse(typeof(LayoutAlignment), value), false);
        }
    }
}
