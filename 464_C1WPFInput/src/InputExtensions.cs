// Written from their callers (464's C1Popup, PopupUtil and C1NumericBox, 171's RelativePopup and C1TagEditor),
// after the WPF helpers of C1.WPF.4 (618_C1WPF/src/UIElementEx.cs, Extensions.VisualTreeAndBindingHelpers.cs, FrameworkElementEx.cs), which
// stand in no C1.WPF.Core part: an element's parents and root across popups, its size, its transform to another
// element, the clip its parents put on it, its logical focus, detaching it from its parent, moving a popup to its
// new place, and the validation states of a control.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using C1.WPF.Core;

namespace C1.WPF.Input
{
    internal static class FrameworkElementEx
    {
        /// <summary>The element's laid-out size.</summary>
        internal static Size ActualSize(this FrameworkElement element)
        {
            return new Size(element.ActualWidth, element.ActualHeight);
        }
    }

    internal static class EnhancedValidationVisualStateManager
    {
        /// <summary>Puts the control in the validation state that its errors and focus give.</summary>
        internal static void UpdateVisualStates(Control control)
        {
            string state = !Validation.GetHasError(control) ? "Valid"
                : control.IsKeyboardFocusWithin ? "InvalidFocused" : "InvalidUnfocused";
            VisualStateManager.GoToState(control, state, true);
        }
    }

    /// <summary>The content presenter of a relative popup, whose content the popup aligns to the edge it opens from.</summary>
    public class AutoSizeContentPresenter : ContentPresenter
    {
    }

    internal static class InputExtensions
    {
        /// <summary>The element and its parents, nearest first, crossing from a popup's content to the popup when asked.</summary>
        internal static IEnumerable<FrameworkElement> GetParents(this FrameworkElement element, bool incluseThis = true, bool goOverPopups = false)
        {
            return ViewEx.GetParents(element, incluseThis, goOverPopups);
        }

        /// <summary>Whether the descendant lies under this element, through popups too.</summary>
        internal static bool IsAncestorOfPopupAware(this UIElement ancestor, DependencyObject descendant)
        {
            while (descendant != null)
            {
                if (ancestor == descendant)
                    return true;
                if (descendant is FrameworkElement fe && fe.Parent is Popup popup)
                    descendant = popup;
                else
                    descendant = descendant is Visual ? VisualTreeHelper.GetParent(descendant) : LogicalTreeHelper.GetParent(descendant);
            }
            return false;
        }

        /// <summary>The transform from this element to the other one (to its root when none); the identity where they share no tree.</summary>
        internal static GeneralTransform C1TransformToVisual(this UIElement element, UIElement visual)
        {
            try
            {
                visual = visual ?? ViewEx.GetParents(element, true, false).LastOrDefault();
                if (visual == null)
                    return Transform.Identity;
                return element.TransformToVisual(visual);
            }
            catch (InvalidOperationException)
            {
                return Transform.Identity;
            }
        }

        /// <summary>The element that has the logical focus in this element's focus scope.</summary>
        internal static IInputElement C1GetLogicalFocusedElement(this DependencyObject element)
        {
            var scope = FocusManager.GetFocusScope(element);
            return scope == null ? null : FocusManager.GetFocusedElement(scope);
        }

        /// <summary>Makes an open popup place itself again after its target moved or resized.</summary>
        internal static void UpdatePosition(this Popup popup)
        {
            var offset = popup.HorizontalOffset;
            popup.HorizontalOffset = offset + 1;
            popup.HorizontalOffset = offset;
        }

        /// <summary>
        /// The part of the element that its parents' clips and sizes leave visible, in its own coordinates; an element in
        /// no tree gives an empty rectangle.
        /// </summary>
        internal static Rect GetAccumulatedClip(this FrameworkElement element, bool clipParentRenderSize = true)
        {
            var parents = ViewEx.GetParents(element, true, true).ToList();
            var root = parents.LastOrDefault();
            if (root == null)
                return Rect.Empty;
            Point location;
            try
            {
                location = element.TransformToVisual(root).Transform(default(Point));
            }
            catch (InvalidOperationException)
            {
                return Rect.Empty;
            }
            var accumClip = new Rect(0, 0, root.ActualWidth, root.ActualHeight);
            foreach (var elem in parents)
            {
                Point pt;
                try
                {
                    pt = elem.TransformToVisual(root).Transform(default(Point));
                }
                catch (InvalidOperationException)
                {
                    continue;
                }
                if (elem.Clip != null)
                    accumClip.Intersect(Offset(elem.Clip.Bounds, pt));
                var layoutClip = LayoutInformation.GetLayoutClip(elem);
                if (layoutClip != null)
                    accumClip.Intersect(Offset(layoutClip.Bounds, pt));
                if (clipParentRenderSize)
                    accumClip.Intersect(new Rect(pt, elem.RenderSize));
            }
            if (accumClip.IsEmpty)
                return Rect.Empty;
            return new Rect(accumClip.X - location.X, accumClip.Y - location.Y, accumClip.Width, accumClip.Height);
        }

        /// <summary>The visible part of the element (<see cref="GetAccumulatedClip"/>), the parents' own sizes counted or not.</summary>
        internal static Rect GetAccumulatedClip2(this FrameworkElement element, bool clipParentRenderSize)
        {
            return element.GetAccumulatedClip(clipParentRenderSize);
        }

        private static Rect Offset(Rect rect, Point by)
        {
            rect.Offset(by.X, by.Y);
            return rect;
        }

        /// <summary>The outermost element above this one, crossing popups.</summary>
        internal static UIElement C1GetRootVisual(this UIElement element)
        {
            return ViewEx.GetParents(element, true, true).LastOrDefault();
        }

        /// <summary>Detaches the element from its visual parent; a parent of no known kind throws.</summary>
        internal static void RemoveFromParent(this FrameworkElement elem)
        {
            if (elem == null) return;
            var parent = VisualTreeHelper.GetParent(elem);
            if (parent == null) return;
            if (parent is Panel panel)
                panel.Children.Remove(elem);
            else if (parent is ContentControl contentControl)
                contentControl.Content = null;
            else if (parent is ContentPresenter presenter)
                presenter.Content = null;
            else if (parent is ItemsControl items)
                items.Items.Remove(elem);
            else if (parent is Border border)
                border.Child = new Border();
            else if (parent is Popup popup)
                popup.Child = null;
            else
                throw new ArgumentException(string.Format("Cannot remove an element from a {0}", parent.GetType().Name));
        }
    }
}
