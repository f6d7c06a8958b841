/*
 * Registers WPF dependency properties whose change callback hands typed owner, old value and new
 * value to optional delegates. The expression overload turns a lambda such as c => c.Header into a
 * property name and forwards to the string overload. That overload builds one metadata callback
 * which casts both values to P and calls the changing delegate before the changed one.
 */
namespace C1.WPF
{
    using System;
    using System.Linq.Expressions;
    using System.Windows;
    using SmartAssembly.Attributes;

    [DoNotObfuscateType]
    static class DependencyPropertyEx
    {
        public static DependencyProperty Register<C, P>(Expression<Func<C, P>> expr, P defaultValue, Action<C, P, P> propertyChanging = null, Action<C, P, P> propertyChanged = null) where C : DependencyObject
        {
            return Register<C, P>(ExpressionEx.GetPropertyPath(expr), defaultValue, propertyChanging, propertyChanged);
        }

        public static DependencyProperty Register<C, P>(string propertyName, P defaultValue, Action<C, P, P> propertyChanging = null, Action<C, P, P> propertyChanged = null) where C : DependencyObject
        {
            return DependencyProperty.Register(propertyName, typeof(P), typeof(C), new PropertyMetadata(defaultValue, (d, a) =>
            {
                // Either delegate may be null; when both are null the callback still runs but does
                // nothing.
                if (propertyChanging != null)
                    propertyChanging(d as C, (P)a.OldValue, (P)a.NewValue);

                if (propertyChanged != null)
                    propertyChanged(d as C, (P)a.OldValue, (P)a.NewValue);
            }));
        }
    }
}
