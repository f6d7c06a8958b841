/*
 * Static geometry helpers for a zoomed panel shown inside a client area. Panel bounds are in
 * client coordinates. The location methods pull a panel back against the edges or centre it when
 * it is smaller than the client, GetAdjustedFactor clamps and snaps zoom factors, and
 * GetAdjustedOffsetForZoom predicts the bounds after a zoom and returns the correction that
 * GetAdjustedLocation would apply.
 */
using System;
using System.Collections.Generic;
using GrapeCity.Manipulation.Container;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    internal class VisualFeedBackAlgorithm
    {
        /// <summary>
        /// In MiddleCenter, an axis where the panel is smaller than the client is worked out
        /// against a slot the size of the panel, centred in the client; the half-gap offset is
        /// added back at the end. left and top are gaps before the panel, right and bottom the gaps
        /// after it.
        /// </summary>
        internal static Point GetVisualFeedBackLocation(Rectangle bounds, Size clientSize,
            BoundaryFeedbackMode boundaryFeedbackMode, InnerPanelLayoutMode layoutMode)
        {
            int offsetX = 0, offsetY = 0;
            if (layoutMode == InnerPanelLayoutMode.MiddleCenter)
            {
                if (bounds.Width < clientSize.Width)
                {
                    offsetX = (clientSize.Width - bounds.Width) / 2;
                    bounds.X -= offsetX;

                    clientSize.Width = bounds.Width;
                }

                if (bounds.Height < clientSize.Height)
                {
                    offsetY = (clientSize.Height - bounds.Height) / 2;
                    bounds.Y -= offsetY;

                    clientSize.Height = bounds.Height;
                }
            }

            Point location = bounds.Location;
            int left = location.X;
            int top = location.Y;
            int right = clientSize.Width - (left + bounds.Width);
            int bottom = clientSize.Height - (top + bounds.Height);

            if (left > 0)
            {
                // Split mode passes the gap and a tenth of the client extent to GetBoundaryFactor;
                // the other mode snaps the edge flush.
                if (boundaryFeedbackMode == BoundaryFeedbackMode.Split)
                    left = (int)ManipulationAlgorithm.GetBoundaryFactor(left, clientSize.Width / 10);
                else
                    left = 0;
            }
            else if (right > 0)
            {
                if (boundaryFeedbackMode == BoundaryFeedbackMode.Split)
                    left += right - (int)ManipulationAlgorithm.GetBoundaryFactor(right, clientSize.Width / 10);
                else
                {
                    left += right;
                    if (left > 0)
                        left = 0;
                }
            }

            if (top > 0)
            {
                if (boundaryFeedbackMode == BoundaryFeedbackMode.Split)
                    top = (int)ManipulationAlgorithm.GetBoundaryFactor(top, clientSize.Height / 10);
                else
                    top = 0;
            }
            else if (bottom > 0)
            {
                if (boundaryFeedbackMode == BoundaryFeedbackMode.Split)
                    top += bottom - (int)ManipulationAlgorithm.GetBoundaryFactor(bottom, clientSize.Height / 10);
                else
                {
                    top += bottom;
                    if (top > 0)
                        top = 0;
                }
            }
            return new Point(left + offsetX, top + offsetY);
        }

        /// <summary>
        /// Returns the overshoot rather than a location: a positive left or top gap as is, or a
        /// negative right or bottom gap limited by how far the panel hangs off the opposite side.
        /// Example: X -30 with a right gap of 50 gives -30.
        /// </summary>
        internal static Point GetVisualStandardFeedBackOverload(Rectangle bounds, Size clientSize)
        {
            Point location = bounds.Location;
            int left = location.X;
            int top = location.Y;
            int right = clientSize.Width - (left + bounds.Width);
            int bottom = clientSize.Height - (top + bounds.Height);

            int offsetX = 0, offsetY = 0;
            if (left > 0)
            {
                offsetX = left;
            }
            else if (right > 0)
            {
                offsetX = -Math.Min(-left, right);
            }

            if (top > 0)
            {
                offsetY = top;
            }
            else if (bottom > 0)
            {
                offsetY = -Math.Min(-top, bottom);
            }
            return new Point(offsetX, offsetY);
        }

        /// <summary>
        /// Snaps to the first snap point strictly within snapDistance, then clamps to 1 through
        /// maxFactor. The lower bound is checked first, so a maxFactor below 1 still yields 1. A
        /// snapDistance of 0 can never match, because both comparisons are strict.
        /// </summary>
        internal static float GetAdjustedFactor(float currentFactor, float maxFactor,
                    List<float> snapPoints, float snapDistance)
        {
            if (snapPoints != null)
            {
                for (int i = 0; i < snapPoints.Count; i++)
                {
                    var snap = snapPoints[i];
                    if (currentFactor > snapPoints[i] - snapDistance && currentFactor < snapPoints[i] + snapDistance)
                    {
                        currentFactor = snap;
                        break;
                    }
                }
            }

            if (currentFactor < 1.0f)
                return 1.0f;
            else if (currentFactor > maxFactor)
                return maxFactor;
            return currentFactor;
        }

        /// <summary>
        /// A gap on the right or bottom is closed by moving the panel, and the result is then never
        /// positive. Example: client 800, width 1000 at X -300 gives right 100 and left -200.
        /// MiddleCenter then overrides any axis where the panel is smaller with the centred
        /// position.
        /// </summary>
        internal static Point GetAdjustedLocation(Rectangle bounds, Size clientSize, InnerPanelLayoutMode layoutMode)
        {
            Point location = bounds.Location;
            int left = location.X;
            int top = location.Y;
            int right = clientSize.Width - (left + bounds.Width);
            int bottom = clientSize.Height - (top + bounds.Height);

            if (right > 0)
            {
                left += right;
            }
            if (left > 0)
                left = 0;

            if (bottom > 0)
            {
                top += bottom;
            }
            if (top > 0)
                top = 0;

            if (layoutMode == InnerPanelLayoutMode.MiddleCenter)
            {
                if (bounds.Width < clientSize.Width)
                {
                    left = (clientSize.Width - bounds.Width) / 2;
                }

                if (bounds.Height < clientSize.Height)
                {
                    top = (clientSize.Height - bounds.Height) / 2;
                }
            }
            return new Point(left, top);
        }

        /// <summary>
        /// Scales the bounds from currentFactor to targetFactor around center, given in client
        /// coordinates, so the point under the centre stays still. A currentFactor below 1 resets
        /// to the panel's original size instead. The result is the offset from those predicted
        /// bounds to their adjusted location.
        /// </summary>
        internal static Point GetAdjustedOffsetForZoom(float currentFactor, float targetFactor,
            Point center, Rectangle bounds, Size clientSize, Size zoomPanelOrignalSize, InnerPanelLayoutMode innerPanelLayoutMode)
        {
            if (targetFactor != currentFactor)             
            {
                if (currentFactor >= 1.0f)
                {
                    Point location = bounds.Location;
                    Size size = bounds.Size;

                    Point centerInPanelBounds = new Point(center.X - bounds.X, center.Y - bounds.Y);

                    size = new Size(ZoomSizeHelper.Zoom(size.Width, currentFactor, targetFactor),
                        ZoomSizeHelper.Zoom(size.Height, currentFactor, targetFactor));
                    location.Offset(
                        centerInPanelBounds.X - ZoomSizeHelper.Zoom(centerInPanelBounds.X, currentFactor, targetFactor),
                        centerInPanelBounds.Y - ZoomSizeHelper.Zoom(centerInPanelBounds.Y, currentFactor, targetFactor));
                    bounds = new Rectangle(location, size);
                }
                else
                {
                    bounds = new Rectangle(bounds.Location, zoomPanelOrignalSize);
                }
            }
            var oldLocation = bounds.Location;
            var newLocation = GetAdjustedLocation(bounds, clientSize, innerPanelLayoutMode);
            return new Point(newLocation.X - oldLocation.X, newLocation.Y - oldLocation.Y);
        }
    }
}
