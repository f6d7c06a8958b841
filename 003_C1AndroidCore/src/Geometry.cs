// The core's geometry (point, size, rectangle, thickness) in device pixels, written from its callers: they stand in
// no part in their Android form.
using System;

namespace C1.Android.Core
{
    public struct C1Point
    {
        public C1Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
        public static bool operator ==(C1Point a, C1Point b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(C1Point a, C1Point b) => !(a == b);
        public override bool Equals(object o) => o is C1Point p && p == this;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode();
        public override string ToString() => $"{X},{Y}";
    }

    public struct C1Size
    {
        public C1Size(double width, double height) { Width = width; Height = height; }
        /// <summary>No size at all (the default value).</summary>
        public bool IsEmpty => Width == 0 && Height == 0;
        public double Width { get; set; }
        public double Height { get; set; }
        public override string ToString() => $"{Width},{Height}";
    }

    public struct C1Rect
    {
        public C1Rect(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
        public C1Rect(C1Point location, C1Size size) : this(location.X, location.Y, size.Width, size.Height) { }
        public static bool operator ==(C1Rect a, C1Rect b) => a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height;
        public static bool operator !=(C1Rect a, C1Rect b) => !(a == b);
        public override bool Equals(object o) => o is C1Rect r && r == this;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() ^ Width.GetHashCode() ^ Height.GetHashCode();
        public static C1Rect Empty => new C1Rect(double.PositiveInfinity, double.PositiveInfinity, double.NegativeInfinity, double.NegativeInfinity);
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Left => X;
        public double Top => Y;
        public double Right => X + Width;
        public double Bottom => Y + Height;
        public bool IsEmpty => Width < 0;
        public void Inflate(double width, double height)
        {
            X -= width; Y -= height; Width += 2 * width; Height += 2 * height;
        }
        public bool Contains(C1Point p) => p.X >= Left && p.X <= Right && p.Y >= Top && p.Y <= Bottom;
        public bool Contains(double x, double y) => Contains(new C1Point(x, y));
        public static C1Rect Union(C1Rect a, C1Rect b)
        {
            if (a.IsEmpty) return b;
            if (b.IsEmpty) return a;
            double l = Math.Min(a.Left, b.Left), t = Math.Min(a.Top, b.Top);
            return new C1Rect(l, t, Math.Max(a.Right, b.Right) - l, Math.Max(a.Bottom, b.Bottom) - t);
        }
        public override string ToString() => $"{X},{Y},{Width},{Height}";
    }

    public struct C1Thickness : IEquatable<C1Thickness>
    {
        public C1Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public C1Thickness(double uniform) : this(uniform, uniform, uniform, uniform) { }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
        public bool Equals(C1Thickness o) => Left == o.Left && Top == o.Top && Right == o.Right && Bottom == o.Bottom;
        public override bool Equals(object o) => o is C1Thickness t && Equals(t);
        public override int GetHashCode() => (Left, Top, Right, Bottom).GetHashCode();
        public static bool operator ==(C1Thickness a, C1Thickness b) => a.Equals(b);
        public static bool operator !=(C1Thickness a, C1Thickness b) => !a.Equals(b);
    }

    internal static partial class MathEx
    {
        public static double Max(double value1, double value2) => Math.Max(value1, value2);
    }

    internal static partial class DoubleEx
    {
        internal static bool IsFinite(this double d) => !double.IsNaN(d) && !double.IsInfinity(d);

        /// <summary>Equal within a millionth of the larger magnitude (or exactly equal).</summary>
        internal static bool ApproximateEquals(this double a, double b) => a == b || Math.Abs(a - b) <= 1e-6 * Math.Max(1, Math.Max(Math.Abs(a), Math.Abs(b)));
    }

    internal static partial class DoubleEx
    {
        /// <summary>Equal, or both NaN, or the same infinity (the grid's cached sizes compare so).</summary>
        internal static bool EqualsOrBothNanOrInfinity(double a, double b) => a.Equals(b);
    }

    internal static class FloatEx
    {
        internal static bool ApproximateEquals(float a, float b) => DoubleEx.ApproximateEquals(a, b);
    }
}
