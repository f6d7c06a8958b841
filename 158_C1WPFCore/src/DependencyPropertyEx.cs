/*
 * Wraps DependencyProperty.Register so that lambdas typed by owner and value can serve as the
 * change and validation callbacks.
 */
using System;
using System.Windows;

namespace C1.WPF.Core
{
    internal static class DependencyPropertyEx
    {
        public static DependencyProperty Register<C, P>(string propertyName, P defaultValue, Action<C, P, P> propertyChanging = null, Action<C, P, P> propertyChanged = null, Func<P, bool> validateCallback = null, bool bindsTwoWayByDefault = false)
            where C : DependencyObject
        {
            // Both callbacks run inside WPF's changed notification, after the new value is stored;
            // "changing" only runs first.
            void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs a)
            {
                propertyChanging?.Invoke(d as C, (P)a.OldValue, (P)a.NewValue);
                propertyChanged?.Invoke(d as C, (P)a.OldValue, (P)a.NewValue);
            }

            // With no validation callback, every value is accepted.
            bool Validate(object o)
            {
                return validateCallback?.Invoke((P)o) ?? true;
            }

            return DependencyProperty.Register(
                propertyName,
                typeof(P),
                typeof(C),
                new FrameworkPropertyMetadata(
                    defaultValue,
                    bindsTwoWayByDefault ? FrameworkPropertyMetadataOptions.BindsTwoWayByDefault : FrameworkPropertyMetadataOptions.None,
                    OnChanged),
                Validate);
        }
    }
}
