using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Reflection;
using C1.Win.CalviNix.Localization;
using C1.Win.CalviNix.Docking.Drawing;
using C1.Win.CalviNix.Design;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Themes.Shared;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents a tab control that provides overlaying pages accessible via tabs.
	/// </summary>
	[Designer(typeof(C1DockingTabDesigner))]
	[DesignerCategory("Form")]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(C1DockingTab), "C1DockingTab.png")]
	[LicenseProvider()]
	[C1Description("C1DockingTab", "Represents a tab control that provides overlaying pages accessible via tabs.")]
	public partial class C1DockingTab :
		Control, ISupportInitialize,
		IC1StyledControl, IDockSlideHost, IRefreshable, IDockingTab, ITabScrollButtons, IFontOwner, IOpacityControl, ISupportSuperTooltip, IC1ThemeControl, ILicenseInfo
	{
		//if this collection is modified - the change is propagated on all instances
		private static readonly List<Control> s_layoutExclude = new List<Control>();

		#region static members

		/// <summary>
		/// A single static timer serves every instance. s_timerOwner and s_timerIndex record which
		/// control and tab it is currently counting for.
		/// </summary>
		private static readonly GuardedTimer s_timer = new GuardedTimer { Interval = 500 };
		private static C1DockingTab s_timerOwner;
		private static int s_timerIndex = -1;
		private static readonly System.Collections.Hashtable s_tabsSplitterTable = new System.Collections.Hashtable();
		private static readonly int s_maxImage = 16;
		private const int c_emptyTabSpacing = 1000;

		internal static DockSplitter CurrentThreadSplitter
		{
			get
			{
				// One splitter is cached per managed thread id and created on first use. Controls
				// on the same UI thread share it, and the table never drops entries.
				int t = System.Threading.Thread.CurrentThread.ManagedThreadId;
				if (s_tabsSplitterTable.ContainsKey(t))
					return (DockSplitter)s_tabsSplitterTable[t];
				// The Hashtable has no lock, so creating entries relies on callers on different
				// threads not adding at the same moment.
				DockSplitter splitter = new DockSplitter();
				s_tabsSplitterTable.Add(t, splitter);
				return splitter;
			}
		}

		static C1DockingTab()
		{
			// The Tick handler is static because the timer is shared. It has to find the target
			// through s_timerOwner, not through an instance.
			s_timer.Tick += new EventHandler(OnHotTabTimerTick);
		}
		#endregion

		#region fields
		private C1DockingTabPages _pages;
		private int _selectedIndex;
		private int _initActive;
		private int _splitterWidth;
		private bool _initializing;
		private bool _slideParenting;
		private bool _disposing;
		private Rectangle _deadSpace;
		private int _updatingLayout;
		private ImageList _imageList;
		private int _tabHeight;
		private bool _vert;
		private bool _canMoveTabs;
		private bool _hotTrack;
		private int _hotPageIdx;
		private bool _rightToLeftLayout;
		private Point _padding;
		private int _maxImage;
		private TabAlignment _alignment;
		private Rectangle _frameRect;
		private Rectangle _tabsArea;
		private Rectangle _leftArrowRect;
		private Rectangle _rightArrowRect;
		private Rectangle _closeRect;
		private Rectangle _listRect;
		private int _indent;
		private TabSizeModeEnum _sizeMode;
		private bool _multiLine;
		private int _maxRowCount;
		private readonly int _scrollW;
		private bool _scrollActive;
		private int _rowCount;
		private Size _itemSize;
		private int _firstVisible;
		private int _lastVisible;
		private int _visiblePageCount;
		private bool _lastNotFit;
		private bool _hotLeftArrow;
		private bool _hotRightArrow;
		private bool _hotClose;
		private bool _hotList;
		private bool _initAutoHiding;
		private ButtonLookFlags _tabLook;
		private ButtonLayoutEnum _tabLayout;
		private bool _dragAll;
		private bool _dragPage;
		private bool _floating;
		private bool _docking;
		private CalviNixDock _masterDock;
		private bool _locked;
		private bool _dockVert;
		private TabSlidePanel _slide;
		private int _slideSize;
		private Rectangle _oldBounds;
		private Rectangle _activeSlideButton;
		private int _activeSlideButtonIdx;
		private Point _startDragPoint;
		private StringAlignment _alignTabs;
		private C1DockingTab _creator;
		private readonly UIStrings _uistrings;
		private global::TabPageCollection _tabPageList;
		private bool _showSingleTab;
		private bool _canCloseTabs;
		private bool _showCaption;
		private bool _showTabList;
		private bool _showTabs;
		private bool _canAutoHide;
		private bool _tabsCanFocus;
		private bool _dummy;
		private bool _acceptsCtrlTab;
		private bool _tabAreaBorder;
		private int _tabsSpacing;
		private int _tabAreaSpacing;
		private bool _selectedTabBold;
		private Font _boldfont;
		private BorderStyle _borderStyle;
		private VisualStyleDescriptor _styleDescriptor;
		private TabStyleEnum _tabStyle;
		private VisualStyle _visualStyle;
		private VisualStyle _visualStyleBase;
		private ControlAmbientBinding _ambientVisualStyleMonitor;
		private TabStyleEnum _rendererTabStyle;
		private VisualStyle _rendereVisualStyle;
		private DockingTabRenderer _renderer;
		private AnchorStyles _direction;
		private TabTextDirectionEnum _textDirection;
		private Color _backColor;
		private Color _tabAreaBackColor;
		private bool _sliding;
		private bool _restoredXml;
		private ArrayList _closedPages;
		private Keys _dockPreventModifierKey;
		private bool _invisibleOnTabPageClose;
		private bool _invisibleOnTabPageCloseUpdating;
		private bool _tabsShowFocusCues;
		private Point _lastMousePosition;
		private DockingTabPageRenderer _themeRenderer;
		private DockingTabStyle _style;
		private bool _elementPressed;
		private C1DockingTabPage _hotPage;
		private bool _mouseWasDown;
		private bool _mouseIsDown;
		private bool? _canDrag;
		private int _oldIndex;
		private bool _tabPageMoving;
		private bool _isScrollLeft;
		private AdaptiveTimer _scrollTimer;
		private bool _isAutoHidden;
		private CloseBoxPositionEnum _closeBox;
		private CalviNixDock parentDock;
		private static bool sharedFlag;
		private bool _suspendLayoutParent;
		private ContextMenuStrip _tabEditCtxMenu;
		private ToolStripTextBox _tabEditTextBox;
		private C1DockingTabPage _renamingTab;
		private bool _suspendSelectedIndexChanged;
		private bool _focusSuppressed;
		private object _lastSelectedTab;
		private float sizeRatio;
		private readonly List<PageRange> _rows;
		private bool _showToolTips;
		private C1SuperTooltipBase _superTooltip;
		private MethodInfo _shouldSerializeFont;
		private const string _fontPath = "CalviNix\\C1DockingTab\\Font";
		private bool _useThemes;
		private ThemeReader _themeProxy;
		private bool _savedShowFocusCues;
		private Font _themedFont;
		#endregion

		#region IDockSlideHost
		bool IDockSlideHost.AllowsAutoHide
		{
			// Auto-hide is offered to the slide host only while the tab is docked.
			get { return IsDocking; }
		}

		CalviNixDock IDockSlideHost.DockHost
		{
			get { return MasterDock; }
		}
		#endregion

		#region constructor/destructor
		/// <summary>
		/// Creates a new instance of the <see cref="C1DockingTab"/> class.
		/// </summary>
		public C1DockingTab()
		{
			_selectedIndex = -1;
			_initActive = -1;
			_splitterWidth = 3;
			_deadSpace = Rectangle.Empty;
			_hotPageIdx = -1;
			_padding = new Point(6, 3);
			_frameRect = Rectangle.Empty;
			_tabsArea = Rectangle.Empty;
			_leftArrowRect = Rectangle.Empty;
			_rightArrowRect = Rectangle.Empty;
			_closeRect = Rectangle.Empty;
			_listRect = Rectangle.Empty;
			_indent = 5;
			// The scroll arrow width follows the system scroll bar width, read once at
			// construction; _scrollW is readonly.
			_scrollW = SystemInformation.VerticalScrollBarWidth;
			_rowCount = 1;
			_itemSize = Size.Empty;
			_locked = true;
			_slideSize = 200;
			_oldBounds = Rectangle.Empty;
			_activeSlideButton = Rectangle.Empty;
			_activeSlideButtonIdx = -1;
			_startDragPoint = Point.Empty;
			_uistrings = new UIStrings();
			_showSingleTab = true;
			_showTabs = true;
			_tabsCanFocus = true;
			_acceptsCtrlTab = true;
			// c_emptyTabSpacing (1000) marks "no explicit spacing set". It is far larger than any
			// real spacing, so it can be told apart from a value the user assigned.
			_tabsSpacing = c_emptyTabSpacing;
			_tabAreaSpacing = 2;
			_borderStyle = BorderStyle.Fixed3D;
			_tabStyle = TabStyleEnum.Office2010;
			_visualStyle = VisualStyle.System;
			_visualStyleBase = VisualStyle.System;
			_backColor = Color.Empty;
			_tabAreaBackColor = Color.Empty;
			_tabsShowFocusCues = true;
			_lastMousePosition = Point.Empty;
			_oldIndex = -1;
			sizeRatio = -1.0f;
			_rows = new List<PageRange>();
			_savedShowFocusCues = true;

			// The public constructor validates the licence against this type before any child
			// objects are created.
			LicenseGuard.ValidateLicense(typeof(C1DockingTab), this);
			InitializeControl();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1DockingTab(string info)
		{
			_selectedIndex = -1;
			_initActive = -1;
			_splitterWidth = 3;
			_deadSpace = Rectangle.Empty;
			_hotPageIdx = -1;
			_padding = new Point(6, 3);
			_frameRect = Rectangle.Empty;
			_tabsArea = Rectangle.Empty;
			_leftArrowRect = Rectangle.Empty;
			_rightArrowRect = Rectangle.Empty;
			_closeRect = Rectangle.Empty;
			_listRect = Rectangle.Empty;
			_indent = 5;
			_scrollW = SystemInformation.VerticalScrollBarWidth;
			_rowCount = 1;
			_itemSize = Size.Empty;
			_locked = true;
			_slideSize = 200;
			_oldBounds = Rectangle.Empty;
			_activeSlideButton = Rectangle.Empty;
			_activeSlideButtonIdx = -1;
			_startDragPoint = Point.Empty;
			_uistrings = new UIStrings();
			_showSingleTab = true;
			_showTabs = true;
			_tabsCanFocus = true;
			_acceptsCtrlTab = true;
			_tabsSpacing = c_emptyTabSpacing;
			_tabAreaSpacing = 2;
			_borderStyle = BorderStyle.Fixed3D;
			_tabStyle = TabStyleEnum.Office2010;
			_visualStyle = VisualStyle.System;
			_visualStyleBase = VisualStyle.System;
			_backColor = Color.Empty;
			_tabAreaBackColor = Color.Empty;
			_tabsShowFocusCues = true;
			_lastMousePosition = Point.Empty;
			_oldIndex = -1;
			sizeRatio = -1.0f;
			_rows = new List<PageRange>();
			_savedShowFocusCues = true;

			// This overload also passes the calling assembly and the info string to licence
			// validation. It is hidden from the editor.
			LicenseGuard.ValidateLicense(typeof(C1DockingTab), this, Assembly.GetCallingAssembly(), info);
			InitializeControl();
		}

		/// <summary>
		/// The internal constructor skips licence validation and runs only the shared
		/// initialization.
		/// </summary>
		internal C1DockingTab(bool a)
		{
			_selectedIndex = -1;
			_initActive = -1;
			_splitterWidth = 3;
			_deadSpace = Rectangle.Empty;
			_hotPageIdx = -1;
			_padding = new Point(6, 3);
			_frameRect = Rectangle.Empty;
			_tabsArea = Rectangle.Empty;
			_leftArrowRect = Rectangle.Empty;
			_rightArrowRect = Rectangle.Empty;
			_closeRect = Rectangle.Empty;
			_listRect = Rectangle.Empty;
			_indent = 5;
			_scrollW = SystemInformation.VerticalScrollBarWidth;
			_rowCount = 1;
			_itemSize = Size.Empty;
			_locked = true;
			_slideSize = 200;
			_oldBounds = Rectangle.Empty;
			_activeSlideButton = Rectangle.Empty;
			_activeSlideButtonIdx = -1;
			_startDragPoint = Point.Empty;
			_uistrings = new UIStrings();
			_showSingleTab = true;
			_showTabs = true;
			_tabsCanFocus = true;
			_acceptsCtrlTab = true;
			_tabsSpacing = c_emptyTabSpacing;
			_tabAreaSpacing = 2;
			_borderStyle = BorderStyle.Fixed3D;
			_tabStyle = TabStyleEnum.Office2010;
			_visualStyle = VisualStyle.System;
			_visualStyleBase = VisualStyle.System;
			_backColor = Color.Empty;
			_tabAreaBackColor = Color.Empty;
			_tabsShowFocusCues = true;
			_lastMousePosition = Point.Empty;
			_oldIndex = -1;
			sizeRatio = -1.0f;
			_rows = new List<PageRange>();
			_savedShowFocusCues = true;

			InitializeControl();
		}

		private void InitializeControl()
		{
			// _initializing stays true while the fields are built, so property setters called here
			// skip refresh and event work.
			_initializing = true;

			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.ContainerControl, true);
			base.TabStop = false;

			_pages = new C1DockingTabPages(this);
			_slide = new TabSlidePanel(this);
			// The slide panel is owned by this control, and its size changes are tracked through
			// OnSlidePanelSizeChanged.
			_slide.SizeChanged += new EventHandler(OnSlidePanelSizeChanged);
			_tabPageList = new global::TabPageCollection(this);

			// The bold font is derived from the current Font and is used when the selected tab is
			// drawn bold.
			_boldfont = new Font(Font, FontStyle.Bold);
			_ambientVisualStyleMonitor = new ControlAmbientBinding(this, "VisualStyle");

			((IC1StyledControl)this).RecreateStyleDescriptor();

			AddUiStrings();

			_initializing = false;
			// Animate and KeepClosedPages are set after _initializing is cleared, so their setters
			// run their normal paths.
			Animate = true;

			_style = new DockingTabStyle(this);

			KeepClosedPages = true;

			// The page add/remove handlers are attached last, after every field they might touch
			// exists.
			_pages.TabPageAdded += new TabPageEventHandler(HandleTabPageAdded);
			_pages.TabPageRemoved += new PageChangeHandler(HandleTabPageRemoved);
		}

		void AddUiStrings()
		{
			_uistrings.AddInOrder(UIStringsEnum.DockingTabCloseTooltip,
				Strings.DockingTabCloseTooltip, Strings.DockingTabCloseTooltipHlp);
			_uistrings.AddInOrder(UIStringsEnum.DockingTabPinTooltip,
				Strings.DockingTabPinTooltip, Strings.DockingTabPinTooltipHlp);
			_uistrings.AddInOrder(UIStringsEnum.DockingTabScrollNextTooltip,
				Strings.DockingTabScrollNextTooltip, Strings.DockingTabScrollNextTooltipHlp);
			_uistrings.AddInOrder(UIStringsEnum.DockingTabScrollPrevTooltip,
				Strings.DockingTabScrollPrevTooltip, Strings.DockingTabScrollPrevTooltipHlp);
			_uistrings.AddInOrder(UIStringsEnum.DockingTabListTooltip,
				Strings.DockingTabListTooltip, Strings.DockingTabListTooltipHlp);
		}
		#endregion

		#region ISupportInitialize
		void ISupportInitialize.BeginInit()
		{
			_initializing = true;
			// _updatingLayout is a nesting counter. BeginInit raises it so layout is deferred
			// while the designer sets properties in arbitrary order, and EndInit lowers it.
			_updatingLayout++;
		}

		void ISupportInitialize.EndInit()
		{
			_initializing = false;
			// The visual style is applied before the layout counter drops and the docking state is
			// updated, so that layout runs with the final style.
			ApplyVisualStyle();
			_updatingLayout--;
			UpdateDockingState();
			// With no page recorded as active during init, the first page is selected.
			// SetSelectedIndexCore is called with its init flag set, so selection takes effect
			// even though SelectedIndex was never assigned.
			if (_initActive < 0)
				_initActive = 0;
			SetSelectedIndexCore(_initActive, true, false, false, false);
			// Reset to -1 so later selections no longer go through the deferred init path.
			_initActive = -1;
			// Only when tabs overflow and scroll is the selected tab brought into view; otherwise
			// every tab is already visible.
			if (_scrollActive)
				ScrollToSelectedTab();
			// AutoHiding is applied last, because hiding into a slide panel needs the docking
			// state and selection set up above.
			AutoHiding = _initAutoHiding;
		}
		#endregion

		#region events
		/// <summary>
		/// Occurs when the page header of DockingTab is clicked.
		/// </summary>
		[C1Description("C1DockingTab.TabClick", "Occurs when the page header of DockingTab is clicked.")]
		public event EventHandler TabClick;

		/// <summary>
		/// Event fires when the AutoHiding property is about to change. Allows to cancel the change.
		/// </summary>
		[C1Description("C1DockingTab.AutoHidingChanging", "Event fires when the AutoHiding property is about to change. Allows to cancel the change.")]
		public event CancelEventHandler AutoHidingChanging;

		private EventHandler Refreshed;

		internal event EventHandler Refreshing
		{
			// Refreshed is swapped lock-free: build the combined delegate, then store it only if
			// the field still holds the value read. If another thread changed it in between, retry
			// so neither subscription is lost.
			add { EventHandler prev, cur = Refreshed; do { prev = cur; EventHandler next = (EventHandler)Delegate.Combine(prev, value); cur = System.Threading.Interlocked.CompareExchange(ref Refreshed, next, prev); } while (cur != prev); }
			// Same compare-and-swap retry loop as add, so a removal racing with an add or another
			// removal never drops a handler.
			remove { EventHandler prev, cur = Refreshed; do { prev = cur; EventHandler next = (EventHandler)Delegate.Remove(prev, value); cur = System.Threading.Interlocked.CompareExchange(ref Refreshed, next, prev); } while (cur != prev); }
		}

		/// <summary>
		/// Fired when a new C1DockingTab is automatically created in response to user actions
		/// (e.g. tearing off a tab and dropping it elsewhere).
		/// </summary>
		[C1Description("C1DockingTab.AutoCreatedDockingTab", "Fired when a new C1DockingTab is automatically created in response to user actions (e.g. tearing off a tab and dropping it elsewhere).")]
		public event AutoCreatedDockingTabHandler AutoCreatedDockingTab;

		/// <summary>
		/// Occurs when the <see cref="Alignment"/> property is changed.
		/// </summary>
		[C1Description("C1DockingTab.AlignmentChanged", "Occurs when the Alignment property is changed.")]
		public event EventHandler AlignmentChanged;

		/// <summary>
		/// Occurs when the <see cref="AutoHiding"/> property is changed.
		/// </summary>
		[C1Description("C1DockingTab.AutoHidingChanged", "Occurs when the AutoHiding property is changed.")]
		public event EventHandler AutoHidingChanged;

		/// <summary>
		/// Occurs when the <see cref="CanAutoHide"/> property is changed.
		/// </summary>
		[C1Description("C1DockingTab.CanAutoHideChanged", "Occurs when the CanAutoHide property is changed.")]
		public event EventHandler CanAutoHideChanged;

		/// <summary>
		/// Occurs when the <see cref="CanCloseTabs"/> property is changed.
		/// </summary>
		[C1Description("C1DockingTab.CanCloseTabsChanged", "Occurs when the CanCloseTabs property is changed.")]
		public event EventHandler CanCloseTabsChanged;

		/// <summary>
		/// Occurs when the <see cref="ShowTabs"/> property is changed.
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1DockingTab.ShowTabsChanged", "Occurs when the ShowTabs property is changed.")]
		public event EventHandler ShowTabsChanged;

		/// <summary>
		/// Occurs when the <see cref="ShowTabList"/> property is changed.
		/// </summary>
		[C1Description("C1DockingTab.ShowTablistChanged", "Occurs when the ShowTabList property is changed.")]
		public event EventHandler ShowTablistChanged;

		/// <summary>
		/// Occurs when the <see cref="CanMoveTabs"/> property is changed.
		/// </summary>
		[C1Description("C1DockingTab.CanMoveTabsChanged", "Occurs when the CanMoveTabs property is changed.")]
		public event EventHandler CanMoveTabsChanged;

		/// <summary>
		/// Allows to override the standard drawing of the tabs with custom drawing.
		/// </summary>
		[C1Description("C1DockingTab.DrawTab", "Allows to override the standard drawing of the tabs with custom drawing.")]
		public event DrawTabEventHandler DrawTab;

		/// <summary>
		/// Occurs when the <see cref="HotTrack"/> property is changed.
		/// </summary>
		[C1Description("C1DockingTab.HotTrackChanged", "Occurs when the HotTrack property is changed.")]
		public event EventHandler HotTrackChanged;
		/// <summary>
		/// Occurs when the <see cref="Indent"/> property is changed.
		/// </summary>
		[C1Description("C1DockingTab.IndentChanged", "Occurs when the Indent property is changed.")]
		public event EventHandler IndentChanged;
		/// <summary>
		/// Occurs when the <see cref="ItemSize"/> property is changed.
		/// </summary>
		[C1Description("C1DockingTab.ItemSizeChanged", "Occurs when the ItemSize property is changed.")]
		public event EventHandler ItemSizeChanged;
		/// <summary>
		/// Allows to arbitrarily change the size of the tabs.
		/// </summary>
		[C1Description("C1DockingTab.MeasureTab", "Allows to arbitrarily change the size of the tabs.")]
		public event MeasureTabEventHandler MeasureTab;
		/// <summary>
		/// Occurs when the <see cref="MultiLine"/> property is changed.
		/// </summary>
		[C1Description("C1DockingTab.MultiLineChanged", "Occurs when the MultiLine property is changed.")]
		public event EventHandler MultiLineChanged;
		/// <summary>
		/// Occurs when the <see cref="Padding"/> property is changed.
		/// </summary>
		[C1Description("C1DockingTab.PaddingChanged", "Occurs when the Padding property is changed.")]
		public event EventHandler PaddingChanged;
		/// <summary>
		/// Event fired when the index of the currently selected page is about to change. Allows to cancel the change.
		/// </summary>
		[C1Description("C1DockingTab.SelectedIndexChanging", "Event fired when the index of the currently selected page is about to change. Allows to cancel the change.")]
		public event SelectedIndexChangingEventHandler SelectedIndexChanging;
		/// <summary>
		/// Occurs when the <see cref="SelectedIndex"/> property is changed.
		/// </summary>
		[C1Description("C1DockingTab.SelectedIndexChanged", "Occurs when the SelectedIndex property is changed.")]
		public event EventHandler SelectedIndexChanged;
		/// <summary>
		/// Event fired when the <see cref="SelectedTab"/> is changed.
		/// </summary>
		[C1Description("C1DockingTab.SelectedTabChanged", "Event fired when the SelectedTab is changed.")]
		public event EventHandler SelectedTabChanged;
		/// <summary>
		/// Occurs when the <see cref="ShowSingleTab"/> property is changed.
		/// </summary>
		[C1Description("C1DockingTab.ShowSingleTabChanged", "Occurs when the ShowSingleTab property is changed.")]
		public event EventHandler ShowSingleTabChanged;
		/// <summary>
		/// Occurs when the <see cref="ShowCaption"/> property is changed.
		/// </summary>
		[C1Description("C1DockingTab.ShowCaptionChanged", "Occurs when the ShowCaption property is changed.")]
		public event EventHandler ShowCaptionChanged;
		/// <summary>
		/// Occurs when the <see cref="TabLook"/> property is changed.
		/// </summary>
		[C1Description("C1DockingTab.TabLookChanged", "Occurs when the TabLook property is changed.")]
		public event EventHandler TabLookChanged;
		/// <summary>
		/// Occurs when the <see cref="TabLayout"/> property is changed.
		/// </summary>
		[C1Description("C1DockingTab.TabLayoutChanged", "Occurs when the TabLayout property is changed.")]
		public event EventHandler TabLayoutChanged;
		/// <summary>
		/// Event fired when the currently selected page is about to be closed by the user. Allows to cancel closing the page.
		/// </summary>
		[C1Description("C1DockingTab.TabPageClosing", "Event fired when the currently selected page is about to be closed by the user. Allows to cancel closing the page.")]
		public event TabPageCancelEventHandler TabPageClosing;
		/// <summary>
		/// Event fired after a page has been closed.
		/// </summary>
		[C1Description("C1DockingTab.TabPageClosed", "Event fired after a page has been closed.")]
		public event TabPageEventHandler TabPageClosed;
		/// <summary>
		/// Occurs when the <see cref="TabSizeMode"/> property is changed.
		/// </summary>
		[C1Description("C1DockingTab.TabSizeModeChanged", "Occurs when the TabSizeMode property is changed.")]
		public event EventHandler TabSizeModeChanged;
		/// <summary>
		/// Occurs when the <see cref="AlignTabs"/> property is changed.
		/// </summary>
		[C1Description("C1DockingTab.AlignTabsChanged", "Occurs when the AlignTabs property is changed.")]
		public event EventHandler AlignTabsChanged;
		/// <summary>
		/// Occurs when the <see cref="TabStyle"/> property is changed.
		/// </summary>
		[C1Description("C1DockingTab.TabStyleChanged", "Occurs when the TabStyle property is changed.")]
		public event EventHandler TabStyleChanged;
		/// <summary>
		/// Occurs when the <see cref="Floating"/> property is changed.
		/// </summary>
		[C1Description("C1DockingTab.FloatingChanged", "Occurs when the Floating property is changed.")]
		public event EventHandler FloatingChanged;
		/// <summary>
		/// Occurs when the <see cref="RightToLeftLayout"/> property is changed.
		/// </summary>
		[C1Description("C1DockingTab.RightToLeftLayoutChanged", "Occurs when the RightToLeftLayout property is changed.")]
		public event EventHandler RightToLeftLayoutChanged;
		/// <summary>
		/// Occurs when the <see cref="VisualStyle"/> property has changed.
		/// </summary>
		[C1Description("C1DockingTab.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
		public event EventHandler VisualStyleChanged;
		/// <summary>
		/// Occurs when the tab is moved by the user
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DockingTab.TabPageMoved", "Occurs when the tab is moved by the user")]
		public event TabPageMovedEventHandler TabPageMoved;
		#endregion

		#region properties

		/// <summary>
		/// Gets the shared list of controls that are excluded from layout.
		/// </summary>
		public static List<Control> LayoutExclude
		{
			get { return s_layoutExclude; }
		}

		private StringAlignment? _tabTextAlignment;

		/// <summary>
		/// Gets or sets a value that specifies the alignment of a text shown on the tab.
		/// </summary>
		/// <value>The value of tab text alignment.<see cref="StringAlignment"/>
		/// </value>
		[Localizable(true)]
		[C1Category("Appearance")]
		[C1Description("C1DockingTab.TabTextAlignment", "Gets or sets a value that specifies the alignment of a text shown on the tab.")]
		public StringAlignment TabTextAlignment
		{
			// A null backing field means "not set". The getter reports Near, and ShouldSerialize
			// keeps the default out of designer code.
			get { return _tabTextAlignment.GetValueOrDefault(StringAlignment.Near); }
			set
			{
				if (_tabTextAlignment != value)
				{
					_tabTextAlignment = value;
					RefreshLayout(false, false);
				}
			}
		}

		internal bool ShouldSerializeTabTextAlignment()
		{
			return _tabTextAlignment != null;
		}

		internal void ResetTabTextAlignment()
		{
			if (_tabTextAlignment != null)
			{
				// Reset returns to the unset state and relays out only if a value had actually
				// been set.
				_tabTextAlignment = null;
				RefreshLayout(false, false);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether tabs should display focus rectangles.
		/// </summary>
		[C1Description("C1DockingTab.TabsShowFocusCues", "Gets or sets a value indicating whether tabs should display focus rectangles.")]
		[C1Category("Appearance")]
		[DefaultValue(true)]
		public bool TabsShowFocusCues
		{
			get { return _tabsShowFocusCues; }
			set
			{
				if (_tabsShowFocusCues != value)
				{
					_tabsShowFocusCues = value;
					Invalidate(_tabsArea);
				}
			}
		}

		/// <summary>
		/// Gets or sets position of close box.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1DockingTab.CloseBox", "Gets or sets position of close box.")]
		[DefaultValue(CloseBoxPositionEnum.Default)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public CloseBoxPositionEnum CloseBox
		{
			get { return _closeBox; }
			set
			{
				if (_closeBox != value)
				{
					_closeBox = value;
					// Pages are closable only when closing is enabled, and either the close box
					// uses the default position or the control is unlocked.
					_pages.SetPageClosable(_canCloseTabs && (CloseBox == CloseBoxPositionEnum.Default || !_locked));
					PerformLayout();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets modifier key which, if pressed, will prevent the floating control
		/// from docking when it is moved around at runtime.
		/// </summary>
		/// <remarks>
		/// The property's value must contain either the Ctrl, Shift, or Alt modifier keys,
		/// or none at all. Takes no effect if <see cref="Floating"/> is false.
		/// </remarks>
		[C1Category("Behavior")]
		[C1Description("C1DockingTab.DockPreventModifierKey", "Gets or sets modifier key which, if pressed, will prevent the floating control from docking when it is moved around at runtime.")]
		[DefaultValue(Keys.None)]
		[Editor(typeof(ModifierKeysEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ModifierKeysConverter))]
		public Keys DockPreventModifierKey
		{
			get { return _dockPreventModifierKey; }
			set
			{
				// Any bit outside Alt, Control and Shift is rejected. For example Keys.Control |
				// Keys.Shift passes, while Keys.Control | Keys.A throws.
				if ((value & ~(Keys.Alt | Keys.Control | Keys.Shift)) != 0)
					throw new ArgumentException(Strings.OnlyModifierKeysAllowed);
				_dockPreventModifierKey = value;
			}
		}

		/// <summary>
		/// Gets or sets the mode used to draw window outline while moving the window.
		/// </summary>
		[C1Category("Behavior")] [C1Description("C1DockingTab.OutlineMode", "Gets or sets the mode used to draw window outline while moving the window.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public static OutlineModeEnum OutlineMode
		{
			// A static property that forwards to FloatingDockForm, so a change affects every
			// instance.
			get { return FloatingDockForm.OutlineMode; }
			set { FloatingDockForm.OutlineMode = value; }
		}

		/// <summary>
		/// Always false.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(false)]
		public new bool TabStop
		{
			// The base TabStop is forced to false in InitializeControl. This override always
			// reports false and ignores assignments, so the designer cannot turn it on.
			get { return false; }
			set { }
		}

		/// <summary>
		/// Gets the collection of tab pages in this control.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DockingTab.TabPages", "Gets the collection of tab pages in this control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1DockingTabPages TabPages
		{
			get { return _pages; }
		}

		/// <summary>
		/// Gets or sets the currently selected page.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1DockingTab.SelectedTab", "Gets or sets the currently selected page.")]
		[Browsable(false)]
		public C1DockingTabPage SelectedTab
		{
			get
			{
				// Out-of-range indexes, negative or past the end after pages are removed, yield
				// null rather than throwing.
				if (_selectedIndex < 0)
					return null;
				if (_selectedIndex >= _pages.Count)
					return null;
				return _pages[_selectedIndex];
			}
			// If value is not in the collection, IndexOf gives -1, which SetSelectedIndexCore
			// receives as the new index.
			set { SelectedIndex = _pages.IndexOf(value); }
		}

		/// <summary>
		/// Gets or sets the index of the currently selected page.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DockingTab.SelectedIndex", "Gets or sets the index of the currently selected page.")]
		public int SelectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				// Reassigning the current index is a no-op, so no Changing or Changed events are
				// raised.
				if (_selectedIndex == value)
					return;
				SetSelectedIndexCore(value, false, true, true, false);
			}
		}

		protected void ResetSelectedIndex()
		{
			SelectedIndex = 0;
		}

		protected bool ShouldSerializeSelectedIndex()
		{
			// Index 0 is the implicit default chosen in EndInit, so only a later page needs to be
			// written by the designer.
			return SelectedIndex > 0;
		}

		/// <summary>
		/// Gets or sets the image list used to provide images to show on the control`s tabs.
		/// </summary>
		/// <value>The image list used to provide images to show on the control`s tabs.</value>
		[C1Description("C1DockingTab.ImageList", "Gets or sets the image list used to provide images to show on the control`s tabs.")]
		[C1Category("Appearance")]
		[DefaultValue(null)]
		public ImageList ImageList
		{
			get { return _imageList; }
			set
			{
				if (_imageList == value)
					return;
				// Each call creates an equal delegate, so removing the new instance detaches the
				// handler added earlier. The old list stops notifying this control once it is
				// replaced.
				EventHandler d = new EventHandler(this.OnImageListDisposed);
				if (_imageList != null)
					_imageList.Disposed -= d;
				_imageList = value;
				// Subscribing to Disposed lets the control react when the image list it uses is
				// disposed elsewhere.
				if (_imageList != null)
					_imageList.Disposed += d;
				RefreshLayout(false, false);
			}
		}

		#endregion
	}
}
