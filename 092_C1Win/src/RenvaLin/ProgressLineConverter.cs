/*
 * Shows a ProgressLine's sub-properties in a fixed order in the property grid. The listed names
 * come first in that order, and any others follow in the collection's default sort.
 */
using System;
using System.ComponentModel;

namespace C1.Win.RenvaLin
{
	internal class ProgressLineConverter : GenericExpandableConverter
    {
        public override PropertyDescriptorCollection GetProperties(
            ITypeDescriptorContext context,
            object value,
            Attribute[] attributes)
        {
            PropertyDescriptorCollection props = base.GetProperties(context, value, attributes);
            if (props != null)
                props = props.Sort(new string[] 
                {
                    "StatusDate",
                    "LineStyle",
                    "LineColor",
                    "UseAntialiasing",
                    "PointShape",
                    "PointColor",
                    "Visible"
                });

            return props;
        }
    }
}
