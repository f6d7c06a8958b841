using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.TalleRen;
using C1.FenleVel;
using C1.Util;
#if FENLEVEL_DIRECT2D // the later pane's themes
using C1.Win.C1Themes.Shared;
using C1.Win.C1Themes;
#endif
using C1.Win.FenleVel.Design;
#if FENLEVEL_DIRECT2D // the later pane's Direct2D drawing, SSRS source and PDF/zip (C1.Util.DX, C1.Win.BeldaTor)
using C1.TorveRex;
using C1.C1Zip;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Util;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using C1.Win.Util;
#endif

namespace C1.Win.FenleVel
{
#if FENLEVEL_DIRECT2D // the later pane's attributes and interfaces (106's FenleVelPane.FieldsZoomAndMouse.cs declares the pane's)
    [C1Description("FenleVelPane", "Represents the barebones control showing the preview of the associated document. To add functionality, other FenleVel components can be connected to this control.")]
    [ToolboxBitmap(typeof(FenleVelPane), "FenleVelPane.png")]
    [LicenseProvider(typeof(C1.Util.Licensing.ProviderInfo))]
    [Designer(typeof(FenleVelPaneDesigner))]
    public partial class FenleVelPane : Panel,
        IC1WmComponentChanged, INotifyPropertyChanged, ISupportInitialize, ICollectionOwner, IC1ThemeControl
#else
    public partial class FenleVelPane
#endif
    {
        /// <summary>
        /// This field is static, so the setting is shared by every pane in the process.
        /// </summary>
        private static PrinterAccessEnum s_printerAccess = PrinterAccessEnum.Default;
#if FENLEVEL_DIRECT2D // the later pane's fields (106's FenleVelPane files declare them)
        private FenleVelToolsIntegrator _toolsIntegrator = null;
        private bool _useReversibleDraw = false;
        private Util.RubberPainter _rubberPainter;
        private ContextMenuStrip _contextMenuStrip;

        private IContainer components;
        private bool _internalPagesChange;
        private bool _detachingDocument;
        private Timer _timer;
        private object _nextDocument;

        /// <summary>
        /// It starts as the shared empty handler rather than null.
        /// </summary>
        private DocumentHandlerBase _docHandler = DocumentHandlerEmpty.Empty;
        private int _unnamedDocumentNo = 1;

        private HScrollBar _hscrollbar = new HScrollBar();
        private VScrollBar _vscrollbar = new VScrollBar();
        private HRuler _horzRuler = new HRuler();
        private VRuler _vertRuler = new VRuler();
        /// <summary>
        /// A 0x0 array means an empty layout has no page descriptors to iterate.
        /// </summary>
        private PageDesc[,] _pageDescs = new PageDesc[0, 0];
        private Point _pagesOffset = Point.Empty;
        private PointF _scrollPosition = PointF.Empty;
        private Size _maxSize = Size.Empty;
        private Cursor _lastCursor = Cursors.Default;
        private int[] _maxPreviewWidths;
        private bool _allPagesSameSize = false;
        private Point _mouseOpStartPos = Point.Empty;
        private Point _mouseOpCurrPos = Point.Empty;
        private Timer _mouseTimer = new Timer();
        private Point _lastTrackPos = Point.Empty;
        private Rectangle _panMarkerRect = Rectangle.Empty;
        private C1PrintOptions _printOptions = new C1PrintOptions();
        private Size _toolsArea = Size.Empty;
        /// <summary>
        /// An alpha of 44 out of 255 gives about 17% black over the page for the printer margins.
        /// </summary>
        private Brush _printerMarginsBrush = new SolidBrush(Color.FromArgb(44, Color.Black));
        private Color _backColor = SystemColors.ControlDark;
        /// <summary>
        /// The shared GenericDefault format is cloned so that changes to the ruler format never
        /// affect other users of that instance.
        /// </summary>
        private StringFormat _rulersFmt = StringFormat.GenericDefault.Clone() as StringFormat;
        private SizeF _printerPageSize = SizeF.Empty;
        private RectangleF _printableArea = RectangleF.Empty;
        private Hashtable _printableAreas = new Hashtable();
        private FenleVelPane.MarginResizer _marginResizer;
        private FenleVelCursors _cursors = new FenleVelCursors();
        private ExportOptions _exportOptions = new ExportOptions();
        private FenleVelFileActions _previewFileActions;
        private CtxtMenuContext _ctxtMenuContext = CtxtMenuContext.Default;
        private Dictionary<CtxtMenuItemIds, ToolStripItem> _contextMenuItems;
#endif
        private List<Image> _imagesToDispose = new List<Image>();
        private FenleVelTextSearchPanel _textSearchPanel;
        private bool _restrictScrollToPage = false;
#if FENLEVEL_DIRECT2D // the later pane's fields (106's FenleVelPane files declare them)
        private bool _continuous = FenleVelPane.def_continuous;
        private ZoomModeEnum _zoomMode = FenleVelPane.def_zoomMode;
        private double _zoomFactor = FenleVelPane.def_zoomFactor;
        private double _minZoomFactor = FenleVelPane.def_minZoomFactor;
        private double _maxZoomFactor = FenleVelPane.def_maxZoomFactor;
        private PageLayoutEnum _pageLayout;
        private int _rows = FenleVelPane.def_rows;
        private int _cols = FenleVelPane.def_cols;
        private MouseModeEnum _mouseMode = FenleVelPane.def_mouseMode;
        private HideMarginsFlags _hideMargins = FenleVelPane.def_hideMargins;
        private ShowRulersFlags _showRulers = FenleVelPane.def_showRulers;
        private bool _showPrintableArea = FenleVelPane.def_showPrintableArea;
        private bool _showPageOutline = FenleVelPane.def_showPageOutline;
        private Color _pagesFillColor = FenleVelPane.def_pagesFillColor;
        private Size _pagesPadding = FenleVelPane.def_pagesPadding;
        private Size _pagesPaddingSmall = FenleVelPane.def_pagesPaddingSmall;
        private Size _sidesPadding = FenleVelPane.def_sidesPadding;
        private bool _handleKeyboard = FenleVelPane.def_handleKeyboard;
#endif
        /// <summary>
        /// The steps are in ascending order. The first and last steps equal the default minimum
        /// (0.05) and maximum (10) zoom factors.
        /// </summary>
        private static readonly float[] def_zoomSteps = new float[]
            {
                0.05f, 0.25f, 0.5f, 0.75f, 1, 1.25f, 1.5f, 2, 4, 8, 10
            };
#if FENLEVEL_DIRECT2D // the later pane's fields (106's FenleVelPane files declare them)
        private float[] _zoomSteps;
        private string _statusText = String.Empty;
        private CompatibilityOptions _compatibilityOptions = new CompatibilityOptions();
#endif
        private bool _doEvents = true;
        private bool _thumbnailShown = true;
        private bool _outlineShown = true;

#if FENLEVEL_DIRECT2D // the later pane's RPL and Direct2D fields and its context menu (106's FenleVelPane.cs builds its own)
        // RPL
        private bool _rplMode = false;
        private bool _rplGenerated = false;
        private bool _rplSearchStarted;
        private bool _thenSearchPrev = false;
        private bool _rplToPageWidth = false;
        private bool _rplToWholePage = false;
        private RplHighlightingManager _rplHighlightingManager;
        private List<RplNavigationTarget> _backwardRplHistory = new List<RplNavigationTarget>();
        private List<RplNavigationTarget> _forwardRplHistory = new List<RplNavigationTarget>();
        private RplNavigationTarget _rplTarget;
        private bool _rplLinkCursorMode = false;
        private Point _pressedPoint = Point.Empty;
        private C1.Win.BeldaTor.HitTestInfo _pressedHti;
        private string _rplToolTip;
        private long LastClickTime = 0;

        private bool _selectionMode = false;

        // DX drawing
        private C1.Win.BeldaTor.C1Page _rplPage;
        /// <summary>
        /// It starts at -1, which is outside the valid page index range.
        /// </summary>
        private int _rplPageIndex = -1;
        private float _rplZoom = 1;
        private float _dpi;
        private int _vpWidth, _vpHeight;
        private int _maxScrollX, _maxScrollY;
        private Bitmap1[][] _map;
        private int _spXCount, _spYCount;
        private RectL _spRect = RectL.Empty;
        private Rectangle _sbCornerRect;
        private VScrollBar _vScroll;
        private HScrollBar _hScroll;
        private float _dipWidth;
        private float _dipHeight;
        private Factory1 _d2dFactory;
        private C1.Util.DX.DirectWrite.Factory _dwFactory;
        private C1HighlightAttrs _findMatchHighlight = new C1HighlightAttrs()
        {
            BackColor = Color.FromArgb(244, 167, 33),
            ForeColor = Color.Transparent
        };
        private C1HighlightAttrs _activeFindMatchHighlight = new C1HighlightAttrs()
        {
            BackColor = Color.FromArgb(255, 0, 0),
            ForeColor = Color.Transparent
        };
        /// <summary>
        /// An alpha of 128 makes the selection colour about 50% transparent, so the selected text
        /// stays visible beneath it.
        /// </summary>
        private C1HighlightAttrs _selectionHighlight = new C1HighlightAttrs()
        {
            BackColor = Color.FromArgb(128, 51, 153, 255),
            ForeColor = Color.Transparent
        };
        private BitmapProperties1 _bmPropsOutput;
        private BitmapProperties1 _bmPropsIntermediate;
        private BitmapProperties1 _bmPropsSprite;
        private C1DXTextMeasurementContext _tmContext;
        private Device _d2dDevice;
        private DeviceContext _d2dContext;
        private Bitmap1 _output;
        private C1.Win.BeldaTor.BeldaTorSource _ssrsSource;
        private C1.Win.BeldaTor.C1TextSearchManager _textSearchManager;
        private C1.Win.BeldaTor.SSRSReportLocationBase _lastLocation;
        private bool _ssrsLayout;

        private bool _parametersSet = false;
        private bool _ssrsOpened = false;
        private bool _ssrsPaginated = false;

        private C1.Win.BeldaTor.BeldaTorRange _selectedRange;

#endif
        #region overrides
#if FENLEVEL_DIRECT2D // the later pane's RPL and Direct2D fields and its context menu (106's FenleVelPane.cs builds its own)

        /// <summary>
        /// Gets or sets the context menu strip of the control.
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            get
            {
                // At design time the built-in menu is reported as null, so only a strip the user
                // assigned shows through this property; at run time the base value is returned
                // unchanged.
                if (IsDesignMode && base.ContextMenuStrip == _contextMenuStrip)
                    return null;
                return base.ContextMenuStrip;
            }
            set
            {
                base.ContextMenuStrip = value;
            }
        }

