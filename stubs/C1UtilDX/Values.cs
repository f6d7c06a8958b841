// Stand-in for C1.Util.DX (both targets, see C1UtilDX.csproj): the interop's plain value types - points, sizes, whole-pixel
// rectangles, the 3x2 affine matrix and the named colours - which do their own math on either side, and the drawing's plain values (caps, joins, dashes, figures, arcs, segments). Shared from the net48
// side's Gdi/Values.cs (where their System.Drawing conversions stay) for the UWP FlexViewer (422's page holder, page set
// host and print source) and 446's C1DXGraphics.
using System;

namespace C1.Util.DX
{
    public partial struct ColorF
    {
        public static readonly ColorF White = new ColorF(1, 1, 1, 1);
        public static readonly ColorF Red = new ColorF(1, 0, 0, 1);
        public static readonly ColorF LightBlue = new ColorF(173 / 255f, 216 / 255f, 230 / 255f, 1);
        public static readonly ColorF SkyBlue = new ColorF(135 / 255f, 206 / 255f, 235 / 255f, 1);
        public static readonly ColorF Transparent = new ColorF(0, 0, 0, 0);
    }

    /// <summary>A point in device-independent pixels.</summary>
    public partial struct Point2F
    {
        public float X;
        public float Y;

        public Point2F(float x, float y) { X = x; Y = y; }

        public override string ToString() => string.Format("{{X={0} Y={1}}}", X, Y);
    }

    /// <summary>A point in whole pixels.</summary>
    public struct Point2L
    {
        public int X;
        public int Y;

        public Point2L(int x, int y) { X = x; Y = y; }

        /// <summary>The origin.</summary>
        public static readonly Point2L Empty = new Point2L(0, 0);
    }

    /// <summary>A size in device-independent pixels.</summary>
    public partial struct Size2F
    {
        public float Width;
        public float Height;

        public Size2F(float width, float height) { Width = width; Height = height; }
    }

    /// <summary>A size in whole pixels.</summary>
    public struct Size2L
    {
        public int Width;
        public int Height;

        public Size2L(int width, int height) { Width = width; Height = height; }
    }

    /// <summary>A rectangle in whole pixels: left, top, right and bottom edges.</summary>
    public partial struct RectL
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        /// <summary>A rectangle of the given size at the origin.</summary>
        public RectL(int width, int height) : this(0, 0, width, height) { }

        public RectL(int x, int y, int width, int height)
        {
            Left = x;
            Top = y;
            Right = x + width;
            Bottom = y + height;
        }

        /// <summary>The left edge; setting it moves the rectangle and keeps its size.</summary>
        public int X { get => Left; set { Right += value - Left; Left = value; } }

        /// <summary>The top edge; setting it moves the rectangle and keeps its size.</summary>
        public int Y { get => Top; set { Bottom += value - Top; Top = value; } }

        public int Width => Right - Left;
        public int Height => Bottom - Top;
    }

    /// <summary>A 3x2 affine matrix (row vectors: x' = x*M11 + y*M21 + M31, y' = x*M12 + y*M22 + M32).</summary>
    public partial struct Matrix3x2
    {
        public float M11, M12, M21, M22, M31, M32;

        public Matrix3x2(float m11, float m12, float m21, float m22, float m31, float m32)
        {
            M11 = m11; M12 = m12; M21 = m21; M22 = m22; M31 = m31; M32 = m32;
        }

        public static readonly Matrix3x2 Identity = new Matrix3x2(1, 0, 0, 1, 0, 0);

        public static Matrix3x2 Translation(float x, float y) => new Matrix3x2(1, 0, 0, 1, x, y);

        public static Matrix3x2 Scaling(float x, float y) => new Matrix3x2(x, 0, 0, y, 0, 0);

        /// <summary>The same scale on both axes.</summary>
        public static Matrix3x2 Scale(float scale) => Scaling(scale, scale);

        /// <summary>A turn by an angle in degrees (clockwise on the screen) about a centre.</summary>
        public static Matrix3x2 Rotation(float angle, Point2F center)
        {
            double a = angle * Math.PI / 180;
            float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
            return new Matrix3x2(c, s, -s, c, center.X - center.X * c + center.Y * s, center.Y - center.X * s - center.Y * c);
        }

        /// <summary>A turn by an angle in degrees about the origin.</summary>
        public static Matrix3x2 Rotation(float angle) => Rotation(angle, new Point2F());

        public bool IsIdentity => this == Identity;

        /// <summary>a then b.</summary>
        public static Matrix3x2 operator *(Matrix3x2 a, Matrix3x2 b) => new Matrix3x2(
            a.M11 * b.M11 + a.M12 * b.M21, a.M11 * b.M12 + a.M12 * b.M22,
            a.M21 * b.M11 + a.M22 * b.M21, a.M21 * b.M12 + a.M22 * b.M22,
            a.M31 * b.M11 + a.M32 * b.M21 + b.M31, a.M31 * b.M12 + a.M32 * b.M22 + b.M32);

        /// <summary>a then b.</summary>
        public static Matrix3x2 Multiply(ref Matrix3x2 a, ref Matrix3x2 b) => a * b;

        /// <summary>a then b.</summary>
        public static Matrix3x2 Multiply(Matrix3x2 a, Matrix3x2 b) => a * b;

        public static bool operator ==(Matrix3x2 a, Matrix3x2 b)
            => a.M11 == b.M11 && a.M12 == b.M12 && a.M21 == b.M21 && a.M22 == b.M22 && a.M31 == b.M31 && a.M32 == b.M32;
        public static bool operator !=(Matrix3x2 a, Matrix3x2 b) => !(a == b);
        public override bool Equals(object obj) => obj is Matrix3x2 m && m == this;
        public override int GetHashCode() => M11.GetHashCode() ^ M22.GetHashCode() ^ M31.GetHashCode() ^ M32.GetHashCode();

        public Point2F TransformPoint(Point2F p) => new Point2F(p.X * M11 + p.Y * M21 + M31, p.X * M12 + p.Y * M22 + M32);
    }
}

// the drawing's plain values, the same on both targets
namespace C1.Util.DX.Direct2D
{
    public struct ArcSegment
    {
        public Point2F Point;
        public Size2F Size;
        public float RotationAngle;
        public SweepDirection SweepDirection;
        public ArcSize ArcSize;
    }

    public enum ArcSize { Small, Large }

    public struct BezierSegment
    {
        public Point2F Point1;
        public Point2F Point2;
        public Point2F Point3;
    }

    public enum CapStyle { Flat, Square, Round, Triangle }

    public enum DashStyle { Solid, Dash, Dot, DashDot, DashDotDot, Custom }

    public enum FigureBegin { Filled, Hollow }

    public enum FigureEnd { Open, Closed }

    public enum FillMode { Alternate, Winding }

    public enum LineJoin { Miter, Bevel, Round, MiterOrBevel }

    public struct StrokeStyleProperties
    {
        public CapStyle StartCap;
        public CapStyle EndCap;
        public CapStyle DashCap;
        public LineJoin LineJoin;
        public float MiterLimit;
        public DashStyle DashStyle;
        public float DashOffset;
    }

    public enum SweepDirection { CounterClockwise, Clockwise }
}
