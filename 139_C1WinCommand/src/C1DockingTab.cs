using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Threading;
using System.Collections;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;
using Interop = Microsoft.Win32;
using Inner = System.Windows.Forms;
using System.Collections.Generic;
using C1.Util;
using C1.Util.Win;
using C1.Win.Themes;
using C1.Win.Themes.Shared;
using C1.Win.Command.Localization;
using C1.Win.Command.Docking;
using C1.Win.Command.Design;
using C1.Win.Command.Docking.Drawing;
using C1.Win.Command.Docking.Style;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents a tab control that provides overlaying pages accessible via tabs.
	/// </summary>
	[C1Description("C1DockingTab", "Represents a tab control that provides overlaying pages accessible via tabs.")]
	[DesignerCategory("Form")]
	[ToolboxBitmap(typeof(C1DockingTab), "C1DockingTab.png")]
	[ToolboxItem(true)]
	public partial class C1DockingTab : Inner.Control, ISupportInitialize, IC1StyledControl, IDocking, IControlsChanged, IDockingTab, ITabScrollButtons, IFontOwner, IC1ThemeControl, IC1ThemeControlEx
	{
		#region static

		// dockings that should be taken into account in LayoutEngine
		private static readonly List<Control> s_layoutExclude = new List<Control>();
		//timer stuff
		private static readonly C1Timer s_timer;
		private static C1DockingTab s_timerOwner;
		private static int s_timerIndex = -1;
		//used for dragging and selecting tab; allows to access from nested loops 
		//in threadsave manner
		private	 static readonly Hashtable s_tabsSplitterTable = new Hashtable();

		internal static TabSplitter TabSplitter
		{
			get
			{
				// Each thread gets its own TabSplitter, keyed by managed thread id, so nested drag
				// and selection loops on one UI thread share a single instance. The entry is
				// created on first access and is never removed here, so the table grows by one
				// entry for every distinct thread that touches this property.
				int curr = Thread.CurrentThread.ManagedThreadId;
				// Between ContainsKey and Add there is no lock. Two threads asking for different
				// ids each add their own key. If the same id were ever added twice, Hashtable.Add
				// would throw ArgumentException.
				if (s_tabsSplitterTable.ContainsKey(curr))
					return (TabSplitter)s_tabsSplitterTable[curr];
				else
				{
					TabSplitter t = new TabSplitter();
					s_tabsSplitterTable.Add(curr, t);
					return t;
				}
			}
		}

		// max width of tabs' icons
		private static readonly int s_maxImage = 16;

		//static constructor
		static C1DockingTab()
		{
			// A single static timer is shared by all instances. s_timerOwner and s_timerIndex
			// record which control and which tab the current tick belongs to, so only one control
			// at a time can own a pending 500 ms timer action.
			s_timer = new C1Timer();
			s_timer.Interval = 500;
			s_timer.Tick += new EventHandler(s_timer_Tick);
		}
		#endregion //static

		#region fields

		private StringAlignment? _tabTextAlignment;
		private C1DockingTabPages _pages;
		private bool _initializing;
		private bool _slideParenting;
		// indicates whether the Dispose() method was called
		private bool _disposing;
		private int _updatingLayout;
		private ImageList _imageList;
		private int _tabHeight;
		private bool _vert;
		private bool _canMoveTabs;
		private bool _hotTrack;
		private bool _rightToLeftLayout;
		private int _maxImage;
		private TabAlignment _alignment;
		private TabSizeModeEnum _sizeMode;
		private bool _multiline;
		private bool _scrollActive;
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
		private bool _dockVert;
		private TabSlide _slide;
		private StringAlignment _alignTabs;
		private C1DockingTab _creator;
		private TabPageList _tabPageList;
		private bool _showToolTips;
		private bool _canCloseTabs;
		private bool _showCaption;
		private bool _showTabList;
		private bool _canAutoHide;
		private bool _dummy;
		private bool _tabAreaBorder;
		private bool _selectedTabBold;
		private Font _boldfont;
		private VisualStyleDescriptor _styleDescriptor;
		private AmbientPropertyMonitor _ambientVisualStyleMonitor;
		private AnchorStyles _direction;
		private TabTextDirectionEnum _textDirection;
		private bool _sliding;
		private bool _restoredXml;
		private ArrayList _closedPages;
		private Keys _dockPreventModifierKey;
		private bool _invisibleOnTabPageClose;
		private bool _invisibleOnTabPageCloseUpdating;
		private DockingTabRendererTheme _themeRenderer;
		private DockingTabStyle _style;
		private bool _elementPressed;
		private C1DockingTabPage _hotPage;
		private bool _mouseWasDown;
		private bool _mouseIsDown;
		private bool? _canDrag;
		private TabStyleEnum _rendererTabStyle;
		private VisualStyle _rendereVisualStyle;
		private DockingTabRenderer _renderer;
		private bool _tabPageMoving;
		private bool _isScrollLeft;
		private C1AutoTimer _scrollTimer;
		private bool _isAutoHidden;
		private CloseBoxPositionEnum _closeBox;
		private bool _suspendLayoutParent;
		private ContextMenuStrip _tabEditCtxMenu;
		private ToolStripTextBox _tabEditTextBox;
		private C1DockingTabPage _renamingTab;
		private bool _suspendSelectedIndexChanged;
		private object _lastSelectedTab;
		private bool _useThemes;
		private CalviNixThemeProxy _themeProxy;
		private Font _themedFont;

		// the index of the tab that is selected now
		private int _selectedIndex = -1;
		// the index in the list of tab pages of the tab that should
		// be active initially, when the control is intialized
		private int _initActive = -1;
		// width of the splitter to tear off the tab
		private int _splitterWidth = 3;
		// the area that doesn't contain tabs; used to calc index in datafiles
		private Rectangle _deadSpace = Rectangle.Empty;
		// the row of tabs
		private readonly List<TabRow> _rows = new List<TabRow>();
		// the index of tab the mouse is over
		private int _hotPageIdx = -1;
		// padding of the tab
		private Point _padding = new Point(6, 3);
		// frame rectangle
		private Rectangle _frameRect = Rectangle.Empty;
		//the area where tabs are being drawn
		private Rectangle _tabsArea = Rectangle.Empty;
		//left arrow activating scroll
		private Rectangle _leftArrowRect = Rectangle.Empty;
		//right arrow activating scroll
		private Rectangle _rightArrowRect = Rectangle.Empty;
		//close button rect
		private Rectangle _closeRect = Rectangle.Empty;
		//list button rect
		private Rectangle _listRect = Rectangle.Empty;

	
		// indent (of the 0-row only);distance between the leftmost tab and the edge of the control
		private int _indent = 5;
		// width of the scroll bar in scrolltabs mode
		private readonly int _scrollW = 15;
		// the number of rows with tabs
		private int _rowCount = 1;
		// determines the size of tabs. The magnitude in the alignment direction is ignored
		// if not set - minimal size to fit the text and image
		private Size _itemSize = Size.Empty;
		// indicated the mode of positioning of tabs: tabs fit into one row and are not allowed to move or in multiple rows
		// so that all tabs are not occluded.(opposed to ScrolButtons mode , where not all tabs fit onto the screenand 
		// are accessed by moving the row around) 
		// locked mode doesn't allow to drag tabs
		private bool _locked = true;
		// this width and height (depending on the alignment) is assigned to the TabSlide when auto-hide mode is on.
		private int _slideSize = 200;
		// the _slide property to set up when it was floating and was switched to the auto-hide mode
		private Rectangle _oldBounds = Rectangle.Empty;
		// the rectangle of the auto-hiding button.
		private Rectangle _activeSlideButton = Rectangle.Empty;
		// internal field. Helps to determine the active slide button. Sets in the CalcRects method
		private int _activeSlideButtonIdx = -1;
		// the point at which the button was pressed to start dragging (in button coordinates)
		private Point _startDragPoint = Point.Empty;
		// keeps strings to localize
		private readonly UIStrings _uistrings = new UIStrings();
		// backup; true if the tabs are visible
		private bool _showSingleTab = true;
		// if false, then all tabs are invisible
		private bool _showTabs = true;
		// if false, pressing 'Tab' will not put focus on the DockingTabs while it is active
		private bool _tabsCanFocus = true;
		// if false, 'Ctrl+Tab' will not work if DockingTabs is active but focus is located on a control inside a page
		private bool _acceptsCtrlTab = true;
		// spacing between tabs
		private int _tabsSpacing = 1000;
		// distance between the content of the tab and the frame 
		private int _tabAreaSpacing = 2;
		// the border of the whole Tabbed control
		private BorderStyle _borderStyle = BorderStyle.Fixed3D;
		// indicates the appearance of tabs: Normal, OfficeXP, XP
		private TabStyleEnum _tabStyle = TabStyleEnum.Office2010;
		// indicates the visual style. If there is only one of such types in TabStyle enum, then it is the same as TabStyle
		private VisualStyle _visualStyle = VisualStyle.System;
		// if the XP theme was selected from the list without any reason, we should realize our's
		// for example, not XP but VistaClassic
		private VisualStyle _visualStyleBase = VisualStyle.System;
		// allows to the underlying control to overwrite its background and border
		private Color _backColor = Color.Empty;
		// background color of the tab area; it's different from the _backColor in the way that
		// _backColor is used to draw the borders of the main layout and covers the whole control
		// _tabAreaBackColor only fills the area that has tabs at this moment. Used in derived class CurrentPageArea.
		private Color _tabAreaBackColor = Color.Empty;
		// indicated whether focus rectangle of header items should be drawn
		private bool _tabsShowFocusCues = true;
		// the last position of the gouse; used for dragging pages
		private Point _lastMousePosition = Point.Empty;
		// index of the active page before the mouse was over the tabs and hottracking occured. 
		//This index is used in scrolling while mouse coursor is over the corresponding scroll arrow
		private int _oldIndex = -1;
		// the state of the FormFocus cues. Saved to be restored when focus comes from the form to the DockingTabs.
		//Used to show the focus rectangle on the tab header while the tabs have focus.
		private bool _savedShowFocusCues=true;
		#endregion //fields

		/// <summary>
		/// Initializes a new instance of the <see cref="C1DockingTab"/> class.
		/// </summary>
		public C1DockingTab()
		{
			// The public constructor runs the provider validation before initialization. The
			// internal constructor with the licensed flag skips that check and runs only
			// InitInternal.
			C1.Win.Command.ProviderInfo.Validate(typeof(C1DockingTab), this);
			InitInternal();
		}

		internal C1DockingTab(bool licensed)
		{
			InitInternal();
		}

		//internal flag. 
		//Set to true when the whole docking system resizes to prevent undocking of nested docking tabs
		internal static bool Resizing {get;set;}

		private void InitInternal()
		{
			// _initializing stays true while pages, slide and style descriptor are created.
			// Handlers that test Initializing therefore skip layout work during this phase.
			_initializing = true;
			// Double buffering, user paint and painting everything in WM_PAINT work together. The
			// whole control is painted in OnPaint into an off-screen buffer, and background
			// erasing is skipped, which avoids flicker while tabs are being redrawn.
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// ContainerControl marks this control as one that holds other controls, which is what
			// the page contents are.
			SetStyle(ControlStyles.ContainerControl, true);
			// The base TabStop is forced to false. The public TabStop property below always
			// returns false and ignores assignment, so this is the only place the underlying value
			// is set.
			base.TabStop = false;

			_pages = new C1DockingTabPages(this);
			_slide = new TabSlide(this);
			((Control)_slide).SizeChanged += new EventHandler(_slide_SizeChanged);
			_tabPageList = new TabPageList(this);
			// The bold font is derived from the font current at construction time. It is used for
			// a bold selected tab, so a later change of Font does not update it through this line.
			_boldfont = new Font(Font, FontStyle.Bold);
			_ambientVisualStyleMonitor = new AmbientPropertyMonitor(this, "VisualStyle");
			((IC1StyledControl)this).RecreateStyleDescriptor();
			_initUIStrings();
			// _initializing is cleared before Animate, the style object, KeepClosedPages and the
			// collection handlers are set up. Those assignments therefore run with normal,
			// non-initializing behavior.
			_initializing = false;

			Animate = true;
			_style = new DockingTabStyle(this);
			KeepClosedPages = true;
			// Page events are hooked only after the collection exists and initialization has
			// finished. Pages that existed before this point would not go through TabPageAdded.
			_pages.PageAdded += new TabPageEventHandler(TabPageAdded);
			_pages.PageRemoved += new TabPageRemovedEventHandler(TabPageRemoved);
		}

		// if the page is removed from the _pages collection, corresponding properties like 
		// _lastNotFit and so on should be updated
		private void TabPageRemoved(object sender, TabPageRemovedEventArgs e)
		{
			C1DockingTabPage cur = e.TabPage;
			// The page is detached from the active state and from its collection before the
			// disposing check. Cleanup of the page itself therefore happens even while the control
			// is being disposed.
			cur.RemoveFromActive();
			cur.Collection = null;

			//when the control is disposed, there is no need in manipulation with FirstVisible,  SelectedIndex props, and so on
			if (IsDisposing)
				return;
			//reset _firstVisible since the _lastNotFit and _firstVisible properties - is based on the indices of the tabs
			//- so it is necessary to change the flow if the tabs are removed
			ResetFirstVisible();
			// If the removed page sat at or before the selection, the selection moves back by one
			// and is clamped to the new last index. For example, with pages 0 to 4 and page 2
			// selected, removing page 1 selects index 1, the same page. Removing page 2 also
			// selects index 1. Removing the only page gives Math.Min(-1, -1), which is -1, meaning
			// no selection.
			if (_selectedIndex >= e.PageIndex)
				SelectedIndex = Math.Min(SelectedIndex - 1, TabPages.Count - 1);
			// recalc the layout 
			Refresh(!AutoHiding, false);
		}

		// if the page is being added to the _pages collection, the properties of the tab such as ShowCaption, 
		//FormFocusRectangle, PinButton should be updated
		private void TabPageAdded(object sender, TabPageEventArgs e)
		{
			C1DockingTabPage cur = e.TabPage;
			// The sender is assumed to be the C1DockingTabPages that raised the event. Any other
			// sender type would make this cast throw.
			cur.Collection = (C1DockingTabPages)sender;
			cur.CaptionVisible = ShowCaption;
			// The per-tab close button appears only with the Default close box position. Other
			// positions draw a shared close box instead.
			cur.CloseButton = CanCloseTabs && CloseBox == CloseBoxPositionEnum.Default;
			if (CanAutoHide && Docking)
				cur.PinButton = C1DockingTabPage.PinEnum.On;
			else
				cur.PinButton = C1DockingTabPage.PinEnum.Hide;
			cur.ListButton = ShowTabList;
			// The page flags above are applied even during initialization. Visibility, selection
			// and layout are left to EndInit.
			if (Initializing)
				return;

			ResetFirstVisible();
			// When every tab is hidden, the control hides itself. _isAutoHidden records that this
			// hiding was automatic, so that the control becomes visible again once a visible tab
			// is added.
			if (!HasVisibleTabs)
			{
				if (Visible)
				{
					_isAutoHidden = true;
					Visible = false;
				}
			}
			else
			{
				if (_isAutoHidden)
					Visible = true;
				// In locked mode a newly added page becomes selected, but only when nothing is
				// selected yet.
				if (Locked && SelectedTab == null)
					SelectedTab = cur;
				Refresh(false, false);
			}
			// This runs after the branch above, so it also covers a control that was hidden by
			// something other than the automatic hiding, as long as it is not floating.
			if (HasVisibleTabs && !Floating && !Visible)
				InternalSetVisibleOnTabPageAdd();
		}

		// fills the localizable strings of the control
		private void _initUIStrings()
		{
			// The entries are added in UIStringsEnum order with AddInOrder. Reordering these calls
			// would likely misalign keys and strings.
			_uistrings.AddInOrder(UIStringsEnum.DockingTabCloseTooltip, Strings.DockingTabCloseTooltip, Strings.DockingTabCloseTooltipHlp);
			_uistrings.AddInOrder(UIStringsEnum.DockingTabPinTooltip, Strings.DockingTabPinTooltip, Strings.DockingTabPinTooltipHlp);
			_uistrings.AddInOrder(UIStringsEnum.DockingTabScrollNextTooltip, Strings.DockingTabScrollNextTooltip, Strings.DockingTabScrollNextTooltipHlp);
			_uistrings.AddInOrder(UIStringsEnum.DockingTabScrollPrevTooltip, Strings.DockingTabScrollPrevTooltip, Strings.DockingTabScrollPrevTooltipHlp);
			_uistrings.AddInOrder(UIStringsEnum.DockingTabListTooltip, Strings.DockingTabListTooltip, Strings.DockingTabListTooltipHlp);
		}

		#region ISupportInitialize
		void ISupportInitialize.BeginInit()
		{
			_initializing = true;
			// _updatingLayout is a counter rather than a flag, so nested BeginInit/EndInit pairs
			// stay balanced. Each BeginInit must be matched by one EndInit.
			_updatingLayout++;
		}

		void ISupportInitialize.EndInit()
		{
			_initializing = false;
			CheckCorrectVsd();
			_updatingLayout--;
			// The master dock is checked only after the layout counter is decremented, so any
			// layout that follows can run.
			CheckMasterDock();
			// Without a stored initial page, the first page is selected. The index is then reset
			// to -1 so it does not affect later selections.
			if (_initActive < 0)
				_initActive = 0;
			_setSelectedIndex(_initActive, true, false, false, false);
			_initActive = -1;
			if (_scrollActive)
				ScrollToSelectedTab();
			// AutoHiding is applied last, after selection and scrolling, using the value captured
			// while initializing.
			AutoHiding = _initAutoHiding;
		}
		#endregion //ISupportInitialize

		// save labels that are in the tab pages. ChildPanel is considered to be 
		// the control itself, not another panel, so no renaming should occur
		internal Dictionary<Control, Point> SaveLabels()
		{
			Dictionary<Control, Point> dict = new Dictionary<Control, Point>();
			// Labels are saved and restored only while the control has a parent. With no parent an
			// empty dictionary is returned and restoring does nothing.
			if (Parent != null)
				foreach (C1DockingTabPage page in TabPages)
					page.SaveLabels(dict);
			return dict;
		}

		// restores labels to the saved locations
		internal void RestoreLabels(Dictionary<Control, Point> labels)
		{
			if (Parent != null)
				foreach (KeyValuePair<Control, Point> kvp in labels)
					kvp.Key.Location = kvp.Value;
		}

		// if the XP theme was selected by a user from list, but the tabs were not shown as XP ones, 
		// we have to do some of our work to fit the user requirement.
		// For example, tabStyle = Normal, vistaStyle = XP, but we can't support it, so - we replace it with VistaStyle -> VistaClassic


		internal bool CheckVisualStyleByTabStyle(VisualStyle style, TabStyleEnum tabStyle)
		{
			switch (tabStyle)
			{
				case TabStyleEnum.Classic:
				case TabStyleEnum.Rounded:
				case TabStyleEnum.Sloping:
					// The three classic-shaped tab styles accept only the Classic visual style.
					// For a TabStyleEnum not listed here, any visual style is accepted.
					return style == VisualStyle.Classic;
				case TabStyleEnum.OfficeXP:
					return style == VisualStyle.OfficeXP;
				case TabStyleEnum.WindowsXP:
					return style == VisualStyle.WindowsXP;
				case TabStyleEnum.Office2003:
					return style == VisualStyle.Office2003Blue || style == VisualStyle.Office2003Silver || style == VisualStyle.Office2003Olive;
				case TabStyleEnum.Office2007:
					return style == VisualStyle.Office2007Blue || style == VisualStyle.Office2007Silver || style == VisualStyle.Office2007Black;
				case TabStyleEnum.Office2010:
					// System counts as a valid base for Office2010 tabs. This matches the default
					// pair, TabStyle Office2010 with VisualStyle System.
					return style == VisualStyle.Office2010Blue || style == VisualStyle.Office2010Silver || style == VisualStyle.Office2010Black || style == VisualStyle.System;
			}
			return true;
		}

		internal VisualStyle GetVisualStyleByTabStyle(TabStyleEnum tabStyle, VisualStyle oldStyle)
		{
			switch (tabStyle)
			{
				case TabStyleEnum.Classic:
				case TabStyleEnum.Rounded:
				case TabStyleEnum.Sloping:
					return VisualStyle.Classic;
				case TabStyleEnum.OfficeXP:
					return VisualStyle.OfficeXP;
				case TabStyleEnum.WindowsXP:
					return VisualStyle.WindowsXP;
				case TabStyleEnum.Office2003:
					// The color family of the old style is kept where the target family has the
					// same color. For example, Office2007Blue becomes Office2003Blue. Everything
					// else falls back to Silver, or to System for Office2010.
					if (oldStyle == VisualStyle.Office2007Blue || oldStyle == VisualStyle.Office2010Blue)
						return VisualStyle.Office2003Blue;
					return VisualStyle.Office2003Silver;
				case TabStyleEnum.Office2007:
					if (oldStyle == VisualStyle.Office2003Blue || oldStyle == VisualStyle.Office2010Blue)
						return VisualStyle.Office2007Blue;
					if (oldStyle == VisualStyle.Office2010Black)
						return VisualStyle.Office2007Black;
					return VisualStyle.Office2007Silver;
				case TabStyleEnum.Office2010:
					if (oldStyle == VisualStyle.Office2003Blue || oldStyle == VisualStyle.Office2007Blue)
						return VisualStyle.Office2010Blue;
					if (oldStyle == VisualStyle.Office2007Black)
						return VisualStyle.Office2010Black;
					if (oldStyle == VisualStyle.Office2003Olive || oldStyle == VisualStyle.Office2003Silver || oldStyle == VisualStyle.Office2007Silver)
						return VisualStyle.Office2010Silver;
					return VisualStyle.System;
			}
			return VisualStyle.System;
		}

		private void CheckCorrectVsd()
		{
			VisualStyle oldStyle = VisualStyle;
			VisualStyle oldStyleBase = this.VisualStyleBase;

			//check the current style available for the tabstyle
			if (!this.CheckVisualStyleByTabStyle(VisualStyleBase, _tabStyle))
			{
				// A Custom visual style stays Custom. Only the base style is replaced with one
				// that fits the tab style.
				bool isCustomStyle = VisualStyle == VisualStyle.Custom;
				// Themes are cleared here, except when the old style is Office2007Blue.
				if (oldStyle != VisualStyle.Office2007Blue && UseThemes)
					ThemeChanged(null);
				VisualStyle newStyle = GetVisualStyleByTabStyle(_tabStyle, VisualStyleBase);
				if (oldStyleBase != newStyle)
				{
					_visualStyle = isCustomStyle ? VisualStyle.Custom : newStyle;
					VisualStyleBase = newStyle;
					// VisualStyleChanged is raised only when the base style actually changes. The
					// style descriptor is recreated in every case.
					OnVisualStyleChanged(new EventArgs());
				}
			}

			((IC1StyledControl)this).RecreateStyleDescriptor();
		}

		#region LayoutExcludeCollection
		/// <summary>
        /// Gets a collection that specifies which controls should not be included 
		/// when this control is calculating the layout.
		/// </summary>
		public static List<Control> LayoutExclude
		{
			get
			{
				return s_layoutExclude;
			}
		}
		
		// method to check if the control is in the LayoutExclude list
		internal static bool CheckLayoutExclude(Control c)
		{
			// This returns false when the control lies inside any excluded control, including when
			// it is one of them, because Contains is true for the control itself. True means the
			// control takes part in layout.
			foreach (Control cc in s_layoutExclude)
			{
				if (cc.Contains(c))
				{
					return false;
				}
			}
			return true;
		}
		#endregion //LayoutExcludeCollection

        #region Events
        /// <summary>
        /// Occurs when the page header of DockingTab is clicked.
        /// </summary>
        [C1Description("C1DockingTab.TabClick", "Occurs when the page header of DockingTab is clicked.")]
        public event System.EventHandler TabClick;

        /// <summary>
        /// Event fires when the AutoHiding property is about to change. 
		/// Allows to cancel the change.
        /// </summary>
        [C1Description("C1DockingTab.AutoHidingChanging", "Event fires when the AutoHiding property is about to change. Allows to cancel the change.")]
        public event System.ComponentModel.CancelEventHandler AutoHidingChanging;

		internal event System.EventHandler Refreshed;

        /// <summary>
        /// Fired when a new C1DockingTab is automatically created
        /// in response to user actions (e.g. tearing off a
        /// tab and dropping it elsewhere).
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
        /// Event fired when the index of the currently selected page is about to change.
        /// Allows to cancel the change.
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
        /// Occurs when the <see cref="ShowToolTips"/> property is changed.
        /// </summary>
        [C1Description("C1DockingTab.ShowToolTipsChanged", "Occurs when the ShowToolTips property is changed.")]
        public event EventHandler ShowToolTipsChanged;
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
		/// Event fired when the currently selected page is 
		/// about to be closed by the user. Allows to cancel closing the page.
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
        #endregion //Events

        #region Properties
		/// <summary>
        /// Gets or sets a value that specifies the alignment of a text shown on the tab.
        /// </summary>
		[Localizable(true)]
		[C1Category("Appearance")]
		[C1Description("C1DockingTab.TabTextAlignment", "Gets or sets a value that specifies the alignment of a text shown on the tab.")]
		public StringAlignment TabTextAlignment
		{
			get { return _tabTextAlignment.HasValue ? _tabTextAlignment.Value : StringAlignment.Near; }
			set
			{
				// Comparison is with the nullable field, so setting Near explicitly while the
				// field is unset still stores the value. It then becomes serialized even though
				// the displayed alignment does not change.
				if (_tabTextAlignment != value)
				{
					_tabTextAlignment = value;
					Refresh(false, false);
				}
			}
		}
		internal bool ShouldSerializeTabTextAlignment()
		{
			return _tabTextAlignment.HasValue;
		}

		internal void ResetTabTextAlignment()
		{
			if (_tabTextAlignment.HasValue)
			{
				_tabTextAlignment = null;
				Refresh(false, false);
			}
		}

		[C1Description("C1DockingTab.TabsShowFocusCues", "Gets or sets a value indicating whether tabs should display focus rectangles.")]
		[C1Category("Appearance")]
		[DefaultValue(true)]
		public bool TabsShowFocusCues
		{
			get
			{
				return _tabsShowFocusCues;
			}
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
			get
			{
				return _closeBox;
			}
			set
			{
				if (_closeBox != value)
				{
					_closeBox = value;
					// Per-tab close buttons appear only when the control is not floating and
					// closing is allowed, and then either in the Default position or when the
					// control is not locked.
					_pages.CloseButton(!Floating && _canCloseTabs && (CloseBox == CloseBoxPositionEnum.Default || !_locked));
					PerformLayout();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// gets or sets the modifier key which, if current pressed,
		/// will prevent the floating window from being docked
		/// while is dragged around by the user.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DockingTab.DockPreventModifierKey", "Gets or sets modifier key which, if pressed, will prevent the floating control from docking when it is moved around at runtime.")]
		[DefaultValue(Keys.None)]
		[TypeConverter(typeof(C1.Win.Command.Design.ModifierKeysConverter))]
		public Keys DockPreventModifierKey
		{
			get { return _dockPreventModifierKey; }
			set
			{
				// Only Alt, Control and Shift may be set, alone or combined. Any other key bit
				// throws. Keys.None is accepted and means no modifier.
				if ((value & ~(Keys.Alt | Keys.Control | Keys.Shift)) != 0)
					throw new ArgumentException(C1.Win.Command.Localization.Strings.OnlyModifierKeysAllowed);
				_dockPreventModifierKey = value;
			}
		}

		/// <summary>
		/// Gets or sets the mode in which the function of drawing the moving outline of
		/// the tab control is performed.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DockingTab.OutlineMode", "Gets or sets the mode used to draw window outline while moving the window.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public static OutlineModeEnum OutlineMode
		{
			// OutlineMode is static and is stored on the dragger, so it affects every docking tab
			// in the process.
			get { return DockingTabDragger.OutlineMode; }
			set { DockingTabDragger.OutlineMode = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control can respond to user interaction.
		/// </summary>
		[Browsable(false),EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(false)]
		public new bool TabStop
		{
			get { return false; }
			set {  }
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
		[
		C1Description("C1DockingTab.SelectedTab", "Gets or sets the currently selected page."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public C1DockingTabPage SelectedTab
		{
			get
			{
				// An out-of-range index, including -1 and a stale index left after removals,
				// yields null instead of throwing.
				if (_selectedIndex < 0 || _selectedIndex >= _pages.Count)
				{
					return null;
				}
				else
				{
					return _pages[_selectedIndex];
				}
			}
			set
			{
				// Assigning a tab that is not in the collection gives IndexOf -1, which clears the
				// selection.
				SelectedIndex = _pages.IndexOf(value);
			}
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
				if (_selectedIndex != value)
				{
					// The setter does nothing when the value is unchanged. Otherwise the selection
					// goes through _setSelectedIndex with the flags used for user or code changes,
					// unlike the call made from EndInit.
					_setSelectedIndex(value, false, true, true, false);
				}
			}
		}

		/// <summary>
		/// Resets the SelectedIndex property to its default value.
		/// </summary>
		/// <remarks>
		/// Don't call this method. It is an internal method.
		/// </remarks>
		protected void ResetSelectedIndex()
		{
			SelectedIndex = 0;
		}

		/// <summary>
		/// Returns true if the SelectedIndex property needs to be persisted.
		/// </summary>
		/// <remarks>
		/// Don't call this method. It is an internal method.
		/// </remarks>
		protected bool ShouldSerializeSelectedIndex()
		{
			// Index 0 is treated as the default, so only a selection beyond the first page is
			// persisted. ResetSelectedIndex restores 0 for the same reason.
			return SelectedIndex > 0;
		}

        #region IDocking implementation
        bool IDocking.Docking
        {
            get
            {
                return this.Docking;
            }
        }

        CalviNixDock IDocking.MasterDock
        {
            get 
            { 
                return this.MasterDock;
            }
        }
        #endregion
        #endregion //properties
    }
}
