// The half of 446's Direct2D surface C1DXGraphics (Util/C1DxGraphics.cs) that the part lacks, written from its callers:
// - the UWP FlexViewer (422: PageSetHost, C1PageHolder, PrintDocumentSource): a surface made over the host's device
//   context (or none), Direct2D and DXGI devices and factories, whose context is set for each thumbnail drawn
//   (InitContext ... CleanUpContext), and its Printing flag (images are then copied into target bitmaps, as the print
//   control takes them);
// - 572's C1Graphics as the PDF library's renderer draws on it (Util_C1Graphics.Rendering.cs): features, the transform as
//   a matrix, clips by rectangle and path, paths filled and stroked with the library's pens, bitmaps, rectangles filled
//   with a document brush. The surface keeps no transparency groups or masks and has no glyph outlines (572's glyph
//   renderer, GlyphsRenderer, is out of the build): its Features say so, and those members refuse.
// Everything draws through the Direct2D device context, which on Linux is stubs/C1UtilDX's and throws.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using C1.Util.DX.Direct2D;
using C1.Util.DX.WIC;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Text;
using DrawingColor = System.Drawing.Color;
using Matrix3x2 = System.Numerics.Matrix3x2;
using WinRect = Windows.Foundation.Rect;
using WinPoint = Windows.Foundation.Point;

namespace C1.Xaml.Document.Util
{
    public partial class C1DXGraphics
    {
        private C1.Util.DX.Direct2D.DeviceContext _initialContext;
        private C1.Util.DX.DXGI.Device _dxgiDevice;
        private GrapeCity.Documents.Imaging.BlendMode _blendMode;

        /// <summary>
        /// A surface over a host's devices and factories (the viewer's): the context may be null, and is then set for
        /// each drawing by <see cref="InitContext"/>. The devices and factories stay the host's (not disposed here).
        /// </summary>
        public C1DXGraphics(C1.Util.DX.Direct2D.DeviceContext context, C1.Util.DX.Direct2D.Device device, C1.Util.DX.DXGI.Device dxgiDevice,
            C1.Util.DX.Direct2D.Factory2 factory, ImagingFactory2 imagingFactory, C1.Util.DX.DirectWrite.Factory dwFactory)
            : this(context, factory, imagingFactory, dwFactory)
        {
            _initialContext = context;
            _device = device;
            _dxgiDevice = dxgiDevice;
        }

        /// <summary>Drawing for the print control: images are copied into target bitmaps of their own.</summary>
        public bool Printing { get; set; }

        /// <summary>The DXGI device the surface was made over (null when made over a context alone).</summary>
        public C1.Util.DX.DXGI.Device DXGIDevice => _dxgiDevice;

        /// <summary>Starts drawing on a context (a thumbnail's): the surface draws there until <see cref="CleanUpContext"/>.</summary>
        public void InitContext(C1.Util.DX.Direct2D.DeviceContext context)
        {
            if (context == null)
                throw new ArgumentNullException(nameof(context));
            // The solid brush belongs to the context it was made on.
            if (_solidBrush != null && _context != context)
            {
                _solidBrush.Dispose();
                _solidBrush = null;
            }
            _context = context;
        }

        /// <summary>Ends drawing on the context set by <see cref="InitContext"/>: the context the surface was made with is back.</summary>
        public void CleanUpContext()
        {
            if (_solidBrush != null)
            {
                _solidBrush.Dispose();
                _solidBrush = null;
            }
            _context = _initialContext;
        }

        private static C1.Util.DX.RectF ToRectF(RectangleF r) => new C1.Util.DX.RectF(r.X, r.Y, r.Width, r.Height);

        private static C1.Util.DX.ColorF ToColorF(DrawingColor c) => new C1.Util.DX.ColorF(c.R / 255f, c.G / 255f, c.B / 255f, c.A / 255f);

        internal override GcGraphicsFeatures Features => GcGraphicsFeatures.None;

        /// <summary>Held only: Direct2D blends through effects, and the surface says it supports no blend modes.</summary>
        internal override GrapeCity.Documents.Imaging.BlendMode BlendMode
        {
            get { return _blendMode; }
            set { _blendMode = value; }
        }

        internal override Matrix3x2 GetTransform()
        {
            var m = _context.Transform;
            return new Matrix3x2(m.M11, m.M12, m.M21, m.M22, m.M31, m.M32);
        }

        internal override void SetTransform(Matrix3x2 transform)
        {
            _context.Transform = new C1.Util.DX.Matrix3x2(transform.M11, transform.M12, transform.M21, transform.M22, transform.M31, transform.M32);
        }

        internal override IClipRegion CreateClipRegion(PathEx path) => new PathClipRegion(path.Path);

