/*
 * Renders a vector icon into a bitmap of the requested size, using Direct2D when it is usable and
 * GDI+ otherwise. Subclasses supply a GraphicsPath for GDI+ and a PathGeometry for Direct2D;
 * InitializeUI rebuilds both when IsPathDirty is set, and FinalizeUI disposes them. The Direct2D
 * factory and device are static, shared by all instances and guarded by syncRoot. refCount counts
 * holders: each constructor adds one, a failed setup or FinalizeUI removes one, and the last
 * release disposes both. Any Direct2D exception marks this element failed and clears
 * C1VectorIcon.IsDirect2DRendererAvailable, after which GetImage draws with GDI+.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace C1.Framework
{
    public abstract class VectorIconElement : IconElement
    {
        /// <summary>
        /// Supplies the path used for GDI+ drawing and, when ViewBox is empty, for ActualViewBox.
        /// </summary>
        protected abstract System.Drawing.Drawing2D.GraphicsPath CreatePath();

        private System.Drawing.Rectangle viewBox;

        private float strokeThickness;

        private bool allowSmoothing = true;

        private System.Drawing.Color stroke;

        private System.Drawing.Drawing2D.GraphicsPath path = null;


        public VectorIconElement()
        {
            InitializeDirect2D();
        }

        public VectorIconElement(string key) : base(key)
        {
            InitializeDirect2D();
        }

        public VectorIconElement(C1VectorIcon icon) : base(icon)
        {
            InitializeDirect2D();
        }

        public VectorIconElement(C1VectorIcon icon, Style style) : base(icon, style)
        {
            InitializeDirect2D();
        }

        /// <summary>
        /// Shared by every instance and guarded by syncRoot.
        /// </summary>
        private static Direct2DFactory factory = null;
        private static Direct2DDevice device = null;
        private static readonly object syncRoot = new object();
        /// <summary>
        /// Number of instances holding the shared factory and device. Reaching zero disposes both.
        /// </summary>
        private static int refCount = 0;

        private PathGeometry geometry = null;
        /// <summary>
        /// direct2DInitialized records that this instance holds a reference, and direct2DFailed
        /// stops further Direct2D use by this instance.
        /// </summary>
        private bool direct2DInitialized = false;
        private bool direct2DFailed = false;

        /// <summary>
        /// Takes a reference and creates the shared factory and device the first time. If either
        /// creation throws, the reference just taken is given back, and when it was the last one,
        /// any shared objects already made are disposed.
        /// </summary>
        private void InitializeDirect2D()
        {
            try
            {
                lock (syncRoot)
                {
                    refCount++;

                    if (factory == null)
                    {
                        factory = Direct2DFactory.m_a(ToggleState2.a);
                    }

                    if (device == null)
                    {
                        device = Direct2DDevice.m_a();
                    }
                }

                this.direct2DInitialized = true;
                this.direct2DFailed = false;
                // Success here sets the process-wide flag back to true, even if another element
                // had cleared it.
                C1VectorIcon.IsDirect2DRendererAvailable = true;
            }
            catch (Exception)
            {
                C1VectorIcon.IsDirect2DRendererAvailable = false;
                this.direct2DFailed = true;
                this.direct2DInitialized = false;
                this.geometry?.Dispose();
                this.geometry = null;

                lock (syncRoot)
                {
                    refCount--;
                    if (refCount <= 0)
                    {
                        device?.Dispose();
                        device = null;
                        factory?.Dispose();
                        factory = null;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the path and, when Direct2D is usable for this element, the render geometry. A
        /// geometry failure turns off Direct2D for this element and process-wide but keeps the new
        /// path for GDI+. IsPathDirty is cleared whether or not anything was rebuilt.
        /// </summary>
        protected override void InitializeUI()
        {
            base.FinalizeUI();

            if (IsPathDirty)
            {
                // The old path is disposed before the new one replaces it, and the geometry below
                // is handled the same way.
                this.path?.Dispose();
                this.path = CreatePath();

                if (this.direct2DInitialized && !this.direct2DFailed)
                {
                    try
                    {
                        this.geometry?.Dispose();
                        this.geometry = CreateRenderGeometry();
                    }
                    catch (Exception)
                    {
                        C1VectorIcon.IsDirect2DRendererAvailable = false;
                        this.direct2DFailed = true;
                        this.geometry?.Dispose();
                        this.geometry = null;
                    }
                }
            }

            IsPathDirty = false;
        }

        /// <summary>
        /// Releases the path and geometry and, if this instance holds a reference, its share of the
        /// static factory and device.
        /// </summary>
        protected override void FinalizeUI()
        {
            this.path?.Dispose();
            this.path = null;
            this.geometry?.Dispose();
            this.geometry = null;

            if (this.direct2DInitialized)
            {
                lock (syncRoot)
                {
                    refCount--;
                    if (refCount <= 0)
                    {
                        device?.Dispose();
                        device = null;
                        factory?.Dispose();
                        factory = null;
                    }
                }
            }

            base.FinalizeUI();
        }

        /// <summary>
        /// Returns the shared static factory. RenderDirect2D reads it while holding syncRoot.
        /// </summary>
        private protected Direct2DFactory EdgeMode
        {
            get { return factory; }
        }

        public System.Drawing.Rectangle ViewBox
        {
            get { return viewBox; }
            set
            {
                if (viewBox != value)
                {
                    viewBox = value;
                    SetIconDirty();
                }
            }
        }

        public float StrokeThickness
        {
            get { return strokeThickness; }
            set
            {
                if (strokeThickness != value)
                {
                    strokeThickness = value;
                    SetIconDirty();
                }
            }
        }

        public System.Drawing.Color Stroke
        {
            get { return stroke; }
            set
            {
                if (stroke != value)
                {
                    stroke = value;
                    SetIconDirty();
                }
            }
        }

        public bool AllowSmoothing
        {
            get { return allowSmoothing; }
            set
            {
                if (allowSmoothing != value)
                {
                    allowSmoothing = value;
                    SetIconDirty();
                }
            }
        }

        /// <summary>
        /// Returns ViewBox as floats, or the path's bounds when ViewBox is empty and a path exists;
        /// otherwise an empty rectangle.
        /// </summary>
        protected System.Drawing.RectangleF ActualViewBox
        {
            get
            {
                var bounds = (System.Drawing.RectangleF)ViewBox;
                if (bounds.IsEmpty && path != null)
                {
                    bounds = path.GetBounds();
                }
                return bounds;
            }
        }

        /// <summary>
        /// Only an icon without a fixed view box reports that it should resize.
        /// </summary>
        protected override bool ShouldResize
        {
            get { return ViewBox.IsEmpty; }
        }

        /// <summary>
        /// Copies the vector settings from a changed C1VectorIcon. ViewBox goes through its setter,
        /// which calls SetIconDirty on a change, while the other three values are written straight
        /// to their fields. The path is then marked dirty so the next InitializeUI rebuilds it.
        /// </summary>
        protected override void OnIconChanged(C1Icon icon, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnIconChanged(icon, e);
            var vectorIcon = icon as C1VectorIcon;
            ViewBox = vectorIcon.ViewBox;
            strokeThickness = vectorIcon.StrokeThickness;
            allowSmoothing = vectorIcon.AllowSmoothing;
            stroke = vectorIcon.Stroke;
            SetPathDirty();
        }

        protected bool IsPathDirty
        {
            get; private set;
        }

        protected void SetPathDirty(bool dirty = true)
        {
            IsPathDirty = dirty;
        }

        private protected abstract PathGeometry CreateRenderGeometry();

        internal virtual bool HasFill
        {
            get { return true; }
        }

        /// <summary>
        /// Requires both a positive thickness and a non-empty color.
        /// </summary>
        private protected bool HasStroke
        {
            get { return StrokeThickness > 0f && Stroke != System.Drawing.Color.Empty; }
        }

        /// <summary>
        /// Returns false for a zero or negative size. Direct2D is tried only when this element is
        /// initialized and not failed, has a geometry, and both static switches allow it. A throw
        /// turns off Direct2D, whereas a null image simply falls through. GDI+ then renders if a
        /// path exists.
        /// </summary>
        protected override bool GetImage(ref System.Drawing.Image image, int width, int height)
        {
            if (height <= 0 || width <= 0)
            {
                return false;
            }

            if (this.direct2DInitialized && !this.direct2DFailed && this.geometry != null && C1VectorIcon.IsDirect2DRendererAvailable && C1VectorIcon.UseDirect2DRenderer)
            {
                try
                {
                    image = RenderDirect2D(width, height);

                    if (image != null)
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                    C1VectorIcon.IsDirect2DRendererAvailable = false;
                    this.direct2DFailed = true;
                    image?.Dispose();
                    image = null;
                }
            }

            if (this.path == null)
            {
                return false;
            }

            return RenderGdi(ref image, width, height);
        }

        private System.Drawing.Image RenderDirect2D(int width, int height)
        {
            if (this.geometry == null)
            {
                return null;
            }

            // The whole render holds syncRoot, so a concurrent FinalizeUI cannot dispose the
            // shared factory or device midway. Any exception inside returns null without marking a
            // failure.
            lock (syncRoot)
            {
                if (factory == null || device == null)
                {
                    return null;
                }

                try
                {
                    using (var target = BitmapRenderTarget.m_a(device, width, height, BitmapFormat.z, AlphaMode.b))
                    {
                        var dpi = base.GetDeviceDPI();
                        var options = new RenderOptions(ScaleMode.a, new FormatPair(ResourceCode.cj, LayoutMode.b), dpi, dpi, RenderKind.a, EncodingKind.a);
                        using (var context = RenderContext.m_a(factory, target, options))
                        {
                            var targetSize = context.m_ax();
                            var targetWidth = targetSize.b;
                            var targetHeight = targetSize.c;
                            // An empty viewBox means the geometry's own bounds, rounded to
                            // integers.
                            var bounds = viewBox.IsEmpty ? System.Drawing.Rectangle.Round(this.geometry.m_q().m_b()) : viewBox;
                            // Fits the bounds inside the target less one stroke width, keeping the
                            // aspect ratio by using the smaller scale. Example: for a 32x32
                            // target, stroke 2 and bounds 0,0,24,12, scaleX is 1.25, scaleY is 2.5
                            // and scale is 1.25. offsetX is 1 and offsetY is 1 + (32 - 15) * 0.5 =
                            // 9.5, which centers the shorter axis.
                            var scaleX = (targetWidth - strokeThickness) / bounds.Width;
                            var scaleY = (targetHeight - strokeThickness) / bounds.Height;
                            var scale = System.Math.Min(scaleX, scaleY);
                            var offsetX = strokeThickness * 0.5f;
                            var offsetY = offsetX;

                            if (scaleX != scale)
                            {
                                offsetX += (targetWidth - bounds.Width * scale) * 0.5f;
                            }
                            if (scaleY != scale)
                            {
                                offsetY += (targetHeight - bounds.Height * scale) * 0.5f;
                            }
                            // Subtracts the bounds' origin, scaled, so that the bounds start at
                            // the stroke and centering offsets.
                            offsetX -= bounds.X * scale;
                            offsetY -= bounds.Y * scale;

                            // The scale is applied first, then the translation.
                            var transform = Matrix3x2.m_ag(scale, scale) * Matrix3x2.m_aa(offsetX, offsetY);

                            // The smoothing flag selects the value 0 or 1 passed to context.m_ag.
                            context.m_ag((TextMode)(allowSmoothing ? 0 : 1));
                            context.m_aq();
                            context.m_ap(new BrushColor(BackColor));

                            using (var renderGeometry = GeometryBuilder.m_a(EdgeMode, geometry, transform))
                            {
                                var foreColor = Element.GetForeColor(this, true);
                                // Filled icons get a fill in the fore color plus an optional
                                // outline in Stroke. Unfilled icons are outlined in the fore color
                                // instead.
                                if (HasFill)
                                {
                                    using (var brush = SolidBrush2.m_a(context, new BrushColor(foreColor)))
                                    {
                                        context.m_g(renderGeometry, brush);
                                    }
                                    if (HasStroke)
                                    {
                                        DrawGeometryStroke(context, renderGeometry, Stroke);
                                    }
                                }
                                else
                                {
                                    DrawGeometryStroke(context, renderGeometry, foreColor);
                                }
                            }

                            context.m_at(false);

                            return ToBitmap(target);
                        }
                    }
                }
                catch
                {
                    return null;
                }
            }
        }

        private void DrawGeometryStroke(DrawingSurface surface, Geometry geometryToDraw, System.Drawing.Color color)
        {
            using (var brush = SolidBrush2.m_a(surface, new BrushColor(color)))
            {
                // When no stroke is configured, outlines use a width of 1.
                var thickness = HasStroke ? strokeThickness : 1f;
                surface.m_aa(geometryToDraw, brush, thickness, null);
            }
        }

        /// <summary>
        /// Copies the target's pixels into a new premultiplied 32-bit ARGB bitmap. The locked
        /// buffer's stride, total size and start address are handed to target.m_i, and the bits are
        /// unlocked even if that call throws.
        /// </summary>
        private System.Drawing.Bitmap ToBitmap(BitmapRenderTarget target)
        {
            var properties = target.p_a;
            var width = properties.b;
            var height = properties.c;
            var bitmap = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            var format = System.Drawing.Imaging.PixelFormat.Format32bppPArgb;
            var data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, format);
            try
            {
                var stride = data.Stride;
                // Example: a width of 16 gives a stride of 64 bytes, so a height of 16 needs 1024
                // bytes.
                var bufferSize = stride * height;
                target.m_i(System.IntPtr.Zero, stride, bufferSize, data.Scan0);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            return bitmap;
        }

        /// <summary>
        /// Draws a transformed clone so the stored path keeps its own coordinates. A new bitmap is
        /// always assigned to image and true is returned.
        /// </summary>
        private bool RenderGdi(ref System.Drawing.Image image, int width, int height)
        {
            image = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(image))
            {
                using (var pathCopy = (GraphicsPath)path.Clone())
                {
                    var bounds = ActualViewBox;
                    // The transform is skipped only when the bounds already sit at 0,0 with
                    // exactly the target size and there is no stroke.
                    if (bounds.Width != width || bounds.Height != height || strokeThickness > 0f || bounds.X != 0f || bounds.Y != 0f)
                    {
                        var offsetX = strokeThickness * 0.5f;
                        var offsetY = offsetX;
                        var scaleX = (width - strokeThickness) / bounds.Width;
                        var scaleY = (height - strokeThickness) / bounds.Height;
                        var scale = System.Math.Min(scaleX, scaleY);

                        if (scaleX != scale)
                        {
                            offsetX += (width - bounds.Width * scale) * 0.5f;
                        }
                        if (scaleY != scale)
                        {
                            offsetY += (height - bounds.Height * scale) * 0.5f;
                        }
                        // Same fit as the Direct2D render, but the offsets are truncated to whole
                        // pixels: the 9.5 offset in that example becomes 9.
                        offsetX -= bounds.X * scale;
                        offsetX = (int)offsetX;
                        offsetY -= bounds.Y * scale;
                        offsetY = (int)offsetY;

                        var matrix = new Matrix();

                        if (offsetX != 0f || offsetY != 0f)
                        {
                            matrix.Translate(offsetX, offsetY);
                        }

                        // Translate is called before Scale with the default prepend order, so
                        // points are scaled first and then shifted, matching the Direct2D
                        // transform.
                        if (scale != 1f)
                        {
                            matrix.Scale(scale, scale);
                        }

                        if (scale != 1f || offsetX != 0f || offsetY != 0f)
                        {
                            pathCopy.Transform(matrix);
                        }
                    }

                    var foreColor = Element.GetForeColor(this, true);

                    // BackColor fills the whole bitmap before the icon is drawn.
                    graphics.Clear(BackColor);

                    // Paint path

                    if (HasFill)
                    {
                        using (var brush = new SolidBrush(foreColor))
                        {
                            graphics.SmoothingMode = this.allowSmoothing ? System.Drawing.Drawing2D.SmoothingMode.AntiAlias : System.Drawing.Drawing2D.SmoothingMode.None;
                            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                            graphics.FillPath(brush, pathCopy);
                        }
                        if (HasStroke)
                        {
                            DrawPathStroke(graphics, pathCopy, Stroke);
                        }
                    }
                    else
                    {
                        DrawPathStroke(graphics, pathCopy, foreColor);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The pen width is strokeThickness, and outline smoothing uses HighQuality where the fill
        /// uses AntiAlias.
        /// </summary>
        private void DrawPathStroke(System.Drawing.Graphics graphics, System.Drawing.Drawing2D.GraphicsPath pathToDraw, System.Drawing.Color color)
        {
            using (var pen = new Pen(color, strokeThickness))
            {
                graphics.SmoothingMode = this.allowSmoothing ? System.Drawing.Drawing2D.SmoothingMode.HighQuality : System.Drawing.Drawing2D.SmoothingMode.None;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                graphics.DrawPath(pen, pathToDraw);
            }
        }
    }
}
