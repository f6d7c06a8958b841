// The drawing surface as the PDF library's renderer (GrapeCity.Documents.Pdf.Renderer.ContentStreamRenderer, the
// fonts, shadings, patterns and form XObjects it draws) uses it: the surface's features, its transform as a matrix,
// clipping by path and rectangle, paths filled and stroked with the library's pens, images, glyph runs, transparency
// groups, masks and blend modes. Written from those callers. The surface that implements them draws through
// Direct2D (the DirectX graphics, out of this build), so no built class implements them: the renderer compiles and
// runs only where such a surface is given.
using System;
using System.Drawing;
using System.Numerics;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Text;
using DrawingColor = System.Drawing.Color;

namespace C1.Xaml.Document.Util
{
    public abstract partial class C1Graphics
    {
        internal abstract GcGraphicsFeatures Features { get; }

        internal abstract GrapeCity.Documents.Imaging.BlendMode BlendMode { get; set; }

        internal abstract Matrix3x2 GetTransform();

        internal abstract void SetTransform(Matrix3x2 transform);

        internal abstract IClipRegion CreateClipRegion(PathEx path);

        internal abstract IClipRegion CreateClipRegion(RectangleF bounds);

        /// <summary>
        /// Clips to the region until the result is disposed or PopClip is called with the region.
        /// </summary>
        internal abstract IDisposable PushClip(IClipRegion region);

        internal abstract IDisposable PushClip(RectangleF bounds);

        internal abstract IDisposable PushClip(PathEx path);

        internal abstract void PopClip(IClipRegion region);

        internal abstract void FillRectangle(RectangleF bounds, C1Brush brush);

        internal abstract void FillPath(PathEx path, DrawingColor color);

        internal abstract void DrawPath(PathEx path, Pen pen);

        internal abstract void DrawImage(GrapeCity.Documents.Imaging.GcBitmap image, RectangleF bounds, RectangleF? sourceRect,
            ImageAlign align, float opacity);

        internal abstract IGcTransparencyGroup CreateTransparencyGroup(Rectangle bounds, bool isolated, bool knockout, bool softMask);

        internal abstract void Composite(IGcTransparencyGroup group, Rectangle sourceRect, Point location, float? opacity);

        internal abstract object CreateTransparencyMask(IGcTransparencyGroup group, TransparencyMaskType maskType, Rectangle bounds);

        internal abstract void SetTransparencyMask(object mask);

        internal abstract void DrawGlyphs(GrapeCity.Documents.Text.Font font, ushort[] glyphs, float[] advances, string[] utf16, int length,
            DrawingColor color, Matrix3x2 transform);

        internal abstract void DrawGlyphs(CffTable font, ushort[] glyphs, float[] advances, string[] utf16, int length,
            DrawingColor color, Matrix3x2 transform);

        internal abstract void DrawVertGlyphs(GrapeCity.Documents.Text.Font font, ushort[] glyphs, float[] advances, float[] vx, float[] vy,
            string[] utf16, int length, DrawingColor color, Matrix3x2 transform);

        internal abstract void DrawVertGlyphs(CffTable font, ushort[] glyphs, float[] advances, float[] vx, float[] vy,
            string[] utf16, int length, DrawingColor color, Matrix3x2 transform);

        internal abstract PathEx CreateGlyphsPath(GrapeCity.Documents.Text.Font font, ushort[] glyphs, float[] advances, int length);

        internal abstract PathEx CreateGlyphsPath(CffTable font, ushort[] glyphs, float[] advances, int length);

        internal abstract PathEx CreateVertGlyphsPath(GrapeCity.Documents.Text.Font font, ushort[] glyphs, float[] advances, float[] vx, float[] vy, int length);

        internal abstract PathEx CreateVertGlyphsPath(CffTable font, ushort[] glyphs, float[] advances, float[] vx, float[] vy, int length);
    }
}
