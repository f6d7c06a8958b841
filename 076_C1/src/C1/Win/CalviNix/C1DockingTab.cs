/*
 * Hosts C1DockingTabPage children under a measured tab strip, painted by a renderer chosen from
 * TabStyle, and shows only the selected page. Inside a CalviNixDock it adds splitter edges, an
 * auto-hide mode where tabs collapse into a strip and pages slide out in an AutoHidePanel, and
 * dragging tabs into FloatingTabForm windows. Setters store a value and call Refresh, which
 * reselects, then runs _UpdateContentRect (measure, tab area, layout, buttons, page bounds) and
 * repaints. While the _initCountMe counter is above zero, layout, refresh and painting return
 * early. A hover timer, a splitter drag controller and the layout save/restore helpers are static
 * and shared by every instance.
 */
namespace C1.Win.CalviNix {
    using System;
    using System.ComponentModel;
    using System.Collections;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;
    using C1.Win.CalviNix.Design;
    using App.Util;
    using App.Util.Localization;

    [Designer(typeof(C1DockingTabDesigner)),
    ToolboxItem(true),
    ToolboxBitmap(typeof(C1DockingTab), "C1DockingTab.bmp"),
    LicenseProvider(typeof(LicenseProvider))
    ]
    public partial class C1DockingTab : System.Windows.Forms.Control, ISupportInitialize, ICallerProvider, IRuntimeInfo
	{
		#region ** fields
		/// <summary>
		/// One timer serves every instance, so only one pending hover exists at a time. _hoverTab
		/// and _hoverTabIndex name the target, and OnHoverTimer clears both before acting.
		/// </summary>
		private static GuardedTimer _hoverTimer = null;
		private static C1DockingTab _hoverTab = null;
		private static int _hoverTabIndex = -1;
		/// <summary>
		/// Shared splitter drag helper. _StartSplitterDrag attaches it either to the host dock or
		/// to this control, depending on which edge is dragged.
		/// </summary>
		internal static SplitterGrip dockDragController = new SplitterGrip();
		/// <summary>
		/// Set when a splitter drag starts on an inner edge. OnResize of a docked tab consumes it
		/// once and calls UpdateTabPosition on the host dock.
		/// </summary>
		internal static bool undockPending = false;
		/// <summary>
		/// Image size used by _MeasureTabs when no ImageList is assigned. Larger page images still
		/// widen the slot.
		/// </summary>
		private static int _defaultImageSize = 16;
		private Assembly _callingAssembly = null;
		private string _supportInfo = null;
		private C1DockingTabPages _pages;
		/// <summary>
		/// -1 means no page is selected. In auto-hide mode, -1 also means the slide-out panel is
		/// closed.
		/// </summary>
		private int _selectedIndex;
		/// <summary>
		/// While initializing, _SetSelectedIndex parks the requested index here instead of applying
		/// it. EndInit applies it (negative becomes 0) and then resets the field to -1.
		/// </summary>
		private int _resumeSelectedIndex;
		private int _splitterWidth = 3;
		private bool _initializing = false;
		private bool _hostingPage = false;
		private bool _disposed = false;
		private Rectangle _noSwitchRect = Rectangle.Empty;
		/// <summary>
		/// Suspension counter incremented by BeginInit, BeginUpdate and around internal steps.
		/// While it is above zero, RefreshTabs, _UpdateContentRect and OnPaint return at once, so
		/// every increment needs a matching decrement.
		/// </summary>
		private int _initCountMe;
		/// <summary>
		/// Holds one TabRowRange per tab row. _LayoutTabs rebuilds it on each pass, and
		/// GetTabRowCol and _BringSelectedRowToFront read it.
		/// </summary>
		private ArrayList _tabRowList = new ArrayList();
		private ImageList _imageList = null;
		private DockingTabRendererBase _renderer;
		/// <summary>
		/// Thickness of one tab row across the strip. It is the largest measured tab, unless
		/// ItemSize.Height is positive, in which case it is that height.
		/// </summary>
		private int _tabHeight = 0;
		private bool _verticalTabs = false;
		private bool _canMoveTabs = false;
		private bool _hotTrack;
		private int _hotIdx = -1;
		/// <summary>
		/// The default works out to (6, 3), the value ShouldSerializePadding compares against. X
		/// pads along the text direction and Y across it, and the two swap for rotated text.
		/// </summary>
		private Point _padding = new Point(4 + 2, 1 + 2);
		private int _imageWidth;
		private TabAlignment _align = TabAlignment.Top;
		/// <summary>
		/// _dispRect is the page area left after the splitter margins and the tab strip are
		/// removed. _tabAreaRect is the strip itself and stays empty when no strip is shown.
		/// </summary>
		private Rectangle _dispRect;
		private Rectangle _tabAreaRect;
		private Rectangle _scrollLeftRect;
		private Rectangle _scrollRightRect;
		private Rectangle _closeRect;
		private Rectangle _listRect;
		private int _indent;
		private TabSizeModeEnum _tabSizeMode;
		private bool _multiLine = false;
		private bool _animate = true;
		/// <summary>
		/// Length reserved per strip button (scroll arrows, close, list) when _LayoutTabs,
		/// _AlignTabs, _FitTabs and _FillToEnd compute how much room tabs have.
		/// </summary>
		private int _buttonWidth;
		private bool _scrollActive = false;
		/// <summary>
		/// Number of tab rows from the last layout. RowCount reports it, and _CalcTabArea
		/// multiplies it by _tabHeight to size the strip.
		/// </summary>
		private int _tabFlow;
		private Size _itemSize;
		/// <summary>
		/// _firstTabIndex is the scroll offset (pages before it get empty rectangles).
		/// _lastTabIndex is the last page laid out. _lastTabClipped marks a final page shown only
		/// in part.
		/// </summary>
		private int _firstTabIndex;
		private int _lastTabIndex;
		private int _visibleTabCount;
		private bool _lastTabClipped;
		private bool _mouseOverScrollPrev = false;
		private bool _mouseOverScrollNext = false;
		private bool _mouseOverClose = false;
		private bool _mouseOverList = false;
		private bool _pendingAutoHiding;
		private ButtonLookFlags _buttonLook = ButtonLookFlags.Default;
		private ButtonLayoutEnum _buttonLayout = ButtonLayoutEnum.TextOnRight;
		/// <summary>
		/// Mouse-press flags set outside this section. While either is set, a left drag of more
		/// than 10 pixels starts BeginTabDrag, and _cancelMouseUp decides whether only the selected
		/// tab is torn off.
		/// </summary>
		private bool _cancelMouseDown = false;
		private bool _cancelMouseUp = false;
		private bool _floating = false;
		private bool _isDockControl = false;
		private CalviNixDock _hostDock;
		/// <summary>
		/// True when tabs are drawn as a normal strip with the selected page visible. False in
		/// auto-hide mode, where the control shrinks to a strip of tabs and pages slide out in
		/// _autoHidePanel.
		/// </summary>
		private bool _pinned;
		private bool _verticalDock;
		private AutoHidePanel _autoHidePanel;
		/// <summary>
		/// Length of the slide-out panel across the dock, taken from Width or Height on entering
		/// auto-hide and from the panel's current size whenever it closes, so a resized panel
		/// reopens at that size.
		/// </summary>
		private int _autoHideSize;
		private System.Windows.Forms.DockStyle _formerDockStyle;
		/// <summary>
		/// Bounds saved when entering auto-hide and restored by _UnlockHostSize.
		/// _OnAutoHidePanelSizeChanged overwrites the size when the host dock holds only this
		/// control.
		/// </summary>
		private Rectangle _hostBoundsBeforeDocking;
		private Rectangle _hoverTabBounds;
		private Point _dragMouseStartPos;
		private StringAlignment _tabsAlign;
		private C1DockingTab _creatorDockingTab;
		private UIStrings _uiStrings;
		private TabContextMenuController _contextMenuController;
		private bool _showToolTips = false;
		private bool _showSingleTab = true;
		private bool _canCloseTabs = false;
		private bool _showCaption = false;
		private bool _showList;
		private bool _canAutoHide = false;
		private bool _acceptsFocus = true;
		private bool _detachedCopy = false;
		private bool _acceptsCtrlTab = true;
		private bool _tabAreaBorder = false;
		/// <summary>
		/// 1000 is a sentinel meaning "use the renderer's default spacing". TabsSpacing stores it
		/// back whenever the requested value equals that default.
		/// </summary>
		private int _additionalTabSpacing = 1000;
		private int _tabAreaSpacing = 2;
		private bool _selectedTabBold = false;
		private Font _boldFont;
		private BorderStyle _borderStyle = BorderStyle.Fixed3D;
		private TabStyleEnum _style = TabStyleEnum.VS2003;
		/// <summary>
		/// Edge found under the cursor by the WM_NCHITTEST handling. OnMouseMove picks the resize
		/// cursor from it, and _StartSplitterDrag uses it for the drag.
		/// </summary>
		private SplitterEdge _draggingSplitter;
		private TabTextDirectionEnum _textDirection = TabTextDirectionEnum.Default;
		private Color _backgroundTabAreaColor = Color.Empty;
		/// <summary>
		/// Reentrancy guard. While a page slides into or out of the auto-hide panel, nested
		/// selection changes and slide requests return without doing anything.
		/// </summary>
		private bool _ignorePageSliding;
		private bool _layoutRestoreMark;
		/// <summary>
		/// Pages closed from this tab or from tabs it created are registered here on the root tab,
		/// so FindPageByName can still find them after they leave every TabPages collection.
		/// </summary>
		private ArrayList _newPages;
		#endregion ** fields

		#region ** static constructor
		/// <summary>
		/// The 500 ms interval is how long the cursor must rest on an auto-hide tab before
		/// OnHoverTimer selects it.
		/// </summary>
		static C1DockingTab()
		{
			_hoverTimer = new GuardedTimer();
			_hoverTimer.Interval = 500;
			_hoverTimer.Tick += new EventHandler(OnHoverTimer);
		}
		#endregion ** static constructor

		internal static bool UndockPending
		{
			get { return undockPending; }
			set { undockPending = value; }
		}

		#region ** contructor
		/// <summary>
		/// Order matters. _pages must exist before _VSInit, because _VSInit ends in
		/// _UpdateContentRect, which measures the pages. The context menu controller must exist
		/// before _VSInit calls UpdateLookAndFeel on it.
		/// </summary>
		private void _Initialize()
		{
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// The TabStop property declared further down hides the base one, always reports false
			// and ignores assignment.
			base.TabStop = false;
			_pages = new C1DockingTabPages(this);
			_autoHidePanel = new AutoHidePanel(this);
			_autoHidePanel.SizeChanged += new EventHandler(_OnAutoHidePanelSizeChanged);
			_contextMenuController = new TabContextMenuController(this);
			_boldFont = new Font(this.Font, FontStyle.Bold);
			_VSInit();
			_InitStrings();
		}

		/// <summary>
		/// Registers each tooltip string with its built-in default text. GetTooltipText compares
		/// against the same defaults to decide whether CalviNixHolder may supply the text.
		/// </summary>
		private void _InitStrings()
		{
			_uiStrings.AddInOrder(UIStringsEnum.DockingTabCloseTooltip, UiStrings.CloseText, UiStrings.CloseButtonTooltip);
			_uiStrings.AddInOrder(UIStringsEnum.DockingTabPinTooltip, UiStrings.AutoHideText, UiStrings.AutoHideButtonTooltip);
			_uiStrings.AddInOrder(UIStringsEnum.DockingTabScrollNextTooltip, UiStrings.ScrollRightText, UiStrings.ScrollRightTooltip);
			_uiStrings.AddInOrder(UIStringsEnum.DockingTabScrollPrevTooltip, UiStrings.ScrollLeftText, UiStrings.ScrollLeftTooltip);
			_uiStrings.AddInOrder(UIStringsEnum.DockingTabListTooltip, UiStrings.TabListText, UiStrings.TabListButtonTooltip);
		}
		#endregion contructor