        private void _initContextMenu()
        {
            // Each item is created once and kept here by id. The Opening handler adds these same
            // instances to the strip each time.
            _contextMenuItems = new Dictionary<CtxtMenuItemIds, ToolStripItem>();

            ToolStripItem tsItem;
            Image image;

            image = FenleVelAction.GetImage(ImageSetEnum.XP, FenleVelActionEnum.SelectTextTool);
            // The menu items do not take ownership of their images, so each image is recorded here
            // to be disposed with the control.
            _imagesToDispose.Add(image);
            tsItem = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.SelectTool, image,
                (o, ea) => MouseMode = MouseModeEnum.Select);
            tsItem.Tag = ContextMenuTags.SelectTool;
            _contextMenuItems.Add(CtxtMenuItemIds.SelectTool, tsItem);

            image = FenleVelAction.GetImage(ImageSetEnum.XP, FenleVelActionEnum.HandTool);
            _imagesToDispose.Add(image);
            tsItem = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.HandTool, image,
                (o, ea) => MouseMode = MouseModeEnum.Hand);
            tsItem.Tag = ContextMenuTags.HandTool;
            _contextMenuItems.Add(CtxtMenuItemIds.HandTool, tsItem);

            image = FenleVelAction.GetImage(ImageSetEnum.XP, FenleVelActionEnum.ZoomInTool);
            _imagesToDispose.Add(image);
            tsItem = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.ZoomTool, image,
                (o, ea) => MouseMode = MouseModeEnum.Zoom);
            tsItem.Tag = ContextMenuTags.ZoomTool;
            _contextMenuItems.Add(CtxtMenuItemIds.ZoomTool, tsItem);

            tsItem = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.Copy, null,
                (o, ea) => CopySelectionToClipboard());
            tsItem.Tag = ContextMenuTags.Copy;
            _contextMenuItems.Add(CtxtMenuItemIds.Copy, tsItem);

            tsItem = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.SelectAll, null,
                (o, ea) => this.SelectAll());
            tsItem.Tag = ContextMenuTags.SelectAll;
            _contextMenuItems.Add(CtxtMenuItemIds.SelectAll, tsItem);

            tsItem = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.DeselectAll, null,
                (o, ea) => this.SelectionClear());
            tsItem.Tag = ContextMenuTags.DeselectAll;
            _contextMenuItems.Add(CtxtMenuItemIds.DeselectAll, tsItem);

            image = FenleVelAction.GetImage(ImageSetEnum.XP, FenleVelActionEnum.Print);
            _imagesToDispose.Add(image);
            tsItem = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.Print, image,
                (o, ea) => Print());
            tsItem.Tag = ContextMenuTags.Print;
            _contextMenuItems.Add(CtxtMenuItemIds.Print, tsItem);

            image = FenleVelAction.GetImage(ImageSetEnum.XP, FenleVelActionEnum.Find);
            _imagesToDispose.Add(image);
            tsItem = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.Find, image,
                (o, ea) => this.doFind());
            tsItem.Tag = ContextMenuTags.Find;
            _contextMenuItems.Add(CtxtMenuItemIds.Find, tsItem);

            tsItem = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.ZoomIn, null,
                (o, ea) => this.doZoom(true));
            tsItem.Tag = ContextMenuTags.ZoomIn;
            _contextMenuItems.Add(CtxtMenuItemIds.ZoomIn, tsItem);

            tsItem = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.ZoomOut, null,
                (o, ea) => this.doZoom(false));
            tsItem.Tag = ContextMenuTags.ZoomOut;
            _contextMenuItems.Add(CtxtMenuItemIds.ZoomOut, tsItem);

            _contextMenuStrip = new ContextMenuStrip();
            // This is assigned through the overridden property, so its design-time getter hides
            // this strip.
            this.ContextMenuStrip = _contextMenuStrip;

            // Items are added only in this handler, so the strip is empty until it is first
            // opened.
            _contextMenuStrip.Opening += new CancelEventHandler(_contextMenuStrip_Opening);
        }

