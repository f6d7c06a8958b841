/*
 * Supplies an expandable type converter whose property list is filtered by the edited object
 * itself when that object implements IDynamicConverter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Reflection;


namespace C1.Win.Chart
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ChartStyleConverter : ExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection props = base.GetProperties(context, value, attributes);

            // A null value, or one not implementing the interface, falls through and gets the base
            // list unchanged.
            IDynamicConverter d = value as IDynamicConverter;
            if (d != null)
            {
                var list = new List<PropertyDescriptor>();
                foreach (PropertyDescriptor desc in props)
                {
                    // Kept descriptors stay in base order; if none pass, an empty collection is
                    // returned.
                    if (d.IsBrowsable(desc.Name))
                        list.Add(desc);
                }
                return new PropertyDescriptorCollection(list.ToArray());
            }

            return props;
        }


    }



}
