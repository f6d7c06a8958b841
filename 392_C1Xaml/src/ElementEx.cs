// Written from the C1.Xaml controls' callers (the gauge, the tile view and the FlexGrid), after the same helpers of the
// WPF library (618_C1WPF's Extensions) and of C1.UWP.Core (039_C1UWPCore's GetVisualOrLogicalParent): no C1.Xaml part
// holds them. Internal: each C1.Xaml assembly that calls them compiles this file, as it does UIElementEx.
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    internal static class ElementEx
    {
        /// <summary>Detaches the element from the panel, content control, border or popup that holds it.</summary>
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

        /// <summary>Gets the visual parent, or the logical one off the visual tree.</summary>
        internal static DependencyObject GetVisualOrLogicalParent(this DependencyObject obj)
        {
            var parent = VisualTreeHelper.GetParent(obj);
            if (parent != null)
                return parent;
            var fe = obj as FrameworkElement;
            return fe == null ? null : fe.Parent;
        }

        /// <summary>Transforms a point (WPF's GeneralTransform.Transform, UWP's TransformPoint).</summary>
        internal static Windows.Foundation.Point Transform(this GeneralTransform transform, Windows.Foundation.Point point)
        {
            return transform.TransformPoint(point);
        }

        /// <summary>Gets whether a visibility shows the element.</summary>
        internal static bool ToBool(this Visibility v)
        {
            return v == Visibility.Visible;
        }

        /// <summary>Gets the other orientation.</summary>
        internal static Orientation Opposite(this Orientation value)
        {
            return value == Orientation.Horizontal ? Orientation.Vertical : Orientation.Horizontal;
        }
    }
}
