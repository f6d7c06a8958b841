// Written from their callers (ChecklistFilterBase, ThreeStateFilter): the helpers they call, which stand in no part
// in the namespaces the files import.
using System;
using System.Collections;
using System.ComponentModel;

namespace C1.WPF.DataFilter
{
    internal static class DataFilterEx
    {
        /// <summary>
        /// Gets the type of a list's items.
        /// </summary>
        internal static Type GetItemType(this IEnumerable list)
        {
            return C1.Core.TypeEx.GetItemType(list);
        }

        /// <summary>
        /// Gets the index of a value in an array, or -1.
        /// </summary>
        internal static int IndexOf(this object[] array, object value)
        {
            return Array.IndexOf(array, value);
        }
    }

    internal static class ExpressionEx
    {
        /// <summary>
        /// Creates a function that reads a property path (dot-separated) of the items of a type; an empty path gives
        /// the item itself. Each step reads through the item's property descriptors, so rows of a data view work too.
        /// </summary>
        internal static Func<object, object> CreateBindingFunction(Type type, string path)
        {
            if (string.IsNullOrEmpty(path))
                return item => item;
            var names = path.Split('.');
            return item =>
            {
                object value = item;
                foreach (var name in names)
                {
                    if (value == null)
                        return null;
                    var property = TypeDescriptor.GetProperties(value)[name];
                    if (property == null)
                        return null;
                    value = property.GetValue(value);
                }
                return value;
            };
        }
    }
}