#endif
        internal void UpdateContextMenuImages(ImageSetEnum imageSet)
        {
            ToolStripItem tsItem;

            tsItem = _contextMenuItems[CtxtMenuItemIds.SelectTool];
            // The assignment both sets the new image and records it for disposal. Images replaced
            // here stay in the list as well.
            _imagesToDispose.Add(tsItem.Image = FenleVelAction.GetImage(imageSet, FenleVelActionEnum.SelectTextTool));
            
            tsItem = _contextMenuItems[CtxtMenuItemIds.HandTool];
            _imagesToDispose.Add(tsItem.Image = FenleVelAction.GetImage(imageSet, FenleVelActionEnum.HandTool));
            
            tsItem = _contextMenuItems[CtxtMenuItemIds.ZoomTool];
            _imagesToDispose.Add(tsItem.Image = FenleVelAction.GetImage(imageSet, FenleVelActionEnum.ZoomInTool));
            
            tsItem = _contextMenuItems[CtxtMenuItemIds.Print];
            _imagesToDispose.Add(tsItem.Image = FenleVelAction.GetImage(imageSet, FenleVelActionEnum.Print));
            
            tsItem = _contextMenuItems[CtxtMenuItemIds.Find];
            _imagesToDispose.Add(tsItem.Image = FenleVelAction.GetImage(imageSet, FenleVelActionEnum.Find));
        }
