/*
 * Helpers for UI elements in the current window: coordinate transforms, pointer capture, finding
 * the window content, walking ancestors across popups and hit testing. Most of them catch any
 * exception and return a neutral value instead, such as an identity transform, null or an empty
 * list, so callers never see the exception.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Controls.Primitives;



namespace C1.Xaml
{

        internal static class UIElementEx
        {
          /// <summary>
          /// A null visual means the window content from GetMainWindow. On failure the identity
          /// matrix is returned, so points pass through unchanged.
          /// </summary>
          public static GeneralTransform C1TransformToVisual(UIElement element, UIElement visual)
            {
                try
                {
                    return element.TransformToVisual(visual ?? GetMainWindow());
                }
                catch
                {
                    return new MatrixTransform() { Matrix = Matrix.Identity };
                }
            }


            #region Mouse
            internal static bool TryCaptureMouse(this UIElement element, Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
            {
                return element.CapturePointer(e.Pointer);
            }

            #endregion


            #region Visual tree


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
            /// The element argument is ignored. The result matches GetMainWindow.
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
            /// A lazy iterator that yields nothing for a null element. It yields the element itself
            /// when includeSelf is set, then each visual ancestor in turn.
            /// </summary>
            internal static IEnumerable<DependencyObject> GetParents(DependencyObject element, bool includeSelf = true, bool walkPopupParent = true)
            {
                if (element != null)
                {
                    if (includeSelf)
                    {
                        yield return element;
                    }

                    var current = element;
                    while (true)
                    {
                        DependencyObject parent;
                        while ((parent = VisualTreeHelper.GetParent(current)) != null)
                        {
                            current = parent;
                            yield return current;
                        }

                        // A popup's child has no visual parent, so the walk continues from the
                        // Popup's own visual tree. With walkPopupParent false, the walk stops at
                        // the first root.
                        if (walkPopupParent && current is FrameworkElement && (current as FrameworkElement).Parent is Popup)
                        {
                            // Walk up the popup parent, then go on up its visual tree
                            current = (current as FrameworkElement).Parent;
                            yield return current;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }


            /// <summary>
            /// Only delegates to HitTest, with no extra handling.
            /// </summary>
            internal static IEnumerable<UIElement> HitTestProjectionWorkaround(this UIElement element, Point intersectingPoint)
            {
                return HitTest(element, intersectingPoint);
            }

            internal static IEnumerable<UIElement> HitTest(this UIElement element, Point intersectingPoint)
            {
                try
                {
                            // The point is in host (window) coordinates, and only elements inside
                            // the given subtree are returned.
                            return VisualTreeHelper.FindElementsInHostCoordinates(intersectingPoint, element);
                }

                catch (Exception)
                {
                    return new List<UIElement>();
                }
            }

        #endregion

    }

}
