// Written from their callers (184's C1TabControl and C1TabItem), after C1.WPF.4's helpers (618_C1WPF/src/UIElementEx.cs,
// DockExtensions.cs, Extensions.VisualTreeAndBindingHelpers.cs), which stand in no C1.WPF.Core part: mouse capture that takes no capture from
// another element, the elements under a point, a dock side's orientation, a bool as visibility, an element's size.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace C1.WPF.TabControl
{
    internal static class TabControlEx
    {
        /// <summary>Captures the mouse while a button is down, unless another element holds it.</summary>
        internal static bool TryCaptureMouse(this UIElement element)
        {
            if (Mouse.Captured != null)
                return Mouse.Captured == element;
            if (Mouse.LeftButton != MouseButtonState.Pressed && Mouse.RightButton != MouseButtonState.Pressed)
                return false;
            return element.CaptureMouse();
        }

        /// <summary>The elements under the point (in the element's coordinates), innermost first, up to the element.</summary>
        internal static IEnumerable<UIElement> HitTestProjectionWorkaround(this UIElement element, Point point)
        {
            var hits = new List<UIElement>();
            for (var hit = element.InputHitTest(point) as DependencyObject; hit != null; hit = VisualTreeHelper.GetParent(hit))
            {
                if (hit is UIElement ui)
                    hits.Add(ui);
                if (hit == element)
                    break;
            }
            return hits;
        }

        /// <summary>
        /// The axis a strip docked on that side sits beside the content along (Left and Right: horizontal), as
        /// C1.WPF.4 gives it; the strip's own items run along the opposite one.
        /// </summary>
        internal static Orientation GetOrientation(this Dock dock)
        {
            return dock == Dock.Left || dock == Dock.Right ? Orientation.Horizontal : Orientation.Vertical;
        }

        internal static Orientation Opposite(this Orientation orientation)
        {
            return orientation == Orientation.Horizontal ? Orientation.Vertical : Orientation.Horizontal;
        }

        internal static Visibility ToVisibility(this bool visible)
        {
            return visible ? Visibility.Visible : Visibility.Collapsed;
        }

        internal static Size ActualSize(this FrameworkElement element)
        {
            return new Size(element.ActualWidth, element.ActualHeight);
        }
    }
}
