// Stand-in for C1.Util.DX (net48 side, see C1UtilDX.csproj): the conversions of the Direct2D interop's value types
// (Values.cs, shared with the UWP side) that the Windows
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

        /// <summary>The colour as GDI+'s (each channel rounded and held to 0..255).</summary>
        public Color ToColor() => Color.FromArgb(Channel(A), Channel(R), Channel(G), Channel(B));

        private static int Channel(float v) => v <= 0 ? 0 : v >= 1 ? 255 : (int)Math.Round(v * 255);

        public override string ToString() => string.Format("{{R={0} G={1} B={2} A={3}}}", R, G, B, A);
    }

    public partial struct Point2F
    {
        public PointF ToPointF() => new PointF(X, Y);
    }

    public partial struct RectL
    {
        public Rectangle ToRectangle() => Rectangle.FromLTRB(Left, Top, Right, Bottom);
    }

    public partial struct Matrix3x2
    {
        /// <summary>The matrix as GDI+'s.</summary>
        public Matrix ToMatrix() => new Matrix(M11, M12, M21, M22, M31, M32);

        public static Matrix3x2 FromMatrix(Matrix m)
        {
            var e = m.Elements;
            return new Matrix3x2(e[0], e[1], e[2], e[3], e[4], e[5]);
        }
    }
}
