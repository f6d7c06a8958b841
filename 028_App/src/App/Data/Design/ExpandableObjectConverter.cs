using System;
using System.ComponentModel;
namespace C1.Data.Design
{
    /// <summary>
    /// Shows an object as its short type name in parentheses and refuses text input.
    /// </summary>
    public class GenericExpandableConverter : ExpandableObjectConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
        {
            // Strings are rejected so the property cannot be typed in. Other source types go to
            // the base converter.
            if (sourceType != typeof (string))
                return base.CanConvertFrom(context, sourceType);
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
                                         object value, System.Type destinationType)
        {
            if (destinationType == null)
                throw new System.ArgumentNullException("destinationType");
            if (destinationType.Equals(typeof (string)) && value != null)
            {
                // Keeps the part after the last dot, so "C1.Data.Foo" shows as "(Foo)". A name
                // without a dot is shown as is, without parentheses.
                string t = value.GetType().ToString();
                int index = t.LastIndexOf('.');
                if (index != -1)
                    return "(" + t.Substring(index + 1) + ")";
                else
                    return t;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Ignores the value and returns whatever DbValueHelper.GetDefaultValue gives for the target
    /// type.
    /// </summary>
    public class UniversalNullValueConverter : System.ComponentModel.TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
        {
            return true;
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
                                         object value, System.Type destinationType)
        {
            return DbValueHelper.GetDefaultValue(destinationType);
        }
    }
}
