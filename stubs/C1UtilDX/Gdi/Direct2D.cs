// Stand-in for C1.Util.DX.Direct2D (net48 side, see C1UtilDX.csproj): Direct2D's factories, devices, device context,
// brushes, stroke styles, bitmaps, metafiles and layers, drawing through System.Drawing. A DeviceContext draws on a
// GDI+ Graphics: the Graphics of its target bitmap (SetTarget) or one handed to it (the paint event's, SetGraphics).
// As in Direct2D, pixel centres lie at half coordinates, drawing is antialiased unless AntialiasMode says Aliased,
// clips and layers form one stack, and the transform set inside a clip stays after the clip is popped.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using GdiBitmap = System.Drawing.Bitmap;
using GdiImage = System.Drawing.Image;

namespace C1.Util.DX.Direct2D
{
    public enum TextAntialiasMode { Default, Cleartype, Grayscale, Aliased }

    public enum InterpolationMode { NearestNeighbor, Linear, Cubic, MultiSampleLinear, Anisotropic, HighQualityCubic }

    [Flags]
    public enum DrawTextOptions { None = 0, NoSnap = 1, Clip = 2, EnableColorFont = 4 }

    [Flags]
    public enum LayerOptions { None = 0, InitializeForCleartype = 1 }

    public struct Ellipse
    {
        public Point2F Point;
        public float RadiusX;
        public float RadiusY;

        public Ellipse(Point2F center, float radiusX, float radiusY) { Point = center; RadiusX = radiusX; RadiusY = radiusY; }
    }

    /// <summary>A layer's parameters: what limits it (content bounds, a geometric mask) and its opacity.</summary>
    public struct LayerParameters
    {
        public RectF ContentBounds;
        public Geometry GeometricMask;
        public AntialiasMode MaskAntialiasMode;
        public Matrix3x2 MaskTransform;
        public float Opacity;
        public Brush OpacityBrush;
        public LayerOptions LayerOptions;

        public void SetGeometricMask(Geometry geometry) { GeometricMask = geometry; }
    }

    /// <summary>A Direct2D factory: makes geometries, stroke styles and metafiles; it holds nothing itself.</summary>
    public class Factory : ComObject
    {
        public Factory() : this(FactoryType.SingleThreaded) { }

        public Factory(FactoryType factoryType) : base(IntPtr.Zero) { FactoryType = factoryType; }

        public FactoryType FactoryType { get; }

        public float DesktopDpiX => 96f;
        public float DesktopDpiY => 96f;
    }

    public class Factory1 : Factory
    {
        public Factory1() { }

        public Factory1(FactoryType factoryType) : base(factoryType) { }

        /// <summary>A metafile (EMF or WMF) read from a stream.</summary>
        public GdiMetafile CreateGdiMetafile(Stream stream) => new GdiMetafile(stream);
    }

    public class Factory2 : Factory1
    {
        public Factory2() { }

        public Factory2(FactoryType factoryType) : base(factoryType) { }

        public static Factory2 Create(FactoryType factoryType) => new Factory2(factoryType);

        public Device CreateDevice() => new Device(this);
    }

    /// <summary>A Direct2D device: makes device contexts (each without a target until SetTarget).</summary>
    public class Device : ComObject
    {
        public Device(Factory factory) : base(IntPtr.Zero) { Factory = factory; }

        public Factory Factory { get; }

        public DeviceContext CreateDeviceContext(DeviceContextOptions options) => new DeviceContext(this);
    }

    public class Resource : ComObject
    {
        public Resource() : base(IntPtr.Zero) { }
    }

    /// <summary>What a device context draws: a bitmap or an effect's output.</summary>
    public abstract class Image : Resource
    {
        /// <summary>The pixels to draw (a bitmap's own, or an effect's output rendered now).</summary>
        internal abstract GdiBitmap GetGdiBitmap();

