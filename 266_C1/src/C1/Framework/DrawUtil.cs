using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Framework
{
    /// <summary>
    /// Drawing utility.
    /// </summary>
    public class DrawUtil
    {
        /// <summary>
        /// Create <see cref="GraphicsPath"/> object for bounds rectangle with rounded corners.
        /// </summary>
        /// <param name="bounds">Bounds where to put rounded rectangle.</param>
        /// <param name="corners">Corner radius of rounded rectangle.</param>
        /// <returns>New instance of <see cref="GraphicsPath"/> that contains rounded rectangle outline.</returns>
        public static GraphicsPath CreatePath(Corners corners, bool rightToLeft, Rectangle bounds)
        {
            GraphicsPath path = new GraphicsPath();
            if (!corners.IsEmpty)
            {
                AddCornersPath(corners, rightToLeft, path, bounds, Thickness.Empty);
            }
            else
            {
                path.AddRectangle(bounds);
            }
            return path;
        }

        /// <summary>
        /// Create <see cref="GraphicsPath"/> object for bounds rectangle with rounded corners. Add border and inverted bounds outline.
        /// </summary>
        /// <param name="bounds">Bounds where to put rounded rectangule.</param>
        /// <param name="corners">Corner radius of rounded rectangle.</param>
        /// <param name="border">Size of border used to put outer and inner line. Good for asymetric borders in outer and inner line.</param>
        /// <returns>New instance of <see cref="GraphicsPath"/> that contains rounded rectangle outline and rounded rectangle outline with forward and backward direction creating border.</returns>
        public static GraphicsPath CreateBorderPath(Corners corners, bool rightToLeft, Rectangle bounds, Thickness border)
        {
            GraphicsPath path = new GraphicsPath();
            if (corners.IsEmpty)
            {
                path.AddRectangle(bounds);
                bounds = border.Deflate(bounds);
                if (bounds.Width > 0 && bounds.Height > 0)
                {   
                    path.AddRectangle(bounds);
                }
            }
            else
            {
                AddCornersPath(corners, rightToLeft, path, bounds, Thickness.Empty);
                bounds = border.Deflate(bounds);
                if (bounds.Width > 0 && bounds.Height > 0 )
                {
                    // Closing the outer figure before the inner one makes the two outlines
                    // separate figures, so a fill draws only the border ring.
                    path.CloseFigure();
                    AddCornersPath(corners, rightToLeft, path, bounds, border);
                }
            }
            return path;
        }

        private static void AddCornersPath(Corners corners, bool rightToLeft, GraphicsPath add, Rectangle bounds, Thickness skip)
        {
            if (rightToLeft)
            {
                corners = corners.SwapLeftRight();
            }

            // Any non-empty skip becomes a uniform 1, shrinking inner-outline radii by one pixel
            // so the inner curve sits inside the outer one.
            skip = (Thickness)(skip.IsEmpty ? 0 : 1);
            Rectangle cornerLeftTop = FixBounds(bounds, corners.LeftTop - skip.Left, corners.LeftTop - skip.Top);
            Rectangle cornerRightTop = FixBounds(bounds, corners.RightTop - skip.Right, corners.RightTop - skip.Top);
            Rectangle cornerLeftBottom = FixBounds(bounds, corners.LeftBottom - skip.Left, corners.LeftBottom - skip.Bottom);
            Rectangle cornerRightBottom = FixBounds(bounds, corners.RightBottom - skip.Right, corners.RightBottom - skip.Bottom);

            // Right and bottom corner boxes are moved to the opposite edges; FixBounds kept the
            // top-left origin.
            cornerRightTop.X = bounds.Right - cornerRightTop.Width;
            cornerRightBottom.X = bounds.Right - cornerRightBottom.Width;
            cornerLeftBottom.Y = bounds.Bottom - cornerLeftBottom.Height;
            cornerRightBottom.Y = bounds.Bottom - cornerRightBottom.Height;

            add.AddLine(cornerLeftTop.X + cornerLeftTop.Width / 2, cornerLeftTop.Y, cornerRightTop.X + cornerRightTop.Width / 2, cornerRightTop.Y);
            if (cornerRightTop.Width > 1 && cornerRightTop.Height > 0)
            {
                // Widths and heights get 1 taken off on the right and bottom arcs so the outline
                // stays within the bounds.
                add.AddArc(cornerRightTop.X, cornerRightTop.Y, cornerRightTop.Width - 1, cornerRightTop.Height, 270, 90);
            }

            add.AddLine(cornerRightTop.Right, cornerRightTop.Y + cornerRightTop.Height / 2, cornerRightBottom.Right, cornerRightBottom.Bottom - cornerRightBottom.Height / 2);
            if (cornerRightBottom.Width > 1 && cornerRightBottom.Height > 1)
            {
                add.AddArc(cornerRightBottom.X, cornerRightBottom.Y, cornerRightBottom.Width - 1, cornerRightBottom.Height - 1, 0, 90);
            }

            add.AddLine(cornerRightBottom.Right - cornerRightBottom.Width / 2, cornerRightBottom.Bottom, cornerLeftBottom.X + cornerLeftBottom.Width / 2, cornerLeftBottom.Bottom);
            if (cornerLeftBottom.Width > 0 && cornerLeftBottom.Height > 1)
            {
                add.AddArc(cornerLeftBottom.X, cornerLeftBottom.Y, cornerLeftBottom.Width, cornerLeftBottom.Height - 1, 90, 90);
            }

            add.AddLine(cornerLeftBottom.X, cornerLeftBottom.Bottom - cornerLeftBottom.Height / 2, cornerLeftTop.X, cornerLeftTop.Y + cornerLeftTop.Height / 2);
            if (cornerLeftTop.Width > 0 && cornerLeftTop.Height > 0 )
            {
                add.AddArc(cornerLeftTop.X, cornerLeftTop.Y, cornerLeftTop.Width, cornerLeftTop.Height, 180, 90);
            }
        }

        private static Rectangle FixBounds(Rectangle bounds, int cornerWidth, int cornerHeight)
        {
            // Each corner box is twice the radius but capped at half the bounds; for bounds 20x10
            // and radius 8 it is 10x5.
            bounds.Width = Math.Max(0, Math.Min(bounds.Width / 2, cornerWidth * 2));
            bounds.Height = Math.Max(0, Math.Min(bounds.Height / 2, cornerHeight * 2));
            return bounds;
        }

        /// <summary>
        /// Create <see cref="GraphicsPath"/> object for specified bounds rectangle with rounded corners.
        /// </summary>
        /// <param name="bounds"><see cref="Rectangle"/> that used as X,Y of upper-left corner, Width, Height of full rounded rectangle.</param>
        /// <param name="corners"><see cref="Corners"/> object that determine radius of each corners used to draw rounded rectangle.</param>
        /// <returns>New instance of <see cref="GraphicsPath"/> that contains full rounded rectangle outline.</returns>
        public static GraphicsPath CreateRoundedRect(System.Drawing.Rectangle bounds, Corners corners)
        {
            GraphicsPath graphicsPath = new GraphicsPath();

            if (corners.IsEmpty)
            {
                graphicsPath.AddRectangle(bounds);
                graphicsPath.CloseFigure();
                return graphicsPath;
            }

            if (corners.LeftTop > 0)
            {
                graphicsPath.AddArc(bounds.X, bounds.Y, corners.LeftTop * 2, corners.LeftTop * 2, 180, 90);
            }
            else
            {
                // A 1x1 arc keeps the figure continuous where a corner has no radius.
                graphicsPath.AddArc(bounds.X, bounds.Y, 1, 1, 180, 90);
            }

            if (corners.RightTop > 0)
            {
                graphicsPath.AddArc(bounds.Right - corners.RightTop * 2, bounds.Y, corners.RightTop * 2, corners.RightTop * 2, 270, 90);
            }
            else
            {
                graphicsPath.AddArc(bounds.Right - corners.RightTop * 2, bounds.Y, 1, 1, 270, 90);
            }

            if (corners.RightBottom > 0)
            {
                graphicsPath.AddArc(bounds.Right - corners.RightBottom * 2, bounds.Bottom - corners.RightBottom * 2, corners.RightBottom * 2, corners.RightBottom * 2, 0, 90);
            }
            else
            {
                graphicsPath.AddArc(bounds.Right - corners.RightBottom * 2, bounds.Bottom - corners.RightBottom * 2, 1, 1, 0, 90);
            }

            if (corners.LeftBottom > 0)
            {
                graphicsPath.AddArc(bounds.X, bounds.Bottom - corners.LeftBottom * 2, corners.LeftBottom * 2, corners.LeftBottom * 2, 90, 90);
            }
            else
            {
                graphicsPath.AddArc(bounds.X, bounds.Bottom - corners.LeftBottom * 2, 1, 1, 90, 90);
            }
            graphicsPath.CloseFigure();
            return graphicsPath;
        }

        /// <summary>
        /// Draw Highlight Selector.
        /// </summary>
        public static void DrawHighlightSelector(Rectangle bounds, Graphics g, Brush selectorBrush, bool rightToLeft, bool isHotPressed)
        {
            int indicatorWidth = 3;
            int indicatorLeft = rightToLeft ? (bounds.Right - indicatorWidth) : bounds.X;
            // A pressed or hot item gets a shorter bar: a third of the height off each end instead
            // of a quarter, e.g. for height 24 the bar is 8 instead of 12.
            int indicatorMargin = isHotPressed ? bounds.Height / 3 : bounds.Height / 4;
            int indicatorTop = bounds.Y + indicatorMargin;
            int indicatorHeight = bounds.Height - (indicatorMargin * 2);

            Rectangle indicatorRect = new Rectangle(indicatorLeft, indicatorTop, indicatorWidth, indicatorHeight);
            // The bar position already handles right-to-left, so the path is built without
            // swapping corners.
            using (GraphicsPath indicatorPath = CreatePath(new Corners(1), rightToLeft: false, indicatorRect))
            {
                SmoothingMode prevSmoothing = g.SmoothingMode;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.FillPath(selectorBrush, indicatorPath);
                g.SmoothingMode = prevSmoothing;
            }
        }

        /// <summary>
        /// Fills the control area with the background color of the nearest parent that has one.
        /// </summary>
        /// <param name="control">The control to get the color from.</param>
        /// <param name="graphics">The graphics used to paint the color.</param>
        public static void DrawParentBackground(System.Windows.Forms.Control control, Graphics graphics)
        {
            System.Windows.Forms.Control parent = control.Parent;
            // Walks up past parents with empty or transparent color; nothing is drawn if none has
            // one.
            while (parent != null && (parent.BackColor.IsEmpty || parent.BackColor == Color.Transparent))
            {
                parent = parent.Parent;
            }

            if (parent == null || !control.IsHandleCreated)
            {
                return;
            }

            Util.Win.Win32.RECT r = new Util.Win.Win32.RECT(0, 0, 0, 0);
            if (Util.Win.Win32.GetWindowRect(control.Handle, ref r))
            {
                Region originalClip = graphics.Clip;
                // The clip is cleared so the whole window area is filled, then restored.
                graphics.ResetClip();
                Rectangle rect = new Rectangle(0, 0, r.right - r.left, r.bottom - r.top);
                using (SolidBrush brush = new SolidBrush(parent.BackColor))
                {
                    graphics.FillRectangle(brush, rect);
                }
                graphics.Clip = originalClip;
            }
        }
    }
}
