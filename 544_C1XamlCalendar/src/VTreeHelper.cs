// Written from its callers (the calendar's presenters and view model): the visual-tree look-ups they name, which no
// UWP part holds; the same walk as the WPF helper (618_C1WPF's C1.WPF.VTreeHelper), over Windows.UI.Xaml.
using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    internal static class VTreeHelper
    {
        /// <summary>Depth-first; a matching element is added but its own children are not searched.</summary>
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

        /// <summary>The nearest visual ancestor of the given type, or null.</summary>
        public static DependencyObject GetParentOfType(DependencyObject reference, Type type)
        {
            while (reference != null)
            {
                reference = VisualTreeHelper.GetParent(reference);
                if (reference != null && type.IsAssignableFrom(reference.GetType()))
                    return reference;
            }
            return null;
        }
    }
}