        /// <summary>The size in device-independent pixels.</summary>
        public abstract Size2F Size { get; }
    }

    /// <summary>A bitmap over a GDI+ bitmap (32-bit ARGB).</summary>
    public class Bitmap : Image
    {
        private GdiBitmap _bitmap;

        public Bitmap(GdiBitmap bitmap) : this(bitmap, 96f, 96f) { }

        public Bitmap(GdiBitmap bitmap, float dpiX, float dpiY)
        {
            _bitmap = bitmap ?? throw new ArgumentNullException(nameof(bitmap));
            DpiX = dpiX;
            DpiY = dpiY;
        }

        /// <summary>A new transparent bitmap of a size in pixels.</summary>
        public Bitmap(Size2L size, float dpiX = 96f, float dpiY = 96f)
            : this(new GdiBitmap(Math.Max(1, size.Width), Math.Max(1, size.Height), System.Drawing.Imaging.PixelFormat.Format32bppPArgb), dpiX, dpiY)
        {
        }

        /// <summary>The GDI+ bitmap that holds the pixels.</summary>
        public GdiBitmap GdiBitmap
        {
            get
            {
                if (_bitmap == null) throw new ObjectDisposedException(GetType().Name);
                return _bitmap;
            }
        }

        public float DpiX { get; }
        public float DpiY { get; }

        public Size2L GetPixelSize() => new Size2L(GdiBitmap.Width, GdiBitmap.Height);

        public Size2L PixelSize => GetPixelSize();

        public override Size2F Size => new Size2F(GdiBitmap.Width * 96f / DpiX, GdiBitmap.Height * 96f / DpiY);

        internal override GdiBitmap GetGdiBitmap() => GdiBitmap;

        public bool IsDisposed => _bitmap == null;

        public override void Dispose()
        {
            if (_bitmap != null)
            {
                _bitmap.Dispose();
                _bitmap = null;
            }
        }
    }

    /// <summary>A bitmap that may be a device context's target.</summary>
    public class Bitmap1 : Bitmap
    {
        public Bitmap1(GdiBitmap bitmap) : base(bitmap) { }

        public Bitmap1(GdiBitmap bitmap, float dpiX, float dpiY) : base(bitmap, dpiX, dpiY) { }

        public Bitmap1(DeviceContext context, Size2L size, BitmapProperties1 properties)
            : base(size, properties.DpiX == 0 ? 96f : properties.DpiX, properties.DpiY == 0 ? 96f : properties.DpiY)
        {
            Options = properties.BitmapOptions;
        }

        public Bitmap1(DeviceContext context, Size2L size) : base(size) { }

        public BitmapOptions Options { get; }
    }

    /// <summary>A metafile drawn by GDI+, its bounds in the metafile's units.</summary>
    public class GdiMetafile : Resource
    {
        private Metafile _metafile;

        public GdiMetafile(Stream stream) { _metafile = new Metafile(stream); }

        public GdiMetafile(Metafile metafile) { _metafile = metafile; }

        public Metafile Metafile => _metafile;

        public RectF GetBounds()
        {
            GraphicsUnit unit = GraphicsUnit.Pixel;
            return RectF.FromRectangleF(_metafile.GetBounds(ref unit));
        }

        public override void Dispose()
        {
            if (_metafile != null)
            {
                _metafile.Dispose();
                _metafile = null;
            }
        }
    }

    /// <summary>What paints a shape: a colour with an opacity.</summary>
    public abstract class Brush : Resource
    {
        public float Opacity { get; set; } = 1f;

        /// <summary>A GDI+ brush for one call (the caller disposes it).</summary>
        internal abstract System.Drawing.Brush CreateGdiBrush();

        /// <summary>The colour of a pen drawn with this brush.</summary>
        internal abstract Color PenColor { get; }
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(ColorF color) { Color = color; }

        public SolidColorBrush(DeviceContext context, ColorF color) : this(color) { }

