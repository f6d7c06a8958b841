/*
 * Helpers for coordinate transforms, mouse capture, ancestor walking and hit testing on
 * Silverlight elements. GetParents walks up the visual tree. When that chain ends at an element
 * whose logical parent is a Popup, it continues from the Popup. The hit-testing methods first
 * mirror the point through GetPointInHostCoordinates when the root visual flows right-to-left.
 * They then query VisualTreeHelper.FindElementsInHostCoordinates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace C1.Silverlight
{
    internal static class UIElementEx
    {
        /// <summary>
        /// A null visual means the application root visual. Any exception yields an identity
        /// transform, so callers get untransformed coordinates instead of an error.
        /// </summary>
        public static GeneralTransform C1TransformToVisual(UIElement element, UIElement visual)
        {
            try
            {
                return element.TransformToVisual(visual ?? UIElementEx.GetMainWindow());
            }
            catch
            {
                return new MatrixTransform { Matrix = Matrix.Identity };
            }
        }

        internal static bool TryCaptureMouse(this UIElement element)
        {
            return element.CaptureMouse();
        }

        internal static UIElement GetMainWindow()
        {
            return Application.Current.RootVisual;
        }

        /// <summary>
        /// The element argument is not used; the result is the same application root visual that
        /// GetMainWindow returns.
        /// </summary>
        internal static UIElement C1GetRootVisual(this UIElement element)
        {
            return Application.Current.RootVisual;
        }

        /// <summary>
        /// Lazy iterator: nothing runs until enumeration, and a null element yields nothing. The
        /// element itself comes first when includeSelf is true, followed by each ancestor
        /// nearest-first.
        /// </summary>
        internal static IEnumerable<DependencyObject> GetParents(DependencyObject element, bool includeSelf = true, bool walkPopupParent = true)
        {
            if (element != null)
            {
                if (includeSelf)
                    yield return element;
                DependencyObject current = element;
                while (true)
                {
                    DependencyObject parent = VisualTreeHelper.GetParent(current);
                    if (parent != null)
                    {
                        current = parent;
                        yield return parent;
                    }
                    else
                    {
                        // The walk stops when the visual parent is null and either Popup walking
                        // is off or the element's logical parent is not a Popup.
                        if (!walkPopupParent || !(current is FrameworkElement) || !((current as FrameworkElement).Parent is Popup))
                            break;
                        current = ((current as FrameworkElement).Parent as Popup);
                        yield return current;
                    }
                }
            }
        }

        internal static IEnumerable<UIElement> HitTestProjectionWorkaround(this UIElement element, Point intersectingPoint)
        {
            // The search scope is widened from the element to its topmost UIElement ancestor,
            // crossing Popups, because that ancestor is the last item GetParents yields.
            UIElement defUIElement = GetParents(element).Where(o => o is UIElement).LastOrDefault() as UIElement;
            intersectingPoint = GetPointInHostCoordinates(intersectingPoint);
            return VisualTreeHelper.FindElementsInHostCoordinates(intersectingPoint, defUIElement);
        }

        internal static IEnumerable<UIElement> HitTest(this UIElement element, Point intersectingPoint)
        {
            try
            {
                intersectingPoint = GetPointInHostCoordinates(intersectingPoint);
                return VisualTreeHelper.FindElementsInHostCoordinates(intersectingPoint, element);
            }
            catch (Exception)
            {
                // Any failure during hit testing returns an empty list, so callers can enumerate
                // the result without checks.
                return new List<UIElement>();
            }
        }

        internal static Point GetPointInHostCoordinates(Point intersectingPoint)
        {
            if (Application.Current != null && Application.Current.RootVisual != null)
            {
                FrameworkElement frameworkElement = Application.Current.RootVisual as FrameworkElement;
                if (frameworkElement != null && frameworkElement.FlowDirection == FlowDirection.RightToLeft)
                {
                    // Only X is mirrored against the root's width; for example, a width of 800 and
                    // an X of 100 give 700, while Y stays unchanged.
                    intersectingPoint = new Point(frameworkElement.ActualWidth - intersectingPoint.X, intersectingPoint.Y);
                }
            }

            return intersectingPoint;
        }

        internal static Rect GetRectangleInHostCoordinates(Rect intersectingRect)
        {
            if (Application.Current != null && Application.Current.RootVisual != null)
            {
                FrameworkElement frameworkElement = Application.Current.RootVisual as FrameworkElement;
                if (frameworkElement != null && frameworkElement.FlowDirection == FlowDirection.RightToLeft)
                {
                    // Only the horizontal span is mirrored; the new left edge is the mirrored right
                    // edge. Width and Height are kept.
                    intersectingRect = new Rect(frameworkElement.ActualWidth - intersectingRect.X - intersectingRect.Width, intersectingRect.Y, intersectingRect.Width, intersectingRect.Height);
                }
            }

            return intersectingRect;
        }
    }
}
