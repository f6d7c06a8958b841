// Stand-in for C1.Util.DX.Direct2D's geometries (net48 side, see C1UtilDX.csproj): a path geometry is a GDI+
// GraphicsPath, built through its geometry sink (figures of lines, Bézier curves and elliptical arcs, the arcs turned
// into Bézier curves as SVG defines them), filled, stroked or used as a layer's mask by the device context.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Util.DX.Direct2D
{
    public abstract class Geometry : Resource
    {
        protected GraphicsPath _path = new GraphicsPath();

        /// <summary>The GDI+ path of the geometry.</summary>
        public GraphicsPath GetPath()
        {
            if (_path == null) throw new ObjectDisposedException(GetType().Name);
            return _path;
        }

        public RectF GetBounds() => RectF.FromRectangleF(GetPath().GetBounds());

        public bool FillContainsPoint(Point2F point) => GetPath().IsVisible(point.X, point.Y);

        public override void Dispose()
        {
            if (_path != null)
            {
                _path.Dispose();
                _path = null;
            }
        }
    }

    public class RectangleGeometry : Geometry
    {
        public RectangleGeometry(Factory factory, RectF rect) { _path.AddRectangle(rect.ToRectangleF()); }
    }

    public class PathGeometry : Geometry
    {
        private bool _opened;

        public PathGeometry(Factory factory) { }

        public static PathGeometry Create(Factory factory) => new PathGeometry(factory);

        /// <summary>The sink that builds the geometry; a geometry is opened once.</summary>
        public GeometrySink Open()
        {
            if (_opened) throw new InvalidOperationException("The path geometry was opened before.");
            _opened = true;
            return new GeometrySink(GetPath());
        }
    }

    /// <summary>Builds a path geometry: figures begun at a point, lines, Bézier curves and arcs, each figure ended.</summary>
    public class GeometrySink : IDisposable
    {
        private GraphicsPath _path;
        private PointF _current;
        private bool _closed;

        internal GeometrySink(GraphicsPath path) { _path = path; }

        public void SetFillMode(FillMode fillMode)
        {
            _path.FillMode = fillMode == FillMode.Winding ? System.Drawing.Drawing2D.FillMode.Winding : System.Drawing.Drawing2D.FillMode.Alternate;
        }

        public void BeginFigure(Point2F startPoint, FigureBegin figureBegin)
        {
            Check();
            _path.StartFigure();
            _current = startPoint.ToPointF();
        }

        public void AddLine(Point2F point)
        {
            Check();
            var p = point.ToPointF();
            _path.AddLine(_current, p);
            _current = p;
        }

        public void AddLines(Point2F[] points)
        {
            foreach (var p in points) AddLine(p);
        }

        public void AddBezier(BezierSegment bezier)
        {
            Check();
            var p3 = bezier.Point3.ToPointF();
            _path.AddBezier(_current, bezier.Point1.ToPointF(), bezier.Point2.ToPointF(), p3);
            _current = p3;
        }

        /// <summary>An elliptical arc from the current point to the segment's point (SVG's arc: radii, turn, sweep, size).</summary>
        public void AddArc(ArcSegment arc)
        {
            Check();
            var end = arc.Point.ToPointF();
            foreach (var b in ArcToBeziers(_current, end, arc.Size.Width, arc.Size.Height, arc.RotationAngle,
                arc.ArcSize == ArcSize.Large, arc.SweepDirection == SweepDirection.Clockwise))
                _path.AddBezier(b[0], b[1], b[2], b[3]);
            _current = end;
        }

        public void EndFigure(FigureEnd figureEnd)
        {
            Check();
            if (figureEnd == FigureEnd.Closed)
                _path.CloseFigure();
        }

        public void Close() { _closed = true; }

        public void Dispose() { _closed = true; _path = null; }

        private void Check()
        {
            if (_closed || _path == null) throw new InvalidOperationException("The geometry sink is closed.");
        }

        /// <summary>The arc as cubic Bézier curves (SVG implementation notes, F.6.5; a quarter turn at most each).</summary>
        internal static List<PointF[]> ArcToBeziers(PointF p0, PointF p1, double rx, double ry, double angleDeg, bool large, bool clockwise)
        {
            var result = new List<PointF[]>();
            if (p0 == p1) return result;
            rx = Math.Abs(rx); ry = Math.Abs(ry);
            if (rx == 0 || ry == 0)
            {
                result.Add(new[] { p0, p0, p1, p1 });
                return result;
            }
            double phi = angleDeg * Math.PI / 180, cos = Math.Cos(phi), sin = Math.Sin(phi);
            double dx = (p0.X - p1.X) / 2.0, dy = (p0.Y - p1.Y) / 2.0;
            double x1 = cos * dx + sin * dy, y1 = -sin * dx + cos * dy;
            double lambda = x1 * x1 / (rx * rx) + y1 * y1 / (ry * ry);
            if (lambda > 1) { var l = Math.Sqrt(lambda); rx *= l; ry *= l; }
            double num = rx * rx * ry * ry - rx * rx * y1 * y1 - ry * ry * x1 * x1;
            double den = rx * rx * y1 * y1 + ry * ry * x1 * x1;
            double coef = Math.Sqrt(Math.Max(0, num / den)) * (large == clockwise ? -1 : 1);
            double cx1 = coef * rx * y1 / ry, cy1 = -coef * ry * x1 / rx;
            double cx = cos * cx1 - sin * cy1 + (p0.X + p1.X) / 2.0, cy = sin * cx1 + cos * cy1 + (p0.Y + p1.Y) / 2.0;
            double theta1 = Math.Atan2((y1 - cy1) / ry, (x1 - cx1) / rx);
            double theta2 = Math.Atan2((-y1 - cy1) / ry, (-x1 - cx1) / rx);
            double delta = theta2 - theta1;
            if (clockwise && delta < 0) delta += 2 * Math.PI;
            else if (!clockwise && delta > 0) delta -= 2 * Math.PI;
            int n = (int)Math.Ceiling(Math.Abs(delta) / (Math.PI / 2) - 1e-9);
            if (n < 1) n = 1;
            double step = delta / n, k = 4.0 / 3.0 * Math.Tan(step / 4);
            Func<double, double, PointF> map = (ex, ey) =>
                new PointF((float)(cx + cos * rx * ex - sin * ry * ey), (float)(cy + sin * rx * ex + cos * ry * ey));
            double t = theta1;
            var start = p0;
            for (int i = 0; i < n; i++)
            {
                double t2 = t + step;
                double c1 = Math.Cos(t), s1 = Math.Sin(t), c2 = Math.Cos(t2), s2 = Math.Sin(t2);
                var q1 = map(c1 - k * s1, s1 + k * c1);
                var q2 = map(c2 + k * s2, s2 - k * c2);
                var q3 = i == n - 1 ? p1 : map(c2, s2);
                result.Add(new[] { start, q1, q2, q3 });
                start = q3;
                t = t2;
            }
            return result;
        }
    }
}
