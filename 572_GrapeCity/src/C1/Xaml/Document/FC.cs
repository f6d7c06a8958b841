/*
 * Geometry and floating-point helpers that compare values with a fixed tolerance instead of exact
 * equality, and use those comparisons for range, rectangle, segment and quadrilateral tests. The
 * range and rectangle tests go through EQ, LEQ, GEQ, L and G, so changing ComparePrecision shifts
 * them all at once. The point-in-quadrilateral test counts edge crossings over the four edges. The
 * segment-versus-rectangle test first rejects segments wholly beyond one side, then checks where
 * the segment's line meets each rectangle edge.
 */
using System;
using Windows.Foundation;
using Windows.UI.Xaml;

#nullable enable

namespace C1.Xaml.Document
{
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public static class FC
    {
        /// <summary>
        /// Flips result when a horizontal ray from p toward +X crosses edge p1-p2; the straddle
        /// test means p1.Y differs from p2.Y, so the divisor is never zero.
        /// </summary>
        private static void CheckPolyPoint(Point p, Point p1, Point p2, ref bool result)
        {
            if (((p1.Y >= p.Y) != (p2.Y >= p.Y)) &&
                (p.X <= (p2.X - p1.X) * (p.Y - p1.Y) / (p2.Y - p1.Y) + p1.X))
                result = !result;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static int Sign(double v) { return EQ(v, 0) ? 0 : Math.Sign(v); }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static double GetIntersection(double min1, double max1, double min2, double max2)
        {
            // Swapping makes each pair min-first, so callers may pass bounds in either order.
            if (min1 > max1) Utils.Swap(ref min1, ref max1);
            if (min2 > max2) Utils.Swap(ref min2, ref max2);

            if (LEQ(min1, min2))
            {
                if (GEQ(max1, max2)) return Math.Abs((max2 - min2) / (max1 - min1));
                if (L(min2, max1)) return Math.Abs((min2 - max1) / Math.Max(max1 - min1, max2 - min2));
                return 0;
            }
            else
            {
                if (GEQ(max2, max1)) return Math.Abs((max1 - min1) / (max2 - min2));
                if (L(min1, max2)) return Math.Abs((min1 - max2) / Math.Max(max1 - min1, max2 - min2));
                return 0;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool Contains(C1TextBlockCoords c, Point p)
        {
            bool r = false;
            CheckPolyPoint(p, c.TL, c.BL, ref r);
            CheckPolyPoint(p, c.TR, c.TL, ref r);
            CheckPolyPoint(p, c.BR, c.TR, ref r);
            CheckPolyPoint(p, c.BL, c.BR, ref r);
            return r;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool Contains(Point TL, Point TR, Point BR, Point BL, Point p)
        {
            bool r = false;
            CheckPolyPoint(p, TL, BL, ref r);
            CheckPolyPoint(p, TR, TL, ref r);
            CheckPolyPoint(p, BR, TR, ref r);
            CheckPolyPoint(p, BL, BR, ref r);
            return r;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool IsEmpty(Thickness v)
        {
            return EQ(v.Left, 0) && EQ(v.Top, 0) && EQ(v.Right, 0) && EQ(v.Bottom, 0);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool Contains(Rect r, Point p)
        {
            return GEQ(p.X, r.X) && L(p.X, r.Right) && GEQ(p.Y, r.Y) && L(p.Y, r.Bottom);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool Contains(double min, double max, double v)
        {
            return GEQ(v, min) && LEQ(v, max);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool IntersectsWith(Rect r, Point p1, Point p2)
        {
            double rr = r.Right;
            double rb = r.Bottom;

            // Early exit when both endpoints lie beyond the same side of the rectangle.
            if ((L(p1.X, r.X) && L(p2.X, r.X)) ||
                (L(p1.Y, r.Y) && L(p2.Y, r.Y)) ||
                (G(p1.X, rr) && G(p2.X, rr)) ||
                (G(p1.Y, rb) && G(p2.Y, rb)))
                return false;

            // k is the slope; for a horizontal segment it is 0, so the left and right edge tests
            // reduce to checking p1.Y.
            double k = (p2.Y - p1.Y) / (p2.X - p1.X);

            // x holds the Y where the line through the points meets the left edge. Example: r at
            // (0,0) sized 10x10, p1 (-5,5), p2 (5,15): k=1, x=1*(0+5)+5=10, which lies in [0,10],
            // so the result is true.
            double x = k * (r.X - p1.X) + p1.Y;
            if (GEQ(x, r.Y) && LEQ(x, rb)) return true;

            x = k * (rr - p1.X) + p1.Y;
            if (GEQ(x, r.Y) && LEQ(x, rb)) return true;

            // y holds the X where the line meets the top edge, and at the next step the bottom
            // edge.
            double y = (r.Y - p1.Y) / k + p1.X;
            if (GEQ(y, r.X) && LEQ(y, rr)) return true;

            y = (rb - p1.Y) / k + p1.X;
            if (GEQ(y, r.X) && LEQ(y, rr)) return true;

            return false;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool IntersectsWith(Rect r, ref C1TextBlockCoords tbc)
        {
            return IntersectsWith(r, tbc.TL, tbc.TR) ||
                IntersectsWith(r, tbc.TR, tbc.BR) ||
                IntersectsWith(r, tbc.BR, tbc.BL) ||
                IntersectsWith(r, tbc.BL, tbc.TL);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool Contains(Rect r1, Rect r2)
        {
            return Contains(r1.Left, r1.Right, r2.Left, r2.Right) && Contains(r1.Top, r1.Bottom, r2.Top, r2.Bottom);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool Contains(double p11, double p12, double p21, double p22)
        {
            return LEQ(p11, p21) && GEQ(p12, p22);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool AreIntersecting(Rect r1, Rect r2)
        {
            return AreIntersecting(r1.Left, r1.Right, r2.Left, r2.Right) && AreIntersecting(r1.Top, r1.Bottom, r2.Top, r2.Bottom);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool AreIntersecting(double p11, double p12, double p21, double p22)
        {
            return L(p11, p22) && L(p21, p12);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool EQ(Rect r1, Rect r2)
        {
            return EQ(r1.X, r2.X) && EQ(r1.Y, r2.Y) && EQ(r1.Width, r2.Width) && EQ(r1.Height, r2.Height);
        }

        /// <summary>
        /// Tolerance shared by every comparison in this class; differences up to this value count
        /// as equal.
        /// </summary>
        private const double ComparePrecision = 6.66E-6;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool EQ(float v1, float v2) { return Math.Abs(v1 - v2) <= ComparePrecision; }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool EQ(double v1, double v2) { return Math.Abs(v1 - v2) <= ComparePrecision; }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool LEQ(float v1, float v2) { return v1 < v2 || Math.Abs(v1 - v2) <= ComparePrecision; }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool LEQ(double v1, double v2) { return v1 < v2 || Math.Abs(v1 - v2) <= ComparePrecision; }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool GEQ(float v1, float v2) { return v1 > v2 || Math.Abs(v1 - v2) <= ComparePrecision; }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool GEQ(double v1, double v2) { return v1 > v2 || Math.Abs(v1 - v2) <= ComparePrecision; }

        /// <summary>
        /// L and G need a gap larger than the tolerance, so they are strict where LEQ and GEQ are
        /// lenient.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool L(float v1, float v2) { return v1 < v2 && Math.Abs(v1 - v2) > ComparePrecision; }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool L(double v1, double v2) { return v1 < v2 && Math.Abs(v1 - v2) > ComparePrecision; }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool G(float v1, float v2) { return v1 > v2 && Math.Abs(v1 - v2) > ComparePrecision; }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool G(double v1, double v2) { return v1 > v2 && Math.Abs(v1 - v2) > ComparePrecision; }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static int Compare(double v1, double v2)
        {
            double dv = v1 - v2;
            return Math.Abs(dv) >= ComparePrecision ? Math.Sign(dv) : 0;
        }
    }
}
