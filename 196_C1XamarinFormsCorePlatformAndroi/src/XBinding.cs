// Written for the build from their callers (202's column header and group row cell renderers): the Forms-side forms
// of the Android core's SetBinding/RemoveBinding, which bind a native cell's dependency property to a Forms
// element's property, converting with a delegate (convertFrom) or a value converter. They hand on to the Android
// core's IDependencyObjectEx.
using System;
using System.Linq.Expressions;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
    using global::C1.Android.Core;
    using IDependencyObject = global::C1.Android.Core.IDependencyObject;
    using IValueConverter = global::C1.Android.Core.IValueConverter;
    using DelegateConverter = global::C1.Android.Core.DelegateConverter;

    internal static class XBinding
    {
        /// <summary>Binds <paramref name="dp"/> to the property <paramref name="expr"/> reads, converting its values with <paramref name="convertFrom"/> when given.</summary>
        public static void SetBinding<TTarget, T>(this TTarget target, DependencyProperty dp, T source, Expression<Func<T, object>> expr, Func<object, object> convertFrom = null, BindingMode mode = BindingMode.OneWay)
            where TTarget : IDependencyObject
        {
            IDependencyObjectEx.SetBinding(target, dp, source, expr, convertFrom == null ? null : new DelegateConverter(convertFrom), mode: mode);
        }

        /// <summary>Binds <paramref name="dp"/> to the property <paramref name="expr"/> reads through <paramref name="valueConverter"/> (none when null).</summary>
        public static void SetBinding<TTarget, T>(this TTarget target, DependencyProperty dp, T source, Expression<Func<T, object>> expr, IValueConverter valueConverter, BindingMode mode = BindingMode.OneWay)
            where TTarget : IDependencyObject
        {
            IDependencyObjectEx.SetBinding(target, dp, source, expr, valueConverter, mode: mode);
        }

        /// <summary>Removes the binding set with the same source, expression and mode.</summary>
        public static void RemoveBinding<TTarget, T>(this TTarget target, DependencyProperty dp, T source, Expression<Func<T, object>> expr, BindingMode mode = BindingMode.OneWay)
            where TTarget : IDependencyObject
        {
            IDependencyObjectEx.RemoveBinding(target, dp, source, expr, mode);
        }
    }
}