        public static SolidColorBrush Create(DeviceContext context, ColorF color) => new SolidColorBrush(color);

        public ColorF Color { get; set; }

        public void SetColor(ColorF color) { Color = color; }

        public ColorF GetColor() => Color;

        internal override Color PenColor
        {
            get
            {
                var c = Color;
                c.A *= Opacity;
                return c.ToColor();
            }
        }

        internal override System.Drawing.Brush CreateGdiBrush() => new SolidBrush(PenColor);
    }

    /// <summary>How lines are stroked: joins, caps and dashes.</summary>
    public class StrokeStyle : Resource
    {
        public StrokeStyle(Factory factory, StrokeStyleProperties properties) { Properties = properties; }

        public static StrokeStyle Create(Factory factory, ref StrokeStyleProperties properties) => new StrokeStyle(factory, properties);

        public StrokeStyleProperties Properties { get; }

        internal void Apply(Pen pen)
        {
            var p = Properties;
            pen.LineJoin = p.LineJoin == LineJoin.Bevel ? System.Drawing.Drawing2D.LineJoin.Bevel
                : p.LineJoin == LineJoin.Round ? System.Drawing.Drawing2D.LineJoin.Round
                : p.LineJoin == LineJoin.MiterOrBevel ? System.Drawing.Drawing2D.LineJoin.MiterClipped
                : System.Drawing.Drawing2D.LineJoin.Miter;
            if (p.MiterLimit >= 1) pen.MiterLimit = Math.Min(p.MiterLimit, 1e6f);
            pen.StartCap = Cap(p.StartCap);
            pen.EndCap = Cap(p.EndCap);
            pen.DashCap = p.DashCap == CapStyle.Round ? System.Drawing.Drawing2D.DashCap.Round
                : p.DashCap == CapStyle.Triangle ? System.Drawing.Drawing2D.DashCap.Triangle : System.Drawing.Drawing2D.DashCap.Flat;
            switch (p.DashStyle)
            {
                case DashStyle.Dash: pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash; break;
                case DashStyle.Dot: pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot; break;
                case DashStyle.DashDot: pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot; break;
                case DashStyle.DashDotDot: pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot; break;
                default: pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid; break;
            }
            pen.DashOffset = p.DashOffset;
        }

        private static LineCap Cap(CapStyle c)
            => c == CapStyle.Square ? LineCap.Square : c == CapStyle.Round ? LineCap.Round : c == CapStyle.Triangle ? LineCap.Triangle : LineCap.Flat;
    }

    /// <summary>An opaque layer object: Direct2D's layer resources (a device context makes its own when none is given).</summary>
    public class Layer : Resource
    {
        public Layer(DeviceContext context) { }
    }

    /// <summary>
    /// The device context: draws on a GDI+ Graphics (its target bitmap's or one handed in). Clips and layers are one
    /// stack, popped in reverse order; a layer with an opacity below 1 draws into a bitmap of its own, laid on the
    /// surface below with that opacity when it is popped.
    /// </summary>
    public class DeviceContext : Resource
    {
        private sealed class StackEntry
        {
            public bool IsLayer;
            public GraphicsState State;
            public System.Drawing.Graphics Below;     // the surface under a layer drawn apart
            public GdiBitmap LayerBitmap;
            public float Opacity;
        }

        private readonly Stack<StackEntry> _stack = new Stack<StackEntry>();
        private System.Drawing.Graphics _graphics;
        private bool _ownsGraphics;
        private Image _target;
        private AntialiasMode _antialiasMode;

        public DeviceContext(Device device) { Device = device; Factory = device?.Factory ?? new Factory1(); }

        public DeviceContext(Factory factory) { Factory = factory ?? new Factory1(); }

        /// <summary>A context that draws on a Graphics (the paint event's, or a bitmap's).</summary>
        public DeviceContext(System.Drawing.Graphics graphics) : this((Factory)null) { SetGraphics(graphics); }

