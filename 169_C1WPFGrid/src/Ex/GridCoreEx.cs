// Written from the grid control's callers (212_C1WPFGrid): the extension forms of C1.WPF.Core's helpers that this
// version of the grid calls (C1.WPF.Core, 507, holds them as plain static methods), and LINQ's SkipLast and
// Rect.Translate, which net48 lacks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Core;

namespace C1.WPF.Grid
{
    internal static class GridCoreEx
    {
        /// <summary>Clamps <paramref name="value"/> between <paramref name="min"/> and <paramref name="max"/> (MathEx.Between).</summary>
        public static double Between(this double min, double max, double value, bool maxPriority = true)
            => MathEx.Between(min, max, value, maxPriority);

        public static bool EqualsOrBothNanOrInfinity(this double x, double y) => DoubleEx.EqualsOrBothNanOrInfinity(x, y);

        public static IEnumerable<FrameworkElement> GetParents(this DependencyObject element, bool includeSelf, bool walkPopupParent)
            => ViewEx.GetParents(element, includeSelf, walkPopupParent);

        /// <summary>The cached value's factory runs again on its next read.</summary>
        public static void Dispose<T>(this CachedValue<T> value) => value.Invalidate();

        /// <summary>Applies the style the grid computed for the cell.</summary>
        public static void SetStyle(this GridControlCellView cell, Style style) => cell.Style = style;

        public static Rect Translate(this Rect rect, double x, double y) => new Rect(rect.X + x, rect.Y + y, rect.Width, rect.Height);

        public static IEnumerable<T> SkipLast<T>(this IEnumerable<T> source, int count)
        {
            var list = source.ToList();
            return list.Take(Math.Max(0, list.Count - count));
        }
    }

    internal static class FrameworkElementEx
    {
        /// <summary>Takes the element out of the panel, content control or decorator that holds it.</summary>
        public static void RemoveFromParent(FrameworkElement element)
        {
            switch (element?.Parent)
            {
                case Panel panel: panel.Children.Remove(element); break;
                case ContentControl content when content.Content == element: content.Content = null; break;
                case Decorator decorator when decorator.Child == element: decorator.Child = null; break;
            }
        }
    }
}
