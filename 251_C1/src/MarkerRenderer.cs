using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using C1.Win.Map;

static class MarkerRenderer
{
    /// <summary>
    /// A fifth of a half turn (36 degrees). Angle is the 72 degrees between neighbouring star tips.
    /// </summary>
    const double HalfAngle = 0.6283185307179586;
    const double Angle = HalfAngle * 2;

    /// <summary>
    /// Check if the point lies in the given marker.
    /// </summary>
    /// <param name="g">graphics</param>
    /// <param name="marker">marker</param>
    /// <param name="s">style</param>
    /// <param name="rect">rectangle</param>
    /// <param name="point">point</param>
    public static bool IsMarkerHit(Graphics g, C1.FlexMap.MapMarker marker, Style s, RectangleF rect, PointF point)
    {
        if (marker.MarkerShape == C1.FlexMap.MarkerShape.None)
            return false;

        if (marker.MarkerShape == C1.FlexMap.MarkerShape.Custom)
        {
            // A null value, or a shape of another type, is never hit and never drawn.
            CustomShape shape = marker.CustomShape as CustomShape;
            if (shape == null)     // error in parameters
                return false;

            return shape.IsVisible(g, rect, point, s);
        }

        using (GraphicsPath gp = MarkerRenderer.CreateShapePath(marker.MarkerShape, rect))
        { 
            // The interior test runs first. The outline test below only catches points on the
            // border that lie outside the filled area.
            if (gp.IsVisible(point))
                return true;    // fast visibility test

            using (Pen pen = StyleHelper.GetStrokePen(s, 1d))
            {
                return gp.IsOutlineVisible(point, pen);
            }
        }
    }

    /// <summary>
    /// Draws the given marker using the given parameters.
    /// </summary>
    /// <param name="g">device</param>
    /// <param name="marker">marker</param>
    /// <param name="s">style</param>
    /// <param name="rect">marker rectangle</param>
    /// <param name="penWidth">pen width</param>
    public static void DrawMarker(Graphics g, C1.FlexMap.MapMarker marker, Style s, RectangleF rect, double penWidth)
    {
        if (marker.MarkerShape == C1.FlexMap.MarkerShape.None)
            return;

        if (marker.MarkerShape == C1.FlexMap.MarkerShape.Custom)
        {
            CustomShape shape = marker.CustomShape as CustomShape;
            if (shape != null)
                shape.Draw(g, rect, s);

            return;
        }

        // A null path is never returned here, because None and Custom have already returned.
        using (GraphicsPath gp = MarkerRenderer.CreateShapePath(marker.MarkerShape, rect))
        {
            if (gp != null)
            {

                // if background color of the style is not transparent, fill the inside
                if (!StyleHelper.IsTransparent(s))
                {
                    using (Brush br = StyleHelper.GetBackgroundBrush(s, rect, penWidth))
                    {
                        g.FillPath(br, gp);
                    }
                }

                // stroke the outline
                using (Pen pen = StyleHelper.GetStrokePen(s, penWidth))
                {
                    g.DrawPath(pen, gp);
                }
            }
        }
    }

    /// <summary>
    /// Returns a graphics path for the given marker shape.
    /// </summary>
    /// <param name="markerShape">marker shape</param>
    /// <param name="rect">marker rectangle</param>
    public static GraphicsPath CreateShapePath(C1.FlexMap.MarkerShape markerShape, RectangleF rect)
    {
        // Callers must handle these two shapes themselves. Any other unlisted value gets an empty
        // path.
        if (markerShape == C1.FlexMap.MarkerShape.None || markerShape == C1.FlexMap.MarkerShape.Custom)     // these can't be handled
            return null;

        GraphicsPath gp = new GraphicsPath();

        switch (markerShape)
        {
            case C1.FlexMap.MarkerShape.Square:
                gp.AddRectangle(rect);
                break;
            case C1.FlexMap.MarkerShape.Circle:
                gp.AddEllipse(rect);
                break;
            case C1.FlexMap.MarkerShape.Diamond:
                AddDiamond(gp, rect);
                break;
            case C1.FlexMap.MarkerShape.Star:
                AddStar(gp, rect);
                break;
            case C1.FlexMap.MarkerShape.Triangle:
                AddTriangle(gp, rect);
                break;
        }

        return gp;
    }
    /// <summary>
    /// Adds the triangle to the given graphics path.
    /// </summary>
    /// <param name="gp">graphics path</param>
    /// <param name="rect">marker rectangle</param>
    private static void AddTriangle(GraphicsPath gp, RectangleF rect)
    {
        PointF center = new PointF(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
        PointF[] points = new PointF[]
        {
            new PointF(rect.Left, rect.Bottom),
            new PointF(center.X, rect.Top),
            new PointF(rect.Right, rect.Bottom),
        };
        gp.AddPolygon(points);
    }

    /// <summary>
    /// Adds the diamond to the given graphics path.
    /// </summary>
    /// <param name="gp">graphics path</param>
    /// <param name="rect">marker rectangle</param>
    private static void AddDiamond(GraphicsPath gp, RectangleF rect)
    {
        PointF center = new PointF(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
        PointF[] points = new PointF[]
        {
            new PointF(rect.Left, center.Y),
            new PointF(center.X, rect.Top),
            new PointF(rect.Right, center.Y),
            new PointF(center.X, rect.Bottom),
        };
        gp.AddPolygon(points);
    }

    /// <summary>
    /// Adds the star to the given graphics path.
    /// </summary>
    /// <param name="gp">graphics path</param>
    /// <param name="rect">marker rectangle</param>
    private static void AddStar(GraphicsPath gp, RectangleF rect)
    {
        float sin1 = (float)Math.Sin(Angle / 2);
        float sin2 = (float)Math.Sin(2 * Angle / 2);
        float cos1 = (float)Math.Cos(Angle / 2);
        float cos2 = (float)Math.Cos(2 * Angle / 2);
        PointF center = new PointF(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
        // The star uses the smaller side, so it stays regular in a non-square rectangle, unlike
        // the other shapes, which stretch to fill it. For example, r1 = 10 gives r2 = 10 * cos 72°
        // / cos 36° ≈ 10 * 0.309 / 0.809 ≈ 3.82.
        float r1 = Math.Min(rect.Width, rect.Height) / 2;
        float r2 = r1 * cos2 / cos1;
        PointF[] points = new PointF[]
        {
            center,center,center,center,center,center,center,center,center,center
        };
        // Points 0 to 5 go clockwise down the right half. Tips (r1) sit at 0°, 72° and 144° from
        // the top, and inner corners (r2) sit at 36°, 108° and 180°.
        points[0].Y -= r1;

        points[1].X += r2 * sin1;
        points[1].Y -= r2 * cos1;

        points[2].X += r1 * sin2;
        points[2].Y -= r1 * cos2;

        points[3].X += r2 * sin2;
        points[3].Y += r2 * cos2;

        points[4].X += r1 * sin1;
        points[4].Y += r1 * cos1;

        points[5].Y += r2;

        // Points 6 to 9 mirror points 4 to 1 across the vertical centre line, since X becomes 2 *
        // center.X - X. They must therefore be set after points 1 to 4.
        points[6].X += points[6].X - points[4].X;
        points[6].Y = points[4].Y;

        points[7].X += points[7].X - points[3].X;
        points[7].Y = points[3].Y;

        points[8].X += points[8].X - points[2].X;
        points[8].Y = points[2].Y;

        points[9].X += points[9].X - points[1].X;
        points[9].Y = points[1].Y;

        gp.AddPolygon(points);
    }

}