        public static DeviceContext FromGraphics(System.Drawing.Graphics graphics) => new DeviceContext(graphics);

        public Device Device { get; }

        public Factory Factory { get; }

        /// <summary>The factory that made this context's resources (the caller may dispose its reference).</summary>
        public Factory GetFactory() => Factory;

        /// <summary>The Graphics drawn on now (a layer's own while one with an opacity is pushed).</summary>
        public System.Drawing.Graphics Graphics
        {
            get
            {
                if (_graphics == null) throw new InvalidOperationException("The device context has no target.");
                return _graphics;
            }
        }

        public bool HasTarget => _graphics != null;

        /// <summary>Draws on a bitmap from now on (null: no target).</summary>
        public void SetTarget(Image image)
        {
            ReleaseGraphics();
            _target = image;
            if (image is Bitmap b)
            {
                _graphics = System.Drawing.Graphics.FromImage(b.GdiBitmap);
                _ownsGraphics = true;
                Prepare(_graphics);
                if (b.DpiX != 96f || b.DpiY != 96f)
                    _graphics.ScaleTransform(b.DpiX / 96f, b.DpiY / 96f);
            }
            else if (image != null)
                throw new ArgumentException("Only a bitmap can be a target.", nameof(image));
        }

        public Image Target => _target;

        public Image GetTarget() => _target;

        /// <summary>Draws on a Graphics that the caller owns (a paint event's) from now on.</summary>
        public void SetGraphics(System.Drawing.Graphics graphics)
        {
            ReleaseGraphics();
            _target = null;
            _graphics = graphics;
            _ownsGraphics = false;
            if (graphics != null) Prepare(graphics);
        }

        private void Prepare(System.Drawing.Graphics g)
        {
            g.PixelOffsetMode = PixelOffsetMode.Half;
            g.SmoothingMode = _antialiasMode == AntialiasMode.Aliased ? SmoothingMode.None : SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;
        }

        private void ReleaseGraphics()
        {
            while (_stack.Count > 0)
                Pop(_stack.Peek().IsLayer);
            if (_ownsGraphics && _graphics != null)
                _graphics.Dispose();
            _graphics = null;
            _ownsGraphics = false;
        }

        public void BeginDraw() { }

        /// <summary>Ends a frame: what was pushed and not popped is popped, and the drawing is flushed.</summary>
        public void EndDraw()
        {
            while (_stack.Count > 0)
                Pop(_stack.Peek().IsLayer);
            _graphics?.Flush();
        }

        public void Flush() { _graphics?.Flush(); }

        public void SetTextRenderingParams(DirectWrite.RenderingParams renderingParams) { }

        public void SetUnitMode(UnitMode mode) { UnitMode = mode; }

        public UnitMode UnitMode { get; set; }

        public AntialiasMode AntialiasMode
        {
            get => _antialiasMode;
            set
            {
                _antialiasMode = value;
                if (_graphics != null)
                    _graphics.SmoothingMode = value == AntialiasMode.Aliased ? SmoothingMode.None : SmoothingMode.AntiAlias;
            }
        }

        public TextAntialiasMode TextAntialiasMode { get; set; }

        /// <summary>The world transform (device-independent pixels to the target's).</summary>
        public Matrix3x2 Transform
        {
            get
            {
                using (var m = Graphics.Transform)
                    return Matrix3x2.FromMatrix(m);
            }
            set
            {
                using (var m = value.ToMatrix())
                    Graphics.Transform = m;
            }
        }

        public SolidColorBrush CreateSolidColorBrush(ColorF color) => new SolidColorBrush(color);

