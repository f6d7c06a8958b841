/*
 * Shows an object in a property grid as its short type name in parentheses while still letting it
 * expand, and refuses to convert it back from text.
 */
using System;
using System.ComponentModel;

internal class TypeDisplayConverter : System.ComponentModel.ExpandableObjectConverter
{
    public override bool CanConvertFrom(
        ITypeDescriptorContext context, Type sourceType)
    {
        if (sourceType == typeof(string))
        {
            return false;
        }

        return base.CanConvertFrom(context, sourceType);
    }

    public override object
    ConvertTo(ITypeDescriptorContext context,
        System.Globalization.CultureInfo culture,
        object value,
        Type destinationType)
    {
        if (destinationType == typeof(string) && value != null)
        {
            string typeName = value.GetType().ToString();

            // Keeps the part after the last dot, so "A.B.Foo" gives "(Foo)"; a name without dots
            // is used whole.
            int index = typeName.LastIndexOf('.');
            if (index != -1)
            {
                typeName = typeName.Substring(index + 1);
            }

            return "(" + typeName + ")";
        }

        // Null values and non-string targets are left to ExpandableObjectConverter.
        return base.ConvertTo(context, culture, value, destinationType);
    }
}
