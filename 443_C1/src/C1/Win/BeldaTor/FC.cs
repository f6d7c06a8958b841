// Written from the callers (443's C1Page hit-testing and fragment enumeration, C1FreeLayoutDocumentRange's selection,
// Rendering.BarcodeEx; 078's C1Page): the document library's comparisons of lengths with a tolerance, so that values
// that differ only by rounding compare equal; a range or rectangle that only touches another does not intersect it.
using System.ComponentModel;
using C1.Win.Interop;

namespace C1.Win.BeldaTor
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class FC
    {
        const double ComparePrecision = 0.00000666;

        public static bool EQ(double v1, double v2) { return System.Math.Abs(v1 - v2) <= ComparePrecision; }
        public static bool L(double v1, double v2) { return v1 < v2 - ComparePrecision; }
        public static bool G(double v1, double v2) { return v1 > v2 + ComparePrecision; }
        public static bool LEQ(double v1, double v2) { return !G(v1, v2); }
        public static bool GEQ(double v1, double v2) { return !L(v1, v2); }

        /// <summary>Whether the range p21..p22 lies within p11..p12.</summary>
        public static bool Contains(double p11, double p12, double p21, double p22)
        {
            return LEQ(p11, p21) && GEQ(p12, p22);
        }

        public static bool Contains(Rect r1, Rect r2)
        {
            return Contains(r1.X, r1.X + r1.Width, r2.X, r2.X + r2.Width) && Contains(r1.Y, r1.Y + r1.Height, r2.Y, r2.Y + r2.Height);
        }

        public static bool Contains(Rect r, Point p)
        {
            return Contains(r.X, r.X + r.Width, p.X, p.X) && Contains(r.Y, r.Y + r.Height, p.Y, p.Y);
        }

        /// <summary>Whether the ranges overlap by more than the tolerance.</summary>
        public static bool AreIntersecting(double p11, double p12, double p21, double p22)
        {
            return L(p11, p22) && L(p21, p12);
        }

        public static bool AreIntersecting(Rect r1, Rect r2)
        {
            return AreIntersecting(r1.X, r1.X + r1.Width, r2.X, r2.X + r2.Width) && AreIntersecting(r1.Y, r1.Y + r1.Height, r2.Y, r2.Y + r2.Height);
        }

        /// <summary>Whether a laid-out text block (its four corners) and a rectangle overlap: a corner inside the rectangle,
        /// or the block's bounding box meeting it.</summary>
        public static bool IntersectsWith(Rect r, ref C1TextBlockCoords tbc)
        {
            if (Contains(r, tbc.TL) || Contains(r, tbc.TR) || Contains(r, tbc.BR) || Contains(r, tbc.BL))
                return true;
            return AreIntersecting(r, tbc.GetBounds());
        }
    }
}
