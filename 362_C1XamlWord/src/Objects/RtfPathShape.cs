using System;
using System.Collections.Generic;
using System.Linq;
#if WINDOWS_UWP
using Windows.Foundation;
#else
using System.Drawing;
using Rect = System.Drawing.RectangleF;
using Point = System.Drawing.PointF;
using Size = System.Drawing.SizeF;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    internal class RtfPathShape : RtfShape
    {
        private bool _curve;
        private List<RtfPolyPath> _polyPath;

#if WINDOWS_UWP
        internal RtfPathShape(RtfObject owner) : base(owner, C1.Xaml.Word.Canvas.ShapeType.None)
#else
        internal RtfPathShape(RtfObject owner) : base(owner, C1.ElbeLio.Canvas.ShapeType.None)
#endif
        {
            _polyPath = new List<RtfPolyPath>();
        }

        public bool IsCurve
        {
            get { return _curve; }
        }

        public void AddPolyLine(double x, double y)
        {
            int count = _polyPath.Count - 1;
            // Compared after the float cast, so a point that repeats the last one at float
            // precision is dropped. The first point is always kept.
            if (count < 0 || _polyPath[count].X != (float)x || _polyPath[count].Y != (float)y)
            {
                _polyPath.Add(new RtfPolyPath((float)x, (float)y));
            }
        }

        public void AddPolyCurve(double x, double y)
        {
            int count = _polyPath.Count - 1;
            if (count < 0 || _polyPath[count].X != (float)x || _polyPath[count].Y != (float)y)
            {
                _polyPath.Add(new RtfPolyPath((float)x, (float)y, true));
                // The flag is set only when a point is actually added, and it never resets.
                _curve = true;
            }
        }

        internal void ApplyPath(bool closed)
        {
            var dc = Owner as RtfDrawingCanvas;
            var arrOfP = _polyPath.ToArray();
            dc.AddPolyShape(this, arrOfP, closed);
        }

        internal bool Contains(Point[] pts)
        {
            // Two or fewer points never count as covering.
            if (pts.Length <= 2)
                return false;
            double minx = double.MaxValue, miny = double.MaxValue, maxx = double.MinValue, maxy = double.MinValue;
            for(int i = 0; i < pts.Length; i++)
            {
                minx = Math.Min(pts[i].X, minx);
                maxx = Math.Max(pts[i].X, maxx);
                miny = Math.Min(pts[i].Y, miny);
                maxy = Math.Max(pts[i].Y, maxy);
            }
            // tolerance may highly depend on line width.
            float tol = LineWidth / 9525f; // to px
            // Tolerance is at least 1, then multiplied by 10 if any curve point was added. For
            // example, a LineWidth of 19050 gives 2, or 20 for a curved path.
            tol = Math.Max(tol, 1) * (_curve ? 10 : 1);
            // True when the points' bounds, widened by tol, reach every edge of the shape's
            // bounds.
            if (minx - tol <= Left && miny - tol <= Top && maxx + tol >= Right && maxy + tol >= Bottom)
                return true;
            else
                return false;
        }
    }
}