        internal override IClipRegion CreateClipRegion(RectangleF bounds) => new RectClipRegion(new WinRect(bounds.X, bounds.Y, bounds.Width, bounds.Height));

        internal override IDisposable PushClip(IClipRegion region)
        {
            ((ClipRegion)region).Set(this);
            return new ClipPop(this, region);
        }

        internal override IDisposable PushClip(RectangleF bounds) => PushClip(CreateClipRegion(bounds));

        internal override IDisposable PushClip(PathEx path) => PushClip(CreateClipRegion(path));

        internal override void PopClip(IClipRegion region) => ((ClipRegion)region).Remove(this);

        private sealed class ClipPop : IDisposable
        {
            private C1DXGraphics _graphics;
            private readonly IClipRegion _region;

            public ClipPop(C1DXGraphics graphics, IClipRegion region) { _graphics = graphics; _region = region; }

            public void Dispose()
            {
                if (_graphics != null)
                {
                    _graphics.PopClip(_region);
                    _graphics = null;
                }
            }
        }

        internal override void FillRectangle(RectangleF bounds, C1Brush brush)
            => InternalFillRectangle(brush, new WinRect(bounds.X, bounds.Y, bounds.Width, bounds.Height));

        internal override void FillPath(PathEx path, DrawingColor color)
        {
            SolidBrush.SetColor(ToColorF(color));
            _context.FillGeometry(((Path)path.Path).PathGeometry, SolidBrush);
        }

        /// <summary>A path stroked with the PDF library's pen: its colour, width, caps, join, miter limit and dash pattern
        /// (in line widths, from its offset).</summary>
        internal override void DrawPath(PathEx path, Pen pen)
        {
            var props = new StrokeStyleProperties
            {
                StartCap = ToCap(pen.LineCap),
                EndCap = ToCap(pen.LineCap),
                DashCap = ToCap(pen.LineCap),
                LineJoin = pen.LineJoin == PenLineJoin.Round ? C1.Util.DX.Direct2D.LineJoin.Round
                    : pen.LineJoin == PenLineJoin.Bevel ? C1.Util.DX.Direct2D.LineJoin.Bevel : C1.Util.DX.Direct2D.LineJoin.MiterOrBevel,
                MiterLimit = pen.MiterLimit,
                DashStyle = pen.DashStyle == GrapeCity.Documents.Drawing.DashStyle.Custom && pen.DashPattern != null && pen.DashPattern.Length > 0
                    ? C1.Util.DX.Direct2D.DashStyle.Custom : C1.Util.DX.Direct2D.DashStyle.Solid,
                DashOffset = pen.Width > 0 ? pen.DashOffset / pen.Width : 0,
            };
            float[] dashes = null;
            if (props.DashStyle == C1.Util.DX.Direct2D.DashStyle.Custom)
            {
                // Direct2D measures dashes in line widths; the pen's pattern is in user units.
                dashes = new float[pen.DashPattern.Length];
                for (var i = 0; i < dashes.Length; i++)
                    dashes[i] = pen.Width > 0 ? pen.DashPattern[i] / pen.Width : pen.DashPattern[i];
            }
            SolidBrush.SetColor(ToColorF(pen.Color));
            using (var style = StrokeStyle.Create(_factory, ref props, dashes))
                _context.DrawGeometry(((Path)path.Path).PathGeometry, SolidBrush, pen.Width, style);
        }

        private static C1.Util.DX.Direct2D.CapStyle ToCap(PenLineCap cap)
            => cap == PenLineCap.Round ? C1.Util.DX.Direct2D.CapStyle.Round
                : cap == PenLineCap.Square ? C1.Util.DX.Direct2D.CapStyle.Square : C1.Util.DX.Direct2D.CapStyle.Flat;

        /// <summary>
        /// Four bytes a pixel (BGRA) as Direct2D takes them: premultiplied by alpha unless the bitmap is opaque or
        /// premultiplied already (the bitmap itself is left as it is).
        /// </summary>
        internal static byte[] ToD2DPixels(GrapeCity.Documents.Imaging.GcBitmap image)
        {
            var pixels = new byte[image.PixelWidth * 4 * image.PixelHeight];
            Marshal.Copy(image.RawData, pixels, 0, pixels.Length);
            if (!image.Opaque && !image.Premultiplied)
                for (var i = 0; i < pixels.Length; i += 4)
                {
                    var a = pixels[i + 3];
                    pixels[i] = (byte)((pixels[i] * a + 127) / 255);
                    pixels[i + 1] = (byte)((pixels[i + 1] * a + 127) / 255);
                    pixels[i + 2] = (byte)((pixels[i + 2] * a + 127) / 255);
                }
            return pixels;
        }

