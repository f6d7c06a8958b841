/*
 * Computes popup offsets that put a chosen anchor point of one element on a chosen anchor point of
 * another, in root-visual coordinates. The overloads all lead to the eight-argument TestPosition.
 * That method starts from the element's top-left in the root and adds each side's anchor offset
 * through AnchorOffset. Their difference is adjusted for right-aligned menu drops and then mapped
 * through the element's transform. Position writes the result into a Popup's offsets. Any
 * exception during the computation returns the point (0,0).
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace C1.WPF.Input
{
    // https://stackoverflow.com/questions/10293843/wpf-popup-placement-using-relative-coordinates
    public static class PopupUtil
    {
        /// <summary>
        /// Uses zero overlap. The popup's Child is the popup side. If it is not a FrameworkElement,
        /// its anchor offset is skipped, as if anchored at its top-left.
        /// </summary>
        public static void Position(
            Popup popup,
            Anchor popupAnchor,
            FrameworkElement element,
            Anchor elementAnchor)
        {
            var p = TestPosition(popup, popupAnchor, element, elementAnchor);
            Position(popup, p);
        }

        public static void Position(Popup popup, Point point)
        {
            // A NaN coordinate leaves that offset as it was, so one axis can be set alone.
            popup.HorizontalOffset = !double.IsNaN(point.X) ? point.X : popup.HorizontalOffset;
            popup.VerticalOffset = !double.IsNaN(point.Y) ? point.Y: popup.VerticalOffset;
        }

        public static Point TestPosition(
            FrameworkElement positionElement,
            Anchor positionAnchor,
            FrameworkElement element,
            Anchor elementAnchor,
            Point elementOffset,
            double overlapHorizontal,
            double overlapVertical,
            FlowDirection flowDir)
        {
            try
            {
                // elementOffset comes in as the element's top-left in root coordinates and is
                // moved to its anchor point.
                AnchorOffset(
                    FrameworkElementEx.ActualSize(element),
                    ref elementOffset,
                    elementAnchor,
                    overlapHorizontal,
                    overlapVertical,
                    flowDir);

                var positionOffset = new Point();
                if (positionElement != null)
                {
                    AnchorOffset(
                        FrameworkElementEx.ActualSize(positionElement),
                        ref positionOffset,
                        positionAnchor,
                        overlapHorizontal,
                        overlapVertical,
                        flowDir);
                }

                // Take an element at (100,50), 80 by 20, with element anchor BottomLeft and popup
                // anchor TopLeft. elementOffset becomes (100,70), positionOffset stays (0,0), so
                // delta is (100,70).
                var delta = new Point(
                    elementOffset.X - positionOffset.X,
                    elementOffset.Y - positionOffset.Y);

                // When menus drop right-aligned, Left anchors get the element's width added, and
                // Right anchors set delta.X to twice the anchor X, minus delta.X, minus the width.
                if (SystemParameters.MenuDropAlignment)
                {
                    // Anchor is accounting for MenuDropAlignment
                    if (elementAnchor == Anchor.BottomLeft ||
                        elementAnchor == Anchor.TopLeft)
                    {
                        // (delta.X - x) - (elementWidth) : -x: negate elementAnchor
                        delta.X += FrameworkElementEx.ActualSize(element).Width;
                    }
                    else if (elementAnchor == Anchor.BottomRight ||
                                elementAnchor == Anchor.TopRight)
                    {
                        // origin.X - (delta.X + x) - elementWidth)
                        // origin.X - delta.X - x - elementWidth
                        // (delta.X - origin.X) = -x - elementWidth
                        // (origin.X - delta.X) + x + elementWidth = 0
                        // x = (origin.X - delta.X) - elementWidth
                        delta.X = elementOffset.X + elementOffset.X - delta.X - FrameworkElementEx.ActualSize(element).Width;
                    }
                }

                // Subtracting the element's root origin and then transforming through the element
                // again applies any scale or rotation on the way to the root. With a plain
                // translation the result equals delta.
                var point = GetPosition(element, new Point());

                var p = new Point(
                    delta.X - point.X,
                    delta.Y - point.Y);

                return GetPosition(element, p);
            }
            catch (Exception)
            {
            }

            return new Point();
        }

        /// <summary>
        /// Maps a point from the element's coordinates into its root visual's coordinates.
        /// </summary>
        public static Point GetPosition(UIElement element, Point point)
        {
            // NOTE: This is important when element's parent (like PopupRoot) has a render transform applied.
            var root = element.C1GetRootVisual();
            var transform = element.C1TransformToVisual(root);
            return transform.Transform(point);
        }

        public static Point TestPosition(
            FrameworkElement positionElement,
            Anchor positionAnchor,
            FrameworkElement element,
            Anchor elementAnchor,
            Point elementOffset,
            double overlapHorizontal,
            double overlapVertical)
        {
            return TestPosition(
                positionElement,
                positionAnchor,
                element,
                elementAnchor,
                elementOffset,
                overlapHorizontal,
                overlapVertical,
                FlowDirection.LeftToRight);
        }

        public static Point TestPosition(
            Popup popup,
            Anchor popupAnchor,
            FrameworkElement element,
            Anchor elementAnchor,
            double overlapHorizontal,
            double overlapVertical
        )
        {
            Point position = TestPosition(
                popup.Child as FrameworkElement,
                popupAnchor,
                element,
                elementAnchor,
                overlapHorizontal,
                overlapVertical);

            return position;
        }

        public static Point TestPosition(
            Popup popup,
            Anchor popupAnchor,
            FrameworkElement element,
            Anchor elementAnchor)
        {
            return TestPosition(
                popup,
                popupAnchor,
                element,
                elementAnchor,
                0, 0);
        }

        public static Point TestPosition(
            FrameworkElement positionElement,
            Anchor positionAnchor,
            FrameworkElement element,
            Anchor elementAnchor,
            double overlapHorizontal,
            double overlapVertical)
        {
            try
            {
                // The element's top-left in root coordinates becomes the starting elementOffset.
                var root = element.C1GetRootVisual();
                var transform = element.C1TransformToVisual(root);
                var elementOffset = transform.Transform(new Point());

                return TestPosition(
                    positionElement,
                    positionAnchor,
                    element,
                    elementAnchor,
                    elementOffset,
                    overlapHorizontal,
                    overlapVertical);
            }
            catch (Exception)
            {
            }

            return new Point();
        }

        // Point offset by given anchor
        static void AnchorOffset(
            Size elementSize,
            ref Point p,
            Anchor anchor,
            double overlapHorizontal,
            double overlapVertical,
            FlowDirection flowDir)
        {
            // Left anchors add nothing horizontally. Right anchors add the width minus the
            // horizontal overlap, so a width of 80 with overlap 4 adds 76.
            if (anchor == Anchor.TopRight ||
                anchor == Anchor.BottomRight)
            {
                var ow = elementSize.Width - overlapHorizontal;
                p.X += ow;
            }

            // Element doesn't know if it's Top or Bottom anchored
            if (anchor == Anchor.BottomLeft ||
                anchor == Anchor.BottomRight)
            {
                // Bottom anchors add the height minus the vertical overlap. Top anchors add
                // nothing.
                p.Y += elementSize.Height - overlapVertical;
            }

            // Visual is center anchored
            if (anchor == Anchor.Center)
            {
                // Center ignores overlap. It moves half the width in the flow direction (left in
                // right-to-left) and half the height down.
                var ow = elementSize.Width / 2;
                p.X = (flowDir == FlowDirection.LeftToRight ?
                    p.X + ow :
                    p.X - ow);
                p.Y += elementSize.Height / 2;
            }
        }
    }
}
