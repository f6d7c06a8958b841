// Written for the build from its caller (FlexChartBaseRenderer.FinalizeBaseElement): the removal form that repeats
// the arguments of the matching SetBinding, converter included. A binding is told by its source, path and mode, so
// it hands on to the Android core's RemoveBinding with those.
using System;
using System.Linq.Expressions;
using C1.Android.Core;

namespace C1.Xamarin.Forms.Chart.Platform.Android
{
    internal static class BindingEx
    {
        public static void RemoveBinding<T>(this IDependencyObject target, DependencyProperty dp, T source, Expression<Func<T, object>> expr, IValueConverter converter, bool overwriteIfAlreadySet = true, BindingMode mode = BindingMode.OneWay)
        {
            IDependencyObjectEx.RemoveBinding(target, dp, source, expr, mode);
        }
    }
}