#if FENLEVEL_DIRECT2D // the later pane's context menu (106's FenleVelPane.cs builds its own)

        private void doFind()
        {
            var tsIntegrator = ToolsIntegrator;
            if (tsIntegrator == null)
                return;
            // Find does nothing for an SSRS report until its RPL has been generated, which matches
            // the enabling rule in the menu's Opening handler.
            if (SsrsLayout && (!RplGenerated))
            {
                return;
            }
            // The toolbar style shows the search toolbar. Otherwise the search panel is shown and
            // its text box receives focus, and nothing happens if no panel exists.
            if (tsIntegrator.TextSearchUIStyle == TextSearchUIStyle.ToolBar)
            {
                tsIntegrator.ShowSearchToolbar();
            }
            else
            {
                var panel = tsIntegrator.PreviewTextSearchPanel;
                if (panel != null)
                {
                    panel.DesiredVisible = true;
                    panel.SearchTextBox.Focus();
                }
            }
        }

        private void doZoom(bool zoomIn)
        {
            if (this.RplGenerated)
            {
                // Zoom is centred on the menu's top-left corner, converted to client coordinates,
                // which is roughly where the user right-clicked.
                RplZoomInOut(zoomIn, true, this.PointToClient(new Point(this._contextMenuStrip.Left,this._contextMenuStrip.Top)));
            }
            else
            {
                Point p = new Point(this._contextMenuStrip.Left, this._contextMenuStrip.Top);
                // The zero-size rectangle makes _zoomToRect zoom in or out around a single point
                // instead of fitting a selected area.
                Rectangle rect = new Rectangle(this.PointToClient(p), Size.Empty);
                _zoomToRect(rect, zoomIn);
            }
        }

        private void _contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // The menu is rebuilt on every opening from the shared item instances. It is cleared
            // first, so while a mouse operation is in progress the method returns with no items in
            // the strip.
            _contextMenuStrip.Items.Clear();
            if (_mouseOpInProgress != MouseOpEnum.None)
                return;
            // Items are reused across openings, so the Enabled and Checked state from the previous
            // opening must be reset before the current mode is applied.
            foreach (var item in _contextMenuItems.Values)
            {
                item.Enabled = true;
                if (item is ToolStripMenuItem)
                    ((ToolStripMenuItem)item).Checked = false;
            }
            switch (MouseMode)
            {
                case MouseModeEnum.Hand:
                    ((ToolStripMenuItem)_contextMenuItems[CtxtMenuItemIds.HandTool]).Checked = true;
                    break;
                case MouseModeEnum.Select:
                    ((ToolStripMenuItem)_contextMenuItems[CtxtMenuItemIds.SelectTool]).Checked = true;
                    break;
                case MouseModeEnum.Zoom:
                    ((ToolStripMenuItem)_contextMenuItems[CtxtMenuItemIds.ZoomTool]).Checked = true;
                    break;
                case MouseModeEnum.None:
                    break;
            }

            // Copy and Deselect All need an existing selection, while Select All and Print only
            // need a document.
            _contextMenuItems[CtxtMenuItemIds.Copy].Enabled = HasSelection;
            _contextMenuItems[CtxtMenuItemIds.SelectAll].Enabled = Document != null;
            _contextMenuItems[CtxtMenuItemIds.DeselectAll].Enabled = HasSelection;

            // For SSRS, Find depends on generated RPL. Otherwise it depends on a search panel
            // being available through the integrator.
            if (SsrsLayout)
                _contextMenuItems[CtxtMenuItemIds.Find].Enabled = (ToolsIntegrator != null && RplGenerated);
            else
                _contextMenuItems[CtxtMenuItemIds.Find].Enabled = (ToolsIntegrator != null && ToolsIntegrator.PreviewTextSearchPanel != null);

            _contextMenuItems[CtxtMenuItemIds.Print].Enabled = Document != null;
            // Under SSRS the Zoom In check rounds the current factor to a whole number, while the
            // limit keeps two decimals. For example, 9.6 rounds to 10, which is not less than 10.0,
            // so Zoom In is disabled. The Zoom Out check keeps two decimals on both sides.
            if (SsrsLayout)
                _contextMenuItems[CtxtMenuItemIds.ZoomIn].Enabled = SsrsOpened && (Math.Round(RplMode ? RplZoomFactor : ZoomFactor) < Math.Round(MaxZoomFactor, 2));
            else
                _contextMenuItems[CtxtMenuItemIds.ZoomIn].Enabled = ZoomFactor < MaxZoomFactor;
            if (SsrsLayout)
                _contextMenuItems[CtxtMenuItemIds.ZoomOut].Enabled = SsrsOpened && (Math.Round(RplMode ? RplZoomFactor : ZoomFactor, 2) > Math.Round(MinZoomFactor, 2));
            else
                _contextMenuItems[CtxtMenuItemIds.ZoomOut].Enabled = ZoomFactor > MinZoomFactor;

            // Without a tools integrator every action is offered. Otherwise only the integrator's
            // available actions are added to the menu.
            FenleVelActionFlags actions =
                ToolsIntegrator == null ?
                FenleVelActionFlags.All : 
                ToolsIntegrator.AvailablePreviewActions;

            switch (_ctxtMenuContext)
            {
                case CtxtMenuContext.Default:
                    if ((actions & FenleVelActionFlags.HandTool) != 0)
                    {
                        _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.HandTool]);
                    }
                    if ((actions & FenleVelActionFlags.SelectTextTool) != 0)
                    {
                        _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.SelectTool]);
                    }
                    if ((actions & FenleVelActionFlags.ZoomInTool) != 0)
                    {
                        _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.ZoomTool]);
                    }
                    // The separator is added only if at least one tool item was added, so the menu
                    // never starts with a separator.
                    if (_contextMenuStrip.Items.Count > 0)
                    {
                        _contextMenuStrip.Items.Add(new ToolStripSeparator());
                    }
                    if ((actions & FenleVelActionFlags.SelectTextTool) != 0)
                    {
                        _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.Copy]);
                        _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.SelectAll]);
                        _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.DeselectAll]);
                        _contextMenuStrip.Items.Add(new ToolStripSeparator());
                    }
                    // The item count before the zoom items lets the check below add a trailing
                    // separator only when a zoom item was actually added.
                    int c = _contextMenuStrip.Items.Count;
                    if ((actions & FenleVelActionFlags.ZoomIn) != 0)
                    {
                        _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.ZoomIn]);
                    }
                    if ((actions & FenleVelActionFlags.ZoomOut) != 0)
                    {
                        _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.ZoomOut]);
                    }
                    if (_contextMenuStrip.Items.Count > c)
                    {
                        _contextMenuStrip.Items.Add(new ToolStripSeparator());
                    }
                    if ((actions & FenleVelActionFlags.Find) != 0)
                    {
                        _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.Find]);
                    }
                    if ((actions & FenleVelActionFlags.Print) != 0)
                    {
                        _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.Print]);
                    }
                    break;
                case CtxtMenuContext.Ssrs:
                    // In SSRS context nothing is offered until the report is opened. After that
                    // only copy, deselect, zoom and find are shown, with no tools, Select All or
                    // Print.
                    if (SsrsOpened)
                    {
                        _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.Copy]);
                        _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.DeselectAll]);
                        _contextMenuStrip.Items.Add(new ToolStripSeparator());
                        // This count has the same purpose as in the default branch: it puts a
                        // separator after the zoom items only if any were added.
                        int count = _contextMenuStrip.Items.Count;
                        if ((actions & FenleVelActionFlags.ZoomIn) != 0)
                        {
                            _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.ZoomIn]);
                        }
                        if ((actions & FenleVelActionFlags.ZoomOut) != 0)
                        {
                            _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.ZoomOut]);
                        }
                        if (_contextMenuStrip.Items.Count > count)
                        {
                            _contextMenuStrip.Items.Add(new ToolStripSeparator());
                        }
                        if ((actions & FenleVelActionFlags.Find) != 0)
                        {
                            _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.Find]);
                        }
                    }
                    break;
            }

            // Opening is cancelled when nothing was added, such as an unopened SSRS report or no
            // permitted actions, so an empty popup never appears.
            e.Cancel = _contextMenuStrip.Items.Count == 0;
        }

