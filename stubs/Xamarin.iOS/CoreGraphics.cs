// Stand-in for Xamarin.iOS's CoreGraphics: geometry in nfloat, colours, paths, and a drawing context that records
// each call (Operations) instead of rasterising, so that tests can check what a view drew.
using System;
using System.Collections.Generic;
using System.Linq;

namespace CoreGraphics
{
    public struct CGPoint : IEquatable<CGPoint>
    {
        public nfloat X, Y;
        public static readonly CGPoint Empty;
        public CGPoint(nfloat x, nfloat y) { X = x; Y = y; }
        public CGPoint(double x, double y) { X = (nfloat)x; Y = (nfloat)y; }
        public CGPoint(float x, float y) { X = x; Y = y; }
        public bool IsEmpty => X == 0 && Y == 0;
        public static bool operator ==(CGPoint a, CGPoint b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(CGPoint a, CGPoint b) => !(a == b);
        public static CGPoint operator +(CGPoint p, CGSize s) => new CGPoint(p.X + s.Width, p.Y + s.Height);
        public static CGPoint operator -(CGPoint p, CGSize s) => new CGPoint(p.X - s.Width, p.Y - s.Height);
        public bool Equals(CGPoint o) => this == o;
        public override bool Equals(object o) => o is CGPoint p && this == p;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 31);
        public override string ToString() => "{X=" + X + ", Y=" + Y + "}";
    }

    public struct CGSize : IEquatable<CGSize>
    {
        public nfloat Width, Height;
        public static readonly CGSize Empty;
        public CGSize(nfloat width, nfloat height) { Width = width; Height = height; }
        public CGSize(double width, double height) { Width = (nfloat)width; Height = (nfloat)height; }
        public CGSize(float width, float height) { Width = width; Height = height; }
        public bool IsEmpty => Width == 0 && Height == 0;
        public static bool operator ==(CGSize a, CGSize b) => a.Width == b.Width && a.Height == b.Height;
        public static bool operator !=(CGSize a, CGSize b) => !(a == b);
        public bool Equals(CGSize o) => this == o;
        public override bool Equals(object o) => o is CGSize s && this == s;
        public override int GetHashCode() => Width.GetHashCode() ^ (Height.GetHashCode() * 31);
        public override string ToString() => "{Width=" + Width + ", Height=" + Height + "}";
    }

