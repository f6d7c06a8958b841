using System;
using System.Linq.Expressions;

namespace C1.Android.Core
{
    /// <summary>
    /// Defines the extension methods for the <see cref="IDependencyObject"/> interface.
    /// </summary>
    static class IDependencyObjectEx
    {
        /// <summary>
        /// Setting the Binding of <see cref="IDependencyObject"/>, <see cref="DependencyProperty"/>.
        /// </summary>
        /// <typeparam name="T">Type of source object</typeparam>
        /// <param name="target">Target object to set binding.</param>
        /// <param name="dp">The dependency property.</param>
        /// <param name="source">Source object of the binding</param>
        /// <param name="expr">Expression for the source property</param>
        /// <param name="converter">Optional - Value converter to use</param>
        /// <param name="overwriteIfAlreadySet">Optional - Overwrite the binding if already set, <c>true</c> by default.</param>
        /// <param name="mode">Binding mode: default is `OneWay`</param>
        public static void SetBinding<T>(this IDependencyObject target, DependencyProperty dp, T source, Expression<Func<T, object>> expr, IValueConverter converter = null, bool overwriteIfAlreadySet = true, BindingMode mode = BindingMode.OneWay)
        {
            // The property path is taken from the expression rather than a string, and the
            // converter and mode are passed through unchanged to the new Binding.
            dp.SetBinding(target, new Binding()
            {
                Source = source,
                Path = expr.GetPropertyPath(),
                Converter = converter,
                Mode = mode
            });
        }

        /// <summary>
        /// Setting the Binding of <see cref="IDependencyObject"/>, <see cref="DependencyProperty"/>, converting the values
        /// with delegates (the renderers of the Xamarin.Forms controls).
        /// </summary>
        public static void SetBinding<T>(this IDependencyObject target, DependencyProperty dp, T source, Expression<Func<T, object>> expr, Func<object, object> convert, Func<object, object> convertBack = null, BindingMode mode = BindingMode.OneWay)
        {
            target.SetBinding(dp, source, expr, new DelegateConverter(convert, convertBack), mode: mode);
        }

        /// <summary>
        /// Setting the Binding of <see cref="IDependencyObject"/>, <see cref="DependencyProperty"/> to the property that
        /// the expression reads (<c>() => model.Value</c>: source model, path Value), converting with the delegate;
        /// <paramref name="convert"/> also converts the target's changes back to the source (a two-way binding).
        /// </summary>
        public static void SetBinding<T>(this IDependencyObject target, DependencyProperty dp, Expression<Func<T>> expr, Func<object, object> converter = null, bool convert = false)
        {
            var body = expr.Body is UnaryExpression u ? u.Operand : expr.Body;
            var member = (MemberExpression)body;
            dp.SetBinding(target, new Binding()
            {
                Source = Expression.Lambda(member.Expression).Compile().DynamicInvoke(),
                Path = member.Member.Name,
                Converter = converter == null ? null : new DelegateConverter(converter),
                Mode = convert ? BindingMode.TwoWay : BindingMode.OneWay
            });
        }

        /// <summary>
        /// Remove the Binding from <see cref="IDependencyObject"/>, <see cref="DependencyProperty"/>.
        /// </summary>
        /// <typeparam name="T">Type of source object</typeparam>
        /// <param name="target">Target object</param>
        /// <param name="dp">The dependency property.</param>
        /// <param name="source">Source object of the binding</param>
        /// <param name="expr">Expression for the source property</param>
        /// <param name="mode">Binding mode: default is `OneWay`</param>
        public static void RemoveBinding<T>(this IDependencyObject target, DependencyProperty dp, T source, Expression<Func<T, object>> expr, BindingMode mode = BindingMode.OneWay)
        {
            // A fresh Binding is built for removal, and Binding.Equals compares only Mode, Source
            // and Path. The converter is not set here, so pass the same source, expression and
            // mode that were used when setting the binding.
            dp.RemoveBinding(target, new Binding()
            {
                Source = source,
                Path = expr.GetPropertyPath(),
                Mode = mode
            });
        }

        /// <summary>
        /// Remove the Binding set with a converter, given the SetBinding call's arguments (the converter and the
        /// overwrite flag do not tell bindings apart).
        /// </summary>
        public static void RemoveBinding<T>(this IDependencyObject target, DependencyProperty dp, T source, Expression<Func<T, object>> expr, IValueConverter converter, bool overwriteIfAlreadySet = true, BindingMode mode = BindingMode.OneWay) => RemoveBinding(target, dp, source, expr, mode);
    }
}
