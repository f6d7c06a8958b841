/*
 * Computes where a popup should sit so that an anchor point of its child lines up with an anchor
 * point of a target element, then writes that point into the popup's offsets. The public overloads
 * all lead into the eight-argument TestPosition. First the target's origin is found in root-visual
 * coordinates. Then AnchorOffset adds both anchor points, and their difference is mapped through
 * the target's transform to root space. An exception raised in either try block gives the point
 * (0,0).
 */
using System;
using C1.UWP.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.Foundation;
using Windows.UI.Xaml.Media;

namespace C1.Core
{
    /// <summary>Goal: place/calculate position of popup</summary>
    internal static class PopupUtil
    {
        public static void Position(Popup popup, Anchor popupAnchor, FrameworkElement element, Anchor elementAnchor)
        {
            // Both overlaps are zero on this path, so the two anchor points meet exactly.
            var point = TestPosition(popup, popupAnchor, element, elementAnchor);
            Position(popup, point);
        }

        public static void Position(Popup popup, Point point)
        {
            // A NaN coordinate keeps the current offset on that axis, so only one axis can be
            // moved.
            popup.HorizontalOffset = !double.IsNaN(point.X) ? point.X : popup.HorizontalOffset;
            popup.VerticalOffset = !double.IsNaN(point.Y) ? point.Y : popup.VerticalOffset;
        }

        public static Point TestPosition(FrameworkElement positionElement, Anchor positionAnchor, FrameworkElement element, Anchor elementAnchor, Point elementOffset, double overlapHorizontal, double overlapVertical, FlowDirection flowDir)
        {
            try
            {
                // On entry, elementOffset holds the target's origin in root coordinates; this
                // moves it onto the target's anchor point.
                AnchorOffset(element.ActualSize(), ref elementOffset, elementAnchor, overlapHorizontal, overlapVertical, flowDir);

                var posPoint = new Point();
                // With no position element, for example a popup whose Child is not a
                // FrameworkElement, posPoint stays (0,0) and the popup's origin lands on the
                // target's anchor.
                if (positionElement != null)
                {
                    AnchorOffset(positionElement.ActualSize(), ref posPoint, positionAnchor, overlapHorizontal, overlapVertical, flowDir);
                }
                var point = new Point(elementOffset.X - posPoint.X, elementOffset.Y - posPoint.Y);

                // Example with a pure translation: the target is at (100,50) with size 80x20 and a
                // BottomLeft anchor, so elementOffset becomes (100,70). A 40x30 child with a
                // TopRight anchor gives posPoint (40,0) and point (60,70). Subtracting the origin
                // gives (-40,20), and transforming that back gives (60,70).
                var posTransP = GetPosition(element, new Point());
                var posT = new Point(point.X - posTransP.X, point.Y - posTransP.Y);
                return GetPosition(element, posT);
            }
            catch (Exception ex)
            {
                return new Point();
            }
        }

        public static Point GetPosition(UIElement element, Point point)
        {
            return element.C1TransformToVisual(element.C1GetRootVisual()).Transform(point);
        }

        public static Point TestPosition(FrameworkElement positionElement, Anchor positionAnchor, FrameworkElement element, Anchor elementAnchor, Point elementOffset, double overlapHorizontal, double overlapVertical)
        {
            return TestPosition(positionElement, positionAnchor, element, elementAnchor, elementOffset, overlapHorizontal, overlapVertical, FlowDirection.LeftToRight);
        }

        public static Point TestPosition(Popup popup, Anchor popupAnchor, FrameworkElement element, Anchor elementAnchor, double overlapHorizontal, double overlapVertical)
        {
            // The child's ActualSize is what positions the anchor, so the child must already be
            // measured for a correct result.
            return TestPosition(popup.Child as FrameworkElement, popupAnchor, element, elementAnchor, overlapHorizontal, overlapVertical);
        }

        public static Point TestPosition(Popup popup, Anchor popupAnchor, FrameworkElement element, Anchor elementAnchor)
        {
            return TestPosition(popup, popupAnchor, element, elementAnchor, 0, 0);
        }

        public static Point TestPosition(FrameworkElement positionElement, Anchor positionAnchor, FrameworkElement element, Anchor elementAnchor, double overlapHorizontal, double overlapVertical)
        {
            try
            {
                var root = element.C1GetRootVisual();
                var elementTransP = element.C1TransformToVisual(root).Transform(new Point());
                return TestPosition(positionElement, positionAnchor, element, elementAnchor, elementTransP,
                    overlapHorizontal, overlapVertical);
            }
            catch (Exception ex)
            {
                return new Point();
            }
        }

        /// <summary>
        /// Right anchors add the width minus the horizontal overlap, and bottom anchors add the
        /// height minus the vertical overlap. Center adds half of each size and ignores the
        /// overlaps. Any other anchor leaves p unchanged.
        /// </summary>
        static void AnchorOffset(Size elementSize, ref Point p, Anchor anchor, double overlapHorizontal, double overlapVertical, FlowDirection flowDir)
        {
            if (anchor == Anchor.TopRight || anchor == Anchor.BottomRight)
            {
                var offsetX = elementSize.Width - overlapHorizontal;
                p.X = p.X + offsetX;
            }
            if (anchor == Anchor.BottomLeft || anchor == Anchor.BottomRight)
            {
                p.Y = p.Y + elementSize.Height - overlapVertical;
            }
            if (anchor == Anchor.Center)
            {
                // In RightToLeft flow, a width of 80 shifts X by -40 instead of +40.
                var sign = flowDir == FlowDirection.LeftToRight ? 1d : -1d; // sign helps us correctly shift dropdown for scale -1  
                var offsetX = elementSize.Width / 2 * sign;
                p.X = p.X + offsetX;
                p.Y = p.Y + elementSize.Height / 2;
            }
        }
    }
}
