/*
 * Implements a WinForms map control that draws tile and vector layers, overlay tools and legends,
 * and turns keyboard, mouse and tool input into zoom and pan changes. Child settings objects
 * report edits through NotifyChanges, which drops the cached MapRenderer and repaints. The next
 * paint then rebuilds the renderer through EnsureRender, while the RenderingContext and its device
 * (with the tile cache) are kept. Navigation methods move the renderer's FlexMap and copy its zoom
 * and center back into the Viewport. A nested style tree records the last theme values applied, so
 * a theme change only replaces values the user has not edited.
 */
namespace C1.Win.Map
{
    using C1.FlexMap;
    using C1.Win.C1Themes.Shared;
    using C1.Win.Map.Design;
    using C1.Win.Map.Localization;
    using C1.Win.Map.Rendering;
    using C1.Win.Interop;
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Drawing.Design;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Windows.Forms;

    [Description("Represents a map with tiles and vectors.")]
    [Designer(typeof(Design.Designer))]
    [LicenseProvider(typeof(LicenseProvider))]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1Map), "C1Map.png")]
    public class C1Map : Control, INotify, ISupportInitialize, IC1ThemeControl
    {
        public const double MinZoomValue = 0d;
        public const double MaxZoomValue = 20d;

        /// <summary>
        /// These defaults feed both the field initializers and the DefaultValue attributes, so the
        /// designer's idea of "default" always matches the starting value.
        /// </summary>
        private const bool DefAllowZooming = true;
        private const bool DefAllowTranslating = true;
        private const bool DefUseAntiAliasedGraphics = true;

        private readonly MapViewport _viewport;
        private readonly MapDistanceScale _distanceScale;
        private readonly MapPanTool _panTool;
        private readonly MapZoomTool _zoomTool;
        private readonly MapLayersCollection _layers;
        /// <summary>
        /// True between BeginUpdate and EndUpdate; while set, NotifyChanges neither drops the
        /// renderer nor repaints.
        /// </summary>
        private bool _updating;
        /// <summary>
        /// Set on the first render through RenderToGraphic. The navigation methods use it to tell
        /// "never rendered" (they throw) from "renderer dropped and awaiting the next paint" (they
        /// return silently).
        /// </summary>
        private bool _rendered;
        /// <summary>
        /// Created once by EnsureRender and kept for the life of the control. It holds the device
        /// and tile cache and routes mouse and focus input, so many handlers do nothing until the
        /// first render.
        /// </summary>
        private RenderingContext _context;
        /// <summary>
        /// Rebuilt lazily by EnsureRender and set to null whenever settings change. Code that reads
        /// it must either check for null or call EnsureRender first.
        /// </summary>
        private MapRenderer _renderer;
        private IContainer components;

        private bool _allowZooming = DefAllowZooming;
        private bool _allowTranslating = DefAllowTranslating;
        private bool _useAntiAliasedGraphics = DefUseAntiAliasedGraphics;
        /// <summary>
        /// Starts as a default geographic system; ShouldSerializeCoordinateSystem uses that default
        /// to skip serialization.
        /// </summary>
        private ICoordinateSystem _cs = new GeographicCoordinateSystem();
        private readonly TileLayer _tileLayer = new TileLayer();
        private readonly MapLegendsCollection _legends = new MapLegendsCollection();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        /// <summary>
        /// Validates the license before anything else. It then enables double-buffered user
        /// painting and builds the child settings objects, each bound to this map. SetNotify links
        /// every child so that its edits flow into NotifyChanges.
        /// </summary>
        public C1Map()
        {
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1Map), this);

            // ResizeRedraw repaints on every size change, which the renderer needs because
            // viewport bounds come from the control size. Selectable lets the control take focus
            // for the arrow and zoom keys.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.Selectable, true);
            UpdateStyles();

            InitializeComponent();

            // The layer collection, viewport and tools take the map in their constructors, so they
            // must be created after InitializeComponent and before AppliedStyles reads their
            // values.
            _layers = new MapLayersCollection(this);
            _tileLayer.ParentMap = this;
            _viewport = new MapViewport(this);
            _distanceScale = new MapDistanceScale(this);
            _panTool = new MapPanTool(this);
            _zoomTool = new MapZoomTool(this);

            // Works on a clone because EmptyStyles is a shared static, and theme loading writes
            // the values it applies back into AppliedStyles. The clone also gets _allowLoad true,
            // unlike EmptyStyles itself.
            AppliedStyles = (DefaultStyles)DefaultStyles.EmptyStyles.Clone();

            _legends.SetNotify(this);
            _layers.SetNotify(this);
            _viewport.SetNotify(this);
            _distanceScale.SetNotify(this);
            _panTool.SetNotify(this);
            _zoomTool.SetNotify(this);
            _tileLayer.SetNotify(this);

            // A new tile source clears cached tiles. Tool gestures are routed through Translate
            // and ZoomDelta, so they follow the same path as the keyboard and the public API.
            _tileLayer.TileSourceChanged += OnTileSourceChanged;
            _panTool.Pan += OnPanToolPan;
            _zoomTool.ZoomChanged += OnZoomToolZoomChanged;
        }

        protected override Size DefaultSize
        {
            get { return new Size(300, 300); }
        }

        /// <summary>
        /// Changing this flag only repaints and keeps the renderer; the flag is read each time a
        /// key or wheel event arrives.
        /// </summary>
        [C1Category("Map")]
        [C1Description("C1Map.AllowZooming", "Gets or sets whether allow change the zoom by user action.")]
        [DefaultValue(DefAllowZooming)]
        public bool AllowZooming
        {
            get { return _allowZooming; }
            set
            {
                if (_allowZooming == value) return;
                _allowZooming = value;
                Invalidate();
            }
        }

        [C1Category("Map")]
        [C1Description("C1Map.AllowTranslating", "Gets or sets whether allow translate the map by user action.")]
        [DefaultValue(DefAllowTranslating)]
        public bool AllowTranslating
        {
            get { return _allowTranslating; }
            set
            {
                if (_allowTranslating == value) return;
                _allowTranslating = value;
                Invalidate();
            }
        }

        [DefaultValue(DefUseAntiAliasedGraphics)]
        [C1Category("Appearance")]
        [C1Description("C1Map.UseAntiAliasedGraphics", "Indicates whether to use anti-aliasing while rendering map graphics.")]
        public bool UseAntiAliasedGraphics
        {
            get { return _useAntiAliasedGraphics; }
            set
            {
                if (_useAntiAliasedGraphics == value) return;
                _useAntiAliasedGraphics = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Not shown in the property grid. The setter rejects null and rebuilds the renderer
        /// through NotifyChanges, because projections depend on the system.
        /// </summary>
        [C1Category("Map")]
        [C1Description("C1Map.CoordinateSystem", "Gets or sets the coordinate system used by this C1Map.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [TypeConverter(typeof(CoordinateSystemConverter))]
        [Browsable(false)]
        public ICoordinateSystem CoordinateSystem
        {
            get { return _cs; }
            set
            {
                if (value == null) throw new ArgumentNullException();
                _cs = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// The designer persists the coordinate system only when it is not a
        /// GeographicCoordinateSystem or when it reports non-default settings.
        /// </summary>
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeCoordinateSystem()
        {
            var geographic = _cs as GeographicCoordinateSystem;
            return geographic == null || !geographic.IsDefault;
        }

        /// <summary>
        /// Replaces the system through the property setter, so the renderer is rebuilt as well.
        /// </summary>
        [Obfuscation(Exclude = true)]
        private void ResetCoordinateSystem()
        {
            CoordinateSystem = new GeographicCoordinateSystem();
        }

        [C1Category("Map")]
        [C1Description("C1Map.Viewport", "Gets the the viewport settings for this C1Map.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MapViewport Viewport
        {
            get { return _viewport; }
        }

        /// <summary>
        /// The designer persists the viewport only when the viewport itself reports changed
        /// content; the same pattern follows for the tile layer, distance scale and both tools.
        /// </summary>
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeViewport()
        {
            return _viewport.ShouldSerialize();
        }

        /// <summary>
        /// Each Reset* method restores the child's own defaults, then calls NotifyChanges so the
        /// change shows on the next paint.
        /// </summary>
        [Obfuscation(Exclude = true)]
        private void ResetViewport()
        {
            _viewport.Reset();
            NotifyChanges();
        }

        [C1Category("Map")]
        [C1Description("C1Map.TileLayer", "Gets the tile layer settings for this C1Map.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TileLayer TileLayer
        {
            get { return _tileLayer; }
        }

        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeTileLayer()
        {
            return _tileLayer.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        private void ResetTileLayer()
        {
            _tileLayer.Reset();
            NotifyChanges();
        }

        [C1Category("Map")]
        [C1Description("C1Map.Layers", "Gets the collection of map layers displayed in this C1Map.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Editor(typeof(MapLayersCollectionEditor), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MapLayersCollection Layers
        {
            get { return _layers; }
        }

        /// <summary>
        /// Collections are serialized only when they hold at least one entry; an empty collection
        /// has nothing to write.
        /// </summary>
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeLayers()
        {
            return _layers != null && _layers.Count > 0;
        }

        [Obfuscation(Exclude = true)]
        private void ResetLayers()
        {
            _layers.Clear();
            NotifyChanges();
        }

        [C1Category("Map")]
        [C1Description("C1Map.Legends", "Gets the collection of legends displayed in this C1Map.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Editor(typeof(MapLegendsCollectionEditor), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MapLegendsCollection Legends
        {
            get { return _legends; }
        }

        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeLegends()
        {
            return _legends != null && _legends.Count > 0;
        }

        [Obfuscation(Exclude = true)]
        private void ResetLegends()
        {
            _legends.Clear();
            NotifyChanges();
        }

        [C1Category("Map")]
        [C1Description("C1Map.DistanceScale", "Gets the distance scale settings for this C1Map.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MapDistanceScale DistanceScale
        {
            get { return _distanceScale; }
        }

        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeDistanceScale()
        {
            return _distanceScale.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        private void ResetDistanceScale()
        {
            _distanceScale.Reset();
            NotifyChanges();
        }

        [C1Category("Map")]
        [C1Description("C1Map.PanTool", "Gets the pan tool settings for this C1Map.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MapPanTool PanTool
        {
            get { return _panTool; }
        }

        [Obfuscation(Exclude = true)]
        private bool ShouldSerializePanTool()
        {
            return _panTool.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        private void ResetPanTool()
        {
            _panTool.Reset();
            NotifyChanges();
        }

        [C1Category("Map")]
        [C1Description("C1Map.ZoomTool", "Gets the zoom tool settings for this C1Map.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MapZoomTool ZoomTool
        {
            get { return _zoomTool; }
        }

        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeZoomTool()
        {
            return _zoomTool.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        private void ResetZoomTool()
        {
            _zoomTool.Reset();
            NotifyChanges();
        }

        [C1Category("Map")]
        [C1Description("C1Map.HorizontalLoop", "Defines whether the map will be scrolled to west or east endlessly.")]
        [DefaultValue(false)]
        public bool HorizontalLoop { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public WebProxy Proxy { get; set; }

        /// <summary>
        /// TileLoaded is raised from the device's TileLoad callback wired in EnsureRender, just
        /// before the control repaints.
        /// </summary>
        public event EventHandler TileLoaded;

        internal void OnTileLoaded()
        {
            TileLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises the event with empty args; does nothing when no handler is attached.
        /// CenterChanged below follows the same pattern.
        /// </summary>
        public event EventHandler<EventArgs> ZoomChanged;

        internal void OnZoomChanged()
        {
            ZoomChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<EventArgs> CenterChanged;

        internal void OnCenterChanged()
        {
            CenterChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets the pan, zoom and scale tools and the viewport padding to the built-in look, which
        /// uses the same values as EmptyStyles. It then records those values in AppliedStyles so a
        /// later theme can recognise them as untouched. The work is wrapped in an update so the
        /// many property sets cause a single renderer reset and repaint.
        /// </summary>
        public void ResetToDefaultStyle()
        {
            BeginUpdate();

            _viewport.Padding = new Padding(3);

            _panTool.Reset();
            var ps = _panTool.PanStyle;
            ps.BackColor = Color.FromArgb(243, 243, 243);
            ps.BackColor2 = Color.FromArgb(204, 204, 204);
            ps.GradientStyle = GradientStyle.Vertical;
            ps.Stroke.Color = Color.FromArgb(168, 168, 168);
            ps.Stroke.Width = 1f;
            var pm = _panTool.MarkerStyle;
            pm.BackColor = Color.FromArgb(131, 176, 202);
            pm.BackColor2 = Color.FromArgb(185, 224, 245);
            pm.GradientStyle = GradientStyle.Vertical;

            _zoomTool.Reset();
            _zoomTool.Margin = new Padding(20, 70, 0, 0);
            var zb = _zoomTool.ButtonStyle;
            zb.BackColor = Color.FromArgb(243, 243, 243);
            zb.BackColor2 = Color.FromArgb(204, 204, 204);
            zb.GradientStyle = GradientStyle.Vertical;
            zb.Border.Color = Color.FromArgb(168, 168, 168);
            zb.Border.Width = 1f;
            zb.Border.RoundRadius.All = 3;
            var zt = _zoomTool.TrackStyle;
            zt.BackColor = Color.FromArgb(203, 203, 203);
            zt.Border.Color = Color.FromArgb(168, 168, 168);
            zt.Border.Width = 1f;
            zt.Border.RoundRadius.All = 3;
            var zh = _zoomTool.ThumbStyle;
            zh.BackColor = Color.FromArgb(243, 243, 243);
            zh.BackColor2 = Color.FromArgb(131, 176, 202);
            zh.GradientStyle = GradientStyle.Vertical;
            zh.Border.Color = Color.FromArgb(138, 176, 198);
            zh.Border.Width = 1f;
            zh.Border.RoundRadius.All = 3;

            _distanceScale.Reset();
            _distanceScale.Alignment = ContentAlignment.BottomLeft;
            _distanceScale.BarStyle.BackColor = Color.Black;

            // Copies the values just set into AppliedStyles. A following ThemeChanged then sees
            // each control value equal to the recorded one and replaces it.
            AppliedStyles.FromControlStyles(this);

            EndUpdate();
        }

        /// <summary>
        /// Produces an EMF+ dual metafile of the map at the control's current size, with tiles
        /// merged. The caller owns the returned metafile.
        /// </summary>
        public Metafile GetMetafile(bool loadTileAsync)
        {
            Metafile metafile = null;
            var rect = new Rectangle(System.Drawing.Point.Empty, Size);

            // A Metafile needs a reference device context, so a throwaway 1x1 bitmap supplies one.
            // The HDC is released in finally before the bitmap and graphics are disposed, even if
            // the constructor throws.
            using (var bitmap = new Bitmap(1, 1))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                var hdc = graphics.GetHdc();
                try
                {
                    metafile = new Metafile(hdc, rect, MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
                }
                finally
                {
                    graphics.ReleaseHdc(hdc);
                }
            }

            // Drawing happens through a second Graphics opened on the metafile itself; disposing
            // it finishes the recording.
            using (var graphics = Graphics.FromImage(metafile))
            {
                SaveToGraphics(graphics, loadTileAsync, rect, true);
            }

            return metafile;
        }

        /// <summary>
        /// Renders into a new bitmap sized Width x Height without merging tiles; the caller must
        /// dispose the returned image.
        /// </summary>
        public Image GetBitmap(bool loadTileAsync)
        {
            var rect = new Rectangle(System.Drawing.Point.Empty, Size);
            var bitmap = new Bitmap(Width, Height);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                SaveToGraphics(graphics, loadTileAsync, rect, false);
            }

            return bitmap;
        }

        /// <summary>
        /// With loadTileAsync true, it renders through the control's live renderer and context,
        /// exactly as a paint does. That path also marks the map as rendered and may draw the focus
        /// rectangle. With false, it builds a separate MapRenderer and a SimpleMapDevice bound to
        /// g, leaving the control's cached renderer and tile device untouched.
        /// </summary>
        private void SaveToGraphics(Graphics g, bool loadTileAsync, Rectangle rect, bool mergeTiles)
        {
            // The background is filled only for an opaque BackColor, so a transparent back colour
            // leaves the target's existing pixels, or the new bitmap's empty pixels, under the
            // map.
            if (!C1Colors.IsTransparent(BackColor))
            {
                using (var brush = new SolidBrush(BackColor))
                {
                    g.FillRectangle(brush, rect);
                }
            }

            if (loadTileAsync)
            {
                RenderToGraphic(g, rect, mergeTiles);
                return;
            }

            if (_useAntiAliasedGraphics)
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
            }

            // A fresh renderer is built from the current settings. Mirroring RightToLeft here
            // keeps the export laid out like the on-screen map.
            var renderer = new MapRenderer(this);
            var context = new RenderingContext(new SimpleMapDevice(this, g) { MergeTiles = mergeTiles });
            context.RightToLeft = RightToLeft == RightToLeft.Yes;
            renderer.Render(context, rect);
        }

        /// <summary>
        /// Suspends NotifyChanges so many property edits cost one renderer rebuild. Calls do not
        /// nest: a single EndUpdate ends any number of BeginUpdate calls.
        /// </summary>
        public void BeginUpdate()
        {
            _updating = true;
        }

        public void EndUpdate()
        {
            EndUpdate(true);
        }

        /// <summary>
        /// Clears the flag and always drops the renderer, so edits made during the update take
        /// effect on the next paint even though NotifyChanges skipped them. With repaint false the
        /// new state appears only when something else invalidates.
        /// </summary>
        public void EndUpdate(bool repaint)
        {
            _updating = false;
            ResetRenderer();
            if (repaint)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Returns null until the control has rendered once. Items handled by the rendering context
        /// (such as tool or legend entries) take priority. Only after that are vector shapes tested
        /// through FlexMap.
        /// </summary>
        public HitTestInfo HitTest(System.Drawing.Point point)
        {
            if (_renderer == null || _context == null)
            {
                return null;
            }

            var entry = _context.HitTestMapItems(point);
            if (entry != null)
            {
                return new HitTestInfo(entry.Item, point);
            }

            // FlexMap tags each layer and vector with the MapLayer and VectorItem it came from. A
            // hit whose vector tag is not a VectorItem is treated as a miss.
            C1.FlexMap.HitTestInfo info = _renderer.FlexMap.HitTest(_context.Device, (C1.Win.Interop.Point)point);
            if (info != null)
            {
                var layer = info.Layer.Tag as MapLayer;
                var vector = info.Vector.Tag as VectorItem;
                if (vector != null)
                {
                    return new HitTestInfo(layer, vector, point);
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the zoom and center that fit every visible, tracked vector item into the viewport.
        /// It returns false, with the current viewport values, when no such item has a non-empty
        /// geometry. The renderer is created on demand, so this also works before the first paint.
        /// </summary>
        public bool CalculateAutoZoomCenter(out double zoom, out C1.Win.Interop.Point center, IEnumerable<VectorItem> items = null)
        {
            if (_renderer == null)
            {
                _renderer = new MapRenderer(this);
            }

            C1FlexMap flexMap = _renderer.FlexMap;
            Rect bounds = Rect.Empty;
            bool first = true;

            // With no explicit list, only visible and tracked VectorLayers are scanned. Each item
            // is still filtered by its own Visible and Track flags below, for both an explicit
            // list and the default one.
            if (items == null)
            {
                items = Layers.OfType<VectorLayer>()
                    .Where(l => l.Visible && l.Track)
                    .SelectMany<VectorLayer, VectorItem>(l => l.Items);
            }

            foreach (var item in items)
            {
                // The bounds start from the first qualifying geometry rather than Rect.Empty, so
                // an empty rectangle never takes part in a Union.
                if (item.Visible && item.Track)
                {
                    GeoGeometry geometry = item.Geometry;
                    if (geometry != null && !geometry.IsEmpty)
                    {
                        if (first)
                        {
                            first = false;
                            bounds = geometry.Bounds;
                        }
                        else
                        {
                            bounds = Rect.Union(bounds, geometry.Bounds);
                        }
                    }
                }
            }

            if (bounds.IsEmpty)
            {
                center = _viewport.Center;
                zoom = _viewport.Zoom;
                return false;
            }

            // The geographic corners are projected into logical coordinates, where the fit is
            // computed; the midpoint is projected back at the end.
            var topLeft = _cs.Project(bounds.TopLeft);
            var bottomRight = _cs.Project(bounds.BottomRight);
            Size zoomSize = _viewport.ZoomSize;
            var origin = new C1.Win.Interop.Point(0d, 0d);
            // The extent is the viewport size divided by ZoomSize, which is the fraction of the
            // logical space visible at zoom 0. For example, a 512-pixel viewport with a ZoomSize
            // of 256 gives an extent of 2.
            var extent = new C1.Win.Interop.Point((double)flexMap.ViewportBounds.Width / zoomSize.Width, (double)flexMap.ViewportBounds.Height / zoomSize.Height);
            // The scale is how many times the bounds fit into that extent. An extent of 2 over a
            // projected width of 0.25 gives 8. A zero-width span divides by zero and yields
            // +Infinity, which the clamp below turns into MaxZoom.
            double scaleX = Math.Abs(extent.X - origin.X) / Math.Abs(bottomRight.X - topLeft.X);
            double scaleY = Math.Abs(extent.Y - origin.Y) / Math.Abs(bottomRight.Y - topLeft.Y);

            // The smaller axis scale decides, so both axes fit. Each zoom level doubles the scale,
            // so log2 turns the factor into levels: a factor of 8 gives zoom 3. The result is then
            // clamped to the viewport's MinZoom..MaxZoom.
            zoom = Math.Min(scaleX, scaleY);
            zoom = Math.Max(_viewport.MinZoom, Math.Log(zoom, 2d));
            zoom = Math.Min(zoom, _viewport.MaxZoom);

            // The center is the midpoint in projected space, not in longitude and latitude,
            // because the projection may not be linear.
            var middle = new C1.Win.Interop.Point((topLeft.X + bottomRight.X) / 2d, (topLeft.Y + bottomRight.Y) / 2d);
            center = _cs.Unproject(middle);
            return true;
        }

        /// <summary>
        /// Applies the fitted zoom and center; this needs a renderer from an earlier paint, or
        /// SetZoomCenter throws.
        /// </summary>
        public bool ZoomToItems(IEnumerable<VectorItem> items = null)
        {
            double zoom;
            C1.Win.Interop.Point center;
            if (CalculateAutoZoomCenter(out zoom, out center, items))
            {
                SetZoomCenter(zoom, center);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Pans the renderer's map by dx, dy and copies the resulting zoom and center into the
        /// Viewport. The control repaints only when the viewport reports a change. The pan tool's
        /// Pan event arrives here too.
        /// </summary>
        public void Translate(float dx, float dy)
        {
            // Before any paint there is no view to move, so this throws. After a paint, a null
            // renderer only means settings changed and the next paint rebuilds it, so the call is
            // silently ignored. The other navigation methods repeat this guard.
            if (_renderer == null)
            {
                if (_rendered) return;
                throw new InvalidOperationException(Strings.ValidAfterRender);
            }

            _renderer.FlexMap.Translate(dx, dy);
            // FlexMap may clamp the requested zoom or center, so its values, not the requested
            // ones, are copied back into the viewport.
            if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center))
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Converts the screen point to geographic coordinates with the current view, then makes
        /// that point the new center.
        /// </summary>
        public void CenterTo(System.Drawing.Point position)
        {
            if (_renderer == null)
            {
                if (_rendered) return;
                throw new InvalidOperationException(Strings.ValidAfterRender);
            }

            var geo = _renderer.FlexMap.ScreenToGeographic((C1.Win.Interop.Point)position);
            _renderer.FlexMap.Center = geo;
            if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center))
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Changes the zoom by zoomDelta levels, anchored at the screen position.
        /// </summary>
        public void ZoomAt(double zoomDelta, System.Drawing.Point position)
        {
            if (_renderer == null)
            {
                if (_rendered) return;
                throw new InvalidOperationException(Strings.ValidAfterRender);
            }

            _renderer.FlexMap.ZoomDelta(zoomDelta, (C1.Win.Interop.Point)position);
            if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center))
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Sets zoom before center, so FlexMap works out the center at the new zoom.
        /// </summary>
        public void SetZoomCenter(double zoom, C1.Win.Interop.Point center)
        {
            if (_renderer == null)
            {
                if (_rendered) return;
                throw new InvalidOperationException(Strings.ValidAfterRender);
            }

            _renderer.FlexMap.Zoom = zoom;
            _renderer.FlexMap.Center = center;
            if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center))
            {
                Invalidate();
            }
        }

        /// <summary>
        /// These converters call EnsureRender, so unlike the navigation methods they work before
        /// the first paint. They use a renderer built from the current settings and sized by the
        /// control.
        /// </summary>
        public C1.Win.Interop.Point ScreenToGeographic(C1.Win.Interop.Point point)
        {
            EnsureRender();
            return _renderer.FlexMap.ScreenToGeographic(point);
        }

        public C1.Win.Interop.Point GeographicToScreen(C1.Win.Interop.Point longLat)
        {
            EnsureRender();
            return _renderer.FlexMap.GeographicToScreen(longLat);
        }

        public C1.Win.Interop.Point ScreenToLogic(C1.Win.Interop.Point point)
        {
            EnsureRender();
            return _renderer.FlexMap.ScreenToLogic(point);
        }

        public C1.Win.Interop.Point LogicToScreen(C1.Win.Interop.Point point)
        {
            EnsureRender();
            return _renderer.FlexMap.LogicToScreen(point);
        }

        public C1.Win.Interop.Point GeographicToLogic(C1.Win.Interop.Point longLat)
        {
            EnsureRender();
            return _renderer.FlexMap.GeographicToLogic(longLat);
        }

        public C1.Win.Interop.Point LogicToGeographic(C1.Win.Interop.Point point)
        {
            EnsureRender();
            return _renderer.FlexMap.LogicToGeographic(point);
        }

        /// <summary>
        /// Marks the arrow keys as input keys, so they reach OnKeyDown instead of moving focus to
        /// another control.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            if (keyData.HasFlag(Keys.Up) || keyData.HasFlag(Keys.Down) || keyData.HasFlag(Keys.Left) || keyData.HasFlag(Keys.Right))
            {
                return true;
            }

            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Ignores keys already handled by a KeyDown subscriber, and all keys before the first
        /// render. The zoom keys are checked first, so a key only pans when it is not a zoom key.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled) return;
            if (_renderer == null) return;

            if (!TryZoomByKey(e))
            {
                TryTranslateByKey(e);
            }
        }

        /// <summary>
        /// Returns false, letting the caller try translation, when zooming is disabled or the key
        /// is neither OemPlus nor OemMinus; each press changes the zoom by one whole level.
        /// </summary>
        private bool TryZoomByKey(KeyEventArgs e)
        {
            if (!_allowZooming) return false;

            double delta;
            switch (e.KeyCode)
            {
                case Keys.Oemplus:
                    delta = 1d;
                    break;
                case Keys.OemMinus:
                    delta = -1d;
                    break;
                default:
                    return false;
            }

            _renderer.FlexMap.ZoomDelta(delta);
            if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center))
            {
                Invalidate();
            }

            return true;
        }

        /// <summary>
        /// Arrow keys move the map by 10 pixels, or by a full client width or height with Ctrl. The
        /// sign follows the FlexMap translation convention: Up passes a positive dy, so with a
        /// 300-pixel-high client, Ctrl+Up translates by +300.
        /// </summary>
        private bool TryTranslateByKey(KeyEventArgs e)
        {
            if (!_allowTranslating) return false;

            int dx = 0;
            int dy = 0;
            bool control = e.Modifiers.HasFlag(Keys.Control);
            switch (e.KeyCode)
            {
                case Keys.Up:
                    dy = control ? ClientSize.Height : 10;
                    break;
                case Keys.Down:
                    dy = control ? -ClientSize.Height : -10;
                    break;
                case Keys.Left:
                    dx = control ? ClientSize.Width : 10;
                    break;
                case Keys.Right:
                    dx = control ? -ClientSize.Width : -10;
                    break;
                default:
                    return false;
            }

            _renderer.FlexMap.Translate(dx, dy);
            if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center))
            {
                Invalidate();
            }

            return true;
        }

        /// <summary>
        /// Focuses the control on any press so that later keys reach it. Mouse routing into the
        /// rendering context starts only after the first render.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            bool wasFocused = Focused;
            if (!wasFocused)
            {
                Focus();
            }

            if (_context == null) return;

            var args = new MapMouseEventArgs(e);
            _context.DoMouseDown(args);
            // Repaints when focus was just gained, so the focus rectangle appears, or when the
            // context handled the press and asked for a repaint.
            if (!wasFocused || args.Handled && args.ShouldRepaint)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Move and up events are passed to the context, which repaints only when a handler marks
        /// them handled and in need of repaint; Click below follows the same rule.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_context == null) return;

            var args = new MapMouseEventArgs(e);
            _context.DoMouseMove(args);
            if (args.Handled && args.ShouldRepaint)
            {
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_context == null) return;

            var args = new MapMouseEventArgs(e);
            _context.DoMouseUp(args);
            if (args.Handled && args.ShouldRepaint)
            {
                Invalidate();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (_context == null) return;

            var args = new MapEventArgs();
            _context.DoMouseClick(args);
            if (args.Handled && args.ShouldRepaint)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Each wheel notch (a Delta of 120) changes the zoom by 120 / 500 = 0.24 levels, anchored
        /// at the cursor; a negative Delta zooms out.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (_renderer == null || !_allowZooming) return;

            var location = e.Location;
            _renderer.FlexMap.ZoomDelta(e.Delta / 500d, (C1.Win.Interop.Point)location);
            if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center))
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Focus changes repaint to draw or remove the focus rectangle; losing focus also lets the
        /// context end any interaction in progress.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (_context == null) return;

            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            if (_context == null) return;

            var args = new MapEventArgs();
            _context.DoLostFocus(args);
            Invalidate();
        }

        /// <summary>
        /// Dropping the renderer is the only way settings reach drawing: EnsureRender builds a new
        /// one from current state on next use.
        /// </summary>
        private void ResetRenderer()
        {
            _renderer = null;
        }

        /// <summary>
        /// Paints the whole control area, not just the clip rectangle, through the shared context
        /// with tile merging off.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            RenderToGraphic(e.Graphics, new RectangleF(0f, 0f, Width, Height), false);
        }

        /// <summary>
        /// Marks the control as rendered, so navigation methods stop throwing. It then points the
        /// shared context at this Graphics and its options before each render, because the same
        /// context serves paints and asynchronous exports.
        /// </summary>
        private void RenderToGraphic(Graphics g, RectangleF rect, bool mergeTiles)
        {
            _rendered = true;
            EnsureRender();

            _context.Device.MergeTiles = mergeTiles;
            _context.RightToLeft = RightToLeft == RightToLeft.Yes;
            _context.Graphics = g;

            if (_useAntiAliasedGraphics)
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
            }

            try
            {
                _renderer.Render(_context, rect);
            }
            catch (Exception)
            {
            }

            // The focus rectangle is inset 2 pixels inside the client area and drawn after the
            // map, so it stays on top.
            if (Focused)
            {
                var focusRect = ClientRectangle;
                focusRect.Inflate(-2, -2);
                ControlPaint.DrawFocusRectangle(g, focusRect);
            }
        }

        /// <summary>
        /// Creates the renderer and context on demand. The context is created only once, so its
        /// device and tile cache survive the renderer being dropped by settings changes.
        /// </summary>
        private void EnsureRender()
        {
            if (_renderer == null)
            {
                _renderer = new MapRenderer(this);
            }

            if (_context == null)
            {
                var device = new NormalMapDevice(this);
                // When a tile finishes loading, the device raises TileLoad; the map forwards it as
                // TileLoaded and repaints to show the tile.
                device.TileLoad += (sender, eArgs) =>
                {
                    OnTileLoaded();
                    Invalidate();
                };
                _context = new RenderingContext(device);
            }
        }

        /// <summary>
        /// Before the first render there is no device and nothing cached, so there is nothing to
        /// clear.
        /// </summary>
        private void OnTileSourceChanged(object sender, EventArgs eArgs)
        {
            if (_context == null) return;

            _context.Device.ClearTileCache();
        }

        private void OnPanToolPan(object sender, PanEventArgs e)
        {
            Translate(e.X, e.Y);
        }

        /// <summary>
        /// The zoom tool reports an absolute zoom, which is turned into a delta against the current
        /// FlexMap zoom. Changes of 0.01 levels or less are ignored, so a tool repeating the
        /// current value causes no viewport update or repaint.
        /// </summary>
        private void OnZoomToolZoomChanged(object sender, ZoomEventArgs e)
        {
            if (_renderer == null) return;

            double delta = e.Zoom - _renderer.FlexMap.Zoom;
            if (Math.Abs(delta) > 0.01)
            {
                _renderer.FlexMap.ZoomDelta(delta);
                if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center))
                {
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Designer initialization runs inside an update. EndInit drops the renderer and ends
        /// without repainting, leaving the first real paint to build from the loaded settings.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
            BeginUpdate();
        }

        void ISupportInitialize.EndInit()
        {
            ResetRenderer();
            EndUpdate(false);
        }

        /// <summary>
        /// Entry point for child settings objects linked through SetNotify.
        /// </summary>
        void INotify.NotifyChanges()
        {
            NotifyChanges();
        }

        private void NotifyChanges()
        {
            // During BeginUpdate/EndUpdate changes are not applied here; EndUpdate drops the
            // renderer so they are picked up on the next paint.
            if (_updating) return;

            // Outside an update, every change drops the renderer and repaints, while the rendering
            // context and its tile cache stay.
            ResetRenderer();
            Invalidate();
        }

        /// <summary>
        /// Only the component container is disposed here; the base Control handles the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }

        /// <summary>
        /// Records the style values last written by a theme or by ResetToDefaultStyle. Each theme
        /// load compares the control's current values against these to find the ones the user has
        /// left alone.
        /// </summary>
        private DefaultStyles AppliedStyles { get; set; }

        /// <summary>
        /// A null theme, or one that yields no proxy, restores the built-in look. Otherwise the
        /// theme is read with EmptyStyles as the fallback for every key it lacks.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            C1ThemeProxy tp = null;
            if (theme != null)
            {
                tp = new C1ThemeProxy(theme);
            }

            if (tp == null)
            {
                ResetToDefaultStyle();
                return;
            }

            AppliedStyles.Load(this, DefaultStyles.EmptyStyles, tp);
        }

        /// <summary>
        /// Mirrors one visual style together with the theme key paths it reads. The Has* flags turn
        /// whole groups of properties off for parts that do not use them. The *Path properties let
        /// a part read a colour from a differently named key.
        /// </summary>
        private class DefaultStyle : Style, ICloneable
        {
            /// <summary>
            /// The theme key prefix for this style, e.g. C1Map\Pan\Style.
            /// </summary>
            public string Root { get; private set; }

            public bool HasAlignment { get; set; } = true;

            public bool HasBackColor { get; set; } = true;

            public bool HasBackColor2 { get; set; } = true;

            public bool HasBorder { get; set; } = true;

            public bool HasFont { get; set; } = true;

            public bool HasForeColor { get; set; } = true;

            public bool HasGradientStyle { get; set; } = true;

            public bool HasStroke { get; set; } = true;

            /// <summary>
            /// Suffixes appended to Root; ScaleStyles overrides them so the bar reads \LineColor
            /// and \TextColor instead.
            /// </summary>
            public string BackColorPath { get; set; } = @"\BackColor";

            public string ForeColorPath { get; set; } = @"\ForeColor";

            public string StrokePath { get; set; } = @"\Stroke";

            public DefaultStyle(string root)
            {
                this.Root = root;
            }

            /// <summary>
            /// Copies the style values, flags and paths; a clone therefore reads the same keys and
            /// starts from the same recorded values.
            /// </summary>
            public object Clone()
            {
                var clone = new DefaultStyle(this.Root);
                clone.FromStyle(this);
                clone.HasAlignment = this.HasAlignment;
                clone.HasBackColor = this.HasBackColor;
                clone.HasBackColor2 = this.HasBackColor2;
                clone.HasBorder = this.HasBorder;
                clone.HasFont = this.HasFont;
                clone.HasForeColor = this.HasForeColor;
                clone.HasGradientStyle = this.HasGradientStyle;
                clone.HasStroke = this.HasStroke;
                clone.BackColorPath = this.BackColorPath;
                clone.ForeColorPath = this.ForeColorPath;
                clone.StrokePath = this.StrokePath;

                return clone;
            }

            /// <summary>
            /// Copies the shown style properties field by field, including nested Border and Stroke
            /// parts, so later changes to the source do not leak into this record.
            /// </summary>
            public void FromStyle(Style style)
            {
                this.Alignment = style.Alignment;
                this.BackColor = style.BackColor;
                this.BackColor2 = style.BackColor2;
                this.Border.Color = style.Border.Color;
                this.Border.Width = style.Border.Width;
                this.Border.Style = style.Border.Style;
                this.Border.RoundRadius.All = style.Border.RoundRadius.All;
                this.Font = style.Font;
                this.ForeColor = style.ForeColor;
                this.GradientStyle = style.GradientStyle;
                this.Stroke.Color = style.Stroke.Color;
                this.Stroke.Width = style.Stroke.Width;
                this.Stroke.Style = style.Stroke.Style;
            }

            /// <summary>
            /// For each enabled group, reads the theme value at Root plus the key suffix, falling
            /// back to the matching value in defaultStyle. It writes the value into the live style
            /// only when the live value still equals what this object last applied. It then records
            /// the new value, so a user edit survives later theme changes.
            /// </summary>
            public void Load(Style style, DefaultStyle defaultStyle, C1ThemeProxy tp)
            {
                if (this.HasAlignment)
                {
                    var value = tp.GetEnum<ContentAlignment>(this.Root + @"\Alignment", defaultStyle.Alignment);
                    // Example: the recorded alignment is TopLeft and the live style is TopLeft, so
                    // the theme value is applied. Had the user set BottomRight, the live style
                    // would keep it, while the record still advances to the theme value.
                    if (style.Alignment == this.Alignment) style.Alignment = value;
                    this.Alignment = value;
                }

                if (this.HasBackColor)
                {
                    var value = tp.GetColor(this.Root + this.BackColorPath, defaultStyle.BackColor);
                    if (style.BackColor == this.BackColor) style.BackColor = value;
                    this.BackColor = value;
                }

                if (this.HasBackColor2)
                {
                    var value = tp.GetColor(this.Root + @"\BackColor2", defaultStyle.BackColor2);
                    if (style.BackColor2 == this.BackColor2) style.BackColor2 = value;
                    this.BackColor2 = value;
                }

                // Border colour, width and dash style come from \Border\... keys, while the corner
                // radius comes from \Corners directly under Root. For the zoom button this means
                // C1Map\Zoom\Button\Corners.
                if (this.HasBorder)
                {
                    var value = tp.GetColor(this.Root + @"\Border\Color", defaultStyle.Border.Color);
                    if (style.Border.Color == this.Border.Color) style.Border.Color = value;
                    this.Border.Color = value;

                    var widthValue = (float)tp.GetDouble(this.Root + @"\Border\Width", (double)defaultStyle.Border.Width);
                    if (style.Border.Width == this.Border.Width) style.Border.Width = widthValue;
                    this.Border.Width = widthValue;

                    // The border dash style is nullable, so a missing key can yield null from the
                    // default; the stroke dash style below is not nullable.
                    DashStyle? dash = tp.GetEnum<DashStyle?>(this.Root + @"\Border\Style", defaultStyle.Border.Style);
                    if (style.Border.Style == this.Border.Style) style.Border.Style = dash;
                    this.Border.Style = dash;

                    var cornerValue = tp.GetInt(this.Root + @"\Corners", defaultStyle.Border.RoundRadius.All);
                    if (style.Border.RoundRadius.All == this.Border.RoundRadius.All) style.Border.RoundRadius.All = cornerValue;
                    this.Border.RoundRadius.All = cornerValue;
                }

                if (this.HasFont)
                {
                    var value = tp.GetFont(this.Root + @"\Font", defaultStyle.Font);
                    if (style.Font == Font) style.Font = value;
                    Font = value;
                }

                if (this.HasForeColor)
                {
                    var value = tp.GetColor(this.Root + this.ForeColorPath, defaultStyle.ForeColor);
                    if (style.ForeColor == ForeColor) style.ForeColor = value;
                    ForeColor = value;
                }

                if (this.HasGradientStyle)
                {
                    var value = tp.GetEnum<GradientStyle>(this.Root + @"\GradientStyle", defaultStyle.GradientStyle);
                    if (style.GradientStyle == this.GradientStyle) style.GradientStyle = value;
                    this.GradientStyle= value;
                }

                // StrokePath lets the pan styles read their stroke from \Border, e.g.
                // C1Map\Pan\Style\Border\Color.
                if (this.HasStroke)
                {
                    var value = tp.GetColor(this.Root + this.StrokePath + @"\Color", defaultStyle.Stroke.Color);
                    if (style.Stroke.Color == Stroke.Color) style.Stroke.Color = value;
                    Stroke.Color = value;

                    var widthValue = (float)tp.GetDouble(this.Root + this.StrokePath + @"\Width", (double)defaultStyle.Stroke.Width);
                    if (style.Stroke.Width == Stroke.Width) style.Stroke.Width = widthValue;
                    Stroke.Width = widthValue;

                    var dash = tp.GetEnum<DashStyle>(this.Root + this.StrokePath + @"\Style", defaultStyle.Stroke.Style);
                    if (style.Stroke.Style == Stroke.Style) style.Stroke.Style = dash;
                    Stroke.Style = dash;
                }
            }
        }

        /// <summary>
        /// Base for the per-tool records: the tool's theme key root plus the recorded padding,
        /// margin and alignment.
        /// </summary>
        private class DefaultStyleItem
        {
            public DefaultStyleItem(string root)
            {
                this.Root = root;
            }

            public string Root { get; private set; }

            public Padding Padding { get; set; }

            public Padding Margin { get; set; }

            public ContentAlignment Alignment { get; set; }
        }

        /// <summary>
        /// Theme record for the pan tool; its two styles skip alignment, border and font. The
        /// tool's outline therefore comes from the stroke values under the Border key.
        /// </summary>
        private class PanStyles : DefaultStyleItem
        {
            public PanStyles(string root)
                : base(root)
            {
                this.Style = new DefaultStyle(this.Root + @"\Style") { HasAlignment = false, HasBorder = false, HasFont = false, StrokePath = @"\Border" };
                this.Marker = new DefaultStyle(this.Root + @"\Marker") { HasForeColor = false, HasAlignment = false, HasBorder = false, HasFont = false, StrokePath = @"\Border" };
            }

            public DefaultStyle Style { get; set; }

            public DefaultStyle Marker { get; set; }

            /// <summary>
            /// Applies padding, margin and alignment with the same compare, assign and record rule
            /// as DefaultStyle.Load, then loads the pan and marker styles.
            /// </summary>
            public void Load(MapPanTool pan, PanStyles defaultStyle, C1ThemeProxy tp)
            {
                var paddingValue = tp.GetThickness(this.Root + @"\Padding", defaultStyle.Padding);
                if (pan.Padding == Padding) pan.Padding = paddingValue;
                Padding = paddingValue;

                var marginValue = tp.GetThickness(this.Root + @"\Margin", defaultStyle.Margin);
                if (pan.Margin == Margin) pan.Margin = marginValue;
                Margin = marginValue;

                var alignment = tp.GetEnum<ContentAlignment>(this.Root + @"\Alignment", defaultStyle.Alignment);
                if (pan.Alignment == Alignment) pan.Alignment = alignment;
                Alignment = alignment;

                this.Style.Load(pan.PanStyle, defaultStyle.Style, tp);
                this.Marker.Load(pan.MarkerStyle, defaultStyle.Marker, tp);
            }
        }

        /// <summary>
        /// Theme record for the zoom tool's button, track and thumb. These skip alignment, stroke
        /// and font, so their outlines come from the border values and the Corners key.
        /// </summary>
        private class ZoomStyles : DefaultStyleItem
        {
            public ZoomStyles(string root)
                : base(root)
            {
                this.Button = new DefaultStyle(this.Root + @"\Button") { HasAlignment = false, HasStroke = false, HasFont = false };
                this.Track = new DefaultStyle(this.Root + @"\Track") { HasAlignment = false, HasStroke = false, HasFont = false };
                this.Thumb = new DefaultStyle(this.Root + @"\Thumb") { HasAlignment = false, HasStroke = false, HasFont = false };
            }

            public DefaultStyle Button { get; set; }

            public DefaultStyle Track { get; set; }

            public DefaultStyle Thumb { get; set; }

            /// <summary>
            /// Padding, margin and alignment are applied only where the tool still holds the
            /// recorded value; the three part styles follow.
            /// </summary>
            public void Load(MapZoomTool zoom, ZoomStyles defaultStyle, C1ThemeProxy tp)
            {
                var paddingValue = tp.GetThickness(this.Root + @"\Padding", defaultStyle.Padding);
                if (zoom.Padding == Padding) zoom.Padding = paddingValue;
                Padding = paddingValue;

                var marginValue = tp.GetThickness(this.Root + @"\Margin", defaultStyle.Margin);
                if (zoom.Margin == Margin) zoom.Margin = marginValue;
                Margin = marginValue;

                var alignment = tp.GetEnum<ContentAlignment>(this.Root + @"\Alignment", defaultStyle.Alignment);
                if (zoom.Alignment == Alignment) zoom.Alignment = alignment;
                Alignment = alignment;

                this.Button.Load(zoom.ButtonStyle, defaultStyle.Button, tp);
                this.Track.Load(zoom.TrackStyle, defaultStyle.Track, tp);
                this.Thumb.Load(zoom.ThumbStyle, defaultStyle.Thumb, tp);
            }
        }

        /// <summary>
        /// Theme record for the distance scale. Its bar reads only single colours, font and
        /// gradient, with its back and fore colours mapped to the LineColor and TextColor keys.
        /// </summary>
        private class ScaleStyles : DefaultStyleItem
        {
            public ScaleStyles(string root)
                : base(root)
            {
                this.Bar = new DefaultStyle(this.Root + @"\Bar") { HasBackColor2 = false, HasBorder = false, HasStroke = false, BackColorPath = @"\LineColor", ForeColorPath = @"\TextColor" };
            }

            public DefaultStyle Bar { get; set; }

            /// <summary>
            /// Same compare, assign and record rule as the other tool records, ending with the bar
            /// style.
            /// </summary>
            public void Load(MapDistanceScale scale, ScaleStyles defaultStyle, C1ThemeProxy tp)
            {
                var paddingValue = tp.GetThickness(this.Root + @"\Padding", defaultStyle.Padding);
                if (scale.Padding == Padding) scale.Padding = paddingValue;
                Padding = paddingValue;

                var marginValue = tp.GetThickness(this.Root + @"\Margin", defaultStyle.Margin);
                if (scale.Margin == Margin) scale.Margin = marginValue;
                Margin = marginValue;

                var alignment = tp.GetEnum<ContentAlignment>(this.Root + @"\Alignment", defaultStyle.Alignment);
                if (scale.Alignment == Alignment) scale.Alignment = alignment;
                Alignment = alignment;

                this.Bar.Load(scale.BarStyle, defaultStyle.Bar, tp);
            }
        }

        /// <summary>
        /// Root of the style record tree. Keys start at C1Map and nest per tool, e.g.
        /// C1Map\Zoom\Thumb\BackColor2.
        /// </summary>
        private class DefaultStyles : DefaultStyleItem, ICloneable
        {
            /// <summary>
            /// The shared built-in defaults, created on first access; it serves as the fallback for
            /// every theme key and as the template for AppliedStyles.
            /// </summary>
            private static DefaultStyles _emptyStyles;
            /// <summary>
            /// False only on the shared EmptyStyles instance, so Load never writes theme values
            /// into the fallback defaults.
            /// </summary>
            private bool _allowLoad = true;

            public DefaultStyles(string root)
                : base(root)
            {
                this.Pan = new PanStyles(this.Root + @"\Pan");
                this.Zoom = new ZoomStyles(this.Root + @"\Zoom");
                this.Scale = new ScaleStyles(this.Root + @"\Scale");
            }

            public PanStyles Pan { get; set; }

            public ZoomStyles Zoom { get; set; }

            public ScaleStyles Scale { get; set; }

            /// <summary>
            /// The nested initializers assign into the Pan, Zoom and Scale objects the constructor
            /// already created, replacing their styles with clones. The copy therefore shares no
            /// mutable style with its source.
            /// </summary>
            public object Clone()
            {
                return new DefaultStyles(this.Root)
                {
                    Padding = this.Padding,
                    Margin = this.Margin,
                    Alignment = this.Alignment,
                    Pan =
                    {
                        Style = (DefaultStyle)this.Pan.Style.Clone(),
                        Marker = (DefaultStyle)this.Pan.Marker.Clone(),
                    },
                    Zoom =
                    {
                        Padding = this.Zoom.Padding,
                        Margin = this.Zoom.Margin,
                        Alignment = this.Zoom.Alignment,
                        Button = (DefaultStyle)this.Zoom.Button.Clone(),
                        Track = (DefaultStyle)this.Zoom.Track.Clone(),
                        Thumb = (DefaultStyle)this.Zoom.Thumb.Clone()
                    },
                    Scale =
                    {
                        Padding = this.Scale.Padding,
                        Margin = this.Scale.Margin,
                        Alignment = this.Scale.Alignment,
                        Bar = (DefaultStyle)this.Scale.Bar.Clone(),
                    }
                };
            }

            /// <summary>
            /// Records the map's current viewport, tool and scale values, so the next theme load
            /// treats them as unmodified.
            /// </summary>
            public void FromControlStyles(C1Map map)
            {
                this.Padding = map.Viewport.Padding;
                this.Margin = map.Viewport.Margin;

                this.Pan.Style.FromStyle(map.PanTool.PanStyle);
                this.Pan.Marker.FromStyle(map.PanTool.MarkerStyle);

                this.Zoom.Padding = map.ZoomTool.Padding;
                this.Zoom.Margin = map.ZoomTool.Margin;
                this.Zoom.Alignment = map.ZoomTool.Alignment;
                this.Zoom.Button.FromStyle(map.ZoomTool.ButtonStyle);
                this.Zoom.Track.FromStyle(map.ZoomTool.TrackStyle);
                this.Zoom.Thumb.FromStyle(map.ZoomTool.ThumbStyle);

                this.Scale.Padding = map.DistanceScale.Padding;
                this.Scale.Margin = map.DistanceScale.Margin;
                this.Scale.Alignment = map.DistanceScale.Alignment;
                this.Scale.Bar.FromStyle(map.DistanceScale.BarStyle);
            }

            /// <summary>
            /// Reads the shared viewport padding and margin from the C1Map\Common keys. It then
            /// lets each tool record load its own subtree, with defaultStyles supplying the
            /// fallback at every level.
            /// </summary>
            public void Load(C1Map control, DefaultStyles defaultStyles, C1ThemeProxy tp)
            {
                if (this._allowLoad)
                {
                    var paddingValue = tp.GetThickness(this.Root + @"\Common\Padding", defaultStyles.Padding);
                    if (control.Viewport.Padding == Padding) control.Viewport.Padding = paddingValue;
                    Padding = paddingValue;

                    var marginValue = tp.GetThickness(this.Root + @"\Common\Margin", defaultStyles.Margin);
                    if (control.Viewport.Margin == Margin) control.Viewport.Margin = marginValue;
                    Margin = marginValue;

                    this.Pan.Load(control.PanTool, defaultStyles.Pan, tp);
                    this.Zoom.Load(control.ZoomTool, defaultStyles.Zoom, tp);
                    this.Scale.Load(control.DistanceScale, defaultStyles.Scale, tp);
                }
            }

            /// <summary>
            /// Builds the built-in defaults on first access and caches them. The values match those
            /// set by ResetToDefaultStyle, so a control reset to default counts as unmodified
            /// against them.
            /// </summary>
            public static DefaultStyles EmptyStyles
            {
                get
                {
                    if (_emptyStyles == null)
                    {
                        _emptyStyles = new DefaultStyles("C1Map");
                        // Turning off loading keeps this shared instance fixed. Clones are new
                        // objects whose field starts true, so AppliedStyles can still load.
                        _emptyStyles._allowLoad = false;
                        _emptyStyles.Padding = new Padding(3);

                        var ps = _emptyStyles.Pan.Style;
                        ps.Reset();
                        ps.BackColor = Color.FromArgb(243, 243, 243);
                        ps.BackColor2 = Color.FromArgb(204, 204, 204);
                        ps.GradientStyle = C1.Win.Map.GradientStyle.Vertical;
                        ps.Stroke.Color = Color.FromArgb(168, 168, 168);
                        ps.Stroke.Width = 1f;
                        var pm = _emptyStyles.Pan.Marker;
                        pm.Reset();
                        pm.BackColor = Color.FromArgb(131, 176, 202);
                        pm.BackColor2 = Color.FromArgb(185, 224, 245);
                        pm.GradientStyle = C1.Win.Map.GradientStyle.Vertical;

                        _emptyStyles.Zoom.Margin = new Padding(20, 70, 0, 0);
                        var zb = _emptyStyles.Zoom.Button;
                        zb.Reset();
                        zb.BackColor = Color.FromArgb(243, 243, 243);
                        zb.BackColor2 = Color.FromArgb(204, 204, 204);
                        zb.GradientStyle = C1.Win.Map.GradientStyle.Vertical;
                        zb.Border.Color = Color.FromArgb(168, 168, 168);
                        zb.Border.Width = 1f;
                        zb.Border.RoundRadius.All = 3;
                        var zt = _emptyStyles.Zoom.Track;
                        zt.Reset();
                        zt.BackColor = Color.FromArgb(203, 203, 203);
                        zt.Border.Color = Color.FromArgb(168, 168, 168);
                        zt.Border.Width = 1f;
                        zt.Border.RoundRadius.All = 3;
                        var zh = _emptyStyles.Zoom.Thumb;
                        zh.Reset();
                        zh.BackColor = Color.FromArgb(243, 243, 243);
                        zh.BackColor2 = Color.FromArgb(131, 176, 202);
                        zh.GradientStyle = C1.Win.Map.GradientStyle.Vertical;
                        zh.Border.Color = Color.FromArgb(138, 176, 198);
                        zh.Border.Width = 1f;
                        zh.Border.RoundRadius.All = 3;

                        _emptyStyles.Scale.Alignment = ContentAlignment.BottomLeft;
                        var sb = _emptyStyles.Scale.Bar;
                        sb.Reset();
                        sb.BackColor = Color.Black;
                    }

                    return _emptyStyles;
                }
            }
        }
    }
}
