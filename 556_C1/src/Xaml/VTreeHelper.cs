// Written from the FlexGrid's callers, after the WPF library's VTreeHelper (618_C1WPF): no C1.Xaml part holds it.
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    /// <summary>
    /// Finds elements of a type among the descendants or ancestors of an element.
    /// </summary>
    internal static class VTreeHelper
    {
        /// <summary>Follows the first children down from an element to the first of a type.</summary>
        public static DependencyObject GetChildOfType(DependencyObject reference, Type type)
        {
            DependencyObject child = null;
            if (VisualTreeHelper.GetChildrenCount(reference) > 0)
            {
                child = VisualTreeHelper.GetChild(reference, 0);
                while (child != null)
                {
                    if (type.IsAssignableFrom(child.GetType()))
                    {
                        return child;
                    }
                    if (VisualTreeHelper.GetChildrenCount(child) == 0)
                    {
                        break;
                    }
                    child = VisualTreeHelper.GetChild(child, 0);
                }
            }
            return null;
        }

        /// <summary>Gets the nearest ancestor of a type below endObject, or null.</summary>
        public static DependencyObject GetParentOfType(this DependencyObject reference, Type type, DependencyObject endObject = null)
        {
            while (reference != null)
            {
                var parent = VisualTreeHelper.GetParent(reference);
                if (parent == null || parent == endObject)
                {
                    return null;
                }
                if (type.IsAssignableFrom(parent.GetType()))
                {
                    return parent;
                }
                reference = parent;
            }
            return null;
        }
    }
}
