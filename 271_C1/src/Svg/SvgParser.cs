using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace C1.Svg
{
    /// <summary>
    /// One command of SVG path data, in absolute coordinates, that adds itself to a GraphicsPath.
    /// Written from its caller (PathIconElement.CreatePath).
    /// </summary>
    internal class SvgPathSegment
    {
        private readonly char _kind;        // 'M', 'L', 'C' or 'Z'
        private readonly PointF[] _points;

        internal SvgPathSegment(char kind, params PointF[] points)
        {
            _kind = kind;
            _points = points;
        }

        public void AddToPath(GraphicsPath path)
        {
            switch (_kind)
            {
                case 'M':
                    path.StartFigure();
                    break;
                case 'L':
                    path.AddLine(_points[0], _points[1]);
                    break;
                case 'C':
                    path.AddBezier(_points[0], _points[1], _points[2], _points[3]);
                    break;
                case 'Z':
                    path.CloseFigure();
                    break;
            }
        }
    }

    /// <summary>
    /// Parses SVG path data (M, L, H, V, C, S, Q, T, A, Z, absolute and relative) into segments;
    /// quadratic curves and arcs become cubic Bezier segments.
    /// </summary>
    internal static class SvgParser
    {
        public static SvgPathSegment[] Parse(string data)
        {
            var result = new List<SvgPathSegment>();
            var tokens = Tokenize(data);
            int i = 0;
            char cmd = ' ';
            PointF cur = PointF.Empty, start = PointF.Empty, lastCtrl = PointF.Empty;
            char lastCmd = ' ';
            while (i < tokens.Count)
            {
                if (tokens[i] is char)
                    cmd = (char)tokens[i++];
                else if (cmd == 'M')
                    cmd = 'L';
                else if (cmd == 'm')
                    cmd = 'l';
                bool rel = char.IsLower(cmd);
                char c = char.ToUpperInvariant(cmd);
                Func<float> num = () => (float)tokens[i++];
                Func<PointF> pt = () => { float x = num(), y = num(); return rel ? new PointF(cur.X + x, cur.Y + y) : new PointF(x, y); };
                switch (c)
                {
                    case 'M':
                        cur = start = pt();
                        result.Add(new SvgPathSegment('M', cur));
                        break;
                    case 'L':
                        { PointF p = pt(); result.Add(new SvgPathSegment('L', cur, p)); cur = p; }
                        break;
                    case 'H':
                        { float x = num(); PointF p = new PointF(rel ? cur.X + x : x, cur.Y); result.Add(new SvgPathSegment('L', cur, p)); cur = p; }
                        break;
                    case 'V':
                        { float y = num(); PointF p = new PointF(cur.X, rel ? cur.Y + y : y); result.Add(new SvgPathSegment('L', cur, p)); cur = p; }
                        break;
                    case 'C':
                        { PointF c1 = pt(), c2 = pt(), p = pt(); result.Add(new SvgPathSegment('C', cur, c1, c2, p)); lastCtrl = c2; cur = p; }
                        break;
                    case 'S':
                        {
                            PointF c1 = "CS".IndexOf(char.ToUpperInvariant(lastCmd)) >= 0 ? new PointF(2 * cur.X - lastCtrl.X, 2 * cur.Y - lastCtrl.Y) : cur;
                            PointF c2 = pt(), p = pt();
                            result.Add(new SvgPathSegment('C', cur, c1, c2, p)); lastCtrl = c2; cur = p;
                        }
                        break;
                    case 'Q':
                        { PointF q = pt(), p = pt(); result.Add(Quad(cur, q, p)); lastCtrl = q; cur = p; }
                        break;
                    case 'T':
                        {
                            PointF q = "QT".IndexOf(char.ToUpperInvariant(lastCmd)) >= 0 ? new PointF(2 * cur.X - lastCtrl.X, 2 * cur.Y - lastCtrl.Y) : cur;
                            PointF p = pt(); result.Add(Quad(cur, q, p)); lastCtrl = q; cur = p;
                        }
                        break;
                    case 'A':
                        {
                            float rx = num(), ry = num(), angle = num();
                            bool large = num() != 0, sweep = num() != 0;
                            PointF p = pt();
                            Arc(result, cur, rx, ry, angle, large, sweep, p);
                            cur = p;
                        }
                        break;
                    case 'Z':
                        result.Add(new SvgPathSegment('Z'));
                        cur = start;
                        break;
                    default:
                        throw new FormatException("Unknown path command '" + cmd + "'.");
                }
                lastCmd = cmd;
            }
            return result.ToArray();
        }

        private static SvgPathSegment Quad(PointF p0, PointF q, PointF p)
        {
            PointF c1 = new PointF(p0.X + 2f / 3 * (q.X - p0.X), p0.Y + 2f / 3 * (q.Y - p0.Y));
            PointF c2 = new PointF(p.X + 2f / 3 * (q.X - p.X), p.Y + 2f / 3 * (q.Y - p.Y));
            return new SvgPathSegment('C', p0, c1, c2, p);
        }

        // Endpoint to center parameterization (SVG implementation notes F.6.5), then one cubic
        // Bezier per quarter turn at most.
        private static void Arc(List<SvgPathSegment> result, PointF p0, float rx, float ry, float angle, bool large, bool sweep, PointF p)
        {
            if (rx == 0 || ry == 0 || p0 == p)
            {
                result.Add(new SvgPathSegment('L', p0, p));
                return;
            }
            double phi = angle * Math.PI / 180, cos = Math.Cos(phi), sin = Math.Sin(phi);
            double dx = (p0.X - p.X) / 2.0, dy = (p0.Y - p.Y) / 2.0;
            double x1 = cos * dx + sin * dy, y1 = -sin * dx + cos * dy;
            double arx = Math.Abs(rx), ary = Math.Abs(ry);
            double lambda = x1 * x1 / (arx * arx) + y1 * y1 / (ary * ary);
            if (lambda > 1)
            {
                arx *= Math.Sqrt(lambda);
                ary *= Math.Sqrt(lambda);
            }
            double num = arx * arx * ary * ary - arx * arx * y1 * y1 - ary * ary * x1 * x1;
            double den = arx * arx * y1 * y1 + ary * ary * x1 * x1;
            double coef = Math.Sqrt(Math.Max(0, num / den)) * (large == sweep ? -1 : 1);
            double cx1 = coef * arx * y1 / ary, cy1 = -coef * ary * x1 / arx;
            double cx = cos * cx1 - sin * cy1 + (p0.X + p.X) / 2.0, cy = sin * cx1 + cos * cy1 + (p0.Y + p.Y) / 2.0;
            double t1 = Math.Atan2((y1 - cy1) / ary, (x1 - cx1) / arx);
            double t2 = Math.Atan2((-y1 - cy1) / ary, (-x1 - cx1) / arx);
            double dt = t2 - t1;
            if (sweep && dt < 0) dt += 2 * Math.PI;
            else if (!sweep && dt > 0) dt -= 2 * Math.PI;
            int n = (int)Math.Ceiling(Math.Abs(dt) / (Math.PI / 2));
            double step = dt / n, k = 4.0 / 3 * Math.Tan(step / 4);
            Func<double, PointF> at = t => new PointF((float)(cx + arx * Math.Cos(t) * cos - ary * Math.Sin(t) * sin), (float)(cy + arx * Math.Cos(t) * sin + ary * Math.Sin(t) * cos));
            Func<double, PointF> d = t => new PointF((float)(-arx * Math.Sin(t) * cos - ary * Math.Cos(t) * sin), (float)(-arx * Math.Sin(t) * sin + ary * Math.Cos(t) * cos));
            PointF from = p0;
            for (int s = 0; s < n; s++)
            {
                double a = t1 + s * step, b = a + step;
                PointF da = d(a), db = d(b), to = s == n - 1 ? p : at(b);
                result.Add(new SvgPathSegment('C', from,
                    new PointF((float)(from.X + k * da.X), (float)(from.Y + k * da.Y)),
                    new PointF((float)(to.X - k * db.X), (float)(to.Y - k * db.Y)), to));
                from = to;
            }
        }

        private static List<object> Tokenize(string data)
        {
            var tokens = new List<object>();
            int i = 0;
            while (i < data.Length)
            {
                char ch = data[i];
                if (char.IsWhiteSpace(ch) || ch == ',')
                {
                    i++;
                }
                else if (char.IsLetter(ch) && ch != 'e' && ch != 'E')
                {
                    tokens.Add(ch);
                    i++;
                }
                else
                {
                    int s = i++;
                    bool dot = ch == '.';
                    while (i < data.Length)
                    {
                        char n = data[i];
                        if (char.IsDigit(n)) { i++; continue; }
                        if (n == '.' && !dot) { dot = true; i++; continue; }
                        if ((n == 'e' || n == 'E') && i + 1 < data.Length) { i += (data[i + 1] == '-' || data[i + 1] == '+') ? 2 : 1; continue; }
                        break;
                    }
                    tokens.Add(float.Parse(data.Substring(s, i - s), CultureInfo.InvariantCulture));
                }
            }
            return tokens;
        }
    }
}