    public struct CGRect : IEquatable<CGRect>
    {
        public CGPoint Location;
        public CGSize Size;
        public static readonly CGRect Empty;
        public CGRect(nfloat x, nfloat y, nfloat width, nfloat height) { Location = new CGPoint(x, y); Size = new CGSize(width, height); }
        public CGRect(double x, double y, double width, double height) : this((nfloat)x, (nfloat)y, (nfloat)width, (nfloat)height) { }
        public CGRect(float x, float y, float width, float height) : this((nfloat)x, (nfloat)y, (nfloat)width, (nfloat)height) { }
        public CGRect(CGPoint location, CGSize size) { Location = location; Size = size; }
        public nfloat X { get => Location.X; set => Location.X = value; }
        public nfloat Y { get => Location.Y; set => Location.Y = value; }
        public nfloat Width { get => Size.Width; set => Size.Width = value; }
        public nfloat Height { get => Size.Height; set => Size.Height = value; }
        public nfloat Left => X;
        public nfloat Top => Y;
        public nfloat Right => X + Width;
        public nfloat Bottom => Y + Height;
        public nfloat GetMinX() => X;
        public nfloat GetMinY() => Y;
        public nfloat GetMaxX() => X + Width;
        public nfloat GetMaxY() => Y + Height;
        public nfloat GetMidX() => X + Width / 2;
        public nfloat GetMidY() => Y + Height / 2;
        public bool IsEmpty => Width <= 0 || Height <= 0;
        public bool Contains(CGPoint p) => p.X >= X && p.X < Right && p.Y >= Y && p.Y < Bottom;
        public bool Contains(nfloat x, nfloat y) => Contains(new CGPoint(x, y));
        public bool Contains(CGRect r) => r.X >= X && r.Right <= Right && r.Y >= Y && r.Bottom <= Bottom;
        public bool IntersectsWith(CGRect r) => r.X < Right && X < r.Right && r.Y < Bottom && Y < r.Bottom;
        public CGRect Inset(nfloat dx, nfloat dy) => new CGRect(X + dx, Y + dy, Width - 2 * dx, Height - 2 * dy);
        public void Offset(nfloat dx, nfloat dy) { X += dx; Y += dy; }
        public void Inflate(nfloat dx, nfloat dy) { X -= dx; Y -= dy; Width += 2 * dx; Height += 2 * dy; }
        public static CGRect Intersect(CGRect a, CGRect b)
        {
            nfloat l = a.X > b.X ? a.X : b.X, t = a.Y > b.Y ? a.Y : b.Y;
            nfloat r = a.Right < b.Right ? a.Right : b.Right, bt = a.Bottom < b.Bottom ? a.Bottom : b.Bottom;
            return r >= l && bt >= t ? new CGRect(l, t, r - l, bt - t) : Empty;
        }
        public CGRect Union(CGRect r)
        {
            nfloat l = X < r.X ? X : r.X, t = Y < r.Y ? Y : r.Y;
            nfloat rt = Right > r.Right ? Right : r.Right, b = Bottom > r.Bottom ? Bottom : r.Bottom;
            return new CGRect(l, t, rt - l, b - t);
        }
        public static CGRect Union(CGRect a, CGRect b) => a.Union(b);
        public static bool operator ==(CGRect a, CGRect b) => a.Location == b.Location && a.Size == b.Size;
        public static bool operator !=(CGRect a, CGRect b) => !(a == b);
        public bool Equals(CGRect o) => this == o;
        public override bool Equals(object o) => o is CGRect r && this == r;
        public override int GetHashCode() => Location.GetHashCode() ^ (Size.GetHashCode() * 17);
        public override string ToString() => "{X=" + X + ", Y=" + Y + ", Width=" + Width + ", Height=" + Height + "}";
    }

    public struct CGAffineTransform
    {
        public nfloat xx, yx, xy, yy, x0, y0;
        public CGAffineTransform(nfloat xx, nfloat yx, nfloat xy, nfloat yy, nfloat x0, nfloat y0)
        { this.xx = xx; this.yx = yx; this.xy = xy; this.yy = yy; this.x0 = x0; this.y0 = y0; }
        public static CGAffineTransform MakeIdentity() => new CGAffineTransform(1, 0, 0, 1, 0, 0);
        public static CGAffineTransform MakeTranslation(nfloat tx, nfloat ty) => new CGAffineTransform(1, 0, 0, 1, tx, ty);
        public static CGAffineTransform MakeScale(nfloat sx, nfloat sy) => new CGAffineTransform(sx, 0, 0, sy, 0, 0);
        public static CGAffineTransform MakeRotation(nfloat angle)
        {
            var c = (nfloat)Math.Cos(angle); var s = (nfloat)Math.Sin(angle);
            return new CGAffineTransform(c, s, -s, c, 0, 0);
        }
        public bool IsIdentity => xx == 1 && yx == 0 && xy == 0 && yy == 1 && x0 == 0 && y0 == 0;
        public CGPoint TransformPoint(CGPoint p) => new CGPoint(xx * p.X + xy * p.Y + x0, yx * p.X + yy * p.Y + y0);
    }

    public enum CGLineJoin { Miter, Round, Bevel }
    public enum CGLineCap { Butt, Round, Square }
    public enum CGPathDrawingMode { Fill, EOFill, Stroke, FillStroke, EOFillStroke }
    public enum CGTextDrawingMode { Fill, Stroke, FillStroke, Invisible, FillClip, StrokeClip, FillStrokeClip, Clip }

    public class CGColor
    {
        public CGColor(nfloat red, nfloat green, nfloat blue, nfloat alpha) { Components = new[] { red, green, blue, alpha }; }
        public CGColor(nfloat red, nfloat green, nfloat blue) : this(red, green, blue, 1) { }
        public nfloat[] Components { get; }
        public nfloat Alpha => Components[3];
        
