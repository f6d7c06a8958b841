/*
 * Converts TrueType-style contours in font units into closed, filled path figures scaled to the
 * font size. Off-curve points become quadratic Bézier segments, and the implied on-curve midpoint
 * is inserted between two off-curve points in a row. ContoursToPathData builds one figure per
 * contour and sets the fill rule, and the point helpers do the unit conversion and the y flip.
 */
using System.Collections.Generic;
using System.Windows;
using C1.Font.OpenType;
using C1.Font.Shape;

namespace C1.Font
{
    internal static class PathHelper
    {
        internal const double FontFactor = 1000.0;

        /// <summary>Internal DPI setting.</summary>
        internal const double DPI = 72.0;

        /// <summary>Internal PPI setting.</summary>
        internal const double PPI = 72.0;

        public static double FUnitsToPixels(double fUnits, double fontSize, double unitsPerEm)
        {
            // DPI cancels out, so the result is fUnits * fontSize / unitsPerEm; for example 1024
            // units at size 12 with 2048 units per em gives 6.
            return fUnits * DPI * fontSize / (DPI * unitsPerEm);
        }

        public static Point FUnitsOutlinePointToPixels(Point fUnitPoint, double fontSize, double unitsPerEm)
        {
            double x = FUnitsToPixels(fUnitPoint.X, fontSize, unitsPerEm);
            double y = FUnitsToPixels(fUnitPoint.Y, fontSize, unitsPerEm);

            // Y is negated because font units grow upward while the WPF y axis grows downward.
            return new Point(x, -y);
        }

        public static C1LineSegment CreateLineSegment(Point point)
        {
            return new C1LineSegment { Point = point };
        }

        public static C1QuadraticBezierSegment CreateBezierSegment(Point start, Point end)
        {
            return new C1QuadraticBezierSegment{ Point1 = start, Point2 = end };
        }

        public static Point GetMidPoint(Point a, Point b)
        {
            return new Point((a.X + b.X) / 2, (a.Y + b.Y) / 2);
        }

        public static C1PathGeometry ContoursToPathData(List<PointRec[]> contours, double fontSize, double unitsPerEm, C1FillRule fillRule)
        {
            var geometry = new C1PathGeometry();
            foreach (PointRec[] contour in contours)
            {
                geometry.Figures.Add(CreatePathFigureFromContour(contour, fontSize, unitsPerEm));
            }

            geometry.FillRule = fillRule;

            return geometry;        
        }

        private static C1PathFigure CreatePathFigureFromContour(PointRec[] points, double fontSize, double unitsPerEm)
        {
            var pathFigure = new C1PathFigure();

            // The first point becomes the start point whether or not it is flagged on-curve, so
            // every contour must hold at least one point.
            pathFigure.StartPoint = FUnitsOutlinePointToPixels(points[0].Point, fontSize, unitsPerEm);

            for (int i = 1; i < points.Length; i++)
            {
                if (points[i].OnCurve)
                {
                    pathFigure.Segments.Add(CreateLineSegment(FUnitsOutlinePointToPixels(points[i].Point, fontSize, unitsPerEm)));
                }
                else
                {
                    // The modulo wraps the last index to points[0], so a trailing off-curve point
                    // curves back to the start of the contour.
                    if (points[(i + 1) % points.Length].OnCurve)
                    {
                            pathFigure.Segments.Add(CreateBezierSegment(
                            FUnitsOutlinePointToPixels(points[i].Point, fontSize, unitsPerEm),
                            FUnitsOutlinePointToPixels(points[(i + 1) % points.Length].Point, fontSize, unitsPerEm)));

                        // The on-curve end point is used up by this curve and is skipped; at the
                        // last index this also ends the loop.
                        i++;
                    }
                    else
                    {
                        // Two off-curve points in a row imply an on-curve point halfway between
                        // them: control points at x 0 and x 100 give a curve ending at x 50, and
                        // the next iteration's curve starts from there.
                        pathFigure.Segments.Add(CreateBezierSegment(
                            FUnitsOutlinePointToPixels(points[i].Point, fontSize, unitsPerEm),
                            FUnitsOutlinePointToPixels(GetMidPoint(points[i].Point, points[(i + 1) % points.Length].Point), fontSize, unitsPerEm)));
                    }
                }
            }

            pathFigure.IsClosed = true;
            pathFigure.IsFilled = true;

            return pathFigure;
        }
    }
}
