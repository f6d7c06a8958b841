// Written from its callers (this part's element, group, tool bar, status bar, search bar and side bar files): the
// ribbon preview control stood in no part. It shows a document in the print engine's preview pane (106's
// FenleVelPane, through PreviewPaneProxy), beside side panels for the page thumbnails, the outline and the text
// search (573's split container, opened from a side bar), under a ribbon (111's) whose Preview tab holds the report,
// page, navigation, zoom and tools groups, with a tool bar for the minimized ribbon, a status bar (page views, zoom)
// and a search bar. Each item's element (BasePreviewElement) names its action: a click raises
// UserRibbonPreviewAction, which a handler may cancel, then the action runs on the pane. An item is enabled when the
// user leaves its action enabled and the pane can do it (no previous page on the first page, ...). The control checks
// its licence first; the ribbon, the status and search bars, the split container and the pane are made after it and
// handed to Init. Item texts are the English ones (no part holds the preview's item strings).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using C1.Win.C1SplitContainer;
using C1.Win.FenleVel;

namespace C1.Win.C1RibbonPreview
{
	/// <summary>The side bar's buttons (and the panels they open), as flags.</summary>
	[Flags]
	internal enum SideBarCommands
	{
		None = 0,
		Pages = 1,
		Outline = 2,
		Search = 4
	}

	/// <summary>A print preview under a ribbon: the preview pane, its side panels, tool bar and status bar.</summary>
	[ToolboxItem(true)]
	[LicenseProvider(typeof(LicenseProvider))]
	public class C1RibbonPreview : Control
	{
		internal C1.Win.C1Ribbon.C1Ribbon _rpcRibbon;
		internal C1StatusBar _statusBar;
		internal C1StatusBar _searchBar;
		internal C1.Win.C1SplitContainer.C1SplitContainer _splitContainer;
		internal PreviewPaneProxy _preview;
		internal C1SplitterPanel _pagesPanel, _outlinePanel, _searchPanel, _previewPanel;
		internal FenleVelThumbnailView _previewPages;
		internal FenleVelOutlineView _previewOutline;
		internal FenleVelTextSearchPanel _previewTextSearch;

		internal RibbonGroup _reportGroup, _pageGroup, _navigationGroup, _zoomGroup, _toolsGroup;
		internal RibbonButton _fileOpenButton, _exportButton, _printButton, _ssrsRefreshButton, _ssrsParametersButton,
			_stopLoadingButton, _printLayoutButton, _pageSetupButton, _portraitButton, _landscapeButton, _reflowButton,
			_firstPageButton, _prevPageButton, _nextPageButton, _lastPageButton, _ssrsBackButton, _ssrsForwardButton,
			_historyPrevButton, _historyNextButton, _zoomLevelButton, _pageWidthButton, _wholePageButton, _zoom100Button,
			_thumbnailsButton, _outlineButton, _textSearchButton, _handToolButton, _selectToolButton,
			_qatZoomInToolButton, _qatZoomOutToolButton, _copyTextButton;
		internal RibbonSeparator _reportsGroupSeparator3, _qatSeparator1, _pageGroupSeparator1;
		internal RibbonTextBox _pageNumberBox;
		internal RibbonLabel _pageCountLabel;
		// the context menu
		internal RibbonButton _ctxCopyButton, _ctxSelectToolButton, _ctxZoomInButton, _ctxZoomOutButton,
			_ctxTextSearchButton, _ctxDeselectAllButton, _ctxSelectAllButton;
		internal ContextMenuStrip _contextMenu;
		// the tool bar shown with the minimized ribbon
		internal RibbonButton _tbPrintLayoutButton, _tbSsrsParametersButton, _tbExportButton, _tbPrintButton,
			_tbFirstPageButton, _tbPrevPageButton, _tbNextPageButton, _tbLastPageButton, _tbThumbnailsButton,
			_tbOutlineButton, _tbTextSearchButton, _tbMinimizeRibbonButton, _tbExpandRibbonButton;
		internal RibbonSeparator _tbSeparator1, _tbSeparator2;
		internal RibbonTextBox _tbPageNumberBox;
		internal RibbonLabel _tbPageCountLabel;
		// the status bar
		internal RibbonLabel _statusLabel;
		internal RibbonProgressBar _sbProgressBar;
		internal RibbonButton _singlePageButton, _continuousViewButton, _twoPagesButton, _twoPagesContinuousButton,
			_sbZoomLevelButton;
		internal RibbonTrackBar _zoomTrackBar;
		// the search bar
		internal RibbonButton _closeSearchButton, _searchNextButton, _searchPrevButton, _matchCaseButton,
			_matchWholeWordButton;
		internal RibbonTextBox _searchTextBox;
		internal RibbonSeparator _sbSearchSeparator1, _sbSearchSeparator2, _sbSearchSeparator3;

