/*
 * Renders a C1VectorIcon into a cached bitmap, trying Direct2D first and falling back to GDI+ when
 * Direct2D is unavailable or throws. The icon's ViewBox, StrokeThickness, Stroke and
 * AllowSmoothing settings are read through, with neutral defaults when no vector icon is set.
 * Subclasses supply the shape twice: as a GDI+ GraphicsPath through CreatePath and as a Direct2D
 * geometry through CreateRenderer2. Each is built lazily and kept per instance. A Direct2D factory
 * and device are shared by all instances under a static lock and reference count, acquired in the
 * constructor and released in Dispose. Both renderers fit the shape uniformly into the target
 * size, centred on the looser axis and inset by half the stroke.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace C1.Framework
{
    /// <summary>
    ///  Provides the base implementation of an object that renders a vector icon.
    /// </summary>
    /// <remarks>
    ///  <para>
    ///   You derive from this class to customize the rendering of a vector icon, or to implement
    ///   the rendering of a vector icon built with an unsupported drawing object model.
    ///  </para>
    /// </remarks>
    public abstract class VectorIconRenderer : IconRenderer
    {
        #region options

        /// <summary>
        ///  Gets the <see cref="C1VectorIcon"/> this <see cref="VectorIconRenderer"/> is built over.
        /// </summary>
        protected C1VectorIcon VectorIcon
        {
            // Null when the base Icon is not a C1VectorIcon; every option getter below checks for
            // that and returns a neutral default.
            get { return Icon as C1VectorIcon; }
        }

        /// <summary>
        ///  Gets the "viewPort" setting of the underlying vector icon.
        /// </summary>
        public Rectangle ViewBox
        {
            get
            {
                C1VectorIcon vectorIcon = VectorIcon;
                // With no vector icon the view box is empty, so both renderers fall back to the
                // bounds of the path itself.
                if (vectorIcon == null)
                {
                    return Rectangle.Empty;
                }

                return vectorIcon.ViewBox;
            }
        }

        /// <summary>
        ///  Gets the <see cref="C1VectorIcon.StrokeThickness"/> setting of the underlying vector icon.
        /// </summary>
        public float StrokeThickness
        {
            get
            {
                C1VectorIcon vectorIcon = VectorIcon;
                // Zero thickness means no inset is applied during scaling, and HasStroke reports
                // false.
                if (vectorIcon == null)
                {
                    return 0.0f;
                }

                return vectorIcon.StrokeThickness;
            }
        }

        /// <summary>
        ///  Gets the <see cref="C1VectorIcon.Stroke"/> setting of the underlying vector icon.
        /// </summary>
        public Color Stroke
        {
            get
            {
                C1VectorIcon vectorIcon = VectorIcon;
                // Color.Empty here makes HasStroke false even when a thickness is set.
                if (vectorIcon == null)
                {
                    return Color.Empty;
                }

                return vectorIcon.Stroke;
            }
        }

        /// <summary>
        ///  Gets the <see cref="C1VectorIcon.AllowSmoothing"/> setting of the underlying vector icon.
        /// </summary>
        public bool AllowSmoothing
        {
            get
            {
                C1VectorIcon vectorIcon = VectorIcon;
                if (vectorIcon == null)
                {
                    return false;
                }

                return vectorIcon.AllowSmoothing;
            }
        }

        /// <summary>
        ///  Gets a value that indicates whether the implementation should draw with a solid brush,
        ///  or with a pen.
        /// </summary>
        protected virtual bool IsFilled
        {
            // Subclasses return false to have the shape outlined in Color instead of filled; the
            // separate Stroke outline is only drawn over a fill.
            get { return true; }
        }

        /// <summary>
        ///  Gets a value that indicates whether the underlying vector icon defines a stroke.
        /// </summary>
        protected bool HasStroke
        {
            // Both a positive thickness and a non-empty colour are required, so a thickness
            // without a colour draws no outline over a filled shape.
            get { return this.StrokeThickness > 0.0f && this.Stroke != Color.Empty; }
        }

        #endregion

        #region caches

        /// <summary>
        /// Guards Dispose so the shared reference count is decremented at most once per instance.
        /// </summary>
        private bool _disposed;

        // GraphicsPath is shared within the same thread,
        // no synchronizations are made.
        private GraphicsPath _path;

        private protected virtual IconBounds GetLayoutBounds()
        {
            // Direct2DPath yields null when Direct2D was never ready or geometry creation failed;
            // the result then comes from IconBounds.f.
            if (this.Direct2DPath == null)
            {
                return IconBounds.f;
            }

            return this.Direct2DPath.m_q();
        }

        public override Size Size
        {
            get
            {
                // A size set explicitly on the base wins over anything measured from the geometry.
                Size size = base.Size;
                if (!size.IsEmpty)
                {
                    return size;
                }

                // Measures the Direct2D geometry only while Direct2D is still usable for this
                // instance.
                if (this._d2dRendererReady && !this._d2dRendererFailed)
                {
                    try
                    {
                        // The bounds are used only when the p_i flag on them is false; otherwise
                        // control falls through to the GDI+ path bounds.
                        IconBounds doc = GetLayoutBounds();
                        if (!doc.p_i)
                        {
                            return Rectangle.Round(doc.m_b()).Size;
                        }
                    }
                    catch (Exception)
                    {
                        // A failure here disables Direct2D for every icon through the static flag,
                        // and for this instance through _d2dRendererFailed, so later calls skip
                        // straight to GDI+.
                        C1VectorIcon.IsDirect2DRendererAvailable = false;
                        this._d2dRendererFailed = true;
                    }
                }

                // GDI+ fallback: the rounded bounds of the cached path give the size, and
                // Size.Empty is returned when no path can be built.
                GraphicsPath path = this.GdiPath;
                if (path != null)
                {
                    return Rectangle.Round(path.GetBounds()).Size;
                }

                return Size.Empty;
            }

            set
            {
                // Setting a non-empty size disables the measurement above; an empty size
                // re-enables it.
                base.Size = value;
            }
        }

        // Sharing prepared resources.
        static object s_resourceAccess = new object();
        /// <summary>
        /// Counts instances holding the shared resources; the factory and device are disposed when
        /// it reaches zero.
        /// </summary>
        static int s_libHandle = 0;
        static Direct2DFactory s_d2dFactory;
        static Direct2DDevice s_rendererGDI = null;

        /// <summary>
        /// Per-instance Direct2D geometry, built on first use and disposed in Dispose.
        /// </summary>
        private PathGeometry _d2dPath;
        /// <summary>
        /// True once the shared resources were acquired in the constructor; Dispose decrements the
        /// shared count only when it is set.
        /// </summary>
        private bool _d2dRendererReady;
        private bool _d2dRendererFailed;

        private void AcquireRendererResources()
        {
            try
            {
                // The count is incremented first and the shared objects are created only when
                // absent, so later instances reuse them.
                lock (s_resourceAccess)
                {
                    s_libHandle++;

                    if (s_d2dFactory == null)
                    {
                        s_d2dFactory = Direct2DFactory.m_a(ToggleState2.a);
                    }

                    if (s_rendererGDI == null)
                    {
                        s_rendererGDI = Direct2DDevice.m_a();
                    }
                }

                // These flags are set outside the lock; they describe only this instance, apart
                // from the static availability flag.
                _d2dRendererReady = true;
                _d2dRendererFailed = false;
                C1VectorIcon.IsDirect2DRendererAvailable = true;
            }
            catch (Exception)
            {
                // On failure this instance's increment is undone, and the shared objects are torn
                // down when no other instance still holds them, so a failed constructor leaves the
                // count balanced.
                C1VectorIcon.IsDirect2DRendererAvailable = false;
                _d2dRendererFailed = true;
                _d2dRendererReady = false;
                _d2dPath?.Dispose();
                _d2dPath = null;

                lock (s_resourceAccess)
                {
                    --s_libHandle;
                    if (s_libHandle <= 0)
                    {
                        s_rendererGDI?.Dispose();
                        s_rendererGDI = null;
                        s_d2dFactory?.Dispose();
                        s_d2dFactory = null;
                    }
                }
            }
        }

        /// <summary>
        /// Subclasses build the Direct2D geometry here; any exception it throws turns Direct2D off,
        /// as handled in Direct2DPath.
        /// </summary>
        private protected abstract PathGeometry CreateRenderer2();

        private protected Direct2DFactory Factory
        {
            // Exposes the shared factory to subclasses, for example while building geometry in
            // CreateRenderer2.
            get { return s_d2dFactory; }
        }

        private PathGeometry Direct2DPath
        {
            get
            {
                // Geometry is created only while resources are ready, and once per instance; a
                // later null means creation failed or resources were never acquired.
                if (this._d2dPath == null && this._d2dRendererReady)
                {
                    try
                    {
                        this._d2dPath = this.CreateRenderer2();
                    }
                    catch (Exception)
                    {
                        // Creation failure is recorded both globally and per instance, and null is
                        // returned so callers take the GDI+ route.
                        C1VectorIcon.IsDirect2DRendererAvailable = false;
                        this._d2dRendererFailed = true;
                        return null;
                    }
                }

                return this._d2dPath;
            }
        }

        private System.Drawing.Drawing2D.GraphicsPath GdiPath
        {
            get
            {
                // Built once and reused; RenderWithGdi clones it before transforming, so this
                // cached copy keeps its original coordinates.
                if (this._path == null)
                {
                    this._path = this.CreatePath();
                }

                return this._path;
            }
        }

        /// <summary>
        ///  Creates a vector path representation of the vector icon.
        /// </summary>
        /// <returns>
        ///  A <see cref="GraphicsPath"/> representation of the vector icon.
        /// </returns>
        protected abstract System.Drawing.Drawing2D.GraphicsPath CreatePath();

        #endregion

        #region image access

        /// <summary>
        ///  Initializes a new instance of the <see cref="VectorIconRenderer"/> class.
        /// </summary>
        /// <param name="icon">
        ///  The vector icon this <see cref="VectorIconRenderer"/> is built over.
        /// </param>
        /// <param name="deviceDpi">
        ///  The screen DPI, The default setting is 96.
        /// </param>
        protected VectorIconRenderer(C1VectorIcon icon, int deviceDpi = 96)
            : base(icon, deviceDpi)
        {
            // Runs for every instance; if acquisition fails the instance still works through GDI+.
            AcquireRendererResources();
        }

        /// <summary>
        ///  Overridden. Clears any obsolete data.
        /// </summary>
        /// <param name="disposing">
        ///  true to indicate the object is being disposed explicitly;
        ///  false if it is disposed by runtime.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // A second call returns at once, so the shared count is not decremented twice.
            if (_disposed)
            {
                return;
            }

            base.Dispose(disposing);
            if (disposing)
            {
                // Both cached geometries are released before the shared-resource count is
                // decremented.
                this._path?.Dispose();
                this._path = null;
                this._d2dPath?.Dispose();
                this._d2dPath = null;

                lock (s_resourceAccess)
                {
                    // Only an instance that succeeded in acquiring resources gives its count back,
                    // because a failed acquire already undid its own increment.
                    if (this._d2dRendererReady)
                    {
                        --s_libHandle;
                    }
                    // The last holder disposes the shared device and factory; a later constructor
                    // recreates them.
                    if (s_libHandle <= 0)
                    {
                        s_rendererGDI?.Dispose();
                        s_rendererGDI = null;
                        s_d2dFactory?.Dispose();
                        s_d2dFactory = null;
                    }
                }
            }

            // Set even when disposing is false, so a later explicit Dispose does nothing.
            _disposed = true;
        }

        /// <summary>
        ///  Obtains the bitmap representation of the underlying vector icon.
        /// </summary>
        /// <returns>
        ///  An <see cref="Image"/> that represents the underlying vector icon.
        /// </returns>
        public override Image GetImage()
        {
            // Rendered images are cached; callers get the same instance until the base clears
            // CachedImage.
            Image result = CachedImage;
            if (result != null)
            {
                return result;
            }

            Size size = this.ScaledSize;
            int width = size.Width, height = size.Height;
            // Zero or negative scaled sizes produce no image rather than an empty bitmap.
            if (width <= 0 || height <= 0)
            {
                return null;
            }

            // Try Direct2D Renderer first.
            if (this._d2dRendererReady && !this._d2dRendererFailed &&
                C1VectorIcon.IsDirect2DRendererAvailable && C1VectorIcon.UseDirect2DRenderer)
            {
                // Direct2D is tried only when this instance is ready and unfailed, and the static
                // flags both allow it.
                try
                {
                    // A null result, for example when the geometry or shared objects are missing,
                    // falls through to GDI+ without marking Direct2D as failed.
                    result = RenderWithDirect2D(width, height);
                    if (result != null)
                    {
                        if (RightToLeft)
                        {
                            // Right-to-left layouts mirror the finished bitmap horizontally; the
                            // cache then holds the mirrored image.
                            result.RotateFlip(RotateFlipType.RotateNoneFlipX);
                        }

                        CachedImage = result;
                        return result;
                    }
                }
                catch (Exception)
                {
                    // An exception disables Direct2D globally and discards any partial bitmap
                    // before the GDI+ attempt.
                    C1VectorIcon.IsDirect2DRendererAvailable = false;
                    _d2dRendererFailed = true;
                    result?.Dispose();
                    result = null;
                }
            }

            // Fall-back to use GDI renderer.
            result = RenderWithGdi(width, height);
            if (result != null)
            {
                if (RightToLeft)
                {
                    result.RotateFlip(RotateFlipType.RotateNoneFlipX);
                }

                // Only a non-null GDI+ result is cached, so a missing path is retried on the next
                // call.
                CachedImage = result;
            }

            return result;
        }

        #endregion

        #region Direct2D power renderer

        private Image RenderWithDirect2D(int pixelWidth, int pixelHeight)
        {
            // Touching Direct2DPath may create the geometry here and may switch Direct2D off if
            // that creation fails.
            if (this.Direct2DPath == null)
            {
                return null;
            }

            // The whole render runs under the shared lock, since all instances draw through the
            // same device and factory.
            lock (s_resourceAccess)
            {
                // Another instance's Dispose may have released the shared objects, in which case
                // null sends the caller to GDI+.
                if (s_d2dFactory == null || s_rendererGDI == null)
                {
                    return null;
                }

                try
                {
                    using (BitmapRenderTarget pEffectiveTarget = BitmapRenderTarget.m_a(s_rendererGDI, pixelWidth, pixelHeight, BitmapFormat.z, AlphaMode.b))
                    {
                        RenderOptions pRenderingSettings = new RenderOptions(
                            ScaleMode.a, new FormatPair(ResourceCode.cj, LayoutMode.b), DeviceDpi, DeviceDpi,
                            RenderKind.a, EncodingKind.a);

                        using (RenderContext renderTarget = RenderContext.m_a(s_d2dFactory, pEffectiveTarget, pRenderingSettings))
                        {
                            // Fits the unscaled icon Size into the view box; DPI scaling is
                            // applied through DeviceDpi in the render options, not through the
                            // matrix.
                            Size size = this.Size;
                            int width = size.Width;
                            int height = size.Height;
                            // Without a view box, the geometry's own rounded bounds act as the
                            // source rectangle.
                            Rectangle viewRect = ViewBox.IsEmpty ? Rectangle.Round(this.Direct2DPath.m_q().m_b()) : ViewBox;
                            float scaleX = (width - StrokeThickness) / viewRect.Width;
                            float scaleY = (height - StrokeThickness) / viewRect.Height;
                            // Uniform scale that fits both axes. For example, a 32x16 size, 24x24
                            // view box and stroke 2 give scaleX = 30/24 = 1.25 and scaleY = 14/24
                            // ≈ 0.583, so scale ≈ 0.583.
                            float scale = Math.Min(scaleX, scaleY);
                            Matrix3x2 matrix = Matrix3x2.b;
                            float offsetX;
                            // Both offsets start at half the stroke so the outline is not clipped
                            // at the edges.
                            float offsetY = offsetX = StrokeThickness * 0.5f;
                            if (scaleX != scale)
                            {
                                // The looser axis is centred. Continuing the example, offsetX = 1
                                // + (32 − 24 × 0.583) / 2 = 1 + 9 = 10, while offsetY stays 1.
                                offsetX += (width - viewRect.Width * scale) * 0.5f;
                            }
                            if (scaleY != scale)
                            {
                                offsetY += (height - viewRect.Height * scale) * 0.5f;
                            }

                            // Shifts the view box origin to zero after scaling, so a box starting
                            // at (4,4) moves the shape back by 4 × scale.
                            offsetX -= viewRect.X * scale;
                            offsetY -= viewRect.Y * scale;
                            // Scale is applied first and the translation second, so the offsets
                            // above are in output pixels.
                            matrix = Matrix3x2.m_ag(scale, scale) * Matrix3x2.m_aa(offsetX, offsetY);

                            renderTarget.m_ag(AllowSmoothing ? TextMode.a : TextMode.b);
                            renderTarget.m_aq();
                            // Clears to BackColor so transparent back colours leave unpainted
                            // pixels transparent.
                            renderTarget.m_ap(new BrushColor(BackColor));

                            using (GeometryBuilder geometry = GeometryBuilder.m_a(Factory, this.Direct2DPath, matrix))
                            {
                                Color color = Color;
                                if (IsFilled)
                                {
                                    using (SolidBrush2 brush = SolidBrush2.m_a(renderTarget, new BrushColor(color)))
                                    {
                                        renderTarget.m_g(geometry, brush);
                                    }

                                    // A filled shape gets an extra outline only when the icon
                                    // defines a real stroke.
                                    if (HasStroke)
                                    {
                                        DrawGeometryStroke(renderTarget, geometry, Stroke);
                                    }
                                }
                                else
                                {
                                    // An unfilled shape is outlined in the main colour.
                                    DrawGeometryStroke(renderTarget, geometry, color);
                                }

                            }
                            // Drawing ends before the bitmap is read back, so the copy sees the
                            // finished frame.
                            renderTarget.m_at(false);

                            return CreateBitmapFromPixy(pEffectiveTarget);
                        }
                    }
                }
                catch (Exception)
                {
                    // Any rendering error returns null here instead of throwing, so GetImage falls
                    // back to GDI+ without setting the failure flags.
                    return null;
                }
            }
        }

        private void DrawGeometryStroke(DrawingSurface target, Geometry geometry, Color color)
        {
            using (SolidBrush2 brush = SolidBrush2.m_a(target, new BrushColor(color)))
            {
                // Falls back to a width of 1 when no stroke is defined, as for unfilled shapes.
                float lineWidth = HasStroke ? StrokeThickness : 1.0f;
                target.m_aa(geometry, brush, lineWidth, null);
            }
        }

        private Bitmap CreateBitmapFromPixy(BitmapRenderTarget source)
        {
            BitmapProperties properties = source.p_a;
            int width = properties.b;
            int height = properties.c;
            // Premultiplied 32-bit ARGB is used for both the bitmap and the locked buffer.
            Bitmap result = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
            BitmapData d = result.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);
            try
            {
                int stride = d.Stride;
                // The buffer size is the row stride times the height; the stride may exceed width
                // × 4 because of row padding.
                int totalSize = stride * height;
                source.m_i(IntPtr.Zero, stride, totalSize, d.Scan0);
            }
            finally
            {
                // Unlocking in finally keeps the bitmap usable even if the copy throws.
                result.UnlockBits(d);
            }

            return result;
        }
        #endregion

        #region GDI renderer

        private Image RenderWithGdi(int width, int height)
        {
            Bitmap result = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(result))
            {
                // A clone is transformed, so the cached GdiPath stays in source coordinates for
                // later sizes. A null clone disposes the bitmap's graphics and returns null
                // without caching.
                using (GraphicsPath path = this.GdiPath?.Clone() as GraphicsPath)
                {
                    if (path == null)
                    {
                        return null;
                    }

                    Rectangle viewRect = ViewBox.IsEmpty ? Rectangle.Round(path.GetBounds()) : ViewBox;

                    // The transform is skipped only when the view box already sits at the origin
                    // with exactly the target size and there is no stroke.
                    if (viewRect.Width != width || viewRect.Height != height || StrokeThickness > 0.0f || viewRect.X != 0 || viewRect.Y != 0)
                    {
                        // Same fitting as the Direct2D route; for example, a 32x16 target, 24x24
                        // view box and stroke 2 give scale ≈ 0.583 and offsets (10, 1).
                        float scaleX = (width - StrokeThickness) / viewRect.Width;
                        float scaleY = (height - StrokeThickness) / viewRect.Height;
                        float scale = Math.Min(scaleX, scaleY);
                        float offsetX, offsetY = offsetX = StrokeThickness * 0.5f;
                        if (scaleX != scale)
                        {
                            offsetX += (width - viewRect.Width * scale) * 0.5f;
                        }
                        if (scaleY != scale)
                        {
                            offsetY += (height - viewRect.Height * scale) * 0.5f;
                        }

                        offsetX -= viewRect.X * scale;
                        // GDI+ offsets are truncated to whole pixels, so 10.6 becomes 10, which
                        // keeps edges aligned; the Direct2D route keeps fractions.
                        offsetX = (int)offsetX;
                        offsetY -= viewRect.Y * scale;
                        offsetY = (int)offsetY;

                        Matrix matrix = new Matrix();
                        if (offsetX != 0.0f || offsetY != 0.0)
                        {
                            // Matrix.Translate followed by Scale uses prepend order, so points are
                            // scaled first and then translated, matching the Direct2D matrix.
                            matrix.Translate(offsetX, offsetY);
                        }

                        if (scale != 1.0f)
                        {
                            matrix.Scale(scale, scale);
                        }

                        // Leaves the clone untouched when the result would be the identity.
                        if (scale != 1.0f || offsetX != 0.0f || offsetY != 0.0f)
                        {
                            path.Transform(matrix);
                        }
                    }

                    Color color = Color;
                    // The whole bitmap is cleared to BackColor before drawing.
                    g.Clear(BackColor);

                    if (IsFilled)
                    {
                        using (SolidBrush brush = new SolidBrush(color))
                        {
                            // Anti-aliasing follows the icon's AllowSmoothing setting.
                            g.SmoothingMode = AllowSmoothing
                                ? SmoothingMode.AntiAlias : SmoothingMode.None;
                            g.InterpolationMode = InterpolationMode.High;
                            g.FillPath(brush, path);
                        }

                        // Outline over the fill only when the icon defines a stroke.
                        if (HasStroke)
                        {
                            DrawGraphicsPathStroke(g, path, Stroke);
                        }
                    }
                    else
                    {
                        // Unfilled shapes are outlined with the main colour at StrokeThickness.
                        DrawGraphicsPathStroke(g, path, color);
                    }
                }
            }

            return result;
        }

        private void DrawGraphicsPathStroke(Graphics graphics, GraphicsPath path, Color color)
        {
            // The pen width is StrokeThickness even when no stroke is defined.
            using (Pen pen = new Pen(color, this.StrokeThickness))
            {
                // The outline uses HighQuality rather than AntiAlias smoothing, again only when
                // smoothing is allowed.
                graphics.SmoothingMode = this.AllowSmoothing
                    ? SmoothingMode.HighQuality : SmoothingMode.None;
                graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
                graphics.DrawPath(pen, path);
            }
        }
        #endregion
    }
}