#endif
        #endregion

        #region Constants
        private const float MarginX = 20;
        private const float MarginY = 20;
        private const float SmallScrollX = 4;
        private const float SmallScrollY = 10;
        private const int ScrollToMarginX = 10;
        private const int ScrollToMarginY = 10;
        private const int SpSize = 504;
        #endregion // Constants

        #region Private defaults

        /// <summary>
        /// Defaults are shared with other classes as internal constants, so changing one changes
        /// the initial state everywhere it is used.
        /// </summary>
#if FENLEVEL_DIRECT2D // 106's FenleVelPane files declare it
        internal const bool def_continuous = true;
#endif
        internal const bool def_restrictScrollToPage = false; //defines whether the mouse wheel scroll step should be one page.
#if FENLEVEL_DIRECT2D // 106's FenleVelPane files declare them
        internal const PageLayoutEnum def_pageLayout = PageLayoutEnum.Normal;
        internal const ZoomModeEnum def_zoomMode = ZoomModeEnum.WholePage;
        private const double def_zoomFactor = (double)1.0;
        internal const double def_minZoomFactor = (double)0.05;
        internal const double def_maxZoomFactor = (double)10.0;
        internal const bool def_trackMousePosition = false;
        internal const int def_rows = 1;
        internal const int def_cols = 1;
        private const int def_startPageIdx = 0;
        internal const MouseModeEnum def_mouseMode = MouseModeEnum.Hand;
        internal const HideMarginsFlags def_hideMargins = HideMarginsFlags.All;
        internal const HideMarginsFlags def_hideMarginsState = HideMarginsFlags.None;
        internal const ShowRulersFlags def_showRulers = ShowRulersFlags.All;
        internal const bool def_showPrintableArea = true;
        internal const bool def_showPageOutline = true;
        internal const bool def_printingLayout = false;
