// Written from their callers (in no part): the visual-tree walks the schedule's controls make. C1.UWP's
// VTreeHelper (392) holds the upward walk and a downward search that stops at a match; this one, in the schedule's
// namespace (whose name hides C1.UWP's from the schedule's callers), holds the upward walk too and adds the bounded
// upward walk, the downward searches that go on below a match and the point hit test the schedule calls, with the
// focus and common-ancestor extensions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Schedule
{
    internal static class VTreeHelper
    {
        /// <summary>The nearest ancestor of the given type (a class or an interface), or null.</summary>
        public static DependencyObject GetParentOfType(DependencyObject reference, Type type)
        {
            return GetParentOfType(reference, type, null);
        }

        /// <summary>The nearest ancestor of the given type below <paramref name="root"/>; null where the walk
        /// reaches the root (or the top) first.</summary>
        public static DependencyObject GetParentOfType(DependencyObject reference, Type type, DependencyObject root)
        {
            for (var parent = reference == null ? null : VisualTreeHelper.GetParent(reference); parent != null && parent != root; parent = VisualTreeHelper.GetParent(parent))
            {
                if (type.IsAssignableFrom(parent.GetType()))
                    return parent;
            }
            return null;
        }

        /// <summary>The first descendant of the given type, depth first, or null.</summary>
        public static DependencyObject GetChildOfType(DependencyObject reference, Type type)
        {
            if (reference == null)
                return null;
            int count = VisualTreeHelper.GetChildrenCount(reference);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(reference, i);
                if (type.IsAssignableFrom(child.GetType()))
                    return child;
                var found = GetChildOfType(child, type);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Adds every descendant of the given type to the list, depth first; below a match the walk
        /// goes on.</summary>
        public static void GetChildrenOfType(object reference, Type type, ref IList<DependencyObject> result)
        {
            var element = reference as DependencyObject;
            if (element == null)
                return;
            int count = VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                if (type.IsAssignableFrom(child.GetType()))
                    result.Add(child);
                GetChildrenOfType(child, type, ref result);
            }
        }

        /// <summary>Hands the elements under the point (in the reference's coordinates), topmost first, to the
        /// callback until it says Stop; the filter, where given, is not used on this platform.</summary>
        public static void HitTest(UIElement reference, object filterCallback, HitTestResultCallback resultCallback, PointHitTestParameters hitTestParameters)
        {
            if (reference == null || resultCallback == null)
                return;
            var point = hitTestParameters.HitPoint;
            var global = reference.TransformToVisual(null).TransformPoint(point);
            foreach (var element in VisualTreeHelper.FindElementsInHostCoordinates(global, reference))
            {
                if (resultCallback(new PointHitTestResult(element, point)) == HitTestResultBehavior.Stop)
                    break;
            }
        }
    }

    internal static class ScheduleElementExtensions
    {
        /// <summary>Whether the element or one of its descendants has the keyboard focus.</summary>
        public static bool HasFocus(this UIElement element)
        {
            var focused = FocusManager.GetFocusedElement() as DependencyObject;
            for (var e = focused; e != null; e = VisualTreeHelper.GetParent(e))
            {
                if (e == element)
                    return true;
            }
            return false;
        }

        /// <summary>Gives the control the focus as code does.</summary>
        public static bool Focus(this Control control)
        {
            return control.Focus(FocusState.Programmatic);
        }

        /// <summary>The nearest element that is an ancestor of both (or one of them), or null.</summary>
        public static DependencyObject FindCommonVisualAncestor(this DependencyObject element, DependencyObject other)
        {
            var ancestors = new HashSet<DependencyObject>();
            for (var e = element; e != null; e = VisualTreeHelper.GetParent(e))
                ancestors.Add(e);
            for (var e = other; e != null; e = VisualTreeHelper.GetParent(e))
            {
                if (ancestors.Contains(e))
                    return e;
            }
            return null;
        }
    }

    internal static class TypeEx
    {
        /// <summary>The public property of that name that the type declares or inherits, the most derived
        /// where a derived type hides one (so no ambiguity); null where there is none.</summary>
        public static PropertyInfo GetProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.GetTypeInfo().BaseType)
            {
                var pi = t.GetTypeInfo().GetDeclaredProperty(name);
                if (pi != null && ((pi.GetMethod != null && pi.GetMethod.IsPublic) || (pi.SetMethod != null && pi.SetMethod.IsPublic)))
                    return pi;
            }
            return null;
        }
    }
}
