/*
 * Visual-tree helpers for UWP elements. GetParentsPopup walks upward from an element and crosses
 * into open popups. GetAccumulatedClip then intersects the clips, layout slots and render sizes of
 * that chain into the visible area of the element, in the element's own coordinates. The remaining
 * helpers are small wrappers for bindings, transforms, parent lookup and recursive measure
 * invalidation.
 */
using C1.UWP.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;

namespace C1.Core
{
    static class Extensions
    {
        /// <summary>
        /// The list starts with the element itself and ends with the topmost ancestor reached. That
        /// last entry is the frame GetAccumulatedClip measures in.
        /// </summary>
        internal static List<FrameworkElement> GetParentsPopup(this FrameworkElement current)
        {
            var result = new List<FrameworkElement>();
            while (current != null)
            {
                result.Add(current);

                var parent = VisualTreeHelper.GetParent(current) as FrameworkElement;

                if (parent != null)
                {
                    current = parent;
                }
                else
                {
                    // With no visual parent, the walk goes on only through an open Popup that is
                    // the logical parent. It then continues from the popup's own parent, so a
                    // popup child is linked to the element that hosts the popup.
                    if (!(current.Parent is Popup) || !(current.Parent as Popup).IsOpen)
                    {
                        break;
                    }

                    current = (FrameworkElement)(current.Parent as Popup).Parent;
                }
            }
            return result;
        }

        /// <summary>
        /// The result starts as the root's full size and can only shrink. An empty intersection
        /// ends as zero width or height, never negative.
        /// </summary>
        internal static Rect GetAccumulatedClip(this FrameworkElement element, Point location, Predicate<FrameworkElement> clipParentRenderSize = null)
        {
            var root = element.C1GetRootVisual() as FrameworkElement;
            var accumClip = new Rect(0, 0, root.ActualWidth, root.ActualHeight);

            // The lambda captures the accumClip variable, so each call narrows the shared
            // rectangle. Example: accumClip (0,0,100,100) with clip (0,0,50,50) at local (80,80)
            // becomes (80,80,20,20).
            var accum = new Action<Rect, Point>((Rect clip, Point local) =>
            {
                clip.X += local.X;
                clip.Y += local.Y;
                double right = Math.Min(accumClip.Right, clip.Right);
                double bottom = Math.Min(accumClip.Bottom, clip.Bottom);
                accumClip.X = Math.Max(accumClip.X, clip.X);
                accumClip.Y = Math.Max(accumClip.Y, clip.Y);
                accumClip.Width = Math.Max(right - accumClip.X, 0);
                accumClip.Height = Math.Max(bottom - accumClip.Y, 0);
            });

            var parents = element.GetParentsPopup();
            foreach (var e in parents)
            {
                // Converts the element's origin into the coordinates of the topmost entry in the
                // chain, so all clips are intersected in one frame.
                var local = e.C1TransformToVisual(parents.Last()).Transform(new Point());

                if (e.Clip != null)
                {
                    accum(e.Clip.Bounds, local);
                }

                var layoutSlot = LayoutInformation.GetLayoutSlot(e);
                if (layoutSlot.Height > 0 && layoutSlot.Width > 0)
                {
                    // The allocation keeps the slot's origin and takes off the margins from the
                    // size. It is used as a clip only when intersecting it with the slot does not
                    // give back the allocation itself. With zero margins the two match, so the
                    // slot adds no clip.
                    var allocation = new Rect(layoutSlot.X, layoutSlot.Y, layoutSlot.Width - e.Margin.Left - e.Margin.Right, layoutSlot.Height - e.Margin.Bottom - e.Margin.Top);
                    layoutSlot.Intersect(allocation);
                    layoutSlot = layoutSlot == allocation ? Rect.Empty : allocation;
                }
                else
                {
                    layoutSlot = Rect.Empty;
                }

                if (!layoutSlot.IsEmpty)
                {
                    accum(layoutSlot, local);
                }

                // With no predicate, every element's render size clips. A predicate can exempt
                // some elements.
                if (clipParentRenderSize == null || clipParentRenderSize(e))
                {
                    accum(new Rect(0, 0, e.RenderSize.Width, e.RenderSize.Height), local);
                }
            }

            var result = new Rect();
            result.X = accumClip.X - location.X;
            result.Y = accumClip.Y - location.Y;
            // This works out to accumClip.Width. The rectangle is only shifted by location into
            // the element's coordinates. Example: accumClip (80,80,20,20) and location (70,75)
            // give (10,5,20,20).
            result.Width = accumClip.Width + accumClip.X - location.X - result.X;
            result.Height = accumClip.Height + accumClip.Y - location.Y - result.Y;
            return result;
        }

