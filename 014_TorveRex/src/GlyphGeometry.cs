/*
 * Converts contours given as arrays of points, each flagged on or off the curve, into GlyphOutline
 * objects scaled to a font size. CreateOutline builds one GlyphContour per point array, and
 * CreateContour turns the points into line and quadratic segments. ScalePoint maps each font-unit
 * coordinate to size units with Y flipped.
 */
using C1FillRule = C1.TorveRex.Reader.Font.Shape.C1FillRule;
internal static class GlyphGeometry
{
    internal const double UnitsPerEm = 1000.0;

    internal const double SourceDpi = 72.0;

    internal const double TargetDpi = 72.0;

    /// <summary>
    /// The 72s cancel, leaving value * size / unitsPerEm: 1024 units at size 12 with 2048 units per
    /// em gives 6.
    /// </summary>
    public static double ScaleValue(double value, double size, double unitsPerEm)
    {
        return value * 72.0 * size / (72.0 * unitsPerEm);
    }

    public static C1.Win.Interop.Point ScalePoint(C1.Win.Interop.Point point, double size, double unitsPerEm)
    {
        double x = GlyphGeometry.ScaleValue(point.X, size, unitsPerEm);
        double y = GlyphGeometry.ScaleValue(point.Y, size, unitsPerEm);
        // Y is negated so the font's upward axis points downward in the result.
        return new C1.Win.Interop.Point(x, -y);
    }

    public static PointSegment CreatePointSegment(C1.Win.Interop.Point point)
    {
        return new PointSegment
        {
            Point = point
        };
    }

    public static QuadraticSegment CreateQuadraticSegment(C1.Win.Interop.Point controlPoint, C1.Win.Interop.Point endPoint)
    {
        return new QuadraticSegment
        {
            ControlPoint = controlPoint,
            EndPoint = endPoint
        };
    }

    public static C1.Win.Interop.Point MidPoint(C1.Win.Interop.Point first, C1.Win.Interop.Point second)
    {
        return new C1.Win.Interop.Point((first.X + second.X) / 2.0, (first.Y + second.Y) / 2.0);
    }

    public static GlyphOutline CreateOutline(System.Collections.Generic.List<OpenTypePointData[]> contours, double size, double unitsPerEm, C1FillRule fillRule)
    {
        GlyphOutline outline = new GlyphOutline();
        System.Collections.Generic.List<OpenTypePointData[]>.Enumerator enumerator = contours.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                OpenTypePointData[] current = enumerator.Current;
                outline.Contours.Add(GlyphGeometry.CreateContour(current, size, unitsPerEm));
            }
        }
        finally
        {
            ((System.IDisposable)enumerator).Dispose();
        }
        outline.FillRule = fillRule;
        return outline;
    }

    /// <summary>
    /// points[0] becomes the start point without its on-curve flag being checked, and an empty
    /// array throws there. Taking the next index modulo the length lets the last point look ahead
    /// to points[0].
    /// </summary>
    private static GlyphContour CreateContour(OpenTypePointData[] points, double size, double unitsPerEm)
    {
        GlyphContour contour = new GlyphContour();
        contour.StartPoint = GlyphGeometry.ScalePoint(points[0].position, size, unitsPerEm);
        for (int index = 1; index < points.Length; index++)
        {
            if (points[index].onCurve)
            {
                contour.Segments.Add(GlyphGeometry.CreatePointSegment(GlyphGeometry.ScalePoint(points[index].position, size, unitsPerEm)));
            }
            else if (points[(index + 1) % points.Length].onCurve)
            {
                contour.Segments.Add(GlyphGeometry.CreateQuadraticSegment(GlyphGeometry.ScalePoint(points[index].position, size, unitsPerEm), GlyphGeometry.ScalePoint(points[(index + 1) % points.Length].position, size, unitsPerEm)));
                index++;
            }
            else
            {
                // Two off-curve points in a row imply an on-curve point halfway between them,
                // which ends this curve. Scaling that midpoint of unscaled points gives the same
                // place as scaling the points first.
                contour.Segments.Add(GlyphGeometry.CreateQuadraticSegment(GlyphGeometry.ScalePoint(points[index].position, size, unitsPerEm), GlyphGeometry.ScalePoint(GlyphGeometry.MidPoint(points[index].position, points[(index + 1) % points.Length].position), size, unitsPerEm)));
            }
        }
        contour.IsClosed = true;
        contour.IsSealed = true;
        return contour;
    }
}
