/*
 * Merges a resource dictionary into an element's own resources so its styles apply there; null is
 * ignored.
 */
using System.Windows;

namespace C1.WPF.Schedule
{
    public static class Extensions
    {
        internal static void PropagateStyles(this FrameworkElement element, ResourceDictionary initialDictionary)
        {
            if (initialDictionary == null)
                return;
            element.Resources.MergedDictionaries.Add(initialDictionary);
        }
    }
}
