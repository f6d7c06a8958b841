// Written for this build for CffFont's GetGlyphOutline, whose CFF program 587's CFFTable reads (CffFont's own CFF
// reader, gn, stands in no part): a glyph's Type 2 outline (587's figures of lines and cubic curves, in charstring units
// under the font matrix scaled to 1000 an em) as the reader's GlyphOutline at a size in points, y down as the TrueType
// outlines of OpenTypeGlyphDataBase.GetTransformedOutline.
using C1.TorveRex.Reader.Font;
using C1.TorveRex.Reader.Font.Shape;
using Point = C1.Win.Interop.Point;

internal static class CffOutline
{
    public static GlyphOutline ToGlyphOutline(GlyphOutlines outlines, double size)
    {
        GlyphOutline outline = new GlyphOutline { FillRule = C1FillRule.Nonzero };
        C1PathGeometry geometry = outlines.Data;
        if (geometry == null || geometry.Figures == null)
            return outline;
        double scale = size / 1000.0;
        System.Func<Point, Point> map = p => new Point(p.X * scale, -p.Y * scale);
        foreach (C1PathFigure figure in geometry.Figures)
        {
            GlyphContour contour = new GlyphContour { StartPoint = map(figure.StartPoint), IsClosed = figure.IsClosed };
            foreach (C1PathSegment segment in figure.Segments)
            {
                C1LineSegment line = segment as C1LineSegment;
                C1BezierSegment curve = segment as C1BezierSegment;
                if (line != null)
                    contour.Segments.Add(new PointSegment { Point = map(line.Point) });
                else if (curve != null)
                    contour.Segments.Add(new CurveSegment { FirstPoint = map(curve.Point1), SecondPoint = map(curve.Point2), ThirdPoint = map(curve.Point3) });
            }
            outline.Contours.Add(contour);
        }
        return outline;
    }
}
