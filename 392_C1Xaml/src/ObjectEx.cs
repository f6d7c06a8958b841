// Joined from the WPF copy (618_C1WPF, C1.WPF.ObjectEx): the member this assembly calls, reading a dotted property
// path of an object through a binding's converter.
using System;
using System.Reflection;
using Windows.UI.Xaml.Data;

namespace C1.Xaml
{
    internal static class ObjectEx
    {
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
    }
}