        public override bool Equals(object o) => o is CGColor c && c.Components.SequenceEqual(Components);
        public override int GetHashCode() => Components.Aggregate(0, (h, c) => h * 31 + c.GetHashCode());
        public override string ToString() => "CGColor(" + string.Join(",", Components) + ")";
    }

    /// <summary>A path as the list of its figures' pieces (the operation and its values).</summary>
    public class CGPath : IDisposable
    {
        public readonly List<string> Elements = new List<string>();
        public CGPath() { }
        public static CGPath FromRect(CGRect r) { var p = new CGPath(); p.AddRect(r); return p; }
        public static CGPath EllipseFromRect(CGRect r) { var p = new CGPath(); p.AddEllipseInRect(r); return p; }
        public void MoveToPoint(nfloat x, nfloat y) => Elements.Add("MoveTo " + x + "," + y);
        public void MoveToPoint(CGPoint p) => MoveToPoint(p.X, p.Y);
        public void AddLineToPoint(nfloat x, nfloat y) => Elements.Add("LineTo " + x + "," + y);
        public void AddLineToPoint(CGPoint p) => AddLineToPoint(p.X, p.Y);
        public void AddLines(CGPoint[] points) { foreach (var p in points) AddLineToPoint(p); }
        public void AddRect(CGRect r) => Elements.Add("Rect " + r);
        public void AddEllipseInRect(CGRect r) => Elements.Add("Ellipse " + r);
        public void AddArc(nfloat x, nfloat y, nfloat radius, nfloat startAngle, nfloat endAngle, bool clockwise) => Elements.Add("Arc " + x + "," + y + "," + radius + "," + startAngle + "," + endAngle);
        public void AddQuadCurveToPoint(nfloat cpx, nfloat cpy, nfloat x, nfloat y) => Elements.Add("QuadTo " + x + "," + y);
        public void AddCurveToPoint(nfloat cp1x, nfloat cp1y, nfloat cp2x, nfloat cp2y, nfloat x, nfloat y) => Elements.Add("CurveTo " + x + "," + y);
        public void AddPath(CGPath path) => Elements.AddRange(path.Elements);
        private static string P(CGAffineTransform t, nfloat x, nfloat y) { var p = t.TransformPoint(new CGPoint(x, y)); return p.X + "," + p.Y; }
        public void MoveToPoint(CGAffineTransform t, nfloat x, nfloat y) => Elements.Add("MoveTo " + P(t, x, y));
        public void AddLineToPoint(CGAffineTransform t, nfloat x, nfloat y) => Elements.Add("LineTo " + P(t, x, y));
        public void AddEllipseInRect(CGAffineTransform t, CGRect r) => Elements.Add("Ellipse " + new CGRect(t.TransformPoint(r.Location), r.Size));
        public void AddRect(CGAffineTransform t, CGRect r) => Elements.Add("Rect " + new CGRect(t.TransformPoint(r.Location), r.Size));
        public void AddArc(CGAffineTransform t, nfloat x, nfloat y, nfloat radius, nfloat startAngle, nfloat endAngle, bool clockwise) => Elements.Add("Arc " + P(t, x, y) + "," + radius + "," + startAngle + "," + endAngle);
        public void CloseSubpath() => Elements.Add("Close");
        public bool IsEmpty => Elements.Count == 0;
        public void Dispose() { }
    }

    /// <summary>One recorded call on a <see cref="CGContext"/>: its name and values.</summary>
    public class CGContextOperation
    {
        public CGContextOperation(string name, object[] args) { Name = name; Args = args; }
        public string Name { get; }
        public object[] Args { get; }
        public override string ToString() => Name + "(" + string.Join(", ", Args.Select(a => a is Array x ? "[" + string.Join(",", x.Cast<object>()) + "]" : Convert.ToString(a))) + ")";
    }

