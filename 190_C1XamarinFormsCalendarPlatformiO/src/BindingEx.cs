// Written for 190 from its caller (C1CalendarRenderer.iOS.cs): the renderer binds the native calendar's properties as
// BindToProperty(dp, source, expr, converter:, updateMode:) and unbinds each by property and source alone, a form that
// no part declares. Both go through the iOS core's bindings (032's SetBinding/RemoveBinding); the bindings made are
// remembered per target so that UnbindProperty can remove them without the expression.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using C1.iOS.Core;

namespace C1.Xamarin.Forms.Calendar.Platform.iOS
{
    internal static class BindingEx
    {
        private sealed class Made
        {
            public DependencyProperty Property;
            public object Source;
            public Action Remove;
        }

        private static readonly ConditionalWeakTable<IDependencyObject, List<Made>> _made = new ConditionalWeakTable<IDependencyObject, List<Made>>();

        public static void BindToProperty<T>(this IDependencyObject target, DependencyProperty dp, T source, Expression<Func<T, object>> expr,
            IValueConverter converter = null, BindingMode updateMode = BindingMode.OneWay)
        {
            target.SetBinding(dp, source, expr, converter, true, updateMode);
            _made.GetOrCreateValue(target).Add(new Made
            {
                Property = dp,
                Source = source,
                Remove = () => target.RemoveBinding(dp, source, expr, converter, true, updateMode)
            });
        }

        public static void UnbindProperty(this IDependencyObject target, DependencyProperty dp, object source)
        {
            if (!_made.TryGetValue(target, out var made))
                return;
            for (int i = made.Count - 1; i >= 0; i--)
            {
                if (made[i].Property == dp && ReferenceEquals(made[i].Source, source))
                {
                    made[i].Remove();
                    made.RemoveAt(i);
                }
            }
        }
    }
}