#endif
        internal const bool def_showPrintProgressDialog = false;
        private static readonly Color def_pagesFillColor = Color.White;
        private static readonly Size def_pagesPadding = new Size(12, 14);
        private static readonly Size def_pagesPaddingSmall = new Size(4, 4);
        private static readonly Size def_sidesPadding = new Size(14, 18);
#if FENLEVEL_DIRECT2D // 106's FenleVelPane files declare it

        internal const bool def_handleKeyboard = true;
#endif

        #endregion

        #region Private helpers

#if FENLEVEL_DIRECT2D // 106's FenleVelPane.cs declares them
        private const int c_rulerMouseSensitivity = 6;
        private const int c_mouseMarkerRadius = 12;
        private const double c_minZoomForRulers = (double)0.05;
#endif

        // Used to optimize drawing of colored inverted search lines.
        // Set as System.Drawing.Color to support semi-transparent color if need.
        private static readonly Color c_invertColor = Color.FromArgb(232, 232, 232);

        /// <summary>
        /// SuppressUnmanagedCodeSecurity skips the runtime security stack walk on each call to this
        /// native function.
        /// </summary>
        [DllImport("gdi32.dll", ExactSpelling = true), SuppressUnmanagedCodeSecurity]
        private static extern bool BitBlt([In] IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, [In] IntPtr hdcSource, int nXSrc, int nYSrc, int dwRop);
        #endregion // Private helpers

        #region Private methods and properties
