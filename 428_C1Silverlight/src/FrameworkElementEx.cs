/*
 * Visual-tree helpers and a binding helper for FrameworkElement. GetParents and GetChildren walk
 * up and down the tree lazily through VisualTreeHelper, so nothing is traversed until the sequence
 * is enumerated. SetBinding binds a dependency property to a source property named by a lambda. It
 * tags its own bindings with a private marker object in ConverterParameter. This lets later calls
 * replace those bindings while leaving other local values and bindings alone, unless overwriting
 * is requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace C1.Silverlight
{
    internal static class FrameworkElementEx
    {
        /// <summary>
        /// An identity token compared by reference to recognize the bindings created here.
        /// </summary>
        private static object _bindingMarker = new object();

        internal static IEnumerable<FrameworkElement> GetParents(this FrameworkElement elem, bool includeSelf = true)
        {
            if (elem != null)
            {
                if (includeSelf)
                {
                    yield return elem;
                }
                FrameworkElement current = elem;
                // The climb stops at the first parent that is missing or is not a
                // FrameworkElement, so it can end before the visual root.
                while ((current = VisualTreeHelper.GetParent(current) as FrameworkElement) != null)
                {
                    yield return current;
                }
            }
        }

        internal static IEnumerable<T> GetChildren<T>(this FrameworkElement elem) where T : FrameworkElement
        {
            // Filters the full recursive walk, which includes elem itself when elem is a T.
            return GetChildren(elem, true, true).Where(e => e is T).Select(e => e as T);
        }

        internal static IEnumerable<DependencyObject> GetChildren(this FrameworkElement elem, bool includeSelf = true, bool recursive = true)
        {
            if (elem != null)
            {
                if (includeSelf)
                {
                    yield return elem;
                }
                // The walk is depth-first and pre-order: each child is yielded before its
                // descendants. Children that are not FrameworkElements are yielded but not
                // descended into.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(elem); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(elem, i);
                    yield return child;
                    if (recursive && child is FrameworkElement)
                    {
                        foreach (DependencyObject descendant in GetChildren(child as FrameworkElement, false, true))
                        {
                            yield return descendant;
                        }
                    }
                }
            }
        }

        public static void SetBinding<T>(FrameworkElement target, DependencyProperty dp, T source, Expression<Func<T, object>> expr, IValueConverter converter = null, bool overwriteIfAlreadySet = false)
        {
            // ObjectEx turns the lambda into the path string used for the Binding.
            SetBinding(target, dp, (object)source, ObjectEx.GetPropertyPath<T>(expr), converter, overwriteIfAlreadySet);
        }

        private static void SetBinding(this FrameworkElement target, DependencyProperty dp, object source, string sourcePropertyName, IValueConverter converter, bool overwriteIfAlreadySet = false)
        {
            object localValue = target.ReadLocalValue(dp);
            BindingExpression bindingExpression = localValue as BindingExpression;
            // A binding is set only when overwriting is forced, when dp has no local value, or
            // when the local value is a binding this helper made earlier. In every other case the
            // existing binding or local value is kept.
            if (overwriteIfAlreadySet
                || object.ReferenceEquals(localValue, DependencyProperty.UnsetValue)
                || bindingExpression != null && object.ReferenceEquals(bindingExpression.ParentBinding.ConverterParameter, _bindingMarker))
            {
                target.SetBinding(dp, new Binding(sourcePropertyName) { Source = source, Converter = converter, ConverterParameter = _bindingMarker });
                if (StyleContainsDP(target.Style, dp))
                {
                    target.ClearValue(dp);
                }
            }
        }

        /// <summary>
        /// Checks the style, then each BasedOn ancestor in turn. A null style ends the chain with
        /// false.
        /// </summary>
        private static bool StyleContainsDP(Style style, DependencyProperty dp)
        {
            return style != null && (StyleEx.Contains(style, dp) || StyleContainsDP(style.BasedOn, dp));
        }
    }
}