    /// <summary>A drawing context that records what is drawn and keeps its state (colours, width, transform).</summary>
    public class CGContext : IDisposable
    {
        public readonly List<CGContextOperation> Operations = new List<CGContextOperation>();
        private readonly Stack<object[]> _states = new Stack<object[]>();
        public CGColor FillColor { get; private set; }
        public CGColor StrokeColor { get; private set; }
        public nfloat LineWidth { get; private set; } = 1;
        public nfloat Alpha { get; private set; } = 1;
        public CGAffineTransform CTM { get; private set; } = CGAffineTransform.MakeIdentity();
        private void Log(string name, params object[] args) => Operations.Add(new CGContextOperation(name, args));
        public IEnumerable<CGContextOperation> Find(string name) => Operations.Where(o => o.Name == name);

        public void SaveState() { _states.Push(new object[] { FillColor, StrokeColor, LineWidth, Alpha, CTM }); Log("SaveState"); }
        public void RestoreState()
        {
            if (_states.Count > 0)
            {
                var s = _states.Pop();
                FillColor = (CGColor)s[0]; StrokeColor = (CGColor)s[1]; LineWidth = (nfloat)s[2]; Alpha = (nfloat)s[3]; CTM = (CGAffineTransform)s[4];
            }
            Log("RestoreState");
        }
        public void SetFillColor(CGColor c) { FillColor = c; Log("SetFillColor", c); }
        public void SetStrokeColor(CGColor c) { StrokeColor = c; Log("SetStrokeColor", c); }
        public void SetLineWidth(nfloat w) { LineWidth = w; Log("SetLineWidth", w); }
        public void SetAlpha(nfloat a) { Alpha = a; Log("SetAlpha", a); }
        public void SetLineDash(nfloat phase, nfloat[] lengths) => Log("SetLineDash", phase, lengths);
        public void SetLineJoin(CGLineJoin join) => Log("SetLineJoin", join);
        public void SetLineCap(CGLineCap cap) => Log("SetLineCap", cap);
        public void SetShouldAntialias(bool on) => Log("SetShouldAntialias", on);
        public void TranslateCTM(nfloat tx, nfloat ty) { CTM = new CGAffineTransform(CTM.xx, CTM.yx, CTM.xy, CTM.yy, CTM.x0 + tx, CTM.y0 + ty); Log("TranslateCTM", tx, ty); }
        public void RotateCTM(nfloat angle) => Log("RotateCTM", angle);
        public void ScaleCTM(nfloat sx, nfloat sy) => Log("ScaleCTM", sx, sy);
        public void MoveTo(nfloat x, nfloat y) => Log("MoveTo", x, y);
        public void AddLineToPoint(nfloat x, nfloat y) => Log("AddLineToPoint", x, y);
        public void AddLines(CGPoint[] points) => Log("AddLines", (object)points);
        public void AddRect(CGRect r) => Log("AddRect", r);
        public void AddEllipseInRect(CGRect r) => Log("AddEllipseInRect", r);
        public void AddArc(nfloat x, nfloat y, nfloat radius, nfloat startAngle, nfloat endAngle, bool clockwise) => Log("AddArc", x, y, radius, startAngle, endAngle, clockwise);
        public void AddPath(CGPath path) => Log("AddPath", string.Join("; ", path.Elements));
        public void ClosePath() => Log("ClosePath");
        public void BeginPath() => Log("BeginPath");
        public void StrokePath() => Log("StrokePath");
        public void FillPath() => Log("FillPath");
        public void DrawPath(CGPathDrawingMode mode) => Log("DrawPath", mode);
        public void FillRect(CGRect r) => Log("FillRect", r);
        public void StrokeRect(CGRect r) => Log("StrokeRect", r);
        public void ClearRect(CGRect r) => Log("ClearRect", r);
        public void FillEllipseInRect(CGRect r) => Log("FillEllipseInRect", r);
        public void StrokeEllipseInRect(CGRect r) => Log("StrokeEllipseInRect", r);
        public void StrokeLineSegments(CGPoint[] points) => Log("StrokeLineSegments", (object)points);
        public void ClipToRect(CGRect r) => Log("ClipToRect", r);
        public void Clip() => Log("Clip");
        public void Dispose() { }
    }
}