		// the side bar: its buttons' colours (empty: not drawn) and states
		internal Color SbcNormalBorder = Color.Empty, SbcNormalFilling = Color.Empty;
		internal Color SbcHotBorder = Color.FromArgb(255, 189, 105), SbcHotFilling = Color.FromArgb(255, 231, 162);
		internal Color SbcPressedBorder = Color.FromArgb(251, 140, 60), SbcPressedFilling = Color.FromArgb(254, 193, 128);
		internal Color SbcHotPressedBorder = Color.FromArgb(251, 140, 60), SbcHotPressedFilling = Color.FromArgb(254, 160, 90);
		internal SideBarCommands HotSideBarCommands;
		private Control _sideBar;
		private readonly List<SideBarButton> _sideBarButtons = new List<SideBarButton>();
		private Image _blankSideBarImage;

		private readonly List<BasePreviewElement> _elements = new List<BasePreviewElement>();
		private readonly Dictionary<RibbonPreviewAction, bool> _userEnabled = new Dictionary<RibbonPreviewAction, bool>();
		private bool _updatingZoom;

		private RibbonElements _ribbonElements;
		private ToolBarElements _toolBarElements;
		private StatusBarElements _statusBarElements;
		private SearchBarElements _searchBarElements;
		private ContextMenuElements _contextMenuElements;
		private RibbonGroups _ribbonGroups;
		private SideBarStrings _sideBarStrings;
		private TextSearchPanelStrings _textSearchPanelStrings;
		private ZoomDialogStrings _zoomDialogStrings;

		/// <summary>Occurs before a command of the preview runs; a handler may cancel it.</summary>
		public event EventHandler<UserRibbonPreviewActionEventArgs> UserRibbonPreviewAction;