        /// <summary>A bitmap of the pixels a WIC converter gives (the decoded image, 32-bit premultiplied).</summary>
        public Bitmap1 CreateBitmapFromWicBitmap(WIC.FormatConverter converter, BitmapProperties properties)
        {
            var gdi = converter.ToGdiBitmap();
            converter.GetResolution(out double dpiX, out double dpiY);
            return new Bitmap1(gdi, properties.DpiX > 0 ? properties.DpiX : (float)dpiX, properties.DpiY > 0 ? properties.DpiY : (float)dpiY);
        }

        public Bitmap1 CreateBitmapFromWicBitmap(WIC.FormatConverter converter) => CreateBitmapFromWicBitmap(converter, new BitmapProperties());

        public Bitmap1 CreateBitmap(Size2L size, BitmapProperties1 properties) => new Bitmap1(this, size, properties);

        /// <summary>Fills the current clip with a colour (the transform does not apply; the colour replaces the pixels).</summary>
        public void Clear(ColorF color)
        {
            var g = Graphics;
            var mode = g.CompositingMode;
            g.CompositingMode = CompositingMode.SourceCopy;
            using (var b = new SolidBrush(color.ToColor()))
            {
                var state = g.Save();
                g.ResetTransform();
                var bounds = g.VisibleClipBounds;
                g.FillRectangle(b, bounds);
                g.Restore(state);
            }
            g.CompositingMode = mode;
        }

        public void FillRectangle(RectF rect, Brush brush)
        {
            using (var b = brush.CreateGdiBrush())
                Graphics.FillRectangle(b, rect.Left, rect.Top, rect.Width, rect.Height);
        }

        public void DrawRectangle(RectF rect, Brush brush, float strokeWidth = 1f, StrokeStyle strokeStyle = null)
        {
            using (var pen = MakePen(brush, strokeWidth, strokeStyle))
                Graphics.DrawRectangle(pen, rect.Left, rect.Top, rect.Width, rect.Height);
        }

        public void DrawLine(Point2F point0, Point2F point1, Brush brush, float strokeWidth = 1f, StrokeStyle strokeStyle = null)
        {
            using (var pen = MakePen(brush, strokeWidth, strokeStyle))
                Graphics.DrawLine(pen, point0.X, point0.Y, point1.X, point1.Y);
        }

        public void FillEllipse(Ellipse ellipse, Brush brush)
        {
            using (var b = brush.CreateGdiBrush())
                Graphics.FillEllipse(b, ellipse.Point.X - ellipse.RadiusX, ellipse.Point.Y - ellipse.RadiusY, 2 * ellipse.RadiusX, 2 * ellipse.RadiusY);
        }

        public void DrawEllipse(Ellipse ellipse, Brush brush, float strokeWidth = 1f, StrokeStyle strokeStyle = null)
        {
            using (var pen = MakePen(brush, strokeWidth, strokeStyle))
                Graphics.DrawEllipse(pen, ellipse.Point.X - ellipse.RadiusX, ellipse.Point.Y - ellipse.RadiusY, 2 * ellipse.RadiusX, 2 * ellipse.RadiusY);
        }

        public void FillGeometry(Geometry geometry, Brush brush)
        {
            using (var b = brush.CreateGdiBrush())
                Graphics.FillPath(b, geometry.GetPath());
        }

        public void DrawGeometry(Geometry geometry, Brush brush, float strokeWidth = 1f, StrokeStyle strokeStyle = null)
        {
            using (var pen = MakePen(brush, strokeWidth, strokeStyle))
                Graphics.DrawPath(pen, geometry.GetPath());
        }

        /// <summary>Draws a text layout with its top left corner at an origin.</summary>
        public void DrawTextLayout(Point2F origin, DirectWrite.TextLayout textLayout, Brush defaultForegroundBrush, DrawTextOptions options = DrawTextOptions.None)
        {
            using (var b = defaultForegroundBrush.CreateGdiBrush())
                textLayout.Draw(Graphics, origin.X, origin.Y, b, (options & DrawTextOptions.Clip) != 0);
        }

