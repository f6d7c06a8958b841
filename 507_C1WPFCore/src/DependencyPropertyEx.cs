/*
 * Registers WPF dependency properties from typed callbacks, so callers receive the owner as C and
 * the old and new values as P instead of raw event arguments. Most overloads fill in defaults and
 * hand on to the full Register, which builds FrameworkPropertyMetadata. The coerce overload builds
 * plain PropertyMetadata and sets no validation.
 */
using System;
using System.Windows;
using PropertyChangedCallback = System.Windows.PropertyChangedCallback;

namespace C1.WPF.Core
{
    internal static class DependencyPropertyEx
    {
        /// <summary>
        /// The changing and changed callbacks both run from the single WPF changed callback,
        /// changing first, so both run after the new value is already stored. With no
        /// validateCallback, every value passes validation.
        /// </summary>
        public static DependencyProperty Register<C, P>(string propertyName, P defaultValue, Action<C, P, P> propertyChanging = null, Action<C, P, P> propertyChanged = null, Func<P, bool> validateCallback = null, bool bindsTwoWayByDefault = false)
            where C : DependencyObject
        {
            return DependencyProperty.Register(propertyName, typeof(P), typeof(C), new FrameworkPropertyMetadata(defaultValue, bindsTwoWayByDefault ? FrameworkPropertyMetadataOptions.BindsTwoWayByDefault : FrameworkPropertyMetadataOptions.None, (d, e) =>
            {
                propertyChanging?.Invoke(d as C, (P)e.OldValue, (P)e.NewValue);
                propertyChanged?.Invoke(d as C, (P)e.OldValue, (P)e.NewValue);
            }), o =>
            {
                return validateCallback?.Invoke((P)o) ?? true;
            });
        }

        // The forms the other copies' callers use (no default value; onChanged/onValidate; a coerce callback
        // and a changed callback), each handing on to the registration above.

        /// <summary>
        /// Registers a property with its changing and changed callbacks and whether it binds two-way by default (the
        /// menus' call, with no validation).
        /// </summary>
        public static DependencyProperty Register<C, P>(string propertyName, P defaultValue, Action<C, P, P> propertyChanging, Action<C, P, P> propertyChanged, bool bindsTwoWayByDefault)
            where C : DependencyObject
        {
            return Register<C, P>(propertyName, defaultValue, propertyChanging, propertyChanged, null, bindsTwoWayByDefault);
        }

        public static DependencyProperty Register<C, P>(string propertyName)
            where C : DependencyObject
        {
            // default(P) is null for reference types and zero for value types, and no callbacks
            // are attached.
            return Register<C, P>(propertyName, default(P), null, null, null, false);
        }

        public static DependencyProperty Register<C, P>(string propertyName, P defaultValue, Action<C, P, P> onChanged)
            where C : DependencyObject
        {
            return Register<C, P>(propertyName, defaultValue, null, onChanged, null, false);
        }

        public static DependencyProperty Register<C, P>(string propertyName, P defaultValue, Action<C, P, P> onChanged, Func<P, bool> onValidate)
            where C : DependencyObject
        {
            return Register<C, P>(propertyName, defaultValue, null, onChanged, onValidate, false);
        }

        public static DependencyProperty Register<C, P>(string propertyName, P defaultValue, CoerceValueCallback defaultCoerceValueCallback, Action<C, P, P> propertyChangedCallback)
            where C : DependencyObject
        {
            // WPF runs the coerce callback before it raises the change, so the typed callback sees
            // the coerced new value.
            return DependencyProperty.Register(propertyName, typeof(P), typeof(C), new PropertyMetadata(defaultValue,
                (d, e) => propertyChangedCallback?.Invoke(d as C, (P)e.OldValue, (P)e.NewValue), defaultCoerceValueCallback));
        }
    }
}
