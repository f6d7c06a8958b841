// Joined from the WPF copies (618_C1WPF, 507_C1WPFCore: C1.WPF.ObjectEx): the members this assembly calls, reading a dotted property
// path of an object through a binding's converter.
using System;
using System.Reflection;
using Windows.UI.Xaml.Data;

namespace C1.Xaml
{
    internal static class ObjectEx
    {
        internal static T GetPropertyValue<T>(this object target, string path)
        {
            return GetPropertyValue<T>(target, path, null, null, null);
        }

        internal static T GetPropertyValue<T>(this object target, string path, IValueConverter converter, object converterParameter, string language)
        {
            object value = target;
            if (!string.IsNullOrEmpty(path))
            {
                foreach (var name in path.Split('.'))
                {
                    if (value == null)
                        break;
                    var property = value.GetType().GetRuntimeProperty(name);
                    value = property != null ? property.GetValue(value) : null;
                }
            }
            if (converter != null)
                value = converter.Convert(value, typeof(T), converterParameter, language);
            return value is T ? (T)value : default(T);
        }

        /// <summary>
        /// Sets the property at the end of a dotted path of an object, the value going through a binding's converter
        /// (ConvertBack) first.
        /// </summary>
        internal static void SetPropertyValue<T>(this object target, string path, T value, IValueConverter converter, object converterParameter, string language)
        {
            if (target == null || string.IsNullOrEmpty(path))
            {
                return;
            }
            var names = path.Split('.');
            object owner = target;
            for (int i = 0; i < names.Length - 1 && owner != null; i++)
            {
                var p = owner.GetType().GetRuntimeProperty(names[i]);
                owner = p != null ? p.GetValue(owner) : null;
            }
            if (owner == null)
            {
                return;
            }
            var property = owner.GetType().GetRuntimeProperty(names[names.Length - 1]);
            if (property == null)
            {
                throw new ArgumentException("No property " + path + " on " + target.GetType().Name);
            }
            object v = value;
            if (converter != null)
            {
                v = converter.ConvertBack(v, property.PropertyType, converterParameter, language);
            }
            property.SetValue(owner, v);
        }
    }
}
