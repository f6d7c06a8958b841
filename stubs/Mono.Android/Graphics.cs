// A plain stand-in for Android.Graphics of the device platform (Mono.Android): colours, paints, paths and a canvas
// that records what is drawn on it (Canvas.Calls), so that the controls run and can be checked without a device.
using System;
using System.Collections.Generic;

namespace Android.Graphics
{
    public struct Color
    {
        int argb;
        public Color(int argb) { this.argb = argb; }
        public Color(int r, int g, int b) : this(255 << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255)) { }
        public Color(int r, int g, int b, int a) : this((a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255)) { }
        public byte A { get => (byte)(argb >> 24); set => argb = value << 24 | (argb & 0xFFFFFF); }
        public byte R { get => (byte)(argb >> 16); set => argb = (int)(argb & 0xFF00FFFF) | value << 16; }
        public byte G { get => (byte)(argb >> 8); set => argb = (int)(argb & 0xFFFF00FF) | value << 8; }
        public byte B { get => (byte)argb; set => argb = (int)(argb & 0xFFFFFF00) | value; }
        public int ToArgb() => argb;
        public static Color Argb(int a, int r, int g, int b) => new Color(r, g, b, a);
        public static Color Rgb(int r, int g, int b) => new Color(r, g, b);
        public static Color ParseColor(string s)
        {
            var hex = s.TrimStart('#');
            var v = Convert.ToUInt32(hex, 16);
            return new Color(hex.Length <= 6 ? (int)(v | 0xFF000000) : (int)v);
        }
        public static int GetAlphaComponent(int c) => (c >> 24) & 255;
        public static int GetRedComponent(int c) => (c >> 16) & 255;
        public static int GetGreenComponent(int c) => (c >> 8) & 255;
        public static int GetBlueComponent(int c) => c & 255;
        public static implicit operator int(Color c) => c.argb;
        public static bool operator ==(Color a, Color b) => a.argb == b.argb;
        public static bool operator !=(Color a, Color b) => a.argb != b.argb;
        public override bool Equals(object o) => o is Color c && c.argb == argb;
        public override int GetHashCode() => argb;
        public override string ToString() => "#" + ((uint)argb).ToString("X8");
        public static Color Transparent => new Color(0);
        public static Color Black => new Color(0, 0, 0);
        public static Color White => new Color(255, 255, 255);
        public static Color Gray => new Color(0x88, 0x88, 0x88);
        public static Color LightGray => new Color(0xCC, 0xCC, 0xCC);
        public static Color DarkGray => new Color(0x44, 0x44, 0x44);
        public static Color Red => new Color(255, 0, 0);
        public static Color Green => new Color(0, 255, 0);
        public static Color Blue => new Color(0, 0, 255);
        public static Color Yellow => new Color(255, 255, 0);
        public static Color Orange => new Color(255, 165, 0);
    }

    [Flags]
    public enum PaintFlags { AntiAlias = 1, UnderlineText = 8, StrikeThruText = 16, DevKernText = 256, EmbeddedBitmapText = 1024 }

    public class PathEffect { }
    public class DashPathEffect : PathEffect
    {
        public DashPathEffect(float[] intervals, float phase) { Intervals = intervals; Phase = phase; }
        public float[] Intervals { get; }
        public float Phase { get; }
    }

    public partial class Typeface
    {
        public static readonly Typeface Default = new Typeface(null, TypefaceStyle.Normal);
        public static readonly Typeface SansSerif = new Typeface("sans-serif", TypefaceStyle.Normal);
        public static readonly Typeface Serif = new Typeface("serif", TypefaceStyle.Normal);
        public static readonly Typeface Monospace = new Typeface("monospace", TypefaceStyle.Normal);
        public Typeface(string family, TypefaceStyle style) { Family = family; Style = style; }
        public string Family { get; }
        public TypefaceStyle Style { get; }
        public static Typeface Create(string family, TypefaceStyle style) => new Typeface(family, style);
        public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface(family?.Family, style);
        public bool IsBold => (Style & TypefaceStyle.Bold) != 0;
        public bool IsItalic => (Style & TypefaceStyle.Italic) != 0;
    }
    [Flags]
    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    /// <summary>The paint keeps its colour, style, stroke and text settings; text is measured at 0.6 of the text size a character.</summary>
    public class Paint : Java.Lang.Object
    {
        public enum Style { Fill, Stroke, FillAndStroke }
        public enum Align { Left, Center, Right }
        public class FontMetrics { public float Top, Ascent, Descent, Bottom, Leading; }
        public class FontMetricsInt { public int Top, Ascent, Descent, Bottom, Leading; }

        public Paint() { }
        public Paint(PaintFlags flags) { AntiAlias = (flags & PaintFlags.AntiAlias) != 0; }
        public Paint(Paint other) { Set(other); }
        public bool AntiAlias { get; set; }
        public Color Color { get; set; } = Color.Black;
        public float StrokeWidth { get; set; }
        public float TextSize { get; set; } = 12;
        public Align TextAlign { get; set; }
        public Typeface Typeface { get; private set; }
        public PathEffect PathEffect { get; private set; }
        public Style CurrentStyle { get; private set; }
        public ColorFilter ColorFilter { get; private set; }
        public ColorFilter SetColorFilter(ColorFilter filter) { ColorFilter = filter; return filter; }
        public void SetStyle(Style style) { CurrentStyle = style; }
        public Style GetStyle() => CurrentStyle;
        public PathEffect SetPathEffect(PathEffect effect) { PathEffect = effect; return effect; }
        public Typeface SetTypeface(Typeface typeface) { Typeface = typeface; return typeface; }
        public void Set(Paint p)
        {
            AntiAlias = p.AntiAlias; Color = p.Color; StrokeWidth = p.StrokeWidth; TextSize = p.TextSize; TextAlign = p.TextAlign;
            Typeface = p.Typeface; PathEffect = p.PathEffect; CurrentStyle = p.CurrentStyle; ColorFilter = p.ColorFilter;
        }
        public float MeasureText(string text) => text == null ? 0 : text.Length * TextSize * 0.6f;
        public FontMetrics GetFontMetrics() => new FontMetrics { Top = -TextSize, Ascent = -TextSize * 0.9f, Descent = TextSize * 0.2f, Bottom = TextSize * 0.25f };
        public FontMetricsInt GetFontMetricsInt()
        {
            var m = GetFontMetrics();
            return new FontMetricsInt { Top = (int)Math.Floor(m.Top), Ascent = (int)Math.Floor(m.Ascent), Descent = (int)Math.Ceiling(m.Descent), Bottom = (int)Math.Ceiling(m.Bottom) };
        }
        public void GetTextBounds(string text, int start, int end, Rect bounds)
        {
            bounds.Set(0, (int)-TextSize, (int)MeasureText(text.Substring(start, end - start)), (int)(TextSize * 0.25f));
        }
    }

    public class PointF
    {
        public PointF() { }
        public PointF(float x, float y) { X = x; Y = y; }
        public float X;
        public float Y;
    }

    public class Rect
    {
        public int Left, Top, Right, Bottom;
        public Rect() { }
        public Rect(int left, int top, int right, int bottom) { Set(left, top, right, bottom); }
        public void Set(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public int Width() => Right - Left;
        public int Height() => Bottom - Top;
        public int CenterX() => (Left + Right) / 2;
        public int CenterY() => (Top + Bottom) / 2;
    }

    public class RectF
    {
        public float Left, Top, Right, Bottom;
        public RectF() { }
        public RectF(float left, float top, float right, float bottom) { Set(left, top, right, bottom); }
        public void Set(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public float Width() => Right - Left;
        public float Height() => Bottom - Top;
        public float CenterX() => (Left + Right) / 2;
        public float CenterY() => (Top + Bottom) / 2;
        public override string ToString() => $"RectF({Left}, {Top}, {Right}, {Bottom})";
    }

    /// <summary>The path keeps its figure as a list of operations ("M x y", "L x y", "A l t r b start sweep", "C cx cy r", "Z").</summary>
    /// <summary>A path records its operations (ToString) and keeps its points, moved by Transform, for its bounds.</summary>
    public class Path
    {
        public enum Direction { Cw, Ccw }
        public readonly List<string> Ops = new List<string>();
        readonly List<float[]> _points = new List<float[]>();
        float _x, _y;
        void Point(float x, float y) { _points.Add(new[] { x, y }); _x = x; _y = y; }
        public void MoveTo(float x, float y) { Ops.Add($"M {x} {y}"); Point(x, y); }
        public void LineTo(float x, float y) { Ops.Add($"L {x} {y}"); Point(x, y); }
        public void RMoveTo(float dx, float dy) => MoveTo(_x + dx, _y + dy);
        public void RLineTo(float dx, float dy) => LineTo(_x + dx, _y + dy);
        public void CubicTo(float x1, float y1, float x2, float y2, float x3, float y3) { Ops.Add($"Q {x1} {y1} {x2} {y2} {x3} {y3}"); _points.Add(new[] { x1, y1 }); _points.Add(new[] { x2, y2 }); Point(x3, y3); }
        public void QuadTo(float x1, float y1, float x2, float y2) { Ops.Add($"Q {x1} {y1} {x2} {y2}"); _points.Add(new[] { x1, y1 }); Point(x2, y2); }
        public void ArcTo(RectF oval, float startAngle, float sweepAngle) { Ops.Add($"A {oval.Left} {oval.Top} {oval.Right} {oval.Bottom} {startAngle} {sweepAngle}"); _points.Add(new[] { oval.Left, oval.Top }); _points.Add(new[] { oval.Right, oval.Bottom }); }
        public void AddCircle(float x, float y, float radius, Direction dir) => Ops.Add($"C {x} {y} {radius}");
        public void AddRect(float left, float top, float right, float bottom, Direction dir) => Ops.Add($"R {left} {top} {right} {bottom}");
        public void Close() => Ops.Add("Z");
        public void Reset() { Ops.Clear(); _points.Clear(); _x = _y = 0; }
        public void Transform(Matrix m)
        {
            Ops.Add("T " + string.Join(" ", m.Values));
            foreach (var p in _points) m.MapPoint(p);
            var c = new[] { _x, _y }; m.MapPoint(c); _x = c[0]; _y = c[1];
        }
        /// <summary>The bounds of the path's points and control points.</summary>
        public void ComputeBounds(RectF bounds, bool exact)
        {
            if (_points.Count == 0) { bounds.Set(0, 0, 0, 0); return; }
            float l = float.MaxValue, t = float.MaxValue, r = float.MinValue, b = float.MinValue;
            foreach (var p in _points) { l = System.Math.Min(l, p[0]); t = System.Math.Min(t, p[1]); r = System.Math.Max(r, p[0]); b = System.Math.Max(b, p[1]); }
            bounds.Set(l, t, r, b);
        }
        public override string ToString() => string.Join(" ", Ops);
    }

    public class Matrix
    {
        public float[] Values = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
        public void SetScale(float sx, float sy) { Values = new float[] { sx, 0, 0, 0, sy, 0, 0, 0, 1 }; }
        public bool PostTranslate(float dx, float dy) { Values[2] += dx; Values[5] += dy; return true; }
        public void Reset() { Values = new float[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 }; }
        public bool PostRotate(float degrees)
        {
            double a = degrees * System.Math.PI / 180;
            float c = (float)System.Math.Cos(a), s = (float)System.Math.Sin(a);
            var v = Values;
            Values = new[] { c * v[0] - s * v[3], c * v[1] - s * v[4], c * v[2] - s * v[5], s * v[0] + c * v[3], s * v[1] + c * v[4], s * v[2] + c * v[5], 0, 0, 1 };
            return true;
        }
        /// <summary>Writes the inverse of this affine matrix into inverse.</summary>
        public bool Invert(Matrix inverse)
        {
            var v = Values;
            float det = v[0] * v[4] - v[1] * v[3];
            if (det == 0) return false;
            float a = v[4] / det, b = -v[1] / det, d = -v[3] / det, e = v[0] / det;
            inverse.Values = new[] { a, b, -(a * v[2] + b * v[5]), d, e, -(d * v[2] + e * v[5]), 0, 0, 1 };
            return true;
        }
        internal void MapPoint(float[] p)
        {
            float x = p[0], y = p[1];
            p[0] = Values[0] * x + Values[1] * y + Values[2];
            p[1] = Values[3] * x + Values[4] * y + Values[5];
        }
    }

    public class ColorFilter
    {
    }

    public class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode) { Color = color; Mode = mode; }
        public Color Color { get; }
        public PorterDuff.Mode Mode { get; }
    }

    public static class PorterDuff
    {
        public enum Mode { SrcIn, SrcOver, Multiply }
    }

    public class Bitmap : Java.Lang.Object
    {
        public enum Config { Argb8888 }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap { Width = width, Height = height };
        public void Recycle() { }
    }

    public static class BitmapFactory
    {
        public class Options { public bool InScaled; }
        public static Bitmap DecodeStream(System.IO.Stream stream, Rect outPadding, Options opts) => null;
        /// <summary>The stand-in reads only a PNG's size (its header); other bytes are no image (null).</summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            if (length < 24 || data[offset + 1] != 'P' || data[offset + 2] != 'N' || data[offset + 3] != 'G')
                return null;
            int At(int i) => data[offset + i] << 24 | data[offset + i + 1] << 16 | data[offset + i + 2] << 8 | data[offset + i + 3];
            return Bitmap.CreateBitmap(At(16), At(20), Bitmap.Config.Argb8888);
        }
        /// <summary>Reads the stream; the stand-in decodes no image format, so the bitmap has no size.</summary>
        public static async System.Threading.Tasks.Task<Bitmap> DecodeStreamAsync(System.IO.Stream stream)
        {
            await stream.CopyToAsync(System.IO.Stream.Null);
            return new Bitmap();
        }
    }

    /// <summary>One call made on a canvas: its name, its numbers, its text or path, and the paint's colour, style and stroke at the call.</summary>
    public class CanvasCall
    {
        public string Method;
        public float[] Args;
        public string Text;
        public Color Color;
        public Paint.Style Style;
        public float StrokeWidth;
        public override string ToString() => $"{Method}({string.Join(", ", Args ?? new float[0])}{(Text != null ? ", \"" + Text + "\"" : "")}) {Style} {Color}";
    }

    /// <summary>The canvas records every call in Calls (in drawing order); Save/Restore keep their depth.</summary>
    public class Canvas : Java.Lang.Object
    {
        public readonly List<CanvasCall> Calls = new List<CanvasCall>();
        public int SaveCount { get; private set; } = 1;
        public Canvas() { }
        public Canvas(Bitmap bitmap) { Width = bitmap.Width; Height = bitmap.Height; }
        public int Width { get; set; }
        public int Height { get; set; }
        void Add(string method, Paint paint, string text, params float[] args)
            => Calls.Add(new CanvasCall { Method = method, Args = args, Text = text, Color = (paint?.ColorFilter as PorterDuffColorFilter)?.Color ?? paint?.Color ?? default(Color), Style = paint?.CurrentStyle ?? Paint.Style.Fill, StrokeWidth = paint?.StrokeWidth ?? 0 });
        public int Save() { Add("Save", null, null); return SaveCount++; }
        public void Restore() { Add("Restore", null, null); if (SaveCount > 1) SaveCount--; }
        public void Rotate(float degrees, float px, float py) => Add("Rotate", null, null, degrees, px, py);
        public void Rotate(float degrees) => Add("Rotate", null, null, degrees);
        public void Translate(float dx, float dy) => Add("Translate", null, null, dx, dy);
        public void Scale(float sx, float sy) => Add("Scale", null, null, sx, sy);
        public void Concat(Matrix matrix) => Add("Concat", null, null, matrix.Values);
        public bool ClipRect(float left, float top, float right, float bottom) { Add("ClipRect", null, null, left, top, right, bottom); return true; }
        public bool ClipRect(RectF r) => ClipRect(r.Left, r.Top, r.Right, r.Bottom);
        public bool ClipRect(Rect r) => ClipRect(r.Left, r.Top, r.Right, r.Bottom);
        public void DrawColor(Color color) => Calls.Add(new CanvasCall { Method = "DrawColor", Args = new float[0], Color = color });
        public void DrawRect(float left, float top, float right, float bottom, Paint paint) => Add("DrawRect", paint, null, left, top, right, bottom);
        public void DrawRect(RectF r, Paint paint) => DrawRect(r.Left, r.Top, r.Right, r.Bottom, paint);
        public void DrawRect(Rect r, Paint paint) => DrawRect(r.Left, r.Top, r.Right, r.Bottom, paint);
        public void DrawRoundRect(RectF r, float rx, float ry, Paint paint) => Add("DrawRoundRect", paint, null, r.Left, r.Top, r.Right, r.Bottom, rx, ry);
        public void DrawLine(float x1, float y1, float x2, float y2, Paint paint) => Add("DrawLine", paint, null, x1, y1, x2, y2);
        public void DrawCircle(float cx, float cy, float radius, Paint paint) => Add("DrawCircle", paint, null, cx, cy, radius);
        public void DrawOval(RectF r, Paint paint) => Add("DrawOval", paint, null, r.Left, r.Top, r.Right, r.Bottom);
        public void DrawArc(RectF r, float start, float sweep, bool useCenter, Paint paint) => Add("DrawArc", paint, null, r.Left, r.Top, r.Right, r.Bottom, start, sweep);
        public void DrawPath(Path path, Paint paint) => Add("DrawPath", paint, path.ToString());
        public void DrawText(string text, float x, float y, Paint paint) => Add("DrawText", paint, text, x, y);
        public void DrawBitmap(Bitmap bitmap, Rect src, RectF dst, Paint paint) => Add("DrawBitmap", paint, null, dst.Left, dst.Top, dst.Right, dst.Bottom);
        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) => Add("DrawBitmap", paint, null, left, top);
    }
}
