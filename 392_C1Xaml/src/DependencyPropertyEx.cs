/*
 * Registers dependency properties with typed callbacks. The property name can come from a lambda
 * such as x => x.Prop, and both overloads register the property on owner type C with value type P.
 * One PropertyMetadata callback casts the sender to C and the old and new values to P, then calls
 * the changing action and then the changed action, skipping either one when it is null.
 */
using System;
using System.Linq.Expressions;
using Windows.UI.Xaml;

namespace C1.Xaml
{
    #region DependencyPropertyEx
    internal static class DependencyPropertyEx
    {
        public static DependencyProperty Register<C, P>(Expression<Func<C, P>> expr, P defaultValue, Action<C, P, P> propertyChanging = null, Action<C, P, P> propertyChanged = null) where C : DependencyObject
        {
            // GetPropertyPath turns the lambda into the property name, which is then passed to the
            // string overload.
            return DependencyPropertyEx.Register(expr.GetPropertyPath(), defaultValue, propertyChanging, propertyChanged);
        }

        public static DependencyProperty Register<C, P>(string propertyName, P defaultValue, Action<C, P, P> propertyChanging = null, Action<C, P, P> propertyChanged = null) 
            where C : DependencyObject
        {
            return DependencyProperty.Register(
                propertyName,
                typeof(P),
                typeof(C),
                new PropertyMetadata(defaultValue,
                (d, a) =>
                {
                    // Both actions run after the value has already changed; "changing" is only
                    // called first and cannot block or alter the new value.
                    propertyChanging?.Invoke(d as C, (P)a.OldValue, (P)a.NewValue);
                    propertyChanged?.Invoke(d as C, (P)a.OldValue, (P)a.NewValue);
                }));
        }

        public static object GetDefaultValue(this DependencyProperty property, Type type)
        {
            return property.GetMetadata(type).DefaultValue;
        }
    }
    #endregion
}
