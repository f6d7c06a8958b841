using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Linq;
using C1.Win.BrateTra.Util.Styles;
using C1.Win.BrateTra.ColumnPicker;
using C1.Win.Util;
using C1.Win.CoditionalFormatting;
using System.Windows.Automation.Provider;
using C1.Win.BrateTra.MultiRow;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// <see cref="BrateTraBase"/>provides features for presenting and manipulating data in a grid format.
	/// </summary>
	[System.ComponentModel.ComplexBindingProperties(nameof(DataSource), nameof(DataMember))]
	public abstract partial class BrateTraBase :
		C1.Win.BrateTra.Util.BaseControls.ScrollableControl, IFlexGridMultiRow, IGridControl, IFormattableView,
		IFlexDataGrid, ISupportInitialize
	{
		#region Fields

		private const int DefaultPadding = 4;
		private const int DefaultFontSize = 12;
		private const string EmptySearchDefinition = "<SearchDefinition />";
		private const int BorderWidth = 4;
		private const int SelectionMargin = 5;
		private const int HoverDelay = 6;

		// set in Dispose
		private bool isDisposed;

		private object lockObject = new object();

		// low-level objects
		private LayoutCache layoutCache;
		private DataBinder dataBinder;
		private EditController2 editController;
		internal EditController KeyHandler;
		internal AccessibilityHelper AccessibilityHelperRef;
		internal DragDropHandler RowSizerRef;
		internal ColumnSizer ColumnSizerRef;
		internal ColumnFilterHelper ScrollManagerRef;
		internal GridPrinter Printer;

		// layout information
		private CellRange scrollRange;

		// appearance-related
		internal HighLightEnum HighLightMode;
		internal FocusRectEnum FocusRectStyle;

		// behavior-related
		internal AllowResizingEnum ResizeRule;
		internal AllowFreezingEnum FreezeRule;
		internal AllowDraggingEnum DragRule;
		internal AllowSortingEnum SortRule;
		private AllowPinning allowPinning;
		internal DrawModeEnum DrawStyle;
		internal ShowButtonsEnum ButtonVisibility;

		internal bool IsInitialized;
		internal bool IsLoadingData;
		internal bool HasCustomPaint;
		internal bool IsSelectingRange;
		internal bool IsDraggingRow;
		internal bool IsDraggingColumn;
		internal bool IsReady;
		internal bool IsResizing;
		internal bool IsFrozen;
		private bool isSuspended;
		internal ShowSortPositionEnum SortPositionMode;
		private IconsStyle IconSet;
		internal bool HasPendingLayout;
		internal InlineEditor ItemRendererRef;
		internal GridStyler GridStylerRef;
		internal ShowThemedHeadersEnum ThemedHeaderMode;
		internal bool IsEditingCell;
		internal bool IsMouseDown;
		internal bool HasScrolled;
		internal bool IsAutoSizing;
		private static string defaultStyleString;
		internal ScrollFlags ScrollFlagsValue;
		private int cachedIndex = -1;
		private ObservedValue<VisualStyle> styleStore;
		private BrateTraRenderer primaryRenderer;
		private BrateTraRenderer customRenderer;
		private C1.Util.Localization.Language currentLanguage;
		private IList<GroupDescription> groupDescriptionsList;
		private IList<GroupDescription> pendingGroupDescriptions;
		private bool isBindingPending;
		private bool isRowDetailsOpen;
		private bool isColumnPickerOpen;
		private bool isSortingEnabled;
		private bool isDirty;
		private string groupHeaderFormat = "{name}: {value} ({count} items)";
		private bool isCellCheckChanged;
		internal bool IsMarqueeActive;
		internal bool IsFilterVisible;
		internal bool IsGroupingActive;
		internal bool IsHoverTracking;
		internal bool IsTooltipVisible;
		private MouseEventArgs lastMouseArgs;
		private bool allowRedraw = true;
		private bool isRangeChanging;
		private bool cancelNextScroll;
		private ScrollState scrollStateValue;
		private RangeEventArgs lastRangeArgs;
		private bool isPrinting;
		private string pendingColumnsString;
		private string pendingStyleInfo;
		private RowDetailProvider rowDetailProvider;
		private RowDetailsVisibilityMode rowDetailsMode = RowDetailsVisibilityMode.Collapsed;
		private bool isCellCheckEnabled = true;
		private string searchDefinitionText = "<SearchDefinition />";
		private int pendingCount;
		private FilterIconVisibility filterIconVisibility;
		private EditorValidationFailedReason editorValidationFailure;
		private int ContextColumn = -1;
		private int ContextRow = -1;
		private GridHost gridHostValue;
		private bool isEditModeActive;
		private AccessibleProvider accessibleProviderValue;
		private Dictionary<ToolStripMenuItem, Column> menuItemColumns = new Dictionary<ToolStripMenuItem, Column>();
		private Image backgroundImage;
		private long lastPickerCloseTicks;
		private ColumnPickerHost columnPickerWindow;
		private IColumnPickerView columnPickerView;
		private const int ClickDebounceTicks = 1000000;
		private List<CellRange> CellRanges = new List<CellRange>();
		internal HoverMode HoverState;
		internal Dictionary<string, int> columnNameIndexes = new Dictionary<string, int>();
		internal Dictionary<Tuple<int, int>, Style> sellaRexCache = new Dictionary<Tuple<int, int>, Style>();
		private Form ownerForm;
		private ImageRecolorer imageRecolorer;
		private bool needsDataRefresh;
		private bool isLayoutPaused;
		private bool isScrollingLocked;
		private readonly ColorSet gridLayoutState = new ColorSet();
		private readonly StyleSet gridRenderState = new StyleSet();
		private GridStyleOptions gridStyleOptions = new GridStyleOptions();
		private bool isAutoSizeQueued;
		private Color? backColorOverride;
		private Point hoverCell = new Point(-1, -1);
		private MouseButtons pressedButtons;
		private Cursor currentCursor;
		private Dictionary<CursorKind, Cursor> cursorMap;
		private string clipboardText;
		private ClipboardCopyModeEnum clipboardCopyMode;
		private object expressionEditorValue;
		private EventHandler<ItemFormattingEventArgs> itemFormattingHandler;
		private ListChangedEventHandler dataChangedHandler;

		#endregion

		#region Properties

		internal List<CellRange> MergedCellRanges
		{
			get { return CellRanges; }
			private set { CellRanges = value; }
		}

		internal GridHost GridHostAccessor
		{
			get { return gridHostValue; }
		}

		internal Form OwnerFormAccessor
		{
			get { return ownerForm; }
			private set { ownerForm = value; }
		}

		internal MouseButtons PressedMouseButtons
		{
			get { return pressedButtons; }
			set { pressedButtons = value; }
		}

		internal int ContextColumnIndex
		{
			get { return ContextColumn; }
			set { ContextColumn = value; }
		}

		/// <summary>Gets a set of properties that control the appearance of the marquee border.</summary>
		[C1Description("MarqueeStyle", "A set of properties that control the appearance of Marquee border.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Appearance")]
		public MarqueeStyle MarqueeStyle { get; } = new MarqueeStyle();

		/// <summary>Gets or sets a value indicating whether the user can change the state of the checkbox in a grid node.</summary>
		[C1Description("AllowNodeCellCheck", "Determines whether the user is allowed to change the state of the checkbox in a grid node.")]
		[DefaultValue(true)]
		[C1Category("Behavior")]
		public bool AllowNodeCellCheck { get; set; } = true;

		/// <summary>Fires when a string needs to be localized before being displayed.</summary>
		[C1Description("GetLocalizedString", "Fires when a string needs to be localized before being displayed.")]
		[Obsolete("This event is deprecated, use *.resx files to localize FlexGrid.")]
		public event GetLocalizedStringEventHandler GetLocalizedString;

		/// <summary>Raises the <see cref="GetLocalizedString"/> event.</summary>
		/// <param name="e">A <see cref="GetLocalizedStringEventArgs"/> containing the
		/// event data.</param>
		protected virtual void OnGetLocalizedString(GetLocalizedStringEventArgs e)
		{
			if (GetLocalizedString != null)
				GetLocalizedString(this, e);
		}

		#region IGridControl Members
		C1.Util.Localization.Language IGridControl.GetLanguage()
		{
			return Language;
		}

		string IGridControl.GetString(string id, string defaultStringValue, Control ctl, Component cmp)
		{
			GetLocalizedStringEventArgs arg = new GetLocalizedStringEventArgs(id, defaultStringValue, ctl, cmp);
			OnGetLocalizedString(arg);
			return arg.Value;
		}

		#endregion

		#region scale-on-dpi
		/// <summary>
		/// Fonts depend on DPI, so a DPI change is treated as a font change and metrics are
		/// recomputed.
		/// </summary>
		protected override void OnDpiChangedAfterParent(EventArgs e)
		{
			base.OnDpiChangedAfterParent(e);
			OnFontChanged(EventArgs.Empty);
		}
		#endregion

		#endregion

		#region Methods

		#region Initialization

		public BrateTraBase()
		{
			gridHostValue = new GridHost(this);
		}

		/// <summary>
		/// Builds all helper objects and applies default property values while suspended, so
		/// property setters that trigger layout or binding do nothing until the end.
		/// </summary>
		internal void InitializeGridState()
		{
			isSuspended = true;
			IsUpdateEnabled = false;
			layoutCache = new LayoutCache();
			dataBinder = new DataBinder(this, 50, 10, 1, 1);
			editController = new EditController2(this);
			KeyHandler = new EditController(this);
			AccessibilityHelperRef = new AccessibilityHelper(this);
			RowSizerRef = new DragDropHandler(this);
			ColumnSizerRef = new ColumnSizer(this);
			ScrollManagerRef = new ColumnFilterHelper(this);
			Printer = new GridPrinter(this);
			GridStylerRef = new GridStyler(this);
			styleStore = new ObservedValue<VisualStyle>(this, "VisualStyle", C1.Win.BrateTra.VisualStyle.Custom);
			imageRecolorer = new ImageRecolorer();
			Footers = new Footers(this);
			ColumnPickerInfo = new ColumnPickerInfo();
			InitializeColumnPicker();
			Styles.SetDefaultFont(Font);
			ApplyDefaultStyles();

			// Control colors are synced to the Normal style so BackColor and ForeColor report what
			// is actually drawn. They are assigned only when they differ, to avoid needless change
			// events.
			SellaRex normal = Styles.Normal;
			if (BackColor != normal.BackColor)
				BackColor = normal.BackColor;
			if (ForeColor != normal.ForeColor)
				ForeColor = normal.ForeColor;

			IsReady = true;
			AllowEditing = true;
			AllowSorting = AllowSortingEnum.Auto;
			AllowResizing = AllowResizingEnum.Columns;
			AllowDragging = AllowDraggingEnum.Columns;
			AutoResize = false;
			AutoClipboard = false;
			HighLight = HighLightEnum.Always;
			FocusRect = FocusRectEnum.Light;
			DrawMode = DrawModeEnum.Normal;
			ShowButtons = ShowButtonsEnum.WithFocus;
			ShowCursor = false;
			ShowSortPosition = ShowSortPositionEnum.Auto;
			AutoGenerateColumns = true;
			ShowThemedHeaders = ShowThemedHeadersEnum.Auto;
			UseCompatibleTextRendering = DefaultUseCompatibleTextRendering;
			NullEmptyString = "(null);(empty)";

			// The default style string is built once per process and is static, so it is shared by
			// all grid instances.
			if (defaultStyleString == null)
				defaultStyleString = Styles.BuildString(true);

			dataBinder.GridChanged += new GridChangedEventHandler(OnGridChanged);
			MarqueeStyle.PropertyChanged += new PropertyChangedEventHandler(MarqueeStyle_PropertyChanged);
			isSuspended = false;
			IsUpdateEnabled = true;
		}

		internal void InitializeColumnPicker()
		{
			SetColumnPickerView(new ColumnPickerAdapter(this));
		}

		/// <summary>Shows the About box.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
		}

		/// <summary>Releases the resources used by the grid.</summary>
		/// <param name="disposing">true to release both managed and unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Dispose can run more than once. The flag makes later calls do nothing, so helpers
			// are never disposed twice.
			if (isDisposed)
				return;

			if (disposing)
			{
				if (AccessibilityHelperRef != null)
					AccessibilityHelperRef.Dispose();
				if (KeyHandler != null)
					KeyHandler.Dispose();
				if (editController != null)
					editController.Dispose();
				if (Printer != null)
					Printer.Dispose();
				if (primaryRenderer != null)
				{
					object renderer = primaryRenderer;
					IDisposable disposable = renderer as IDisposable;
					if (disposable != null)
						disposable.Dispose();
				}
				if (ColumnMenu != null)
				{
					ColumnMenu.Closed -= OnColumnMenuClosed;
					ColumnMenu.Dispose();
				}
				if (dataBinder != null)
				{
					// Handlers are detached before disposing the binder and marquee style, so late
					// notifications cannot reach a disposed grid.
					dataBinder.GridChanged -= new GridChangedEventHandler(OnGridChanged);
					dataBinder.Dispose();
				}
				MarqueeStyle.PropertyChanged -= new PropertyChangedEventHandler(MarqueeStyle_PropertyChanged);
				((Control)ColumnPickerView)?.Dispose();
			}

			isDisposed = true;
			base.Dispose(disposing);
		}

		/// <summary>Signals the grid that initialization is starting.</summary>
		public virtual void BeginInit()
		{
			isSuspended = true;
			IsUpdateEnabled = false;
		}

		/// <summary>Signals the grid that initialization is complete.</summary>
		public virtual void EndInit()
		{
			// The column layout string is kept while initializing and parsed here, once, after all
			// properties are set.
			if (pendingColumnsString != null)
			{
				Cols.ParseString(this, pendingColumnsString);
				pendingColumnsString = null;
			}

			// Selects the first scrollable cell, but only when there is at least one non-fixed row
			// and one non-fixed column.
			if (Rows.Count > Rows.Fixed && Cols.Count > Cols.Fixed)
				Select(Rows.Fixed, Cols.Fixed);

			// Binding is not done here. It is flagged and then performed by
			// OnBindingContextChanged once the control has a binding context.
			if (DataSource != null)
				needsDataRefresh = true;

			isSuspended = false;

			// Styles are applied after isSuspended is cleared, so the StyleInfo setter takes
			// effect instead of being deferred again.
			if (pendingStyleInfo != null)
				StyleInfo = pendingStyleInfo;

			if (AllowAddNew)
				NewRowHelper.UpdateNewRow();

			// The order matters: pending settings first, then layout, then grouping on the
			// laid-out rows. Updates are re-enabled only at the very end.
			ApplyPendingSettings();
			RenewLayout();
			dataBinder.Grouping.ApplyPending();
			dataBinder.Grouping.Update();
			IsUpdateEnabled = true;
		}

		#endregion

		#region Overriden methods

		#region WndProc
		/// <summary>
		/// Overrides <see cref="System.Windows.Forms.Control.WndProc(ref Message)" />
		/// </summary>
		/// <param name="m">
		/// The Windows <see cref="System.Windows.Forms.Message" /> to process.
		/// </param>
		protected override void WndProc(ref Message m)
		{
			// WM_GETOBJECT with OBJID_SELFPROVIDER is how UI Automation asks the window for its
			// own provider. Outside design mode the grid answers with its provider and stops
			// processing. Otherwise the message falls through to the base control, which gives the
			// default accessibility object.
			if (m.Msg == 0x003D /* WM_GETOBJECT */ && m.LParam == (IntPtr)(-25) /* OBJID_SELFPROVIDER */ && !DesignMode)
			{
				AccessibleProvider provider = AutomationProvider;
				if (provider != null)
				{
					m.Result = AutomationInteropProvider.ReturnRawElementProvider(Handle, m.WParam, m.LParam, provider);
					return;
				}
			}

			// A right-click on a header row is taken over only while ColumnContextMenuEnabled is
			// true. The menu is built from the cell under the mouse.
			if (m.Msg == 123 /* WM_CONTEXTMENU */ && ColumnContextMenuEnabled)
			{
				var hitTestInfo = HitTest();
				var col = hitTestInfo.Column;
				var row = hitTestInfo.Row;

				// Only fixed (header) rows open the column menu. A miss, where row or column is
				// negative, or a data row gets the default context menu handling from the base
				// class.
				if (col < 0 || row < 0 || row >= Rows.Fixed)
				{
					base.WndProc(ref m);
					return;
				}

				// The clicked cell is stored before the menu is built, because every menu handler
				// reads ContextRow and ContextColumn later, after the menu closes.
				ContextRow = row;
				ContextColumn = col;

				BuildContextMenu();
				ShowContextMenu();
				return;
			}

			base.WndProc(ref m);
		}

		/// <summary>
		/// Rebuilds ColumnMenu from scratch on each right-click. A click on a fixed column gives a
		/// visibility checklist for all scrollable columns, plus "clear grouping" when grouping
		/// exists. A click on any other header gives sort, group, hide, auto-size and, optionally,
		/// column picker commands.
		/// </summary>
		private void BuildContextMenu()
		{
			var columns = Cols;
			var items = ColumnMenu.Items;

			// Old items are cleared together with their item-to-column map, so
			// ToggleColumnVisibility never finds an entry from an earlier menu.
			items.Clear();

			menuItemColumns.Clear();

			// This adds the Closed handler again on every build. Dispose removes it once with -=.
			ColumnMenu.Closed += OnColumnMenuClosed;

			var fixedColCount = columns.Fixed;

			// Fixed columns, such as the row header, have nothing to sort or group, so they offer
			// the column visibility list instead.
			if (ContextColumn < fixedColCount)
			{
				if (GroupDescriptions != null)
				{
					var clearGrouping = new System.Windows.Forms.ToolStripMenuItem(RuntimeStrings.ContextMenu.ClearGrouping);
					clearGrouping.Click += ClearGroupingFromMenu;
					items.Add(clearGrouping);
					items.Add(new ToolStripSeparator());
				}

				// The loop starts at Cols.Fixed, so fixed columns can never be hidden from this
				// list. Every item begins checked according to the column's current Visible value.
				for (int i = fixedColCount; i < columns.Count; i++)
				{
					var col = columns[i];
					var item = new System.Windows.Forms.ToolStripMenuItem(col.Caption)
					{
						CheckOnClick = true,
						Checked = col.Visible
					};

					item.CheckedChanged += ToggleColumnVisibility;

					items.Add(item);
					
					// Maps the menu item to its column so the CheckedChanged handler can find the
					// column without relying on the caption, which may repeat.
					menuItemColumns.Add(item, col);
				}

				return;
			}

			var miSortAscending = new System.Windows.Forms.ToolStripMenuItem(RuntimeStrings.ContextMenu.SortAscending);
			miSortAscending.Click += SortAscendingFromMenu;
			items.Add(miSortAscending);

			var miSortDescending = new System.Windows.Forms.ToolStripMenuItem(RuntimeStrings.ContextMenu.SortDescending);
			miSortDescending.Click += SortDescendingFromMenu;
			items.Add(miSortDescending);

			items.Add(new ToolStripSeparator());

			// Group or ungroup is offered only for a column with a non-empty Name.
			// AddGroupingMenuItems adds nothing otherwise, and no separator is left behind for it.
			AddGroupingMenuItems(items);

			var miHideColumn = new System.Windows.Forms.ToolStripMenuItem(RuntimeStrings.ContextMenu.HideThisColumn);
			miHideColumn.Click += HideColumnFromMenu;
			items.Add(miHideColumn);

			var miAutoSize = new System.Windows.Forms.ToolStripMenuItem(RuntimeStrings.ContextMenu.AutoSize);
			miAutoSize.Click += AutoSizeColumnFromMenu;
			items.Add(miAutoSize);
			
			var miAutoSizeAll = new System.Windows.Forms.ToolStripMenuItem(RuntimeStrings.ContextMenu.AutoSizeAllColumns);
			miAutoSizeAll.Click += AutoSizeAllColumnsFromMenu;
			items.Add(miAutoSizeAll);

			// The column picker entry is added only when ColumnPickerInfo.ShowColumnMenuItem
			// allows it.
			if (ColumnPickerInfo.ShowColumnMenuItem)
			{
				var miOpenColumnPicker = new System.Windows.Forms.ToolStripMenuItem(RuntimeStrings.ContextMenu.OpenColumnPicker);
				miOpenColumnPicker.Click += OpenColumnPickerFromMenu;
				items.Add(miOpenColumnPicker);
			}
		}

		private void OpenColumnPickerFromMenu(object sender, EventArgs e)
		{
			ShowColumnPickerInternal(null);
		}

		/// <summary>
		/// Show ColumnPicker view
		/// </summary>
		public virtual void ShowColumnPicker()
		{
			ShowColumnPickerIfClosed(null);
		}

		/// <summary>
		/// Opens the picker only when no picker window exists or its drop-down form is already
		/// disposed. A second request therefore never opens a second window.
		/// </summary>
		internal void ShowColumnPickerIfClosed(object sender = null)
		{
			if (columnPickerWindow == null || columnPickerWindow.DropDownForm.IsDisposed)
				ShowColumnPickerNow(sender);
		}

		/// <summary>
		/// ClickDebounceTicks is 1,000,000 ticks, which is 100 ms, because a tick is 100 ns. A menu
		/// click that comes within 100 ms of the picker closing is ignored, so the click that
		/// dismissed the picker does not reopen it.
		/// </summary>
		internal virtual void ShowColumnPickerInternal(object sender = null)
		{
			// ignore the request when the picker has just been closed by the same click
			if (DateTime.UtcNow.Ticks - lastPickerCloseTicks > ClickDebounceTicks)
				ShowColumnPickerNow(sender);
		}

		/// <summary>
		/// Always creates a new host window. The Showing event may cancel, and then the view frees
		/// its resources and nothing is shown. The Closed handler records the close time that
		/// ShowColumnPickerInternal uses for its debounce.
		/// </summary>
		internal void ShowColumnPickerNow(object sender = null)
		{
			columnPickerWindow = new ColumnPickerHost();
			columnPickerWindow.Initialize(this, ColumnPickerView, sender);

			ColumnPickerShowingArgs shPickerData = new ColumnPickerShowingArgs(ColumnPickerView.ColumnItems);
			OnColumnPickerShowing(shPickerData);

			if (shPickerData.Cancel)
			{
				ColumnPickerView.ReleaseResources();
				return;
			}

			// Item visibility is synced both before Show and after the Shown event, so changes
			// that Shown handlers make to the columns appear in the picker.
			ColumnPickerView.UpdateItemsVisible();

			columnPickerWindow.Closed += new EventHandler((o, e) =>
			{
				lastPickerCloseTicks = DateTime.UtcNow.Ticks;
			});

			columnPickerWindow.Show();

			ColumnPickerShownArgs shCPickerData = new ColumnPickerShownArgs(ColumnPickerView.ColumnItems);
			OnColumnPickerShown(shCPickerData);

			ColumnPickerView.UpdateItemsVisible();
		}

		/// <summary>
		/// Adds exactly one of "group by" or "ungroup" for the context column. An
		/// ExcludedGroupDescription with the same property name does not count as grouped, so
		/// "group by" is still offered for it.
		/// </summary>
		private void AddGroupingMenuItems(System.Windows.Forms.ToolStripItemCollection items)
		{
			var columns = Cols;
			if (columns == null)
				return;

			// ContextColumn is checked against the bounds here because it is -1 until a header is
			// right-clicked.
			if (ContextColumn < 0 || ContextColumn >= columns.Count)
				return;

			var selectedColumn = columns[ContextColumn];
			if (selectedColumn == null)
				return;

			var columnName = selectedColumn.Name;
			if (string.IsNullOrEmpty(columnName))
				return;

			var groupDescriptions = GroupDescriptions;
			if (groupDescriptions == null ||
				!groupDescriptions.Any(gd => gd.PropertyName == columnName && !(gd is ExcludedGroupDescription)))
			{
				var miGroupByColumn = new System.Windows.Forms.ToolStripMenuItem(RuntimeStrings.ContextMenu.GroupByThisColumn);
				miGroupByColumn.Click += GroupByColumnFromMenu;
				items.Add(miGroupByColumn);
			}
			else
			{
				var miUngroupColumn = new System.Windows.Forms.ToolStripMenuItem(RuntimeStrings.ContextMenu.UnGroup);
				miUngroupColumn.Click += UngroupColumnFromMenu;
				items.Add(miUngroupColumn);
			}
		}

		private void ShowContextMenu()
		{
			var args = new ColumnContextMenuOpeningEventArgs(ColumnMenu, ContextColumn);
			OnColumnContextMenuOpening(args);
			
			if (args.Cancel)
				return;
			
			var pos = PointToClient(Control.MousePosition);
			ColumnMenu.Show(this, pos);

			var postArgs = new ColumnContextMenuOpenedEventArgs(ColumnMenu, ContextColumn);
			OnColumnContextMenuOpened(postArgs);
		}

		private void ClearGroupingFromMenu(object sender, EventArgs e)
		{
			GroupDescriptions = null;
		}

		/// <summary>
		/// Applies a checklist change to the mapped column. The map is then cleared, so later check
		/// changes on items of the same open menu find no column and are ignored until the menu is
		/// rebuilt.
		/// </summary>
		private void ToggleColumnVisibility(object sender, EventArgs e)
		{
			if (!(sender is System.Windows.Forms.ToolStripMenuItem item))
				return;
			
			if (Cols == null)
				return;

			if (!menuItemColumns.TryGetValue(item, out var col))
				return;

			col.Visible = item.Checked;
			menuItemColumns.Clear();
		}

		internal void OnSortAscendingRequested(object sender, EventArgs e)
		{
			SortAscendingFromMenu(sender, e);
		}

		internal void OnSortDescendingRequested(object sender, EventArgs e)
		{
			SortDescendingFromMenu(sender, e);
		}

		internal void SortColumn2(int col, bool flag, SortFlags flags)
		{
			SortByColumnCore(col, flag, flags);
		}

		private void SortAscendingFromMenu(object sender, EventArgs e)
		{
			SortByColumn(ContextColumn, SortFlags.Ascending);
		}

		private void SortDescendingFromMenu(object sender, EventArgs e)
		{
			SortByColumn(ContextColumn, SortFlags.Descending);
		}

		private void GroupByColumnFromMenu(object sender, EventArgs e)
		{
			var columns = Cols;
			if (columns == null)
				return;
			
			if (ContextColumn < 0 || ContextColumn >= columns.Count)
				return;

			var selectedColumn = columns[ContextColumn];
			if (selectedColumn == null)
				return;

			var columnName = selectedColumn.Name;

			// In a multi-row layout a header cell can stand for a field other than the column's
			// Name. The field at the clicked header position wins when it has a name.
			if (CoreGrid.IsMultiRowLayout && ContextRow >= 0 && ContextRow < Rows.Fixed)
			{
				var headerColName = CoreGrid.GetFieldNameByPos(ContextRow, ContextColumn);
				if (!string.IsNullOrEmpty(headerColName))
					columnName = headerColName;
			}

			if (string.IsNullOrEmpty(columnName))
				return;

			// Works on a copy and assigns it back, so the GroupDescriptions setter runs and
			// regrouping happens. The new level is appended last and sorts ascending.
			IList<GroupDescription> gd = GroupDescriptions?.ToList() ?? new List<GroupDescription>();
			gd.Add(new GroupDescription(columnName, ListSortDirection.Ascending, true));
			GroupDescriptions = gd;
		}

		private void UngroupColumnFromMenu(object sender, EventArgs e)
		{
			var columns = Cols;
			if (columns == null)
				return;

			if (ContextColumn < 0 || ContextColumn >= columns.Count)
				return;

			var selectedColumn = columns[ContextColumn];
			if (selectedColumn == null)
				return;

			var columnName = selectedColumn.Name;
			if (string.IsNullOrEmpty(columnName))
				return;

			// Removes only the first matching, non-excluded description. An empty list becomes
			// null so the grid sees no grouping at all rather than an empty set.
			var gd = GroupDescriptions?.ToList();
			if (gd == null)
				return;

			var gdItem = gd.FirstOrDefault(x => x.PropertyName == columnName && !(x is ExcludedGroupDescription));
			if (gdItem != null)
				gd.Remove(gdItem);

			if (gd.Count == 0)
				gd = null;

			GroupDescriptions = gd;
		}

		private void HideColumnFromMenu(object sender, EventArgs e)
		{
			var columns = Cols;
			if (columns == null)
				return;
			
			// Bounds check guards the -1 default of ContextColumn as well as columns removed while
			// the menu was open.
			if (ContextColumn < 0 || columns.Count <= ContextColumn)
				return;

			columns[ContextColumn].Visible = false;
		}

		private void AutoSizeColumnFromMenu(object sender, EventArgs e)
		{
			AutoSizeCol(ContextColumn);
		}

		private void AutoSizeAllColumnsFromMenu(object sender, EventArgs e)
		{
			AutoSizeCols();
		}

		#endregion

		#endregion

		#region Control

		#region OnBindingContextChanged

		/// <summary>
		/// Performs a deferred full rebind. isSuspended is raised during Rebind so nested
		/// binding-context changes return early, and the previous value is then restored, not
		/// simply cleared, because this can run inside EndInit or another suspended section.
		/// </summary>
		internal void RefreshDataBinding()
		{
			needsDataRefresh = false;

			bool oldInit = isSuspended;
			isSuspended = true;
			dataBinder.Rebind(this, true);
			isSuspended = oldInit;

			if (AutoResize)
				AutoSizeCols();

			// The new-row placeholder and layout are refreshed only when WaitCounter shows no
			// pending wait.
			if (WaitCounter <= 0 && NewRowHelper != null)
			{
				NewRowHelper.UpdateNewRow();
				RenewLayout();
				Invalidate();
			}

			// Pending group descriptions are applied only after the rows exist, because grouping
			// works on the rebound data.
			dataBinder.Grouping.ApplyPending();
			dataBinder.Grouping.Update();
		}

		/// <see cref="Control.OnBindingContextChanged"/>
		/// <param name="e">An <see cref="EventArgs"/> containing the event data.</param>
		protected override void OnBindingContextChanged(EventArgs e)
		{
			// Nothing is done while suspended (BeginInit, InitializeGridState, RefreshDataBinding)
			// or before InitializeGridState has created dataBinder. The base event is skipped in
			// that case too.
			if (isSuspended || dataBinder == null)
				return;

			base.OnBindingContextChanged(e);

			// A refresh deferred by EndInit does the full rebind. Otherwise a plain rebind runs
			// only at runtime, with both a data source and a binding context present.
			if (needsDataRefresh)
				RefreshDataBinding();
			else if (DataSource != null && BindingContext != null && !DesignMode)
				dataBinder.Rebind(this, false);
		}

		#endregion OnBindingContextChanged

		#region DefaultSize

		/// <seealso cref="Control.DefaultSize"/>
		protected override Size DefaultSize
		{
			get { return new Size(240, 150); }
		}

		#endregion DefaultSize

		#endregion Control


		#region Events
		/// <summary>Fires after the grid or its contents change.</summary>
		[C1Description("GridChanged", "Fires when the grid or its contents change.")]
		public event GridChangedEventHandler GridChanged;

		#region BeforeMouseDown...
		/// <summary>Occurs before the grid handles the MouseDown event.</summary>
		[C1Description("BeforeMouseDown", "Fires before the MouseDown event is handled by the grid.")]
		public event BeforeMouseDownEventHandler BeforeMouseDown;

		/// <summary>Occurs before the grid handles the DoubleClick event.</summary>
		[C1Description("BeforeDoubleClick", "Fires before the DoubleClick event is handled by the grid.")]
		public event BeforeMouseDownEventHandler BeforeDoubleClick;

		/// <summary>Occurs before the user starts dragging a grid row.</summary>
		[C1Description("BeforeDragRow", "Fires when the user starts dragging a row.")]
		public event DragRowColEventHandler BeforeDragRow;
		/// <summary>Occurs while the user is dragging a grid row.</summary>
		[C1Description("DraggingRow", "Fires as the user drags a row to a new position.")]
		public event DragRowColEventHandler DraggingRow;
		/// <summary>Occurs after the user finishes dragging a grid row.</summary>
		[C1Description("AfterDragRow", "Fires after the user finishes dragging a row.")]
		public event DragRowColEventHandler AfterDragRow;
		/// <summary>Occurs before the user starts dragging a grid column.</summary>
		[C1Description("BeforeDragColumn", "Fires when the user starts dragging a column.")]
		public event DragRowColEventHandler BeforeDragColumn;
		/// <summary>Occurs while the user is dragging a grid column.</summary>
		[C1Description("DraggingColumn", "Fires as the user drags a column to a new position.")]
		public event DragRowColEventHandler DraggingColumn;
		/// <summary>Occurs after the user finishes dragging a grid column.</summary>
		[C1Description("AfterDragColumn", "Fires after the user finishes dragging a column.")]
		public event DragRowColEventHandler AfterDragColumn;
		#endregion


		///<summary>Occurs before the grid sorts the content of a column, and allows custom sort handling.</summary>
		[C1Description("BeforeSort", "Fires before a column is sorted by a click on a column header.")]
		public event SortColEventHandler BeforeSort;

		///<summary>After the grid sorts the contents of a column.</summary>
		[C1Description("AfterSort", "Fires after a column is sorted by a click on a column header.")]
		public event SortColEventHandler AfterSort;

		///<summary>Occurs before the grid automatically resizes a row.</summary>
		[C1Description("BeforeAutosizeRow", "Fires before a row is automatically resized by a double-click on a row header.")]
		public event RowColEventHandler BeforeAutosizeRow;
		///<summary>Occurs before the grid automatically resizes a column.</summary>
		[C1Description("BeforeAutosizeColumn", "Fires before a column is automatically resized by a double-click on a column header.")]
		public event RowColEventHandler BeforeAutosizeColumn;

		///<summary>Occurs before a grid row is resized.</summary>
		[C1Description("BeforeResizeRow", "Fires before a row is resized by dragging the row header.")]
		public event RowColEventHandler BeforeResizeRow;
		///<summary>Occurs after a grid row is resized.</summary>
		[C1Description("AfterResizeRow", "Fires after a row is resized by dragging the row header.")]
		public event RowColEventHandler AfterResizeRow;
		///<summary>Occurs before a grid column is resized.</summary>
		[C1Description("BeforeResizeColumn", "Fires before a column is resized by dragging the column header.")]
		public event RowColEventHandler BeforeResizeColumn;
		///<summary>Occurs after a grid column is resized.</summary>
		[C1Description("AfterResizeColumn", "Fires after a column is resized by dragging the column header.")]
		public event RowColEventHandler AfterResizeColumn;

		///<summary>Occurs before a grid row is frozen.</summary>
		[C1Description("BeforeFreezeRow", "Fires before rows are frozen by dragging the frozen row divider.")]
		public event RowColEventHandler BeforeFreezeRow;
		///<summary>Occurs after a grid row is frozen.</summary>
		[C1Description("AfterFreezeRow", "Fires after rows are frozen by dragging the frozen row divider.")]
		public event RowColEventHandler AfterFreezeRow;
		///<summary>Occurs before a grid column is frozen.</summary>
		[C1Description("BeforeFreezeColumn", "Fires before columns are frozen by dragging the frozen column divider.")]
		public event RowColEventHandler BeforeFreezeColumn;
		///<summary>Occurs after a grid column is frozen.</summary>
		[C1Description("AfterFreezeColumn", "Fires after columns are frozen by dragging the frozen column divider.")]
		public event RowColEventHandler AfterFreezeColumn;

		/// <summary>Fires when the mouse enters or leaves a cell.</summary>
		[C1Description("MouseHoverCell", "Fires when the mouse enters or leaves a cell.")]
        [Obsolete("Use OnMouseLeaveCell and OnMouseEnterCell instead.")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler MouseHoverCell;

		#endregion

		#region OnXXX event invocators

		///<summary>The <see cref="OnBeforeMouseDown(BeforeMouseDownEventArgs)"/> method invokes the
		/// <see cref="BeforeMouseDown"/> event.</summary>
		/// <param name="e">A <see cref="BeforeMouseDownEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforeMouseDown(BeforeMouseDownEventArgs e)
		{
			if (BeforeMouseDown != null)
				BeforeMouseDown(this, e);
		}

		/// <summary>The <see cref="OnBeforeDoubleClick(BeforeMouseDownEventArgs)"/> method invokes the
		/// <see cref="BeforeDoubleClick"/> event.</summary>
		/// <param name="e">A <see cref="BeforeMouseDownEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforeDoubleClick(BeforeMouseDownEventArgs e)
		{
			if (BeforeDoubleClick != null)
				BeforeDoubleClick(this, e);
		}

        /// <summary>Allows for paramater editing before the row is dragged.</summary>
        /// <param name="e">Contextual information about column start drag.</param>
        protected internal virtual void OnBeforeDragRow(DragRowColEventArgs e)
		{
			if (BeforeDragRow != null)
				BeforeDragRow(this, e);
		}
        /// <summary>Allows for paramater editing while the row is being dragged.</summary>
        /// <param name="e">Contextual information about column dragging.</param>
        protected internal virtual void OnDraggingRow(DragRowColEventArgs e)
		{
			if (DraggingRow != null)
				DraggingRow(this, e);
		}
		/// <summary>Allows for paramater editing once row dragging is completed.</summary>
		/// <param name="e">Contextual information about column finish drag.</param>
		protected internal virtual void OnAfterDragRow(DragRowColEventArgs e)
		{
			if (AfterDragRow != null)
				AfterDragRow(this, e);
		}
		/// <summary>Allows for paramater editing before the column is dragged.</summary>
		/// <param name="e">Contextual information about column start drag.</param>
		protected internal virtual void OnBeforeDragColumn(DragRowColEventArgs e)
		{
			if (BeforeDragColumn != null)
				BeforeDragColumn(this, e);
		}
		/// <summary>Allows for paramater editing while the column is being dragged.</summary>
		/// <param name="e">Contextual information about column dragging.</param>
		protected internal virtual void OnDraggingColumn(DragRowColEventArgs e)
		{
			if (DraggingColumn != null)
				DraggingColumn(this, e);
		}
		/// <summary>Allows for paramater editing once column dragging is completed.</summary>
		/// <param name="e">Contextual information about column finish drag.</param>
		protected internal virtual void OnAfterDragColumn(DragRowColEventArgs e)
		{
			if (AfterDragColumn != null)
				AfterDragColumn(this, e);
		}

		/// <summary>Allows for paramater editing right before the column is sorted.</summary>
		/// <param name="e">Contextual information about column sorting.</param>
		protected internal virtual void OnBeforeSort(SortColEventArgs e)
		{
			if (BeforeSort != null)
				BeforeSort(this, e);
		}

		/// <summary>Does something afterwards a column is sorted.</summary>
		/// <param name="e">Contextual information about column sorting.</param>
		protected internal virtual void OnAfterSort(SortColEventArgs e)
		{
			// Grouping is told about the sort before user handlers run, so AfterSort handlers see
			// groups that are already consistent.
			dataBinder.Grouping.OnSorted();
			if (AfterSort != null)
				AfterSort(this, e);
		}

		/// <summary>Allows for paramater editing right before the row gets auto sized.</summary>
		/// <param name="e">Contextual information about column width.</param>
		protected internal virtual void OnBeforeAutosizeRow(RowColEventArgs e)
		{
			if (BeforeAutosizeRow != null)
				BeforeAutosizeRow(this, e);
		}

		/// <summary>Allows for paramater editing right before the column gets auto sized.</summary>
		/// <param name="e">Contextual information about column width.</param>
		protected internal virtual void OnBeforeAutosizeColumn(RowColEventArgs e)
		{
			if (BeforeAutosizeColumn != null)
				BeforeAutosizeColumn(this, e);
		}

		/// <summary>Allows for paramater editing right before the row gets resized.</summary>
		/// <param name="e">Contextual information about row dimensions.</param>
		protected internal virtual void OnBeforeResizeRow(RowColEventArgs e)
		{
			if (BeforeResizeRow != null)
				BeforeResizeRow(this, e);
		}

		/// <summary>Allows for paramater editing after the row gets resized.</summary>
		/// <param name="e">Contextual information about row dimensions.</param>
		protected internal virtual void OnAfterResizeRow(RowColEventArgs e)
		{
			if (AfterResizeRow != null)
				AfterResizeRow(this, e);
		}

		/// <summary>Allows for paramater editing right before the column gets resized.</summary>
		/// <param name="e">Contextual information about column dimensions.</param>
		protected internal virtual void OnBeforeResizeColumn(RowColEventArgs e)
		{
			if (BeforeResizeColumn != null)
				BeforeResizeColumn(this, e);
		}

		/// <summary>Allows for paramater editing after the column gets resized.</summary>
		/// <param name="e">Contextual information about column dimensions.</param>
		protected internal virtual void OnAfterResizeColumn(RowColEventArgs e)
		{
			if (AfterResizeColumn != null)
				AfterResizeColumn(this, e);
		}

		/// <summary>Allows for paramater editing right before the row gets frozen.</summary>
		/// <param name="e">Contextual information about row dimensions.</param>
		protected internal virtual void OnBeforeFreezeRow(RowColEventArgs e)
		{
			if (BeforeFreezeRow != null)
				BeforeFreezeRow(this, e);
		}

		/// <summary>Allows for paramater editing after the row gets frozen.</summary>
		/// <param name="e">Contextual information about row dimensions.</param>
		protected internal virtual void OnAfterFreezeRow(RowColEventArgs e)
		{
			if (AfterFreezeRow != null)
				AfterFreezeRow(this, e);
		}

		/// <summary>Allows for paramater editing right before the column gets frozen.</summary>
		/// <param name="e">Contextual information about column dimensions.</param>
		protected internal virtual void OnBeforeFreezeColumn(RowColEventArgs e)
		{
			if (BeforeFreezeColumn != null)
				BeforeFreezeColumn(this, e);
		}

		/// <summary>Allows for paramater editing after the column gets frozen.</summary>
		/// <param name="e">Contextual information about column dimensions.</param>
		protected internal virtual void OnAfterFreezeColumn(RowColEventArgs e)
		{
			if (AfterFreezeColumn != null)
				AfterFreezeColumn(this, e);
		}
		#endregion

        #endregion
	}
}
