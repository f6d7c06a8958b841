/*
 * Binding shortcuts: filling a Binding from an expression, reading a value through a binding's
 * path and converter, and binding element properties by name. SetBinding tags each binding it
 * creates with a private marker object, so a later call with overwriteIfAlreadySet false can tell
 * its own bindings from values set by other code.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace C1.WPF.Core
{
    internal static class BindingEx
    {
        public static object Execute<T>(this Binding binding, object source) where T : class
        {
            // Only the path string is passed on, with the binding's Converter, ConverterParameter
            // and ConverterCulture; Source and Mode are not used.
            var converterCulture = binding.ConverterCulture;
            var path = binding.Path.Path;
            return source.GetPropertyValue<T>(path, binding.Converter, binding.ConverterParameter, converterCulture);
        }

        /// <summary>
        /// Returns the same Binding so calls can be chained; the converter is replaced only when
        /// one is passed, so a null keeps any existing converter.
        /// </summary>
        public static Binding From<T>(this Binding binding, T source, Expression<Func<T, object>> expr,
            IValueConverter converter = null)
        {
            binding.Source = source;
            binding.Path = new PropertyPath(expr.GetPropertyPath());
            if (converter != null)
                binding.Converter = converter;
            return binding;
        }

        public static Binding From<T>(this Binding binding, Expression<Func<T, object>> expr)
        {
            binding.Path = new PropertyPath(expr.GetPropertyPath());
            return binding;
        }

        internal static void Bind(this FrameworkElement source, DependencyProperty sourceDProperty,
            FrameworkElement target, string targetPropertyPath)
        {
            // The binding runs two-way, so changes to either element's property reach the other.
            source.SetBinding(sourceDProperty, new Binding
            {
                Path = new PropertyPath(targetPropertyPath),
                Mode = BindingMode.TwoWay,
                Source = target,
            });
        }
        public static void SetBinding(
            this FrameworkElement target,
            DependencyProperty dp,
            object source,
            string sourcePropertyName,
            BindingMode mode = BindingMode.Default,
            IValueConverter converter = null,
            bool overwriteIfAlreadySet = true)
        {
            // A local value blocks the new binding unless it is a binding whose ConverterParameter
            // is _bindingMarker, that is, one this method made earlier. ReadLocalValue returns
            // UnsetValue when nothing is set locally.
            if (!overwriteIfAlreadySet)
            {
                var existingBinding = target.ReadLocalValue(dp);
                if (existingBinding != DependencyProperty.UnsetValue)
                {
                    if (!((existingBinding as BindingExpression)?.ParentBinding.ConverterParameter == _bindingMarker))
                    {
                        return;
                    }
                }
            }

            target.SetBinding(dp, new Binding
            {
                Path = new PropertyPath(sourcePropertyName),
                Mode = mode,
                BindsDirectlyToSource = true,
                Source = source,
                Converter = converter,
                ConverterParameter = _bindingMarker
            });

            // The binding just set is cleared when the element's style chain sets dp, so the style
            // value applies instead of the default binding.
            if (!overwriteIfAlreadySet && StyleContainsDP(target.Style, dp))
            {
                target.ClearValue(dp);
            }
        }

        private static bool StyleContainsDP(Style style, DependencyProperty dp)
        {
            // Recurses through BasedOn and stops at the first null style.
            return style != null && (style.Contains(dp) || StyleContainsDP(style.BasedOn, dp));
        }

        public static void SetDataContext(this FrameworkElement elem, object dataContext)
        {
            elem.DataContext = dataContext;
        }

        /// <summary>
        /// Compared by reference, so only this exact instance marks a binding as one made here.
        /// </summary>
        private static object _bindingMarker = new object();
    }
}
