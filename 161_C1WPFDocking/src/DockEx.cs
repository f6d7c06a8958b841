// Written from its callers (C1DockGroup, C1DockControlPanel, C1DockSlidingPanel, C1DockTabControl, C1DockControl):
// no part declares it. The axis and opposite side of a dock side, and detaching an element from its visual parent.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace C1.WPF.Docking
{
    internal static class DockEx
    {
        /// <summary>
        /// Left and Right lay panes side by side (horizontal), Top and Bottom stack them (vertical).
        /// </summary>
        public static Orientation GetOrientation(this Dock dock)
        {
            return dock == Dock.Left || dock == Dock.Right ? Orientation.Horizontal : Orientation.Vertical;
        }

        public static Dock GetOpposite(this Dock dock)
        {
            switch (dock)
            {
                case Dock.Left: return Dock.Right;
                case Dock.Right: return Dock.Left;
                case Dock.Top: return Dock.Bottom;
                case Dock.Bottom: return Dock.Top;
                default: throw new ArgumentException();
            }
        }

        /// <summary>
        /// Detaches the element from its visual parent, so it can be added elsewhere; nothing when it has none.
        /// </summary>
        public static void RemoveFromParent(this FrameworkElement element)
        {
            var parent = element == null ? null : VisualTreeHelper.GetParent(element);
            if (parent is Panel panel)
                panel.Children.Remove(element);
            else if (parent is ContentPresenter presenter)
                presenter.Content = null;
            else if (parent is ContentControl control)
                control.Content = null;
            else if (parent is Decorator decorator)
                decorator.Child = null;
            else if (parent is Popup popup)
                popup.Child = null;
        }
    }
}
