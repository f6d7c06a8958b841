/*
 * Draws and hit-tests map markers. Built-in shapes become a GraphicsPath through CreateMarkerPath;
 * DrawMarker fills and strokes that path, and IsVisible uses it for point tests. Custom shapes
 * hand both jobs to the marker's CustomShape. A marker with shape None draws nothing and is never
 * hit.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.FlexMap;

namespace C1.Win.Map.Rendering
{
    /// <summary>
    /// Utility for drawing marker
    /// </summary>
    static class MarkerUtils
    {
        #region Constants

        /// <summary>
        /// Angles in radians, passed to Math.Sin and Math.Cos in AddStar to place the star's
        /// points.
        /// </summary>
        private const double Ang36 = 0.6283185307179586;

        private const double Ang72 = 1.2566370614359172;

        #endregion Constants

        #region Public methods

        /// <summary>
        /// Compute if the pointY at which the mouse is currently at is over the marker.
        /// </summary>
        /// <param name="marker">Marker to hit test.</param>
        /// <param name="style">The style information for the marker.</param>
        /// <param name="bounds">Bounds of marker.</param>
        /// <param name="point">Mouse point over which to check if marker is.</param>
        /// <returns>True if pointY is over marker.</returns>
        public static bool IsVisible(Graphics g, MapMarker marker, Style style, RectangleF bounds, PointF point)
        {
            // A marker with no shape is never hit.
            if (marker.MarkerShape == MarkerShape.None) return false;

            if (marker.MarkerShape == MarkerShape.Custom)
            {
                // support for custom shape
                CustomShape shape = marker.CustomShape as CustomShape;
                // A custom shape that is missing or not a CustomShape cannot be hit; otherwise the
                // shape runs its own test.
                if (shape == null) return false;

                return shape.IsVisible(g, bounds, point, style);
            }

            using (GraphicsPath path = CreateMarkerPath(marker.MarkerShape, bounds))
            {
                // hit test for the polygon
                if (path.IsVisible(point)) return true;

                // A point outside the fill can still lie on the stroke, so the outline is also
                // tested. The pen comes from the style, with 1 passed where DrawMarker passes the
                // opacity.
                using (Pen pen = RenderingUtils.CreatePen(style, 1))
                {
                    return path.IsOutlineVisible(point, pen);
                }
            }
        }

        /// <summary>
        /// Draw the marker.
        /// </summary>
        /// <param name="g">Surface on which the markers are drawn.</param>
        /// <param name="marker">Marker to draw.</param>
        /// <param name="style">The style information for the marker.</param>
        /// <param name="bounds">Bounds of marker.</param>
        /// <param name="opacity">The opacity of the color of marker drawn.</param>
        public static void DrawMarker(Graphics g, MapMarker marker, Style style, RectangleF bounds, double opacity)
        {
            if (marker.MarkerShape == MarkerShape.None) return;

            if (marker.MarkerShape == MarkerShape.Custom)
            {
                // support for custom shape
                CustomShape shape = marker.CustomShape as CustomShape;
                // A custom shape that is missing or not a CustomShape is not drawn.
                if (shape != null)
                {
                    shape.Draw(g, bounds, style);
                }
            }
            else
            {
                using (GraphicsPath path = CreateMarkerPath(marker.MarkerShape, bounds))
                {
                    if (path != null)
                    {
                        // The fill comes first and only for a non-transparent background, so the
                        // outline drawn next lies on top of it.
                        if (!RenderingUtils.IsBackgroundTransparent(style))
                        {
                            using (Brush brush = RenderingUtils.CreateBrush(style, bounds, opacity))
                            {
                                g.FillPath(brush, path);
                            }
                        }

                        using (Pen pen = RenderingUtils.CreatePen(style, opacity))
                        {
                            g.DrawPath(pen, path);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Create the gdi+ path based on the shape and bounds.
        /// </summary>
        public static GraphicsPath CreateMarkerPath(MarkerShape shape, RectangleF bounds)
        {
            // None and Custom have no built-in geometry and give null. Any shape not in the switch
            // gives an empty path. The caller owns and disposes the returned path.
            if (shape == MarkerShape.None || shape == MarkerShape.Custom) return null;

            GraphicsPath path = new GraphicsPath();

            switch (shape)
            {
                case MarkerShape.Square:
                    path.AddRectangle(bounds);
                    break;
                case MarkerShape.Circle:
                    path.AddEllipse(bounds);
                    break;
                case MarkerShape.Diamond:
                    AddDiamond(path, bounds);
                    break;
                case MarkerShape.Star:
                    AddStar(path, bounds);
                    break;
                case MarkerShape.Triangle:
                    AddTriangle(path, bounds);
                    break;
            }
            return path;
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Triangle with its apex at the top centre and its base along the bottom edge, stretched
        /// to the full bounds.
        /// </summary>
        private static void AddTriangle(GraphicsPath path, RectangleF bounds)
        {
            PointF center = new PointF(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
            PointF[] points =
                new[] {
                          new PointF(bounds.Left, bounds.Bottom),
                          new PointF(center.X, bounds.Top),
                          new PointF(bounds.Right, bounds.Bottom)
                      };

            path.AddPolygon(points);
        }

        /// <summary>
        /// Joins the midpoints of the four edges, starting at the left, so the diamond fills the
        /// bounds even when they are not square.
        /// </summary>
        private static void AddDiamond(GraphicsPath path, RectangleF bounds)
        {
            PointF center = new PointF(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);

            PointF[] points =
                new[] {
                          new PointF(bounds.Left, center.Y),
                          new PointF(center.X, bounds.Top),
                          new PointF(bounds.Right, center.Y),
                          new PointF(center.X, bounds.Bottom)
                      };

            path.AddPolygon(points);
        }

        /// <summary>
        /// Builds a five-pointed star from ten vertices that alternate between an outer radius d1
        /// and an inner radius d2, running clockwise from the top point. Points 0 to 5 are computed
        /// directly, and 6 to 9 are mirrored from 4 to 1 across the vertical centre line.
        /// </summary>
        private static void AddStar(GraphicsPath path, RectangleF bounds)
        {
            float i2 = (float)Math.Sin(Ang36);
            // 0.58778525229247314
            float i4 = (float)Math.Sin(Ang72);
            // 0.95105651629515353
            float u2 = (float)Math.Cos(Ang36);
            // 0.80901699437494745
            float u4 = (float)Math.Cos(Ang72);
            // 0.30901699437494734

            PointF p0 = new PointF(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);

            // Using the smaller side keeps the star regular and centred in non-square bounds.
            float fSize = Math.Min(bounds.Width, bounds.Height);
            // The radius of the outer circle
            float d1 = fSize / 2;
            // The radius of the inner circle
            float d2 = (d1 * u4) / u2;
            // With bounds 20 wide and 20 high, d1 = 10 and d2 = 10 × 0.309 / 0.809 ≈ 3.82. Every
            // vertex starts at the centre and is then offset.
            PointF[] aPoints =
                new[] {
                          p0, p0, p0, p0, p0, p0, p0, p0, p0, p0
                      };

            aPoints[0].Y -= d1;

            aPoints[1].X += (d2 * i2);
            aPoints[1].Y -= (d2 * u2);

            aPoints[2].X += (d1 * i4);
            aPoints[2].Y -= (d1 * u4);

            aPoints[3].X += (d2 * i4);
            aPoints[3].Y += (d2 * u4);

            aPoints[4].X += (d1 * i2);
            aPoints[4].Y += (d1 * u2);

            aPoints[5].Y += d2;

            // X + (X - X4) equals 2 × centre X - X4, which reflects point 4 across the vertical
            // centre line; Y is copied unchanged.
            aPoints[6].X += (aPoints[6].X - aPoints[4].X);
            aPoints[6].Y = aPoints[4].Y;

            aPoints[7].X += (aPoints[7].X - aPoints[3].X);
            aPoints[7].Y = aPoints[3].Y;

            aPoints[8].X += (aPoints[8].X - aPoints[2].X);
            aPoints[8].Y = aPoints[2].Y;

            aPoints[9].X += (aPoints[9].X - aPoints[1].X);
            aPoints[9].Y = aPoints[1].Y;

            // AddPolygon closes the ten points back to the top vertex.
            path.AddPolygon(aPoints);
        }

        #endregion Private methods
    }
}
