// The imaging library's image interface, line and intersection values and option enums, as the bitmaps
// (GcBitmap, BilevelBitmap, GrayscaleBitmap), the PDF images and the pixel helpers (Imaging/U.cs) use them. Written
// from their callers.
using System.Drawing;
using GrapeCity.Documents.Imaging;

namespace GrapeCity.Documents.Drawing
{
    /// <summary>
    /// An image that can be drawn: its size in pixels, its resolution, and its pixels as a 32-bit bitmap.
    /// </summary>
    internal interface IImage
    {
        bool Disposed { get; }

        int Width { get; }

        int Height { get; }

        float HorizontalResolution { get; }

        float VerticalResolution { get; }

        /// <summary>
        /// The image as a GcBitmap; disposeAfterUse tells whether the caller owns (and disposes) the result.
        /// </summary>
        GcBitmap ToGcBitmap(out bool disposeAfterUse);

        /// <summary>
        /// Copies the image into a bitmap.
        /// </summary>
        void ToGcBitmap(GcBitmap bmp);
    }

    /// <summary>
    /// A line segment from (X1, Y1) to (X2, Y2).
    /// </summary>
    internal struct LineF
    {
        public float X1, Y1, X2, Y2;

        public LineF(float x1, float y1, float x2, float y2)
        {
            X1 = x1;
            Y1 = y1;
            X2 = x2;
            Y2 = y2;
        }

        public LineF(PointF p1, PointF p2) : this(p1.X, p1.Y, p2.X, p2.Y)
        {
        }
    }

    /// <summary>
    /// Where two segments cross: the point and the fraction of each segment's length from its start to it.
    /// </summary>
    internal struct IntersectF
    {
        public static readonly IntersectF Empty = new IntersectF(float.NaN, float.NaN, float.NaN, float.NaN);

        public readonly float X, Y, Position1, Position2;

        public IntersectF(float x, float y, float position1, float position2)
        {
            X = x;
            Y = y;
            Position1 = position1;
            Position2 = position2;
        }
    }
}

namespace GrapeCity.Documents.Imaging
{
    /// <summary>
    /// How a source is blended over a backdrop (the separable and non-separable blend modes).
    /// </summary>
    /// <summary>
    /// How a bitmap's pixels are sampled when it is resized.
    /// </summary>
    internal enum InterpolationMode
    {
        NearestNeighbor,
        Linear,
        Cubic,
        Downscale,
    }

    internal enum BlendMode
    {
        Normal,
        Multiply,
        Screen,
        Overlay,
        Darken,
        Lighten,
        ColorDodge,
        ColorBurn,
        HardLight,
        SoftLight,
        Difference,
        Exclusion,
        Hue,
        Saturation,
        Color,
        Luminosity,
    }

    /// <summary>
    /// The luma weights a colour is made grey with.
    /// </summary>
    internal enum GrayscaleStandard
    {
        BT709,
        BT601,
        BT2020,
    }

    /// <summary>
    /// The error diffusion applied when colours are reduced.
    /// </summary>
    internal enum DitheringMethod
    {
        NoDithering,
        FloydSteinberg,
        JarvisJudiceNinke,
        Stucki,
        Atkinson,
        Burkes,
        Sierra,
        TwoRowSierra,
        SierraLite,
    }
}
