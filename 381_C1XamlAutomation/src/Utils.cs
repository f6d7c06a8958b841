// Written from its caller (the calendar's peer, which looks for its day slot presenters among the calendar's
// descendants): no part holds it.
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Automation
{
    internal static class Utils
    {
        /// <summary>Enumerates an element's descendants in the visual tree, parents before their children.</summary>
        internal static IEnumerable<DependencyObject> GetVisualTreeChildren(DependencyObject element)
        {
            int count = VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                yield return child;
                foreach (var descendant in GetVisualTreeChildren(child))
                {
                    yield return descendant;
                }
            }
        }
    }
}
