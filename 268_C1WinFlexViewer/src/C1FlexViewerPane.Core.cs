// Written (plan268 P5, first half): the core half of the Windows Forms C1FlexViewerPane, in no part. The pane's own
// files (C1FlexViewerPane.cs, C1FlexViewerPane.Appearance.cs, C1FlexViewerPane.HelperTypes.cs) hold its theme colours, thumbnails and style; C1FlexViewerPane.View.cs
// (the other written half) its zoom, layout, navigation, links, selection, find, outlines and printing. This half
// holds the fields and their defaults, the change notification, ISupportInitialize and the theme hook, the
// constructor (the pane is a DxControl hosting a grid of the parameter panel, the outline tree, the page and
// thumbnail viewers, splitters and scroll bars), the document source (its events, the page holders, generation,
// busy state, errors), the thumbnail worker's state and the highlights of found text and of the selection.
// The logic follows the UWP sibling 422_C1Xaml/src/FlexViewer/C1FlexViewerPane*.cs member by member (read, not
// linked: there the pane is a templated XAML control); the default values are 422's where it has them
// (PageAreaBackColor, PageFillColor), the style's own initial colours for the outline buttons, else chosen.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.DX;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Util;
using C1.Win.C1Themes.Shared;
using C1.Win.DxToolkit;
using C1.Win.FlexViewer.Localization;
using C1.Win.GaldaZoPanel;
using Font = System.Drawing.Font;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// The document view of the FlexViewer: shows the pages of a document source (a generated report, a PDF file),
    /// its outline tree, page thumbnails and report parameters.
    /// </summary>
    [ToolboxItem(true)]
    [DefaultProperty("DocumentSource")]
    public partial class C1FlexViewerPane : DxControl, ISupportInitialize, INotifyPropertyChanged, IC1HighlightingManager, IC1ThemeControl
    {
        #region defaults

        // preview (PageAreaBackColor and PageFillColor are 422's)
        internal static readonly Color def_PageAreaBackColor = Color.FromArgb(0xFF, 0xF9, 0xF9, 0xF9);
        internal static readonly Color def_PageFillColor = Color.White;
        internal static readonly Color def_LoadingPageForeColor = Color.Gray;
        internal static readonly Font def_LoadingPageFont = new Font(FontFamily.GenericSansSerif, 14f);
        internal static readonly Color def_FindMatchHighlightColor = Color.FromArgb(0xFF, 0xFF, 0xF0, 0x80);
        internal static readonly Color def_ActiveFindMatchHighlightColor = Color.FromArgb(0xFF, 0xFF, 0xA5, 0x40);
        internal static readonly Color def_SelectionHighlightColor = Color.FromArgb(0xFF, 0x99, 0xC9, 0xFF);
        internal static readonly Color def_TouchGripBackColor = Color.White;
        internal static readonly Color def_TouchGripBorderColor = Color.FromArgb(0xFF, 0x40, 0x40, 0x40);
        internal static readonly Color def_SplitterColor = Color.FromArgb(0xFF, 0xD6, 0xD6, 0xD6);
        // outlines
        internal static readonly Color def_OutlineAreaBackColor = Color.White;
        internal static readonly Color def_OutlineLineColor = Color.FromArgb(0xFF, 0xC0, 0xC0, 0xC0);
        internal static readonly Color def_OutlineBackColorNormal = Color.White;
        internal static readonly Color def_OutlineBackColorHot = Color.FromArgb(0xFF, 0xE5, 0xF3, 0xFF);
        internal static readonly Color def_OutlineBackColorHotSelected = Color.FromArgb(0xFF, 0xCC, 0xE8, 0xFF);
        internal static readonly Color def_OutlineBackColorSelected = Color.FromArgb(0xFF, 0xD9, 0xEB, 0xF9);
        internal static readonly Color def_OutlineForeColorNormal = Color.Black;
        internal static readonly Color def_OutlineForeColorHot = Color.Black;
        internal static readonly Color def_OutlineForeColorHotSelected = Color.Black;
        internal static readonly Color def_OutlineForeColorSelected = Color.Black;
        internal static readonly Font def_OutlineFont = new Font(FontFamily.GenericSansSerif, 9f);
        // the outline buttons: the colours the pane's Style starts with (C1FlexViewerPane.HelperTypes.cs, Style.Initialize)
        internal static readonly Color def_OutlineButtonForeColorNormal = Color.FromArgb(0xFF, 64, 64, 64);
        internal static readonly Color def_OutlineButtonBackColorNormal = Color.White;
        internal static readonly Color def_OutlineButtonBorderColorNormal = Color.White;
        internal static readonly Color def_OutlineButtonForeColorHot = Color.FromArgb(0xFF, 64, 64, 64);
        internal static readonly Color def_OutlineButtonBackColorHot = Color.LightBlue;
        internal static readonly Color def_OutlineButtonBorderColorHot = Color.White;
        internal static readonly Color def_OutlineButtonForeColorPressed = Color.FromArgb(0xFF, 64, 64, 64);
        internal static readonly Color def_OutlineButtonBackColorPressed = Color.SkyBlue;
        internal static readonly Color def_OutlineButtonBorderColorPressed = Color.White;
        // parameters
        internal static readonly Color def_ParamHeaderBackColor = Color.FromArgb(0xFF, 0xE8, 0xE8, 0xE8);
        internal static readonly Color def_ParamHeaderForeColor = Color.Black;
        internal static readonly Color def_ParamErrorForeColor = Color.Red;
        // thumbnails
        internal static readonly Color def_ThumbAreaBackColor = Color.FromArgb(0xFF, 0xF9, 0xF9, 0xF9);
        internal static readonly Color def_ThumbBackColorHot = Color.FromArgb(0xFF, 0xE5, 0xF3, 0xFF);
        internal static readonly Color def_ThumbBackColorSelected = Color.FromArgb(0xFF, 0xCC, 0xE8, 0xFF);
        internal static readonly Color def_ThumbBackColorPressed = Color.FromArgb(0xFF, 0x99, 0xC9, 0xFF);
        internal static readonly Color def_ThumbPageNumBackColor = Color.Transparent;
        internal static readonly Color def_ThumbPageNumForeColor = Color.Black;
        internal static readonly Color def_ThumbPageAreaBackColor = Color.White;
        internal static readonly Font def_ThumbPageNumFont = new Font(FontFamily.GenericSansSerif, 9f);
        internal static readonly Padding def_ThumbAreaPadding = new Padding(10);
        internal static readonly Padding def_ThumbPadding = new Padding(4);
        internal static readonly Size def_ThumbPageNumSize = new Size(24, 16);
        internal static readonly Size def_ThumbPagePreviewSize = new Size(112, 150);
        internal const int def_ThumbPageNumSpacing = 10;
        // layout: a letter page in device-independent pixels (1/96 inch) until the first page is loaded
        internal static readonly Size def_LoadingPageSize = new Size(816, 1056);
        // how far beyond a link's target (or a thumbnail) a scroll into view goes, in pixels
        internal static readonly Size def_LinkOverpan = new Size(20, 20);
        internal const int def_PageRefreshRate = 10;
        // the splitters' thickness and the side panels' first widths, in pixels
        internal const float def_SplitterSize = 5f;
        internal const float def_OutlinePanelWidth = 200f;
        internal const float def_ParamPanelWidth = 240f;

        #endregion

        #region fields

        // the element tree: cells of the root grid (row, column)
        internal const int RowContent = 1, RowHScroll = 2;
        internal const int ColParams = 0, ColParamSplitter = 1, ColOutline = 2, ColOutlineSplitter = 3, ColPages = 6, ColVScroll = 7;

        private DxGridPanel _rootGrid;
        private DxScrollViewer _pageViewer;
        private PageGridPanel _pagePanel;
        private DxScrollViewer _outlineViewer;
        private OutlineTreePanel _outlinePanel;
        private SplitterElement _paramSplitter;
        private SplitterElement _otSplitter;
        private ControlHostElement _paramHost;
        private DxVScrollBar _vScrollBar;
        private DxHScrollBar _hScrollBar;
        private GaldaZoPanel.GaldaZoPanel _paramPanel;
        private bool _paramPanelRefused;
        private InputGroupHeader _header;
        private List<BaseParamSection> _paramSections = new List<BaseParamSection>();
        private Style _style;
        private float _paramPanelWidth = def_ParamPanelWidth;
        private float _outlinePanelWidth = def_OutlinePanelWidth;
        private System.Windows.Forms.Timer _timer;
        private int _initCount;

        // theme colours and fonts (their properties are in C1FlexViewerPane.cs and C1FlexViewerPane.Appearance.cs)
        private Color _pageAreaBackColor = def_PageAreaBackColor;
        private Color _pageFillColor = def_PageFillColor;
        private Color _loadingPageForeColor = def_LoadingPageForeColor;
        private Font _loadingPageFont;
        private Color _findMatchHighlightColor = def_FindMatchHighlightColor;
        private Color _activeFindMatchHighlightColor = def_ActiveFindMatchHighlightColor;
        private Color _selectionHighlightColor = def_SelectionHighlightColor;
        private Color _touchGripBackColor = def_TouchGripBackColor;
        private Color _touchGripBorderColor = def_TouchGripBorderColor;
        private Color _splitterColor = def_SplitterColor;
        private Color _outlineAreaBackColor = def_OutlineAreaBackColor;
        private Color _outlineLineColor = def_OutlineLineColor;
        private Color _outlineBackColorNormal = def_OutlineBackColorNormal;
        private Color _outlineBackColorHot = def_OutlineBackColorHot;
        private Color _outlineBackColorHotSelected = def_OutlineBackColorHotSelected;
        private Color _outlineBackColorSelected = def_OutlineBackColorSelected;
        private Color _outlineForeColorNormal = def_OutlineForeColorNormal;
        private Color _outlineForeColorHot = def_OutlineForeColorHot;
        private Color _outlineForeColorHotSelected = def_OutlineForeColorHotSelected;
        private Color _outlineForeColorSelected = def_OutlineForeColorSelected;
        private Font _outlineFont;
        private Color _outlineButtonForeColorNormal = def_OutlineButtonForeColorNormal;
        private Color _outlineButtonBackColorNormal = def_OutlineButtonBackColorNormal;
        private Color _outlineButtonBorderColorNormal = def_OutlineButtonBorderColorNormal;
        private Color _outlineButtonForeColorHot = def_OutlineButtonForeColorHot;
        private Color _outlineButtonBackColorHot = def_OutlineButtonBackColorHot;
        private Color _outlineButtonBorderColorHot = def_OutlineButtonBorderColorHot;
        private Color _outlineButtonForeColorPressed = def_OutlineButtonForeColorPressed;
        private Color _outlineButtonBackColorPressed = def_OutlineButtonBackColorPressed;
        private Color _outlineButtonBorderColorPressed = def_OutlineButtonBorderColorPressed;
        private Color _paramHeaderBackColor = def_ParamHeaderBackColor;
        private Color _paramHeaderForeColor = def_ParamHeaderForeColor;
        private Color _paramErrorForeColor = def_ParamErrorForeColor;
        private Color _thumbAreaBackColor = def_ThumbAreaBackColor;
        private Color _thumbBackColorHot = def_ThumbBackColorHot;
        private Color _thumbBackColorSelected = def_ThumbBackColorSelected;
        private Color _thumbBackColorPressed = def_ThumbBackColorPressed;
        private Color _thumbPageNumBackColor = def_ThumbPageNumBackColor;
        private Color _thumbPageNumForeColor = def_ThumbPageNumForeColor;
        private Color _thumbPageAreaBackColor = def_ThumbPageAreaBackColor;

        // highlights drawn on the page fragments (found text, the active match, the selection)
        private C1HighlightAttrs _findMatchHighlight;
        private C1HighlightAttrs _activeFindMatchHighlight;
        private C1HighlightAttrs _selectionHighlight;
        private C1TextSearchManager _textSearchManager;
        private BeldaTorRange _selectedRange;

        // the document
        private BeldaTorSource _docSource;
        private bool _docSourceAttached;
        private List<C1PageHolder> _pageHolders = new List<C1PageHolder>();
        private int _pageCount;
        private int _nextPageToLoad;
        // the pages generated so far are shown after this many new ones
        private int _pageRefreshRate = def_PageRefreshRate;
        private bool _hasPages;
        private bool _hasWidePages;
        private bool _hasParameters;
        private bool _generating;
        private bool _regenerated;
        private bool _paginated = true;
        private bool _paginatedSet;
        private bool _paginatedInternalChange;
        private bool _paramsPrepared;
        private bool _paramsValidated;
        private bool _loadingPageSizeUpdated;
        private Size _loadingPageSize = def_LoadingPageSize;
        private C1DXGraphics _graphics;
        private MiscStrings _miscStrings = new MiscStrings();
        private ParameterStrings _parameterStrings = new ParameterStrings();
        private string _statusText;

        // busy state
        private bool _busy;
        private bool _busySetting;
        private bool _longOperationCanceled;

        // navigation (used by the view half)
        private int _pageIndex;
        private NavigationTarget _activeTarget;
        private NavigationTarget _storedTarget;
        private Size _linkOverpan = def_LinkOverpan;

        // the thumbnail worker: thumbnails waiting to be drawn, their page indices, the worker's graphics
        private readonly object _extraSync = new object();
        private Queue<ThumbElement> _thumbsToDraw;
        private HashSet<int> _thumbIndices;
        private C1DXGraphics _thumbExtraGraphics;
        private volatile bool _invalidateThumbPanel;
        private bool _thumbViewActive;
        private float _lastThumbOffset;
        private int _targetThumbIndex;

        #endregion
    }

    public partial class C1FlexViewerPane
    {
        #region constructor and element tree

        /// <summary>Creates the pane: the grid of the parameter panel, the outline tree, the page and thumbnail
        /// viewers, their splitters and scroll bars.</summary>
        public C1FlexViewerPane()
        {
            _findMatchHighlight = new C1HighlightAttrs { BackColor = _findMatchHighlightColor };
            _activeFindMatchHighlight = new C1HighlightAttrs { BackColor = _activeFindMatchHighlightColor };
            _selectionHighlight = new C1HighlightAttrs { BackColor = _selectionHighlightColor };

            _style = new Style();
            _style.Attach(this);

            // the thumbnail panel is repainted from this timer after the worker drew thumbnails
            _timer = new System.Windows.Forms.Timer();
            _timer.Interval = 100;

            var hg = new DxGridPanel();
            _rootGrid = hg;

            // parameters: the input panel (a Windows Forms control, made when a document has parameters: it checks
            // its own licence) stands over a placeholder cell
            _paramHost = new ControlHostElement();
            _paramSplitter = AddSidePanel(hg, _paramHost, ColParams);

            // outlines
            _outlinePanel = new OutlineTreePanel(this);
            _outlineViewer = new DxScrollViewer();
            _outlineViewer.BackColor = new ColorF(_outlineAreaBackColor);
            _outlineViewer.ZoomingEnabled = false;
            _outlineViewer.HorizontalAlignment = DxAlignment.Spread;
            _outlineViewer.VerticalAlignment = DxAlignment.Near;
            _outlineViewer.Content = _outlinePanel;
            _otSplitter = AddSidePanel(hg, _outlineViewer, ColOutline);

            // pages
            _pagePanel = new PageGridPanel(this);
            _pageViewer = new DxScrollViewer();
            _pageViewer.BackColor = new ColorF(_paginated ? _pageAreaBackColor : _pageFillColor);
            _pageViewer.DoubleBuffered = true;
            _pageViewer.Content = _pagePanel;
            _pageViewer.ScrollOffsetChanged += svScrollOffsetChanged;
            _pageViewer.ScrollExtentChanged += svScrollExtentChanged;
            hg.AddElement(_pageViewer, RowContent, ColPages);
            hg.SetColumnWidth(ColPages, -1f);
            hg.SetRowHeight(RowContent, -1f);

            // thumbnails share the page viewer's cell (ThumbViewActive shows one of the two)
            CreateThumbsViewer(hg);

            // scroll bars follow whichever viewer is shown
            _vScrollBar = new DxVScrollBar();
            _vScrollBar.ScrollableElement = _pagePanel;
            hg.AddElement(_vScrollBar, RowContent, ColVScroll);
            _hScrollBar = new DxHScrollBar();
            _hScrollBar.ScrollableElement = _pagePanel;
            hg.AddElement(_hScrollBar, RowHScroll, ColPages);

            RootElement = hg;
            _timer.Start();
        }

        // a side panel (hidden until shown) in its column over the content and scroll bar rows, with the splitter
        // that resizes it in the next column
        private SplitterElement AddSidePanel(DxGridPanel hg, DxElement panel, int column)
        {
            panel.Visible = false;
            hg.AddElement(panel, RowContent, column, 2, 1);
            var splitter = new SplitterElement(this, hg, column, false);
            splitter.Visible = false;
            hg.AddElement(splitter, RowContent, column + 1, 2, 1);
            return splitter;
        }

        // shows a side panel and its splitter at the panel's width (kept while it is hidden: its columns take no room)
        private void SetSidePanelVisible(DxElement panel, SplitterElement splitter, int column, bool visible, ref float width)
        {
            if (visible)
            {
                _rootGrid.SetColumnWidth(column, width);
                _rootGrid.SetColumnWidth(column + 1, def_SplitterSize);
            }
            else
            {
                float w;
                if (_rootGrid.GetColumnWidth(column, out w) && w > 0)
                    width = w;
                _rootGrid.ResetColumnWidth(column);
                _rootGrid.ResetColumnWidth(column + 1);
            }
            panel.Visible = visible;
            splitter.Visible = visible;
            RequestLayout();
            Invalidate();
        }

        /// <summary>The scroll viewer of the pages.</summary>
        internal DxScrollViewer PageViewer
        {
            get { return _pageViewer; }
        }

        /// <summary>The outline tree.</summary>
        internal OutlineTreePanel OutlinePanel
        {
            get { return _outlinePanel; }
        }

        /// <summary>The input panel holding the report's parameter sections (null until a document has parameters).</summary>
        internal GaldaZoPanel.GaldaZoPanel ParamPanel
        {
            get { return _paramPanel; }
        }

        // the input panel is made on first use: its constructor checks the input panel's licence, and a refusal is
        // reported once as an operation error (no parameters can be entered; the pane shows documents without them)
        private bool EnsureParamPanel()
        {
            if (_paramPanel != null)
                return true;
            if (_paramPanelRefused)
                return false;
            GaldaZoPanel.GaldaZoPanel panel;
            try
            {
                panel = new GaldaZoPanel.GaldaZoPanel();
            }
            catch (LicenseException ex)
            {
                _paramPanelRefused = true;
                OnOperationError(new OperationErrorEventArgs(this, ex, FlexViewerErrorOperation.Unexpected));
                return false;
            }
            panel.Visible = false;
            Controls.Add(panel);
            _paramPanel = panel;
            _paramHost.Control = panel;
            return true;
        }

        /// <summary>Shows or hides the outline tree and its splitter.</summary>
        internal bool OutlinePanelVisible
        {
            get { return _outlineViewer.Visible; }
            set
            {
                if (_outlineViewer.Visible != value)
                    SetSidePanelVisible(_outlineViewer, _otSplitter, ColOutline, value, ref _outlinePanelWidth);
            }
        }

        /// <summary>Shows or hides the parameter panel and its splitter.</summary>
        internal bool ParamPanelVisible
        {
            get { return _paramHost.Visible; }
            set
            {
                if (_paramHost.Visible != value)
                {
                    if (value && !EnsureParamPanel())
                        return;
                    SetSidePanelVisible(_paramHost, _paramSplitter, ColParams, value, ref _paramPanelWidth);
                    if (_paramPanel != null)
                        _paramPanel.Visible = value;
                }
            }
        }

        /// <summary>The graphics drawing the pages on the pane's device.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal C1DXGraphics Graphics
        {
            get
            {
                if (_graphics == null)
                {
                    var hc = (IDxHostControl)this;
                    // the context is the paint's, given for each page drawn (C1PageHolder: InitContext)
                    _graphics = new C1DXGraphics(null, null, hc.D2DFactory, hc.WICFactory, (C1.Util.DX.DirectWrite.Factory)hc.DWFactory);
                }
                return _graphics;
            }
        }

        /// <summary>Releases the document source, the page holders, the timer and the drawing resources.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                StopExtraThread();
                DetachDocumentSource();
                _docSource = null;
                if (_timer != null)
                {
                    _timer.Stop();
                    _timer.Dispose();
                    _timer = null;
                }
                if (_graphics != null)
                {
                    _graphics.Dispose();
                    _graphics = null;
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region strings, status, change notification

        /// <summary>The texts of the parameter panel.</summary>
        [C1Description("C1FlexViewerPane.ParameterStrings", "The strings used in the parameters panel.")]
        [C1Category("Localization")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(UnsortedExpandableConverter))]
        public ParameterStrings ParameterStrings
        {
            get { return _parameterStrings; }
        }

        /// <summary>The messages of the pane (errors, page loading, status).</summary>
        [C1Description("C1FlexViewerPane.MiscStrings", "Miscellaneous strings used in the pane.")]
        [C1Category("Localization")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(UnsortedExpandableConverter))]
        public MiscStrings MiscStrings
        {
            get { return _miscStrings; }
        }

        /// <summary>The last status message (an operation's error, ready).</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string StatusText
        {
            get { return _statusText; }
            set { SetField(ref _statusText, value, "StatusText"); }
        }

        /// <summary>Occurs when a property of the pane changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        internal void OnPropertyChanged(string propertyName)
        {
            var h = PropertyChanged;
            if (h != null)
                h(this, new PropertyChangedEventArgs(propertyName));
        }

        // stores a changed value and raises PropertyChanged for it
        private void SetField<T>(ref T field, T value, string propertyName)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                OnPropertyChanged(propertyName);
            }
        }

        /// <summary>Occurs when the document source reports the progress of a long operation.</summary>
        public event C1.Win.BeldaTor.LongOperationEventHandler LongOperation;

        /// <summary>Occurs when an operation of the pane fails.</summary>
        public event EventHandler<OperationErrorEventArgs> OperationError;

        /// <summary>Raises <see cref="LongOperation"/>; cancels it when the user asked to stop.</summary>
        protected virtual void OnLongOperation(C1.Win.BeldaTor.LongOperationEventArgs e)
        {
            if (_longOperationCanceled)
            {
                if (e.CanCancel)
                {
                    e.Cancel = true;
                    return;
                }
                _longOperationCanceled = false;
            }
            var h = LongOperation;
            if (h != null)
                h(this, e);
        }

        /// <summary>Raises <see cref="OperationError"/>; an unhandled error is rethrown when asked, else shown as the status.</summary>
        protected internal virtual void OnOperationError(OperationErrorEventArgs e)
        {
            var h = OperationError;
            if (h != null)
                h(this, e);
            if (!e.Handled)
            {
                if (e.ThrowException)
                    throw e.Exception;
                StatusText = e.StatusText;
            }
        }

        #endregion

        /// <summary>Shows the about box of the FlexViewer.</summary>
        public void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        #region ISupportInitialize, themes

        /// <summary>Starts the initialization (the designer sets the properties); the document source is attached at its end.</summary>
        public void BeginInit()
        {
            _initCount++;
        }

        /// <summary>Ends the initialization and attaches the document source set meanwhile.</summary>
        public void EndInit()
        {
            if (_initCount > 0 && --_initCount == 0)
            {
                if (_docSource != null && !_docSourceAttached && !DesignMode)
                    InitDocumentSource();
            }
        }

        internal bool Initializing
        {
            get { return _initCount > 0; }
        }

        void IC1ThemeControl.ThemeChanged(object theme)
        {
            UpdateThemeProperties(new C1ThemeProxy(theme));
        }

        #endregion

        #region busy state

        /// <summary>Gets whether the pane is busy (generating, exporting, printing, searching).</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Busy
        {
            get { return _busy; }
            internal set
            {
                if (_busy != value)
                {
                    _busy = value;
                    if (!value)
                        _longOperationCanceled = false;
                    OnPropertyChanged("Busy");
                }
            }
        }

        /// <summary>The busy state set by the pane's own operations: a second operation cannot start while one runs.</summary>
        internal bool BusyInternal
        {
            get { return _busy; }
            set
            {
                if (value && (_busy || _busySetting))
                    throw new InvalidOperationException("C1FlexViewerPane is busy.");
                _busySetting = true;
                try
                {
                    Busy = value;
                }
                finally
                {
                    _busySetting = false;
                }
            }
        }

        /// <summary>Asks the running long operation to stop at its next progress report.</summary>
        internal void CancelLongOperation()
        {
            if (_busy)
                _longOperationCanceled = true;
        }

        #endregion

        #region document source

        /// <summary>Gets or sets the document shown: a generated report, a PDF file or another document source.</summary>
        [C1Description("C1FlexViewerPane.DocumentSource", "The document source shown in the pane.")]
        [C1Category("Behavior")]
        [DefaultValue(null)]
        [TypeConverter(typeof(DocumentTypeConverter))]
        public BeldaTorSource DocumentSource
        {
            get { return _docSource; }
            set
            {
                if (_docSource != value || (value != null && value.Dirty))
                {
                    OnDocumentSourceChanging();
                    DetachDocumentSource();
                    _docSource = value;
                    _activeTarget = null;
                    _storedTarget = null;
                    // before the end of the initialization (and in the designer) the source is only kept
                    if (value != null && !Initializing && !DesignMode)
                        InitDocumentSource();
                    OnPropertyChanged("DocumentSource");
                }
            }
        }

        /// <summary>Gets or sets whether the document is shown as pages (else as one continuous flow).</summary>
        [C1Description("C1FlexViewerPane.Paginated", "Indicates whether the document is shown paginated.")]
        [C1Category("Behavior")]
        [DefaultValue(true)]
        public bool Paginated
        {
            get { return _paginated; }
            set
            {
                if (_paginated == value && !_paginatedSet)
                    return;
                _paginated = value;
                // an internal change only mirrors the source's mode into the property
                if (_paginatedInternalChange)
                {
                    OnPropertyChanged("Paginated");
                    return;
                }
                // no source yet: the request is applied when a source is attached
                if (_docSource == null || !_docSourceAttached || DesignMode)
                {
                    _paginatedSet = true;
                    OnPropertyChanged("Paginated");
                    return;
                }
                _paginatedSet = false;
                if (_docSource.Paginated != value)
                {
                    // a mode the source does not support is refused
                    if ((value && !_docSource.Features.SupportsPaginated) || (!value && !_docSource.Features.SupportsNonPaginated))
                    {
                        PaginatedInternal = _docSource.Paginated;
                        return;
                    }
                    if (!_docSource.IsBusy)
                    {
                        _docSource.Paginated = value;
                        HandlePaginatedChanged();
                        DoGenerate();
                    }
                    else
                    {
                        // a busy source is stopped; the request is applied when it is idle
                        _paginatedSet = true;
                        CancelLongOperation();
                        _docSource.CancelAsync();
                    }
                }
                OnPropertyChanged("Paginated");
            }
        }

        internal bool PaginatedInternal
        {
            get { return _paginated; }
            set
            {
                bool old = _paginatedInternalChange;
                _paginatedInternalChange = true;
                try
                {
                    if (_paginated != value)
                    {
                        _paginated = value;
                        OnPropertyChanged("Paginated");
                    }
                }
                finally
                {
                    _paginatedInternalChange = old;
                }
            }
        }

        /// <summary>Gets whether the document source has visible parameters.</summary>
        [Browsable(false)]
        public bool HasParameters
        {
            get { return _hasParameters; }
        }

        internal void SetHasParameters(bool value)
        {
            SetField(ref _hasParameters, value, "HasParameters");
        }

        /// <summary>Gets whether the document has pages to show.</summary>
        [Browsable(false)]
        public bool HasPages
        {
            get { return _hasPages; }
        }

        private void SetHasPages(bool value)
        {
            SetField(ref _hasPages, value, "HasPages");
        }

        /// <summary>Gets the number of pages shown.</summary>
        [Browsable(false)]
        public int PageCount
        {
            get { return _pageCount; }
        }

        /// <summary>True while the source generates its pages.</summary>
        internal bool Generating
        {
            get { return _generating; }
        }

        /// <summary>The size of a page not loaded yet, in device-independent pixels (1/96 inch); the first loaded
        /// page sets its width.</summary>
        internal Size LoadingPageSize
        {
            get { return _loadingPageSize; }
            set { _loadingPageSize = value; }
        }

        internal bool LoadingPageSizeUpdated
        {
            get { return _loadingPageSizeUpdated; }
            set { _loadingPageSizeUpdated = value; }
        }

        /// <summary>One holder for each page of the document.</summary>
        internal List<C1PageHolder> PageHolders
        {
            get { return _pageHolders; }
        }

        /// <summary>True for a Reporting Services document source (C1SSRSDocumentSource, named by 079's designer
        /// and in no part): its renderer fills the pages itself.</summary>
        internal bool SsrsMode
        {
            get { return _docSource != null && _docSource.GetType().Name == "C1SSRSDocumentSource"; }
        }

        // hooks of the view half (C1FlexViewerPane.View.cs): history and search state, the page grid
        partial void OnDocumentSourceChanging();
        partial void OnDocumentSourceAttached();
        partial void OnDocumentSourceDetached();
        partial void OnClearingPages();
        partial void OnPagesFilled(bool resetPosition);
        partial void OnPaginatedChanged();
        partial void OnParametersPrepared();
        partial void OnPagesInvalidated();

        internal void DetachDocumentSource()
        {
            if (!_docSourceAttached)
                return;
            if (_docSource.IsBusy)
            {
                CancelLongOperation();
                _docSource.CancelAsync();
            }
            if (_busy)
                BusyInternal = false;
            _generating = false;
            _docSource.PageCountChanged -= DocSource_PageCountChanged;
            _docSource.PagesLoaded -= DocSource_PagesLoaded;
            _docSource.BusyStateChanged -= DocSource_BusyStateChanged;
            _docSource.LongOperation -= DocSource_LongOperation;
            _docSource.GenerateCompleted -= DocSource_GenerateCompleted;
            _docSource.ExportCompleted -= DocSource_ExportCompleted;
            SetHasParameters(false);
            _docSourceAttached = false;
            OnDocumentSourceDetached();
            // the pages go last, when no handler can add pages of the old source
            ClearPages();
        }

        internal void InitDocumentSource()
        {
            if (_docSourceAttached)
                return;
            _paramsPrepared = false;
            _paramsValidated = false;
            _docSource.PageCountChanged += DocSource_PageCountChanged;
            _docSource.PagesLoaded += DocSource_PagesLoaded;
            _docSource.BusyStateChanged += DocSource_BusyStateChanged;
            _docSource.LongOperation += DocSource_LongOperation;
            _docSource.GenerateCompleted += DocSource_GenerateCompleted;
            _docSource.ExportCompleted += DocSource_ExportCompleted;
            _docSourceAttached = true;
            OnDocumentSourceAttached();
            // the pane takes the source's mode unless a mode was asked for before
            if (_docSource.Paginated == _paginated)
                _paginatedSet = false;
            else if (!_paginatedSet)
            {
                PaginatedInternal = _docSource.Paginated;
                HandlePaginatedChanged();
            }
            if (_docSource.IsBusy)
            {
                // the source already generates: the pages made so far are shown
                _generating = true;
                if (!_busySetting && !_busy)
                    BusyInternal = true;
                if (!_paginatedSet || !SupportsMode(_paginated))
                {
                    _paginatedSet = false;
                    PaginatedInternal = _docSource.Paginated;
                    if (_docSource.PageCount > 0)
                        FillPages();
                }
            }
            else
            {
                if (_paginatedSet)
                {
                    _paginatedSet = false;
                    if (!SupportsMode(_paginated))
                        PaginatedInternal = _docSource.Paginated;
                    else
                    {
                        HandlePaginatedChanged();
                        _docSource.Paginated = _paginated;
                    }
                }
                PrepareParameters();
                // generation waits for valid parameters; a source with pages that is not dirty is shown as it is
                if (_paramsValidated)
                {
                    if (_docSource.PageCount == 0 || _docSource.Dirty)
                        DoGenerate();
                    else
                        FillPages();
                }
            }
        }

        private bool SupportsMode(bool paginated)
        {
            var f = _docSource.Features;
            return paginated ? f.SupportsPaginated : f.SupportsNonPaginated;
        }

        /// <summary>Generates the document (its parameters valid): synchronously, the pages shown as they come.</summary>
        internal void DoGenerate()
        {
            if (!_paramsValidated || _docSource == null)
                return;
            _regenerated = true;
            try
            {
                _docSource.Generate();
            }
            catch (Exception ex)
            {
                if (_busy)
                    BusyInternal = false;
                _generating = false;
                OnOperationError(new OperationErrorEventArgs(this, ex, FlexViewerErrorOperation.Generate));
            }
        }

        // the source's events may come from a worker thread: they are handled on the pane's thread
        private void RunOnUIThread(Action action)
        {
            if (InvokeRequired && IsHandleCreated)
                BeginInvoke(action);
            else
                action();
        }

        private void DocSource_PageCountChanged(object sender, EventArgs e)
        {
            RunOnUIThread(OnDocSourcePageCountChanged);
        }

        private void OnDocSourcePageCountChanged()
        {
            if (_docSource == null || IsSourceDisposed())
                return;
            CheckRegenerated();
            int pc = _docSource.PageCount;
            if (pc > 0 && pc % _pageRefreshRate == 0)
                FillPages();
        }

        private void DocSource_PagesLoaded(object sender, PagesLoadedEventArgs e)
        {
            RunOnUIThread(() => OnDocSourcePagesLoaded(e.StartIndex, e.Count));
        }

        private void OnDocSourcePagesLoaded(int startIndex, int count)
        {
            if (_docSource == null || IsSourceDisposed())
                return;
            int si = Math.Min(_nextPageToLoad, startIndex);
            _nextPageToLoad = _pageHolders.Count;
            for (int i = Math.Max(si, 0); i < _pageHolders.Count; i++)
                _pageHolders[i].UpdatePage();
            InvalidatePages(false);
        }

        private void DocSource_BusyStateChanged(object sender, EventArgs e)
        {
            RunOnUIThread(OnDocSourceBusyStateChanged);
        }

        private void OnDocSourceBusyStateChanged()
        {
            if (_busySetting || _docSource == null)
                return;
            if (IsSourceDisposed())
            {
                DetachDocumentSource();
                return;
            }
            CheckRegenerated();
            var state = _docSource.BusyState;
            if (state == BeldaTorSourceBusyState.Generating)
                _generating = true;
            bool busy = state != BeldaTorSourceBusyState.Ready;
            if (_busy != busy)
                BusyInternal = busy;
            if (!busy)
            {
                PrepareParameters();
                if (_docSource.Paginated == _paginated)
                    _paginatedSet = false;
                else if (!_paginatedSet)
                {
                    PaginatedInternal = _docSource.Paginated;
                    HandlePaginatedChanged();
                }
                else
                {
                    _paginatedSet = false;
                    if (!SupportsMode(_paginated))
                        PaginatedInternal = _docSource.Paginated;
                    else
                    {
                        HandlePaginatedChanged();
                        _docSource.Paginated = _paginated;
                        if (_paramsValidated)
                        {
                            DoGenerate();
                            return;
                        }
                    }
                }
                if (_pageCount < _docSource.PageCount)
                    FillPages();
                _generating = false;
                UpdateOutlines();
                InvalidatePages(true);
            }
        }

        private bool IsSourceDisposed()
        {
            return _docSource.IsDisposed;
        }

        private void DocSource_LongOperation(object sender, C1.Win.BeldaTor.LongOperationEventArgs e)
        {
            // answered on the source's thread: the cancel flag is read here
            OnLongOperation(e);
        }

        private void DocSource_GenerateCompleted(object sender, AsyncCompletedEventArgs e)
        {
            RunOnUIThread(() => OnGenerateCompleted(e));
        }

        private void OnGenerateCompleted(AsyncCompletedEventArgs e)
        {
            _generating = false;
            if (e.Error != null && !e.Cancelled)
                OnOperationError(new OperationErrorEventArgs(this, e.Error, FlexViewerErrorOperation.Generate));
            else if (!e.Cancelled)
                StatusText = _miscStrings.ReadyStatus;
        }

        private void DocSource_ExportCompleted(object sender, AsyncCompletedEventArgs e)
        {
            RunOnUIThread(() =>
            {
                if (e.Error != null && !e.Cancelled)
                    OnOperationError(new OperationErrorEventArgs(this, e.Error, FlexViewerErrorOperation.Export));
            });
        }

        private void CheckRegenerated()
        {
            if (_regenerated)
            {
                if (_hasPages)
                    ClearPages();
                _regenerated = false;
            }
        }

        /// <summary>Removes the pages (their holders and elements, thumbnails, the selection and the found text).</summary>
        internal void ClearPages()
        {
            OnClearingPages();
            ClearThumbsToDraw();
            if (_thumbPanel != null)
            {
                _thumbPanel.SelectedIndex = -1;
                _thumbPanel.Elements.Clear(true);
            }
            _pagePanel.Elements.Clear(true);
            _pageCount = 0;
            _nextPageToLoad = 0;
            _pageIndex = -1;
            _loadingPageSizeUpdated = false;
            _loadingPageSize = def_LoadingPageSize;
            _activeTarget = null;
            for (int i = 0; i < _pageHolders.Count; i++)
                _pageHolders[i].Dispose();
            _pageHolders.Clear();
            SetHasPages(false);
            HasWidePages = false;
            _outlineNodes = null;
            _outlinePanel.SetNodes(null);
            OnPropertyChanged("PageCount");
            Invalidate();
        }

        /// <summary>Redraws the pages (and drops the thumbnails drawn so far).</summary>
        internal void InvalidatePages(bool invalidateThumbs)
        {
            _pagePanel.Invalidate();
            if (invalidateThumbs && _thumbPanel != null)
            {
                ClearThumbsToDraw();
                ClearThumbImages(_thumbPanel.Elements);
                _thumbPanel.Invalidate();
            }
            OnPagesInvalidated();
        }

        /// <summary>Adds a holder for each page the source has now; the view half lays them out.</summary>
        private void FillPages()
        {
            _pageCount = _docSource.PageCount;
            for (int i = _pageHolders.Count; i < _pageCount; i++)
                _pageHolders.Add(new C1PageHolder(this, i));
            if (_pageIndex < 0)
                _pageIndex = 0;
            SetHasPages(_pageCount > 0);
            UpdateOutlines();
            OnPagesFilled(false);
            // the thumbnails follow the pages: made again while they show, shown when they are wanted
            if (!_thumbViewActive && _showThumbnails && _canShowThumbnails && _paginated && _hasPages)
                ThumbViewActive = true;
            if (_thumbViewActive)
            {
                InitThumbnails();
                _thumbPanel.SelectedIndex = _pageIndex;
            }
            OnPropertyChanged("PageCount");
            Invalidate();
        }

        private void HandlePaginatedChanged()
        {
            // in paginated mode the viewer's background is the area around the pages, else the page fill
            _pageViewer.BackColor = new ColorF(_paginated ? _pageAreaBackColor : _pageFillColor);
            if (!_paginated && ThumbViewActive)
                ThumbViewActive = false;
            OnPaginatedChanged();
        }

        private void PrepareParameters()
        {
            if (_paramsPrepared)
                return;
            _paramsValidated = true;
            _paramsPrepared = true;
            var errors = _docSource.ValidateParameters();
            if (errors != null && errors.Count > 0)
                _paramsValidated = false;
            SetHasParameters(_docSource.Parameters.ContainsVisibleParameters());
            BuildParamPanel();
            OnParametersPrepared();
        }

        /// <summary>Fills the parameter panel: a header, one section for each visible parameter (its editor chosen
        /// by the parameter's kind, as 422's ParametersView chooses it) and the Apply button; shows the panel when
        /// the document has visible parameters.</summary>
        private void BuildParamPanel()
        {
            _paramSections.Clear();
            _header = null;
            ApplyButton = null;
            if (_paramPanel != null)
                _paramPanel.Items.Clear();
            if (_hasParameters && EnsureParamPanel())
            {
                var items = _paramPanel.Items;
                _header = new InputGroupHeader();
                _header.Text = _parameterStrings.ParametersHeader;
                _header.BackColor = _paramHeaderBackColor;
                _header.ForeColor = _paramHeaderForeColor;
                items.Add(_header);
                foreach (Parameter p in _docSource.Parameters)
                {
                    if (p.Hidden)
                        continue;
                    var section = CreateParamSection(p);
                    section.Parameter = p;
                    section.FlexViewerPane = this;
                    section.Index = _paramSections.Count;
                    _paramSections.Add(section);
                    section.CreateElements(items);
                    section.CopyValueToSection();
                }
                var apply = new InputButton();
                apply.Text = _parameterStrings.ApplyParameters;
                apply.Click += (sender, e) => ApplyParameters();
                items.Add(apply);
                ApplyButton = apply;
            }
            // shown while the parameters wait for the user's values; hidden for a document without them
            ParamPanelVisible = _hasParameters && (!_paramsValidated || ParamPanelVisible);
        }

        internal static BaseParamSection CreateParamSection(Parameter p)
        {
            if (p.MultiValue)
                return p.AllowedValues != null && p.AllowedValues.Count > 0 ? (BaseParamSection)new CheckListParamSection() : new MultiValueParamSection();
            if (p.AllowedValues != null && p.AllowedValues.Count > 0)
                return new ComboParamSection();
            switch (p.DataType)
            {
                case ParameterType.Boolean:
                    return new BooleanParamSection();
                case ParameterType.Date:
                    return new DateParamSection();
                case ParameterType.DateTime:
                    return new DateTimeParamSection();
                case ParameterType.TimeSpan:
                    return new TimeParamSection();
                case ParameterType.Int16:
                case ParameterType.Int32:
                    return new IntegerParamSection();
                case ParameterType.Single:
                case ParameterType.Double:
                case ParameterType.Decimal:
                    return new FloatParamSection();
                default:
                    return new StringParamSection();
            }
        }

        /// <summary>Checks every parameter section (the first in error takes the focus) and, when all pass,
        /// generates the document again with the new values.</summary>
        internal void ApplyParameters()
        {
            if (_docSource == null || _docSource.IsBusy)
                return;
            bool ok = true;
            bool focused = false;
            foreach (var ps in _paramSections)
            {
                if (!ps.CheckValue())
                    ok = false;
                else
                    ps.CopyValueToParameter();
                if (ps.IsError && !focused)
                {
                    focused = true;
                    ps.Focus();
                }
            }
            if (!ok)
                return;
            // the document source's own validation of the values taken
            var errors = _docSource.ValidateParameters();
            if (errors != null && errors.Count > 0)
            {
                foreach (var ve in errors)
                    foreach (var ps in _paramSections)
                        if (ps.Parameter == ve.Parameter)
                        {
                            ps.ShowErrMessage(ve.ErrorMessage);
                            break;
                        }
                return;
            }
            _paramsValidated = true;
            if (_hasPages)
                ClearPages();
            DoGenerate();
        }


        #endregion

        #region the thumbnail worker

        /// <summary>Starts the host's worker thread (it draws the queued thumbnails through OnDoWork) unless it runs.</summary>
        internal void EnsureExtraThreadRunning()
        {
            RunWorker();
        }

        /// <summary>Stops the host's worker thread and waits for the thumbnail it draws.</summary>
        internal void StopExtraThread()
        {
            StopWorker();
        }

        #endregion

        #region scroll viewers

        // the scroll bars follow the viewer shown (the pages or the thumbnails)
        private void svScrollOffsetChanged(object sender, EventArgs e)
        {
            var sv = (DxScrollViewer)sender;
            if (!sv.Visible)
                return;
            if (sv == _thumbViewer)
                _lastThumbOffset = _thumbScrollDirection == FlexViewerThumbScrollDirection.Horizontal ? sv.PixelHorizontalOffset : sv.PixelVerticalOffset;
            _vScrollBar.Invalidate();
            _hScrollBar.Invalidate();
            OnScrollOffsetChanged(sv);
        }

        private void svScrollExtentChanged(object sender, EventArgs e)
        {
            var sv = (DxScrollViewer)sender;
            if (!sv.Visible)
                return;
            // raised while the viewer is laid out: the scroll bars take the new extent when they are drawn
            _vScrollBar.Invalidate();
            _hScrollBar.Invalidate();
        }

        // the view half tracks the page shown from the page viewer's offset
        partial void OnScrollOffsetChanged(DxScrollViewer sv);

        #endregion

        #region outlines

        /// <summary>Occurs when an outline node is clicked (before its target is shown; cancel to stop it).</summary>
        public event EventHandler<OutlineClickedEventArgs> OutlineClicked;

        /// <summary>Raises <see cref="OutlineClicked"/>.</summary>
        protected internal virtual void OnOutlineClicked(OutlineClickedEventArgs e)
        {
            var h = OutlineClicked;
            if (h != null)
                h(this, e);
        }

        internal void OnOutlineNodeActivated(OutlineNode node)
        {
            var e = new OutlineClickedEventArgs(node.LinkTarget);
            OnOutlineClicked(e);
            if (!e.Cancel && e.LinkTarget != null)
                OpenLinkTarget(e.LinkTarget);
        }

        /// <summary>Shows the outline nodes of the document in the outline tree (when they changed).</summary>
        private void UpdateOutlines()
        {
            var doc = _docSource == null ? null : _docSource.Document;
            var nodes = doc == null ? null : doc.Outlines;
            if (nodes != _outlineNodes)
            {
                _outlineNodes = nodes;
                _outlinePanel.SetNodes(nodes);
                OnPropertyChanged("HasOutlines");
            }
        }

        private OutlineNodeCollection _outlineNodes;

        #endregion

        #region highlighting

        /// <summary>The highlights to draw on a fragment: the found text (all matches, the active one) and the selection.</summary>
        public IList<C1FragmentHighlight> GetFragmentHighlight(RenderFragment fragment)
        {
            List<C1FragmentHighlight> result = null;
            var tsm = _textSearchManager;
            var textFragment = fragment as RenderTextFragment;
            if (tsm != null && textFragment != null && tsm.HasFoundPositions())
            {
                result = new List<C1FragmentHighlight>();
                tsm.GetFragmentHighligh(result, textFragment, _findMatchHighlight, _activeFindMatchHighlight);
            }
            var range = _selectedRange;
            if (range != null)
            {
                var fr = range.GetFragmentRange(fragment);
                if (fr != null)
                {
                    if (result == null)
                        result = new List<C1FragmentHighlight>();
                    result.Add(new C1FragmentHighlight(fr, _selectionHighlight));
                }
            }
            return result == null || result.Count == 0 ? null : result;
        }

        #endregion
    }

    /// <summary>A cell of the pane's grid over which a Windows Forms control (the parameter panel) is placed; the
    /// control follows the cell's bounds each time the cell is drawn.</summary>
    internal class ControlHostElement : DxElement
    {
        private Control _control;

        internal Control Control
        {
            get { return _control; }
            set { _control = value; }
        }

        // the control is moved to the cell where the cell is drawn (its bounds shifted to the control's pixels)
        internal override void Render(float offsetX, float offsetY, RectF clipRect)
        {
            if (_control == null)
                return;
            var b = Bounds;
            var r = Rectangle.Round(new RectangleF(b.Left + offsetX, b.Top + offsetY, b.Right - b.Left, b.Bottom - b.Top));
            if (_control.Bounds != r)
                _control.Bounds = r;
            if (!_control.Visible)
                _control.Visible = true;
        }
    }

    /// <summary>The bar between a side panel (the parameters, the outline tree) and the rest of the pane: drawn in
    /// the pane's SplitterColor, dragged to change the width of the panel's column.</summary>
    internal class SplitterElement : DxElement
    {
        private readonly C1FlexViewerPane _pane;
        private readonly DxGridPanel _grid;
        private readonly int _column;
        private readonly bool _horizontal;
        private bool _dragging;
        private float _dragStart;
        private float _startSize;

        internal const float MinPanelSize = 40f;

        internal SplitterElement(C1FlexViewerPane pane, DxGridPanel grid, int column, bool horizontal)
        {
            _pane = pane;
            _grid = grid;
            _column = column;
            _horizontal = horizontal;
        }

        internal override bool HitTestable
        {
            get { return true; }
        }

        internal override bool CanCapture
        {
            get { return true; }
        }

        internal override int Cursor
        {
            get { return (int)(_horizontal ? FlexViewerCursor.HSplit : FlexViewerCursor.VSplit); }
        }

        internal bool Dragging
        {
            get { return _dragging; }
        }

        internal override void Render(float offsetX, float offsetY, RectF clipRect)
        {
            var hc = HostControl;
            if (hc == null)
                return;
            var brush = hc.SolidBrush;
            brush.SetColor(new ColorF(_pane.SplitterColor));
            var b = Bounds;
            b.Offset(offsetX, offsetY);
            hc.DeviceContext.FillRectangle(b, brush);
        }

        internal override void OnPointerEvent(DxPointerEventArgs e)
        {
            switch (e.EventType)
            {
                case DxPointerEventType.Pressed:
                    if (e.LeftButton)
                    {
                        float w;
                        _startSize = _grid.GetColumnWidth(_column, out w) && w > 0 ? w : C1FlexViewerPane.def_OutlinePanelWidth;
                        _dragStart = _horizontal ? e.ClientY : e.ClientX;
                        _dragging = true;
                        e.Handled = true;
                    }
                    break;
                case DxPointerEventType.Moved:
                    if (_dragging)
                    {
                        float pos = _horizontal ? e.ClientY : e.ClientX;
                        float delta = pos - _dragStart;
                        if (RightToLeft && !_horizontal)
                            delta = -delta;
                        _grid.SetColumnWidth(_column, NewSize(_startSize, delta));
                        _pane.RequestLayout();
                        _pane.Invalidate();
                        e.Handled = true;
                    }
                    break;
                case DxPointerEventType.Released:
                    if (_dragging)
                    {
                        _dragging = false;
                        e.Handled = true;
                    }
                    break;
            }
        }

        /// <summary>The panel's new size after a drag: at least <see cref="MinPanelSize"/>, leaving the pages as much.</summary>
        internal float NewSize(float startSize, float delta)
        {
            float size = startSize + delta;
            float max = (_horizontal ? _pane.ClientSize.Height : _pane.ClientSize.Width) - MinPanelSize;
            if (size > max)
                size = max;
            if (size < MinPanelSize)
                size = MinPanelSize;
            return size;
        }
    }

    /// <summary>The document's outline tree (its outline nodes, children indented under an expand/collapse button):
    /// a click on a node's caption opens its link target in the pane, a click on the button (or Left/Right)
    /// collapses or expands it, Up/Down move the selection.</summary>
    internal class OutlineTreePanel : DxElement
    {
        private readonly C1FlexViewerPane _pane;
        private readonly List<OutlineNode> _rows = new List<OutlineNode>();
        private readonly HashSet<OutlineNode> _expanded = new HashSet<OutlineNode>();
        private readonly Dictionary<OutlineNode, C1.Util.DX.DirectWrite.TextLayout1> _layouts = new Dictionary<OutlineNode, C1.Util.DX.DirectWrite.TextLayout1>();
        private OutlineNodeCollection _nodes;
        private OutlineNode _selected;
        private OutlineNode _hot;
        private bool _pressedButton;
        private float _rowHeight = 20f;
        private float _indent = 16f;

        internal OutlineTreePanel(C1FlexViewerPane pane)
        {
            _pane = pane;
        }

        internal override bool Focusable
        {
            get { return true; }
        }

        internal override bool HitTestable
        {
            get { return true; }
        }

        /// <summary>The visible nodes, top to bottom.</summary>
        internal IList<OutlineNode> Rows
        {
            get { return _rows; }
        }

        internal OutlineNode SelectedNode
        {
            get { return _selected; }
            set
            {
                if (_selected != value)
                {
                    _selected = value;
                    Invalidate();
                }
            }
        }

        internal bool HasNodes
        {
            get { return _nodes != null && _nodes.Count > 0; }
        }

        /// <summary>Shows the outline nodes of a document (null for none), all collapsed.</summary>
        internal void SetNodes(OutlineNodeCollection nodes)
        {
            _nodes = nodes;
            _expanded.Clear();
            _selected = null;
            _hot = null;
            ClearTextLayouts();
            UpdateRows();
        }

        internal bool IsExpanded(OutlineNode node)
        {
            return _expanded.Contains(node);
        }

        /// <summary>Expands or collapses a node with children.</summary>
        internal void SetExpanded(OutlineNode node, bool expanded)
        {
            if (!node.HasChildren || IsExpanded(node) == expanded)
                return;
            if (expanded)
                _expanded.Add(node);
            else
            {
                _expanded.Remove(node);
                // a selection inside the collapsed node moves to the node
                for (var p = _selected; p != null; p = p.Parent)
                    if (p.Parent == node)
                    {
                        _selected = node;
                        break;
                    }
            }
            UpdateRows();
        }

        private void UpdateRows()
        {
            _rows.Clear();
            if (_nodes != null)
                AddRows(_nodes);
            SetDirty();
            Invalidate();
        }

        private void AddRows(OutlineNodeCollection nodes)
        {
            foreach (OutlineNode n in nodes)
            {
                _rows.Add(n);
                if (n.HasChildren && _expanded.Contains(n))
                    AddRows(n.Children);
            }
        }

        /// <summary>Drops the text layouts made with the present font (the font changed).</summary>
        internal void ClearTextLayouts()
        {
            foreach (var tl in _layouts.Values)
                tl.Dispose();
            _layouts.Clear();
            SetDirty();
            Invalidate();
        }

        internal override void Layout(ref float width, ref float height, float k)
        {
            if (CheckLayout(ref width, ref height, k))
                return;
            var font = _pane.GetOutlineFont();
            _rowHeight = (float)Math.Ceiling(font.SizeInPoints * DxConst.DpiY / 72f * 1.6f);
            _indent = (float)Math.Ceiling(16f * k);
            if (width <= 0)
                width = 160f * k;
            height = Math.Max(height, _rows.Count * _rowHeight);
        }

        /// <summary>The row under a point in the panel's own pixels, or -1.</summary>
        internal int RowAt(float y)
        {
            if (y < 0 || _rowHeight <= 0)
                return -1;
            int i = (int)(y / _rowHeight);
            return i < _rows.Count ? i : -1;
        }

        /// <summary>True when the x (the panel's own pixels) falls on the expand/collapse button of a node.</summary>
        internal bool OnButton(OutlineNode node, float x)
        {
            if (!node.HasChildren)
                return false;
            float left = node.Level * _indent;
            if (RightToLeft)
                x = Bounds.Width - x;
            return x >= left && x < left + _indent;
        }

        internal override void Render(float offsetX, float offsetY, RectF clipRect)
        {
            var hc = HostControl;
            if (hc == null || _rows.Count == 0)
                return;
            var rt = hc.DeviceContext;
            var brush = hc.SolidBrush;
            var b = Bounds;
            float left = b.Left + offsetX, top = b.Top + offsetY, width = b.Width;
            bool rtl = RightToLeft;
            int first = Math.Max(0, (int)((clipRect.Top - top) / _rowHeight));
            for (int i = first; i < _rows.Count; i++)
            {
                float y = top + i * _rowHeight;
                if (y > clipRect.Bottom)
                    break;
                var node = _rows[i];
                bool sel = node == _selected, hot = node == _hot;
                Color back = sel ? (hot ? _pane.OutlineBackColorHotSelected : _pane.OutlineBackColorSelected) : (hot ? _pane.OutlineBackColorHot : _pane.OutlineBackColorNormal);
                Color fore = sel ? (hot ? _pane.OutlineForeColorHotSelected : _pane.OutlineForeColorSelected) : (hot ? _pane.OutlineForeColorHot : _pane.OutlineForeColorNormal);
                brush.SetColor(new ColorF(back));
                rt.FillRectangle(new RectF(left, y, width, _rowHeight), brush);

                float x = node.Level * _indent;
                // the vertical line of each ancestor level
                brush.SetColor(new ColorF(_pane.OutlineLineColor));
                for (int l = 0; l < node.Level; l++)
                {
                    float lx = l * _indent + _indent / 2f;
                    lx = rtl ? left + width - lx : left + lx;
                    rt.DrawLine(new Point2F(lx, y), new Point2F(lx, y + _rowHeight), brush);
                }
                if (node.HasChildren)
                    RenderButton(rt, brush, rtl ? left + width - x - _indent : left + x, y, IsExpanded(node), hot && _pressedButton, hot);
                float tx = x + _indent;
                var tl = GetTextLayout(hc, node, Math.Max(1f, width - tx));
                if (tl != null)
                {
                    brush.SetColor(new ColorF(fore));
                    rt.DrawTextLayout(new Point2F(rtl ? left : left + tx, y), tl, brush, C1.Util.DX.Direct2D.DrawTextOptions.Clip);
                }
            }
        }

        // a square button with a minus (expanded) or a plus (collapsed), in the outline button colours of its state
        private void RenderButton(C1.Util.DX.Direct2D.DeviceContext rt, C1.Util.DX.Direct2D.SolidColorBrush brush, float x, float y, bool expanded, bool pressed, bool hot)
        {
            float size = Math.Min(_indent, _rowHeight) * 0.6f;
            float bx = x + (_indent - size) / 2f, by = y + (_rowHeight - size) / 2f;
            Color back = pressed ? _pane.OutlineButtonBackColorPressed : hot ? _pane.OutlineButtonBackColorHot : _pane.OutlineButtonBackColorNormal;
            Color border = pressed ? _pane.OutlineButtonBorderColorPressed : hot ? _pane.OutlineButtonBorderColorHot : _pane.OutlineButtonBorderColorNormal;
            Color fore = pressed ? _pane.OutlineButtonForeColorPressed : hot ? _pane.OutlineButtonForeColorHot : _pane.OutlineButtonForeColorNormal;
            var r = new RectF(bx, by, size, size);
            brush.SetColor(new ColorF(back));
            rt.FillRectangle(r, brush);
            brush.SetColor(new ColorF(border));
            rt.DrawLine(new Point2F(r.Left, r.Top), new Point2F(r.Right, r.Top), brush);
            rt.DrawLine(new Point2F(r.Right, r.Top), new Point2F(r.Right, r.Bottom), brush);
            rt.DrawLine(new Point2F(r.Right, r.Bottom), new Point2F(r.Left, r.Bottom), brush);
            rt.DrawLine(new Point2F(r.Left, r.Bottom), new Point2F(r.Left, r.Top), brush);
            brush.SetColor(new ColorF(fore));
            float cx = bx + size / 2f, cy = by + size / 2f, d = size * 0.3f;
            rt.DrawLine(new Point2F(cx - d, cy), new Point2F(cx + d, cy), brush);
            if (!expanded)
                rt.DrawLine(new Point2F(cx, cy - d), new Point2F(cx, cy + d), brush);
        }

        private C1.Util.DX.DirectWrite.TextLayout1 GetTextLayout(IDxHostControl hc, OutlineNode node, float maxWidth)
        {
            C1.Util.DX.DirectWrite.TextLayout1 tl;
            if (_layouts.TryGetValue(node, out tl))
                return tl;
            var font = _pane.GetOutlineFont();
            var factory = hc.DWFactory;
            var tf = factory.CreateTextFormat(font.FontFamily.Name, null,
                font.Bold ? C1.Util.DX.DirectWrite.FontWeight.Bold : C1.Util.DX.DirectWrite.FontWeight.Normal,
                font.Italic ? C1.Util.DX.DirectWrite.FontStyle.Italic : C1.Util.DX.DirectWrite.FontStyle.Normal,
                C1.Util.DX.DirectWrite.FontStretch.Normal,
                font.SizeInPoints * DxConst.DpiY / 72f,
                System.Globalization.CultureInfo.CurrentUICulture.Name);
            tl = C1.Util.DX.DirectWrite.TextLayout1.Create(factory, node.Caption ?? string.Empty, tf, maxWidth, _rowHeight);
            tf.Dispose();
            tl.SetParagraphAlignment(C1.Util.DX.DirectWrite.ParagraphAlignment.Center);
            tl.SetReadingDirection(RightToLeft ? C1.Util.DX.DirectWrite.ReadingDirection.RightToLeft : C1.Util.DX.DirectWrite.ReadingDirection.LeftToRight);
            _layouts[node] = tl;
            return tl;
        }

        internal override void OnPointerEvent(DxPointerEventArgs e)
        {
            int row = RowAt(e.Y);
            var node = row >= 0 ? _rows[row] : null;
            switch (e.EventType)
            {
                case DxPointerEventType.Moved:
                    if (_hot != node)
                    {
                        _hot = node;
                        _pressedButton = false;
                        Invalidate();
                    }
                    break;
                case DxPointerEventType.Pressed:
                    if (node != null && e.LeftButton)
                    {
                        _hot = node;
                        _pressedButton = OnButton(node, e.X);
                        Focus();
                        Invalidate();
                        e.Handled = true;
                    }
                    break;
                case DxPointerEventType.Released:
                    if (node != null && node == _hot)
                    {
                        if (_pressedButton)
                            SetExpanded(node, !IsExpanded(node));
                        else
                            Activate(node);
                        e.Handled = true;
                    }
                    _pressedButton = false;
                    Invalidate();
                    break;
            }
        }

        internal override void OnKeyDown(DxKeyEventArgs e)
        {
            int i = _selected == null ? -1 : _rows.IndexOf(_selected);
            switch (e.CombinedKey)
            {
                case (DxKeys)Keys.Down:
                    if (i + 1 < _rows.Count)
                        SelectedNode = _rows[i + 1];
                    e.Handled = true;
                    break;
                case (DxKeys)Keys.Up:
                    if (i > 0)
                        SelectedNode = _rows[i - 1];
                    e.Handled = true;
                    break;
                case (DxKeys)Keys.Right:
                    if (_selected != null)
                        SetExpanded(_selected, true);
                    e.Handled = true;
                    break;
                case (DxKeys)Keys.Left:
                    if (_selected != null)
                    {
                        if (IsExpanded(_selected))
                            SetExpanded(_selected, false);
                        else if (_selected.Parent != null)
                            SelectedNode = _selected.Parent;
                    }
                    e.Handled = true;
                    break;
                case (DxKeys)Keys.Enter:
                    if (_selected != null)
                        Activate(_selected);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>Selects a node and shows its target in the pane.</summary>
        internal void Activate(OutlineNode node)
        {
            SelectedNode = node;
            _pane.OnOutlineNodeActivated(node);
        }

        public override void Dispose()
        {
            foreach (var tl in _layouts.Values)
                tl.Dispose();
            _layouts.Clear();
            base.Dispose();
        }
    }
}
