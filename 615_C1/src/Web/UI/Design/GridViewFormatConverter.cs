/*
 * Type converters for C1GridView design-time properties. The two StringListConverter subclasses
 * pass fixed lists to SetList: numeric and percent format strings such as {0:#,##0.00}, and group
 * header texts. C1GridViewObjectConverter shows an empty string as the value's text while keeping
 * the object expandable in the property grid.
 */
using System.ComponentModel;

namespace C1.Web.UI.Design
{
    class C1GridViewFormatConverter : StringListConverter
    {
        public C1GridViewFormatConverter()
        {
            SetList(false, "{0:c}",
              "{0:#}",
              "{0:0}",
              "{0:0.00}",
              "{0:#,##0.00}",
              "{0:0%}",
              "{0:0.00%}");
        }
    }

    class C1GridViewGroupTextConverter : StringListConverter
    {
        public C1GridViewGroupTextConverter()
        {
            SetList(false, "{1}: {0}",
              "Summary for <b>{0}</b>",
              "Custom");
        }
    }

    class C1GridViewObjectConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return string.Empty;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
