// Stand-in for C1.Util.DX (net48 side, see C1UtilDX.csproj): the value types of the Direct2D interop that the Windows
// Forms viewer (268) and the document library's Direct2D surface (443's C1DXGraphics) pass around, with their
// conversions to and from System.Drawing and the library's own C1.Win.Interop.Rect (266).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Util.DX
{
    public partial struct RectF
    {
        /// <summary>The rectangle without bounds (Direct2D's infinite rectangle: content bounds that limit nothing).</summary>
        public static readonly RectF Infinite = FromLTRB(float.MinValue, float.MinValue, float.MaxValue, float.MaxValue);

        /// <summary>True for a rectangle that limits nothing (an edge at the float range's end).</summary>
        public bool IsInfinite => Left <= float.MinValue || Top <= float.MinValue || Right >= float.MaxValue || Bottom >= float.MaxValue;

        /// <summary>The rectangle as the document library's rectangle (position and size in doubles).</summary>
        public C1.Win.Interop.Rect ToRect() => new C1.Win.Interop.Rect(Left, Top, Width, Height);

        /// <summary>The rectangle as a GDI+ rectangle.</summary>
        public RectangleF ToRectangleF() => new RectangleF(Left, Top, Width, Height);

        public static RectF FromRectangleF(RectangleF r) => new RectF(r.X, r.Y, r.Width, r.Height);

        public override string ToString() => string.Format("{{Left={0} Top={1} Right={2} Bottom={3}}}", Left, Top, Right, Bottom);
    }

    public partial struct ColorF
    {
        /// <summary>A GDI+ colour (channels 0 to 255) as 0 to 1.</summary>
        public ColorF(Color color) : this(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f) { }

        /// <summary>An opaque colour from red, green and blue 0 to 255.</summary>
        public static ColorF FromArgb(int red, int green, int blue) => new ColorF(Color.FromArgb(red, green, blue));

        /// <summary>A colour from alpha, red, green and blue 0 to 255.</summary>
        public static ColorF FromArgb(int alpha, int red, int green, int blue) => new ColorF(Color.FromArgb(alpha, red, green, blue));

        public static readonly ColorF White = new ColorF(1, 1, 1, 1);
        public static readonly ColorF Red = new ColorF(Color.Red);
        public static readonly ColorF LightBlue = new ColorF(Color.LightBlue);
        public static readonly ColorF SkyBlue = new ColorF(Color.SkyBlue);
        public static readonly ColorF Transparent = new ColorF(0, 0, 0, 0);

        /// <summary>The colour as GDI+'s (each channel rounded and held to 0..255).</summary>
        public Color ToColor() => Color.FromArgb(Channel(A), Channel(R), Channel(G), Channel(B));

        private static int Channel(float v) => v <= 0 ? 0 : v >= 1 ? 255 : (int)Math.Round(v * 255);

        public override string ToString() => string.Format("{{R={0} G={1} B={2} A={3}}}", R, G, B, A);
    }

    /// <summary>A point in device-independent pixels.</summary>
    public struct Point2F
    {
        public float X;
        public float Y;

        public Point2F(float x, float y) { X = x; Y = y; }

        public PointF ToPointF() => new PointF(X, Y);

        public override string ToString() => string.Format("{{X={0} Y={1}}}", X, Y);
    }

    /// <summary>A size in device-independent pixels.</summary>
    public struct Size2F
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
    public struct RectL
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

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

        public Rectangle ToRectangle() => Rectangle.FromLTRB(Left, Top, Right, Bottom);
    }

    /// <summary>A 3x2 affine matrix (row vectors: x' = x*M11 + y*M21 + M31, y' = x*M12 + y*M22 + M32).</summary>
    public struct Matrix3x2
    {
        public float M11, M12, M21, M22, M31, M32;

        public Matrix3x2(float m11, float m12, float m21, float m22, float m31, float m32)
        {
            M11 = m11; M12 = m12; M21 = m21; M22 = m22; M31 = m31; M32 = m32;
        }

        public static readonly Matrix3x2 Identity = new Matrix3x2(1, 0, 0, 1, 0, 0);

        public static Matrix3x2 Translation(float x, float y) => new Matrix3x2(1, 0, 0, 1, x, y);

        public static Matrix3x2 Scaling(float x, float y) => new Matrix3x2(x, 0, 0, y, 0, 0);

        /// <summary>A turn by an angle in degrees (clockwise on the screen) about a centre.</summary>
        public static Matrix3x2 Rotation(float angle, Point2F center)
        {
            double a = angle * Math.PI / 180;
            float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
            return new Matrix3x2(c, s, -s, c, center.X - center.X * c + center.Y * s, center.Y - center.X * s - center.Y * c);
        }

        public bool IsIdentity => this == Identity;

        /// <summary>a then b.</summary>
        public static Matrix3x2 operator *(Matrix3x2 a, Matrix3x2 b) => new Matrix3x2(
            a.M11 * b.M11 + a.M12 * b.M21, a.M11 * b.M12 + a.M12 * b.M22,
            a.M21 * b.M11 + a.M22 * b.M21, a.M21 * b.M12 + a.M22 * b.M22,
            a.M31 * b.M11 + a.M32 * b.M21 + b.M31, a.M31 * b.M12 + a.M32 * b.M22 + b.M32);

        public static bool operator ==(Matrix3x2 a, Matrix3x2 b)
            => a.M11 == b.M11 && a.M12 == b.M12 && a.M21 == b.M21 && a.M22 == b.M22 && a.M31 == b.M31 && a.M32 == b.M32;
        public static bool operator !=(Matrix3x2 a, Matrix3x2 b) => !(a == b);
        public override bool Equals(object obj) => obj is Matrix3x2 m && m == this;
        public override int GetHashCode() => M11.GetHashCode() ^ M22.GetHashCode() ^ M31.GetHashCode() ^ M32.GetHashCode();

        public Point2F TransformPoint(Point2F p) => new Point2F(p.X * M11 + p.Y * M21 + M31, p.X * M12 + p.Y * M22 + M32);

        /// <summary>The matrix as GDI+'s.</summary>
        public Matrix ToMatrix() => new Matrix(M11, M12, M21, M22, M31, M32);

        public static Matrix3x2 FromMatrix(Matrix m)
        {
            var e = m.Elements;
            return new Matrix3x2(e[0], e[1], e[2], e[3], e[4], e[5]);
        }
    }
}
