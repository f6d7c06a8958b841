// A four-cornered area (a text fragment's bounds on a rotated or skewed page), as the geometry helpers (Common/FC.cs),
// the text map and the page's coordinate conversion use it. Written from its callers.
using System.Drawing;

namespace GrapeCity.Documents.Common
{
    /// <summary>
    /// The corners in order around the area: A, B, C, D (for a rectangle: bottom left, top left, top right,
    /// bottom right in its callers' use).
    /// </summary>
    internal struct Quadrilateral
    {
        public PointF A;
        public PointF B;
        public PointF C;
        public PointF D;

        public Quadrilateral(PointF a, PointF b, PointF c, PointF d)
        {
            A = a;
            B = b;
            C = c;
            D = d;
        }

        /// <summary>
        /// A rectangle's corners: left-bottom, left-top, right-top, right-bottom (y grows downwards, so "bottom" is
        /// the rectangle's Bottom edge).
        /// </summary>
        public Quadrilateral(RectangleF r)
            : this(new PointF(r.Left, r.Bottom), new PointF(r.Left, r.Top), new PointF(r.Right, r.Top), new PointF(r.Right, r.Bottom))
        {
        }

        /// <summary>
        /// The smallest rectangle that holds the four points.
        /// </summary>
        public RectangleF ToRect()
        {
            float l = System.Math.Min(System.Math.Min(A.X, B.X), System.Math.Min(C.X, D.X));
            float t = System.Math.Min(System.Math.Min(A.Y, B.Y), System.Math.Min(C.Y, D.Y));
            float r = System.Math.Max(System.Math.Max(A.X, B.X), System.Math.Max(C.X, D.X));
            float b = System.Math.Max(System.Math.Max(A.Y, B.Y), System.Math.Max(C.Y, D.Y));
            return RectangleF.FromLTRB(l, t, r, b);
        }
    }
}
