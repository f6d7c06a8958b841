/*
 * Registers dependency properties with typed change callbacks, taking the name either as a string
 * or from a property expression via GetPropertyPath, and reads a property's default value for a
 * given owner type.
 */
using System;
using System.Linq.Expressions;
using Windows.UI.Xaml;

namespace C1.UWP.Core
{
    internal static class DependencyPropertyEx
    {
        public static DependencyProperty Register<C, P>(Expression<Func<C, P>> property, P defaultValue, Action<C, P, P> propertyChanging = null, Action<C, P, P> propertyChanged = null)
            where C : DependencyObject
        {
            var propertyName = property.GetPropertyPath<C, P>();
            return Register(propertyName, defaultValue, propertyChanging, propertyChanged);
        }

        public static DependencyProperty Register<C, P>(string propertyName, P defaultValue, Action<C, P, P> propertyChanging = null, Action<C, P, P> propertyChanged = null)
            where C : DependencyObject
        {
            return DependencyProperty.Register(propertyName, typeof(P), typeof(C), new PropertyMetadata(
                defaultValue,
                (d, a) =>
                {
                    // Both callbacks run from the same changed notification, so the changing one
                    // also runs after the new value is stored, and always before the changed one.
                    propertyChanging?.Invoke(d as C, (P)a.OldValue, (P)a.NewValue);
                    propertyChanged?.Invoke(d as C, (P)a.OldValue, (P)a.NewValue);
                }));
        }

        public static object GetDefaultValue(this DependencyProperty property, Type type)
        {
            return property.GetMetadata(type).DefaultValue;
        }
    }
}
