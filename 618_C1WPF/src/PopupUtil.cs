using System;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace C1.WPF
{
    /// <summary>
    /// Static class with utility methods to position Popup controls.
    /// </summary>
    public static class PopupUtil
    {
        /// <summary>
        /// Position the popup relative to another element using an anchor from the element and popup.
        /// </summary>
        /// <param name="popup">Popup control to position.</param>
        /// <param name="popupAnchor">Anchor of the Popup that should be aligned with the element anchor.</param>
        /// <param name="element">Element to position the popup.</param>
        /// <param name="elementAnchor">Anchor of the element to position the popup.</param>
        public static void Position(Popup popup, Anchor popupAnchor, FrameworkElement element, Anchor elementAnchor)
        {
            // The offset is worked out before anything is applied, so a failed calculation sets
            // both offsets to 0.
            Point offset = TestPosition(popup, popupAnchor, element, elementAnchor);
            Position(popup, offset);
        }

        /// <summary>
        /// Set the popup's Horizontal and Vertical offsets
        /// </summary>
        /// <param name="popup">Popup control to position.</param>
        /// <param name="point">point with Horizontal and Vertical offsets</param>
        public static void Position(Popup popup, Point point)
        {
            // A NaN component leaves that offset as it is, so a caller can set only one axis.
            popup.HorizontalOffset = !double.IsNaN(point.X) ? point.X : popup.HorizontalOffset;
            popup.VerticalOffset = !double.IsNaN(point.Y) ? point.Y : popup.VerticalOffset;
        }

        /// <summary>
        /// Get the Point to be position a popup at to align its anchor to the element's anchor.
        /// </summary>
        /// <param name="element">Element to position the popup.</param>
        /// <param name="elementOffset">offset of the element to position the popup.</param>
        /// <param name="positionElement">The position element to position the popup.</param>
        /// <param name="positionAnchor">Anchor of the position element to position the popup.</param>
        /// <param name="elementAnchor">Anchor of the element to position the popup.</param>
        /// <param name="overlapHorizontal">The horizontal overlap.</param>
        /// <param name="overlapVertical">The vertical overlap.</param>
        /// <param name="flowDir">The horizontal FlowDirection.</param>
        public static Point TestPosition(FrameworkElement positionElement, Anchor positionAnchor, FrameworkElement element, Anchor elementAnchor, Point elementOffset, double overlapHorizontal, double overlapVertical, FlowDirection flowDir)
        {
            // Any failure in the size or transform calls returns (0, 0) instead of throwing, so
            // callers always get a point.
            try
            {
                AnchorOffset(element.ActualSize(), ref elementOffset, elementAnchor, overlapHorizontal, overlapVertical, flowDir);

                var pos = new Point();
                // Without a position element, such as a popup with no FrameworkElement child, its
                // anchor stays at (0, 0), which is its top-left corner.
                if (positionElement != null)
                {
                    AnchorOffset(positionElement.ActualSize(), ref pos, positionAnchor, overlapHorizontal, overlapVertical, flowDir);
                }

                // Both points are in the same frame here, so the difference lines the popup anchor
                // up with the element anchor. Example: element anchor at (120, 40) and popup
                // anchor at (30, 0) give an offset of (90, 40).
                var offset = new Point(elementOffset.X - pos.X, elementOffset.Y - pos.Y);

                // MenuDropAlignment is true when the system drops menus to the left of their
                // owner, so the X offset is mirrored against the element width.
                if (SystemParameters.MenuDropAlignment)
                {
                    if (elementAnchor == Anchor.BottomLeft || elementAnchor == Anchor.TopLeft)
                        offset.X += element.ActualSize().Width;
                    else if (elementAnchor == Anchor.BottomRight || elementAnchor == Anchor.TopRight)
                        offset.X = (elementOffset.X + elementOffset.X) - offset.X - element.ActualSize().Width;
                }

                // The root position of the element's own origin is removed and then put back
                // through GetPosition, so the result ends up in the root visual's coordinates.
                var position = GetPosition(element, new Point());
                var offset2 = new Point(offset.X - position.X, offset.Y - position.Y);

                return GetPosition(element, offset2);
            }
            catch (Exception)
            {
                return new Point();
            }
        }

        /// <summary>
        /// Transforms a point from the element's coordinates to the coordinates of its root visual.
        /// </summary>
        /// <param name="element">Element whose coordinates the point is in.</param>
        /// <param name="point">Point to transform.</param>
        public static Point GetPosition(UIElement element, Point point)
        {
            // The root visual is the shared frame that element and popup offsets are measured in.
            var root = element.C1GetRootVisual();
            var transform = element.C1TransformToVisual(root);
            var result = transform.Transform(point);
            return result;
        }

        /// <summary>
        /// Get the Point to be position a popup at to align its anchor to the element's anchor.
        /// </summary>
        /// <param name="positionElement">The position element to position the popup.</param>
        /// <param name="positionAnchor">Anchor of the position element to position the popup.</param>
        /// <param name="element">Element to position the popup.</param>
        /// <param name="elementAnchor">Anchor of the element to position the popup.</param>
        /// <param name="elementOffset">offset of the element to position the popup.</param>
        /// <param name="overlapHorizontal">The horizontal overlap.</param>
        /// <param name="overlapVertical">The vertical overlap.</param>
        public static Point TestPosition(FrameworkElement positionElement, Anchor positionAnchor, FrameworkElement element, Anchor elementAnchor, Point elementOffset, double overlapHorizontal, double overlapVertical)
        {
            // Left-to-right is passed in, so a Center anchor always moves right by half the width
            // here.
            return TestPosition(positionElement, positionAnchor, element, elementAnchor, elementOffset, overlapHorizontal, overlapVertical, FlowDirection.LeftToRight);
        }

        /// <summary>
        /// Get the Point to be position a popup at to align its anchor to the element's anchor.
        /// </summary>
        /// <param name="popup">Popup to position.</param>
        /// <param name="popupAnchor">Anchor of the Popup that should be aligned with the element anchor.</param>
        /// <param name="element">Element to position the popup.</param>
        /// <param name="elementAnchor">Anchor of the element to position the popup.</param>
        /// <param name="overlapHorizontal">The horizontal overlap.</param>
        /// <param name="overlapVertical">The vertical overlap.</param>
        public static Point TestPosition(Popup popup, Anchor popupAnchor, FrameworkElement element, Anchor elementAnchor, double overlapHorizontal, double overlapVertical)
        {
            // A Child that is not a FrameworkElement becomes null, and the popup's top-left corner
            // is used as its anchor.
            return TestPosition(popup.Child as FrameworkElement, popupAnchor, element, elementAnchor, overlapHorizontal, overlapVertical);
        }

        /// <summary>
        /// Get the Point to be position a popup at to align its anchor to the element's anchor.
        /// </summary>
        /// <param name="popup">Popup to position.</param>
        /// <param name="popupAnchor">Anchor of the Popup that should be aligned with the element anchor.</param>
        /// <param name="element">Element to position the popup.</param>
        /// <param name="elementAnchor">Anchor of the element to position the popup.</param>
        public static Point TestPosition(Popup popup, Anchor popupAnchor, FrameworkElement element, Anchor elementAnchor)
        {
            // No overlap, so the anchors meet edge to edge.
            return TestPosition(popup, popupAnchor, element, elementAnchor, 0, 0);
        }

        /// <summary>
        /// Get the Point to be position a popup at to align its anchor to the element's anchor.
        /// </summary>
        /// <param name="positionElement">The position element to position the popup.</param>
        /// <param name="positionAnchor">Anchor of the position element to position the popup.</param>
        /// <param name="element">Element to position the popup.</param>
        /// <param name="elementAnchor">Anchor of the element to position the popup.</param>
        /// <param name="overlapHorizontal">The horizontal overlap.</param>
        /// <param name="overlapVertical">The vertical overlap.</param>
        public static Point TestPosition(FrameworkElement positionElement, Anchor positionAnchor, FrameworkElement element, Anchor elementAnchor, double overlapHorizontal, double overlapVertical)
        {
            // Failures while finding the root visual or its transform give (0, 0), the same as the
            // overload this calls.
            try
            {
                var root = element.C1GetRootVisual();
                var transform = element.C1TransformToVisual(root);
                // The element's origin in root coordinates is the base point that the element
                // anchor is added to.
                var elementOffset = transform.Transform(new Point());

                return TestPosition(positionElement, positionAnchor, element, elementAnchor, elementOffset, overlapHorizontal, overlapVertical);
            }
            catch (Exception)
            {
                return new Point();
            }
        }

        /// <summary>
        /// Moves p from a top-left corner to the chosen anchor. Right and bottom anchors add the
        /// size minus the overlap. Example: width 100 and overlap 10 add 90 to X. Left and top
        /// anchors leave p as it is.
        /// </summary>
        private static void AnchorOffset(Size elementSize, ref Point p, Anchor anchor, double overlapHorizontal, double overlapVertical, FlowDirection flowDir)
        {
            switch (anchor)
            {
                case Anchor.TopRight:
                case Anchor.BottomRight:
                    {
                        // Overlap pulls the right anchor back inside the element, so the popup
                        // covers part of it.
                        var width = elementSize.Width - overlapHorizontal;
                        p.X += width;
                        break;
                    }
            }

            switch (anchor)
            {
                case Anchor.BottomLeft:
                case Anchor.BottomRight:
                    {
                        p.Y += elementSize.Height - overlapVertical;
                        break;
                    }
            }

            // Center ignores overlap. Under right-to-left flow the half width is subtracted,
            // because X then grows to the left.
            if (anchor == Anchor.Center)
            {
                var halfW = elementSize.Width / 2;
                // Example: width 80 gives +40 for left-to-right and -40 for right-to-left.
                p.X = flowDir == FlowDirection.LeftToRight ? p.X + halfW : p.X - halfW;
                p.Y += elementSize.Height / 2;
            }
        }
    }
}
