/*
 * Binds a dependency property of an element to a source property named by a path string or by an
 * expression, optionally leaving existing local values and style setters in effect, and sets
 * DataContext.
 */
using System;
using System.Linq.Expressions;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;

namespace C1.UWP.Core
{
    public static class FrameworkElementEx
    {
        /// <summary>
        /// The same object is passed as ConverterParameter on every binding made here.
        /// </summary>
        static object _bindingMarker = new object();

        internal static void SetBinding<T>(this FrameworkElement target, DependencyProperty dp, T source, Expression<Func<T, object>> expr, IValueConverter converter = null, bool overwriteIfAlreadySet = true, BindingMode mode = BindingMode.OneWay)
        {
            target.SetBinding(dp, source, expr.GetPropertyPath<T, object>(), converter, overwriteIfAlreadySet, mode);
        }
        static void SetBinding(this FrameworkElement target, DependencyProperty dp, object source, string sourcePropertyName, IValueConverter converter, bool overwriteIfAlreadySet = true, BindingMode mode = BindingMode.OneWay)
        {
            var currentValue = target.ReadLocalValue(dp);
            // A binding is made when overwriting is allowed, when it is two-way, or when the
            // property has no local value yet; otherwise the existing local value is kept.
            if (overwriteIfAlreadySet || mode == BindingMode.TwoWay || (object)currentValue == DependencyProperty.UnsetValue)
            {
                var binding = new Binding
                {
                    Path = new PropertyPath(sourcePropertyName),
                    Mode = mode,
                    Source = source,
                    Converter = converter,
                    ConverterParameter = _bindingMarker,
                };
                target.SetBinding(dp, binding);

                // When not overwriting a one-way binding, a Style setter for the property, on the
                // style or any BasedOn ancestor, wins: the binding just set is cleared again so
                // the style value shows.
                if (!overwriteIfAlreadySet && mode != BindingMode.TwoWay && StyleContainsDP(target.Style, dp))
                {
                    target.ClearValue(dp);
                }
            }
        }
        static bool StyleContainsDP(Style style, DependencyProperty dp)
        {
            // Walks the BasedOn chain until a style sets the property or the chain ends in null.
            return style != null && (style.Contains(dp) || StyleContainsDP(style.BasedOn, dp));
        }

        internal static void SetDataContext(this FrameworkElement elem, object dataContext)
        {
            elem.DataContext = dataContext;
        }
    }
}
