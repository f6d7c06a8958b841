// Builds a path of figures (lines and cubic Bezier curves) in user space, as the PDF content stream processor hands
// them over to measure a path: the built path's bounds under a transform. Written from its caller
// (ContentStreamProcessor.Path.GetBounds).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;

namespace GrapeCity.Documents.Drawing
{
    internal class PathBuilder
    {
        private readonly List<Figure> _figures;
        private Figure _current;

        /// <summary>
        /// Capacity is the expected number of figures; with closeAll every figure is closed whatever EndFigure says.
        /// </summary>
        public PathBuilder(int capacity, bool closeAll)
        {
            _figures = new List<Figure>(Math.Max(capacity, 0));
            CloseAll = closeAll;
        }

        public bool CloseAll { get; }

        public void BeginFigure(float x, float y)
        {
            _current = new Figure { Start = new PointF(x, y) };
            _current.Points.Add(_current.Start);
        }

        public void AddLine(float x, float y)
        {
            Current.Points.Add(new PointF(x, y));
            Current.Kinds.Add(false);
        }

        public void AddCubicBezier(PointF p1, PointF p2, PointF p3)
        {
            Current.Points.Add(p1);
            Current.Points.Add(p2);
            Current.Points.Add(p3);
            Current.Kinds.Add(true);
        }

        public void EndFigure(bool closed)
        {
            if (_current == null)
                return;
            _current.Closed = closed || CloseAll;
            _figures.Add(_current);
            _current = null;
        }

        public BuiltPath ToPath(FillMode fillMode)
        {
            EndFigure(false);
            return new BuiltPath(_figures.ToArray(), fillMode);
        }

        private Figure Current => _current ?? throw new InvalidOperationException("BeginFigure was not called.");

        internal class Figure
        {
            public PointF Start;
            public bool Closed;
            // The start point, then for each segment its end point (a line) or its two control points and end point.
            public readonly List<PointF> Points = new List<PointF>();
            // For each segment: true for a cubic Bezier curve, false for a line.
            public readonly List<bool> Kinds = new List<bool>();
        }

        /// <summary>
        /// The built path: its figures and fill mode.
        /// </summary>
        internal class BuiltPath
        {
            public BuiltPath(Figure[] figures, FillMode fillMode)
            {
                Figures = figures;
                FillMode = fillMode;
            }

            public Figure[] Figures { get; }

            public FillMode FillMode { get; }

            /// <summary>
            /// The tight bounds of the path's points and curves after the transform; empty for a path with no figure.
            /// </summary>
            public RectangleF GetBounds(Matrix3x2 transform)
            {
                float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
                void Add(Vector2 p)
                {
                    minX = Math.Min(minX, p.X); maxX = Math.Max(maxX, p.X);
                    minY = Math.Min(minY, p.Y); maxY = Math.Max(maxY, p.Y);
                }
                Vector2 T(PointF p) => Vector2.Transform(new Vector2(p.X, p.Y), transform);
                foreach (var f in Figures)
                {
                    var prev = T(f.Points[0]);
                    Add(prev);
                    int i = 1;
                    foreach (bool curve in f.Kinds)
                    {
                        if (!curve)
                        {
                            prev = T(f.Points[i++]);
                            Add(prev);
                            continue;
                        }
                        Vector2 c1 = T(f.Points[i]), c2 = T(f.Points[i + 1]), end = T(f.Points[i + 2]);
                        i += 3;
                        Add(end);
                        // The curve's extrema lie where a coordinate's derivative is zero.
                        foreach (float t in Extrema(prev.X, c1.X, c2.X, end.X))
                            Add(Bezier(prev, c1, c2, end, t));
                        foreach (float t in Extrema(prev.Y, c1.Y, c2.Y, end.Y))
                            Add(Bezier(prev, c1, c2, end, t));
                        prev = end;
                    }
                }
                if (minX > maxX)
                    return RectangleF.Empty;
                return RectangleF.FromLTRB(minX, minY, maxX, maxY);
            }

            private static Vector2 Bezier(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, float t)
            {
                float u = 1 - t;
                return u * u * u * p0 + 3 * u * u * t * p1 + 3 * u * t * t * p2 + t * t * t * p3;
            }

            private static IEnumerable<float> Extrema(float p0, float p1, float p2, float p3)
            {
                // B'(t)/3 = a t^2 + b t + c
                float a = -p0 + 3 * p1 - 3 * p2 + p3;
                float b = 2 * (p0 - 2 * p1 + p2);
                float c = p1 - p0;
                if (Math.Abs(a) < 1e-12f)
                {
                    if (Math.Abs(b) > 1e-12f)
                    {
                        float t = -c / b;
                        if (t > 0 && t < 1)
                            yield return t;
                    }
                    yield break;
                }
                float d = b * b - 4 * a * c;
                if (d < 0)
                    yield break;
                float sq = (float)Math.Sqrt(d);
                foreach (float t in new[] { (-b + sq) / (2 * a), (-b - sq) / (2 * a) })
                    if (t > 0 && t < 1)
                        yield return t;
            }
        }
    }
}