        internal static Rect GetAccumulatedClip(this FrameworkElement element, Predicate<FrameworkElement> clipParentRenderSize = null)
        {
            var location = new Point();
            try
            {
                location = element.C1TransformToVisual(element.C1GetRootVisual()).Transform(new Point());
            }
            catch (ArgumentException)
            {
                // An element that cannot be transformed, for example one not in the tree, gets a
                // zero-size rectangle at the origin.
                return new Rect();
            }

            return element.GetAccumulatedClip(location, clipParentRenderSize);
        }

        internal static Windows.Foundation.Size ActualSize(this FrameworkElement element)
        {
            return new Windows.Foundation.Size(element.ActualWidth, element.ActualHeight);
        }

        public static void SetBinding<T>(this FrameworkElement target, DependencyProperty dp, T source, Expression<Func<T, object>> expr)
        {
            // Both overloads forward to the fuller SetBinding with OneWay mode; this one passes no
            // converter.
            target.SetBinding<T>(dp, source, expr, null, true, BindingMode.OneWay);
        }

        public static void SetBinding<T>(this FrameworkElement target, DependencyProperty dp, T source, Expression<Func<T, object>> expr, IValueConverter converter)
        {
            target.SetBinding<T>(dp, source, expr, converter, true, BindingMode.OneWay);
        }

        internal static void InvalidateVisualTree(this FrameworkElement target)
        {
            // Recurses depth first. A child that is not a FrameworkElement is skipped, and so is
            // everything under it.
            target.InvalidateMeasure();

            int count = VisualTreeHelper.GetChildrenCount(target);
            for (int i = 0; i < count; i++)
            {
                var c = VisualTreeHelper.GetChild(target, i) as FrameworkElement;
                if (c != null)
                {
                    c.InvalidateVisualTree();
                }
            }
        }

        internal static void Bind(FrameworkElement source, DependencyProperty sourceDProperty, FrameworkElement target, string targetPropertyPath)
        {
            // The two-way binding is set on source and reads targetPropertyPath from target.
            source.SetBinding(sourceDProperty, new Binding()
            {
                Path = new PropertyPath(targetPropertyPath),
                Mode = BindingMode.TwoWay,
                Source = target
            });
        }

        public static GeneralTransform C1TransformToVisual(this UIElement element, UIElement visual)
        {
            // A null visual falls back to UIElementEx.GetMainWindow().
            return element.TransformToVisual(visual ?? UIElementEx.GetMainWindow());
        }

        internal static DependencyObject GetVisualOrLogicalParent(this DependencyObject obj)
        {
            var parent = VisualTreeHelper.GetParent(obj);
            if (parent != null) 
                return parent;

            var fe = obj as FrameworkElement;
            // The logical Parent is tried only when there is no visual parent. Objects that are
            // not FrameworkElement then yield null.
            return fe == null ? null : fe.Parent;
        }

        /// <summary>
        /// Returns true when parent is descendant itself, and false for a null descendant.
        /// </summary>
        internal static bool IsVisualOrLogicalParentOf(this DependencyObject parent, DependencyObject descendant)
        {
            while (descendant != null)
            {
                if (descendant == parent)
                {
                    return true;
                }
                else
                {
                    descendant = descendant.GetVisualOrLogicalParent();
                }
            }

            return false;
        }
    }
}
