/*
 * Drawing helpers for a WPF DrawingContext, chiefly DrawBorder, which paints a border ring with
 * per-corner radii. DrawBorder opens a PathContext filled with the border brush, adds an outer
 * figure and then an inner figure, and the geometry is drawn when the using block disposes the
 * context. PathContext builds a StreamGeometry, whose default even-odd fill rule leaves the area
 * enclosed by both figures unpainted, so the brush fills only the band between them.
 * GetBorderInnerPath returns the inner edge alone as a separate frozen geometry.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace C1.WPF.Core
{
    internal static class DrawingContextEx
    {
        /// <summary>
        /// Draws a line.
        /// </summary>
        public static void DrawLine(this DrawingContext drawingContext,
            Pen pen,
            double x1,
            double y1,
            double x2,
            double y2)
        {
            drawingContext.DrawLine(pen, new Point(x1, y1), new Point(x2, y2));
        }

        public static PathContext DrawContextPath(this DrawingContext drawingContext,
            Pen pen = null,
            Brush fill = null)
        {
            return new PathContext(drawingContext, pen, fill);
        }

        public static void DrawRectangle(this DrawingContext drawingContext, Brush brush, Rect rectangle)
        {
            // Passing a null pen fills the rectangle with no outline.
            drawingContext.DrawRectangle(brush, null, rectangle);
        }

        public static void DrawBorder(this DrawingContext drawingContext, 
            Rect borderArea, 
            Brush borderBrush, 
            Thickness borderThickness,
            CornerRadius cornerRadius)
        {
            // Both figures must go into the same PathContext; drawn as separate paths, the inner
            // shape would be filled instead of cut out.
            using (var path = drawingContext.DrawContextPath(fill: borderBrush))
            {
                DrawOuterBorder(path, borderArea, cornerRadius);
                DrawInnerBorder(path, borderArea, borderThickness, cornerRadius);
            }
        }

        /// <summary>
        /// Traces the outer edge clockwise, starting on the top edge just after the top-left
        /// corner. A positive radius shortens the straight side and adds a quarter arc inside a
        /// square whose side is twice the radius; a zero or negative radius gives a square corner.
        /// </summary>
        private static void DrawOuterBorder(PathContext path, Rect borderArea, CornerRadius cornerRadius)
        {
            // Outer Border
            bool hasTLCorner = cornerRadius.TopLeft > 0;
            path.MoveTo(new Point(borderArea.Left + (hasTLCorner ? cornerRadius.TopLeft : 0), borderArea.Top), isClosed: true);

            bool hasTRCorner = cornerRadius.TopRight > 0;
            path.LineTo(new Point(borderArea.Right - (hasTRCorner ? cornerRadius.TopRight : 0), borderArea.Top));
            if (hasTRCorner)
            {
                // Example: an area of (0,0,100,50) with top-right 10 draws a line to (90,0), then
                // an arc in (80,0,20,20) from 270 to 360 degrees, ending at (100,10).
                path.ArcTo(new Rect(
                    borderArea.Right - cornerRadius.TopRight * 2,
                    borderArea.Top,
                    cornerRadius.TopRight * 2,
                    cornerRadius.TopRight * 2), 270, 90);
            }

            bool hasBRCorner = cornerRadius.BottomRight > 0;
            path.LineTo(new Point(borderArea.Right, borderArea.Bottom - (hasBRCorner ? cornerRadius.BottomRight : 0)));
            if (hasBRCorner)
            {
                path.ArcTo(new Rect(
                    borderArea.Right - cornerRadius.BottomRight * 2,
                    borderArea.Bottom - cornerRadius.BottomRight * 2,
                    cornerRadius.BottomRight * 2,
                    cornerRadius.BottomRight * 2), 0, 90);
            }

            bool hasBLCorner = cornerRadius.BottomLeft > 0;
            path.LineTo(new Point(borderArea.Left + (hasBLCorner ? cornerRadius.BottomLeft : 0), borderArea.Bottom));
            if (hasBLCorner)
            {
                path.ArcTo(new Rect(
                    borderArea.Left,
                    borderArea.Bottom - cornerRadius.BottomLeft * 2,
                    cornerRadius.BottomLeft * 2,
                    cornerRadius.BottomLeft * 2), 90, 90);
            }

            hasTLCorner = cornerRadius.TopLeft > 0;
            path.LineTo(new Point(borderArea.Left, borderArea.Top + (hasTLCorner ? cornerRadius.TopLeft : 0)));
            if (hasTLCorner)
            {
                // The arc ends at the starting point, and the figure was opened as closed, so it
                // seals itself.
                path.ArcTo(new Rect(
                    borderArea.Left,
                    borderArea.Top,
                    cornerRadius.TopLeft * 2,
                    cornerRadius.TopLeft * 2), 180, 90);
            }
        }

        /// <summary>
        /// Each inner corner radius is the outer radius minus half the thickness of each adjoining
        /// side, clamped at zero, so a corner becomes elliptical when the two sides differ. An arc
        /// is drawn only when both inner radii are positive; otherwise the corner is square.
        /// </summary>
        private static void DrawInnerBorder(PathContext path, Rect borderArea, Thickness borderThickness, CornerRadius cornerRadius)
        {
            bool hasCorner;
            // Inner Border
            float currWidth = Math.Max(0f, (float)(cornerRadius.TopLeft - borderThickness.Left / 2));
            float currHeight = Math.Max(0f, (float)(cornerRadius.TopLeft - borderThickness.Top / 2));
            hasCorner = currWidth > 0 && currHeight > 0;
            path.MoveTo(new Point(borderArea.Left + (hasCorner ? currWidth : 0), borderArea.Top + borderThickness.Top), isClosed: true);

            currWidth = Math.Max(0f, (float)(cornerRadius.TopRight - borderThickness.Right / 2));
            currHeight = Math.Max(0f, (float)(cornerRadius.TopRight - borderThickness.Top / 2));
            hasCorner = currWidth > 0 && currHeight > 0;
            // Example: width 100, Top 2, Right 4 and top-right radius 10 give radii 8 and 9, a
            // line to (88,2), then an arc in (80,2,16,18) ending at (96,11).
            var topRightPoint = new Point(borderArea.Right - borderThickness.Right - (hasCorner ? currWidth : 0), borderArea.Top + borderThickness.Top);
            path.LineTo(topRightPoint);
            if (hasCorner)
            {
                path.ArcTo(new Rect(
                    topRightPoint.X - currWidth,
                    topRightPoint.Y,
                    currWidth * 2,
                    currHeight * 2), 270, 90);
            }


            currWidth = Math.Max(0f, (float)(cornerRadius.BottomRight - borderThickness.Right / 2));
            currHeight = Math.Max(0f, (float)(cornerRadius.BottomRight - borderThickness.Bottom / 2));
            hasCorner = currWidth > 0 && currHeight > 0;
            // This point is where the right inner side meets the corner; the oval is placed so its
            // rightmost point sits there, and the arc runs from 0 to 90 degrees down to the bottom
            // inner edge.
            var bottomRightPoint = new Point(borderArea.Right - borderThickness.Right, borderArea.Bottom - borderThickness.Bottom - (hasCorner ? currHeight : 0));
            path.LineTo(bottomRightPoint);
            if (hasCorner)
            {
                path.ArcTo(new Rect(
                    bottomRightPoint.X - currWidth * 2,
                    bottomRightPoint.Y - currHeight,
                    currWidth * 2,
                    currHeight * 2), 0, 90);
            }

            currWidth = Math.Max(0f, (float)(cornerRadius.BottomLeft - borderThickness.Left / 2));
            currHeight = Math.Max(0f, (float)(cornerRadius.BottomLeft - borderThickness.Bottom / 2));
            hasCorner = currWidth > 0 && currHeight > 0;
            // Here the oval's bottom point sits on the bottom inner edge, and the arc runs from 90
            // to 180 degrees up to the left inner side.
            var bottomLeftPoint = new Point(borderArea.Left + borderThickness.Left + (hasCorner ? currWidth : 0), borderArea.Bottom - borderThickness.Bottom);
            path.LineTo(bottomLeftPoint);
            if (hasCorner)
            {
                path.ArcTo(new Rect(
                    bottomLeftPoint.X - currWidth,
                    bottomLeftPoint.Y - currHeight * 2,
                    currWidth * 2,
                    currHeight * 2), 90, 90);
            }

            currWidth = Math.Max(0f, (float)(cornerRadius.TopLeft - borderThickness.Left / 2));
            currHeight = Math.Max(0f, (float)(cornerRadius.TopLeft - borderThickness.Top / 2));
            hasCorner = currWidth > 0 && currHeight > 0;
            // The oval's leftmost point sits on the left inner side, and the arc from 180 to 270
            // degrees ends on the top inner edge; the closed figure then joins back to its
            // starting point.
            var topLeftPoint = new Point(borderArea.Left + borderThickness.Left, borderArea.Top + borderThickness.Top + (hasCorner ? currHeight : 0));
            path.LineTo(topLeftPoint);
            if (hasCorner)
            {
                path.ArcTo(new Rect(
                    topLeftPoint.X,
                    topLeftPoint.Y - currHeight,
                    currWidth * 2,
                    currHeight * 2), 180, 90);
            }
        }

        /// <summary>
        /// Builds the inner edge as its own filled, closed figure. It uses the same clamped inner
        /// radii as DrawInnerBorder, but with WPF endpoint arcs instead of PathContext angles. The
        /// segments are not stroked, so drawing the geometry with a pen shows no outline.
        /// </summary>
        internal static StreamGeometry GetBorderInnerPath(Rect borderArea, Thickness borderThickness, CornerRadius cornerRadius)
        {
            double currWidth, currHeight;
            StreamGeometry geometry = new StreamGeometry();
            using (var geometryContext = geometry.Open())
            {
                geometryContext.BeginFigure(new Point(borderArea.Left + cornerRadius.TopLeft + borderThickness.Left / 2, borderArea.Top + borderThickness.Top), true, true);

                currWidth = Math.Max(0, cornerRadius.TopRight - borderThickness.Right / 2);
                currHeight = Math.Max(0, cornerRadius.TopRight - borderThickness.Top / 2);
                geometryContext.LineTo(new Point(borderArea.Right - borderThickness.Right - currWidth, borderArea.Top + borderThickness.Top), false, true);
                // Size is given height first with a rotation of 90 degrees, which yields the same
                // ellipse as width currWidth and height currHeight unrotated. The end y, top +
                // TopRight + Top/2, equals top + Top + currHeight when nothing is clamped: with
                // TopRight 10 and Top 2, both are top + 11.
                geometryContext.ArcTo(new Point(borderArea.Right - borderThickness.Right, borderArea.Top + cornerRadius.TopRight + borderThickness.Top / 2),
                    new Size(currHeight, currWidth), 90, false, SweepDirection.Clockwise, false, true);

                currWidth = Math.Max(0, cornerRadius.BottomRight - borderThickness.Right / 2);
                currHeight = Math.Max(0, cornerRadius.BottomRight - borderThickness.Bottom / 2);
                geometryContext.LineTo(new Point(borderArea.Right - borderThickness.Right, borderArea.Bottom - borderThickness.Bottom - currHeight), false, true);
                geometryContext.ArcTo(new Point(borderArea.Right - cornerRadius.BottomRight - borderThickness.Right / 2, borderArea.Bottom - borderThickness.Bottom),
                    new Size(currHeight, currWidth), 90, false, SweepDirection.Clockwise, false, true);

                currWidth = Math.Max(0, cornerRadius.BottomLeft - borderThickness.Left / 2);
                currHeight = Math.Max(0, cornerRadius.BottomLeft - borderThickness.Bottom / 2);
                geometryContext.LineTo(new Point(borderArea.Left + borderThickness.Left + currWidth, borderArea.Bottom - borderThickness.Bottom), false, true);
                geometryContext.ArcTo(new Point(borderArea.Left + borderThickness.Left, borderArea.Bottom - cornerRadius.BottomLeft - borderThickness.Bottom / 2),
                    new Size(currHeight, currWidth), 90, false, SweepDirection.Clockwise, false, true);

                currWidth = Math.Max(0, cornerRadius.TopLeft - borderThickness.Left / 2);
                currHeight = Math.Max(0, cornerRadius.TopLeft - borderThickness.Top / 2);
                geometryContext.LineTo(new Point(borderArea.Left + borderThickness.Left, borderArea.Top + borderThickness.Top + currHeight), false, true);
                geometryContext.ArcTo(new Point(borderArea.Left + cornerRadius.TopLeft + borderThickness.Left / 2, borderArea.Top + borderThickness.Top),
                    new Size(currHeight, currWidth), 90, false, SweepDirection.Clockwise, false, true);
            }
            // Freezing makes the geometry immutable so it can be shared, including across threads.
            geometry.Freeze();
            return geometry;
        }
    }
}