        /// <summary>The bitmap drawn into the bounds (its source rectangle only, when given) at an opacity.</summary>
        internal override void DrawImage(GrapeCity.Documents.Imaging.GcBitmap image, RectangleF bounds, RectangleF? sourceRect,
            ImageAlign align, float opacity)
        {
            var pixels = ToD2DPixels(image);
            var format = new C1.Util.DX.Direct2D.PixelFormat(C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm,
                image.Opaque ? C1.Util.DX.Direct2D.AlphaMode.Ignore : C1.Util.DX.Direct2D.AlphaMode.Premultiplied);
            var props = new BitmapProperties1(format, image.DpiX, image.DpiY, BitmapOptions.None);
            using (var bitmap = Bitmap1.Create(_context, new C1.Util.DX.Size2L(image.PixelWidth, image.PixelHeight), pixels, image.PixelWidth * 4, props))
                _context.DrawBitmap(bitmap, ToRectF(bounds), opacity, BitmapInterpolationMode.Linear,
                    sourceRect.HasValue ? ToRectF(sourceRect.Value) : (C1.Util.DX.RectF?)null);
        }

        private static NotSupportedException NoGroups()
            => new NotSupportedException("The Direct2D surface keeps no transparency groups (its Features name none).");

        internal override IGcTransparencyGroup CreateTransparencyGroup(Rectangle bounds, bool isolated, bool knockout, bool softMask) => throw NoGroups();

        internal override void Composite(IGcTransparencyGroup group, Rectangle sourceRect, Point location, float? opacity) => throw NoGroups();

        internal override object CreateTransparencyMask(IGcTransparencyGroup group, TransparencyMaskType maskType, Rectangle bounds) => throw NoGroups();

        internal override void SetTransparencyMask(object mask) => throw NoGroups();

        private static NotSupportedException NoOutlines()
            => new NotSupportedException("Glyph outlines are drawn by the PDF library's glyph renderer, which is out of this build.");

        internal override void DrawGlyphs(GrapeCity.Documents.Text.Font font, ushort[] glyphs, float[] advances, string[] utf16, int length, DrawingColor color, Matrix3x2 transform) => throw NoOutlines();

        internal override void DrawGlyphs(CffTable font, ushort[] glyphs, float[] advances, string[] utf16, int length, DrawingColor color, Matrix3x2 transform) => throw NoOutlines();

        internal override void DrawVertGlyphs(GrapeCity.Documents.Text.Font font, ushort[] glyphs, float[] advances, float[] vx, float[] vy, string[] utf16, int length, DrawingColor color, Matrix3x2 transform) => throw NoOutlines();

        internal override void DrawVertGlyphs(CffTable font, ushort[] glyphs, float[] advances, float[] vx, float[] vy, string[] utf16, int length, DrawingColor color, Matrix3x2 transform) => throw NoOutlines();

        internal override PathEx CreateGlyphsPath(GrapeCity.Documents.Text.Font font, ushort[] glyphs, float[] advances, int length) => throw NoOutlines();

        internal override PathEx CreateGlyphsPath(CffTable font, ushort[] glyphs, float[] advances, int length) => throw NoOutlines();

        internal override PathEx CreateVertGlyphsPath(GrapeCity.Documents.Text.Font font, ushort[] glyphs, float[] advances, float[] vx, float[] vy, int length) => throw NoOutlines();

        internal override PathEx CreateVertGlyphsPath(CffTable font, ushort[] glyphs, float[] advances, float[] vx, float[] vy, int length) => throw NoOutlines();

        private partial class Path
        {
            public WinRect GetBounds(Windows.UI.Xaml.Media.Matrix matrix)
            {
                var r = _pathGeometry.GetBounds(new C1.Util.DX.Matrix3x2((float)matrix.M11, (float)matrix.M12, (float)matrix.M21,
                    (float)matrix.M22, (float)matrix.OffsetX, (float)matrix.OffsetY));
                return new WinRect(r.Left, r.Top, Math.Max(0, r.Width), Math.Max(0, r.Height));
            }
        }

        private partial class PathSink
        {
            private static C1.Util.DX.Point2F P(WinPoint p) => new C1.Util.DX.Point2F((float)p.X, (float)p.Y);

            public void AddBeizer(WinPoint p1, WinPoint p2, WinPoint endPoint)
                => _geometrySink.AddBezier(new BezierSegment { Point1 = P(p1), Point2 = P(p2), Point3 = P(endPoint) });

            public void AddQuadraticBeizer(WinPoint p1, WinPoint p2)
                => _geometrySink.AddQuadraticBezier(new QuadraticBezierSegment { Point1 = P(p1), Point2 = P(p2) });
        }
    }
}
