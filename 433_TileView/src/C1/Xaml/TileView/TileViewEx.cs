// Written from the tile view's callers, after the same helpers of the WPF library (618_C1WPF's Extensions): no C1.Xaml
// part holds RemoveFromParent or Orientation.Opposite.
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.TileView
{
    internal static class TileViewEx
    {
        /// <summary>Detaches the element from the panel or content control that holds it.</summary>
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
            else
            {
                throw new ArgumentException(string.Format("Cannot remove an element from a {0}", parent.GetType().Name));
            }
        }

        /// <summary>Gets the other orientation.</summary>
        internal static Orientation Opposite(this Orientation value)
        {
            return value == Orientation.Horizontal ? Orientation.Vertical : Orientation.Horizontal;
        }
    }
}
