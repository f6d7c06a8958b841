/*
 * Tests whether a point lies on or near an annotation shape, with each shape widened by minDist.
 * HitTest picks a geometric test from the interface the Annotation implements and reads
 * ShapeBoundsRectangle and Points, so both must be set before the call. Polygons go through
 * IsPointInPolygon and then LineHitTest on each edge. Annotations that match no branch fall back
 * to IncreasedRectangleContains.
 */
using System;
using System.Linq;
using Point = DorviRo._Point;
using Rect = DorviRo._Rect;

namespace DorviRo.Annotation
{
    internal class AnnotationSize
    {
        public AnnotationSize()
        {
        }

        public IAnnotationBase Annotation;
        public Rect ShapeBoundsRectangle;
        /// <summary>
        /// For ILine annotations the third entry is not a vertex: its X holds the stroke size and
        /// its Y a minimum width.
        /// </summary>
        public Point[] Points;

        public bool HitTest(Point pt, int minDist)
        {
            if (Annotation is IEllipse)
            {
                // Normalized ellipse equation centered on the bounds, with both semi-axes grown by
                // minDist. Example: bounds at 0,0 sized 100x50, ellipse 100x50, minDist 5, point
                // (100,25): 50²/55² ≈ 0.83 ≤ 1, so it is a hit.
                return Math.Pow((pt.X - ShapeBoundsRectangle.Left - (ShapeBoundsRectangle.Width / 2)), 2)/
                       Math.Pow(((Annotation as IEllipse).Width / 2)+minDist, 2)+
                       Math.Pow((pt.Y - ShapeBoundsRectangle.Top - (ShapeBoundsRectangle.Height / 2)), 2)/
                       Math.Pow(((Annotation as IEllipse).Height / 2) + minDist, 2) <= 1;
            }
            if (Annotation is ICircle)
            {
                // Compares squared distances with the square of Radius plus minDist, so no square
                // root is needed.
                return Math.Pow((pt.X - ShapeBoundsRectangle.Left - (ShapeBoundsRectangle.Width / 2)), 2) +
                       Math.Pow((pt.Y - ShapeBoundsRectangle.Top - (ShapeBoundsRectangle.Width / 2)), 2) <=
                       Math.Pow((Annotation as ICircle).Radius + minDist, 2);
            }
            if (Annotation is IPolygon)
            {
                // With fewer than three points no polygon can form, and control falls through to
                // the final false.
                if (Points != null && Points.Count() > 2)
                {
                    if (IsPointInPolygon(Points, pt, minDist))
                    {
                        return true;
                    }
                    var n = Points.Count();
                    for (var i = 0; i <= n - 1; i++)
                    {
                        var start = Points[i];
                        var end = (i < n - 1) ? Points[i + 1] : Points[0];
                        if (LineHitTest(start, end, pt, minDist)) 
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            else if (Annotation is ILine)
            {
                // Exactly three entries are required: two endpoints plus the size and width pair.
                if (Points != null && Points.Count() == 3)
                {
                    var size = Points[2].X;
                    var minWidth = Points[2].Y;
                    // Horizontal and vertical lines are tested against the bounds trimmed by
                    // minWidth. Handling both cases here also keeps the later divisor nonzero.
                    if (Points[0].Y == Points[1].Y)
                    {
                        var rect = new Rect(ShapeBoundsRectangle.Left, ShapeBoundsRectangle.Top,
                                            ShapeBoundsRectangle.Width, ShapeBoundsRectangle.Height);
                        rect.Height -= minWidth;
                        return rect.Contains(pt.X, pt.Y);
                    }
                    if (Points[0].X == Points[1].X)
                    {
                        var rect = new Rect(ShapeBoundsRectangle.Left, ShapeBoundsRectangle.Top,
                                            ShapeBoundsRectangle.Width, ShapeBoundsRectangle.Height);
                        rect.Left += minWidth;
                        rect.Width -= minWidth;
                        return rect.Contains(pt.X, pt.Y);
                    }
                    // The two-point line form gives the line's Y at pt.X. pt.Y may exceed it by
                    // less than minDist+size/2, and may fall short of it by less than that amount
                    // plus minWidth. Example: ends (0,0) and (10,10), size 4, minWidth 2, minDist
                    // 3, X 5: accepts -2 < Y < 10.
                    return (-pt.X*(Points[0].Y - Points[1].Y) -
                              (Points[0].X*Points[1].Y - Points[1].X*Points[0].Y)                             )/(Points[1].X - Points[0].X) - (minDist + (size/2)+minWidth) <
                                                         pt.Y &&
                           pt.Y <
                           (-pt.X*(Points[0].Y - Points[1].Y) -
                            (Points[0].X*Points[1].Y - Points[1].X*Points[0].Y))/(Points[1].X - Points[0].X) +
                           (minDist + (size/2));
                }
            }
            else
            {
                return IncreasedRectangleContains(pt, minDist);
            }
            return false;
        }

        /// <summary>
        /// Endpoints are ordered by X. A vertical segment is tested by horizontal distance within
        /// its Y span; any other segment is tested by vertical distance within its X span. Example:
        /// (0,0)-(10,5), minDist 2, pt (4,3): the line's Y is 2, and 0 &lt; 3 &lt; 4, so it is a
        /// hit.
        /// </summary>
        private bool LineHitTest(Point start, Point end, Point pt, int minDist)
        {
            if (start.X > end.X)
            {
                var x = end;
                end = start;
                start = x;
            }
            if (start.X == end.X)
            {
                return Math.Abs(pt.X - start.X) < minDist &&
                    pt.Y >= Math.Min(start.Y, end.Y) &&
                    pt.Y <= Math.Max(start.Y, end.Y);
            }
            double m = (start.Y - end.Y) / (start.X - end.X);
            var a = start.Y - (m * start.X);
            return ((m * pt.X) + a - minDist) < pt.Y && 
                (pt.Y < (m * pt.X) + a + minDist) && 
                pt.X >= start.X && 
                pt.X <= end.X;
        }

        /// <summary>
        /// Inclusive bounds grown by minDist on every side. Example: Left 10, Width 20, minDist 5
        /// accepts X from 5 to 35.
        /// </summary>
        public bool IncreasedRectangleContains(Point pt, int minDist)
        {
            return (ShapeBoundsRectangle.Left - minDist <= pt.X && (ShapeBoundsRectangle.Left + ShapeBoundsRectangle.Width + minDist) >= pt.X &&
                   ShapeBoundsRectangle.Top - minDist <= pt.Y && (ShapeBoundsRectangle.Top + ShapeBoundsRectangle.Height + minDist) >= pt.Y);
        }

        /// <summary>
        /// Even-odd ray casting. count trails i and starts at the last index, so the closing edge
        /// is tested first. The result flips for each edge that straddles the point's Y and crosses
        /// left of its X. The straddle check guarantees the divisor is nonzero.
        /// </summary>
        private static bool IsPointInPolygon(Point[] points, Point testPoint, int minDist = 0)
        {
            bool result = false;
            int j = points.Length;
            int count = j - 1;
            for (int i = 0; i < j; i++)
            {
                if ((points[i].Y < testPoint.Y && points[count].Y >= testPoint.Y) || (points[count].Y < testPoint.Y && points[i].Y >= testPoint.Y))
                {
                    if (points[i].X + (testPoint.Y - points[i].Y) / (points[count].Y - points[i].Y) * (points[count].X - points[i].X) < testPoint.X)
                    {
                        result = !result;
                    }
                }
                count = i;
            }
            return result;
        }
    }
}
