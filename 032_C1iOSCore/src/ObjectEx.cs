// Written from its callers (DependencyProperty's bindings): no iOS part declares it. Reads and writes a
// source's value along a property path, over the C1.Core path expressions that 023_C1CollectionView builds.
using System.Linq.Expressions;
using C1.Core;

namespace C1.iOS.Core
{
    internal static class ObjectEx
    {
        /// <summary>
        /// A null target gives default(T); an empty path gives the target itself.
        /// </summary>
        internal static T GetPropertyValue<T>(this object target, string path)
        {
            if (target == null)
                return default(T);
            if (string.IsNullOrEmpty(path))
                return target is T t ? t : default(T);
            var p = Expression.Parameter(target.GetType(), "o");
            var body = Expression.Convert(p.GetPropertyPathExpression(path), typeof(object));
            var value = Expression.Lambda(body, p).Compile().DynamicInvoke(target);
            return value == null ? default(T) : (T)value;
        }

        /// <summary>
        /// Reads the value along the path, through the converter when one is given.
        /// </summary>
        internal static T GetPropertyValue<T>(this object target, string path, IValueConverter converter)
        {
            var value = target.GetPropertyValue<object>(path);
            if (converter != null)
                value = converter.Convert(value, typeof(T), null, null);
            return value == null ? default(T) : (T)value;
        }

        /// <summary>
        /// Sets the last property of the path on the object that the rest of the path reads.
        /// </summary>
        internal static void SetPropertyValue(this object target, string path, object value)
        {
            var dot = path.LastIndexOf('.');
            var owner = dot < 0 ? target : target.GetPropertyValue<object>(path.Substring(0, dot));
            if (owner == null)
                return;
            owner.GetType().GetProperty(path.Substring(dot + 1)).SetValue(owner, value);
        }
    }
}
