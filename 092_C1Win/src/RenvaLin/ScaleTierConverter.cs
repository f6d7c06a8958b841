/*
 * Gives an expandable ScaleTier a short summary in the property grid and fixes the order of its
 * sub-properties.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Globalization;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	internal class ScaleTierConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(
            ITypeDescriptorContext context, 
            System.Globalization.CultureInfo culture, 
            object value, 
            Type destinationType)
        {
            if (destinationType == null)
                throw new ArgumentNullException("destinationType");

            // Any non-null value is treated as a ScaleTier. A tier that is not visible shows the
            // localized Hidden text; a visible one shows its Units value in parentheses.
            if (destinationType.Equals(typeof(string)) && value != null)
            {
                ScaleTier tier = (ScaleTier)value;
                if (tier.Visible == false)
                    return Strings.Design.Hidden;
                else
                    return "(" + tier.Units.ToString() + ")";
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override PropertyDescriptorCollection GetProperties(
            ITypeDescriptorContext context,
            object value,
            Attribute[] attributes)
        {
            // Among the listed names, Units, Count and Format come first and Visible comes last.
            // Unlisted names follow in the default sort.
            PropertyDescriptorCollection props = base.GetProperties(context, value, attributes);
            if (props != null)
                props = props.Sort(new string[] 
                {
                    "Units",
                    "Count",
                    "Format",
                    "Instant",
                    "Align",
                    "MinWidth",
                    "Visible"
                });

            return props;
        }
    }
}
