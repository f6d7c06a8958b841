/*
 * Works out popup offsets that line up an anchor point on the popup's child with an anchor point
 * on a target element, in root coordinates. The overloads narrow down to the eight-argument
 * TestPosition, which uses AnchorOffset to turn each anchor into an offset from the element's
 * top-left corner. Position writes the result into the popup. Any failure while computing a
 * position yields (0,0) instead of an exception.
 */
using System;
using C1.UWP.Core;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;

namespace C1.Core
{
    static class PopupUtil
    {   
        public static void Position(Popup popup, Anchor popupAnchor, FrameworkElement element, Anchor elementAnchor)
        {
            var point = TestPosition(popup, popupAnchor, element, elementAnchor);
            // Overlaps are zero on this path.
            Position(popup, point);
        }

        public static void Position(Popup popup, Point point)
        {
            // A NaN coordinate leaves that offset as it was, so one axis can be set on its own.
            popup.HorizontalOffset = !double.IsNaN(point.X) ? point.X : popup.HorizontalOffset;
            popup.VerticalOffset = !double.IsNaN(point.Y) ? point.Y : popup.VerticalOffset;
        }

        public static Point TestPosition(FrameworkElement positionElement, Anchor positionAnchor, FrameworkElement element, Anchor elementAnchor, Point elementOffset, double overlapHorizontal, double overlapVertical, FlowDirection flowDir)
        {
            Point result;

            try
            {
                AnchorOffset(element.ActualSize(), ref elementOffset, elementAnchor, overlapHorizontal, overlapVertical, flowDir);

                var positionOffset = new Point();
                if (positionElement != null)
                {
                    AnchorOffset(positionElement.ActualSize(), ref positionOffset, positionAnchor, overlapHorizontal, overlapVertical, flowDir);
                }

                // The position element's anchor is placed on the element's anchor. Example: a
                // target at root (10,20), 80x30 and anchored BottomLeft, with a popup child
                // anchored TopLeft, gives (10,50), just below the target.
                var point = new Point(elementOffset.X - positionOffset.X, elementOffset.Y - positionOffset.Y);

                var topLeft = GetPosition(element, new Point());
                // Taking off the element's root origin and mapping back through its transform
                // returns point unchanged when that transform is a plain translation. Under
                // scaling or rotation it differs.
                var point1 = new Point(point.X - topLeft.X, point.Y - topLeft.Y);
                result = GetPosition(element, point1);
            }
            catch (Exception)
            {
                result = new Point();
            }

            return result;
        }

        public static Point GetPosition(UIElement element, Point point)
        {
            return Extensions.C1TransformToVisual(element, element.C1GetRootVisual()).Transform(point);
        }

        public static Point TestPosition(FrameworkElement positionElement, Anchor positionAnchor, FrameworkElement element, Anchor elementAnchor, Point elementOffset, double overlapHorizontal, double overlapVertical)
        {
            return TestPosition(positionElement, positionAnchor, element, elementAnchor, elementOffset, overlapHorizontal, overlapVertical, FlowDirection.LeftToRight);
        }

        public static Point TestPosition(Popup popup, Anchor popupAnchor, FrameworkElement element, Anchor elementAnchor, double overlapHorizontal, double overlapVertical)
        {
            // A popup child that is not a FrameworkElement becomes a null position element, so its
            // anchor offset stays zero.
            return TestPosition(popup.Child as FrameworkElement, popupAnchor, element, elementAnchor, overlapHorizontal, overlapVertical);
        }

        public static Point TestPosition(Popup popup, Anchor popupAnchor, FrameworkElement element, Anchor elementAnchor)
        {
            return TestPosition(popup, popupAnchor, element, elementAnchor, 0, 0);
        }

        public static Point TestPosition(FrameworkElement positionElement, Anchor positionAnchor, FrameworkElement element, Anchor elementAnchor, double overlapHorizontal, double overlapVertical)
        {
            Point result;

            try
            {
                var rootVisual = element.C1GetRootVisual();
                var transform = element.C1TransformToVisual(rootVisual);
                result = new Point();
                // The element's origin in root coordinates is the starting elementOffset.
                var point = transform.Transform(result);
                result = TestPosition(positionElement, positionAnchor, element, elementAnchor, point, overlapHorizontal, overlapVertical);
            }
            catch (Exception)
            {
                result = new Point();
            }
            return result;
        }

        /// <summary>
        /// Only the listed anchors move p; any other value leaves it unchanged. Right and bottom
        /// anchors take off the overlaps, so for a 100x30 element with overlaps 10 and 5,
        /// BottomRight adds (90,25). Center ignores the overlaps.
        /// </summary>
        static void AnchorOffset(Windows.Foundation.Size elementSize, ref Point p, Anchor anchor, double overlapHorizontal, double overlapVertical, FlowDirection flowDir)
        {
            if (anchor == Anchor.TopRight || anchor == Anchor.BottomRight)
            {
                var offset = elementSize.Width - overlapHorizontal;
                p.X += offset;
            }

            if (anchor == Anchor.BottomLeft || anchor == Anchor.BottomRight)
            {
                p.Y += elementSize.Height - overlapVertical;
            }

            if (anchor == Anchor.Center)
            {
                var offset = elementSize.Width / 2;
                // Flow direction is used only for Center. RightToLeft subtracts half the width
                // instead of adding it.
                p.X = flowDir == FlowDirection.LeftToRight ? p.X + offset : p.X - offset;
                p.Y += elementSize.Height / 2;
            }
        }
    }
}
