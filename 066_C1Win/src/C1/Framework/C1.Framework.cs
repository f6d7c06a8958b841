/*
 * Renders vector icons into bitmaps at a requested size, preferring Direct2D geometry drawn into a
 * WIC bitmap and falling back to a GDI+ path. The Direct2D and WIC factories are static and shared
 * by all elements: each constructor increments LockRef under myLock, FinalizeUI or a failed
 * initialization decrements it, and the factories are disposed when it reaches zero. An exception
 * while initializing Direct2D, building the geometry, or escaping the Direct2D render call clears
 * both the instance's working flag and the static IsDirect2DRendererAvailable flag, which sends
 * GetImage to GDI+. C1VectorIcon holds the icon's ViewBox, stroke and smoothing settings and
 * raises property changes. OnIconChanged copies those settings into the element and marks the path
 * dirty, and InitializeUI then rebuilds the path and geometry.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

#pragma warning disable 1591 // ignore missing doc comments

namespace C1.Framework
{
    /// <summary>
    /// Subclasses supply the shape twice, as a GDI+ path for the fallback and as a Direct2D
    /// geometry for the preferred renderer.
    /// </summary>
    public abstract class VectorIconElement : IconElement
    {
        /// <summary>
        /// Guards the shared factories and LockRef, and serializes Direct2D drawing because the
        /// factory is created single-threaded.
        /// </summary>
        private static readonly Object myLock = new Object();
        /// <summary>
        /// Count of live elements holding the shared factories.
        /// </summary>
        private static int LockRef = 0;

        private static Factory2D _myFactory;
        private static LocalWriteFactory _localWriteFactory;

        private GraphicsPath _path;
        private PathGeometry _geometry;
        private bool _isD2DInitialized;
        private bool _isD2DWorking;

        protected abstract GraphicsPath CreatePath();
        private protected abstract PathGeometry CreateGeometry();

        #region Constructor

        public VectorIconElement()
        {
            _InitializeD2DRenderResources();
        }
        public VectorIconElement(string key)
            : base(key)
        {
            _InitializeD2DRenderResources();
        }
        public VectorIconElement(C1VectorIcon icon)
            : base(icon)
        {
            _InitializeD2DRenderResources();
        }
        public VectorIconElement(C1VectorIcon icon, Style style)
            : base(icon, style)
        {
            _InitializeD2DRenderResources();
        }

        /// <summary>
        /// Increments the shared count and creates each factory only if it does not exist yet. On
        /// failure the element is marked as not using Direct2D and gives its count back, and the
        /// factories are disposed when no holder is left.
        /// </summary>
        private void _InitializeD2DRenderResources()
        {
            try
            {
                lock (myLock)
                {

                    LockRef++;
                    if (_myFactory == null)
                    {
                        _myFactory = Factory2D.ForceGenerateV1Factory(
                            Factory2DType.SingleThreaded
                        );
                    }
                    if (_localWriteFactory == null)
                    {
                        _localWriteFactory = LocalWriteFactory.Create();
                    }
                }
                _isD2DInitialized = true;
                _isD2DWorking = true;
                // A successful element marks Direct2D as available for all elements, even after
                // another element had turned it off.
                C1VectorIcon.IsDirect2DRendererAvailable = true;
            }
            catch (Exception)
            {
                C1VectorIcon.IsDirect2DRendererAvailable = _isD2DWorking = false;
                _isD2DInitialized = false;

                _geometry?.Dispose();
                _geometry = null;

                lock (myLock)
                {

                    LockRef--;
                    if (LockRef <= 0)
                    {
                        _localWriteFactory?.Dispose();
                        _localWriteFactory = null;
                        _myFactory?.Dispose();
                        _myFactory = null;
                    }
                }
            }
        }
        #endregion

        #region New properties
        /// <summary>
        /// Rebuilds the path only while IsPathDirty is set, and also the Direct2D geometry when
        /// Direct2D still works for this element; a geometry failure leaves the GDI+ path in place
        /// for the fallback.
        /// </summary>
        protected override void InitializeUI()
        {
            base.FinalizeUI();
            if (IsPathDirty)
            {
                _path?.Dispose();
                _path = this.CreatePath();
                if (_isD2DInitialized && _isD2DWorking)
                {
                    try
                    {
                        _geometry?.Dispose();
                        _geometry = CreateGeometry();
                    }
                    catch (Exception)
                    {
                        C1VectorIcon.IsDirect2DRendererAvailable = _isD2DWorking = false;

                        _geometry?.Dispose();
                        _geometry = null;
                    }
                }
            }
            IsPathDirty = false;
        }

        /// <summary>
        /// Releases this element's path, its geometry and its share of the factories; the last
        /// holder disposes them.
        /// </summary>
        protected override void FinalizeUI()
        {
            _path?.Dispose();
            _path = null;

            _geometry?.Dispose();
            _geometry = null;

            lock (myLock)
            {
                LockRef--;
                if (LockRef <= 0)
                {
                    _localWriteFactory?.Dispose();
                    _localWriteFactory = null;
                    _myFactory?.Dispose();
                    _myFactory = null;
                }
            }
            base.FinalizeUI();
        }

        /// <summary>
        /// Shared factory used to build transformed geometry; null once the last holder has
        /// released it.
        /// </summary>
        private protected Factory2D _directFactory { get { return _myFactory; } }

        private Rectangle _ViewBox;
        /// <summary>
        /// Setting a different value marks the icon dirty; the stroke and smoothing properties
        /// below follow the same rule.
        /// </summary>
        public Rectangle ViewBox
        {
            get
            {
                return this._ViewBox;
            }
            set
            {
                if (_ViewBox != value)
                {
                    _ViewBox = value;
                    SetIconDirty();
                }
            }
        }

        private float _StrokeThickness;
        public float StrokeThickness
        {
            get
            {
                return this._StrokeThickness;
            }
            set
            {
                if (_StrokeThickness != value)
                {
                    _StrokeThickness = value;
                    SetIconDirty();
                }
            }
        }

        private Color _Stroke;
        public Color Stroke
        {
            get
            {
                return this._Stroke;
            }
            set
            {
                if (_Stroke != value)
                {
                    _Stroke = value;
                    SetIconDirty();
                }
            }
        }

        private bool _AllowSmoothing = true;
        public bool AllowSmoothing
        {
            get
            {
                return this._AllowSmoothing;
            }
            set
            {
                if (_AllowSmoothing != value)
                {
                    _AllowSmoothing = value;
                    SetIconDirty();
                }
            }
        }

        /// <summary>
        /// An empty ViewBox falls back to the bounds of the current path, so the whole shape is
        /// fitted to the image.
        /// </summary>
        protected RectangleF ActualViewBox
        {
            get
            {
                RectangleF vb = ViewBox;
                if (vb.IsEmpty && _path != null)
                {
                    vb = _path.GetBounds();
                }
                return vb;
            }
        }

        /// <summary>
        /// True only when no ViewBox is set.
        /// </summary>
        protected override bool ShouldResize
        {
            get
            {
                return ViewBox.IsEmpty;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// ViewBox goes through its setter, which marks the icon dirty when it differs, while the
        /// other three settings are written straight to the fields. The path is then marked dirty
        /// so the next InitializeUI rebuilds it.
        /// </summary>
        protected override void OnIconChanged(C1Icon icon, PropertyChangedEventArgs e)
        {
            base.OnIconChanged(icon, e);
            C1VectorIcon icon1 = icon as C1VectorIcon;
            ViewBox = icon1.ViewBox;
            _StrokeThickness = icon1.StrokeThickness;
            _AllowSmoothing = icon1.AllowSmoothing;
            _Stroke = icon1.Stroke;
            SetPathDirty();

        }

        #endregion
        #region Functions

        protected bool IsPathDirty { get; private set; }

        protected void SetPathDirty(bool dirty = true)
        {
            IsPathDirty = dirty;
        }

        /// <summary>
        /// Filled shapes use the fore color for the fill and Stroke for an optional outline;
        /// unfilled shapes are outlined in the fore color.
        /// </summary>
        virtual internal bool IsPathFilled { get { return true; } }
        /// <summary>
        /// A stroke is drawn only with a positive thickness and a non-empty color.
        /// </summary>
        private protected bool IsStrokeUsed { get { return StrokeThickness > 0 && Stroke != Color.Empty; } }

        /// <summary>
        /// Rejects non-positive sizes. Direct2D is tried only when this element's flags, the
        /// geometry, the static availability flag and UseDirect2DRenderer all allow it; a null
        /// result falls through to GDI+, and an exception also disables Direct2D. Without a path
        /// nothing is drawn and false is returned.
        /// </summary>
        protected override bool GetImage(ref Image image, int width, int height)
        {
            if (height <= 0 || width <= 0)
                return false;

            if (_isD2DInitialized && _isD2DWorking && _geometry != null && C1.Framework.C1VectorIcon.IsDirect2DRendererAvailable)
            {
                if (C1.Framework.C1VectorIcon.UseDirect2DRenderer)
                {
                    try
                    {
                        image = _Direct2DFigureRendering(width, height);
                        if (image != null)
                            return true;
                    }
                    catch (Exception)
                    {
                        C1VectorIcon.IsDirect2DRendererAvailable = _isD2DWorking = false;
                        image?.Dispose();
                        image = null;
                    }
                }
            }

            if (_path == null)
                return false;

            return _GDIPlusRendering(ref image, width, height);

        }

        /// <summary>
        /// Draws under myLock because the factories are shared; returns null when they are already
        /// released or when any step throws.
        /// </summary>
        private Image _Direct2DFigureRendering(int width, int height)
        {

            if (_geometry == null)
                return null;

            lock (myLock)
            {
                if (_myFactory == null || _localWriteFactory == null)
                {
                    return null;
                }
                try
                {
                    using (WicRenderTargetBitmap wrtb = WicRenderTargetBitmap.Create(
                        _localWriteFactory, width, height,
                        WicPixelFormat.FormatPBGRA, AlphaFormat.IgnoreAlpha))
                    {
                        int devicedpi = GetDeviceDPI();
                        RenderTargetProperties p = new RenderTargetProperties(
                                RenderTargetType.Default,
                                new PixelFormat(Format.B8G8R8A8UNorm, AlphaMode.Premultiplied),
                                devicedpi, devicedpi,
                                RenderTargetUsages.None,
                                FeatureLevel.Default);

                        using (RenderTarget rt = RenderTarget.CreateWicBitmap(
                            _myFactory, wrtb, p
                            ))
                        {
                            Size2F rtSize = rt.Size;
                            float rtWidth = rtSize.Width;
                            float rtHeight = rtSize.Height;

                            // Fits the ViewBox, or the rounded geometry bounds when it is empty,
                            // into the target less the stroke width, keeping the aspect ratio and
                            // centering along the axis with room to spare. Example: a 32x32
                            // target, stroke 2 and ViewBox 0,0,60,30 give sw 0.5, sh 1 and s 0.5;
                            // dx stays 1 and dy becomes 1 + (32 - 15) * 0.5 = 9.5.
                            RectangleF vb = ViewBox.IsEmpty ?
                                Rectangle.Round(_geometry.GetGeometry().GetBounds()) : ViewBox;

                            float sw = (rtWidth - StrokeThickness) / (float)vb.Width;
                            float sh = (rtHeight - StrokeThickness) / (float)vb.Height;


                            float s = Math.Min(sw, sh);

                            float dx = StrokeThickness * 0.5f;
                            float dy = dx;

                            if (sw != s)
                                dx += (rtWidth - vb.Width * s) * 0.5f;
                            if (sh != s)
                                dy += (rtHeight - vb.Height * s) * 0.5f;
                            // Shifting by the scaled ViewBox origin moves its top-left corner to
                            // the stroke inset.
                            dx -= vb.X * s;
                            dy -= vb.Y * s;

                            // Scaling is applied first and the offset second, so dx and dy are in
                            // target pixels.
                            Matrix3x2 matrix = Matrix3x2.Scale(s, s) * Matrix3x2.Translation(dx, dy);

                            rt.AntialiasMode = AllowSmoothing ? AntialiasMode.PerPrimitive : AntialiasMode.Aliased;
                            Color b = BackColor;
                            rt.BeginDraw();
                            // The background is cleared to BackColor before the shape is drawn.
                            rt.Clear(new Color4(b));


                            using (var pg = TransformedGeometry.Create(_directFactory, _geometry, matrix))
                            {
                                {
                                    Color color = Element.GetForeColor(this, true);

                                    if (IsPathFilled)
                                    {
                                        using (var ib = SolidColorBrush.Create(rt, new Color4(color)))
                                        {
                                            rt.FillGeometry(pg, ib);

                                        }
                                        if (IsStrokeUsed)
                                        {
                                            _DrawStroke(rt, pg, Stroke);
                                        }
                                    }
                                    else
                                    {
                                        _DrawStroke(rt, pg, color);
                                    }
                                }

                            }

                            rt.EndDraw(false);

                            // The WIC bitmap is copied out before the using block disposes it.
                            return _WicBitmapToBitmap(wrtb);
                        }
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Unfilled shapes without a usable stroke are outlined 1 unit wide.
        /// </summary>
        private void _DrawStroke(RenderTarget rt, Geometry pg, Color stroke)
        {
            using (var ib = SolidColorBrush.Create(rt, new Color4(stroke)))
            {
                float strokeThickness = IsStrokeUsed ? StrokeThickness : 1;
                rt.DrawGeometry(pg, ib, strokeThickness, null);
            }
        }

        /// <summary>
        /// Copies the WIC pixels straight into a locked GDI+ bitmap; both hold premultiplied 32-bit
        /// pixels, so no conversion is done. The stride comes from the GDI+ buffer, and UnlockBits
        /// runs even if the copy throws.
        /// </summary>
        private Bitmap _WicBitmapToBitmap(WicRenderTargetBitmap wrtb)
        {
            SizeI pixelSize = wrtb.PixelSize;
            int width = pixelSize.Width;
            int height = pixelSize.Height;
            Bitmap bmp = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            System.Drawing.Imaging.BitmapData data = bmp.LockBits(
               new Rectangle(0, 0, width, height),
               System.Drawing.Imaging.ImageLockMode.WriteOnly,
               System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            try
            {

                int courtyStride = data.Stride;
                int bufferSize = courtyStride * height;
                wrtb.CopyPixels(IntPtr.Zero, courtyStride, bufferSize, data.Scan0);
            }
            finally
            {
                bmp.UnlockBits(data);
            }
            return bmp;
        }

        /// <summary>
        /// Draws a clone of the path so the stored path itself is never transformed.
        /// </summary>
        private bool _GDIPlusRendering(ref Image image, int width, int height)
        {
            image = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(image))
            {
                using (GraphicsPath gp = (GraphicsPath)_path.Clone())
                {
                    RectangleF vb = this.ActualViewBox;

                    // The transform is skipped only when the view box already matches the image
                    // size at the origin and there is no stroke.
                    if (vb.Width != width || vb.Height != height || StrokeThickness > 0 || vb.X != 0 || vb.Y != 0)
                    {
                        float dx = StrokeThickness * 0.5f;
                        float dy = dx;

                        float sw = (width - StrokeThickness) / (float)vb.Width;
                        float sh = (height - StrokeThickness) / (float)vb.Height;


                        float s = Math.Min(sw, sh);

                        if (sw != s)
                            dx += (width - vb.Width * s) * 0.5f;
                        if (sh != s)
                            dy += (height - vb.Height * s) * 0.5f;
                        // Same fit as on the Direct2D path, but the offsets are truncated to whole
                        // pixels.
                        dx -= vb.X * s;
                        dx = (int)dx;
                        dy -= vb.Y * s;
                        dy = (int)dy;
                        // Scale is prepended after the translation, so points are scaled first and
                        // then offset, matching the Direct2D matrix.
                        Matrix m = new Matrix();
                        if (dx != 0 || dy != 0)
                            m.Translate(dx, dy);
                        if (s != 1)
                            m.Scale(s, s);

                        if (s != 1 || dx != 0 || dy != 0)
                            gp.Transform(m);
                    }
                    Color color = Element.GetForeColor(this, true);
                    // Clears to BackColor first, as the Direct2D path does.
                    g.Clear(BackColor);
                    if (IsPathFilled)
                    {
                        using (System.Drawing.SolidBrush ib = new SolidBrush(color))
                        {
                            g.SmoothingMode = this.AllowSmoothing ? SmoothingMode.AntiAlias : SmoothingMode.None;
                            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;

                            g.FillPath(ib, gp);

                        }
                        if (IsStrokeUsed)
                        {
                            _DrawStroke(g, gp, Stroke);
                        }

                    }
                    else
                    {
                        _DrawStroke(g, gp, color);
                    }
                }
            }

            return true;

        }
        /// <summary>
        /// Uses StrokeThickness directly as the pen width, with high-quality smoothing when
        /// smoothing is allowed.
        /// </summary>
        private void _DrawStroke(System.Drawing.Graphics g, System.Drawing.Drawing2D.GraphicsPath gp, Color color)
        {
            using (System.Drawing.Pen p = new System.Drawing.Pen(color, this.StrokeThickness))
            {
                g.SmoothingMode = this.AllowSmoothing ? SmoothingMode.HighQuality : SmoothingMode.None;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                g.DrawPath(p, gp);
            }
        }
        #endregion
    }

    /// <summary>
    /// Holds the settings that VectorIconElement copies in; each setter raises a property change
    /// only when the value differs.
    /// </summary>
    public abstract class C1VectorIcon : C1Icon
    {
        /// <summary>
        /// Global switch checked on every render; turning it off sends all elements to GDI+ without
        /// marking Direct2D unavailable.
        /// </summary>
        public static bool UseDirect2DRenderer { get; set; } = true;
        /// <summary>
        /// Set by elements: true after a successful Direct2D initialization and false after a
        /// Direct2D failure.
        /// </summary>
        public static bool IsDirect2DRendererAvailable { get; internal set; } = false;

        #region New properties
        [DefaultValue(typeof(Rectangle), "0,0,0,0")]
        public Rectangle ViewBox
        {
            get
            {
                return this._ViewBox;
            }
            set
            {
                if (_ViewBox != value)
                {
                    _ViewBox = value;
                    OnPropertyChanged(nameof(ViewBox));
                }
            }
        }

        /// <summary>
        /// Vector icons always report free scaling; the value is hidden from the designer and not
        /// serialized.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override bool IsFreeScale
        {
            get
            {
                return true;
            }
        }

        [DefaultValue(0f)]
        public float StrokeThickness
        {
            get
            {
                return this._StrokeThickness;
            }
            set
            {
                if (_StrokeThickness != value)
                {
                    _StrokeThickness = value;
                    OnPropertyChanged(nameof(StrokeThickness));
                }
            }
        }

        [DefaultValue(typeof(Color), "Transparent")]
        public Color Stroke
        {
            get
            {
                return this._Stroke;
            }
            set
            {
                if (_Stroke != value)
                {
                    _Stroke = value;
                    OnPropertyChanged(nameof(Stroke));
                }
            }
        }

        [DefaultValue(true)]
        public bool AllowSmoothing
        {
            get
            {
                return this._AllowSmoothing;
            }
            set
            {
                if (_AllowSmoothing != value)
                {
                    _AllowSmoothing = value;
                    OnPropertyChanged(nameof(AllowSmoothing));
                }
            }
        }
        #endregion

        #region Constructors
        protected C1VectorIcon()
        {
        }
        protected C1VectorIcon(string key)
          : base(key)
        {
        }
        protected C1VectorIcon(string key, Size size, Color color)
      : base(key, size, color)
        {
        }
        protected C1VectorIcon(string key, Size size, Color color, Color backColor)
        : base(key, size, color, backColor)
        {
        }

        #endregion

        #region Filed

        /// <summary>
        /// An empty ViewBox means the shape's own bounds are used instead.
        /// </summary>
        private Rectangle _ViewBox = new Rectangle();

        private float _StrokeThickness = 0;

        private Color _Stroke = Color.Empty;
        private bool _AllowSmoothing = true;

        #endregion 
    }
}
