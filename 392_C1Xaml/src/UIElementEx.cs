/*
 * Wraps several visual-tree calls so that a failure returns a fallback instead of throwing: an
 * identity transform, null, or an empty hit-test list. Where no target is given, the current
 * window's Content serves as the root. GetParents walks ancestors lazily and can step from an
 * element with no visual parent to a Popup that is its logical Parent.
 */
using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Input;
using Windows.Foundation;

namespace C1.Xaml
{
    static internal class UIElementEx
    {
        public static GeneralTransform C1TransformToVisual(this UIElement element, UIElement visual)
        {
            // Any exception yields an identity MatrixTransform, so callers map points unchanged
            // instead of failing.
            try
            {
                return element.TransformToVisual(visual ?? GetMainWindow());
            }
            catch
            {
                var trans = new MatrixTransform();
                trans.Matrix = Matrix.Identity;
                return trans;
            }
        }

        internal static bool TryCaptureMouse(this UIElement element, PointerRoutedEventArgs e)
        {
            return element.CapturePointer(e.Pointer);
        }

        internal static UIElement GetMainWindow()
        {
            try
            {
                return Window.Current.Content;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The element argument is not used; the result is the same as GetMainWindow's.
        /// </summary>
        internal static UIElement C1GetRootVisual(this UIElement element)
        {
            try
            {
                return Window.Current.Content;
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Ancestors are yielded lazily, so the tree is read only as the caller enumerates. When
        /// the visual parent is null and walkPopupParent is set, the walk continues through a
        /// FrameworkElement whose logical Parent is a Popup; otherwise it ends. A null element
        /// yields nothing, even when includeSelf is true.
        /// </summary>
        internal static IEnumerable<DependencyObject> GetParents(this DependencyObject element, bool includeSelf, bool walkPopupParent)
        {
            if (element == null)
            {
                yield break;
            }

            if (includeSelf)
            {
                yield return element;
            }

            while (element != null)
            {
                var parent = VisualTreeHelper.GetParent(element);

                if (parent != null)
                {
                    yield return element = parent;
                }
                else
                {
                    if (walkPopupParent && element is FrameworkElement && (element as FrameworkElement).Parent is Windows.UI.Xaml.Controls.Primitives.Popup)
                    {
                        yield return element = (element as FrameworkElement).Parent;
                    }
                    else
                    {
                        element = null;
                    }
                }
            }
        }

        internal static IEnumerable<UIElement> HitTestProjectionWorkaround(this UIElement element, Point intersectingPoint)
        {
            // Do not walk visual tree, HostCoordinates are still bad if UIElement has projection in its parents.
            return HitTest(element, intersectingPoint);
        }

        /// <summary>
        /// If the platform hit test throws, an empty list is returned.
        /// </summary>
        internal static IEnumerable<UIElement> HitTest(this UIElement element, Point intersectingPoint)
        {
            try
            {
                return VisualTreeHelper.FindElementsInHostCoordinates(intersectingPoint, element);
            }
            catch (Exception)
            {
                return new List<UIElement>();
            }
        }
    }
}
