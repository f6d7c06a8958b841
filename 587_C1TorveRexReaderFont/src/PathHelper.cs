/*
 * Turns glyph contours in font units into closed, filled path figures scaled to a font size.
 * ContoursToPathData makes one figure per contour and sets the fill rule. Each figure starts at
 * the contour's first point, then adds line segments for on-curve points and quadratic segments
 * for off-curve ones. Every point is scaled by fontSize / unitsPerEm and has its Y negated.
 */
namespace C1.TorveRex.Reader.Font
{
    using System.Collections.Generic;
    using C1.TorveRex.Reader.Font.OpenType;
    using C1.TorveRex.Reader.Font.Shape;
    using C1.Win.Interop;

    internal static class PathHelper
    {
        internal const double FontFactor = 1000;
        internal const double DPI = 72;
        internal const double PPI = 72;

        // Convert FUnits to pixels with font size
        public static double FUnitsToPixels(double fUnits, double fontSize, double unitsPerEm)
        {
            // DPI cancels out, leaving fUnits * fontSize / unitsPerEm; e.g. 500 units at size 12
            // with 1000 units per em gives 6.
            return ((fUnits * DPI) * fontSize) / (DPI * unitsPerEm);
        }

        // Converts FUnits outline point to pixels.
        public static Point FUnitsOutlinePointToPixels(Point fUnitPoint, double fontSize, double unitsPerEm)
        {
            var x = FUnitsToPixels(fUnitPoint.X, fontSize, unitsPerEm);
            // Negating Y reverses the font's vertical axis in the output.
            var y = -FUnitsToPixels(fUnitPoint.Y, fontSize, unitsPerEm);
            return new Point(x, y);
        }

        public static C1LineSegment CreateLineSegment(Point point)
        {
            return new C1LineSegment { Point = point };
        }

        public static C1QuadraticBezierSegment CreateBezierSegment(Point start, Point end)
        {
            return new C1QuadraticBezierSegment { Point1 = start, Point2 = end };
        }

        public static Point GetMidPoint(Point a, Point b)
        {
            return new Point(((a.X + b.X) / 2), (a.Y + b.Y) / 2);
        }

        public static C1PathGeometry ContoursToPathData(List<OpenTypePointData[]> contours, double fontSize, double unitsPerEm, C1FillRule fillRule)
        {
            var geometry = new C1PathGeometry();
            foreach (var contour in contours)
                geometry.Figures.Add(CreatePathFigureFromContour(contour, fontSize, unitsPerEm));
            geometry.FillRule = fillRule;
            return geometry;
        }

        private static C1PathFigure CreatePathFigureFromContour(OpenTypePointData[] points, double fontSize, double unitsPerEm)
        {
            var figure = new C1PathFigure();
            // Needs at least one point, because points[0] is always read; it becomes the start
            // point whatever its on-curve flag.
            figure.StartPoint = FUnitsOutlinePointToPixels(points[0].position, fontSize, unitsPerEm);
            for (int i = 1; i < points.Length; i++)
            {
                if (points[i].onCurve)
                {
                    figure.Segments.Add(CreateLineSegment(FUnitsOutlinePointToPixels(points[i].position, fontSize, unitsPerEm)));
                }
                else
                {
                    // The modulo wraps the last index to points[0], so a trailing off-curve point
                    // curves back to the start.
                    if (points[(i + 1) % points.Length].onCurve)
                    {
                        figure.Segments.Add(CreateBezierSegment(
                          FUnitsOutlinePointToPixels(points[i].position, fontSize, unitsPerEm),
                          FUnitsOutlinePointToPixels(points[(i + 1) % points.Length].position, fontSize, unitsPerEm)));
                        // The next on-curve point was used as this curve's end, so it is skipped;
                        // at the last index this ends the loop.
                        i++;
                    }
                    else
                    {
                        // Two off-curve points in a row imply an on-curve end midway between them;
                        // e.g. off (0,0) then off (100,50) ends at (50,25). Taking the midpoint in
                        // font units matches doing so after scaling, since the conversion is
                        // linear.
                        figure.Segments.Add(CreateBezierSegment(
                                        FUnitsOutlinePointToPixels(points[i].position, fontSize, unitsPerEm),
                                        FUnitsOutlinePointToPixels(GetMidPoint(points[i].position, points[(i + 1) % points.Length].position), fontSize, unitsPerEm)));
                    }
                }
            }
            figure.IsClosed = true;
            figure.IsFilled = true;
            return figure;
        }
    }
}