        /// <summary>Draws text in a box with a format.</summary>
        public void DrawText(string text, DirectWrite.TextFormat textFormat, RectF layoutRect, Brush defaultForegroundBrush, DrawTextOptions options = DrawTextOptions.None)
        {
            using (var layout = DirectWrite.TextLayout.Create(null, text, textFormat, layoutRect.Width, layoutRect.Height))
                DrawTextLayout(new Point2F(layoutRect.Left, layoutRect.Top), layout, defaultForegroundBrush, options);
        }

        /// <summary>Draws a bitmap (or a part of it) into a rectangle with an opacity.</summary>
        public void DrawBitmap(Bitmap bitmap, RectF destinationRectangle, float opacity, BitmapInterpolationMode interpolationMode, RectF? sourceRectangle = null)
        {
            var src = sourceRectangle ?? new RectF(0, 0, bitmap.GdiBitmap.Width, bitmap.GdiBitmap.Height);
            DrawGdiBitmap(bitmap.GdiBitmap, destinationRectangle, src, opacity,
                interpolationMode == BitmapInterpolationMode.NearestNeighbor ? System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor : System.Drawing.Drawing2D.InterpolationMode.Bilinear);
        }

        /// <summary>Draws a bitmap at the origin in its own size.</summary>
        public void DrawBitmap(Bitmap bitmap, float opacity, BitmapInterpolationMode interpolationMode)
        {
            var size = bitmap.Size;
            DrawBitmap(bitmap, new RectF(0, 0, size.Width, size.Height), opacity, interpolationMode);
        }

        /// <summary>Draws an image (a bitmap or an effect's output) with its top left corner at an offset.</summary>
        public void DrawImage(Image image, Point2F targetOffset)
        {
            var gdi = image.GetGdiBitmap();
            var size = image.Size;
            DrawGdiBitmap(gdi, new RectF(targetOffset.X, targetOffset.Y, size.Width, size.Height), new RectF(0, 0, gdi.Width, gdi.Height), 1f,
                System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor);
        }

        public void DrawImage(Image image) => DrawImage(image, new Point2F());

        /// <summary>Draws an effect's output with its top left corner at an offset.</summary>
        public void DrawImage(IEffect effect, Point2F targetOffset) => DrawImage(effect.Output, targetOffset);

        public void DrawGdiMetafile(GdiMetafile metafile) => DrawGdiMetafile(metafile, new Point2F());

        /// <summary>Draws a metafile at its own coordinates (its bounds' place), shifted by an offset.</summary>
        public void DrawGdiMetafile(GdiMetafile metafile, Point2F targetOffset)
        {
            var b = metafile.GetBounds();
            Graphics.DrawImage(metafile.Metafile, new RectangleF(targetOffset.X + b.Left, targetOffset.Y + b.Top, b.Width, b.Height));
        }

        private void DrawGdiBitmap(GdiBitmap gdi, RectF dst, RectF src, float opacity, System.Drawing.Drawing2D.InterpolationMode mode)
        {
            var g = Graphics;
            var old = g.InterpolationMode;
            g.InterpolationMode = mode;
            // rectangle overloads: Mono's DrawImage(image, PointF[], ...) ignores the Graphics transform
            var dest = dst.ToRectangleF();
            if (opacity >= 1f)
                g.DrawImage(gdi, dest, src.ToRectangleF(), GraphicsUnit.Pixel);
            else
                using (var ia = OpacityAttributes(opacity))
                    g.DrawImage(gdi, Rectangle.Round(dest), src.Left, src.Top, src.Width, src.Height, GraphicsUnit.Pixel, ia);
            g.InterpolationMode = old;
        }

        internal static ImageAttributes OpacityAttributes(float opacity)
        {
            var ia = new ImageAttributes();
            var cm = new ColorMatrix { Matrix33 = Math.Max(0f, Math.Min(1f, opacity)) };
            ia.SetColorMatrix(cm);
            return ia;
        }