		#region ** implement ISupportInitialize

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Assembly GetCallingAssembly()
		{
			return _callingAssembly;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetRuntimeSupportInfo()
		{
			return _supportInfo;
		}

		void ISupportInitialize.BeginInit()
		{
			// Raising the counter keeps layout and painting suspended until EndInit, and
			// _initializing makes _SetSelectedIndex and AutoHiding park their values.
			_initializing = true;
			_initCountMe++;
		}

		void ISupportInitialize.EndInit()
		{
			// Steps run in order. The parent type is checked first so _isDockControl is current,
			// then the parked index is applied with force, then the strip scrolls to it. Last, the
			// pending AutoHiding is applied, since ToggleAutoHide needs both the docking state and
			// a selection.
			_initializing = false;
			_initCountMe--;
			_CheckForIsDockControl();
			if (_resumeSelectedIndex < 0)
				_resumeSelectedIndex = 0;
			_SetSelectedIndex(_resumeSelectedIndex, true, false, true);
			_resumeSelectedIndex = -1;
			if (_scrollActive)
				ScrollToSelectedTab();
			// a value set during initialization takes effect only now
			AutoHiding = _pendingAutoHiding;
		}
		#endregion ** implement ISupportInitialize

		#region ** events

		/// <summary>
		/// Raised at the end of every RefreshTabs call that is not suppressed by the counter or by
		/// disposal.
		/// </summary>
		private EventHandler _layoutUpdated;

		internal event EventHandler LayoutUpdated
		{
			add { _layoutUpdated += value; }
			remove { _layoutUpdated -= value; }
		}

		private AutoCreatedDockingTabHandler _newDockingTabCreated;

		[C1Description("C1DockingTab.AutoCreatedDockingTab", "Fired when a new C1DockingTab is automatically created in response to user actions (e.g. tearing off a tab and dropping it elsewhere).")]
		public event AutoCreatedDockingTabHandler AutoCreatedDockingTab
		{
			add { _newDockingTabCreated = (AutoCreatedDockingTabHandler)System.Delegate.Combine(_newDockingTabCreated, value); }
			remove { _newDockingTabCreated = (AutoCreatedDockingTabHandler)System.Delegate.Remove(_newDockingTabCreated, value); }
		}

		private EventHandler _alignmentChanged;

		[C1Description("C1DockingTab.AlignmentChanged", "Occurs when the Alignment property is changed.")]
		public event EventHandler AlignmentChanged
		{
			add { _alignmentChanged = (EventHandler)System.Delegate.Combine(_alignmentChanged, value); }
			remove { _alignmentChanged = (EventHandler)System.Delegate.Remove(_alignmentChanged, value); }
		}

		private EventHandler _autoHidingChanged;

		[C1Description("C1DockingTab.AutoHidingChanged", "Occurs when the AutoHiding property is changed.")]
		public event EventHandler AutoHidingChanged
		{
			add { _autoHidingChanged = (EventHandler)System.Delegate.Combine(_autoHidingChanged, value); }
			remove { _autoHidingChanged = (EventHandler)System.Delegate.Remove(_autoHidingChanged, value); }
		}

		private EventHandler _canAutoHideChanged;

		[C1Description("C1DockingTab.CanAutoHideChanged", "Occurs when the CanAutoHide property is changed.")]
		public event EventHandler CanAutoHideChanged
		{
			add { _canAutoHideChanged = (EventHandler)System.Delegate.Combine(_canAutoHideChanged, value); }
			remove { _canAutoHideChanged = (EventHandler)System.Delegate.Remove(_canAutoHideChanged, value); }
		}

		private EventHandler _canCloseTabsChanged;

		[C1Description("C1DockingTab.CanCloseTabsChanged", "Occurs when the CanCloseTabs property is changed.")]
		public event EventHandler CanCloseTabsChanged
		{
			add { _canCloseTabsChanged = (EventHandler)System.Delegate.Combine(_canCloseTabsChanged, value); }
			remove { _canCloseTabsChanged = (EventHandler)System.Delegate.Remove(_canCloseTabsChanged, value); }
		}

		private EventHandler _showTabListChanged;

		[C1Description("C1DockingTab.ShowTabListChanged", "Occurs when the ShowTabList property is changed.")]
		public event EventHandler ShowTablistChanged
		{
			add { _showTabListChanged = (EventHandler)System.Delegate.Combine(_showTabListChanged, value); }
			remove { _showTabListChanged = (EventHandler)System.Delegate.Remove(_showTabListChanged, value); }
		}

		private EventHandler _canMoveTabsChanged;

		[C1Description("C1DockingTab.CanMoveTabsChanged", "Occurs when the CanMoveTabs property is changed.")]
		public event EventHandler CanMoveTabsChanged
		{
			add { _canMoveTabsChanged = (EventHandler)System.Delegate.Combine(_canMoveTabsChanged, value); }
			remove { _canMoveTabsChanged = (EventHandler)System.Delegate.Remove(_canMoveTabsChanged, value); }
		}

		private DrawTabEventHandler _drawTab;

		[C1Description("C1DockingTab.DrawTab", "Allows to override the standard drawing of the tabs with custom drawing.")]
		public event DrawTabEventHandler DrawTab
		{
			add { _drawTab = (DrawTabEventHandler)System.Delegate.Combine(_drawTab, value); }
			remove { _drawTab = (DrawTabEventHandler)System.Delegate.Remove(_drawTab, value); }
		}

		private EventHandler _hotTrackChanged;

		[C1Description("C1DockingTab.HotTrackChanged", "Occurs when the HotTrack property is changed.")]
		public event EventHandler HotTrackChanged
		{
			add { _hotTrackChanged = (EventHandler)System.Delegate.Combine(_hotTrackChanged, value); }
			remove { _hotTrackChanged = (EventHandler)System.Delegate.Remove(_hotTrackChanged, value); }
		}

		private EventHandler _indentChanged;

		[C1Description("C1DockingTab.IndentChanged", "Occurs when the Indent property is changed.")]
		public event EventHandler IndentChanged
		{
			add { _indentChanged = (EventHandler)System.Delegate.Combine(_indentChanged, value); }
			remove { _indentChanged = (EventHandler)System.Delegate.Remove(_indentChanged, value); }
		}

		private EventHandler _itemSizeChanged;

		[C1Description("C1DockingTab.ItemSizeChanged", "Occurs when the ItemSize property is changed.")]
		public event EventHandler ItemSizeChanged
		{
			add { _itemSizeChanged = (EventHandler)System.Delegate.Combine(_itemSizeChanged, value); }
			remove { _itemSizeChanged = (EventHandler)System.Delegate.Remove(_itemSizeChanged, value); }
		}

		private MeasureTabEventHandler _measureTab;

		[C1Description("C1DockingTab.MeasureTab", "Allows to arbitrarily change the size of the tabs.")]
		public event MeasureTabEventHandler MeasureTab
		{
			add { _measureTab = (MeasureTabEventHandler)System.Delegate.Combine(_measureTab, value); }
			remove { _measureTab = (MeasureTabEventHandler)System.Delegate.Remove(_measureTab, value); }
		}

		private EventHandler _multiLineChanged;

		[C1Description("C1DockingTab.MultiLineChanged", "Occurs when the MultiLine property is changed.")]
		public event EventHandler MultiLineChanged
		{
			add { _multiLineChanged = (EventHandler)System.Delegate.Combine(_multiLineChanged, value); }
			remove { _multiLineChanged = (EventHandler)System.Delegate.Remove(_multiLineChanged, value); }
		}

		private EventHandler _paddingChanged;

		[C1Description("C1DockingTab.PaddingChanged", "Occurs when the Padding property is changed.")]
		public new event EventHandler PaddingChanged
		{
			add { _paddingChanged = (EventHandler)System.Delegate.Combine(_paddingChanged, value); }
			remove { _paddingChanged = (EventHandler)System.Delegate.Remove(_paddingChanged, value); }
		}

		private SelectedIndexChangingEventHandler _selectedIndexChanging;

		[C1Description("C1DockingTab.SelectedIndexChanging", "Event fired when the index of the currently selected page is about to change. Allows to cancel the change.")]
		public event SelectedIndexChangingEventHandler SelectedIndexChanging
		{
			add { _selectedIndexChanging += value; }
			remove { _selectedIndexChanging -= value; }
		}

		private EventHandler _selectedIndexChanged;

		[C1Description("C1DockingTab.SelectedIndexChanged", "Occurs when the SelectedIndex property is changed.")]
		public event EventHandler SelectedIndexChanged
		{
			add { _selectedIndexChanged += value; }
			remove { _selectedIndexChanged -= value; }
		}

		private EventHandler _showToolTipsChanged;

		[C1Description("C1DockingTab.ShowToolTipsChanged", "Occurs when the ShowToolTips property is changed.")]
		public event EventHandler ShowToolTipsChanged
		{
			add { _showToolTipsChanged = (EventHandler)System.Delegate.Combine(_showToolTipsChanged, value); }
			remove { _showToolTipsChanged = (EventHandler)System.Delegate.Remove(_showToolTipsChanged, value); }
		}

		private EventHandler _showSingleTabChanged;

		[C1Description("C1DockingTab.ShowSingleTabChanged", "Occurs when the ShowSingleTab property is changed.")]
		public event EventHandler ShowSingleTabChanged
		{
			add { _showSingleTabChanged = (EventHandler)System.Delegate.Combine(_showSingleTabChanged, value); }
			remove { _showSingleTabChanged = (EventHandler)System.Delegate.Remove(_showSingleTabChanged, value); }
		}

		private EventHandler _showCaptionChanged;

		[C1Description("C1DockingTab.ShowCaptionChanged", "Occurs when the ShowCaption property is changed.")]
		public event EventHandler ShowCaptionChanged
		{
			add { _showCaptionChanged = (EventHandler)System.Delegate.Combine(_showCaptionChanged, value); }
			remove { _showCaptionChanged = (EventHandler)System.Delegate.Remove(_showCaptionChanged, value); }
		}

		private EventHandler _tabLookChanged;

		[C1Description("C1DockingTab.TabLookChanged", "Occurs when the TabLook property is changed.")]
		public event EventHandler TabLookChanged
		{
			add { _tabLookChanged = (EventHandler)System.Delegate.Combine(_tabLookChanged, value); }
			remove { _tabLookChanged = (EventHandler)System.Delegate.Remove(_tabLookChanged, value); }
		}

		private EventHandler _tabLayoutChanged;

		[C1Description("C1DockingTab.TabLayoutChanged", "Occurs when the TabLayout property is changed.")]
		public event EventHandler TabLayoutChanged
		{
			add { _tabLayoutChanged = (EventHandler)System.Delegate.Combine(_tabLayoutChanged, value); }
			remove { _tabLayoutChanged = (EventHandler)System.Delegate.Remove(_tabLayoutChanged, value); }
		}

		private TabPageCancelEventHandler _tabPageClosing;

		[C1Description("C1DockingTab.TabPageClosing", "Event fired when the currently selected page is about to be closed by the user. Allows to cancel closing the page.")]
		public event TabPageCancelEventHandler TabPageClosing
		{
			add { _tabPageClosing = (TabPageCancelEventHandler)System.Delegate.Combine(_tabPageClosing, value); }
			remove { _tabPageClosing = (TabPageCancelEventHandler)System.Delegate.Remove(_tabPageClosing, value); }
		}

		private TabPageEventHandler _tabPageClosed;

		[C1Description("C1DockingTab.TabPageClosed", "Event fired after a page has been closed.")]
		public event TabPageEventHandler TabPageClosed
		{
			add { _tabPageClosed = (TabPageEventHandler)System.Delegate.Combine(_tabPageClosed, value); }
			remove { _tabPageClosed = (TabPageEventHandler)System.Delegate.Remove(_tabPageClosed, value); }
		}

		private EventHandler _tabSizeModeChanged;

		[C1Description("C1DockingTab.TabSizeModeChanged", "Occurs when the TabSizeMode property is changed.")]
		public event EventHandler TabSizeModeChanged
		{
			add { _tabSizeModeChanged = (EventHandler)System.Delegate.Combine(_tabSizeModeChanged, value); }
			remove { _tabSizeModeChanged = (EventHandler)System.Delegate.Remove(_tabSizeModeChanged, value); }
		}

		private EventHandler _alignTabsChanged;

		[C1Description("C1DockingTab.AlignTabsChanged", "Occurs when the AlignTabs property is changed.")]
		public event EventHandler AlignTabsChanged
		{
			add { _alignTabsChanged = (EventHandler)System.Delegate.Combine(_alignTabsChanged, value); }
			remove { _alignTabsChanged = (EventHandler)System.Delegate.Remove(_alignTabsChanged, value); }
		}

		private EventHandler _styleChanged;

		[C1Description("C1DockingTab.TabStyleChanged", "Occurs when the TabStyle property is changed.")]
		public event EventHandler TabStyleChanged
		{
			add { _styleChanged = (EventHandler)System.Delegate.Combine(_styleChanged, value); }
			remove { _styleChanged = (EventHandler)System.Delegate.Remove(_styleChanged, value); }
		}

		private EventHandler _floatingChanged;

		[C1Description("C1DockingTab.FloatingChanged", "Occurs when the Floating property is changed.")]
		public event EventHandler FloatingChanged
		{
			add { _floatingChanged = (EventHandler)System.Delegate.Combine(_floatingChanged, value); }
			remove { _floatingChanged = (EventHandler)System.Delegate.Remove(_floatingChanged, value); }
		}
		#endregion ** events

		#region ** public properties
		[SRCategory("Behavior")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("C1DockingTab.OutlineMode", "Gets or sets the mode used to draw window outline while moving the window.")]
		public static OutlineModeEnum OutlineMode
		{
			// Static and stored on FloatingTabForm, so a value set through any instance applies to
			// all of them.
			get { return FloatingTabForm.OutlineMode; }
			set { FloatingTabForm.OutlineMode = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(false)]
		[Browsable(false)]
		public new bool TabStop
		{
			get { return false; }
			set { }
		}

		[SRCategory("Behavior")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1DockingTab.TabPages", "Gets the collection of tab pages in this control.")]
		public C1DockingTabPages TabPages
		{
			get { return _pages; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1DockingTab.SelectedTab", "Gets or sets the currently selected page.")]
		public C1DockingTabPage SelectedTab
		{
			get
			{
				// An index outside the page range, including -1, yields null instead of throwing.
				if (_selectedIndex < 0 || _selectedIndex >= _pages.Count)
					return null;
				return _pages[_selectedIndex];
			}
			set
			{
				// IndexOf returns -1 for null or for a page from another control, so such an
				// assignment clears the selection.
				SelectedIndex = _pages.IndexOf(value);
			}
		}

		[SRCategory("Behavior")]
		[DefaultValue(-1)]
		[C1Description("C1DockingTab.SelectedIndex", "Gets or sets the index of the currently selected page.")]
		public int SelectedIndex
		{
			get
			{
				return _selectedIndex;
			}
			set
			{
				// The call is not forced, so the same index is a no-op and a handler can cancel
				// the change. A hidden tab is redirected to the nearest visible one, a disabled
				// page makes the assignment ignored, and events fire only when the index really
				// changes.
				_SetSelectedIndex(value, false, true, true);
			}
		}

		[DefaultValue(null)]
		[C1Description("C1DockingTab.ImageList", "Gets or sets the image list used to provide images to show on the control’s tabs.")]
		[SRCategory("Appearance")]
		public ImageList ImageList
		{
			get { return _imageList; }
			set
			{
				if (_imageList == value)
					return;
				// A new delegate with the same target and method removes the earlier subscription.
				// Disposing the image list then clears the reference through _OnImageListDisposed.
				EventHandler onDispose = new EventHandler(_OnImageListDisposed);
				if (_imageList != null) _imageList.Disposed -= onDispose;
				_imageList = value;
				if (_imageList != null) _imageList.Disposed += onDispose;
				Refresh();
			}
		}

		[SRCategory("Appearance")]
		[C1Description("C1DockingTab.TabLook", "Gets or sets the look of the tabs (whether to show text, image or both).")]
		[DefaultValue(ButtonLookFlags.Default)]
		public ButtonLookFlags TabLook
		{
			get { return _buttonLook; }
			set
			{
				_buttonLook = value;
				OnTabLookChanged(EventArgs.Empty);
				Refresh();
			}
		}

		[C1Description("C1DockingTab.TabLayout", "Gets or sets the layout of text and images on the tabs.")]
		[SRCategory("Appearance")]
		[DefaultValue(ButtonLayoutEnum.TextOnRight)]
		public ButtonLayoutEnum TabLayout
		{
			get { return _buttonLayout; }
			set
			{
				_buttonLayout = value;
				OnTabLayoutChanged(EventArgs.Empty);
				Refresh();
			}
		}

		[SRCategory("Appearance")]
		[C1Description("C1DockingTab.Padding", "Gets or sets the amount of space around images and text shown on the tabs.")]
		public new Point Padding
		{
			get { return _padding; }
			set
			{
				_padding = value;
				OnPaddingChanged(EventArgs.Empty);
				Refresh();
			}
		}

		protected bool ShouldSerializePadding()
		{
			// Matches the field's initial value: 4 + 2 = 6 and 1 + 2 = 3.
			return (_padding.X != 6 || _padding.Y != 3);
		}

		[SRCategory("Appearance")]
		[C1Description("C1DockingTab.Alignment", "Gets or sets the area of the control (top, bottom, left or right) where the tabs are aligned.")]
		[DefaultValue(TabAlignment.Top)]
		public TabAlignment Alignment
		{
			get { return _align; }
			set
			{
				_align = value;
				// Left and Right alignment make the strip vertical. Measuring, layout and
				// hit-testing branch on this flag.
				_verticalTabs = (_align == TabAlignment.Left || _align == TabAlignment.Right);
				OnAlignmentChanged(EventArgs.Empty);
				Refresh();
			}
		}

		[DefaultValue(TabSizeModeEnum.Normal)]
		[C1Description("C1DockingTab.TabSizeMode", "Gets or sets the way in which the tabs are sized.")]
		[SRCategory("Appearance")]
		public TabSizeModeEnum TabSizeMode
		{
			get { return _tabSizeMode; }
			set
			{
				_tabSizeMode = value;
				// Resizing changes which tabs fit, so scrolling restarts at the first tab.
				_firstTabIndex = 0;
				OnTabSizeModeChanged(EventArgs.Empty);
				Refresh();
			}
		}

		[DefaultValue(false)]
		[C1Description("C1DockingTab.CanMoveTabs", "Gets or sets a value indicating whether the end user can rearrange tabs by dragging them around at runtime.")]
		[SRCategory("Behavior")]
		public bool CanMoveTabs
		{
			get { return _canMoveTabs; }
			set
			{
				if (_canMoveTabs != value)
				{
					_canMoveTabs = value;
					OnCanMoveTabsChanged(EventArgs.Empty);
				}
			}
		}

		[C1Description("C1DockingTab.HotTrack", "Gets or sets a value indicating whether the control's tabs change in appearance when the mouse passes over them.")]
		[SRCategory("Behavior")]
		[DefaultValue(false)]
		public bool HotTrack
		{
			get { return _hotTrack; }
			set
			{
				_hotTrack = value;
				OnHotTrackChanged(EventArgs.Empty);
			}
		}

		[C1Description("C1DockingTab.AlignTabs", "Gets or sets the value indicating how tabs are aligned along the side of the page content area.")]
		[DefaultValue(StringAlignment.Near)]
		[SRCategory("Appearance")]
		public StringAlignment AlignTabs
		{
			get { return _tabsAlign; }
			set
			{
				_tabsAlign = value;
				OnAlignTabsChanged(EventArgs.Empty);
				Refresh();
			}
		}

		[C1Description("C1DockingTab.Animate", "Gets or sets a value indicating whether to use animation when showing or hiding the control.")]
		[DefaultValue(true)]
		[SRCategory("Behavior")]
		public bool Animate
		{
			get { return _animate; }
			set
			{
				if (_animate != value)
				{
					_animate = value;
				}
			}
		}

		[DefaultValue(false)]
		[C1Description("C1DockingTab.MultiLine", "Gets or sets a value indicating whether more than one row of tabs can be displayed.")]
		[SRCategory("Appearance")]
		public bool MultiLine
		{
			get { return _multiLine; }
			set
			{
				_multiLine = value;
				OnMultiLineChanged(EventArgs.Empty);
				_firstTabIndex = 0;
				Refresh();
			}
		}

		[SRCategory("Appearance")]
		[Browsable(false)]
		[C1Description("C1DockingTab.Text", "Gets the text of the currently selected tab (runtime-only).")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string Text
		{
			get 
			{ 
				int idx = _selectedIndex >= 0 ? _selectedIndex : 0 ;
				if (idx < _pages.Count)
					return _pages[idx].CaptionText;
				return string.Empty;
			}
			set
			{}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1DockingTab.TabCount", "Gets the number of pages in the control.")]
		public int TabCount
		{
			get { return _pages.Count; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1DockingTab.RowCount", "Gets the number of tab rows (runtime-only).")]
		public int RowCount
		{
			get { return _tabFlow; }
		}

		[C1Description("C1DockingTab.Indent", "Gets or sets the indentation of the first tab from the side of the control.")]
		[SRCategory("Appearance")]
		[DefaultValue(5)]
		public int Indent
		{
			get { return _indent; }
			set
			{
				if (_indent != value)
				{
					// Allowed range is 0 to a quarter of the current Width. For example, a
					// 200-pixel-wide control accepts 0 to 50 and throws for 51. A value equal to
					// the current one skips the check.
					if (value >= 0 && value <= this.Width / 4)
					{
						_indent = value;
						OnIndentChanged(EventArgs.Empty);
						Refresh();
					}
					else
						throw new ArgumentOutOfRangeException("Indent");
				}
			}
		}

		[C1Description("C1DockingTab.ItemSize", "Gets or sets the size of the tabs (if empty, the size is calculated automatically based on content).")]
		[SRCategory("Appearance")]
		public Size ItemSize
		{
			get { return _itemSize; }
			set
			{
                // Sizes that are negative or larger than the control throw. Size.Empty (0, 0)
                // means tabs are sized from their content, and ShouldSerializeItemSize skips it.
                if (value.Height < 0 || value.Width < 0 || value.Height > Height || value.Width > Width)
					throw new ArgumentOutOfRangeException("ItemSize");

				if (_itemSize.Height != value.Height || _itemSize.Width != value.Width)
				{
					_itemSize = value;
					OnItemSizeChanged(EventArgs.Empty);
					Refresh();
				}
			}
		}

		protected bool ShouldSerializeItemSize()
		{
		    return (!_itemSize.IsEmpty);
		}

		protected void ResetItemSize()
		{
			_itemSize = Size.Empty;
			OnItemSizeChanged(EventArgs.Empty);
			Refresh();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[C1Description("C1DockingTab.ScrollActive", "Gets the value indicating whether tabs scrolling arrows are currently shown (runtime-only).")]
		public bool ScrollActive
		{
			get { return _scrollActive; }
		}

		[DefaultValue(false)]
		[C1Description("C1DockingTab.AutoHiding", "Gets or sets the value indicating whether the pages of the tab control are in auto-hiding mode.")]
		[SRCategory("Behavior")]
		public bool AutoHiding
		{
			get { return !_pinned; }
			set
			{
				// AutoHiding reports !_pinned, so during initialization the requested value is
				// only remembered and EndInit applies it.
				if (_initializing)
				{
					_pendingAutoHiding = value;
					return;
				}
				// _pinned equal to value means the requested state differs from the current one.
				// The toggle happens only when docked in a CalviNixDock with at least one page
				// and CanAutoHide on; otherwise the assignment is ignored.
				if (value == _pinned && _isDockControl && TabCount > 0 && _canAutoHide)
					ToggleAutoHide();
			}
		}

		[SRCategory("Behavior")]
		[C1Description("C1DockingTab.ShowToolTips", "Gets or sets a value indicating whether the tool tip is shown when the mouse passes over the tab.")]
		[DefaultValue(false)]
		public bool ShowToolTips
		{
			get { return _showToolTips; }
			set
			{
				if (value != _showToolTips)
				{
					_showToolTips = value;
					OnShowToolTipsChanged(EventArgs.Empty);
				}
			}
		}

		[C1Description("C1DockingTab.ShowSingleTab", "Gets or sets a value indicating whether a tab will be shown when there is only one page in the control.")]
		[SRCategory("Behavior")]
		[DefaultValue(true)]
		public bool ShowSingleTab
		{
			get { return _showSingleTab; }
			set
			{
				if (_showSingleTab != value)
				{
					_showSingleTab = value;
					Refresh();
					OnShowSingleTabChanged(EventArgs.Empty);
				}
			}
		}

		[C1Description("C1DockingTab.CanCloseTabs", "Gets or sets a value indicating whether individual tab pages can be closed by the end user. If CanCloseTabs is true, a close icon appears either in the caption area (if ShowCaption is true), or in the tabs area otherwise.")]
		[SRCategory("Behavior")]
		[DefaultValue(false)]
		public bool CanCloseTabs
		{
			get { return _canCloseTabs; }
			set
			{
				if (_canCloseTabs != value)
				{
					_canCloseTabs = value;
					_pages.SetAllCanCloseTabs(_canCloseTabs);
					Refresh();
					OnCanCloseTabsChanged(EventArgs.Empty);
				}
			}
		}

		[C1Description("C1DockingTab.ShowCaption", "Gets or sets a value indicating whether caption is shown on the pages.")]
		[SRCategory("Behavior")]
		[DefaultValue(false)]
		public bool ShowCaption
		{
			get { return _showCaption; }
			set
			{
				if (_showCaption != value)
				{
					_showCaption = value;
					_pages.SetAllShowCaptions(_showCaption);
					Refresh();
					OnShowCaptionChanged(EventArgs.Empty);
				}
			}
		}

		[C1Description("C1DockingTab.CanAutoHide", "Gets or sets a value indicating whether the pages can auto-hide (if both CanAutoHide and ShowCaption are true, a pin icon appears in the caption area).")]
		[DefaultValue(false)]
		[SRCategory("Behavior")]
		public bool CanAutoHide
		{
			get { return _canAutoHide; }
			set
			{
				// Turning CanAutoHide off while in auto-hide mode first closes any open panel and
				// restores the docked bounds. Pages then get the Pinned or AutoHide mode only when
				// docked with the feature on, otherwise None.
				if (_canAutoHide != value)
				{
					if (!_pinned && !value)
					{
						if (_autoHidePanel.IsShown)
							SetAutoHideVisibility(false, true);
						_UnlockHostSize();
					}
				
					_canAutoHide = value;
					
					if (_canAutoHide && _isDockControl)
						_pages.SetAllPageModes(_pinned ? C1DockingTabPage.PinState.Pinned : C1DockingTabPage.PinState.AutoHide);
					else
						_pages.SetAllPageModes(C1DockingTabPage.PinState.None);
					
					Refresh();
					OnCanAutoHideChanged(EventArgs.Empty);
				}
			}
		}

		[DefaultValue(3)]
		[C1Description("C1DockingTab.SplitterWidth", "Gets or sets the width of automatic splitters drawn between pages of the control when page docking is enabled.")]
		[SRCategory("Appearance")]
		public int SplitterWidth
		{
			get { return _splitterWidth; }
			set
			{
				// Out-of-range values are ignored without error. The width must be positive and
				// below a quarter of Width, so a 40-pixel-wide control accepts 1 to 9.
				if (_splitterWidth != value && value > 0 && value < (Width / 4))
				{
					_splitterWidth = value;
					Refresh();
				}
			}
		}

		[C1Description("C1DockingTab.TextDirection", "Gets or sets the direction of the text drawn on the tabs.")]
		[DefaultValue(TabTextDirectionEnum.Default)]
		[SRCategory("Appearance")]
		public TabTextDirectionEnum TextDirection
		{
			get { return _textDirection; }
			set
			{
				if (_textDirection != value)
				{
					_textDirection = value;
					Refresh();
				}
			}
		}

		[C1Description("C1DockingTab.Dock", "Gets or sets the docking of the control in the parent container. Can be specified only for controls not parented in a CalviNixDock.")]
		[DefaultValue(DockStyle.None)]
		public new DockStyle Dock
		{
			get { return base.Dock; }
			set
			{
				if (base.Dock != value)
				{
					// Inside a CalviNixDock the dock positions the control, so only
					// DockStyle.None is accepted there.
					if (_isDockControl && value != DockStyle.None)
						throw new System.ArgumentException(UiStrings.DockingTabDockPropertyError);
					base.Dock = value;
				}
			}
		}

		[DefaultValue(BorderStyle.Fixed3D)]
		[C1Description("C1DockingTab.BorderStyle", "Indicates the border style for the DockingTab.")]
		[SRCategory("Appearance")]
		public BorderStyle BorderStyle
		{
			get { return _borderStyle; }
			set
			{
				if (_borderStyle != value)
				{
					_borderStyle = value;
					Refresh();
				}
			}
		}

		[Editor(typeof(EnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[SRCategory("Appearance")]
		[DefaultValue(TabStyleEnum.VS2003)]
		[C1Description("C1DockingTab.TabStyle", "Indicates the tab style for the DockingTab.")]
		public TabStyleEnum TabStyle
		{
			get { return _style; }
			set 
			{ 
				if (_style != value)
				{
					_style = value;
					// Rebuilding the renderer also recomputes layout and invalidates, since tab
					// origins, indents and spacing all come from the renderer.
					_VSInit();
					OnTabStyleChanged(EventArgs.Empty);
				}
			}
		}

		[DefaultValue(true)]
		[C1Description("C1DockingTab.TabsCanFocus", "Gets or sets a value indicating whether tabs can receive focus on mouse click.")]
		[SRCategory("Behavior")]
		public bool TabsCanFocus
		{
			get { return _acceptsFocus; }
			set
			{
				if (_acceptsFocus != value)
				{
					_acceptsFocus = value;
					// When tabs lose the ability to take focus while this control has it, focus
					// moves into the selected page's first tab-stop control.
					if (!_acceptsFocus && Focused)
						FocusSelectedTab(true);
				}
			}
		}

		[C1Description("C1DockingTab.AcceptsCtrlTab", "Gets or sets a value indicating whether the control handles Ctrl-Tab and Ctrl-Shift-Tab keys.")]
		[SRCategory("Behavior")]
		[DefaultValue(true)]
		public bool AcceptsCtrlTab
		{
			get { return _acceptsCtrlTab; }
			set { _acceptsCtrlTab = value; }
		}

		[Browsable(false)]
		[C1Description("C1DockingTab.CreatorDockingTab", "Gets the C1DockingTab which automatically created this instance in response to user actions.")]
		public C1DockingTab CreatorDockingTab
		{
			get { return _creatorDockingTab; }
		}

		[C1Description("C1DockingTab.TabAreaBackColor", "Gets or sets the background color for the tab area.")]
		[SRCategory("Appearance")]
		public Color TabAreaBackColor
		{
			// An empty stored color follows BackColor. Setting the effective value again is
			// ignored, so assigning the current BackColor while empty keeps it tracking BackColor.
			get { return _backgroundTabAreaColor.IsEmpty ? BackColor : _backgroundTabAreaColor; }
			set { if (value != TabAreaBackColor) { _backgroundTabAreaColor = value; OnBackColorChanged(EventArgs.Empty); } }
		}

		public void ResetTabAreaBackColor()
		{
			_backgroundTabAreaColor = Color.Empty;
			OnBackColorChanged(EventArgs.Empty);
		}

		protected internal bool ShouldSerializeTabAreaBackColor()
		{
			return (! _backgroundTabAreaColor.IsEmpty );
		}

		[C1Description("C1DockingTab.Floating", "Gets the value indicating whether the C1DockingTab is currently floating (runtime-only).")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Floating
		{
			get { return _floating; }
		}

		[C1Description("C1DockingTab.UIStrings", "Gets the array of user interface strings.")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		[SRCategory("Appearance")]
		public UIStrings UIStrings
		{
			get { return _uiStrings; }
		}

		protected bool ShouldSerializeUIStrings()
		{
		    bool serialize = _uiStrings.ShouldSerialize();
		    return serialize;
		}

		protected void ResetUIStrings()
		{
			_uiStrings.Reset();
		}

		[C1Description("C1DockingTab.TabAreaBorder", "Gets or sets the value indicating whether to draw border around the tab area.")]
		[SRCategory("Appearance")]
		[DefaultValue(false)]
		public bool TabAreaBorder
		{
			get { return _tabAreaBorder; }
			set
			{
				if (_tabAreaBorder != value)
				{
					_tabAreaBorder = value;
					Refresh();
				}
			}
		}

		[C1Description("C1DockingTab.TabsSpacing", "Gets or sets the distance between tabs (may be negative to overlap tabs).")]
		[SRCategory("Appearance")]
		public int TabsSpacing
		{
			get 
			{ 
				// The sentinel 1000 stands for the renderer default. Example: if the renderer
				// gives 2 and 2 is assigned, the field stores 1000, and later reads follow the
				// renderer.
				if (_additionalTabSpacing != 1000)
					return _additionalTabSpacing;
				return DefaultTabsSpacing;
			}
			set
			{
				if (_additionalTabSpacing != value)
				{
					_additionalTabSpacing = value == DefaultTabsSpacing ? (int)1000 : value;
					Refresh();
				}
			}
		}

		private bool ShouldSerializeTabsSpacing()
		{
			return (_additionalTabSpacing != (int)1000);
		}

		private void ResetTabsSpacing()
		{
			_additionalTabSpacing = 1000;
			Refresh();
		}

		private int DefaultTabsSpacing
		{
			// Depends on _tabHeight, so the value is only meaningful after _MeasureTabs has run.
			get { return _renderer.GetTabSpacing(_tabHeight); }
		}
		
		[SRCategory("Appearance")]
		[C1Description("C1DockingTab.TabAreaSpacing", "Gets or sets the spacing between the edge of the tab area and the tabs.")]
		[DefaultValue(2)]
		public int TabAreaSpacing
		{
			get { return _tabAreaSpacing; }
			set
			{
				if (_tabAreaSpacing != value)
				{
					_tabAreaSpacing = value;
					Refresh();
				}
			}
		}

		[DefaultValue(false)]
		[SRCategory("Appearance")]
		[C1Description("C1DockingTab.SelectedTabBold", "Gets or sets the value indicating whether to draw selected tab text with bold font.")]
		public bool SelectedTabBold
		{
			get { return _selectedTabBold; }
			set
			{
				if (_selectedTabBold != value)
				{
					_selectedTabBold = value;
					Refresh();
				}
			}
		}

		[SRCategory("Behavior")]
		[DefaultValue(false)]
		[C1Description("C1DockingTab.ShowTabList", "Gets or sets the value indicating whether to show a button with dropdown list of all tabs (ignored in multiline mode).")]
		public bool ShowTabList
		{
			get { return _showList; }
			set
			{
				// Page list buttons are switched on every page as well, so the flag is mirrored
				// into the pages before the repaint.
				if (_showList == value) return;
				_showList = value; 
				_pages.SetAllShowTabLists(_showList); 
				Refresh(); 
				OnShowTabListChanged(EventArgs.Empty);
			}
		}
		#endregion

		#region ** internal properties

		internal bool IsDesignMode
		{
			get { return base.DesignMode; }
		}

		internal bool IsInitializing
		{
			get { return _initializing; }
		}			

		/// <summary>
		/// Becomes true as soon as Dispose(true) starts, so the hover timer, resizing and layout
		/// can skip a control being torn down.
		/// </summary>
		internal bool IsDisposing
		{
			get { return _disposed; }
		}

		internal AutoHidePanel AutoHideSurface
		{
			get { return _autoHidePanel; }
		}

		internal Font BoldFont
		{
			get { return _boldFont; }
		}

		/// <summary>
		/// Exposes the press flag so other code can start or cancel the press state that
		/// OnMouseMove turns into a drag.
		/// </summary>
		internal bool MousePressedOnTab
		{
			get { return _cancelMouseDown; }
			set { _cancelMouseDown = value; }
		}

		internal Rectangle HoverTabBounds
		{
			get { return _hoverTabBounds; }
		}

		internal Rectangle TabStripBounds
		{
			get { return _tabAreaRect; }
		}

		internal bool IsDockedInCommandDock
		{
			get { return _isDockControl; }
		}
		
		internal bool IsHorizontalTabs
		{
			get { return !_verticalTabs; }
		}

		internal DockingTabRendererBase Renderer
		{
			get { return _renderer; }
		}

		internal bool IsPinned
		{
			get { return _pinned; }
		}

		internal bool IsDetachedCopy
		{
			get { return _detachedCopy; }
			set { _detachedCopy = value; }
		}

		internal CalviNixDock ParentCommandDock
		{
			get { return _hostDock; }
		}

		internal bool LayoutRestoreMark
		{
			get { return _layoutRestoreMark; }
			set { _layoutRestoreMark = value; }
		}

		internal Rectangle DockedBounds
		{
			get { return _hostBoundsBeforeDocking; }
		}

		internal C1DockingTab RootTab
		{
			// Follows CreatorDockingTab links to the first tab that was not auto-created.
			// SetCreatorTab already stores the root, so the walk is normally one step at most.
			get 
			{ 
				C1DockingTab tab = this;
				while(tab.CreatorDockingTab != null)
				{
					tab = tab.CreatorDockingTab;
				}
				return tab;
			}
		}

		internal TabContextMenuController Overlay
		{
			get { return _contextMenuController; }
		}
		#endregion

		#region ** overrides

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Marked before anything else so layout, painting and resizing triggered during
				// teardown return early.
				_disposed = true;
				if (_newPages != null)
					_newPages.Clear();
				// A new delegate with the same target and method removes the subscription made in
				// the ImageList setter.
				if (_imageList != null)
					_imageList.Disposed -= new EventHandler(_OnImageListDisposed);
			}
			base.Dispose(disposing);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			// On becoming visible, all pages except the selected one are hidden, since visibility
			// may have changed while the control was hidden.
			if (Visible)
				ShowOnlySelectedPage(SelectedTab);
			base.OnVisibleChanged(e);
		}

		protected override Size DefaultSize
		{
			get { return new Size(300, 200); }
		}

		public override Rectangle DisplayRectangle
		{
			get
			{
				// In auto-hide mode pages are not shown inside the control, so an empty rectangle
				// is returned and _UpdatePageBounds gives every page empty bounds.
				Rectangle rect = _dispRect;
				if (!_pinned)
					rect = Rectangle.Empty;
				else
					rect = _renderer.GetContentRectangle(rect);
				return rect;
			}
		}

		public override void Refresh()
		{
			RefreshTabs(true);
		}

		internal void RefreshTabs(bool reselect)
		{
			// Suspended or disposed controls do nothing here. EndUpdate and EndInit perform the
			// refresh later.
			if (_initCountMe > 0 || _disposed)
				return;
			if (reselect)
			{
				// The counter makes the RefreshTabs(false) call inside _SetSelectedIndex return
				// early, so layout runs once below. The clamp keeps selection valid after removal:
				// 5 pages left with index 5 selected becomes 4.
				_initCountMe++;
				_SetSelectedIndex(_selectedIndex >= _pages.Count ? _pages.Count - 1 : _selectedIndex, true, false, true);
				_initCountMe--;
			}
			_UpdateContentRect();
			PerformLayout();
			base.Refresh();
			if (_layoutUpdated != null)
				_layoutUpdated(this, EventArgs.Empty);
		}

		private void _OnImageListDisposed(object sender, EventArgs e)
		{
			_imageList = null;
		}

		// The control collection hooks added and removed controls into the page collection.
		protected override System.Windows.Forms.Control.ControlCollection CreateControlsInstance()
		{
			return new TabControlCollection(this);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Nothing is drawn while initializing, suspended, disposed or for an empty clip. Until
			// layout has run, the tab rectangles are not valid.
			if ( _initializing || _disposed || _initCountMe > 0 || e.ClipRectangle.IsEmpty )
				return;

			base.OnPaint(e);
			
			// Pinned mode draws border, strip, scroll arrows and buttons before the tabs. The
			// auto-hide branch only draws each collapsed tab.
			if (_pinned)
			{
				_renderer.DrawBorder(e.Graphics, _dispRect);
				if (!_tabAreaRect.IsEmpty)
				{
					_renderer.DrawTabArea(e.Graphics, _dispRect, _tabAreaRect);
					if (_scrollActive)
					{
						_renderer.DrawScrollArrows(e.Graphics, _scrollLeftRect, _scrollRightRect,
							_mouseOverScrollPrev, _mouseOverScrollNext);
					}

					if (!_closeRect.IsEmpty)
					{
						_renderer.DrawPrevButton(e.Graphics, _closeRect, _mouseOverClose);
					}
					if (!_listRect.IsEmpty)
					{
						_renderer.DrawNextButton(e.Graphics, _listRect, _mouseOverList);
					}
					// With scrolling, only tabs up to the last laid-out one are drawn. Iterating
					// downward paints lower-index tabs over higher ones, and the selected tab is
					// deferred to the end.
					int start = _scrollActive && _lastTabIndex > 0 ? _lastTabIndex : _pages.Count - 1;
					int idxAfterSelected = -1;

					// the selected tab is painted last so that it overlaps its neighbours
					for (int i = start ; i >= _firstTabIndex ; i--)
					{
						C1DockingTabPage page = _pages[i];
						if (page == null) continue;
						if (e.ClipRectangle.IntersectsWith(page.TabRectangle) && page.TabVisible)
						{
							if (i != _selectedIndex)
							{
								bool done = false;
								// A DrawTab handler that sets Done takes over drawing of that tab,
								// and the renderer skips it.
								if (_drawTab != null)
								{
									DrawTabEventArgs de = new DrawTabEventArgs(e.Graphics, page, page.TabRectangle, done);
									_drawTab(this, de);
									done = de.Done;
									if (done)
										continue;
								}
								_renderer.DrawTab(e.Graphics, page, i, _hotIdx);
							}
							else
								idxAfterSelected = i;
						}
					}
					if (idxAfterSelected >= 0)
					{
						bool done = false;
						C1DockingTabPage page = _pages[_selectedIndex];
						if (_drawTab != null)
						{
							DrawTabEventArgs de = new DrawTabEventArgs(e.Graphics, page, page.TabRectangle, done);
							_drawTab(this, de);
							done = de.Done;
							if (done)
								return;
						}
						_renderer.DrawTab(e.Graphics, page, _selectedIndex, _hotIdx);
					}
				}
			}
			else
			{
				for (int i = 0; i < TabCount; i++)
				{
					// Every tab is drawn regardless of the clip rectangle. The orientation comes
					// from the host dock side, not from Alignment.
					_renderer.DrawTabContent(e.Graphics, _pages[i], i, _verticalDock);
				}
			}
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			_UpdateContentRect();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// The cursor reflects the edge found by the last non-client hit test, so hovering a
			// splitter border shows a resize cursor.
			switch (_draggingSplitter)
			{
				case SplitterEdge.Left:
				case SplitterEdge.Right:
					Cursor.Current = Cursors.VSplit;
					break;
				case SplitterEdge.Top:
				case SplitterEdge.Bottom:
					Cursor.Current = Cursors.HSplit;
					break;
				default:
					Cursor.Current = this.Cursor;
					break;
			}

			int idx = HitTestTab(e.X, e.Y);
			// Only pinned tabs hot-track, show tooltips and reorder. When the pointer is over such
			// a tab the method returns early, skipping button tracking, drag-out and hover.
			if (_pinned && idx >= 0)
			{
				// The previous hot tab, the new one and the selected tab are invalidated, since
				// the selected tab can overlap its neighbours.
				if (idx != _hotIdx && _hotTrack)
				{
					int prevHotIdx = _hotIdx;
					_hotIdx = idx;
					if (prevHotIdx >= 0 && prevHotIdx < _pages.Count)
						Invalidate(_pages[prevHotIdx].TabRectangle);
					Invalidate(_pages[_hotIdx].TabRectangle);				
					if (_selectedIndex >= 0 && _selectedIndex < _pages.Count)
						Invalidate(_pages[_selectedIndex].TabRectangle);
				}
				if (_showToolTips)
					TooltipWindow.Show(_pages[idx], _pages[idx].ToolTipText);
				// Reordering needs the left button held, CanMoveTabs, a single-line strip, a
				// different enabled tab under the pointer, and a pointer outside _noSwitchRect.
				if (e.Button == MouseButtons.Left && _canMoveTabs && !_multiLine &&
					this.SelectedIndex != idx &&
					!_noSwitchRect.Contains(e.X, e.Y) && _pages[idx].Enabled)
				{
					// dragging the selected tab over another one moves it there
					bool autoswitch = true;

					// A handler can cancel the move. Otherwise the selected page takes the index
					// under the pointer, selection follows without raising events, and
					// SelectedIndexChanged is raised explicitly afterwards.
					if (!OnSelectedIndexChanging(new SelectedIndexChangingEventArgs(idx, autoswitch)))
					{						
						Rectangle rectBefore = Rectangle.Empty;
						if (SelectedTab != null)
							rectBefore = SelectedTab.TabRectangle;
						_pages.SetPageIndex(SelectedTab, idx);
						_SetSelectedIndex(idx, false, true, false);
						OnSelectedIndexChanged(EventArgs.Empty);
						Rectangle rectNow = Rectangle.Empty;
						if (SelectedTab != null)
							rectNow = SelectedTab.TabRectangle;

						// After a move the dragged tab sits elsewhere. Marking the strip between
						// old and new positions keeps the pointer, still over that strip, from
						// swapping the tabs straight back.
						_UpdateNonIntersectRect(rectBefore, rectNow);
					}
				}
				return;
			}

			if (_pinned)
				_HotTrackButton(e.X, e.Y);

			if (_cancelMouseDown || _cancelMouseUp)
			{
				if (e.Button != MouseButtons.Left || !_canMoveTabs)
				{
					_cancelMouseDown = _cancelMouseUp = false;
					return;
				}
				// Manhattan distance from the press point. From (100, 50) to (106, 55) gives 6 + 5
				// = 11, which exceeds 10 and starts the drag.
				if (System.Math.Abs(_dragMouseStartPos.X - e.X) + System.Math.Abs(_dragMouseStartPos.Y - e.Y) > 10)
				{
					BeginTabDrag(e);
					return;
				}
			}
			if (!_pinned)
			{
				// In auto-hide mode, resting on a tab restarts the shared hover timer. This
				// happens only while no panel is open and no popup is on PopupStack.
				if (_autoHidePanel == null || !_autoHidePanel.IsShown)
				{
					if (idx >= 0 && PopupStack.Instance.IsEmpty)
					{
						_hoverTabBounds = _pages[idx].TabRectangle;
						_StartHoverTimer(this, idx);
					}
					else
					{
						_hoverTabBounds = Rectangle.Empty;
					}
				}
			}

			_PaintMouseOver();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			if (_cancelMouseDown || _cancelMouseUp)
				EndMousePress();

			_PaintMouseOver();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			
			// restore the original cursor
			System.Windows.Forms.Cursor.Current = this.Cursor;

			TooltipWindow.Hide();
			_ResetMouseOver();
			_PaintMouseOver();
		}

		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
		{
			// Exact comparisons mean Ctrl+Tab moves forward and Ctrl+Shift+Tab backward, but
			// adding Alt matches neither.
			bool nextPage = (keyData == (Keys.Control | Keys.Tab));
			bool prevPage = (keyData == (Keys.Control | Keys.Shift | Keys.Tab));
			bool altPressed = (keyData & Keys.Alt) == Keys.Alt;
			if (_acceptsCtrlTab)
			{
				if (nextPage || prevPage)
				{
					MoveSelectionByKey(nextPage);
					return true;
				}
			}
			if (altPressed)
			{
				// Alt combined with a key may pick the tab whose text has that character after
				// '&'. When no tab matches, the key goes on to base processing.
				char keyChar = ShortcutMessageFilter.GetCharFromMessage(ref msg);
				// a tab has been selected based on a mnemonic char
				if (keyChar != 0 && SelectTabByMnemonic(keyChar))
					return true;
			}
			return base.ProcessCmdKey (ref msg, keyData);
		}

		protected override void OnResize(EventArgs e)
		{
			if (_disposed)
				return;

			// A new size changes which tabs fit, so the scroll offset restarts at the first tab.
			_firstTabIndex = 0;
			
			// The pending flag is consumed by the first docked resize outside suspension. The
			// counter stops the host dock's repositioning from relaying this control out midway.
			if (_isDockControl && undockPending && _initCountMe == 0)
			{
				undockPending = false;
				_initCountMe++;
				_hostDock.UpdateTabPosition(this, Location);
				_initCountMe--;
			}

			Refresh();
			base.OnResize(e);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged (e);
			// The bold font follows Font because _MeasureString uses it whenever SelectedTabBold
			// is set.
			this._boldFont = new Font(this.Font, FontStyle.Bold);
            Refresh();
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			// Renderer resources (brushes, pens, colors) are rebuilt before invalidating, so the
			// repaint uses the new colors.
			_renderer.RefreshResources();
			Invalidate();
			base.OnForeColorChanged (e);
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			_renderer.RefreshResources();
			Invalidate();
			base.OnBackColorChanged(e);
		}

		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			_renderer.RefreshResources();
			Invalidate();
			base.OnBackgroundImageChanged(e);
		}

		protected override void OnParentChanged(EventArgs e)
		{
			// Docking state, floating state and page pin modes depend on the parent type, so they
			// are refreshed before layout.
			_CheckForIsDockControl();
			_UpdateContentRect();

			if (this.DesignMode)
			{
				C1DockingTabDesigner designer = C1DockingTabDesigner.GetDockingTabDesigner(this);
				if (designer != null)
					designer.OnParentChangedCore();										
			}
			base.OnParentChanged(e);
		}

		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged(e);
			_renderer.RefreshResources();
			this.Invalidate();
		}

		private const int WM_NCHITTEST = 0x84;
		private const int WM_THEMECHANGED = 0x31A;

		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case WM_NCHITTEST:
					// The base handler runs first, and the edge mark is cleared before each test.
					// Only pinned controls inside a dock at run time get resize edges.
					base.WndProc(ref m);
					_draggingSplitter = SplitterEdge.None;

					if (_pinned && _isDockControl)
					{
						if (DesignMode)
							return;
						// Screen coordinates sit in the low and high 16 bits of LParam. The short
						// casts keep negative values, such as those on a monitor left of or above
						// the primary one, correct.
						int lParam = (int)m.LParam;
						Point ptS = this.PointToClient(new Point((short)(lParam & 0xFFFF), (short)((lParam >> 16) & 0xFFFF)));
						Rectangle rect = ClientRectangle;
						// The point must lie in the band within _splitterWidth of an edge, and
						// edges with state 2 or 3 are skipped. Bottom is tested first, then top,
						// right and left, so corners resolve to a horizontal edge. With Height 200
						// and width 3, y from 197 to 200 hits bottom.
						if (rect.Contains(ptS))
						{
							Rectangle rectInflate = rect;
							rectInflate.Inflate(-_splitterWidth, -_splitterWidth);
							if (!rectInflate.Contains(ptS))
							{
								// we are on the border
								if (ptS.Y + _splitterWidth >= rect.Bottom && ptS.Y <= rect.Bottom && _GetEdgeState(SplitterEdge.Bottom) < 2)
								{
									_draggingSplitter = SplitterEdge.Bottom;
									return;
								}
								if (ptS.Y - _splitterWidth <= rect.Top && ptS.Y >= rect.Top && _GetEdgeState(SplitterEdge.Top) < 2)
								{
									_draggingSplitter = SplitterEdge.Top;
									return;
								}
								if (ptS.X + _splitterWidth >= rect.Right && ptS.X <= rect.Right && _GetEdgeState(SplitterEdge.Right) < 2)
								{
									_draggingSplitter = SplitterEdge.Right;
									return;
								}
								if (ptS.X - _splitterWidth <= rect.Left && ptS.X >= rect.Left && _GetEdgeState(SplitterEdge.Left) < 2)
								{
									_draggingSplitter = SplitterEdge.Left;
									return;
								}
							}
						}
					}
					break;
					
				case WM_THEMECHANGED:
				// Handled the same way as WM_THEMECHANGED: the renderer is rebuilt before the base
				// handler runs.
				case 0x31B:
					_VSInit();
					base.WndProc (ref m);
					return;

				default:
					base.WndProc (ref m);
					return;
			}
		}
		#endregion ** overrides

		#region ** public methods

		/// <summary>
		/// Pair each call with EndUpdate. Until the counter returns to zero, Refresh, layout and
		/// painting do nothing.
		/// </summary>
		public void BeginUpdate()
		{
			_initCountMe++;
			this.SuspendLayout();
		}

		public void EndUpdate()
		{
			_initCountMe--;
			this.ResumeLayout(false);
			// Refresh only does work once every nested BeginUpdate has been matched.
			Refresh();
		}

		public void Close(C1DockingTabPage page)
		{
			// Null or foreign pages are ignored, and a TabPageClosing handler can cancel the
			// close.
			if (page == null || _pages.IndexOf(page) == -1)
				return;
			if (OnTabPageClosing(new TabPageCancelEventArgs(page)))
				return;
			
			// In auto-hide mode the open panel is closed first. When the last page is closing, the
			// docked bounds are restored.
			if (!_pinned)
			{
				SetAutoHideVisibility(false, true);
				if (TabPages.Count == 1)
					_UnlockHostSize();
			}
			
			_pages.Remove(page);
			// The closed page is registered on the root tab so FindPageByName can locate it later.
			RootTab.RegisterPage(page);
			
			if (!DesignMode)
			{
				// When no visible tab remains, or whenever the control is floating, the whole
				// control goes away: hidden in place, or disposed together with its
				// FloatingTabForm. The dock's form is reactivated afterwards.
				if (!HasVisibleTabPages || _floating)
				{
					System.Windows.Forms.Form activeForm = System.Windows.Forms.Form.ActiveForm;
					if (_hostDock != null)
						activeForm = _hostDock.FindForm();
                    System.Windows.Forms.Control parent = this.Parent;
                    parent.SuspendLayout();
                    if (!(parent is FloatingTabForm))
                        Visible = false;
                    else
                    {
                        _disposed = true;
                        Dispose();
                    }
                    parent.ResumeLayout();

                    if (parent is FloatingTabForm)
						parent.Dispose();
					else
						parent.Refresh();

					if (activeForm != null)
						activeForm.Activate();
				}
			}
			// Raised even when the control was disposed above, so handlers must not assume the
			// control is still usable.
			OnTabPageClosed(new TabPageEventArgs(page));
		}

		public void SlideHidePage()
		{
			// Only an open panel in auto-hide mode is closed, with animation. Otherwise nothing
			// happens.
			if (!_pinned && _autoHidePanel.IsShown)
				SetAutoHideVisibility(true, false);
		}

		public void SlideShowPage(C1DockingTabPage page)
		{
			SlideShowPage(_pages.IndexOf(page));
		}

		public void SlideShowPage(int pageIndex)
		{
			// Same path as the SelectedIndex setter. In auto-hide mode, selecting slides the page
			// out.
			_SetSelectedIndex(pageIndex, false, true, true);
		}

		public int FindPage(string text)
		{
			// Exact, case-sensitive comparison of Text. The first matching index wins, and -1
			// means no match.
			for (int i = 0; i < _pages.Count; i++)
			{
				if (_pages[i].Text == text)
					return i;
			}
			return -1;
		}

		public void ScrollToSelectedTab()
		{
			if (_selectedIndex >= 0 && _pinned)
			{
				// Each step scrolls by one tab and refreshes, which updates _firstTabIndex and
				// _lastTabIndex for the next test. The loop runs until the selected tab is in the
				// laid-out range.
				if (_selectedIndex < _firstTabIndex)
				{
					while (_selectedIndex < _firstTabIndex)
					{
						ScrollTabsLeft();
					}
				}
				else if (_selectedIndex > _lastTabIndex)
				{
					while (_selectedIndex > _lastTabIndex)
					{
						ScrollTabsRight();
					}
				}
			}
		}

		public void GetTabRowCol(int tabIdx, out int row, out int col)
		{
			row = col = -1;

			// Both outputs stay -1 when no layout has run or the index is out of range. In
			// auto-hide mode tabs form one row, so the column is the index.
			if (_tabRowList.Count == 0 || tabIdx < 0 || tabIdx >= _pages.Count)
				return;
			
			if (!_pinned)
			{
				row = 0;
				col = tabIdx;
				return;
			}

			// Rows are inclusive index ranges. With rows [0..3] and [4..6], tab 5 gives row 1,
			// column 1.
			for (int i = 0; i < _tabRowList.Count; i++)
			{
				TabRowRange range = _tabRowList[i] as TabRowRange;
				if (tabIdx >= range.FirstTab && tabIdx <= range.LastTab)
				{
					row = i;
					col = tabIdx - range.FirstTab;
					return;
				}
			}
		}
		#endregion ** public methods

		#region ** event dispatch/override methods

		protected virtual bool OnSelectedIndexChanging(SelectedIndexChangingEventArgs e)
		{
			if (_selectedIndexChanging != null)
				_selectedIndexChanging(this, e);
			// True means a handler cancelled the change.
			return e.Cancel;
		}

		protected virtual void OnSelectedIndexChanged(EventArgs e)
		{
			if (_selectedIndexChanged != null)
				_selectedIndexChanged(this, e);
			// TextChanged is raised because Text reports the selected page's caption.
			OnTextChanged(EventArgs.Empty);
		}

		protected new virtual void OnPaddingChanged(EventArgs e)
		{
			if (_paddingChanged != null)
				_paddingChanged(this, e);
		}

		protected virtual void OnAlignmentChanged(EventArgs e)
		{
			if (_alignmentChanged != null)
				_alignmentChanged(this, e);
		}

		protected virtual void OnTabSizeModeChanged(EventArgs e)
		{
			if (_tabSizeModeChanged != null)
				_tabSizeModeChanged(this, e);		
		}

		protected virtual void OnCanMoveTabsChanged(EventArgs e)
		{
			if (_canMoveTabsChanged != null)
				_canMoveTabsChanged(this, e);
		}

		protected virtual void OnHotTrackChanged(EventArgs e)
		{
			if (_hotTrackChanged != null)
				_hotTrackChanged(this, e);		
		}

		protected virtual void OnMultiLineChanged(EventArgs e)
		{
			if (_multiLineChanged != null)
				_multiLineChanged(this, e);		
		}

		protected virtual void OnIndentChanged(EventArgs e)
		{
			if (_indentChanged != null)
				_indentChanged(this, e);
		}

		protected virtual void OnItemSizeChanged(EventArgs e)
		{
			if (_itemSizeChanged != null)
				_itemSizeChanged(this, e);
		}

		protected virtual void OnTabLookChanged(EventArgs e)
		{
			if (_tabLookChanged != null)
				_tabLookChanged(this, e);
		}

		protected virtual void OnTabLayoutChanged(EventArgs e)
		{
			if (_tabLayoutChanged != null)
				_tabLayoutChanged(this, e);			
		}

		protected virtual void OnAlignTabsChanged(EventArgs e)
		{
			if (_alignTabsChanged != null)
				_alignTabsChanged(this, e);
		}

		protected virtual void OnShowToolTipsChanged(EventArgs e)
		{
			if (_showToolTipsChanged != null)
				_showToolTipsChanged(this, e);
		}

		protected virtual void OnShowSingleTabChanged(EventArgs e)
		{
			if (_showSingleTabChanged != null)
				_showSingleTabChanged(this, e);		
		}

		protected virtual void OnShowCaptionChanged(EventArgs e)
		{
			if (_showCaptionChanged != null)
				_showCaptionChanged(this, e);				
		}

		protected virtual void OnCanCloseTabsChanged(EventArgs e)
		{
			if (_canCloseTabsChanged != null)
				_canCloseTabsChanged(this, e);
		}

		protected virtual void OnShowTabListChanged(EventArgs e)
		{
			if (_showTabListChanged != null)
				_showTabListChanged(this, e);
		}

		protected virtual void OnCanAutoHideChanged(EventArgs e)
		{
			if (_canAutoHideChanged != null)
				_canAutoHideChanged(this, e);
		}

		protected virtual void OnAutoHidingChanged(EventArgs e)
		{
			if (_autoHidingChanged != null)
				_autoHidingChanged(this, e);		
		}

		protected virtual void OnFloatingChanged(EventArgs e)
		{
			if (_floatingChanged != null)
				_floatingChanged(this, e);
		}

		/// <summary>
		/// True means a handler cancelled the close.
		/// </summary>
		protected internal virtual bool OnTabPageClosing(TabPageCancelEventArgs e)
		{
			if (_tabPageClosing != null)
				_tabPageClosing(this, e);
			return e.Cancel;
		}

		protected internal virtual void OnTabPageClosed(TabPageEventArgs e)
		{
			if (_tabPageClosed != null)
				_tabPageClosed(this, e);
		}

		protected virtual void OnTabStyleChanged(EventArgs e)
		{
			if (_styleChanged != null)
				_styleChanged(this, e);
		}

		protected virtual void OnAutoCreatedDockingTab(AutoCreatedDockingTabEventArgs e)
		{
			if (_newDockingTabCreated != null)
				_newDockingTabCreated(this, e);
		}
		#endregion ** event dispatch methods

        internal bool SelectTabByMnemonic(char charCode)
        {
            // Matches on the character after the first '&' in a visible tab's text,
            // case-insensitively with the invariant culture. For "Pro&perties", 'p' and 'P' both
            // select it. The first matching page in collection order wins.
            charCode = char.ToUpper(charCode, CultureInfo.InvariantCulture);
            C1DockingTabPage selectPage = null;

            foreach (C1DockingTabPage page in TabPages)
            {
                if (page.TabVisible)
                {
                    int idx = page.Text.IndexOf('&');
                    if (idx >= 0 && idx + 1 < page.Text.Length && 
                        char.ToUpper(page.Text[idx + 1], CultureInfo.InvariantCulture) == charCode)
                    {
                        selectPage = page;
                        break;
                    }
                }
            }
            if (selectPage != null)
            {
                SelectedTab = selectPage;
                return true;
            }
            return false;
        }

        internal C1DockingTabPage GetTabAt(int x, int y)
        {
            // -1 from the hit test maps to null.
            int idx = HitTestTab(x, y);
            if (idx >= 0)
                return _pages[idx];
            else
                return null;
        }

		internal void ResetScrollOffset()
		{
			_firstTabIndex = 0;
		}

		internal void ToggleAutoHide()
		{
			// Restoring from auto-hide, the forced deselect runs while still unpinned, so the
			// panel closes. _UnlockHostSize then sets _pinned and restores bounds, and reselection
			// (at least index 0) shows the page in place.
			int index = SelectedIndex;
			if (_autoHidePanel.IsShown || !_pinned)
			{
				_pages.SetAllPageModes(C1DockingTabPage.PinState.Pinned);
				_SetSelectedIndex(-1, true, false, false);
				_UnlockHostSize();
				if (index < 0)
					index = 0;
				_SetSelectedIndex(index, true, false, false);
				FocusSelectedTab(false);
			}
			else
			{
				// Entering auto-hide saves dock style and bounds, and keeps the panel length along
				// the dock: Width for a non-horizontal dock, Height otherwise. With _pinned false,
				// layout builds the collapsed strip and DisplayRectangle gives pages empty bounds.
				_hostDock.SuspendLayout();
				_pinned = false;
				_formerDockStyle = Dock;
				_hostBoundsBeforeDocking = Bounds;
				CalviNixDock dock = Parent as CalviNixDock;
				if (!dock.Horizontal)
					_autoHideSize = Width;
				else
					_autoHideSize = Height;
				_pages.SetAllPageModes(C1DockingTabPage.PinState.AutoHide);
				_UpdateContentRect();
				Location = _hostDock.GetAutoHideLocation(this);
				_hostDock.ResumeLayout();
				// Selecting the page and then deselecting it leaves the panel closed with
				// SelectedIndex -1. Only the second call can raise selection events.
				_SetSelectedIndex(index, true, false, false);
				_SetSelectedIndex(-1, false, true, true);
			}
			OnAutoHidingChanged(EventArgs.Empty);
		}

		// Moving a tab out of this control puts it into a new floating C1DockingTab,
		// otherwise the whole control is dragged.
		internal void BeginTabDrag(MouseEventArgs e)
		{
			// A pending mouse-up press tears off only the selected tab. It does not when the
			// control is a floating tab or detached copy with a single page; the whole control is
			// dragged instead.
			bool createNewTabAfterOpFinished = _cancelMouseUp;
			
			// don't create a new tab if only one tab remains inside
			if (createNewTabAfterOpFinished && _floating && _pages.Count == 1)
				createNewTabAfterOpFinished = false;

			if (_detachedCopy && _pages.Count == 1)
				createNewTabAfterOpFinished = false;

			EndMousePress();
			_PaintMouseOver();

			if (createNewTabAfterOpFinished)
			{
				C1DockingTabPage selectPage = SelectedTab;
				if (selectPage != null && selectPage.Enabled)
				{
					// The page leaves this control first. A non-floating control with no visible
					// tabs is hidden, and the page is placed in a new tab that the FloatingTabForm
					// drags.
					_pages.Remove(selectPage);
					if (!HasVisibleTabPages && !_floating)
					{
                        System.Windows.Forms.Control parent = Parent;
                        Visible = false;
                        parent.Refresh();
                    }
					C1DockingTab newTab = _GetNewDockingTabWithPage(selectPage);
                    FloatingTabForm dragger = new FloatingTabForm(newTab, _hostDock, this);
					dragger.StartDrag(e);
				}
			}
			else
			{
				FloatingTabForm dragger = new FloatingTabForm(this, _hostDock, this);
				dragger.StartDrag(e);
			}
		}

		internal void EndMousePress()
		{
			// Clearing both flags ends the drag gesture. A control pushed fully outside its
			// parent's client area is moved back to the origin.
			_cancelMouseDown = false;
			_cancelMouseUp = false;

            if (Parent != null)
            {
                if (!Parent.ClientRectangle.IntersectsWith(Bounds))
                {
                    Location = new Point(0, 0);
                }
            }

			// Selection is forced to the first visible page if a drag left nothing selected.
			if (SelectedTab == null)
			{
				_SetSelectedIndex(0, true, false, true);				
			}
		}

		internal void SetCreatorTab(C1DockingTab dockingTab)
		{
			// The creator is always the root tab, so RootTab chains stay short. The root then
			// raises AutoCreatedDockingTab for the new instance.
			while (dockingTab.CreatorDockingTab != null)
				dockingTab = dockingTab.CreatorDockingTab;
			_creatorDockingTab = dockingTab;
			dockingTab.OnAutoCreatedDockingTab(new AutoCreatedDockingTabEventArgs(this));
		}

		internal bool HasVisibleTabPages
		{
			get
			{
				// Each child is cast to C1DockingTabPage, so every child control must be a page.
				foreach (C1DockingTabPage tabPage in Controls)
				{
					if (tabPage.TabVisible)
						return true;
				}
				return false;
			}
		}

		internal void ShowOnlySelectedPage(C1DockingTabPage tabPage)
		{
			SuspendLayout();
			// Making a page visible can change its position among the child controls, so the index
			// is read before and reapplied after.
			if (tabPage != null && ! tabPage.Visible)
			{
				int pos = Controls.GetChildIndex(tabPage);
				tabPage.Visible = true;
				Controls.SetChildIndex(tabPage, pos);
			}
			foreach (C1DockingTabPage tabPageOther in Controls)
			{
				if (tabPageOther != tabPage && tabPageOther.Visible)
				{
					// Focus inside a page about to be hidden moves to the newly shown page first.
					if (tabPageOther.ContainsFocus && tabPage != null)
					{
						tabPage.Focus();
					}
					tabPageOther.Visible = false;
				}
			}
			ResumeLayout();
		}

		internal void SetAutoHideVisibility(bool animate, bool force)
		{
			// A deselection. In auto-hide mode it closes the panel, with animation when requested.
			// force bypasses the same-index check and a handler's cancel.
			_SetSelectedIndex(-1, force, animate, true);
		}

		internal bool CanScrollBack()
		{
			return _firstTabIndex > 0;
		}

		internal bool CanScrollForward()
		{
			// Forward scrolling is possible while pages follow the last laid-out one, or while
			// that last page is only partly shown.
			return _lastTabIndex >= 0 && (_lastTabIndex < _pages.Count - 1 || _lastTabClipped);
		}

		internal StringFormat GetTextStringFormat()
		{
			StringFormat sf = null;

			// Default text follows the tab orientation: Alignment decides when pinned, and the
			// host dock side decides in auto-hide mode.
			switch (_textDirection)
			{
				case TabTextDirectionEnum.Default:
					if (_pinned)
					{
						sf = _verticalTabs ? DockingTabRendererBase.VerticalStringFormat : DockingTabRendererBase.TabStringFormat;
					}
					else
					{
						sf = _verticalDock ? DockingTabRendererBase.VerticalStringFormat : DockingTabRendererBase.TabStringFormat;
					}
					break;
				case TabTextDirectionEnum.Horizontal:
					sf = DockingTabRendererBase.TabStringFormat;
					break;
				case TabTextDirectionEnum.VerticalLeft:
				case TabTextDirectionEnum.VerticalRight:
					sf = DockingTabRendererBase.VerticalStringFormat;
					break;
			}
			return sf;
		}

		internal void MoveSelectionByKey(bool forward)
		{
			int idx = SelectedIndex;

			bool focused = false;

			// Tries at most TabCount steps and wraps around, skipping hidden or disabled pages.
			// With 4 pages and index 3 selected, forward gives 0, or the next usable page after
			// it.
			for (int i = 0; i < TabCount && !focused; i++)
			{
				idx = _GetNewIndex(idx, forward);
				if (idx >= 0 && _pages[idx].TabVisible && _pages[idx].Enabled)
					focused = true;
			}
			if (focused && idx != SelectedIndex && idx != -1)
			{
				// Focus sitting on a control inside the page (not on the page) moves into the new
				// page. Otherwise the tab itself takes focus.
				bool hadFocus = SelectedTab != null && SelectedTab.ContainsFocus;
				bool focusOnTab = hadFocus && SelectedTab.Focused;
				SelectedIndex = idx;
				ScrollToSelectedTab();
				if (SelectedTab != null)
					FocusSelectedTab(hadFocus && ! focusOnTab);
			}
		}

		/// <summary>
		/// If the configured string is still the built-in default, a string supplied through
		/// CalviNixHolder takes priority. An empty result falls back to the built-in text.
		/// </summary>
		internal string GetTooltipText(UIStringsEnum uiStringEnum)
		{
			string defaultUIStr = UIStrings[uiStringEnum];
			string defaultStrHere = string.Empty;
			switch (uiStringEnum)
			{
				case UIStringsEnum.DockingTabCloseTooltip:
					defaultStrHere = UiStrings.CloseText;
					break;
				case UIStringsEnum.DockingTabPinTooltip:
					defaultStrHere = UiStrings.AutoHideText;
					break;
				case UIStringsEnum.DockingTabScrollNextTooltip:
					defaultStrHere = UiStrings.ScrollRightText;
					break;
				case UIStringsEnum.DockingTabScrollPrevTooltip:
					defaultStrHere = UiStrings.ScrollLeftText;
					break;
				case UIStringsEnum.DockingTabListTooltip:
					defaultStrHere = UiStrings.TabListText;
					break;
			}

			// A string that was changed from its built-in default is returned as it is, without
			// consulting CalviNixHolder.
			if (defaultUIStr == defaultStrHere)
				defaultUIStr = CalviNixHolder.GetUIString(uiStringEnum, this);

			if (defaultUIStr == string.Empty)
				defaultUIStr = defaultStrHere;

			return defaultUIStr;
		}

		internal C1DockingTabPage FindPageByName(string strName)
		{
			// Only pages registered through RegisterPage are searched, that is, closed pages.
			// Names compare exactly, and null means not found.
			if (_newPages != null)
			{
				foreach (object page in _newPages)
				{
					if (((C1DockingTabPage)page).Name == strName)
						return ((C1DockingTabPage)page);
				}
			}
			
			return null;
		}
		
		internal void UnregisterPage(C1DockingTabPage pg)
		{
			if (_newPages != null)
			{
				if (_newPages.Contains(pg))
					_newPages.Remove(pg);
			}
		}
		
		internal void RegisterPage(C1DockingTabPage pg)
		{
			// The list is created on first use. Registering the same page twice adds it twice.
			if( _newPages == null )
				_newPages = new ArrayList();
				
			_newPages.Add(pg);
		}

		internal void ScrollTabsLeft()
		{
			// One step at a time. Mouse-over state is reset because the arrows and buttons may
			// move after the refresh relays the strip.
			if ( CanScrollBack() ) 
			{
				_firstTabIndex--;
				_ResetMouseOver();				
				Refresh();
			}
		}

		internal void ScrollTabsRight()
		{
			if ( CanScrollForward() )
			{
				_firstTabIndex++;
				_ResetMouseOver();
                Refresh();
			}
		}
		
		private void _SetSelectedIndex(int idx, bool force, bool animate, bool maybeFireEvent)
		{
			// The central selection routine. force bypasses the same-index check and lets a
			// cancelled change go through, animate is used only in auto-hide mode, and
			// maybeFireEvent allows the changing and changed events.
			if (_initializing)
			{
				_resumeSelectedIndex = idx;
				return;
			}
			if (! force && idx == _selectedIndex)
				return;
			if (_ignorePageSliding)
				return;
			// A hidden tab is redirected to the nearest visible page, and -1 stays -1. Selecting a
			// disabled page ignores the whole call.
			idx = _SearchVisibleIndex(idx);
			if (idx >= 0 && ! _pages[idx].Enabled)
				return;
			// Events fire only when the index really changes. The changing event can stop only
			// non-forced changes.
			bool fireEvent = maybeFireEvent && idx != _selectedIndex;
			if (fireEvent && OnSelectedIndexChanging(new SelectedIndexChangingEventArgs(idx, ! force)) && ! force)
				return;

			_selectedIndex = idx;
			
			C1DockingTabPage pgSelected = _selectedIndex != -1 ? _pages[_selectedIndex] : null;

			// Pinned mode swaps visible pages under the counter so visibility changes do not relay
			// the strip, then refreshes tabs without reselecting.
			if (_pinned)
			{
				_initCountMe++;
				ShowOnlySelectedPage(pgSelected);
				_initCountMe--;
                RefreshTabs(false);
            }
			else
			{
				// In auto-hide mode, any pending hover is stopped, Animate false disables
				// animation, and a selection opens the panel while -1 closes it.
				_hoverTimer.Stop();

				Invalidate();

				if (! _animate)
					animate = false;
				if (_selectedIndex != -1)
					_ShowChildWindowForSelectedPage(animate);
				else
					_UnactivateChildWindow(animate, false);
			}
			if (fireEvent)
			{
				OnSelectedIndexChanged(EventArgs.Empty);
			}
		}

		private void _UnactivateChildWindow(bool animate, bool clearFocus)
		{
			// Nothing is done while another slide is running or when no panel is shown.
			if (_ignorePageSliding || !_autoHidePanel.IsShown)
				return;

			_ignorePageSliding = true;
			try
			{
				_hoverTabBounds = Rectangle.Empty;

				// The panel's current length along the dock is recorded so the next slide-out uses
				// it.
				if (! _hostDock.Horizontal)
					_autoHideSize = _autoHidePanel.Width;
				else
					_autoHideSize = _autoHidePanel.Height;

				if (animate)
					_autoHidePanel.HidePanel();
				else
					_autoHidePanel.HideQuietly();
				
				_hostDock.SuspendLayout();
				// The panel is emptied and its page handed back to this control, hidden.
				// _hostingPage tells the collection hooks that this move is hosting, not a real
				// add or remove.
				_autoHidePanel.Size = Size.Empty;

				C1DockingTabPage page = _autoHidePanel.Controls.Count == 0 ? null : _autoHidePanel.Controls[0] as C1DockingTabPage;
				if (page != null)
				{
					if (clearFocus && page.ContainsFocus)
					{
						Form form = FindForm();
						if (form != null)
							form.ActiveControl = null;
					}
					page.Visible = false;
					_hostingPage = true;
					page.Parent = this;
					_hostingPage = false;
				}
				
				_hostDock.ResumeLayout();
			}
			finally
			{
				_ignorePageSliding = false;
			}
		}

		/// <summary>
		/// Slides the selected page out of the auto-hide strip into the panel. This happens only
		/// when the control sits in a CalviNixDock on a form that is not minimized.
		/// </summary>
		private void _ShowChildWindowForSelectedPage(bool animate)
		{
			if (_ignorePageSliding)
				return;
			CalviNixDock dock = Parent as CalviNixDock;
			if (dock == null)
				return;
			Form form = dock.FindForm();
			if (form == null || form.WindowState == FormWindowState.Minimized)
				return;

			C1DockingTabPage page = TabPages[_selectedIndex];
			// Reopening for the page already in the panel does nothing. A different page closes
			// the current panel first.
			if (_autoHidePanel.IsShown)
			{
				if (_autoHidePanel.Controls[0] == page)
					return;
				_UnactivateChildWindow(animate, true);
			}
			// An open panel elsewhere on the form is closed, so at most one is shown at a time.
			AutoHidePanel shownPanel = _FindShownAutoHidePanel(form);
			if (shownPanel != null)
				shownPanel.Close(false);

			_ignorePageSliding = true;
			try
			{
				_hoverTabBounds = page.TabRectangle;
				Size size = Size.Empty;
				Point location = Point.Empty;
				Rectangle tabBounds = dock.RectangleToScreen(Bounds);
				Rectangle dockBounds = dock.Parent.RectangleToScreen(dock.Bounds);
				// The panel sits beside the strip, on the side facing the form. For a Right dock
				// whose strip starts at screen x 500 with length 200, the panel spans x 300 to 500
				// at full dock height.
				switch (dock.Dock)
				{
					case DockStyle.Left:
						size = new Size(_autoHideSize, dock.Height);
						location = new Point(tabBounds.Right, dockBounds.Top);
						break;
					case DockStyle.Top:
					case DockStyle.Fill:
						size = new Size(dock.Width, _autoHideSize);
						location = new Point(dockBounds.Left, tabBounds.Bottom);
						break;
					case DockStyle.Right:
						size = new Size(_autoHideSize, dock.Height);
						location = new Point(tabBounds.Left - _autoHideSize, dockBounds.Top);
						break;
					case DockStyle.Bottom:
						size = new Size(dock.Width, _autoHideSize);
						location = new Point(dockBounds.Left, tabBounds.Top - _autoHideSize);
						break;
				}
				location = dock.Parent.PointToClient(location);
				// The panel joins the dock's parent only once. The parent's SizeChanged then
				// closes the panel.
				if (_autoHidePanel.Parent != dock.Parent)
				{
					_autoHidePanel.Parent = dock.Parent;
					dock.Parent.SizeChanged += new EventHandler(_autoHidePanel.OnCloseRequested);
				}
				_autoHidePanel.PositionWindow(location, size);
				_autoHidePanel.Size = size;
				_autoHidePanel.BackColor = BackColor;
				_hostingPage = true;
				_autoHidePanel.Controls.Add(page);
				_hostingPage = false;
				page.Visible = true;
				page.PinStateValue = C1DockingTabPage.PinState.AutoHide;
				if (animate)
					_autoHidePanel.ShowPanel();
				else
					_autoHidePanel.ShowAndWatch();
			}
			finally
			{
				_ignorePageSliding = false;
			}
		}

		private AutoHidePanel _FindShownAutoHidePanel(Control parent)
		{
			// Depth-first search for a shown AutoHidePanel that skips MdiClient contents. The
			// first one found wins.
			AutoHidePanel found = null;
			foreach (Control control in parent.Controls)
			{
				if (control is AutoHidePanel && ((AutoHidePanel)control).IsShown)
					return (AutoHidePanel)control;
				if (!(control is MdiClient) && control.Controls.Count > 0)
					found = _FindShownAutoHidePanel(control);
				if (found != null)
					return found;
			}
			return null;
		}

		private void _UnlockHostSize()
		{
			// _hostDock must be set, so this runs only for a docked control. The counter keeps the
			// bounds change and repositioning from relaying this control midway.
			_initCountMe++;
			_hostDock.SuspendLayout();
			_pinned = true;
			Bounds = _hostBoundsBeforeDocking;
			_hostDock.UpdateTabPosition(this, Location);
			_initCountMe--;
			_hostDock.ResumeLayout();
			ShowOnlySelectedPage(SelectedTab);
		}

		private void _OnAutoHidePanelSizeChanged(object sender, EventArgs e)
		{
			// With a single control in the host dock, the panel size becomes the size restored
			// when leaving auto-hide.
			if (!_autoHidePanel.Size.IsEmpty && _hostDock.Controls.Count == 1)
				_hostBoundsBeforeDocking.Size = _autoHidePanel.Size;
		}

		/// <summary>
		/// Scans at most Count steps, moving forward and, at the end of the list, back from below
		/// the start. The result is the index of a page with a visible tab, or -1 if there is none
		/// or -1 was requested.
		/// </summary>
		private int _SearchVisibleIndex(int idx)
		{
			// Trace with 4 pages, request 2, and pages 2 and 3 hidden: 2, then 3, then the end is
			// reached, so the search restarts at 1 and returns it if visible. A request of 7
			// clamps to 3.
			int start = Math.Min(idx, _pages.Count - 1);
			bool back = false;
			for (int i = 0; i < _pages.Count; i++)
			{
				if (idx < -1)
					idx = -1;
				else if (idx >= _pages.Count)
					idx = _pages.Count - 1;
				if (idx == -1)
					return idx;
				C1DockingTabPage page = _pages[idx];
				if (page.TabVisible)
					return idx;
				if (!back && idx + 1 < _pages.Count)
					idx++;
				else if (!back)
				{
					back = true;
					idx = start - 1;
				}
				else
					idx--;
			}
			return -1;
		}

		internal void FocusSelectedTab(bool moveIntoPage)
		{
			C1DockingTabPage page = SelectedTab;
			if (page == null)
				return;
			// Focus goes into the page's first tab-stop control when asked, when tabs cannot take
			// focus, or when the page is not a tab stop. If no such control exists, the page
			// itself is focused.
			if (moveIntoPage || !_acceptsFocus || !page.TabStop)
			{
				if (SelectNextControl(page, true, true, true, true))
					return;
			}
			page.Focus();
		}

		private int _GetNewIndex(int idx, bool forward)
		{
			if (forward)
			{
				// Wraps at both ends. Forward from the last page gives 0; backward from 0 or from
				// -1 gives the last page.
				if (++idx >= TabCount)
					idx = 0;
			}
			else if (--idx < 0)
				idx = TabCount - 1;
			return idx;
		}

		private void _VSInit()
		{
			// The previous renderer is disposed before a new one is made. WindowsXP falls back to
			// DefaultDockingTabRenderer when no native theme is available, and Rounded and Sloping
			// map to FlatTabDrawer and RoundedTabDrawer.
			if (_renderer != null)
				_renderer.Dispose();
			switch (_style)
			{
				case TabStyleEnum.VS2003:
					_renderer = new DefaultDockingTabRenderer(this);
					break;
				case TabStyleEnum.WindowsXP:
					_renderer = new ThemedTabDrawer(this);
					if (!((ThemedTabDrawer)_renderer).UseNativeTheme)
					{
						_renderer.Dispose();
						_renderer = new DefaultDockingTabRenderer(this);
					}
					break;
				case TabStyleEnum.Classic:
					_renderer = new ClassicTabRenderer(this);
					break;
				case TabStyleEnum.Rounded:
					_renderer = new FlatTabDrawer(this);
					break;
				case TabStyleEnum.Sloping:
					_renderer = new RoundedTabDrawer(this);
					break;
			}
			_renderer.RefreshResources();
			if (_contextMenuController != null)
				_contextMenuController.UpdateLookAndFeel();
			_UpdateContentRect();
			Invalidate();
		}

		private void _UpdateContentRect()
		{
			// The counter is raised for the whole pass, so a resize made during layout (as
			// _LayoutAutoHideTabs does) cannot start a nested pass.
			if (_initializing || _initCountMe > 0 || _disposed)
				return;
			_initCountMe++;
			using (Graphics g = CreateGraphics())
			{
				// Fixed order: measure tabs, split the client area, lay out tabs for the current
				// mode, then place buttons and size pages to the result.
				_MeasureTabs(g);
				_CalcTabArea(g);
				if (_pinned)
					_LayoutTabs(g);
				else
					_LayoutAutoHideTabs(g);
				_UpdateButtonRects();
				_UpdatePageBounds();
			}
			_initCountMe--;
		}

		private void _MeasureTabs(Graphics g)
		{
			_tabHeight = 0;
			// The image slot is the larger of the list or default size and every page image's size
			// across the strip: width for vertical tabs, height for horizontal.
			if (_imageList != null)
				_imageWidth = _imageList.ImageSize.Width;
			else
				_imageWidth = _defaultImageSize;
			bool vertical = (_pinned && _verticalTabs) || (!_pinned && _verticalDock);
			foreach (C1DockingTabPage page in _pages)
			{
				Size imageSize = new Size(_imageWidth, _imageWidth);
				if (page.Image != null)
					imageSize = page.Image.Size;
				if (vertical && imageSize.Width > _imageWidth)
					_imageWidth = imageSize.Width;
				else if (!vertical && imageSize.Height > _imageWidth)
					_imageWidth = imageSize.Height;
			}
			// The tab thickness is the largest measured tab across the strip, unless
			// ItemSize.Height is set. With tabs of 60x20 and 80x22, it is 22.
			foreach (C1DockingTabPage page in _pages)
			{
				Size size = _MeasureTab(g, page);
				page.TabRectangle = new Rectangle(0, 0, size.Width, size.Height);
				int height = vertical ? size.Width : size.Height;
				if (height > _tabHeight)
					_tabHeight = height;
			}
			if (_itemSize.Height > 0)
				_tabHeight = _itemSize.Height;

			// Renderer margins are added along each tab's length. With margins (3, 5), the tabs
			// become 68x22 and 88x22.
			Point margins = _renderer.GetTabOrigin(_tabHeight);
			foreach (C1DockingTabPage page in _pages)
			{
				if (vertical)
					page.TabRectangle = new Rectangle(0, 0, _tabHeight, page.TabRectangle.Height + margins.X + margins.Y);
				else
					page.TabRectangle = new Rectangle(0, 0, page.TabRectangle.Width + margins.X + margins.Y, _tabHeight);
			}
		}

		/// <summary>
		/// Splits the client area into the page area (_dispRect) and the tab strip. On a
		/// CalviNixDock, splitter space is taken from every edge whose state is below 2, that is,
		/// edges that can be resized by dragging.
		/// </summary>
		private void _CalcTabArea(Graphics g)
		{
			Rectangle content = ClientRectangle;
			Rectangle tabArea = Rectangle.Empty;
			if (_isDockControl)
			{
				if (_GetEdgeState(SplitterEdge.Left) < 2)
				{
					content.X += _splitterWidth;
					content.Width -= _splitterWidth;
				}
				if (_GetEdgeState(SplitterEdge.Top) < 2)
				{
					content.Y += _splitterWidth;
					content.Height -= _splitterWidth;
				}
				if (_GetEdgeState(SplitterEdge.Right) < 2)
					content.Width -= _splitterWidth;
				if (_GetEdgeState(SplitterEdge.Bottom) < 2)
					content.Height -= _splitterWidth;
			}
			// A strip appears only when tabs have thickness and there are several pages, or a
			// single page with ShowSingleTab.
			if (_tabHeight > 0 && _pages.Count > 0 && (_pages.Count > 1 || _showSingleTab))
			{
				// Strip thickness is rows times tab thickness plus spacing. Two rows of 22 with
				// spacing 2 give 46, taken from the side named by Alignment.
				int size = _tabHeight * _tabFlow + _tabAreaSpacing;
				tabArea = new Rectangle(content.X, content.Y, size, size);
				switch (_align)
				{
					case TabAlignment.Top:
						content.Height -= size;
						content.Y += size;
						tabArea.Width = content.Width;
						break;
					case TabAlignment.Bottom:
						content.Height -= size;
						tabArea.Y = content.Bottom;
						tabArea.Width = content.Width;
						break;
					case TabAlignment.Left:
						content.Width -= size;
						content.X += size;
						tabArea.Height = content.Height;
						break;
					case TabAlignment.Right:
						content.Width -= size;
						tabArea.X = content.Right;
						tabArea.Height = content.Height;
						break;
				}
			}
			_dispRect = content;
			_tabAreaRect = tabArea;
		}

		private void _LayoutTabs(Graphics g)
		{
			// No strip means no tab rectangles to place, and the previous ones are left unchanged.
			if (_tabAreaRect.IsEmpty)
				return;

			Point pos = Point.Empty;
			Point start = Point.Empty;
			int selectedRow = 1;
			int rowStart = 0;
			bool relayout;
			// One pass places tabs from _firstTabIndex on. The pass repeats when a changed row
			// count moves the strip in multi-line mode.
			do
			{
				relayout = false;
				pos = _tabAreaRect.Location;
				int startIndent = _renderer.GetStartIndent() + (_tabAreaBorder ? 2 : 0);
				int endIndent = _renderer.GetEndIndent() + (_tabAreaBorder ? 2 : 0);
				int spacing = TabsSpacing;
				if (_verticalTabs)
					pos.Y += startIndent;
				else
					pos.X += startIndent;
				if (_align == TabAlignment.Top)
					pos.Y += _tabAreaSpacing;
				else if (_align == TabAlignment.Left)
					pos.X += _tabAreaSpacing;
				start = pos;
				int rows = 1;
				selectedRow = 1;
				_visibleTabCount = 0;
				_lastTabIndex = _pages.Count - 1;
				if (_firstTabIndex > _pages.Count - 1)
					_firstTabIndex = 0;
				_lastTabClipped = false;
				_tabRowList.Clear();
				rowStart = 0;
				for (int i = 0; i < _firstTabIndex; i++)
					_pages[i].TabRectangle = Rectangle.Empty;

				for (int i = _firstTabIndex; i < _pages.Count; i++)
				{
					if (_pages[i] == null)
						continue;
					Size size = _pages[i].TabRectangle.Size;
					if (size.IsEmpty)
						continue;
					// The space reserved at the end is the end indent for the last page when
					// unscrolled, or in multi-line mode. Otherwise it is two button widths for the
					// scroll arrows, plus close and list buttons when they sit in the strip.
					int reserved = (i == _pages.Count - 1 && _firstTabIndex == 0) || _multiLine ? endIndent : _buttonWidth * 2;
					if (_canCloseTabs && !_showCaption)
						reserved += _buttonWidth;
					if (_showList && !_showCaption && !_multiLine)
						reserved += _buttonWidth;
					bool overflow = _verticalTabs ? pos.Y + size.Height > _tabAreaRect.Height - reserved : pos.X + size.Width > _tabAreaRect.Width - reserved;
					// In single-line Fit mode, tabs never overflow here; _FitTabs shrinks them
					// afterwards.
					overflow = overflow && (_multiLine || _tabSizeMode != TabSizeModeEnum.Fit);
					if (overflow)
					{
						if (_multiLine)
						{
							// Multi-line mode closes the row (stretching it in FillToEnd mode),
							// then starts the next row one tab thickness further across the strip.
							if (_tabSizeMode == TabSizeModeEnum.FillToEnd)
								_FillToEnd(rowStart, i - 1, start, pos);
							pos = start;
							if (_verticalTabs)
								pos.X += _tabHeight * rows;
							else
								pos.Y += _tabHeight * rows;
							_tabRowList.Add(new TabRowRange(rowStart, i - 1));
							rowStart = i;
							rows++;
						}
						else
						{
							// Single-line overflow. The last tab is kept, shortened, when the room
							// left exceeds its smaller side or it is the first tab; otherwise
							// layout stops before it.
							reserved = _pages.Count > 1 ? _buttonWidth * 2 : endIndent;
							if (_canCloseTabs && !_showCaption)
								reserved += _buttonWidth;
							if (_showList && !_showCaption)
								reserved += _buttonWidth;
							int room = _verticalTabs ? _tabAreaRect.Height - reserved - pos.Y : _tabAreaRect.Width - reserved - pos.X;
							if (room > Math.Min(size.Height, size.Width) || (i == 0 && room > reserved))
							{
								// the last fitting tab is shown clipped
								if (_verticalTabs)
									size.Height = room;
								else
									size.Width = room;
								_pages[i].TabRectangle = new Rectangle(pos, size);
								_visibleTabCount++;
								_lastTabIndex = i;
								if (i == _pages.Count - 1 && _firstTabIndex < i)
									_lastTabClipped = true;
								break;
							}
							_lastTabIndex = i - 1;
							break;
						}
					}
					_visibleTabCount++;
					_pages[i].SetTabLocation(pos);
					_pages[i].TabOrder = rows;
					if (i == _selectedIndex)
						selectedRow = rows;
					if (!_verticalTabs)
						pos.X += size.Width + spacing;
					else
						pos.Y += size.Height + spacing;
				}
				for (int i = _lastTabIndex + 1; i < _pages.Count; i++)
					_pages[i].TabRectangle = Rectangle.Empty;

				// Scroll arrows are needed only with more than one page and room to scroll in
				// either direction.
				_scrollActive = _pages.Count > 1 && (CanScrollBack() || CanScrollForward());
				_tabRowList.Add(new TabRowRange(rowStart, _pages.Count - 1));
				// A different row count resizes the strip. With Bottom alignment, growing from 1
				// to 2 rows moves the strip up by one tab thickness, so the pass repeats from the
				// new location.
				bool rowCountChanged = _tabFlow != rows;
				_tabFlow = rows;
				Point oldLocation = _tabAreaRect.Location;
				if (rowCountChanged)
					_CalcTabArea(g);
				if (_multiLine && !oldLocation.Equals(_tabAreaRect.Location))
					relayout = true;
			}
			while (relayout);

			// After placement, multi-line rows may be stretched and the selected row moved next to
			// the pages. Fit mode shares room among tabs, FillToEnd stretches an unscrolled single
			// line, and AlignTabs shifts a plain single line.
			if (_multiLine)
			{
				if (_tabSizeMode == TabSizeModeEnum.FillToEnd)
					_FillToEnd(rowStart, _pages.Count - 1, start, pos);
				_BringSelectedRowToFront(selectedRow);
			}
			else if (_tabSizeMode == TabSizeModeEnum.Fit && _visibleTabCount > 1)
				_FitTabs(start, pos);
			else if (!_scrollActive && _tabSizeMode == TabSizeModeEnum.FillToEnd)
				_FillToEnd(0, _pages.Count - 1, start, pos);

			if (!_multiLine && !_scrollActive && _tabSizeMode != TabSizeModeEnum.FillToEnd && AlignTabs != StringAlignment.Near)
				_AlignTabs();

			for (int i = 0; i < _pages.Count; i++)
				_LayoutTabContent(_pages[i]);
		}

		private void _LayoutAutoHideTabs(Graphics g)
		{
			// Auto-hide tabs exist only when docked with pages. They are laid end to end along the
			// host dock.
			if (!_isDockControl || TabCount == 0)
				return;
			int maxLength = _verticalDock ? _hostDock.Height : _hostDock.Width;
			Point pos = Point.Empty;
			// The strip starts 2 pixels in on both axes, except across the strip on the side next
			// to the form edge, where it is 0.
			switch (_hostDock.Dock)
			{
				case DockStyle.Left:
					pos = new Point(0, 2);
					break;
				case DockStyle.Bottom:
				case DockStyle.Right:
					pos = new Point(2, 2);
					break;
				case DockStyle.Top:
				case DockStyle.Fill:
					pos = new Point(2, 0);
					break;
			}
			for (int i = 0; i < TabCount; i++)
			{
				Size tabSize = _pages[i].TabRectangle.Size;
				if (!tabSize.IsEmpty)
				{
					_pages[i].SetTabLocation(pos);
					if (!_verticalDock)
						pos.X += tabSize.Width;
					else
						pos.Y += tabSize.Height;
				}
				_LayoutTabContent(_pages[i]);
			}
			if (TabCount > 0)
			{
				C1DockingTabPage last = _pages[TabCount - 1];
				Size size = Size.Empty;
				switch (_hostDock.Dock)
				{
					case DockStyle.Top:
					case DockStyle.Left:
					case DockStyle.Fill:
						// The control is resized to end 2 pixels past the last tab, except on the
						// side facing the form edge.
						size = new Size(last.TabRectangle.Right + 2, last.TabRectangle.Bottom + 2);
						break;
					case DockStyle.Right:
						size = new Size(last.TabRectangle.Right, last.TabRectangle.Bottom + 2);
						break;
					case DockStyle.Bottom:
						size = new Size(last.TabRectangle.Right + 2, last.TabRectangle.Bottom);
						break;
				}
				// A strip longer than the host dock is cut to the dock's length and its tabs are
				// shrunk equally.
				bool tooLong = _verticalDock ? size.Height > maxLength : size.Width > maxLength;
				if (tooLong)
				{
					if (_verticalDock)
						size.Height = maxLength;
					else
						size.Width = maxLength;
					_ShrinkTabs(size);
				}
				if (size.Width != Width || size.Height != Height)
					Size = size;
			}
		}

		private Size _MeasureString(string text, Graphics g, StringFormat format)
		{
			Font font = _selectedTabBold ? _boldFont : Font;
			// Text is wrapped at 1024 pixels, and one pixel is added before rounding. With
			// SelectedTabBold set, every tab is measured in bold, so widths stay the same when the
			// selection moves.
			SizeF size = g.MeasureString(text, font, 1024, format);
			return new Size((int)Math.Round((double)(size.Width + 1f)), (int)Math.Round((double)(size.Height + 1f)));
		}

		private Size _MeasureTab(Graphics g, C1DockingTabPage page)
		{
			Size size = Size.Empty;
			// Hidden tabs measure as Size.Empty, which layout and hit-testing skip.
			if (!page.TabVisible)
				return size;
			StringFormat format = GetTextStringFormat();
			Size textSize = _MeasureString(page.Text, g, format);
			Size imageSize = page.Image != null ? new Size(_imageWidth, _imageWidth) : Size.Empty;
			bool vertical = (_pinned && _verticalTabs) || (!_pinned && _verticalDock);
			// horizontalText is true when unrotated text lies along the tab: horizontal tabs with
			// Default or Horizontal direction, or vertical tabs with Horizontal direction.
			bool horizontalText = (!vertical && (_textDirection == TabTextDirectionEnum.Horizontal || _textDirection == TabTextDirectionEnum.Default))
				|| (vertical && _textDirection == TabTextDirectionEnum.Horizontal);
			switch (_buttonLook)
			{
				case ButtonLookFlags.Default:
				case ButtonLookFlags.TextAndImage:
					int gap = imageSize.IsEmpty ? 0 : _padding.X;
					bool sideBySide = _buttonLayout == ButtonLayoutEnum.TextOnLeft || _buttonLayout == ButtonLayoutEnum.TextOnRight;
					// Side by side with horizontal text, the width is text + gap + image + 2 ×
					// padding X. For 50x15 text, a 16 image and padding (6, 3), this gives 50 + 6
					// + 16 + 12 = 84 by max(15, 16) + 6 = 22.
					if (sideBySide && horizontalText)
						size = new Size(textSize.Width + gap + imageSize.Width + _padding.X * 2, Math.Max(textSize.Height, imageSize.Height) + _padding.Y * 2);
					else if (!sideBySide && horizontalText)
						size = new Size(Math.Max(textSize.Width, imageSize.Width) + _padding.X * 2, textSize.Height + gap + imageSize.Height + _padding.Y * 2);
					else if (sideBySide && !horizontalText)
						size = new Size(Math.Max(textSize.Width, imageSize.Width) + _padding.Y * 2, textSize.Height + gap + imageSize.Height + _padding.X * 2);
					else
						size = new Size(textSize.Width + gap + imageSize.Width + _padding.Y * 2, Math.Max(textSize.Height, imageSize.Height) + _padding.X * 2);
					break;
				case ButtonLookFlags.Image:
					if (vertical)
						size = new Size(_imageWidth + _padding.Y * 2, _imageWidth + _padding.X * 2);
					else
						size = new Size(_imageWidth + _padding.X * 2, _imageWidth + _padding.Y * 2);
					break;
				case ButtonLookFlags.Text:
					// Text only: 50x15 text with padding (6, 3) gives 62x21 when horizontal.
					// Rotated text swaps which padding applies to which axis.
					if (horizontalText)
						size = new Size(textSize.Width + _padding.X * 2, textSize.Height + _padding.Y * 2);
					else
						size = new Size(textSize.Width + _padding.Y * 2, textSize.Height + _padding.X * 2);
					break;
			}
			// A positive ItemSize.Width fixes every tab's length along the strip.
			if (_itemSize.Width > 0)
			{
				if (vertical)
					size.Height = _itemSize.Width;
				else
					size.Width = _itemSize.Width;
			}
			// In User mode a MeasureTab handler may change each pinned tab's length. The thickness
			// across the strip is not offered.
			if (_tabSizeMode == TabSizeModeEnum.User && _measureTab != null && _pinned)
			{
				MeasureTabEventArgs args = new MeasureTabEventArgs(g, page, vertical ? size.Height : size.Width);
				_measureTab(this, args);
				if (vertical)
					size.Height = args.Width;
				else
					size.Width = args.Width;
			}
			return size;
		}

		private void _LayoutTabContent(C1DockingTabPage page)
		{
			// Both content rectangles are reset first, so scrolled-out or hidden tabs keep no
			// stale layout.
			page.HeaderRectangle = Rectangle.Empty;
			page.ImageRectangle = Rectangle.Empty;
			if (page.TabRectangle.IsEmpty)
				return;
			Rectangle rect = page.TabRectangle;
			Point margins = _renderer.GetTabOrigin(_tabHeight);
			bool vertical = (_pinned && _verticalTabs) || (!_pinned && _verticalDock);
			// Pinned tabs drop the renderer margins along their length. Left alignment starts at
			// margin Y, and the others at margin X.
			if (_pinned)
			{
				if (_align == TabAlignment.Left)
				{
					rect.Y += margins.Y;
					rect.Height -= margins.X + margins.Y;
				}
				else if (_align == TabAlignment.Right)
				{
					rect.Y += margins.X;
					rect.Height -= margins.X + margins.Y;
				}
				else
				{
					rect.X += margins.X;
					rect.Width -= margins.X + margins.Y;
				}
			}
			// Rotated text swaps the padding axes. From an 88x22 tab with margins (3, 5), the
			// width shrinks to 80, then inflating by (-6, -3) leaves 68x16.
			bool rotated = (vertical && _textDirection != TabTextDirectionEnum.Horizontal)
				|| (!vertical && (_textDirection == TabTextDirectionEnum.VerticalLeft || _textDirection == TabTextDirectionEnum.VerticalRight));
			if (rotated)
				rect.Inflate(-_padding.Y, -_padding.X);
			else
				rect.Inflate(-_padding.X, -_padding.Y);
			if (rect.Width < 0)
				rect.Width = 0;
			if (rect.Height < 0)
				rect.Height = 0;
			// The image slot is the image width plus padding. Text is dropped when the space along
			// the text is less than 10 pixels beyond what the image or padding needs.
			int imageSpace = page.Image != null ? _imageWidth + _padding.X : 0;
			int imageSize = Math.Min(_imageWidth, Math.Min(rect.Width, rect.Height));
			bool showText = true;
			int needed = _buttonLayout == ButtonLayoutEnum.TextOnLeft || _buttonLayout == ButtonLayoutEnum.TextOnRight ? imageSpace : _padding.X;
			if (rotated && rect.Height < needed + 10)
				showText = false;
			else if (!rotated && rect.Width < needed + 10)
				showText = false;
			bool hasImage = page.Image != null && imageSize > 0;
			bool textFromBottom = (_align == TabAlignment.Left && _textDirection == TabTextDirectionEnum.Default) || _textDirection == TabTextDirectionEnum.VerticalLeft;

			// Throughout, the image slot goes to HeaderRectangle and the text slot to
			// ImageRectangle. From 68x16 with TextOnRight, a 16 image takes 16x16 at the left, and
			// the text gets 46 pixels starting 22 in.
			switch (_buttonLook)
			{
				case ButtonLookFlags.Default:
				case ButtonLookFlags.TextAndImage:
					switch (_buttonLayout)
					{
						case ButtonLayoutEnum.TextOnLeft:
							if (rotated)
							{
								if (textFromBottom)
								{
									if (hasImage)
										page.HeaderRectangle = new Rectangle(rect.Left, rect.Top, rect.Width, imageSize);
									if (showText)
										page.ImageRectangle = new Rectangle(rect.Left, rect.Top + imageSpace, rect.Width, rect.Height - imageSpace);
								}
								else
								{
									if (hasImage)
										page.HeaderRectangle = new Rectangle(rect.Left, rect.Bottom - imageSpace, rect.Width, imageSize);
									if (showText)
										page.ImageRectangle = new Rectangle(rect.Left, rect.Top, rect.Width, rect.Height - imageSpace);
								}
							}
							else
							{
								if (hasImage)
									page.HeaderRectangle = new Rectangle(rect.Right - imageSpace, rect.Top, imageSize, rect.Height);
								if (showText)
									page.ImageRectangle = new Rectangle(rect.Left, rect.Top, rect.Width - imageSpace, rect.Height);
							}
							break;
						case ButtonLayoutEnum.TextOnRight:
							if (rotated)
							{
								if (textFromBottom)
								{
									if (hasImage)
										page.HeaderRectangle = new Rectangle(rect.Left, rect.Bottom - imageSpace, rect.Width, imageSize);
									if (showText)
										page.ImageRectangle = new Rectangle(rect.Left, rect.Top, rect.Width, rect.Height - imageSpace);
								}
								else
								{
									if (hasImage)
										page.HeaderRectangle = new Rectangle(rect.Left, rect.Top, rect.Width, imageSize);
									if (showText)
										page.ImageRectangle = new Rectangle(rect.Left, rect.Top + imageSpace, rect.Width, rect.Height - imageSpace);
								}
							}
							else
							{
								if (hasImage)
									page.HeaderRectangle = new Rectangle(rect.Left, rect.Top, imageSize, rect.Height);
								if (showText)
									page.ImageRectangle = new Rectangle(rect.Left + imageSpace, rect.Top, rect.Width - imageSpace, rect.Height);
							}
							break;
						case ButtonLayoutEnum.TextAbove:
							if (rotated)
							{
								if (hasImage)
									page.HeaderRectangle = new Rectangle(rect.Right - imageSize, rect.Top + (rect.Height - imageSize) / 2, imageSize, imageSize);
								if (showText)
									page.ImageRectangle = new Rectangle(rect.Left, rect.Top, rect.Width - imageSpace, rect.Height);
							}
							else
							{
								if (hasImage)
									page.HeaderRectangle = new Rectangle(rect.Left + (rect.Width - imageSize) / 2, rect.Bottom - imageSize, imageSize, imageSize);
								if (showText)
									page.ImageRectangle = new Rectangle(rect.Left, rect.Top, rect.Width, rect.Height - imageSpace);
							}
							break;
						case ButtonLayoutEnum.TextBelow:
							if (rotated)
							{
								if (hasImage)
									page.HeaderRectangle = new Rectangle(rect.Left, rect.Top + (rect.Height - imageSize) / 2, imageSize, imageSize);
								if (showText)
									page.ImageRectangle = new Rectangle(rect.Left + imageSpace, rect.Top, rect.Width - imageSpace, rect.Height);
							}
							else
							{
								if (hasImage)
									page.HeaderRectangle = new Rectangle(rect.Left + (rect.Width - imageSize) / 2, rect.Top, imageSize, imageSize);
								if (showText)
									page.ImageRectangle = new Rectangle(rect.Left, rect.Top + imageSpace, rect.Width, rect.Height - imageSpace);
							}
							break;
					}
					break;
				case ButtonLookFlags.Image:
					page.HeaderRectangle = rect;
					break;
				case ButtonLookFlags.Text:
					page.ImageRectangle = rect;
					break;
			}
		}

		private void _AlignTabs()
		{
			if (AlignTabs == StringAlignment.Near || _pages.Count == 0)
				return;
			// Free space is measured past the last page's tab. Example: strip width 400 and last
			// tab ending at 250 give 150; Center with indents 5 and 5 then shifts every tab by 70.
			int offset = 0;
			if (_verticalTabs)
				offset = _tabAreaRect.Bottom - _pages[_pages.Count - 1].TabRectangle.Bottom;
			else
				offset = _tabAreaRect.Right - _pages[_pages.Count - 1].TabRectangle.Right;
			int startIndent = _renderer.GetStartIndent() + (_tabAreaBorder ? 2 : 0);
			int endIndent = _renderer.GetEndIndent() + (_tabAreaBorder ? 2 : 0);
			if (_canCloseTabs && !_showCaption)
				endIndent += _buttonWidth;
			if (_showList && !_showCaption && !_multiLine)
				endIndent += _buttonWidth;
			if (AlignTabs == StringAlignment.Far)
				offset -= endIndent;
			else
				offset = (offset - startIndent - endIndent) / 2;
			for (int i = _pages.Count - 1; i >= 0; i--)
			{
				Rectangle rect = _pages[i].TabRectangle;
				if (!rect.IsEmpty)
				{
					if (_verticalTabs)
						rect.Y += offset;
					else
						rect.X += offset;
					_pages[i].TabRectangle = rect;
				}
			}
		}

		private void _FitTabs(Point start, Point end)
		{
			int startIndent = _renderer.GetStartIndent() + (_tabAreaBorder ? 2 : 0);
			int endIndent = _renderer.GetEndIndent() + (_tabAreaBorder ? 2 : 0);
			if (_canCloseTabs && !_showCaption && !_multiLine)
				endIndent += _buttonWidth;
			if (_showList && !_showCaption && !_multiLine)
				endIndent += _buttonWidth;
			// A fair share is computed only when tabs run past the end; otherwise tabSize stays 0
			// and nothing changes.
			int available = _verticalTabs ? _tabAreaRect.Height - startIndent - endIndent : _tabAreaRect.Width - startIndent - endIndent;
			int tabSize = 0;
			if (_verticalTabs)
			{
				if (end.Y > _tabAreaRect.Height - endIndent)
					tabSize = (_tabAreaRect.Height - startIndent - endIndent) / _visibleTabCount;
			}
			else if (end.X > _tabAreaRect.Width - endIndent)
				tabSize = (_tabAreaRect.Width - startIndent - endIndent) / _visibleTabCount;

			// tabs shorter than the average keep their size, the rest share the remaining space
			int count = _visibleTabCount;
			// Tabs shorter than the share keep their length, and the rest split what remains. For
			// 300 pixels and tabs 50, 200, 200: share 100, then 50 is kept, leaving 125 each, so
			// the final lengths are 50, 125, 125.
			bool again = true;
			while (again)
			{
				again = false;
				for (int i = 0; i < _pages.Count; i++)
				{
					Rectangle rect = _pages[i].TabRectangle;
					if (!rect.IsEmpty && rect.Height > 0 && rect.Width > 0)
					{
						int length = _verticalTabs ? rect.Height : rect.Width;
						if (length <= tabSize && count > 1 && !_pages[i].SuppressSelect)
						{
							available -= length;
							count--;
							// SuppressSelect serves as a temporary "kept" mark here. The packing
							// loop below clears it again.
							_pages[i].SuppressSelect = true;
							tabSize = available / count;
							if (i >= _pages.Count - 1)
								break;
							again = true;
							break;
						}
					}
				}
			}
			if (tabSize == 0)
				return;
			// Long tabs are cut to the share, and each tab is placed directly after the previous
			// one without spacing.
			for (int i = 0; i < _pages.Count; i++)
			{
				Rectangle rect = _pages[i].TabRectangle;
				if (!rect.IsEmpty)
				{
					if (_verticalTabs)
					{
						if (rect.Height > tabSize)
							rect.Height = tabSize;
						if (i > 0)
							rect.Y = _pages[i - 1].TabRectangle.Bottom;
					}
					else
					{
						if (rect.Width > tabSize)
							rect.Width = tabSize;
						if (i > 0)
							rect.X = _pages[i - 1].TabRectangle.Right;
					}
					_pages[i].TabRectangle = rect;
					_pages[i].SuppressSelect = false;
				}
			}
		}

		private void _ShrinkTabs(Size size)
		{
			int tabSize = 0;
			// Every tab gets an equal share of the strip length: 300 pixels over 4 pages gives 75.
			// A share of 0 leaves tabs unchanged.
			if (_verticalDock)
				tabSize = size.Height / _pages.Count;
			else
				tabSize = size.Width / _pages.Count;
			if (tabSize == 0)
				return;
			for (int i = 0; i < TabCount; i++)
			{
				C1DockingTabPage page = _pages[i];
				Rectangle rect = page.TabRectangle;
				if (!rect.IsEmpty)
				{
					if (_verticalDock)
					{
						rect.Height = tabSize;
						if (i > 0)
							rect.Y = _pages[i - 1].TabRectangle.Top + tabSize;
					}
					else
					{
						rect.Width = tabSize;
						if (i > 0)
							rect.X = _pages[i - 1].TabRectangle.Left + tabSize;
					}
					page.TabRectangle = rect;
					_LayoutTabContent(_pages[i]);
				}
			}
		}

		private void _FillToEnd(int first, int last, Point start, Point end)
		{
			if (_pages.Count == 0 || first > last)
				return;
			int startIndent = _renderer.GetStartIndent() + (_tabAreaBorder ? 2 : 0);
			int endIndent = _renderer.GetEndIndent() + (_tabAreaBorder ? 2 : 0);
			int spacing = TabsSpacing;
			// Reserved space follows the same rules as in _LayoutTabs, so stretched tabs stop
			// where the buttons begin.
			int reserved = (last == _pages.Count - 1 && _firstTabIndex == 0) || _multiLine ? endIndent : _buttonWidth * 2;
			if (_canCloseTabs && !_showCaption && !_multiLine)
				reserved += _buttonWidth;
			if (_showList && !_showCaption && !_multiLine)
				reserved += _buttonWidth;
			// used is the summed tab length in the range: the end position minus start minus all
			// spacings. If it is zero or the range holds one tab, the first tab's length is used
			// instead.
			int totalSpacing = spacing * (last - first);
			int used = _verticalTabs ? end.Y - spacing - start.Y - totalSpacing : end.X - spacing - start.X - totalSpacing;
			if (used == 0 || first == last)
				used = _verticalTabs ? _pages[first].TabRectangle.Height : _pages[first].TabRectangle.Width;
			// Scale factor from used to available length. Example: 388 available over 190 used
			// gives about 2.04, turning 60, 80, 50 into 122, 163, 102 after truncation.
			double ratio = (_tabAreaRect.Width - startIndent - reserved - totalSpacing) * 1d / used;
			if (_verticalTabs)
				ratio = (_tabAreaRect.Height - startIndent - reserved - totalSpacing) * 1d / used;
			int pos = _verticalTabs ? _pages[first].TabRectangle.Location.Y : _pages[first].TabRectangle.Location.X;
			for (int i = first; i <= last; i++)
			{
				Rectangle rect = _pages[i].TabRectangle;
				if (_verticalTabs)
				{
					rect.Y = pos;
					rect.Height = (int)(rect.Height * ratio);
					pos += rect.Height + spacing;
				}
				else
				{
					rect.X = pos;
					rect.Width = (int)(rect.Width * ratio);
					pos += rect.Width + spacing;
				}
				_pages[i].TabRectangle = rect;
			}
		}

		private void _UpdatePageBounds()
		{
			// Every page gets the same bounds. The counter stops the resulting layout events from
			// relaying the control.
			_initCountMe++;
			Rectangle rect = DisplayRectangle;
			for (int i = 0; i < _pages.Count; i++)
				_pages[i].Bounds = rect;
			_initCountMe--;
		}

		// The area between the previous and the new position of a moved tab
		// must not switch tabs again while the mouse passes it.
		private void _UpdateNonIntersectRect(Rectangle rectBefore, Rectangle rectNow)
		{
			// Overlapping rectangles need no guard area, so the no-switch rectangle is cleared.
			if (!rectBefore.IntersectsWith(rectNow))
			{
				if (_verticalTabs)
				{
					if (rectBefore.Bottom < rectNow.Top)
					{
						_noSwitchRect = Rectangle.FromLTRB(rectBefore.Left, rectBefore.Bottom, rectNow.Right, rectNow.Top);
						return;
					}
					_noSwitchRect = Rectangle.FromLTRB(rectNow.Left, rectNow.Bottom, rectBefore.Right, rectBefore.Top);
					return;
				}
				if (rectBefore.Right < rectNow.Left)
				{
					_noSwitchRect = Rectangle.FromLTRB(rectBefore.Right, rectBefore.Top, rectNow.Left, rectNow.Bottom);
					return;
				}
				_noSwitchRect = Rectangle.FromLTRB(rectNow.Right, rectNow.Top, rectBefore.Left, rectBefore.Bottom);
				return;
			}
			_noSwitchRect = Rectangle.Empty;
		}

		private void _BringSelectedRowToFront(int selectedRow)
		{
			if (_pages.Count == 0)
				return;
			// The front row is the row next to the pages: the last row for Top and Left alignment,
			// row 1 for Bottom and Right. Only the selected row and that row swap positions and
			// TabOrder.
			int frontRow = _tabFlow;
			if (_align == TabAlignment.Right || _align == TabAlignment.Bottom)
				frontRow = 1;
			if (selectedRow == frontRow)
				return;
			TabRowRange range = _tabRowList[selectedRow - 1] as TabRowRange;
			int selFirst = range.FirstTab;
			int selLast = range.LastTab;
			int selPos = _verticalTabs ? _pages[selFirst].TabRectangle.X : _pages[selFirst].TabRectangle.Y;
			range = _tabRowList[frontRow - 1] as TabRowRange;
			int frontFirst = range.FirstTab;
			int frontLast = range.LastTab;
			int frontPos = _verticalTabs ? _pages[frontFirst].TabRectangle.X : _pages[frontFirst].TabRectangle.Y;
			for (int i = selFirst; i <= selLast; i++)
			{
				Rectangle rect = _pages[i].TabRectangle;
				if (_verticalTabs)
					rect.X = frontPos;
				else
					rect.Y = frontPos;
				_pages[i].TabRectangle = rect;
				_pages[i].TabOrder = frontRow;
			}
			for (int i = frontFirst; i <= frontLast; i++)
			{
				Rectangle rect = _pages[i].TabRectangle;
				if (_verticalTabs)
					rect.X = selPos;
				else
					rect.Y = selPos;
				_pages[i].TabRectangle = rect;
				_pages[i].TabOrder = selectedRow;
			}
		}

		private void _PaintMouseOver()
		{
			// Ends hot-tracking. It clears the hot tab and the no-switch area and invalidates the
			// previous hot tab and the selected tab.
			_noSwitchRect = Rectangle.Empty;
			if (_hotIdx >= 0 && _hotIdx < _pages.Count)
			{
				int prevHotIdx = _hotIdx;
				_hotIdx = -1;
				C1DockingTabPage page = _pages[prevHotIdx];
				if (page != null && _hotTrack)
				{
					if (!page.TabRectangle.IsEmpty)
						Invalidate(page.TabRectangle);
				}
			}
			if (_selectedIndex >= 0 && _selectedIndex < _pages.Count)
				Invalidate(_pages[_selectedIndex].TabRectangle);
		}

		private void _HotTrackButton(int x, int y)
		{
			// Each button repaints and shows its tooltip only when the pointer moves onto or off
			// it. Scroll arrows count as hovered only while scrolling that way is possible.
			if (!_closeRect.IsEmpty)
			{
				bool over = _closeRect.Contains(x, y);
				if (over != _mouseOverClose)
				{
					_mouseOverClose = over;
					Invalidate(_closeRect);
					if (_mouseOverClose)
					{
						string text = GetTooltipText(UIStringsEnum.DockingTabCloseTooltip);
						TooltipWindow.Show(_closeRect, text);
					}
				}
			}
			if (!_listRect.IsEmpty)
			{
				bool over = _listRect.Contains(x, y);
				if (over != _mouseOverList)
				{
					_mouseOverList = over;
					Invalidate(_listRect);
					if (_mouseOverList)
					{
						string text = GetTooltipText(UIStringsEnum.DockingTabListTooltip);
						TooltipWindow.Show(_listRect, text);
					}
				}
			}
			if (_scrollActive)
			{
				bool overPrev = _scrollLeftRect.Contains(x, y);
				if (overPrev)
					overPrev = CanScrollBack();
				if (overPrev != _mouseOverScrollPrev)
				{
					_mouseOverScrollPrev = overPrev;
					Invalidate(_scrollLeftRect);
					if (_mouseOverScrollPrev)
					{
						string text = GetTooltipText(UIStringsEnum.DockingTabScrollPrevTooltip);
						TooltipWindow.Show(_scrollLeftRect, text);
					}
				}
				bool overNext = _scrollRightRect.Contains(x, y);
				if (overNext)
					overNext = CanScrollForward();
				if (overNext != _mouseOverScrollNext)
				{
					_mouseOverScrollNext = overNext;
					Invalidate(_scrollRightRect);
					if (_mouseOverScrollNext)
					{
						string text = GetTooltipText(UIStringsEnum.DockingTabScrollNextTooltip);
						TooltipWindow.Show(_scrollRightRect, text);
					}
				}
			}
			// The tooltip stays up while any button is hovered and closes when none is.
			if (!_mouseOverClose && !_mouseOverScrollNext && !_mouseOverScrollPrev && !_mouseOverList)
				TooltipWindow.Hide();
		}

		private void _ResetMouseOver()
		{
			_mouseOverScrollPrev = false;
			_mouseOverScrollNext = false;
			_mouseOverClose = false;
			_mouseOverList = false;
			if (!_closeRect.IsEmpty)
				Invalidate(_closeRect);
			if (!_listRect.IsEmpty)
				Invalidate(_listRect);
			if (_scrollActive)
			{
				Invalidate(_scrollLeftRect);
				Invalidate(_scrollRightRect);
			}
			TooltipWindow.Hide();
		}

		internal int HitTestTab(int x, int y)
		{
			// Returns the first visible tab containing the point. Scrolled-out tabs have empty
			// rectangles and never match.
			for (int i = 0; i < _pages.Count; i++)
			{
				C1DockingTabPage page = _pages[i];
				if (page.TabVisible)
				{
					if (page.TabRectangle.Contains(x, y))
					{
						return i;
					}
				}
			}
			return -1;
		}

		private void _CheckForIsDockControl()
		{
			bool oldFloating = _floating;
			// Floating means the parent is a FloatingTabForm or BorderlessForm. FloatingChanged is
			// raised only on a real change.
			_floating = this.Parent is FloatingTabForm || this.Parent is BorderlessForm;
			if (_floating != oldFloating)
				OnFloatingChanged(EventArgs.Empty);
			_isDockControl = this.Parent is CalviNixDock;
			if (_isDockControl)
			{
				_hostDock = this.Parent as CalviNixDock;
				_verticalDock = _hostDock.Dock == DockStyle.Left || _hostDock.Dock == DockStyle.Right;
				// A pinned control that is alone in a dock larger than one tab thickness fills the
				// dock's client area.
				if (this.Parent.Controls.Count == 1 && _hostDock.Width > _tabHeight
					&& _hostDock.Height > _tabHeight && _pinned)
					Size = this.Parent.ClientSize;
			}
			// Pages get pin modes only when docked with CanAutoHide; otherwise every page shows no
			// pin state.
			if (_canAutoHide && _isDockControl)
			{
				_pages.SetAllPageModes(_pinned ? C1DockingTabPage.PinState.Pinned : C1DockingTabPage.PinState.AutoHide);
				return;
			}
			_pages.SetAllPageModes(C1DockingTabPage.PinState.None);
		}

		private C1DockingTab _GetNewDockingTabWithPage(C1DockingTabPage c1DockingTabPage)
		{
			// The popup form starts at this control's screen position and size. The new tab fills
			// it once the page is added and selected.
			BorderlessForm popup = new BorderlessForm();
			c1DockingTabPage.Visible = true;
			popup.Size = Size;
			popup.Location = Parent.PointToScreen(Location);

			// The new tab links to the root creator before anything else. It is marked as a
			// detached, pinned copy sharing the host dock, with a name suffix from 0 to 9999.
			C1DockingTab newDock = new C1DockingTab();
			Random random = new Random();
			newDock.Name = "Dummy_" + random.Next(10000).ToString();
			newDock.SetCreatorTab(this);
			newDock.Size = Size;
			newDock._detachedCopy = true;
			newDock._hostDock = _hostDock;
			newDock._pinned = true;

			// Appearance and behavior settings are copied one by one, and the UI strings are
			// copied by position. A setting missing from this list keeps its default in torn-off
			// tabs.
			newDock.Alignment = Alignment;
			newDock.AlignTabs = this.AlignTabs;
			newDock.Animate = Animate;
			newDock.BackColor = this.BackColor;
			newDock.ForeColor = this.ForeColor;
			newDock.Font = this.Font;
			newDock.TabAreaBackColor = this.TabAreaBackColor;
			newDock.BackgroundImage = this.BackgroundImage;
			newDock.BorderStyle = this.BorderStyle;
			newDock.ShowCaption = this.ShowCaption;
			newDock.ContextMenu = this.ContextMenu;
			newDock.CanMoveTabs = this.CanMoveTabs;
			newDock.CanCloseTabs = this.CanCloseTabs;
			newDock.ShowTabList = this.ShowTabList;
			newDock.CanAutoHide = this.CanAutoHide;
			newDock.HotTrack = this.HotTrack;
			newDock.ImageList = this.ImageList;
			newDock.ItemSize = this.ItemSize;
			newDock.Indent = this.Indent;
			newDock.MultiLine = this.MultiLine;
			newDock.Padding = this.Padding;
			newDock.TabSizeMode = this.TabSizeMode;
			newDock.SplitterWidth = this.SplitterWidth;
			newDock.ShowSingleTab = this.ShowSingleTab;
			newDock.ShowToolTips = this.ShowToolTips;
			newDock.TabLook = this.TabLook;
			newDock.TabLayout = this.TabLayout;
			newDock.TabStyle = this.TabStyle;
			newDock.TabsCanFocus = this.TabsCanFocus;
			newDock.SelectedTabBold = this.SelectedTabBold;
			newDock.TabAreaBorder = this.TabAreaBorder;
			newDock.TabAreaSpacing = TabAreaSpacing;
			newDock.TabsSpacing = TabsSpacing;
			newDock.TextDirection = TextDirection;
			int i;
			for (i = 0; i < this.UIStrings.Count; i++)
			{
				newDock.UIStrings.SetValueAt(i, this.UIStrings.GetValueAt(i));
			}
			newDock.TabPages.Add(c1DockingTabPage);
			newDock.SelectedIndex = 0;
			popup.Controls.Add(newDock);
			newDock.Dock = DockStyle.Fill;
			return newDock;
		}

		// 0: not on the dock border; 1: on the outer border of the dock;
		// 2: on an inner border; 3: no splitter needed.
		private int _GetEdgeState(SplitterEdge edge)
		{
			if (!_isDockControl)
				return 0;
			int state = 0;
			int areaSize = _hostDock.GetAutoHideAreaSize();
			DockStyle dock = _hostDock.Dock;
			// A Fill dock reports 3 for every edge. Example: the Left edge of a tab at x 0 scores
			// 1 in a Right dock and 2 otherwise. In a Left dock, a tab whose Left equals the
			// auto-hide area size scores 3.
			if (dock == DockStyle.Fill)
				return 3;
			switch (edge)
			{
				case SplitterEdge.Left:
					if (Left == 0)
					{
						if (dock == DockStyle.Right)
							state = 1;
						else
							state = 2;
					}
					else if (dock == DockStyle.Left && Left == areaSize)
						state = 3;
					break;
				case SplitterEdge.Top:
					if (Top == 0)
					{
						if (dock == DockStyle.Bottom)
							state = 1;
						else
							state = 2;
					}
					else if (dock == DockStyle.Top && Top == areaSize)
						state = 3;
					break;
				case SplitterEdge.Right:
					if (Left + Width == _hostDock.ClientRectangle.Right)
					{
						if (dock == DockStyle.Left)
							state = 1;
						else
							state = 2;
					}
					else if (dock == DockStyle.Right)
					{
						if (Left + Width == _hostDock.ClientRectangle.Right - areaSize || _hostDock.ClientRectangle.Width == 0)
							state = 3;
					}
					break;
				case SplitterEdge.Bottom:
					if (Top + Height == _hostDock.ClientRectangle.Bottom)
					{
						if (dock == DockStyle.Top)
							state = 1;
						else
							state = 2;
					}
					else if (dock == DockStyle.Bottom)
					{
						if (Top + Height == _hostDock.ClientRectangle.Bottom - areaSize || _hostDock.ClientRectangle.Height == 0)
							state = 3;
					}
					break;
			}
			return state;
		}

		private void _StartSplitterDrag()
		{
			// Dragging an edge with state 1 resizes the host dock. Any other edge resizes this
			// control and sets undockPending, so the next resize updates its position in the dock.
			bool outerEdge = false;
			switch (_draggingSplitter)
			{
				case SplitterEdge.Left:
				case SplitterEdge.Right:
				case SplitterEdge.Top:
				case SplitterEdge.Bottom:
					outerEdge = _GetEdgeState(_draggingSplitter) == 1;
					break;
			}
			if (outerEdge)
			{
				dockDragController.Attach(_hostDock, _splitterWidth, _draggingSplitter);
				return;
			}
			undockPending = true;
			dockDragController.Attach(this, _splitterWidth, _draggingSplitter);
		}

		private void _CollectCreatedTabs(Control parent, IList list)
		{
			// Gathers tabs whose root is this control from the whole child tree (skipping
			// MdiClient contents) and from floating forms owned by a form.
			foreach (Control control in parent.Controls)
			{
				if (control is C1DockingTab && control != this && ((C1DockingTab)control).RootTab == this)
					list.Add(control);
				if (!(control is MdiClient) && control.Controls.Count > 0)
					_CollectCreatedTabs(control, list);
			}
			if (parent is Form)
			{
				foreach (Form owned in ((Form)parent).OwnedForms)
				{
					if (owned is FloatingTabForm && owned.Controls.Count == 1)
					{
						Control control = owned.Controls[0];
						if (control is C1DockingTab && control != this && ((C1DockingTab)control).RootTab == this)
							list.Add(control);
					}
				}
			}
		}

		private static void _StartHoverTimer(C1DockingTab tab, int tabIdx)
		{
			// Restarting the timer means the 500 ms count starts again whenever the pointer moves
			// onto a tab.
			_hoverTimer.Stop();
			_hoverTab = tab;
			_hoverTabIndex = tabIdx;
			_hoverTimer.Start();
		}

		private static void OnHoverTimer(object sender, EventArgs e)
		{
			// The shared state is cleared before acting. The tab is selected only if the cursor is
			// still over the same tab. Exceptions are swallowed, so a failed selection does
			// nothing.
			_hoverTimer.Stop();
			C1DockingTab tab = _hoverTab;
			int tabIdx = _hoverTabIndex;
			_hoverTab = null;
			_hoverTabIndex = -1;
			try
			{
				if (tab != null && !tab.IsDisposing)
				{
					Point p = tab.PointToClient(Cursor.Position);
					if (tab.HitTestTab(p.X, p.Y) == tabIdx)
					{
						tab.SelectedIndex = tabIdx;
					}
				}
			}
			catch {}
		}

		#region ** serialization helper functions for layouting

		public static void SaveLayout(Form form, Stream stream)
		{
			// Serializes an AllDockingTabs snapshot of the form as XML. Closing the StreamWriter
			// also closes the passed stream.
			XmlSerializer serializer = new XmlSerializer(typeof(AllDockingTabs));
			TextWriter writer = new StreamWriter(stream);
			AllDockingTabs atabs = new AllDockingTabs(form);
			serializer.Serialize(writer, atabs);
			writer.Close();
		}

		public static void SaveLayout(Form form, string filename)
		{
			// FileMode.Create overwrites an existing file. Other processes may read it while it is
			// written.
			FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.Read);
			SaveLayout(form, fs);
			fs.Close();
		}

		public static void RestoreLayout(Form form, Stream stream)
		{
			// Marks are cleared first, DTD processing is prohibited and no resolver is set while
			// reading. Tabs still unmarked after Restore are removed or hidden by _FinishRestore.
			_PrepareRestore(form);
            XmlSerializer serializer = new XmlSerializer(typeof(AllDockingTabs));
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			AllDockingTabs tabs;
			using (XmlReader reader = XmlReader.Create(stream, settings))
			{
				tabs = (AllDockingTabs)serializer.Deserialize(reader);
			}
			tabs.Restore(form);
			_FinishRestore(form);
		}

		public static void RestoreLayout(Form form, string filename)
		{
			// FileMode.Open requires the file to exist.
			FileStream fs = new FileStream(filename, FileMode.Open);
			RestoreLayout(form, fs);
			fs.Close();
		}

		private static void _PrepareRestore(Control form)
		{
			// Recursion stops at each C1DockingTab and at MdiClient. The single control of each
			// owned FloatingTabForm is cast to C1DockingTab.
			foreach (Control co in form.Controls)
			{
				if (co is C1DockingTab)
					((C1DockingTab)co).LayoutRestoreMark = false;
				else if (!(co is MdiClient) && co.Controls.Count > 0)
				{
					_PrepareRestore(co);
				}
			}
			// floating tabs live in owned forms
			if (form is Form)
			{
				foreach (Form popup in ((Form)form).OwnedForms)
				{
					if (popup is FloatingTabForm && popup.Controls.Count == 1)
					{
						Control co = popup.Controls[0];
						((C1DockingTab)co).LayoutRestoreMark = false;
					}
				}
			}
		}

		private static void _FinishRestore(Control form)
		{
			// Iterates backwards because disposing removes the control from the collection.
			// Unmarked detached copies are disposed, and other unmarked tabs are hidden.
			for (int i = form.Controls.Count - 1; i >= 0; i--)
			{
				Control co = form.Controls[i];
				C1DockingTab dockingTab = co as C1DockingTab;
				if (dockingTab != null && !dockingTab.LayoutRestoreMark)
				{
					if (dockingTab.IsDetachedCopy)
						dockingTab.Dispose();
					else
						dockingTab.Visible = false;
				}
				else if (!(co is MdiClient) && co.Controls.Count > 0)
				{
					_FinishRestore(co);
				}
			}
			if (form is Form)
			{
				// Owned floating forms are disposed when empty, or when their tab is an unmarked
				// detached copy, which is disposed with them.
				for (int i = ((Form)form).OwnedForms.Length - 1; i >= 0; i--)
				{
					Form popup = ((Form)form).OwnedForms[i];
					if (popup is FloatingTabForm)
					{					
						if (popup.Controls.Count == 0)
						{
							popup.Dispose();
						}
						else 
						{
							C1DockingTab tab = popup.Controls[0] as C1DockingTab;
							if (!tab.LayoutRestoreMark && tab.IsDetachedCopy)
							{
								tab.Dispose();
								popup.Dispose();
							}
						}
					}
				}
			}
		}

		#endregion ** serialization helper functions for layouting

		internal static bool ActivateMnemonicTab(char charCode)
		{
			// From a floating or caption overlay form, the owner form is searched instead. The
			// first tab in the returned stack that matches gets focus.
			Form theActiveForm = System.Windows.Forms.Form.ActiveForm;
			if (theActiveForm is FloatingTabForm || theActiveForm is CaptionOverlayForm)
				theActiveForm = theActiveForm.Owner;

			if (theActiveForm != null)
			{
				C1Stack c1tabs = CalviNixDock.GetAllC1DockingTabControlsFromRootFormExhaustively(theActiveForm, typeof(C1DockingTab));
				if (c1tabs.Count > 0)
				{
					foreach (C1DockingTab c1dt in c1tabs)
					{
                        if (c1dt.SelectTabByMnemonic(charCode))
                        {
                            c1dt.Focus();
                            return true;
                        }
					}
				}
			}
			return false;
		}

		#region ** private
		/// <summary>
		/// Routes child additions and removals through the page collection. The owner's
		/// _hostingPage flag goes with each call, and only the designer gets a message box instead
		/// of an exception on a failed add.
		/// </summary>
		private class TabControlCollection : ControlCollection
		{
			private C1DockingTab ct = null;
			public TabControlCollection(C1DockingTab owner) : base( (Control) owner)
			{
				ct = owner;
			}
	
			public override void Add(Control value)
			{
				try
				{
					ct.TabPages.SuspendPage(value, ct._hostingPage);
					base.Add(value);
					ct.TabPages.ResumePage(value, ct._hostingPage);
				}
				catch
				{
					if (ct.IsDesignMode)
					{
						MessageBox.Show(UiStrings.DockingTabPageContainerError);
					}
					else
						throw;
				}
			}

			public override void Remove(Control value)
			{
				// The index is captured before removal because SetHiddenPage and ReleasePage both
				// need it once the control is gone.
				int idx = this.IndexOf(value);
				ct.TabPages.SetHiddenPage(value, idx, ct._hostingPage);
				base.Remove (value);
				ct.TabPages.ReleasePage(value, idx, ct._hostingPage);
			}
		}

		/// <summary>
		/// Inclusive index range of one tab row. Both ends belong to the row.
		/// </summary>
		private class TabRowRange
		{
			public int FirstTab = 0;
			public int LastTab = 0;

			public TabRowRange(int firstTab, int lastTab)
			{
				FirstTab = firstTab;
				LastTab = lastTab;
			}
		}

		/// <summary>
		/// The four edges are the values used by the hit test and the drag. None marks the pointer
		/// as on no edge.
		/// </summary>
		internal enum SplitterEdge : int
		{
			Left = 0,
			Top = 1,
			Right = 2,
			Bottom = 3,
			None = 4,
		}
		#endregion private
    }
}
