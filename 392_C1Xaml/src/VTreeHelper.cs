// Written from its callers (the radial menu's items, presenters and slider find their menu or items control):
// the WPF library's visual-tree helper stands in 618_C1WPF, this platform's in no part.
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    internal static class VTreeHelper
    {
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
