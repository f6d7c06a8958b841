/*
 * Hosts a set of gauges as a Windows Forms control and leaves their storage, XML load and save,
 * and drawing to a GaugeContainer that it creates and owns. Most public properties and methods
 * forward straight to that container. The container reaches back through IGaugeHost for the font
 * and colors and to ask for a repaint. At run time OnPaint renders directly onto the screen. In
 * design mode it renders into a cached bitmap that is reused until the cache flag is cleared, then
 * draws the hot-item hatch and a dashed border on top.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace C1.Shared.Design.C1Gauge
{
    /// <summary>
    /// Implements IGaugeHost so the container can read ambient font and colors and request
    /// repaints. Implements ISupportInitialize so designer code can set many properties before the
    /// first full redraw.
    /// </summary>
    internal class C1Gauge : Control, IGaugeHost, ISupportInitialize
    {
        /// <summary>
        /// Created in the constructor and disposed in Dispose; it holds the gauges, shapes and
        /// common collections that the public properties expose.
        /// </summary>
        private GaugeContainer _container;
        /// <summary>
        /// Starts empty and is cleared on every move and resize; the control itself only stores the
        /// text.
        /// </summary>
        private string _cachedStatusText = string.Empty;
        /// <summary>
        /// Used only in design mode. It is recreated when its size differs from the control's and
        /// disposed in Dispose.
        /// </summary>
        private Image _designTimeCache;
        /// <summary>
        /// While false, the next design-time paint renders again instead of reusing the bitmap.
        /// IGaugeHost.Invalidate and Dispose set it to false, and OnPaint sets it to true after
        /// rendering.
        /// </summary>
        private bool _cacheIsValid;
        private object _hotElement;
        private bool _suppressStatus;

        public C1Gauge()
        {
            // Transparent back colors must be supported because ShouldPaintStandardBackground
            // switches paths on the alpha of BackColor.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);
            // The control never takes focus, which fits with the key events and TabStop being
            // hidden below.
            SetStyle(ControlStyles.Selectable, false);

            _container = new GaugeContainer(this);
            // The container starts out of initialization; BeginInit sets the flag again for
            // designer-generated setup.
            _container.Initializing = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Runs only on the disposing path; the container goes first, then the design-time
                // bitmap is released and the reference nulled so OnPaint cannot reuse it.
                _container.Dispose();
                _cacheIsValid = false;
                if (_designTimeCache != null)
                {
                    _designTimeCache.Dispose();
                    _designTimeCache = null;
                }
            }

            base.Dispose(disposing);
        }

        public void Load(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the XML are not fetched
            // while loading.
            doc.XmlResolver = null;
            doc.Load(fileName);
            // Every Load overload ends in the XmlDocument overload, which hands the parsed
            // document to the container.
            Load(doc);
        }

        public void Load(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(stream);
            Load(doc);
        }

        public void Load(XmlDocument doc)
        {
            _container.Load(doc);
        }

        public void Save(string fileName)
        {
            // The overloads without an encoding write UTF-8.
            Save(fileName, Encoding.UTF8);
        }

        public void Save(string fileName, Encoding encoding)
        {
            _container.Save(fileName, encoding);
        }

        public void Save(Stream stream)
        {
            Save(stream, Encoding.UTF8);
        }

        public void Save(Stream stream, Encoding encoding)
        {
            _container.Save(stream, encoding);
        }

        public void Save(XmlWriter writer)
        {
            _container.Save(writer);
        }

        public void LoadView(string fileName)
        {
            // Parses the same way as Load, with no resolver, but passes the document to the
            // container's LoadView instead.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(fileName);
            LoadView(doc);
        }

        public void LoadView(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(stream);
            LoadView(doc);
        }

        public void LoadView(XmlDocument doc)
        {
            _container.LoadView(doc);
        }

        public void SaveView(string fileName)
        {
            // As with Save, the overloads without an encoding default to UTF-8.
            SaveView(fileName, Encoding.UTF8);
        }

        public void SaveView(string fileName, Encoding encoding)
        {
            _container.SaveView(fileName, encoding);
        }

        public void SaveView(Stream stream)
        {
            SaveView(stream, Encoding.UTF8);
        }

        public void SaveView(Stream stream, Encoding encoding)
        {
            _container.SaveView(stream, encoding);
        }

        public void SaveView(XmlWriter writer)
        {
            _container.SaveView(writer);
        }

        #region ISupportInitialize Members

        void ISupportInitialize.BeginInit()
        {
            // While Initializing is true, OnBindingContextChanged ignores binding context changes.
            _container.Initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            _container.Initializing = false;
            // The flag is cleared before the immediate redraw so that everything set during
            // initialization shows at once.
            _container.RedrawImmediately();
        }

        #endregion

        #region IGaugeHost Members

        Font IGaugeHost.Font
        {
            // The container reads these ambient values through the host interface, so changing
            // them on the control triggers Redraw in the matching On…Changed handlers.
            get { return Font; }
        }

        Color IGaugeHost.ForeColor
        {
            get { return ForeColor; }
        }

        Color IGaugeHost.BackColor
        {
            get { return BackColor; }
        }

        void IGaugeHost.Invalidate()
        {
            // Clearing the flag first makes the design-time path in OnPaint render again instead
            // of drawing the stale bitmap; at run time the flag is not read.
            _cacheIsValid = false;
            Invalidate();
        }

        #endregion

        #region Public properties

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(GenericExpandableConverter))
        ]
        public C1GaugeHotBrush HotBrush
        {
            get
            {
                return _container.HotBrush;
            }
        }

        protected bool ShouldSerializeHotBrush()
        {
            // The designer writes HotBrush only when this returns true; the decision belongs to
            // the container, as with every ShouldSerialize method below.
            return _container.ShouldSerializeHotBrush();
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public string CachedStatusText
        {
            get { return _cachedStatusText; }
            // Stored without any check; OnMove and OnResize reset it to empty.
            set { _cachedStatusText = value; }
        }

        // When item is activated, hot item should be cleared to avoid the highlight effect.
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler StatusSuppressed;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public bool SuppressStatus
        {
            get
            {
                return _suppressStatus;
            }
            set
            {
                // Setting false only stores the flag. Setting true clears the container's hot
                // item, then HotElement, and finally raises StatusSuppressed.
                _suppressStatus = value;
                if (value)
                {
                    SetHotItem(null);
                    // HotElementChanged fires here only if HotElement was not already null.
                    HotElement = null;
                    if (StatusSuppressed != null)
                    {
                        StatusSuppressed(this, EventArgs.Empty);
                    }
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler HotElementChanged;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public object HotElement
        {
            get
            {
                return _hotElement;
            }
            set
            {
                // The test is by reference: assigning the same object, or null over null, raises
                // nothing, but an equal yet distinct object raises HotElementChanged.
                if (!object.ReferenceEquals(_hotElement, value))
                {
                    _hotElement = value;
                    if (HotElementChanged != null)
                    {
                        HotElementChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler LaunchEditor;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void OnLaunchEditor()
        {
            // Raises LaunchEditor only; nothing inside the control calls this method.
            if (LaunchEditor != null)
            {
                LaunchEditor(this, EventArgs.Empty);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public long ViewTag
        {
            get
            {
                return _container.ViewTag;
            }
            set
            {
                // Stored and read through the container; no range check is made here.
                _container.ViewTag = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GaugeCollection Gauges
        {
            get
            {
                return _container.Gauges;
            }
        }

        protected bool ShouldSerializeGauges()
        {
            return _container.ShouldSerializeGauges();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ShapeCollection FaceShapes
        {
            get
            {
                return _container.FaceShapes;
            }
        }

        protected bool ShouldSerializeFaceShapes()
        {
            return _container.ShouldSerializeFaceShapes();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ShapeCollection CoverShapes
        {
            get
            {
                return _container.CoverShapes;
            }
        }

        protected bool ShouldSerializeCoverShapes()
        {
            return _container.ShouldSerializeCoverShapes();
        }

        /// <summary>
        /// DefaultValue only tells the designer which value to leave out of generated code; the
        /// stored value itself lives in the container.
        /// </summary>
        [DefaultValue(TextRenderingHint.AntiAlias)]
        public TextRenderingHint TextRenderingHint
        {
            get
            {
                return _container.TextRenderingHint;
            }
            set
            {
                _container.TextRenderingHint = value;
            }
        }

        [DefaultValue(true)]
        public bool UseAntiAliasing
        {
            get
            {
                return _container.UseAntiAliasing;
            }
            set
            {
                _container.UseAntiAliasing = value;
            }
        }

        [DefaultValue(false)]
        public bool UsePixelOffset
        {
            get
            {
                return _container.UsePixelOffset;
            }
            set
            {
                _container.UsePixelOffset = value;
            }
        }

        [DefaultValue(true)]
        public bool CacheBackground
        {
            get
            {
                return _container.CacheBackground;
            }
            set
            {
                _container.CacheBackground = value;
            }
        }

        [DefaultValue(true)]
        public bool CacheForeground
        {
            get
            {
                return _container.CacheForeground;
            }
            set
            {
                _container.CacheForeground = value;
            }
        }

        [DefaultValue(30.0)]
        public double FramesPerSecond
        {
            get
            {
                return _container.FramesPerSecond;
            }
            set
            {
                // Forwarded without validation; any range check is up to the container.
                _container.FramesPerSecond = value;
            }
        }

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(GenericExpandableConverter))
        ]
        public C1GaugeViewport Viewport
        {
            get
            {
                return _container.Viewport;
            }
        }

        protected bool ShouldSerializeViewport()
        {
            return _container.ShouldSerializeViewport();
        }

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(GenericExpandableConverter))
        ]
        public C1GaugeShadow Shadow
        {
            get
            {
                return _container.Shadow;
            }
        }

        protected bool ShouldSerializeShadow()
        {
            return _container.ShouldSerializeShadow();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CommonBorderCollection CommonBorders
        {
            get
            {
                return _container.CommonBorders;
            }
        }

        protected bool ShouldSerializeCommonBorders()
        {
            return _container.ShouldSerializeCommonBorders();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CommonFillingCollection CommonFillings
        {
            get
            {
                return _container.CommonFillings;
            }
        }

        protected bool ShouldSerializeCommonFillings()
        {
            return _container.ShouldSerializeCommonFillings();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CommonFontCollection CommonFonts
        {
            get
            {
                return _container.CommonFonts;
            }
        }

        protected bool ShouldSerializeCommonFonts()
        {
            return _container.ShouldSerializeCommonFonts();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CommonGradientCollection CommonGradients
        {
            get
            {
                return _container.CommonGradients;
            }
        }

        protected bool ShouldSerializeCommonGradients()
        {
            return _container.ShouldSerializeCommonGradients();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CommonImageCollection CommonImages
        {
            get
            {
                return _container.CommonImages;
            }
        }

        protected bool ShouldSerializeCommonImages()
        {
            return _container.ShouldSerializeCommonImages();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CommonShadowCollection CommonShadows
        {
            get
            {
                return _container.CommonShadows;
            }
        }

        protected bool ShouldSerializeCommonShadows()
        {
            return _container.ShouldSerializeCommonShadows();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CommonShapeCollection CommonShapes
        {
            get
            {
                return _container.CommonShapes;
            }
        }

        protected bool ShouldSerializeCommonShapes()
        {
            return _container.ShouldSerializeCommonShapes();
        }

        #endregion

        #region Hidden properties

        // Hide some properties from programmers.

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ImeMode ImeMode
        {
            get
            {
                return base.ImeMode;
            }
            // The assigned value is discarded, so ImeMode always reports the base value.
            set
            {
                // Nothing
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Padding Padding
        {
            get
            {
                return base.Padding;
            }
            // Ignored like the other hidden setters, so Padding cannot be changed through this
            // class.
            set
            {
                // Nothing
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override RightToLeft RightToLeft
        {
            get
            {
                return base.RightToLeft;
            }
            // Ignored, so RightToLeft stays at the base value whatever is assigned here.
            set
            {
                // Nothing
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool TabStop
        {
            get
            {
                return base.TabStop;
            }
            // Ignored, so TabStop cannot be changed through this class.
            set
            {
                // Nothing
            }
        }

        [Bindable(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override String Text
        {
            get
            {
                return base.Text;
            }
            // Ignored, so Text always keeps the base value and nothing that could raise
            // TextChanged happens here.
            set
            {
                // Nothing
            }
        }

        #endregion

        #region Hidden events

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        new public event EventHandler ImeModeChanged
        {
            // Handlers added through this class are dropped, so they are never called. Because the
            // event is hidden with new, code that subscribes through a Control reference reaches
            // the base event instead. The same holds for every hidden event below.
            add
            {
                // Nothing
            }
            remove
            {
                // Nothing
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        new public event KeyEventHandler KeyDown
        {
            add
            {
                // Nothing
            }
            remove
            {
                // Nothing
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        new public event KeyPressEventHandler KeyPress
        {
            add
            {
                // Nothing
            }
            remove
            {
                // Nothing
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        new public event KeyEventHandler KeyUp
        {
            add
            {
                // Nothing
            }
            remove
            {
                // Nothing
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        new public event PreviewKeyDownEventHandler PreviewKeyDown
        {
            add
            {
                // Nothing
            }
            remove
            {
                // Nothing
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        new public event EventHandler PaddingChanged
        {
            add
            {
                // Nothing
            }
            remove
            {
                // Nothing
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        new public event EventHandler RightToLeftChanged
        {
            add
            {
                // Nothing
            }
            remove
            {
                // Nothing
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        new public event EventHandler TabStopChanged
        {
            add
            {
                // Nothing
            }
            remove
            {
                // Nothing
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        new public event EventHandler TextChanged
        {
            add
            {
                // Nothing
            }
            remove
            {
                // Nothing
            }
        }

        #endregion

        #region Public methods

        public void BeginUpdate()
        {
            // Forwarded to the container; while its UpdatingSuppressed flag is set, OnPaint draws
            // nothing at all.
            _container.BeginUpdate();
        }

        public void EndUpdate()
        {
            _container.EndUpdate();
        }

        public void InvalidateCache()
        {
            // Asks the container to redraw with true; it does not touch the design-time bitmap
            // flag directly.
            _container.Redraw(true);
        }

        public Image GetImage()
        {
            // Uses the control's Width and Height, which include any border, with a 32-bit ARGB
            // format.
            return GetImage(Width, Height, PixelFormat.Format32bppArgb);
        }

        public Image GetImage(int width, int height)
        {
            return GetImage(width, height, PixelFormat.Format32bppArgb);
        }

        public Image GetImage(int width, int height, PixelFormat format)
        {
            // The Bitmap constructor throws ArgumentException when width or height is zero or
            // negative. The caller owns the returned image and must dispose it.
            Image image = new Bitmap(width, height, format);
            Graphics g = Graphics.FromImage(image);
            // Renders with the same true flag and background arguments as the design-time cache,
            // casting BackgroundImageLayout to the container's layout enum.
            _container.Render(g, width, height, true, BackgroundImage, (C1GaugeImageLayout)BackgroundImageLayout);
            g.Dispose();
            return image;
        }

        public void Reset()
        {
            _container.Reset();
        }

        public object GetItemAt(int x, int y)
        {
            IGaugeHitTestableItem item = null;
            // Hit testing needs a Graphics, so a temporary one is created for the control and
            // disposed as soon as the test returns. The coordinates are passed through unchanged.
            using (Graphics g = CreateGraphics())
            {
                item = _container.HotSpotList.HitTest(x, y, g);
            }
            return item;
        }

        public void SetHotItem(object gaugeItem)
        {
            // The as cast turns any object that is not IGaugeHitTestableItem into null, which
            // clears the hot item; SuppressStatus relies on this by passing null.
            _container.HotItem = gaugeItem as IGaugeHitTestableItem;
        }

        #endregion

        #region Event handlers

        protected override Size DefaultSize
        {
            get
            {
                return new Size(200, 200);
            }
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged(e);
            // The change is ignored during initialization and after disposal, and a null context
            // is not forwarded, so the container keeps its previous one.
            if (!_container.Initializing && !IsDisposed)
            {
                BindingContext bc = BindingContext;
                if (bc != null)
                {
                    _container.BindingContext = bc;
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (!IsDisposed)
            {
                GaugeCollection gauges = _container.Gauges;
                // Scans from the last gauge to the first, so when bounds overlap the later gauge
                // wins. For example, if gauges 0 and 1 both contain the point, only gauge 1 is
                // raised. Hidden or disabled gauges are skipped and the scan moves on to earlier
                // ones.
                for (int i = gauges.Count - 1; i >= 0; i--)
                {
                    C1GaugeBase gauge = gauges[i];
                    if (gauge.Visible && gauge.Enabled && gauge.Bounds.Contains(e.X, e.Y))
                    {
                        gauge.RaiseMouseClick(e);
                        // Stops after the first match so a click reaches at most one gauge.
                        break;
                    }
                }
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (!IsDisposed)
            {
                GaugeCollection gauges = _container.Gauges;
                // Same last-to-first choice as OnMouseClick, so a double click also reaches at
                // most one gauge.
                for (int i = gauges.Count - 1; i >= 0; i--)
                {
                    C1GaugeBase gauge = gauges[i];
                    if (gauge.Visible && gauge.Enabled && gauge.Bounds.Contains(e.X, e.Y))
                    {
                        gauge.RaiseMouseDoubleClick(e);
                        break;
                    }
                }
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            GaugeContainer container = _container;
            // When updating is suppressed the whole method is skipped, including base.OnPaint, so
            // the Paint event is not raised either.
            if (!container.UpdatingSuppressed)
            {
                bool drawDesignTimeBorder = false;
                int width = Width;
                int height = Height;

                if (DesignMode == false)
                {
                    // With an opaque BackColor the container receives BackgroundImage and its
                    // layout. With a translucent one, OnPaintBackground has already painted the
                    // standard background and the container renders without the image.
                    if (ShouldPaintStandardBackground() == false)
                    {
                        container.Render(pe.Graphics, width, height, false, BackgroundImage, (C1GaugeImageLayout)BackgroundImageLayout);
                    }
                    else
                    {
                        container.Render(pe.Graphics, width, height, false);
                    }
                }
                else
                {
                    // The border flag is set before the cache check, so the dashed border appears
                    // even when the cached bitmap is reused.
                    drawDesignTimeBorder = true;
                    if (_cacheIsValid == false)
                    {
                        if (_designTimeCache != null)
                        {
                            // A bitmap of the same size is reused and only redrawn; a size
                            // mismatch disposes it so a new one matching the control is allocated.
                            if (_designTimeCache.Width != width || _designTimeCache.Height != height)
                            {
                                _designTimeCache.Dispose();
                                _designTimeCache = null;
                            }
                        }
                        if (_designTimeCache == null)
                        {
                            // The cache uses premultiplied ARGB, unlike the plain ARGB that
                            // GetImage produces.
                            _designTimeCache = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
                        }
                        Graphics g = Graphics.FromImage(_designTimeCache);
                        if (ShouldPaintStandardBackground() == false)
                        {
                            container.Render(g, width, height, true, BackgroundImage, (C1GaugeImageLayout)BackgroundImageLayout);
                        }
                        else
                        {
                            container.Render(g, width, height, true);
                        }
                        g.Dispose();
                        // Marked valid only after rendering finishes; later paints just copy the
                        // bitmap until IGaugeHost.Invalidate clears the flag.
                        _cacheIsValid = true;
                    }
                    pe.Graphics.DrawImage(_designTimeCache, new Point(0, 0));
                }

                // Raising Paint here lets user handlers draw over the gauges but under the hot
                // highlight and design border.
                base.OnPaint(pe);

                C1GaugeHotBrush hotBrush;
                Color c1;
                Color c2;
                Brush brush;

                if (container.HotItem != null)
                {
                    // Nothing is highlighted when the hot item has no spot in the hot-spot list.
                    HitTestSpot spot = container.HotSpotList.FindItemSpot(container.HotItem);
                    if (spot != null)
                    {
                        hotBrush = container.HotBrush;
                        c1 = hotBrush.Color1;
                        c2 = hotBrush.Color2;
                        if (hotBrush.Opacity < 1.0)
                        {
                            // Rounds the fraction to a 0–255 alpha. For example, 0.5 gives 0.5 ×
                            // 255 + 0.5 = 128. At 1.0 or above, the colors keep their own alpha.
                            int opacity = (int)(hotBrush.Opacity * 255 + 0.5);
                            c1 = Color.FromArgb(opacity, c1);
                            c2 = Color.FromArgb(opacity, c2);
                        }
                        // The brush's HatchStyle is cast to the GDI+ enum, and the brush is
                        // disposed right after filling the spot's region.
                        brush = new HatchBrush((HatchStyle)hotBrush.HatchStyle, c1, c2);
                        pe.Graphics.FillRegion(brush, spot.Region);
                        brush.Dispose();
                    }
                }

                if (drawDesignTimeBorder)
                {
                    // Drawn last so the border sits above the gauges, the Paint handlers and the
                    // highlight.
                    DrawDesignTimeBorder(pe.Graphics);
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // For an opaque BackColor the standard background is skipped, because OnPaint passes
            // the background image to the container instead.
            if (ShouldPaintStandardBackground())
            {
                base.OnPaintBackground(pevent);
            }
        }

        bool ShouldPaintStandardBackground()
        {
            // True for any alpha below 255. For example, Color.Transparent with alpha 0 takes the
            // standard-background path.
            return (BackColor.A < 255);
        }

        protected override void OnBackgroundImageChanged(EventArgs e)
        {
            base.OnBackgroundImageChanged(e);
            // A redraw is needed only when the container draws the background image itself, which
            // happens when BackColor is opaque.
            if (ShouldPaintStandardBackground() == false)
            {
                _container.Redraw(true);
            }
        }

        protected override void OnBackgroundImageLayoutChanged(EventArgs e)
        {
            base.OnBackgroundImageLayoutChanged(e);
            // A layout change matters only on the opaque path and only when there is an image to
            // lay out.
            if (ShouldPaintStandardBackground() == false && BackgroundImage != null)
            {
                _container.Redraw(true);
            }
        }

        protected override void OnMove(EventArgs e)
        {
            base.OnMove(e);
            // Moving invalidates the status text but does not redraw.
            CachedStatusText = string.Empty;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            CachedStatusText = string.Empty;
            // Resizing clears the status text and redraws at once rather than waiting for a later
            // paint.
            _container.RedrawImmediately();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Font, ForeColor and BackColor reach the container through IGaugeHost, so each change
            // asks for a full redraw.
            _container.Redraw(true);
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            _container.Redraw(true);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            _container.Redraw(true);
        }

        #endregion

        private void DrawDesignTimeBorder(Graphics g)
        {
            Color backColor = this.BackColor;
            // Sums the channels into a range from 0 to 765 to choose a border color. Black gives 0
            // and DimGray. A gray of 128 per channel gives 384 and DimGray. White gives 765 and
            // DarkGray.
            int r = backColor.R + backColor.G + backColor.B;
            if (r < 110)
            {
                backColor = Color.DimGray;
            }
            else if (r < 380)
            {
                backColor = Color.LightGray;
            }
            else if (r < 650)
            {
                backColor = Color.DimGray;
            }
            else
            {
                backColor = Color.DarkGray;
            }
            // Draws a dashed line around the client area in the chosen color.
            ControlPaint.DrawBorder(g, ClientRectangle, backColor, ButtonBorderStyle.Dashed);
        }

    }
}
