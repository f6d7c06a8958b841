// Written from their callers (241's C1TreeViewItem), after C1.WPF.4's helpers (618_C1WPF/src/UIElementEx.cs,
// Extensions.VisualTreeAndBindingHelpers.cs), which stand in no C1.WPF.Core part: mouse capture that takes no capture from another element,
// an element's parents (across popups or not), its transform to another element, and detaching it from its parent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using C1.WPF.Core;

namespace C1.WPF.TreeView
{
    internal static class UIElementEx
    {
        /// <summary>Captures the mouse while a button is down, unless another element holds it.</summary>
        internal static bool TryCaptureMouse(UIElement element)
        {
            if (Mouse.Captured != null)
                return Mouse.Captured == element;
            if (Mouse.LeftButton != MouseButtonState.Pressed && Mouse.RightButton != MouseButtonState.Pressed)
                return false;
            return element.CaptureMouse();
        }

        /// <summary>The element and its parents, nearest first, crossing from a popup's content to the popup when asked.</summary>
        internal static IEnumerable<FrameworkElement> GetParents(this FrameworkElement element, bool includeSelf, bool walkPopupParent)
        {
            return ViewEx.GetParents(element, includeSelf, walkPopupParent);
        }

        /// <summary>The element and its parents, nearest first, crossing from a popup's content to the popup.</summary>
        internal static IEnumerable<FrameworkElement> GetParentsPopup(this FrameworkElement element)
        {
            return ViewEx.GetParents(element, true, true);
        }

        /// <summary>The transform from this element to the other one; the identity where they share no tree.</summary>
        internal static GeneralTransform C1TransformToVisual(this UIElement element, UIElement visual)
        {
            try
            {
                return visual == null ? Transform.Identity : element.TransformToVisual(visual);
            }
            catch (InvalidOperationException)
            {
                return Transform.Identity;
            }
        }

        /// <summary>Detaches the element from its logical or visual parent.</summary>
        internal static void RemoveFromParent(this FrameworkElement element)
        {
            var parent = element.Parent ?? VisualTreeHelper.GetParent(element);
            if (parent is Panel panel)
                panel.Children.Remove(element);
            else if (parent is ContentControl contentControl)
                contentControl.Content = null;
            else if (parent is ContentPresenter presenter)
                presenter.Content = null;
            else if (parent is Decorator decorator)
                decorator.Child = null;
            else if (parent is ItemsControl items)
                items.Items.Remove(element);
        }
    }
}
