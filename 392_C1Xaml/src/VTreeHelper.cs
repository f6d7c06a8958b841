// Written from its callers (the radial menu's items, presenters and slider find their menu or items control; the
// calendar's presenters and view model, 544, which sees C1.UWP's internals, find their calendar and panels; the SSRS
// viewer, 540, finds a page's scroll viewer in its flip view item): the WPF library's visual-tree helper stands in
// 618_C1WPF, this platform's in no part.
using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    internal static class VTreeHelper
    {
        /// <summary>
        /// Follows only the first child at each level, so a match on any other branch is not found.
        /// </summary>
        public static DependencyObject GetChildOfType(DependencyObject reference, Type type)
        {
            DependencyObject child = null;
            if (VisualTreeHelper.GetChildrenCount(reference) > 0)
            {
                child = VisualTreeHelper.GetChild(reference, 0);
                while (child != null)
                {
                    if (type.IsAssignableFrom(child.GetType()))
                        return child;
                    if (VisualTreeHelper.GetChildrenCount(child) == 0)
                        break;
                    child = VisualTreeHelper.GetChild(child, 0);
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first; a matching element is added but its own children are not searched.
        /// </summary>
        public static void GetChildrenOfType(DependencyObject reference, Type type, ref IList<DependencyObject> list)
        {
            int count = VisualTreeHelper.GetChildrenCount(reference);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(reference, i);
                if (child == null)
                    continue;
                if (type.IsAssignableFrom(child.GetType()))
                    list.Add(child);
                else if (VisualTreeHelper.GetChildrenCount(child) > 0)
                    GetChildrenOfType(child, type, ref list);
            }
        }

        /// <summary>
        /// Walks up the visual tree and returns the nearest ancestor of the given type, or null.
        /// </summary>
        public static DependencyObject GetParentOfType(DependencyObject reference, Type type)
        {
            for (var parent = reference == null ? null : VisualTreeHelper.GetParent(reference); parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                if (type.IsAssignableFrom(parent.GetType()))
                    return parent;
            }
            return null;
        }
    }
}
