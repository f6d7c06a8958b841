/*
 * Converts glyph contours measured in font units into C1PathGeometry figures. ContoursToPathData
 * makes one figure per contour. Each contour point is scaled to pixels with y flipped; on-curve
 * points become lines, and off-curve points become quadratic curves, with an implied on-curve
 * midpoint between two off-curve neighbours.
 */
using System.Collections.Generic;
using C1.Font.Shape;
using C1.Font.OpenType;
using Windows.Foundation;

namespace C1.Font
{
    internal static class PathHelper
    {
        internal const double FontFactor = 1000;

        internal const double DPI = 72;
        /// <summary>
        /// PPI sits in both the numerator and the denominator of FUnitsToPixels, so its value never
        /// changes the result.
        /// </summary>
        internal const double PPI = 72;
        
        /// <summary>
        /// Reduces to fUnits * fontSize / unitsPerEm; e.g. 500 units at size 12 with 1000 units per
        /// em give 6.
        /// </summary>
        public static double FUnitsToPixels(double fUnits, double fontSize, double unitsPerEm)
        {
            return fUnits * PPI * fontSize / (PPI * unitsPerEm);
        }

        public static Point FUnitsOutlinePointToPixels(Point fUnitPoint, double fontSize, double unitsPerEm)
        {
            var x = FUnitsToPixels(fUnitPoint.X, fontSize, unitsPerEm);
            var y = FUnitsToPixels(fUnitPoint.Y, fontSize, unitsPerEm);

            // Y is negated because outline y grows upward while the target space grows downward;
            // e.g. (100, 700) at size 10 with 1000 per em becomes (1, -7).
            return new Point(x, -y);
        }

        #region geometry

        public static C1LineSegment CreateLineSegment(Point point)
        {
            return new C1LineSegment() { Point = point};
        }

        public static C1QuadraticBezierSegment CreateBezierSegment(Point start, Point end)
        {
            return new C1QuadraticBezierSegment() { Point1 = start, Point2 = end };
        }
        #endregion
        
        /// <summary>
        /// Plain average of the coordinates; e.g. (0,0) and (4,2) give (2,1).
        /// </summary>
        public static Point GetMidPoint(Point a, Point b)
        {
            return new Point((a.X + b.X) / 2, (a.Y + b.Y) / 2);
        }
        
        /// <summary>
        /// An empty contour list yields a geometry with no figures; the fill rule is copied through
        /// unchanged.
        /// </summary>
        public static C1PathGeometry ContoursToPathData(List<PointRec[]> contours, double fontSize, double unitsPerEm, C1FillRule fillRule)
        {
            //mutifigure
            C1PathGeometry ret = new C1PathGeometry();

            foreach (var c in contours)
            {
                ret.Figures.Add(CreatePathFigureFromContour(c, fontSize, unitsPerEm));
            }

            ret.FillRule = fillRule;
            return ret;
        }

        /// <summary>
        /// points[0] becomes the start point whatever its on-curve flag, so an empty array throws
        /// there.
        /// </summary>
        private static C1PathFigure CreatePathFigureFromContour(PointRec[] points, double fontSize, double unitsPerEm)
        {
            //one figure
            C1PathFigure ret = new C1PathFigure();
            ret.StartPoint = FUnitsOutlinePointToPixels(points[0].Point,fontSize,unitsPerEm);


            for (int i = 1; i < points.Length; i++)
            {
                // Three cases per point. An on-curve point adds a line. An off-curve point
                // followed by an on-curve one adds a quadratic ending there. Two off-curve points
                // in a row add a quadratic ending at their midpoint, computed in font units, which
                // matches the pixel midpoint because the conversion is a pure scale.
                if (points[i].OnCurve)
                {
                    ret.Segments.Add((C1PathSegment)CreateLineSegment(
                            FUnitsOutlinePointToPixels(points[i].Point, fontSize, unitsPerEm)
                        ));
                    
                }
                else if ((points[(i + 1) % points.Length]).OnCurve)
                {
                    ret.Segments.Add((C1PathSegment)CreateBezierSegment(
                            FUnitsOutlinePointToPixels(points[i].Point, fontSize, unitsPerEm),
                            FUnitsOutlinePointToPixels(points[(i + 1) % points.Length].Point,fontSize,unitsPerEm)
                        ));
                    // Skips the on-curve point just used as the end. E.g. on A, off B, off C, on D
                    // gives B to mid(B,C), then C to D, with D consumed here.
                    i++;
                }
                else
                {
                    //            1            n    1     
                    //       P1 -- C1 ...... C(n-1) -- Pn
                    //P(i + 1) -- Ci ...... C(i-1) -- P(i -1)

                    //第1个点偏离曲线1-2
                    //第1与n个点的贝塞尔曲线C1-C(n-1)
                    //第n个点到第一个点连接Pn-C1 (如果Pn,Ci抽象为向量，那么C1=PnCi)
                    //如此往复

                    //伪码
                    //            i          
                    //C(i-1) -- Pi -> Vi
                    //Pi = Midpoint(C(i-1), Ci)
                    //Pi 连接 Pi -> Vi， 是第i个（即C(i-1)~Ci点对应的两个不在曲线上的点）。
                    ret.Segments.Add((C1PathSegment)CreateBezierSegment(
                            FUnitsOutlinePointToPixels(points[i].Point, fontSize, unitsPerEm),
                            FUnitsOutlinePointToPixels(PathHelper.GetMidPoint(points[i].Point, points[(i + 1) % points.Length].Point), fontSize, unitsPerEm)
                        ));
                }
            } // for each point

            // Closed, so the last segment returns to the start point.
            ret.IsClosed = true;
            ret.IsFilled = true;
            return ret;
        }
    }
}