		public C1RibbonPreview()
		{
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1RibbonPreview), this);
			Init(new C1.Win.C1Ribbon.C1Ribbon(), new C1StatusBar(), new C1StatusBar(), new C1.Win.C1SplitContainer.C1SplitContainer(), new PreviewPaneProxy());
		}

		/// <summary>What the constructor does once the licence check has passed, over the parts it made.</summary>
		private void Init(C1.Win.C1Ribbon.C1Ribbon ribbon, C1StatusBar statusBar, C1StatusBar searchBar,
			C1.Win.C1SplitContainer.C1SplitContainer splitContainer, PreviewPaneProxy pane)
		{
			_rpcRibbon = ribbon;
			_statusBar = statusBar;
			_searchBar = searchBar;
			_splitContainer = splitContainer;
			_preview = pane;
			_preview.SetRibbonPreview(this);

			// the ribbon: the Preview tab's groups and the quick access toolbar
			RibbonTab tab = new RibbonTab("Preview");
			_reportGroup = Group(tab, "Report", _fileOpenButton = Button("Open", "Open a document"),
				_exportButton = Button("Export", "Export the document"), _printButton = Button("Print", "Print the document"),
				_reportsGroupSeparator3 = new RibbonSeparator(), _ssrsRefreshButton = Button("Refresh", "Refresh the report"),
				_ssrsParametersButton = Button("Parameters", "Report parameters"),
				_stopLoadingButton = Button("Stop", "Stop loading"), _printLayoutButton = Button("Print Layout", "Print layout"));
			_pageGroup = Group(tab, "Page Layout", _pageSetupButton = Button("Page Setup", "Page setup"),
				_pageGroupSeparator1 = new RibbonSeparator(), _portraitButton = Button("Portrait", "Portrait pages"),
				_landscapeButton = Button("Landscape", "Landscape pages"), _reflowButton = Button("Reflow", "Reflow the document"));
			_navigationGroup = Group(tab, "Navigation", _firstPageButton = Button("First Page", "First page"),
				_prevPageButton = Button("Previous Page", "Previous page"), _pageNumberBox = new RibbonTextBox(),
				_pageCountLabel = new RibbonLabel(), _nextPageButton = Button("Next Page", "Next page"),
				_lastPageButton = Button("Last Page", "Last page"), _ssrsBackButton = Button("Back", "Back to parent report"),
				_ssrsForwardButton = Button("Forward", "Forward"), _historyPrevButton = Button("Previous View", "Previous view"),
				_historyNextButton = Button("Next View", "Next view"));
			_zoomGroup = Group(tab, "Zoom", _zoomLevelButton = Button("Zoom", "Zoom level"),
				_pageWidthButton = Button("Page Width", "Fit the page width"), _wholePageButton = Button("Whole Page", "Show whole pages"),
				_zoom100Button = Button("100%", "Actual size"));
			_toolsGroup = Group(tab, "Tools", _thumbnailsButton = Button("Thumbnails", "Page thumbnails"),
				_outlineButton = Button("Outline", "Document outline"), _textSearchButton = Button("Search", "Text search"),
				_handToolButton = Button("Hand Tool", "Hand tool"), _selectToolButton = Button("Text Select Tool", "Select text"),
				_copyTextButton = Button("Copy", "Copy the selected text"));
			_pageNumberBox.Label = "Page";
			_pageCountLabel.Text = "of {0}";
			_rpcRibbon.Tabs.Add(tab);
			_rpcRibbon.SelectedTab = tab;
			_rpcRibbon.Qat.Items.Add(_qatSeparator1 = new RibbonSeparator());
			_rpcRibbon.Qat.Items.Add(_qatZoomInToolButton = Button("Zoom In Tool", "Zoom in tool"));
			_rpcRibbon.Qat.Items.Add(_qatZoomOutToolButton = Button("Zoom Out Tool", "Zoom out tool"));
			_rpcRibbon.MinimizedChanged += delegate { UpdateAllVisible(); };

			// the tool bar of the minimized ribbon
			Add(_rpcRibbon.TopToolBarHolder.Items, _tbPrintLayoutButton = Button("Print Layout", "Print layout"),
				_tbSsrsParametersButton = Button("Parameters", "Report parameters"), _tbExportButton = Button("Export", "Export the document"),
				_tbPrintButton = Button("Print", "Print the document"), _tbSeparator1 = new RibbonSeparator(),
				_tbFirstPageButton = Button("First Page", "First page"), _tbPrevPageButton = Button("Previous Page", "Previous page"),
				_tbPageNumberBox = new RibbonTextBox(), _tbPageCountLabel = new RibbonLabel(),
				_tbNextPageButton = Button("Next Page", "Next page"), _tbLastPageButton = Button("Last Page", "Last page"),
				_tbSeparator2 = new RibbonSeparator(), _tbThumbnailsButton = Button("Thumbnails", "Page thumbnails"),
				_tbOutlineButton = Button("Outline", "Document outline"), _tbTextSearchButton = Button("Search", "Text search"),
				_tbMinimizeRibbonButton = Button("Minimize", "Minimize the ribbon"),
				_tbExpandRibbonButton = Button("Expand", "Expand the ribbon"));
			_tbPageCountLabel.Text = "of {0}";

			// the context menu
			_ctxCopyButton = Button("Copy", "Copy the selected text");
			_ctxSelectToolButton = Button("Text Select Tool", "Select text");
			_ctxZoomInButton = Button("Zoom In", "Zoom in");
			_ctxZoomOutButton = Button("Zoom Out", "Zoom out");
			_ctxTextSearchButton = Button("Search Text", "Search text");
			_ctxDeselectAllButton = Button("Deselect All", "Deselect all");
			_ctxSelectAllButton = Button("Select All", "Select all");

			// the status bar and the search bar
			Add(_statusBar.LeftPaneItems, _statusLabel = new RibbonLabel(), _sbProgressBar = new RibbonProgressBar());
			Add(_statusBar.RightPaneItems, _singlePageButton = Button("Single Page", "Single page view"),
				_continuousViewButton = Button("Continuous", "Continuous view"), _twoPagesButton = Button("Two Pages", "Two pages view"),
				_twoPagesContinuousButton = Button("Two Pages Continuous", "Two pages continuous view"),
				_sbZoomLevelButton = Button("{0:0}%", "Zoom level"), _zoomTrackBar = new RibbonTrackBar());
			_zoomTrackBar.Minimum = 10;
			_zoomTrackBar.Maximum = 500;
			_zoomTrackBar.ValueChanged += delegate { ZoomTrackChanged(); };
			Add(_searchBar.LeftPaneItems, _closeSearchButton = Button("Close", "Close the search bar"),
				_sbSearchSeparator1 = new RibbonSeparator(), _searchTextBox = new RibbonTextBox(), _sbSearchSeparator2 = new RibbonSeparator(),
				_searchNextButton = Button("Next", "Find next"), _searchPrevButton = Button("Previous", "Find previous"),
				_sbSearchSeparator3 = new RibbonSeparator(), _matchCaseButton = Button("Match Case", "Match case"),
				_matchWholeWordButton = Button("Whole Word", "Match whole word"));
			_searchTextBox.Label = "Find:";
			_searchBar.Dock = DockStyle.Bottom;
			_searchBar.Visible = false;

			// the side panels and the pane
			_previewPages = new FenleVelThumbnailView();
			_previewOutline = new FenleVelOutlineView();
			_previewTextSearch = new FenleVelTextSearchPanel();
			_previewOutline.PreviewPane = _preview;
			_previewTextSearch.PreviewPane = _preview;
			_pagesPanel = SidePanel(_previewPages);
			_outlinePanel = SidePanel(_previewOutline);
			_searchPanel = SidePanel(_previewTextSearch);
			_previewPanel = new C1SplitterPanel();
			_preview.Dock = DockStyle.Fill;
			_previewPanel.Controls.Add(_preview);
			_splitContainer.Panels.Add(_previewPanel);
			_splitContainer.Dock = DockStyle.Fill;
			_sideBar = new Panel { Dock = DockStyle.Left, Width = Util.Scale(28) };
			_sideBarButtons.Add(new SideBarButton(this, _pagesPanel, SideBarCommands.Pages, RibbonPreviewAction.ThumbnailPanel));
			_sideBarButtons.Add(new SideBarButton(this, _outlinePanel, SideBarCommands.Outline, RibbonPreviewAction.OutlinePanel));
			_sideBarButtons.Add(new SideBarButton(this, _searchPanel, SideBarCommands.Search, RibbonPreviewAction.TextSearchPanel));
			for (int i = 0; i < _sideBarButtons.Count; i++)
				_sideBarButtons[i].Bounds = new Rectangle(Util.Scale(2), Util.Scale(2 + 26 * i), Util.Scale(24), Util.Scale(24));
			_sideBar.Paint += delegate (object s, PaintEventArgs e) { foreach (SideBarButton b in _sideBarButtons) b.Draw(e.Graphics); };
			_sideBar.MouseMove += delegate (object s, MouseEventArgs e) { SetHotSideBarCommands(SideBarButtonAt(e.Location)); };
			_sideBar.MouseLeave += delegate { SetHotSideBarCommands(null); };
			_sideBar.MouseClick += delegate (object s, MouseEventArgs e)
			{
				SideBarButton b = SideBarButtonAt(e.Location);
				if (b != null)
					DoAction(b.Action);
			};
			_contextMenu = new ContextMenuStrip();
			foreach (RibbonButton b in new RibbonButton[] { _ctxCopyButton, _ctxSelectToolButton, _ctxZoomInButton,
				_ctxZoomOutButton, _ctxTextSearchButton, _ctxDeselectAllButton, _ctxSelectAllButton })
			{
				RibbonButton item = b;
				_contextMenu.Items.Add(item.Text, null, delegate { item.PerformClick(); });
			}
			_preview.ContextMenuStrip = _contextMenu;
			Controls.Add(_splitContainer);
			Controls.Add(_sideBar);
			Controls.Add(_searchBar);
			Controls.Add(_statusBar);
			Controls.Add(_rpcRibbon);

			// the elements, which tie each item to its action
			_ribbonElements = new RibbonElements(this);
			_toolBarElements = new ToolBarElements(this);
			_statusBarElements = new StatusBarElements(this);
			_searchBarElements = new SearchBarElements(this);
			_contextMenuElements = new ContextMenuElements(this);
			_ribbonGroups = new RibbonGroups(this);
			_sideBarStrings = new SideBarStrings(this);
			_textSearchPanelStrings = new TextSearchPanelStrings(this);
			_zoomDialogStrings = new ZoomDialogStrings();
			ShowSidePanel(SideBarCommands.None);
			_preview.PropertyChanged += delegate { UpdatePreviewState(); };
			UpdatePreviewState();
			UpdateAllVisible();
		}

		private RibbonButton Button(string text, string toolTip)
		{
			RibbonButton b = new RibbonButton(text);
			b.ToolTip = toolTip;
			b.Click += ItemClick;
			return b;
		}

		private static RibbonGroup Group(RibbonTab tab, string text, params RibbonItem[] items)
		{
			RibbonGroup g = new RibbonGroup(text);
			Add(g.Items, items);
			tab.Groups.Add(g);
			return g;
		}

		private static void Add(RibbonItemCollection collection, params RibbonItem[] items)
		{
			foreach (RibbonItem item in items)
				collection.Add(item);
		}

		private C1SplitterPanel SidePanel(Control view)
		{
			C1SplitterPanel panel = new C1SplitterPanel();
			panel.Dock = PanelDockStyle.Left;
			panel.Width = Util.Scale(180);
			view.Dock = DockStyle.Fill;
			panel.Controls.Add(view);
			_splitContainer.Panels.Add(panel);
			return panel;
		}

		#region public

		/// <summary>Gets or sets the document the preview shows (a C1PrintDocument, a PrintDocument, a list of pages, ...).</summary>
		[DefaultValue(null)]
		public object Document
		{
			get { return _preview.Document; }
			set { _preview.Document = value; }
		}

		/// <summary>Gets the preview pane.</summary>
		[Browsable(false)]
		public FenleVelPane PreviewPane
		{
			get { return _preview; }
		}

		/// <summary>Gets the text search panel of the side bar.</summary>
		[Browsable(false)]
		public FenleVelTextSearchPanel PreviewTextSearchPanel
		{
			get { return _previewTextSearch; }
		}

		/// <summary>Gets the ribbon.</summary>
		[Browsable(false)]
		public C1.Win.C1Ribbon.C1Ribbon Ribbon
		{
			get { return _rpcRibbon; }
		}

		/// <summary>Gets the elements of the ribbon's items.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonElements RibbonElements
		{
			get { return _ribbonElements; }
		}

		/// <summary>Gets the elements of the tool bar shown with the minimized ribbon.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ToolBarElements ToolBarElements
		{
			get { return _toolBarElements; }
		}

		/// <summary>Gets the elements of the status bar.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public StatusBarElements StatusBarElements
		{
			get { return _statusBarElements; }
		}

		/// <summary>Gets the elements of the search bar.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SearchBarElements SearchBarElements
		{
			get { return _searchBarElements; }
		}

		/// <summary>Gets the elements of the preview's context menu.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ContextMenuElements ContextMenuElements
		{
			get { return _contextMenuElements; }
		}

		/// <summary>Gets the ribbon's groups.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonGroups RibbonGroups
		{
			get { return _ribbonGroups; }
		}

		/// <summary>Gets the side bar's captions and tooltips.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SideBarStrings SideBarStrings
		{
			get { return _sideBarStrings; }
		}

		/// <summary>Gets the text search panel's captions.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TextSearchPanelStrings TextSearchPanelStrings
		{
			get { return _textSearchPanelStrings; }
		}

		/// <summary>Gets the zoom dialog's captions.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ZoomDialogStrings ZoomDialogStrings
		{
			get { return _zoomDialogStrings; }
		}

		/// <summary>Raises <see cref="UserRibbonPreviewAction"/>.</summary>
		protected virtual void OnUserRibbonPreviewAction(UserRibbonPreviewActionEventArgs e)
		{
			EventHandler<UserRibbonPreviewActionEventArgs> h = UserRibbonPreviewAction;
			if (h != null)
				h(this, e);
		}

		#endregion

		#region elements

		internal void AddActionElement(BasePreviewElement element)
		{
			_elements.Add(element);
		}

		internal bool GetUserEnabledState(RibbonPreviewAction action)
		{
			bool enabled;
			return !_userEnabled.TryGetValue(action, out enabled) || enabled;
		}

		internal void SetUserEnabledState(RibbonPreviewAction action, bool value)
		{
			_userEnabled[action] = value;
			UpdatePreviewState();
		}

		/// <summary>Shows each item whose element is visible, the tool bar's only while the ribbon is minimized.</summary>
		internal void UpdateAllVisible()
		{
			bool minimized = _rpcRibbon.Minimized;
			foreach (BasePreviewElement el in _elements)
			{
				bool visible = el.Visible && !IsSsrsAction(el.Action) && (!el.ForMinimizedRibbon || minimized);
				if (el.Action == RibbonPreviewAction.MinimizeRibbon)
					visible &= !minimized;
				else if (el.Action == RibbonPreviewAction.ExpandRibbon)
					visible &= minimized;
				el.RibbonItem.Visible = visible;
			}
		}

		/// <summary>The report server's commands: this preview shows no server reports.</summary>
		private static bool IsSsrsAction(RibbonPreviewAction action)
		{
			switch (action)
			{
				case RibbonPreviewAction.SsrsRefresh:
				case RibbonPreviewAction.SsrsParameters:
				case RibbonPreviewAction.SsrsStopLoading:
				case RibbonPreviewAction.SsrsPrintLayout:
				case RibbonPreviewAction.SsrsSeparator:
				case RibbonPreviewAction.RplNavigateBack:
				case RibbonPreviewAction.RplNavigateForward:
				case RibbonPreviewAction.RplSeparator:
					return true;
			}
			return false;
		}

		/// <summary>Whether the pane can do an action now.</summary>
		private bool CanDo(RibbonPreviewAction action)
		{
			int count = _preview.Pages.Count;
			int page = _preview.StartPageIdx;
			switch (action)
			{
				case RibbonPreviewAction.FirstPage:
				case RibbonPreviewAction.PrevPage:
					return page > 0;
				case RibbonPreviewAction.NextPage:
				case RibbonPreviewAction.LastPage:
					return page < count - 1;
				case RibbonPreviewAction.Print:
				case RibbonPreviewAction.Export:
				case RibbonPreviewAction.PageNumberBox:
					return count > 0;
				case RibbonPreviewAction.HistoryPrev:
					return _preview.CurrentHistoryEntryIndex > 0;
				case RibbonPreviewAction.HistoryNext:
					return _preview.CurrentHistoryEntryIndex < _preview.ViewHistory.Count - 1;
			}
			return true;
		}

		/// <summary>Shows the pane's page, page count and zoom in the items, and enables each item.</summary>
		private void UpdatePreviewState()
		{
			int count = _preview.Pages.Count;
			foreach (BasePreviewElement el in _elements)
			{
				el.RibbonItem.Enabled = GetUserEnabledState(el.Action) && CanDo(el.Action);
				if (el.Action == RibbonPreviewAction.PageNumberBox)
					el.RibbonItem.Text = count > 0 ? (_preview.StartPageIdx + 1).ToString() : string.Empty;
				else if (el.Action == RibbonPreviewAction.PageCountLabel)
					el.RibbonItem.Text = string.Format(((LabelPreviewElement)el).GetTextFormat(), count);
				else if (el.Action == RibbonPreviewAction.StatusLabel)
					el.RibbonItem.Text = _preview.StatusText;
			}
			_sbZoomLevelButton.Text = string.Format(((ButtonPreviewElement)_sbZoomLevelButton.Tag).GetTextFormat(), _preview.ZoomFactor * 100);
			_updatingZoom = true;
			_zoomTrackBar.Value = (int)Math.Round(_preview.ZoomFactor * 100);
			_updatingZoom = false;
		}

		private void ZoomTrackChanged()
		{
			if (!_updatingZoom && DoAction(RibbonPreviewAction.ZoomTrack))
				_preview.ZoomFactor = _zoomTrackBar.Value / 100.0;
		}

		#endregion

		#region actions

		private void ItemClick(object sender, EventArgs e)
		{
			BasePreviewElement el = ((RibbonItem)sender).Tag as BasePreviewElement;
			if (el != null)
				DoAction(el.Action);
		}

		/// <summary>Raises UserRibbonPreviewAction and, unless a handler cancels it, runs the action on the pane.</summary>
		internal bool DoAction(RibbonPreviewAction action)
		{
			UserRibbonPreviewActionEventArgs e = new UserRibbonPreviewActionEventArgs(action);
			OnUserRibbonPreviewAction(e);
			if (e.Cancel)
				return false;
			switch (action)
			{
				case RibbonPreviewAction.Print:
					_preview.Print();
					break;
				case RibbonPreviewAction.PageSetup:
					_preview.PageSetup();
					break;
				case RibbonPreviewAction.Portrait:
				case RibbonPreviewAction.Landscape:
					PageSettings ps = (PageSettings)_preview.PageSettings.Clone();
					ps.Landscape = action == RibbonPreviewAction.Landscape;
					_preview.PageSettings = ps;
					break;
				case RibbonPreviewAction.FirstPage:
					_preview.StartPageIdx = 0;
					break;
				case RibbonPreviewAction.PrevPage:
					_preview.DoGoPreviousPage();
					break;
				case RibbonPreviewAction.NextPage:
					_preview.DoGoNextPage();
					break;
				case RibbonPreviewAction.LastPage:
					_preview.StartPageIdx = _preview.Pages.Count - 1;
					break;
				case RibbonPreviewAction.HistoryPrev:
					_preview.DoGoHistoryBack();
					break;
				case RibbonPreviewAction.HistoryNext:
					_preview.DoGoHistoryForward();
					break;
				case RibbonPreviewAction.ZoomIn:
					_preview.DoZoomIn();
					break;
				case RibbonPreviewAction.ZoomOut:
					_preview.DoZoomOut();
					break;
				case RibbonPreviewAction.Zoom100:
					_preview.ZoomMode = ZoomModeEnum.ActualSize;
					break;
				case RibbonPreviewAction.PageWidth:
					_preview.ZoomMode = ZoomModeEnum.PageWidth;
					break;
				case RibbonPreviewAction.WholePage:
					_preview.ZoomMode = ZoomModeEnum.WholePage;
					break;
				case RibbonPreviewAction.PageViewSingle:
				case RibbonPreviewAction.PageViewContinuous:
				case RibbonPreviewAction.PageViewTwoUp:
				case RibbonPreviewAction.PageViewTwoUpContinuous:
					_preview.Continuous = action == RibbonPreviewAction.PageViewContinuous || action == RibbonPreviewAction.PageViewTwoUpContinuous;
					_preview.Cols = action == RibbonPreviewAction.PageViewTwoUp || action == RibbonPreviewAction.PageViewTwoUpContinuous ? 2 : 1;
					break;
				case RibbonPreviewAction.HandTool:
					_preview.MouseMode = MouseModeEnum.Hand;
					break;
				case RibbonPreviewAction.SelectTextTool:
					_preview.MouseMode = MouseModeEnum.Select;
					break;
				case RibbonPreviewAction.ZoomInTool:
					_preview.MouseMode = MouseModeEnum.Zoom;
					break;
				case RibbonPreviewAction.ZoomOutTool:
					_preview.MouseMode = MouseModeEnum.ZoomOut;
					break;
				case RibbonPreviewAction.CopyText:
					_preview.DoCopySelection();
					break;
				case RibbonPreviewAction.SelectAll:
					_preview.DoSelectAll();
					break;
				case RibbonPreviewAction.ThumbnailPanel:
					ShowSidePanel(SideBarCommands.Pages);
					break;
				case RibbonPreviewAction.OutlinePanel:
					ShowSidePanel(SideBarCommands.Outline);
					break;
				case RibbonPreviewAction.TextSearchPanel:
					ShowSidePanel(SideBarCommands.Search);
					break;
				case RibbonPreviewAction.SearchText:
					_searchBar.Visible = true;
					break;
				case RibbonPreviewAction.CloseSearch:
					_searchBar.Visible = false;
					break;
				case RibbonPreviewAction.MinimizeRibbon:
					_rpcRibbon.Minimized = true;
					break;
				case RibbonPreviewAction.ExpandRibbon:
					_rpcRibbon.Minimized = false;
					break;
			}
			return true;
		}

		#endregion

		#region side bar

		/// <summary>The side bar commands whose panels are shown.</summary>
		internal SideBarCommands PressedSideBarCommands
		{
			get
			{
				SideBarCommands pressed = SideBarCommands.None;
				foreach (SideBarButton b in _sideBarButtons)
					if (b.Panel.Visible)
						pressed |= b.Command;
				return pressed;
			}
		}

		/// <summary>Shows the panel of a side bar command, or hides it when it is shown; the others are hidden.</summary>
		private void ShowSidePanel(SideBarCommands command)
		{
			bool hide = (PressedSideBarCommands & command) == command;
			foreach (SideBarButton b in _sideBarButtons)
				b.Panel.Visible = !hide && b.Command == command;
			// the thumbnails draw every page: they follow the pane once their panel is first shown
			if (_pagesPanel.Visible && _previewPages.PreviewPane == null)
				_previewPages.PreviewPane = _preview;
			_sideBar.Invalidate();
		}

		internal Image GetSideBarButtonImage(SideBarCommands command)
		{
			Image img = command == SideBarCommands.Pages ? Resources.SideBarPages_DefaultImage
				: command == SideBarCommands.Outline ? Resources.SideBarOutline_DefaultImage : Resources.SideBarSearch_DefaultImage;
			// the assembly holds none of the side bar's images: a blank one stands for them
			return img ?? (_blankSideBarImage ?? (_blankSideBarImage = new Bitmap(16, 16)));
		}

		private SideBarButton SideBarButtonAt(Point pt)
		{
			foreach (SideBarButton b in _sideBarButtons)
				if (b.Bounds.Contains(pt))
					return b;
			return null;
		}

		private void SetHotSideBarCommands(SideBarButton b)
		{
			SideBarCommands hot = b == null ? SideBarCommands.None : b.Command;
			if (hot != HotSideBarCommands)
			{
				HotSideBarCommands = hot;
				_sideBar.Invalidate();
			}
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_contextMenu.Dispose();
				if (_blankSideBarImage != null)
					_blankSideBarImage.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
