/*
 * Reflection and DataAnnotations helpers that describe an item's properties for the input panel:
 * property lists, display names, auto-generation, order and editability. Every attribute is read
 * from the PropertyInfo behind each ItemPropertyInfo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using C1.Xaml;

namespace C1.Xaml.InputPanel
{
    internal class PropertyHelper
    {
        internal static List<ItemPropertyInfo> GetItemProperties(object item)
        {
            List<ItemPropertyInfo> items = new List<ItemPropertyInfo>();
            if (item == null)
            {
                return items;
            }

            Type type = item.GetType();
            if (type!=null)
            {
                // GetProperties with no flags returns the public instance and static properties of
                // the runtime type; a null item gives an empty list.
                PropertyInfo[] properties = type.GetProperties();
                foreach (PropertyInfo pi in properties)
                {
                    items.Add(new ItemPropertyInfo(pi.Name, pi.PropertyType, pi));
                }
                return items;
            }
            return items;
        }

        internal static List<T> GetCustomAttribute<T>(ItemPropertyInfo propertyInfo)
            where T : Attribute
        {
            List<T> childAttributes = new List<T>();
            // Attributes are read, inherited ones included, only when the descriptor is a
            // PropertyInfo; any other descriptor yields an empty list.
            if (propertyInfo.Descriptor is PropertyInfo)
            {
                PropertyInfo prop = propertyInfo.Descriptor as PropertyInfo;
                childAttributes.AddRange(prop.GetCustomAttributes(typeof(T), true).OfType<T>());
            }
            return childAttributes;
        }

        internal static string GetDisplayName(ItemPropertyInfo propertyInfo)
        {
            DisplayAttribute display = GetCustomAttribute<DisplayAttribute>(propertyInfo).FirstOrDefault();
            if (display != null)
            {
                // ShortName wins when set; otherwise Name is used as given, and without the
                // attribute the property name is used.
                if (!string.IsNullOrEmpty(display.ShortName))
                {
                    return display.ShortName;
                }
                return display.Name;
            }
            return propertyInfo.Name;
        }

        internal static bool GetAutoGenerateField(ItemPropertyInfo propertyInfo)
        {
            var displayAttribute = GetCustomAttribute<DisplayAttribute>(propertyInfo).FirstOrDefault();
            if (displayAttribute ==null)
            {
                return true;
            }
            bool isAutoGenerateField = true;
            try
            {
                bool? value = displayAttribute.GetAutoGenerateField();
                // A missing attribute, an unset value or an exception from the getter all mean the
                // field is generated.
                isAutoGenerateField = value!=null && value != null ? value.Value : true;
            }
            catch { }
            return isAutoGenerateField;
        }

        internal static int GetOrder(ItemPropertyInfo propertyInfo)
        {
            var displayAttribute = GetCustomAttribute<DisplayAttribute>(propertyInfo).FirstOrDefault();
            if (displayAttribute ==null)
            {
                return -1;
            }
            int order = -1;
            try
            {
                int? value = displayAttribute.GetOrder();
                // -1 stands for no order, whether the attribute is missing, unset or its getter
                // throws.
                order = value != null && value != null ? value.Value : -1;
            }
            catch { }
            return order;
        }

        internal static bool? GetEditable(ItemPropertyInfo propertyInfo)
        {
            EditableAttribute ed = GetCustomAttribute<EditableAttribute>(propertyInfo).FirstOrDefault();
            if (ed != null)
            {
                // Null means there is no Editable attribute, so GetBindingMode keeps the setter
                // check.
                return ed.AllowEdit;
            }
            return null;
        }
    }
}
