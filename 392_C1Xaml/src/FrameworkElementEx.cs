/*
 * Visual-tree helpers for framework elements. They lazily walk up through ancestors or down
 * through descendants, and they bind a dependency property to a source property named by a lambda.
 * SetBinding keeps existing local values unless told otherwise, and it drops its new binding again
 * when the element's style chain sets the same property.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    #region FrameworkElementEx
    internal static class FrameworkElementEx
    {
        /// <summary>
        /// Lazy enumeration from the element upward; it stops at the first parent that is null or
        /// is not a FrameworkElement.
        /// </summary>
        internal static IEnumerable<FrameworkElement> GetParents(this FrameworkElement elem, bool includeSelf = true)
        {
            if (elem == null)
                yield break;
            if (includeSelf)
                yield return elem;

            elem = VisualTreeHelper.GetParent(elem) as FrameworkElement;
            while (elem != null)
            {
                yield return elem;
                elem = VisualTreeHelper.GetParent(elem) as FrameworkElement;
            }
        }

        /// <summary>
        /// The element and its ancestors as a list (WPF 618_C1WPF's Extensions.GetAllParents).
        /// </summary>
        internal static IList<FrameworkElement> GetAllParents(this FrameworkElement elem)
        {
            return elem.GetParents().ToList();
        }

        /// <summary>
        /// Includes the element itself when it is a T, because the call passes includeSelf as true.
        /// </summary>
        internal static IEnumerable<T> GetChildren<T>(this FrameworkElement elem) where T : FrameworkElement
        {
            return elem.GetChildren(true).Where(e => e is T).Select(e => e as T);
        }

        /// <summary>
        /// Depth-first pre-order: each child is yielded before its own descendants. Recursive calls
        /// pass includeSelf as false so that a child is not yielded twice. Children that are not
        /// FrameworkElements are yielded but not searched further.
        /// </summary>
        internal static IEnumerable<DependencyObject> GetChildren(this FrameworkElement elem, bool includeSelf = true, bool recursive = true)
        {
            if (elem == null)
                yield break;
            if (includeSelf)
                yield return elem;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(elem); i++)
            {
                var child = VisualTreeHelper.GetChild(elem, i);
                yield return child;

                if (recursive && child is FrameworkElement)
                {
                    foreach (var item in (child as FrameworkElement).GetChildren(false, true))
                        yield return item;
                }
            }
        }

        /// <summary>
        /// A single shared object set as the ConverterParameter on every binding built here, so all
        /// of those bindings carry the same marker.
        /// </summary>
        private static object _bindingMarker = new object();
        public static void SetBinding<T>(this FrameworkElement target, DependencyProperty dp, T source, Expression<System.Func<T, object>> expr, IValueConverter converter = null, bool overwriteIfAlreadySet = false)
        {
            target.SetBinding(dp, source, expr.GetPropertyPath(), converter, overwriteIfAlreadySet);
        }

        private static void SetBinding(this FrameworkElement target, DependencyProperty dp, object source, string sourcePropertyName, IValueConverter converter, bool overwriteIfAlreadySet = false)
        {
            // A local value already present, whether a plain value or a binding, is left in place
            // unless overwriteIfAlreadySet is true.
            if (target.ReadLocalValue(dp) != DependencyProperty.UnsetValue && !overwriteIfAlreadySet)
                return;

            target.SetBinding(dp, new Binding() { Path = new PropertyPath(sourcePropertyName), Source = source, Converter = converter, ConverterParameter = _bindingMarker });

            // When the element's style, or any style it is based on, sets dp, the local binding
            // just applied is cleared so that the style's value takes effect.
            if (target.Style.StyleContainsDP(dp))
                target.ClearValue(dp);
        }

        /// <summary>
        /// Follows the BasedOn chain recursively, and a null style ends the search with false.
        /// </summary>
        private static bool StyleContainsDP(this Style style, DependencyProperty dp)
        {
            return style != null
                && (style.Contains(dp)
                    || style.BasedOn.StyleContainsDP(dp));
        }
    }
    #endregion
}