        private static Pen MakePen(Brush brush, float strokeWidth, StrokeStyle strokeStyle)
        {
            var pen = new Pen(brush.PenColor, strokeWidth);
            strokeStyle?.Apply(pen);
            return pen;
        }

        /// <summary>Limits drawing to a rectangle (in the current transform) until PopAxisAlignedClip.</summary>
        public void PushAxisAlignedClip(RectF clipRect, AntialiasMode antialiasMode)
        {
            var g = Graphics;
            _stack.Push(new StackEntry { State = g.Save() });
            g.SetClip(clipRect.ToRectangleF(), CombineMode.Intersect);
        }

        public void PopAxisAlignedClip() => Pop(false);

        /// <summary>
        /// Pushes a layer: drawing is limited to its content bounds and geometric mask (in the current transform, the
        /// mask's own transform applied to it) and, below an opacity of 1, laid on the surface with that opacity at PopLayer.
        /// </summary>
        public void PushLayer(ref LayerParameters layerParameters, Layer layer)
        {
            var g = Graphics;
            var entry = new StackEntry { IsLayer = true, State = g.Save(), Opacity = layerParameters.Opacity };
            _stack.Push(entry);
            if (!layerParameters.ContentBounds.IsInfinite && layerParameters.ContentBounds.HasSpace)
                g.SetClip(layerParameters.ContentBounds.ToRectangleF(), CombineMode.Intersect);
            if (layerParameters.GeometricMask != null)
            {
                using (var path = (GraphicsPath)layerParameters.GeometricMask.GetPath().Clone())
                {
                    if (!layerParameters.MaskTransform.IsIdentity && layerParameters.MaskTransform != default(Matrix3x2))
                        using (var m = layerParameters.MaskTransform.ToMatrix())
                            path.Transform(m);
                    g.SetClip(path, CombineMode.Intersect);
                }
            }
            if (entry.Opacity < 1f)
            {
                // drawn apart on a bitmap of the surface's size, with the same transform and clip
                var state = g.Save();
                g.ResetTransform();
                var bounds = g.VisibleClipBounds;
                g.Restore(state);
                int w = Math.Max(1, (int)Math.Ceiling(bounds.Right)), h = Math.Max(1, (int)Math.Ceiling(bounds.Bottom));
                entry.LayerBitmap = new GdiBitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                var lg = System.Drawing.Graphics.FromImage(entry.LayerBitmap);
                Prepare(lg);
                lg.Transform = g.Transform;
                lg.Clip = g.Clip;
                entry.Below = g;
                _graphics = lg;
            }
        }

        public void PopLayer() => Pop(true);

        private void Pop(bool layer)
        {
            if (_stack.Count == 0 || _stack.Peek().IsLayer != layer)
                throw new InvalidOperationException(layer ? "No layer is pushed on top." : "No axis-aligned clip is pushed on top.");
            var e = _stack.Pop();
            if (e.Below != null)
            {
                var transform = _graphics.Transform;
                _graphics.Dispose();
                _graphics = e.Below;
                _graphics.Restore(e.State);
                var state = _graphics.Save();
                _graphics.ResetTransform();
                using (var ia = OpacityAttributes(e.Opacity))
                    _graphics.DrawImage(e.LayerBitmap, new Rectangle(0, 0, e.LayerBitmap.Width, e.LayerBitmap.Height),
                        0, 0, e.LayerBitmap.Width, e.LayerBitmap.Height, GraphicsUnit.Pixel, ia);
                _graphics.Restore(state);
                e.LayerBitmap.Dispose();
                _graphics.Transform = transform;
                transform.Dispose();
            }
            else
            {
                // the transform set inside the clip or layer stays, as in Direct2D
                var transform = _graphics.Transform;
                _graphics.Restore(e.State);
                _graphics.Transform = transform;
                transform.Dispose();
            }
        }

        public override void Dispose()
        {
            ReleaseGraphics();
        }
    }
}
