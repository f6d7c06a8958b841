/*
 * Exposes the properties that a list or an item describes through the component model as
 * PropertyInfo lists, and reads one named value from such an item. Each method always sets its out
 * result and returns true only when the input supplies property descriptors; otherwise the list
 * stays empty or the value is null.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Collections.Generic;
using System.Windows;

namespace C1.WPF
{
    internal class PropertyInfoProvider
    {


        public static bool GetCustomTypeDescriptorProperties(object list, out List<PropertyInfo> props)
        {
            props = new List<PropertyInfo>();

            var typedList = list as System.ComponentModel.ITypedList;
            // A DataTable that is not itself an ITypedList is read through its DefaultView, whose
            // descriptors give the table's columns.
            if (typedList == null && list is System.Data.DataTable)
            {
                typedList = (list as System.Data.DataTable).DefaultView;
            }
            if (typedList != null)
            {
                var props_pd = typedList.GetItemProperties(null);
                foreach (PropertyDescriptor pd in props_pd)
                {
                    // The descriptor is wrapped with a null type, unlike the per-item method,
                    // which passes the item's runtime type.
                    props.Add(new CustomPropertyInfo(null, pd) as PropertyInfo);
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool GetCustomTypeDescriptorPropertiesFromItem(object item, out List<PropertyInfo> props)
        {
            props = new List<PropertyInfo>();
            var ctd = item as System.ComponentModel.ICustomTypeDescriptor;
            if (ctd != null)
            {
                Type type=item.GetType();
                var pis = ctd.GetProperties();
                foreach (PropertyDescriptor pi in pis)
                {
                    props.Add(new CustomPropertyInfo(type, pi) as PropertyInfo);
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool GetPropertyValue(object item, string propertyName, out object value)
        {
            var ctd = item as System.ComponentModel.ICustomTypeDescriptor;
            if (ctd != null)
            {
                var pis = ctd.GetProperties();
                foreach (PropertyDescriptor pi in pis)
                {
                    // Names match case-sensitively and the first match wins; an unknown name falls
                    // through to null and false.
                    if (pi.Name == propertyName)
                    {
                        value = pi.GetValue(item);
                        return true;
                    }
                }
            }
            value = null;
            return false;
        }
    }
}