#if FENLEVEL_DIRECT2D // the later pane's fields (106's FenleVelPane files declare them)

        private int _inPageLayout = 0;
        private int _visibleRowIdx = 0;
        private int _visibleRowCount = 0;
        private int _scrollingToPageIdx;
        private MouseOpEnum _mouseOpInProgress = MouseOpEnum.None;
        private CursorOpEnum _possibleCursorOp = CursorOpEnum.None;
        private bool _busy;
        internal bool _busySetting = false;
#endif
        private bool _initializing = false;
#if FENLEVEL_DIRECT2D // the later pane's fields (106's FenleVelPane files declare them)
        private bool _inCursorGet = false;
        private PreviewToolTip _toolTip = null;
        private int _scrollingToolTipWidth;
        private bool _mouseOpAltMode = false;
        private bool _mouseTimerBlock = false;
        private WorldDirectionFlags _panWorldDir = WorldDirectionFlags.None;
        private HideMarginsFlags _hideMarginsState = FenleVelPane.def_hideMarginsState;
        private int _historyLockCount = 0;
        private PreviewSelection _selection;
        private Pen _previewOutlinePen;
        private Pen _previewShadowPen;
        private Pen _pageOutlinePen;
        private Font _rulersFont;
        private bool _pagesFitPaper;
        private const int c_scrollx = 4, c_scrolly = 10;
        private bool _trackMousePosition = FenleVelPane.def_trackMousePosition;
#endif
        private RulerUnits _rulerUnits;
#if FENLEVEL_DIRECT2D // the later pane's fields (106's FenleVelPane files declare them)
        private bool _inOnSizeChanged = false;
        private int _startPageIdx = FenleVelPane.def_startPageIdx;
        private bool _printingLayout = FenleVelPane.def_printingLayout;
