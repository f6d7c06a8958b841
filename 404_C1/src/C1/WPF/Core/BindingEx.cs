/*
 * Extension helpers that build WPF bindings from property-path strings or lambda expressions and
 * attach them to elements. Expression overloads turn the lambda into a path with GetPropertyPath
 * and then share the string-based code. The SetBinding overloads can refuse to replace an existing
 * local value. A binding stamped with the shared marker object is the exception, so bindings made
 * here can be refreshed while values set elsewhere stay.
 */
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace C1.WPF.Core
{
    static class BindingEx
    {
        /// <summary>
        /// Evaluates the binding's path against source once through ObjectEx.GetPropertyValue,
        /// passing the binding's converter, parameter and culture, without attaching it to any
        /// element.
        /// </summary>
        public static object Execute<T>(this Binding binding, object source)
            where T: class
        {
            CultureInfo culture = binding.ConverterCulture;
            return ObjectEx.GetPropertyValue<T>(source, binding.Path.Path, binding.Converter, binding.ConverterParameter, culture);
        }

        /// <summary>
        /// Fills in an existing binding and returns it for chaining; a null converter argument
        /// keeps whatever converter the binding already had.
        /// </summary>
        public static Binding From<T>(this Binding binding, T source, Expression<System.Func<T, object>> expr, IValueConverter converter = null)
        {
            binding.Source = source;
            binding.Path = new PropertyPath(expr.GetPropertyPath());
            if (converter != null)
                binding.Converter = converter;

            return binding;
        }

        /// <summary>
        /// Sets only the path and leaves Source as it was.
        /// </summary>
        public static Binding From<T>(this Binding binding, Expression<System.Func<T, object>> expr)
        {
            binding.Path = new PropertyPath(expr.GetPropertyPath());
            return binding;
        }

        // Requests that source.sourceDProperty be bound to the targetPropertyPath of target.
        // Example: source.Bind ( Label.ContentProperty, this, nameof(this.Value) )
        // Binds the content of a Label named "source" to the current Widget's Value property.
        internal static void Bind(this FrameworkElement source, DependencyProperty sourceDProperty, FrameworkElement target, string targetPropertyPath)
        {
            var b = new Binding();
            b.Path = new PropertyPath(targetPropertyPath);
            b.Mode = BindingMode.TwoWay;
            b.Source = target;

            // The element passed as source receives the binding, and target becomes its Source, so
            // edits flow both ways between them.
            source.SetBinding((DependencyProperty)sourceDProperty, b);
        }

        //Binds the target's dependency property to the source's property
        public static void SetBinding<T>(this FrameworkElement target, DependencyProperty dp, T source, Expression<System.Func<T, object>> expr,
            IValueConverter converter = null, bool overwriteIfAlreadySet = false)
        {
            var sourcePropertyName = expr.GetPropertyPath();

            target.SetBinding(dp, source, sourcePropertyName, converter, overwriteIfAlreadySet);
        }

        /// <summary>
        /// Stored as ConverterParameter on bindings made by the private SetBinding; finding it on
        /// an existing binding marks that binding as replaceable.
        /// </summary>
        static object _bindingMarker = new object();

        private static void SetBinding(this FrameworkElement target, DependencyProperty dp, object source,
            string sourcePropertyName, IValueConverter converter = null, bool overwriteIfAlreadySet = false)
        {
            var v = target.ReadLocalValue(dp);
            // An existing local value blocks the new binding unless overwriting is requested or it
            // is a marked binding; a plain value or an unmarked binding returns early.
            if (v != DependencyProperty.UnsetValue && !overwriteIfAlreadySet)
            {
                var be = v as BindingExpression;
                if (be == null || be.ParentBinding.ConverterParameter != _bindingMarker)
                    return;
                //from twice bindings: for initializion, and database-items setting
            }

            target.SetBinding(dp, new Binding
            {
                Path = new PropertyPath(sourcePropertyName),
                Source = source,
                Converter = converter,
                ConverterParameter = _bindingMarker
            });

            // If the style, or any style it is based on, sets this property, the binding just made
            // is cleared again so the style's setter keeps its effect.
            if (StyleContainsDP(target.Style, dp))
            {
                target.ClearValue(dp);
            }
        }

        // Creates a new binding to the given property
        public static void SetBinding(this FrameworkElement target, DependencyProperty dp, object source,
            string sourcePropertyName, BindingMode mode = BindingModeEx.Default, 
            IValueConverter converter = null, bool overwriteIfAlreadySet = true)
        {
            // Bindings made by this overload carry no marker, so a later non-overwriting call
            // leaves them in place.
            if (!overwriteIfAlreadySet)
            {
                var v = target.ReadLocalValue(dp);
                if (v != DependencyProperty.UnsetValue)
                {
                    var be = v as BindingExpression;
                    if (be == null || be.ParentBinding.ConverterParameter != _bindingMarker)
                        return;
                    //from twice bindings: for initializion, and database-items setting
                }
            }

            target.SetBinding(dp, new Binding
            {
                Path = new PropertyPath(sourcePropertyName),
                Mode = mode,
                BindsDirectlyToSource = true,
                Source = source,
                Converter = converter,
            });

            // With overwrite requested, the new binding stays even when a style sets the property.
            if (!overwriteIfAlreadySet)
            {
                if (StyleContainsDP(target.Style, dp))
                {
                    target.ClearValue(dp);
                }
            }
        }

        static bool StyleContainsDP(Style style, DependencyProperty dp)
        {
            // Walks the BasedOn chain recursively; a null style ends the walk with false.
            return style != null && (style.Contains(dp) || StyleContainsDP(style.BasedOn, dp));
        }

        internal static void SetDataContext(this FrameworkElement elem, object dataContext)
        {
            elem.DataContext = dataContext;
        }
    }
}
