// Written for 200 from its caller (C1BulletGraphRenderer.cs): the bullet graph's renderer binds and unbinds the native
// graph's properties with a plain delegate as converter, or none, and the overwrite flag, forms that no part declares
// (the iOS core, 032, takes an IValueConverter). Both go through 032's SetBinding/RemoveBinding, one way, the delegate
// wrapped in 032's DelegateConverter.
using System;
using System.Linq.Expressions;
using C1.iOS.Core;

namespace C1.Xamarin.Forms.Gauge.Platform.iOS
{
    internal static class BindingEx
    {
        public static void SetBinding<T>(this IDependencyObject target, DependencyProperty dp, T source, Expression<Func<T, object>> expr, bool overwriteIfAlreadySet)
            => target.SetBinding(dp, source, expr, null, overwriteIfAlreadySet, BindingMode.OneWay);

        public static void SetBinding<T>(this IDependencyObject target, DependencyProperty dp, T source, Expression<Func<T, object>> expr, Func<object, object> convert, bool overwriteIfAlreadySet)
            => target.SetBinding(dp, source, expr, new DelegateConverter(convert), overwriteIfAlreadySet, BindingMode.OneWay);

        public static void RemoveBinding<T>(this IDependencyObject target, DependencyProperty dp, T source, Expression<Func<T, object>> expr, bool overwriteIfAlreadySet)
            => target.RemoveBinding(dp, source, expr, null, overwriteIfAlreadySet, BindingMode.OneWay);

        public static void RemoveBinding<T>(this IDependencyObject target, DependencyProperty dp, T source, Expression<Func<T, object>> expr, Func<object, object> convert, bool overwriteIfAlreadySet)
            => target.RemoveBinding(dp, source, expr, null, overwriteIfAlreadySet, BindingMode.OneWay);
    }
}
