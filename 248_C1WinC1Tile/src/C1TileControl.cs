// Written from its callers (Group, Tile, the elements, PropertyMapping, the accessibility objects and the designer):
// the tile control itself stands in no part. It holds the groups, templates and mappings, lays the groups out side by
// side (or one under the other) with the cell metrics, scrolls, paints, hit-tests, navigates, runs the slide shows on
// a timer and creates tiles from a bound list. Only the members the files call are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.C1Tile
{
    /// <summary>A control that shows tiles in groups, laid out in cells, with templates, slides and data binding.</summary>
    [LicenseProvider(typeof(LicenseProvider))]
    [Designer(typeof(Design.TileControlDesigner))]
    public class C1TileControl : Control
    {
        private GroupCollection _groups;
        private TemplateCollection _templates;
        private MappingCollection _mappings;
        private CommonImage _commonImage1, _commonImage2, _commonImage3;
        private readonly List<Tile> _transitions = new List<Tile>();
        private readonly Random _random = new Random();
        private readonly Timer _timer = new Timer();
        private ITileControlDesigner _designer;
        private Template _defaultTemplate;
        private object _dataSource;
        private string _dataMember = string.Empty;
        private CurrencyManager _cm;
        private bool _dirty = true;
        private int _scrollOffset;
        private int _extent;
        private Tile _focusedTile, _hotTile;

        /// <summary>Occurs when a tile is clicked.</summary>
        public event EventHandler<TileEventArgs> TileClicked;
        /// <summary>Occurs when a tile is checked.</summary>
        public event EventHandler<TileEventArgs> TileChecked;
        /// <summary>Occurs when a tile is unchecked.</summary>
        public event EventHandler<TileEventArgs> TileUnchecked;
        /// <summary>Occurs when a value from the data source is set to a tile property.</summary>
        public event EventHandler<FormatValueEventArgs> FormatValue;

        /// <summary>Initializes a new instance of the <see cref="C1TileControl"/> class.</summary>
        public C1TileControl()
        {
            // Runs before any other setup, so a failed check happens before the control is built.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1TileControl), this);
            Initialize();
        }

        // the control's setup once its licence check has passed
        private void Initialize()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            _groups = new GroupCollection(this);
            _templates = new TemplateCollection(this);
            _mappings = new MappingCollection(this);
            _commonImage1 = new CommonImage(this);
            _commonImage2 = new CommonImage(this);
            _commonImage3 = new CommonImage(this);
            _timer.Interval = 30;
            _timer.Tick += (s, e) => { if (_transitions.Count > 0) Invalidate(); else _timer.Stop(); };
            BackColor = Color.FromArgb(0x1D, 0x1D, 0x1D);
            ForeColor = Theme.DefaultTileForeColor; // group titles take it (GetGroupForeColor) on the dark background
            Padding = new Padding(10);
            Size = new Size(400, 300);
        }

        #region properties

        /// <summary>Gets the groups of the control.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GroupCollection Groups { get { return _groups; } }
        /// <summary>Gets the templates of the control.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TemplateCollection Templates { get { return _templates; } }
        /// <summary>Gets the mappings of data fields to tile properties.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MappingCollection Mappings { get { return _mappings; } }
        /// <summary>Gets the first image shared by image elements.</summary>
        public CommonImage CommonImage1 { get { return _commonImage1; } }
        /// <summary>Gets the second image shared by image elements.</summary>
        public CommonImage CommonImage2 { get { return _commonImage2; } }
        /// <summary>Gets the third image shared by image elements.</summary>
        public CommonImage CommonImage3 { get { return _commonImage3; } }

        /// <summary>Gets or sets the template of tiles that name none.</summary>
        [DefaultValue(null)]
        public Template DefaultTemplate
        {
            get { return _defaultTemplate; }
            set { _defaultTemplate = value; SetDirty(true, true); }
        }

        /// <summary>Gets or sets the image list that tiles take images from.</summary>
        [DefaultValue(null)]
        public ImageList ImageList { get; set; }

        /// <summary>Gets or sets the width of a cell, in pixels.</summary>
        [DefaultValue(100)]
        public int CellWidth { get { return _cellWidth; } set { _cellWidth = Math.Max(1, value); SetDirty(true, true); } }
        private int _cellWidth = 100;
        /// <summary>Gets or sets the height of a cell, in pixels.</summary>
        [DefaultValue(100)]
        public int CellHeight { get { return _cellHeight; } set { _cellHeight = Math.Max(1, value); SetDirty(true, true); } }
        private int _cellHeight = 100;
        /// <summary>Gets or sets the space between cells, in pixels.</summary>
        [DefaultValue(10)]
        public int CellSpacing { get { return _cellSpacing; } set { _cellSpacing = Math.Max(0, value); SetDirty(true, true); } }
        private int _cellSpacing = 10;
        /// <summary>Gets or sets the padding of each group; its top holds the group's title.</summary>
        public Padding GroupPadding { get { return _groupPadding; } set { _groupPadding = value; SetDirty(true, false); } }
        private Padding _groupPadding = new Padding(20, 40, 20, 20);
        /// <summary>Gets or sets the X position of a group's title inside the group.</summary>
        [DefaultValue(20)]
        public int GroupTextX { get; set; } = 20;
        /// <summary>Gets or sets the Y position of a group's title inside the group.</summary>
        [DefaultValue(10)]
        public int GroupTextY { get; set; } = 10;
        /// <summary>Gets or sets the direction in which groups follow each other and the control scrolls.</summary>
        [DefaultValue(LayoutOrientation.Horizontal)]
        public LayoutOrientation Orientation { get { return _orientation; } set { _orientation = value; _scrollOffset = 0; SetDirty(true, false); } }
        private LayoutOrientation _orientation = LayoutOrientation.Horizontal;
        /// <summary>Gets or sets whether tiles are packed into the cells (true) or sit at their own cells.</summary>
        [DefaultValue(true)]
        public bool AutomaticLayout { get { return _automaticLayout; } set { _automaticLayout = value; SetDirty(true, false); } }
        private bool _automaticLayout = true;
        /// <summary>Gets or sets whether tiles can be checked with the right mouse button or the space key.</summary>
        [DefaultValue(false)]
        public bool AllowChecking { get; set; }
        /// <summary>Gets or sets whether tiles can be dragged to another place.</summary>
        [DefaultValue(false)]
        public bool AllowRearranging { get; set; }
        /// <summary>Gets or sets whether the arrow keys go on to the next control at the ends.</summary>
        [DefaultValue(false)]
        public bool PassthroughNavigation { get; set; }

        /// <summary>Gets or sets the back color of tiles that set none.</summary>
        public Color TileBackColor { get; set; } = Theme.DefaultTileBackColor;
        /// <summary>Gets or sets the fore color of tiles that set none.</summary>
        public Color TileForeColor { get; set; } = Theme.DefaultTileForeColor;
        /// <summary>Gets or sets the border color of tiles.</summary>
        public Color TileBorderColor { get; set; } = Theme.DefaultTileBorderColor;
        /// <summary>Gets or sets the back color of the tile under the mouse.</summary>
        public Color HotBackColor { get; set; }
        /// <summary>Gets or sets the fore color of the tile under the mouse.</summary>
        public Color HotForeColor { get; set; }
        /// <summary>Gets or sets the border color of the tile under the mouse.</summary>
        public Color HotBorderColor { get; set; } = Theme.DefaultHotBorderColor;
        /// <summary>Gets or sets the back color of checked tiles.</summary>
        public Color CheckBackColor { get; set; }
        /// <summary>Gets or sets the fore color of checked tiles.</summary>
        public Color CheckForeColor { get; set; }
        /// <summary>Gets or sets the border color of checked tiles.</summary>
        public Color CheckBorderColor { get; set; } = Theme.DefaultCheckBorderColor;
        /// <summary>Gets or sets the back color of a checked tile under the mouse.</summary>
        public Color HotCheckBackColor { get; set; }
        /// <summary>Gets or sets the fore color of a checked tile under the mouse.</summary>
        public Color HotCheckForeColor { get; set; }
        /// <summary>Gets or sets the border color of the focused tile.</summary>
        public Color FocusedBorderColor { get; set; } = Theme.DefaultFocusedBorderColor;
        /// <summary>Gets or sets the font of group titles; null takes the control's font.</summary>
        [DefaultValue(null)]
        public Font GroupFont { get; set; }
        /// <summary>Gets or sets the color of group titles; empty takes the control's fore color.</summary>
        public Color GroupForeColor { get; set; }

        /// <summary>Gets or sets the list or list source that tiles are created from.</summary>
        [DefaultValue(null), AttributeProvider(typeof(IListSource))]
        public object DataSource { get { return _dataSource; } set { _dataSource = value; UpdateBinding(); } }
        /// <summary>Gets or sets the list of the data source that tiles are created from.</summary>
        [DefaultValue("")]
        public string DataMember { get { return _dataMember; } set { _dataMember = value ?? string.Empty; UpdateBinding(); } }

        /// <summary>Gets or sets the tile that has the keyboard focus.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Tile FocusedTile
        {
            get { return _focusedTile; }
            set
            {
                if (_focusedTile == value) return;
                if (_focusedTile != null) _focusedTile.Focused = false;
                _focusedTile = value;
                if (value != null) { value.Focused = true; ScrollToTile(value, false); }
                Invalidate();
            }
        }

        internal bool Horizontal { get { return _orientation == LayoutOrientation.Horizontal; } }
        internal bool Rtl { get { return RightToLeft == RightToLeft.Yes; } }
        internal int ScrollOffset { get { return _scrollOffset; } }
        internal int ViewportWidth { get { return Math.Max(0, ClientSize.Width - Padding.Horizontal); } }
        internal int ViewportHeight { get { return Math.Max(0, ClientSize.Height - Padding.Vertical); } }
        internal int MovingDelta { get { return 0; } }
        internal Rectangle ResizingRect { get { return Rectangle.Empty; } }
        internal object ListSource { get { return _cm != null ? _cm.List : null; } }
        internal PropertyDescriptorCollection ItemProperties { get { return _cm != null ? _cm.GetItemProperties() : null; } }

        #endregion

        #region layout

        /// <summary>Marks the layout dirty; dirtyTiles also drops the tiles' cached bitmaps.</summary>
        internal void SetDirty(bool dirtyGroups, bool dirtyTiles)
        {
            if (dirtyGroups)
            {
                foreach (Group g in _groups)
                    g.SetDirty(false, dirtyTiles);
            }
            _dirty = true;
            Invalidate();
        }

        internal void InvalidateInt()
        {
            Invalidate();
        }

        /// <summary>Drops the tiles' cached pictures (a shared image changed) and repaints.</summary>
        internal void InvalidateTiles()
        {
            SetDirty(true, true);
        }

        /// <summary>Lays the groups out: each packs its tiles into as many cells as the viewport holds across the
        /// scrolling direction, and the groups follow each other along it.</summary>
        internal void PerformTileLayout()
        {
            int cs = _cellSpacing;
            bool horz = Horizontal;
            int avail = (horz ? ViewportHeight - _groupPadding.Vertical : ViewportWidth - _groupPadding.Horizontal) + cs;
            int maxCells = Math.Max(1, avail / ((horz ? _cellHeight : _cellWidth) + cs));
            int pos = 0;
            foreach (Group g in _groups)
            {
                if (!_automaticLayout) g.LayoutManual();
                else if (horz) g.LayoutAutoH(maxCells);
                else g.LayoutAutoV(maxCells);
                if (g.Empty || !g.Visible) continue;
                if (horz) { g.SetLocation(pos, 0); pos += g.Width; }
                else { g.SetLocation(0, pos); g.SetWidth(Math.Max(g.Width, ViewportWidth)); pos += g.Height; }
            }
            _extent = pos;
            _dirty = false;
            ClampScroll();
        }

        private void ClampScroll()
        {
            int view = Horizontal ? ViewportWidth : ViewportHeight;
            int min = Math.Min(0, view - _extent);
            _scrollOffset = Math.Max(min, Math.Min(0, _scrollOffset));
        }

        /// <summary>Scrolls by the given number of pixels along the layout direction.</summary>
        public void ScrollBy(int delta)
        {
            if (_dirty) PerformTileLayout();
            _scrollOffset -= delta;
            ClampScroll();
            Invalidate();
        }

        /// <summary>Scrolls the given tile into view.</summary>
        public void ScrollToTile(Tile tile, bool animate)
        {
            if (tile == null || tile.Group == null) return;
            if (_dirty) PerformTileLayout();
            int start = Horizontal ? tile.Group.X + tile.X : tile.Group.Y + tile.Y;
            ScrollToRange(start, Horizontal ? tile.Width : tile.Height);
        }

        /// <summary>Scrolls the given group into view.</summary>
        public void ScrollToGroup(Group group, bool animate)
        {
            if (group == null) return;
            if (_dirty) PerformTileLayout();
            ScrollToRange(Horizontal ? group.X : group.Y, Horizontal ? group.Width : group.Height);
        }

        private void ScrollToRange(int start, int size)
        {
            int view = Horizontal ? ViewportWidth : ViewportHeight;
            if (start + _scrollOffset < 0) _scrollOffset = -start;
            else if (start + size + _scrollOffset > view) _scrollOffset = view - start - size;
            ClampScroll();
            Invalidate();
        }

        internal int MirrorX(int x, int width)
        {
            return ClientSize.Width - x - width;
        }

        internal int MirrorViewportX(int x, int width)
        {
            return ViewportWidth - x - width;
        }

        /// <summary>Gets the tile at a point in client coordinates, or null.</summary>
        public Tile GetTileAt(Point p)
        {
            if (_dirty) PerformTileLayout();
            int x = Rtl ? MirrorX(p.X, 1) : p.X;
            x -= Padding.Left;
            int y = p.Y - Padding.Top;
            if (Horizontal) x -= _scrollOffset; else y -= _scrollOffset;
            foreach (Group g in _groups)
            {
                if (!g.Visible) continue;
                foreach (Tile t in g.Tiles)
                {
                    if (t.Visible && new Rectangle(g.X + t.X, g.Y + t.Y, t.Width, t.Height).Contains(x, y))
                        return t;
                }
            }
            return null;
        }

        #endregion

        #region navigation

        private IEnumerable<Tile> VisibleTiles()
        {
            foreach (Group g in _groups)
                if (g.Visible)
                    foreach (Tile t in g.Tiles)
                        if (t.Visible) yield return t;
        }

        internal Tile GetHomeTile()
        {
            foreach (Tile t in VisibleTiles()) return t;
            return null;
        }

        internal Tile GetEndTile()
        {
            Tile last = null;
            foreach (Tile t in VisibleTiles()) last = t;
            return last;
        }

        internal Tile GetLeftTile(Tile tile) { return Nearest(tile, -1, 0); }
        internal Tile GetRightTile(Tile tile) { return Nearest(tile, 1, 0); }
        internal Tile GetUpTile(Tile tile) { return Nearest(tile, 0, -1); }
        internal Tile GetDownTile(Tile tile) { return Nearest(tile, 0, 1); }

        /// <summary>The nearest visible tile in a direction: the one whose centre lies that way with the least
        /// distance along it, ties broken by the distance across.</summary>
        private Tile Nearest(Tile from, int dx, int dy)
        {
            if (from == null || from.Group == null) return GetHomeTile();
            if (_dirty) PerformTileLayout();
            if (Rtl) dx = -dx;
            Point c = Centre(from);
            Tile best = null;
            long bestScore = long.MaxValue;
            foreach (Tile t in VisibleTiles())
            {
                if (t == from) continue;
                Point o = Centre(t);
                int along = dx != 0 ? (o.X - c.X) * dx : (o.Y - c.Y) * dy;
                int across = dx != 0 ? Math.Abs(o.Y - c.Y) : Math.Abs(o.X - c.X);
                if (along <= 0) continue;
                long score = (long)along * 4 + across * 8L;
                if (score < bestScore) { bestScore = score; best = t; }
            }
            return best;
        }

        private static Point Centre(Tile t)
        {
            return new Point(t.Group.X + t.X + t.Width / 2, t.Group.Y + t.Y + t.Height / 2);
        }

        #endregion

        #region tiles, checking and slides

        internal void RaiseTileClicked(Tile tile)
        {
            if (TileClicked != null) TileClicked(this, new TileEventArgs(tile));
        }

        internal void RaiseTileChecked(Tile tile)
        {
            if (TileChecked != null) TileChecked(this, new TileEventArgs(tile));
        }

        internal void RaiseTileUnchecked(Tile tile)
        {
            if (TileUnchecked != null) TileUnchecked(this, new TileEventArgs(tile));
        }

        /// <summary>Called when a tile's check state changes or tiles go: repaints the check marks.</summary>
        internal void ClearCheckedTiles()
        {
            Invalidate();
        }

        /// <summary>Gets the tiles that are checked, in group order.</summary>
        public Tile[] CheckedTiles
        {
            get
            {
                List<Tile> list = new List<Tile>();
                foreach (Tile t in VisibleTiles()) if (t.Checked) list.Add(t);
                return list.ToArray();
            }
        }

        internal int GetRandomDelta(int variance)
        {
            return variance <= 0 ? 0 : _random.Next(-variance, variance + 1);
        }

        internal void AddTransition(Tile tile)
        {
            if (!_transitions.Contains(tile)) _transitions.Add(tile);
            if (!DesignMode && IsHandleCreated) _timer.Start();
        }

        internal void RemoveTransition(Tile tile)
        {
            _transitions.Remove(tile);
        }

        internal void ClearTransitions()
        {
            _transitions.Clear();
            _timer.Stop();
        }

        internal int TransitionCount { get { return _transitions.Count; } }

        #endregion

        #region images

        internal Font GetGroupTextFont() { return GroupFont ?? Font; }
        internal Color GetGroupForeColor() { return GroupForeColor.IsEmpty ? ForeColor : GroupForeColor; }
        internal Image GetCheckMarkImage() { return Theme.CheckMark ?? Blank(16); }
        internal Image GetCheckCornerImage() { return Theme.CheckCorner ?? Blank(40); }
        internal Image GetCheckWaitingImage() { return Theme.CheckMark ?? Blank(16); }

        private static readonly Dictionary<int, Image> _blanks = new Dictionary<int, Image>();

        /// <summary>A transparent placeholder for the theme's pictures, whose art ships in no part.</summary>
        private static Image Blank(int size)
        {
            Image img;
            if (!_blanks.TryGetValue(size, out img))
                _blanks[size] = img = new Bitmap(size, size, PixelFormat.Format32bppArgb);
            return img;
        }

        /// <summary>Cuts a symbol out of the theme's sheet of the given size (24 cells a row) in the given color.</summary>
        internal Image GetSymbolImage(TileSymbol symbol, SymbolSize size, Color foreColor)
        {
            int[] px = { 16, 24, 32, 40, 48, 56, 64, 80, 96 };
            int wd = px[(int)size];
            Image sheet;
            lock (Theme.LockObj)
            {
                switch (size)
                {
                    case SymbolSize.Image16x16: sheet = Theme.GetSymbols16(); break;
                    case SymbolSize.Image24x24: sheet = Theme.GetSymbols24(); break;
                    case SymbolSize.Image40x40: sheet = Theme.GetSymbols40(); break;
                    case SymbolSize.Image48x48: sheet = Theme.GetSymbols48(); break;
                    case SymbolSize.Image56x56: sheet = Theme.GetSymbols56(); break;
                    case SymbolSize.Image64x64: sheet = Theme.GetSymbols64(); break;
                    case SymbolSize.Image80x80: sheet = Theme.GetSymbols80(); break;
                    case SymbolSize.Image96x96: sheet = Theme.GetSymbols96(); break;
                    default: sheet = Theme.GetSymbols32(); break;
                }
                return CutCell(sheet, (int)symbol % 24, (int)symbol / 24, wd, wd, foreColor);
            }
        }

        /// <summary>A digit picture (row of the theme's number strip) in the given color.</summary>
        internal Image GetNumberImage(int number, Color foreColor)
        {
            lock (Theme.LockObj)
            {
                Image sheet = Theme.GetNumbers();
                int h = sheet == null ? 32 : sheet.Width;
                return CutCell(sheet, 0, Math.Max(0, number), h, h, foreColor);
            }
        }

        /// <summary>A row of the theme's stars strip (0 to 5 stars) in the given color.</summary>
        internal Image GetStarsImage(int stars, Color foreColor)
        {
            lock (Theme.LockObj)
            {
                Image sheet = Theme.GetStars();
                int w = sheet == null ? 80 : sheet.Width;
                int h = sheet == null ? 16 : sheet.Height / 6;
                return CutCell(sheet, 0, Math.Max(0, Math.Min(5, stars)), w, h, foreColor);
            }
        }

        private static Image CutCell(Image sheet, int col, int row, int w, int h, Color foreColor)
        {
            Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            if (sheet != null && (col + 1) * w <= sheet.Width && (row + 1) * h <= sheet.Height)
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.DrawImage(sheet, new Rectangle(0, 0, w, h), col * w, row * h, w, h, GraphicsUnit.Pixel);
                Util.BlackToTransparent(bmp, foreColor, w, h);
            }
            return bmp;
        }

        #endregion

        #region data binding

        private void UpdateBinding()
        {
            CurrencyManager cm = null;
            if (_dataSource != null && BindingContext != null)
                cm = (CurrencyManager)BindingContext[_dataSource, _dataMember];
            if (_cm != null) _cm.ListChanged -= OnListChanged;
            _cm = cm;
            if (_cm != null) _cm.ListChanged += OnListChanged;
            foreach (PropertyMapping m in _mappings) m.OnBindingContextChanged();
            InvalidateBoundTiles();
        }

        /// <summary>Called when the binding context changes: the list and the mappings' fields are resolved again.</summary>
        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged(e);
            UpdateBinding();
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            InvalidateBoundTiles();
        }

        private readonly List<Tile> _boundTiles = new List<Tile>();

        /// <summary>Creates the tiles again from the bound list: one tile a data item, each mapping setting its
        /// property from the item after the FormatValue event.</summary>
        internal void InvalidateBoundTiles()
        {
            foreach (Tile t in _boundTiles)
            {
                if (t.Group != null) t.Group.Tiles.Remove(t);
                t.Dispose();
            }
            _boundTiles.Clear();
            IList list = _cm != null ? _cm.List : null;
            if (list != null && _mappings.Count > 0)
            {
                foreach (object item in list)
                {
                    Tile tile = new Tile();
                    bool grouped = false;
                    foreach (PropertyMapping m in _mappings)
                    {
                        FormatValueEventArgs e = m.GetEventArgs(item);
                        if (FormatValue != null) FormatValue(this, e);
                        m.UpdateProperty(tile, e.Value);
                        grouped |= m.TileProperty == TileProperty.Group;
                    }
                    if (!grouped)
                        GetGroup(string.Empty).Tiles.AddDirect(tile);
                    _boundTiles.Add(tile);
                }
            }
            SetDirty(true, true);
        }

        /// <summary>Finds the group with the given title, adding one when there is none.</summary>
        internal Group GetGroup(string text)
        {
            foreach (Group g in _groups)
                if (g.Text == text) return g;
            Group group = new Group();
            group.Text = text;
            _groups.AddDirect(group);
            return group;
        }

        #endregion

        #region xml

        /// <summary>Loads the templates and groups with their tiles from an XML file.</summary>
        public void LoadXml(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            _groups.Clear(true);
            _templates.Clear();
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.Name == "template") { Template t = new Template(); _templates.Add(t); t.Load(node); }
            }
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.Name == "group") { Group g = new Group(); _groups.Add(g); g.Load(node); }
            }
            SetDirty(true, true);
        }

        /// <summary>Saves the templates and groups with their tiles to an XML file.</summary>
        public void SaveXml(string fileName)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter w = XmlWriter.Create(fileName, settings))
            {
                w.WriteStartElement("tileControl");
                foreach (Template t in _templates) t.Save(w, "template");
                foreach (Group g in _groups) g.Save(w, "group");
                w.WriteEndElement();
            }
        }

        #endregion

        #region design time

        internal void SetDesigner(ITileControlDesigner designer)
        {
            _designer = designer;
        }

        internal IComponentChangeService GetChangeService()
        {
            if (_designer != null) return _designer.ChangeService;
            return Site != null ? (IComponentChangeService)Site.GetService(typeof(IComponentChangeService)) : null;
        }

        internal IDesignerHost GetDesignerHost()
        {
            if (_designer != null) return _designer.DesignerHost;
            return Site != null ? (IDesignerHost)Site.GetService(typeof(IDesignerHost)) : null;
        }

        internal void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        #endregion

        #region painting and input

        /// <summary>Paints the groups, each with its tiles.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_dirty) PerformTileLayout();
            long tick = DateTime.Now.Ticks;
            foreach (Group g in _groups)
                if (g.Visible) g.Draw(e.Graphics, tick);
        }

        /// <summary>Lays the tiles out again for the new size.</summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            _dirty = true;
        }

        /// <summary>Tracks the tile under the mouse.</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Tile t = GetTileAt(e.Location);
            if (t != _hotTile)
            {
                if (_hotTile != null) _hotTile.Hovering = false;
                _hotTile = t;
                if (t != null) t.Hovering = true;
                Invalidate();
            }
        }

        /// <summary>Clears the hot tile.</summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (_hotTile != null) { _hotTile.Hovering = false; _hotTile = null; Invalidate(); }
        }

        /// <summary>Clicks a tile with the left button; checks or unchecks it with the right one.</summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            Tile t = GetTileAt(e.Location);
            if (t == null || !t.Enabled) return;
            if (e.Button == MouseButtons.Left) { FocusedTile = t; t.PerformClick(); }
            else if (e.Button == MouseButtons.Right && AllowChecking) t.Checked = !t.Checked;
        }

        /// <summary>Scrolls with the wheel.</summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            ScrollBy(-e.Delta / 2);
        }

        /// <summary>The arrow keys move the focus; Enter clicks and Space checks the focused tile.</summary>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left: case Keys.Right: case Keys.Up: case Keys.Down: return !PassthroughNavigation;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>Handles the navigation keys.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            Tile f = _focusedTile, t = null;
            switch (e.KeyCode)
            {
                case Keys.Left: t = GetLeftTile(f); break;
                case Keys.Right: t = GetRightTile(f); break;
                case Keys.Up: t = GetUpTile(f); break;
                case Keys.Down: t = GetDownTile(f); break;
                case Keys.Home: t = GetHomeTile(); break;
                case Keys.End: t = GetEndTile(); break;
                case Keys.Enter: if (f != null) f.PerformClick(); return;
                case Keys.Space: if (f != null && AllowChecking) f.Checked = !f.Checked; return;
                default: return;
            }
            if (t != null) { FocusedTile = t; e.Handled = true; }
        }

        /// <summary>Starts the slide show timer for the tiles that registered before the window existed.</summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (_transitions.Count > 0 && !DesignMode) _timer.Start();
        }

        /// <summary>Stops the slide show timer.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) _timer.Dispose();
            base.Dispose(disposing);
        }

        #endregion
    }
}
