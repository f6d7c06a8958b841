// Written from the gauge's callers, after the same helpers of the WPF library (618_C1WPF's Extensions): no C1.Xaml
// part holds RemoveFromParent or Visibility.ToBool.
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Gauge
{
    internal static class ElementEx
    {
        /// <summary>
        /// Detaches the element from its visual parent; nothing happens when it has none.
        /// </summary>
        internal static void RemoveFromParent(this FrameworkElement elem)
        {
            if (elem == null) return;
            var parent = VisualTreeHelper.GetParent(elem) ?? elem.Parent;
            if (parent == null) return;
            if (parent is Panel)
            {
                (parent as Panel).Children.Remove(elem);
            }
            else if (parent is ContentControl)
            {
                (parent as ContentControl).Content = null;
            }
            else if (parent is ContentPresenter)
            {
                (parent as ContentPresenter).Content = null;
            }
            else if (parent is Border)
            {
                (parent as Border).Child = null;
            }
            else if (parent is Popup)
            {
                (parent as Popup).Child = null;
            }
            else
            {
                throw new ArgumentException(string.Format("Cannot remove an element from a {0}", parent.GetType().Name));
            }
        }

        /// <summary>Gets whether a visibility shows the element.</summary>
        internal static bool ToBool(this Visibility v)
        {
            return v == Visibility.Visible;
        }
    }
}
