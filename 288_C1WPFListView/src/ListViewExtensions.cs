// Written from the list view's calls; no C1.WPF.Core part holds these forms. HitTest: the list view and its panel
// ask for the elements under a point as a sequence (C1.WPF.Core's HitTest gives only the topmost element).
// TryDequeue: the panel's recycling queue calls the form that net48's Queue<T> lacks.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace C1.WPF.ListView
{
    internal static class ListViewExtensions
    {
        /// <summary>
        /// The elements under a point given in the root's coordinates (as GetPosition(null) gives it), from the
        /// innermost hit up to this element; empty when nothing of this element is hit.
        /// </summary>
        internal static IEnumerable<UIElement> HitTest(this UIElement element, Point point)
        {
            var hits = new List<UIElement>();
            DependencyObject root = element;
            for (var parent = VisualTreeHelper.GetParent(root); parent != null; parent = VisualTreeHelper.GetParent(parent))
                root = parent;
            var local = root is UIElement rootElement && root != element ? rootElement.TranslatePoint(point, element) : point;
            for (var hit = element.InputHitTest(local) as DependencyObject; hit != null; hit = GetParent(hit))
            {
                if (hit is UIElement ui)
                    hits.Add(ui);
                if (hit == element)
                    break;
            }
            return hits;
        }

        private static DependencyObject GetParent(DependencyObject child)
        {
            return child is FrameworkContentElement content ? content.Parent : VisualTreeHelper.GetParent(child);
        }

        internal static bool TryDequeue<T>(this Queue<T> queue, out T item)
        {
            if (queue.Count == 0)
            {
                item = default(T);
                return false;
            }
            item = queue.Dequeue();
            return true;
        }
    }
}