#endif
        private bool _showPrintProgressDialog = FenleVelPane.def_showPrintProgressDialog;
#if FENLEVEL_DIRECT2D // the later pane's fields and constructors (106's FenleVelPane files declare them)
        private VisitedDocument _currentVisitedDocument;
        /// <summary>
        /// Visited documents and view history are kept separately: the collection below holds the
        /// documents, and each history item records a view within them.
        /// </summary>
        private HistoryOptions _historyOptions;

        private ViewHistoryItemCollection _viewHistory;
        private VisitedDocumentCollection _visitedDocuments;

        private ViewHistoryItem _currentHistoryEntry;
        private HistorySavedActionsEnum _lastRejectedUserAction = HistorySavedActionsEnum.None;
        private HistorySavedActionsEnum _lastRejectedDocumentAction = HistorySavedActionsEnum.None;
        private string _lastRejectedHistoryItemCaption = null;

        private VisitedDocumentAddingEventHandler _visitedDocumentAdding;

        private SaveVisitedDocumentEventHandler _saveVisitedDocument;

        private LoadVisitedDocumentEventHandler _loadVisitedDocument;

        private HistoryItemAddingEventHandler _historyItemAdding;

        #region Hyperlinks support

        private const int c_MinMouseOffset = 1; // Defines the minimum offset of mouse while moving able to hide hyperlink tooltip.
        private C1HyperlinkInfo _hyperlinkInfoUnderMouse = null;
        private C1HyperlinkInfo _hyperlinkInfoDown = null;
        private Point _hyperlinkMouseDownPos = Point.Empty;
        private HyperlinkEventHandler _hyperlinkMouseLeave;
        private HyperlinkEventHandler _hyperlinkMouseEnter;
        private HyperlinkJumpEventHandler _hyperlinkJump;
        private HyperlinkMouseEventHandler _hyperlinkMouseDown;
        private HyperlinkMouseEventHandler _hyperlinkMouseUp;
        private HyperlinkMouseEventHandler _hyperlinkMouseMove;
        private HyperlinkEventHandler _userHyperlinkJump;
        private bool _inHyperlinkMouseUp = false;

        #endregion Hyperlinks support

        #region Key mapping support
        private KeyMapStack _keyMaps = null;
        #endregion Key mapping support

        #region Pages collection

        private PreviewPages _pages;

        #endregion

        #region forms support

        private FormsUserActionEventHandler _formsUserAction;

        #endregion

        #region document access

        private DocumentActionEventHandler _documentAction;

        #endregion

#endif
        #endregion

#if FENLEVEL_DIRECT2D // the later pane's fields and constructors (106's FenleVelPane files declare them)
        #region print settings

        private PrinterSettings _printerSettings;
        #endregion // Private

        #region Constructors

        static FenleVelPane()
        {
            // Referencing these types makes the runtime resolve their assemblies when this class
            // is first used, rather than on first use deep inside rendering or export.
            typeof(C1.Win.BarCode.C1BarCode).GetType();
            typeof(C1.Win.C1Ssrs.ReportSession).GetType();
            typeof(C1.TorveRex.TorveRexDocument).GetType();
            typeof(C1.C1Zip.C1ZipFile).GetType();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FenleVelPane"/> class.
        /// </summary>
        public FenleVelPane()
        {
            // Licence validation runs only when SameSignature reports that the calling assembly's
            // public key differs from this assembly's key.
            if (!SameSignature(Assembly.GetCallingAssembly().GetName().GetPublicKey(), Assembly.GetExecutingAssembly().GetName().GetPublicKey()))
                C1.Util.Licensing.ProviderInfo.Validate(typeof(FenleVelPane), this);
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FenleVelPane"/> class with licensing information.
        /// </summary>
        /// <param name="info">Licensing information.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FenleVelPane(string info)
        {
            // This is the same key check as the default constructor, but it passes the calling
            // assembly and the supplied licensing info to validation.
            if (!SameSignature(Assembly.GetCallingAssembly().GetName().GetPublicKey(), Assembly.GetExecutingAssembly().GetName().GetPublicKey()))
                C1.Util.Licensing.ProviderInfo.Validate(typeof(FenleVelPane), this, Assembly.GetCallingAssembly(), info);
            Init();
        }

        #endregion
#endif
    }
}
