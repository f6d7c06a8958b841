// Written from its caller (the table source's cells, C1TableViewSource): no Mac part declares it. Reads a cell's value
// along a property path as text and writes edited text back, through the table's value converter; the path itself
// goes over the C1.Core path expressions that 023_C1CollectionView builds (as the iOS core's ObjectEx does).
using System.Linq.Expressions;
using C1.Core;

namespace C1.Mac.Core
{
    internal static class ObjectEx
    {
        /// <summary>
        /// The value along the path, converted to T by the converter (a null target gives default(T)).
        /// </summary>
        internal static T GetPropertyValue<T>(this object target, string path, IValueConverter converter)
        {
            object value = null;
            if (target != null)
            {
                var p = Expression.Parameter(target.GetType(), "o");
                var body = Expression.Convert(p.GetPropertyPathExpression(path), typeof(object));
                value = Expression.Lambda(body, p).Compile().DynamicInvoke(target);
            }
            if (converter != null)
                value = converter.Convert(value, typeof(T), null, null);
            return value == null ? default(T) : (T)value;
        }

        /// <summary>
        /// Sets the last property of the path, on the object that the rest of the path reads, to the value converted
        /// back to the property's type; a value the converter can't take throws.
        /// </summary>
        internal static void SetPropertyValue(this object target, string path, object value, IValueConverter converter)
        {
            var dot = path.LastIndexOf('.');
            var owner = dot < 0 ? target : target.GetPropertyValue<object>(path.Substring(0, dot), null);
            if (owner == null)
                return;
            var property = owner.GetType().GetProperty(path.Substring(dot + 1));
            if (converter != null)
                value = converter.ConvertBack(value, property.PropertyType, null, null);
            property.SetValue(owner, value);
        }
    }
}
