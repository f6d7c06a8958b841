/*
 * Walks the visual tree lazily and sets bindings that give way to values assigned some other way.
 * GetParents climbs through VisualTreeHelper and GetChildren descends depth-first; both only walk
 * when enumerated. The expression overload of SetBinding turns a lambda into a path through
 * ObjectEx and passes it to the private overload. That overload tags each binding it creates with
 * a shared marker object, so a later call can tell its own earlier binding from a value set
 * elsewhere.
 */
namespace C1.WPF
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;
		using System.Linq;
		using System.Linq.Expressions;
    using SmartAssembly.Attributes;

    [DoNotObfuscateType]
    static class FrameworkElementEx
    {
        internal static IEnumerable<FrameworkElement> GetParents(this FrameworkElement elem, bool includeSelf = true)
        {
            if (elem == null)
				yield break;

			if (includeSelf) 
				yield return elem;

			FrameworkElement current = elem;

			// Stops at the first parent that is not a FrameworkElement, even if further ancestors
			// exist above it.
			while ((current = VisualTreeHelper.GetParent(current) as FrameworkElement) != null)
			{
				yield return current;
			}
		}

        internal static IEnumerable<T> GetChildren<T>(this FrameworkElement elem) where T : FrameworkElement
        {
			// Searches every descendant, and elem itself is tested too because includeSelf is
			// true.
			return elem.GetChildren(true, true).Where(e => e is T).Select(e => e as T);
		}

        internal static IEnumerable<DependencyObject> GetChildren(this FrameworkElement elem, bool includeSelf = true, bool recursive = true)
        {
			if (elem == null)
				yield break;

			if (includeSelf)
				yield return elem;

			// Pre-order: each child is yielded before its own descendants. Children that are not
			// FrameworkElements are yielded but not descended into.
			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(elem); i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(elem, i);
                yield return child;

				if (recursive && child is FrameworkElement)
				{
                    foreach (var item in (child as FrameworkElement).GetChildren(false, true))
                        yield return item;
                }
          }
        }

        public static void SetBinding<T>(this FrameworkElement target, DependencyProperty dp, T source, Expression<Func<T, object>> expr, IValueConverter converter = null, bool overwriteIfAlreadySet = false)
        {
            target.SetBinding(dp, (object)source, ObjectEx.GetPropertyPath(expr), converter, overwriteIfAlreadySet);
        }

        // a marker object we can pass as converter parameter.  by using a marker object instead of a bool if there is a value in the
        // LocalValueStore that exists and isn't a binding with this marker, we know the value was explicitly specified
        private static object _bindingMarker = new object();

        private static void SetBinding(this FrameworkElement target, DependencyProperty dp, object source, string sourcePropertyName, IValueConverter converter, bool overwriteIfAlreadySet = false)
        {
            var locVal = target.ReadLocalValue(dp);
            // Any existing local value, for example one set in XAML, is kept unless overwriting is
            // requested. The exception is a binding that carries the marker, which means an
            // earlier call made it, so it is replaced.
            if (locVal != DependencyProperty.UnsetValue && !overwriteIfAlreadySet)
            {
                var builtInBinding = locVal as BindingExpression;
                if (builtInBinding == null || builtInBinding.ParentBinding.ConverterParameter != _bindingMarker)
                {
                    return;
                }
            }

            target.SetBinding(dp, new Binding(sourcePropertyName)
            {
                Source = source,
                Converter = converter,
                ConverterParameter = _bindingMarker
            });

			// If the element's style, or any style it is based on, sets this property, the binding
			// just set is removed again so the style's setter applies.
			if (StyleContainsDP(target.Style, dp))
			{
				target.ClearValue(dp);
			}
		}

		static bool StyleContainsDP(Style style, DependencyProperty dp)
		{
			// Follows the BasedOn chain and ends when it reaches a null style.
			return style != null && (style.Contains(dp) || StyleContainsDP(style.BasedOn, dp));
		}
    }
}
