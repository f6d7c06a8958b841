/*
 * Tolerance-based numeric comparisons and 2D geometry tests on intervals, rectangles, points and
 * four-corner quadrilaterals. The EQ, LEQ, GEQ, L and G families treat values within
 * ComparePrecision (doubles) or FloatComparePrecision (floats) as equal, and the interval helpers
 * Contains, Intersects and GetIntersection build on them. Point-in-quadrilateral tests run the
 * edge-crossing step CheckPolyPoint over four edges, and quadrilateral overlap combines those
 * point tests with segment intersection. Float coordinates passed to the interval helpers are
 * widened to double, so the double tolerance applies to rectangles too.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace GrapeCity.Documents.Common
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static partial class FC
    {
        /// <summary>
        /// Differences up to and including this value count as equal in the double comparisons;
        /// FloatComparePrecision plays the same role for floats.
        /// </summary>
        public const double ComparePrecision = 6.660e-6;
        public const float FloatComparePrecision = 0.000666f;

        /// <summary>
        /// One step of the ray-crossing test: flips result when a horizontal ray from p toward +X
        /// crosses edge p1-p2. The first condition needs one endpoint at or above p.Y and the other
        /// below, which also keeps p2.Y - p1.Y nonzero; the second checks that the edge's X at
        /// height p.Y is at or right of p.X. Example: edge (0,0)-(0,10) and p (-1,5) give edge X 0
        /// &gt;= -1, so result flips.
        /// </summary>
        private static void CheckPolyPoint(PointF p, PointF p1, PointF p2, ref bool result)
        {
            if ((p1.Y >= p.Y) != (p2.Y >= p.Y) &&
                (p.X <= (p2.X - p1.X) * (p.Y - p1.Y) / (p2.Y - p1.Y) + p1.X))
                result = !result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static int Sign(double v)
        {
            // Values within ComparePrecision of zero report 0 rather than their raw sign.
            if (EQ(v , 0)) return 0;
            return Math.Sign(v);
        }

        /// <summary>
        /// Returns the overlap length of two ranges, or 0 unless they overlap by more than the
        /// tolerance; for example [0,10] and [5,20] give min(20,10) - max(5,0) = 5. Intersects
        /// orders each pair only for its own test, while the length uses the arguments as passed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static float GetIntersection2(float min1, float max1, float min2, float max2)
        {
            if (Intersects(min1, max1, min2, max2))
                return Math.Min(max2, max1) - Math.Max(min2, min1);
            return 0;
        }

        /// <summary>
        /// Returns an overlap ratio rather than a length: when one range contains the other, the
        /// shorter length over the longer; on partial overlap, the overlap length over the longer
        /// range's length. Example: [0,10] and [2,4] give 2/10 = 0.2; [0,10] and [5,20] give
        /// |5-10|/15 ≈ 0.33; ranges that only touch or lie apart give 0.
        /// </summary>
        public static double GetIntersection(double min1, double max1, double min2, double max2)
        {
            if (min1 > max1)
                Util.Swap(ref min1, ref max1);
            if (min2 > max2)
                Util.Swap(ref min2, ref max2);

            // Branch where range 1 starts first (within tolerance); the later branch mirrors it
            // with the ranges swapped.
            if (LEQ(min1, min2))
            {
                if (GEQ(max1, max2))
                    return Math.Abs((max2 - min2) / (max1 - min1));

                if (L(min2, max1))
                    return Math.Abs((min2 - max1) / Math.Max(max1 - min1, max2 - min2));

                return 0;
            }

            if (GEQ(max2, max1))
                return Math.Abs((max1 - min1) / (max2 - min2));

            if (L(min1, max2))
                return Math.Abs((min1 - max2) / Math.Max(max1 - min1, max2 - min2));

            return 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool EQ(float v1, float v2)
        {
            return Math.Abs(v1 - v2) <= FloatComparePrecision;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool EQ(double v1, double v2)
        {
            return Math.Abs(v1 - v2) <= ComparePrecision;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool LEQ(float v1, float v2)
        {
            return v1 < v2 || Math.Abs(v1 - v2) <= FloatComparePrecision;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool LEQ(double v1, double v2)
        {
            return v1 < v2 || Math.Abs(v1 - v2) <= ComparePrecision;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool GEQ(float v1, float v2)
        {
            return v1 > v2 || Math.Abs(v1 - v2) <= FloatComparePrecision;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool GEQ(double v1, double v2)
        {
            return v1 > v2 || Math.Abs(v1 - v2) <= ComparePrecision;
        }

        /// <summary>
        /// Strict: v1 must be below v2 by more than the tolerance, so for non-NaN inputs L equals
        /// !GEQ, and G likewise equals !LEQ.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool L(float v1, float v2)
        {
            return v1 < v2 && Math.Abs(v1 - v2) > FloatComparePrecision;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool L(double v1, double v2)
        {
            return v1 < v2 && Math.Abs(v1 - v2) > ComparePrecision;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool G(float v1, float v2)
        {
            return v1 > v2 && Math.Abs(v1 - v2) > FloatComparePrecision;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool G(double v1, double v2)
        {
            return v1 > v2 && Math.Abs(v1 - v2) > ComparePrecision;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static int Compare(double v1, double v2)
        {
            double d = v1 - v2;
            // Uses a strict <, so a difference of exactly ComparePrecision returns ±1 here while
            // EQ treats it as equal.
            if (Math.Abs(d) < ComparePrecision)
                return 0;
            return Math.Sign(d);
        }

        /// <summary>
        /// Crossings are counted over edges B-A, C-B, D-C and A-D, so the outline follows the
        /// corner order; an odd count means p is inside, and points lying on an edge may fall
        /// either way.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool Contains(Quadrilateral c, PointF p)
        {
            bool result = false;
            CheckPolyPoint(p, c.B, c.A, ref result);
            CheckPolyPoint(p, c.C, c.B, ref result);
            CheckPolyPoint(p, c.D, c.C, ref result);
            CheckPolyPoint(p, c.A, c.D, ref result);
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool Contains(Quadrilateral c, RectangleF r)
        {
            return Contains(c, new PointF(r.Left, r.Top))
                && Contains(c, new PointF(r.Right, r.Top))
                && Contains(c, new PointF(r.Right, r.Bottom))
                && Contains(c, new PointF(r.Left, r.Bottom));
        }

        /// <summary>
        /// Containment is checked per axis with tolerance, so r2 may extend past r1 by up to
        /// ComparePrecision.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool Contains(RectangleF r1, RectangleF r2)
        {
            return Contains(r1.Left, r1.Right, r2.Left, r2.Right)
                && Contains(r1.Top, r1.Bottom, r2.Top, r2.Bottom);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool AreIntersect(Quadrilateral c, RectangleF r)
        {
            return AreIntersect(c, new Quadrilateral(r));
        }

        /// <summary>
        /// Touching or tolerance-thin overlaps do not count, because Intersects requires overlap
        /// beyond ComparePrecision on both axes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool AreIntersect(RectangleF r1, RectangleF r2)
        {
            return Intersects(r1.Left, r1.Right, r2.Left, r2.Right)
                && Intersects(r1.Top, r1.Bottom, r2.Top, r2.Bottom);
        }

        /// <summary>
        /// Vertex containment catches one shape lying inside the other, where no edges cross; the
        /// 16 edge-pair tests then catch overlaps such as a cross shape, where no vertex of either
        /// lies inside the other.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool AreIntersect(Quadrilateral a, Quadrilateral b)
        {
            if (Contains(a, b.A) || Contains(a, b.B) || Contains(a, b.C) || Contains(a, b.D) ||
                Contains(b, a.A) || Contains(b, a.B) || Contains(b, a.C) || Contains(b, a.D))
                return true;

            return AreIntersect(a.A, a.B, b.A, b.B) ||
                AreIntersect(a.A, a.B, b.B, b.C) ||
                AreIntersect(a.A, a.B, b.C, b.D) ||
                AreIntersect(a.A, a.B, b.D, b.A) ||
                AreIntersect(a.B, a.C, b.A, b.B) ||
                AreIntersect(a.B, a.C, b.B, b.C) ||
                AreIntersect(a.B, a.C, b.C, b.D) ||
                AreIntersect(a.B, a.C, b.D, b.A) ||
                AreIntersect(a.C, a.D, b.A, b.B) ||
                AreIntersect(a.C, a.D, b.B, b.C) ||
                AreIntersect(a.C, a.D, b.C, b.D) ||
                AreIntersect(a.C, a.D, b.D, b.A) ||
                AreIntersect(a.D, a.A, b.A, b.B) ||
                AreIntersect(a.D, a.A, b.B, b.C) ||
                AreIntersect(a.D, a.A, b.C, b.D) ||
                AreIntersect(a.D, a.A, b.D, b.A)
                ;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool Contains(Quadrilateral a, Quadrilateral b)
        {
            return
                Contains(a, b.A) &&
                Contains(a, b.B) &&
                Contains(a, b.C) &&
                Contains(a, b.D);
        }

        /// <summary>
        /// Segment AB against segment CD, with no tolerance. area is the cross product of b-a and
        /// c-a, whose sign tells which side of line ab point c lies on; a product &lt;= 0 means the
        /// two points are on opposite sides or on the line. The range check matters for collinear
        /// segments, where every area is 0: A(0,0)-B(2,0) and C(3,0)-D(4,0) pass the sign test but
        /// fail on X since 2 &lt; 3.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool AreIntersect(PointF ptA, PointF ptB, PointF ptC, PointF ptD)
        {
            float area(PointF a, PointF b, PointF c)
                => (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);

            bool intersect(float a, float b, float c, float d)
            {
                if (a > b)
                    Util.Swap(ref a, ref b);
                if (c > d)
                    Util.Swap(ref c, ref d);
                return Math.Max(a, c) <= Math.Min(b, d);
            }

            return intersect(ptA.X, ptB.X, ptC.X, ptD.X) && intersect(ptA.Y, ptB.Y, ptC.Y, ptD.Y)
                && area(ptA, ptB, ptC) * area(ptA, ptB, ptD) <= 0 && area(ptC, ptD, ptA) * area(ptC, ptD, ptB) <= 0;
        }

        /// <summary>
        /// RectangleF.Contains includes the left and top edges but excludes the right and bottom
        /// ones, so a corner on r's right or bottom edge makes this false.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool Contains(RectangleF r, Quadrilateral c)
        {
            return
                r.Contains(c.A) &&
                r.Contains(c.B) &&
                r.Contains(c.C) &&
                r.Contains(c.D);
        }

        /// <summary>
        /// Same crossing test with the corners passed separately, using edges TL-BL, TR-TL, BR-TR
        /// and BL-BR.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool Contains(PointF TL, PointF TR, PointF BR, PointF BL, PointF p)
        {
            bool result = false;
            CheckPolyPoint(p, TL, BL, ref result);
            CheckPolyPoint(p, TR, TL, ref result);
            CheckPolyPoint(p, BR, TR, ref result);
            CheckPolyPoint(p, BL, BR, ref result);
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool EQ(PointF p1, PointF p2)
        {
            return EQ(p1.X, p2.X) && EQ(p1.Y, p2.Y);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool EQ(Quadrilateral q1, Quadrilateral q2)
        {
            return EQ(q1.A, q2.A) && EQ(q1.B, q2.B) && EQ(q1.C, q2.C) && EQ(q1.D, q2.D);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool EQ(IList<Quadrilateral> ql1, IList<Quadrilateral> ql2)
        {
            // A null list counts as empty, so null equals null or an empty list; items are
            // compared pairwise in order.
            int count1 = ql1?.Count ?? 0, count2 = ql2?.Count ?? 0;
            if (count1 != count2)
                return false;
            for (int i = 0; i < count1; i++)
            {
                if (!EQ(ql1[i], ql2[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// True when range 2 lies within range 1 after ordering each pair, with ComparePrecision
        /// slack at both ends.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool Contains(double p11, double p12, double p21, double p22)
        {
            if (p11 > p12)
                Util.Swap(ref p11, ref p12);
            if (p21 > p22)
                Util.Swap(ref p21, ref p22);

            return LEQ(p11, p21)
                && GEQ(p12, p22);
        }

        /// <summary>
        /// True only when the ranges overlap by more than ComparePrecision: [0,1] and [1,2] give
        /// L(1,1) false, so shared endpoints do not count.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool Intersects(double p11, double p12, double p21, double p22)
        {
            if (p11 > p12)
                Util.Swap(ref p11, ref p12);
            if (p21 > p22)
                Util.Swap(ref p21, ref p22);

            return L(p11, p22) && L(p21, p12);
        }
    }
}
