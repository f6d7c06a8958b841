/*
 * Base for a data-bound grid control that sets itself up in stages, handles context-menu and UI
 * Automation window messages, and raises most of its public events. Initialize builds the model,
 * the input, edit, drag, drop and filter handlers, the printer and the XML serializer, each given
 * this grid. It then applies default property values and subscribes to the model's GridChanged.
 * BeginInit and EndInit hold back designer-supplied column and style strings, and a pending data
 * source, until design-time setup ends; the data is then loaded when the binding context arrives.
 * A right-click on a header row fills a shared column context menu whose click handlers read the
 * row and column index saved when the menu opened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Util.Licensing;
using C1.Util.Win;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.BaseControls;

namespace C1.Win.BrateTra
{
    [System.ComponentModel.ComplexBindingProperties("DataSource", "DataMember")]
    public abstract partial class BrateTraBase : C1.Win.BrateTra.Util.BaseControls.ScrollableControl, MultiRow.IFlexGridMultiRow, C1.Util.Localization.ICustomLocalizer,
        C1.Win.CoditionalFormatting.IFormattableView, IFlexDataGrid, ISupportInitialize
    {
        /// <summary>
        /// Horizontal padding, in pixels, for header glyphs. Like the three constants below, it is
        /// not read by any member in this file.
        /// </summary>
        private const int _glyphHorizontalPadding = 4;
        private const int c_minimumGlyphImageSize = 12;
        /// <summary>
        /// Empty search definition; _searchDefinition at the end of the field list starts with the
        /// same text.
        /// </summary>
        private const string _defaultSearchDefinition = "<SearchDefinition />";
        private const int c_editorErrorIconOffset = 4;

        /// <summary>
        /// Set at the end of Dispose so a second Dispose call returns at once and does not dispose
        /// the handlers, renderer or model again.
        /// </summary>
        private bool _disposed = false;

        // image loading service
        private C1.Win.BrateTra.Util.ImageWorkerService _imageWorker = null;

        // handle the owner view actions
        private GridModel _gridModel = null;

        // keep the mouse events processing out of the grid class
        private GridMouseHandler _mouseHandler = null;

        // keep the keyboard events processing out of the grid class
        internal GridKbdHandler _kbdHandler = null;

        // keep the edit processing out of the grid class
        internal GridEditHandler _editHandler = null;

        // keep the drop processing out of the grid class
        internal GridDropHandler _dropHandler = null;

        // keep drag processing out of the grid class
        internal GridDragHandler _dragHandler = null;

        // keep filtering processing out of the grid class
        internal GridFilterHandler _filterHandler = null;

        // keep the printer processing out of the grid class
        internal GridPrinter _printer = null;

        // the grid's view rectangle
        private CellRange _viewRange;

        //--------------------------------------------------------------------
        // Properties

        internal HighLightEnum _highlight;
        internal FocusRectEnum _focusRect;
        internal AllowResizingEnum _allowResizing;
        internal AllowFreezingEnum _allowFreezing;
        internal AllowDraggingEnum _allowDragging;
        internal AllowSortingEnum _allowSorting;
        internal DrawModeEnum _drawMode;
        internal ShowButtonsEnum _showButtons;
        internal bool _showCursor;
        internal bool _showErrors;
        internal bool _allowEditing;
        internal bool _autoClipboard;
        internal bool _autoResize;
        internal bool _extendLastCol;
        internal bool _flatStyle;
        internal bool _inOwnerDraw;
        internal bool _inBeforeEdit;
        private AllowPinning _allowPinning;

        /// <summary>
        /// True inside Initialize, between BeginInit and EndInit, and briefly while
        /// UpdatePendingDataSource refreshes data. OnBindingContextChanged does nothing while it is
        /// set.
        /// </summary>
        bool _initializing = false; // to preserve constructor
        internal ShowSortPositionEnum _sortGlyphPos;
        internal bool _autoGenColumns;
        internal CellLabelControl _cellLabelControl;
        internal GridXmlSerializer _xmlSerializer;
        internal ShowThemedHeadersEnum _themedHeaders;
        internal bool _themedRowHeaders;
        internal bool _themedColHeaders;
        internal bool _invColHeaders, _invRowHeaders;
        /// <summary>
        /// Static, so it is shared by every grid in the process. Initialize builds it from the
        /// first instance's Styles and later instances reuse that string.
        /// </summary>
        static string _defaultStyles = null; //default styles persisted as strings
        internal ScrollFlags _scrollOptions;

        private AmbientProperty<VisualStyle> _ambVisualStyle;
        private BrateTraRenderer _vsRenderer;
        private BrateTraRenderer _userRenderer;

        private object _thisLock = new object();

        private C1.Util.Localization.Language _language;

        private IList<GroupDescription> _groups;
        private IList<GroupDescription> _groupsOld;
        private bool _hideGroupedCols;
        private bool _hideGroupedColsOld;

        private bool _updatingGroups;
        private bool _updatingFooters;
        private bool _selModeChanging;

        internal bool _selChangedBeforeSelChanged,
            _selChangedRowColChanged,
            _selChangedAfterSelChanged,
            _selChangedEnterCell,
            _selChangedLeaveCell;

        private MouseEventArgs _previousMouseMoveArgs;

        private bool _preserveEditMode;

        private bool _keepMergedRangeScrollingPosition;

        internal List<CellRange> HoveredCellRanges { get; private set; } = new List<CellRange>();

        /// <summary>
        /// Determines whether the user is allowed to change the state of the checkbox in a grid node.
        /// </summary>
        [C1Description("AllowNodeCellCheck", "Determines whether the user is allowed to change the state of the checkbox in a grid node.")]
        [DefaultValue(true)]
        [C1Category("Behavior")]
        public bool AllowNodeCellCheck { get; set; } = true;

        private SearchCriterion _searchCriterion;
        private RangeEventArgs _rangeEventArgs;
        private bool _emptyAsNull;
        /// <summary>
        /// Column layout string held from the designer until EndInit, which parses it into Cols and
        /// then sets it back to null so it is applied only once.
        /// </summary>
        private string _columnInfo;
        /// <summary>
        /// Style string held until EndInit. It is assigned to StyleInfo after _initializing is
        /// cleared.
        /// </summary>
        private string _styleInfo;
        private RowDetailProvider _rowDetailProvider;
        private int _cellLabelDelay;
        private FilterIconVisibility _showFilterIcon;
        private EditorValidationFailedReason _editorValidationFailedReason;

        private bool _updatingViewRange;
        private GridUiaElement _gridUiaElement;
        private Image _columnPickerToolIcon;
        /// <summary>
        /// UtcNow ticks recorded when the column picker form closes. ShowOrCloseColumnPicker
        /// compares against it. It starts at 0, so the first call always opens the picker.
        /// </summary>
        private long _columnPickerClosedTicks;
        private C1.Win.BrateTra.ColumnPicker.ColumnPickerOwner _columnPicker;
        private C1.Win.BrateTra.ColumnPicker.IColumnPickerView _columnPickerView;
        /// <summary>
        /// Measured in DateTime ticks of 100 nanoseconds, so 1,000,000 ticks is 0.1 second. A call
        /// to ShowOrCloseColumnPicker within that time after the picker closed does not open it
        /// again.
        /// </summary>
        private const int COLUMN_PICKER_CLOSE_INTERVAL = 1000000;
        internal HoverMode LastHoverMode;
        /// <summary>
        /// Set by EndInit when a DataSource is already assigned. The next binding context change
        /// then runs the full UpdatePendingDataSource load instead of a plain refresh, and that
        /// method clears the flag.
        /// </summary>
        private bool _waitingForBindingContext;
        private bool _onStartEdit;
        private bool _inError;
        private Color? _dBCursorColor;
        private MouseButtons _buttons;
        private Cursor _saveCursor;
        private Dictionary<GridCursors, Cursor> _customCursors;
        private string _newRowWatermark;
        private ClipboardCopyModeEnum _clipboardCopyMode;
        private EventHandler<C1.Win.CoditionalFormatting.ItemFormattingEventArgs> _itemFormatting;
        private ListChangedEventHandler _dataChanged;

        private int _lastScrollTrackPos = -1;
        /// <summary>
        /// Default text for group header rows, with the name, value and count placeholders written
        /// in braces.
        /// </summary>
        private string _groupHeaderFormat = "{name}: {value} ({count} items)";
        private bool _shouldValidateEdit = true;
        private RowDetailsVisibilityMode _rowDetailsVisibilityMode = C1.Win.BrateTra.RowDetailsVisibilityMode.Collapsed;
        private bool _areRowDetailsFrozen = true;
        private string _searchDefinition = "<SearchDefinition />";

        /// <summary>
        /// Constructor that defines a basic <see cref="BrateTra"/>.
        /// </summary>
        public BrateTraBase()
        {
            // Only the sort list is created here. The model, handlers and default properties are
            // set up in Initialize, which this constructor does not call.
            _sortColumnIndexes = new SortGroupColumnIndexList(this);
        }

        /// <summary>
        /// Starts at (-1, -1), outside any valid row or column index.
        /// </summary>
        private Point _hotTrack = new Point(-1, -1);
        private SortGroupColumnIndexList _sortColumnIndexes;

        internal SortGroupColumnIndexList SortedColumns
        {
            get
            {
                return _sortColumnIndexes;
            }
        }

        internal MouseButtons Buttons
        {
            get
            {
                return _buttons;
            }
            set
            {
                _buttons = value;
            }
        }

        /// <summary>
        /// Initialize the grid before it is attached to a data source.
        /// </summary>
        internal void Initialize()
        {
            // Both flags are lowered for the whole setup. Property setters called below can then
            // tell the grid is not ready, and the binding context handler stays idle.
            _initializing = true;
            Initialized = false;

            _imageWorker = new C1.Win.BrateTra.Util.ImageWorkerService();
            // The model must exist before the handlers, because each of them receives this grid
            // and works through it.
            _gridModel = new GridModel(this, 50, 10, 1, 1);
            _mouseHandler = new GridMouseHandler(this);
            _kbdHandler = new GridKbdHandler(this);
            _editHandler = new GridEditHandler(this);
            _dropHandler = new GridDropHandler(this);
            _dragHandler = new GridDragHandler(this);
            _filterHandler = new GridFilterHandler(this);
            _printer = new GridPrinter(this);
            _xmlSerializer = new GridXmlSerializer(this);
            _ambVisualStyle = new AmbientProperty<VisualStyle>(this, "VisualStyle", VisualStyle.Custom);

            Footers = new Footers(this);

            ColumnPickerInfo = new ColumnPickerInfo();
            // The list-style picker view is created at start-up, so ColumnPickerView is set before
            // any menu or call shows the picker.
            CreateColumnPickerListView();

            // The default font is copied into Styles before UpdateDefaultSizes, so the default
            // sizes follow from this control's font.
            Styles.SetDefaultFont(this.Font);
            UpdateDefaultSizes();

            // The control's colors are aligned with the Normal style. Each color is assigned only
            // when it differs from the style's color.
            SellaRex cstyle = Styles.Normal;
            if (this.BackColor != cstyle.BackColor)
                this.BackColor = cstyle.BackColor;
            if (this.ForeColor != cstyle.ForeColor)
                this.ForeColor = cstyle.ForeColor;

            // properties
            _flatStyle = true;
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
            UseCompatibleTextRendering = UseCompatibleTextRenderingDefault;
            NullEmptyString = "(null);(empty)";

            // compose default style strings only once
            if (_defaultStyles == null)
                _defaultStyles = Styles.BuildString(true);

            // wire up handlers 
            _gridModel.GridChanged += new GridChangedEventHandler(OnGridChanged);

            // done initializing
            _initializing = false;
            Initialized = true;
        }

        internal void CreateColumnPickerListView()
        {
            SetColumnPickerView(new ColumnPicker.ColumnPickerListView(this));
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ShowAboutBox()
        {
            ProviderInfo.ShowAboutBox(this);
        }

        // standard Dispose
        protected override void Dispose(bool disposing)
        {
            // A repeat call returns here, so each owned object is disposed at most once.
            if (_disposed) return;

            // Owned managed objects are released only on an explicit Dispose. On the finalizer
            // path only the flag is set and the base class is called.
            if (disposing)
            {
                if (_editHandler != null) _editHandler.Dispose();
                if (_kbdHandler != null) _kbdHandler.Dispose();
                if (_mouseHandler != null) _mouseHandler.Dispose();
                if (_printer != null) _printer.Dispose();

                // handle our own object references     
                if (_vsRenderer != null)
                {
                    // The renderer is disposed only when its type implements IDisposable.
                    if (_vsRenderer is IDisposable)
                        ((IDisposable)_vsRenderer).Dispose();
                }

                // The Closed handler is removed before the strip is disposed, so the strip keeps
                // no reference back to this grid.
                if (ColumnContextMenuStrip != null)
                {
                    ColumnContextMenuStrip.Closed -= ColumnContextMenuStrip_Closed;
                    ColumnContextMenuStrip.Dispose();
                }

                if (_gridModel != null)
                {
                    _gridModel.GridChanged -= OnGridChanged;
                    _gridModel.Dispose();
                }

                ((Control)(object)ColumnPickerView)?.Dispose();
            }

            _disposed = true;
            base.Dispose(disposing);
        }

        //------------------------------------------------
        //public interface
        // deferring initialization until EndInit

        public virtual void BeginInit()
        {
            // Puts the grid back into its initializing state until EndInit, as the designer does
            // around property assignments.
            _initializing = true;
            Initialized = false;
        }

        public virtual void EndInit()
        {
            // process the col info from the designer
            if (_columnInfo != null)
            {
                // Columns are built first, because the selection, add-row, footer and scroll steps
                // below all read Cols.
                Cols.ParseString(this, _columnInfo);
                _columnInfo = null;
            }

            // select the first cell in scrollable area
            if (this.Rows.Count > this.Rows.Fixed && this.Cols.Count > this.Cols.Fixed)
                Select(this.Rows.Fixed, this.Cols.Fixed);

            // wait for the binding context to populate data
            if (DataSource != null)
                _waitingForBindingContext = true;

            // done initializing
            _initializing = false;

            // initialize style descriptors
            if (_styleInfo != null)
                StyleInfo = _styleInfo;

            // The new-row line is updated only when adding rows is allowed. Footers and the scroll
            // size are updated after it, so they take that row into account.
            if (AllowAddNew)
                AddNewHandler.UpdateAddRow();

            UpdateFooters();
            UpdateScrollSize();

            // Expressions and aliases are updated last, after columns, styles and footers are in
            // place. Initialized is raised only after that.
            _gridModel.ExpressionHelper.UpdateExpressions();
            _gridModel.ExpressionHelper.UpdateAliases();

            Initialized = true;
        }    

        //------------------------------------------------
        // Localization

        C1.Util.Localization.Language C1.Util.Localization.ICustomLocalizer.GetLanguage()
        {
            return Language;
        }

        /// <summary>
        /// Handlers of GetLocalizedString may replace e.Value. The method returns whatever value
        /// the event args hold after they run.
        /// </summary>
        string C1.Util.Localization.ICustomLocalizer.GetLocalizedString(
            string value, string componentName, Control parent, Component component)
        {
            var e = new GetLocalizedStringEventArgs(value, componentName, parent, component);
            OnGetLocalizedString(e);
            return e.Value;
        }

        /// <summary>
        /// Fires when a string needs to be localized before being displayed.
        /// </summary>
        [C1Description("GetLocalizedString", "Fires when a string needs to be localized before being displayed.")]
        public event GetLocalizedStringEventHandler GetLocalizedString;

        /// <summary>
        /// Raises the <see cref="GetLocalizedString"/> event.
        /// </summary>
        protected virtual void OnGetLocalizedString(GetLocalizedStringEventArgs e)
        {
            if (GetLocalizedString != null)
            {
                GetLocalizedString(this, e);
            }
        }

        //------------------------------------------------

        protected override void WndProc(ref Message m)
        {
            // WM_GETOBJECT with the UI Automation root object id
            if (m.Msg == 0x003D
                && m.LParam == (IntPtr)(-25)
                && !DesignMode
            )
            {
                var element = this.GridUiaElement;

                if (element != null)
                {
                    m.Result = AutomationInteropProvider.ReturnRawElementProvider(
                        this.Handle, m.WParam, m.LParam, element);

                    return;
                }
            }
            // WM_CONTEXTMENU
            else if (m.Msg == 0x007B && ColumnContextMenuEnabled)
            {
                // The hit test locates the cell under the mouse. The column menu is used only for
                // header rows, the rows below Rows.Fixed, with a valid column. Any other spot gets
                // the default context menu handling.
                HitTestInfo hitTestInfo = this.HitTest();
                var col = hitTestInfo.Column;
                var row = hitTestInfo.Row;

                if (col < 0 || row < 0 || row >= Rows.Fixed)
                {
                    base.WndProc(ref m);
                    return;
                }

                // The row and column are kept in fields because the menu item handlers run later
                // and read these indexes, not the mouse position.
                _contextMenuRowIndex = row;
                _contextMenuColumnIndex = col;
                FillContextMenuItems();
                ShowColumnContextMenu();
                return;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Rebuilds the shared ColumnContextMenuStrip on each opening. A fixed column, such as a
        /// row header, gets an optional Clear Grouping item and a checkable list of every non-fixed
        /// column. Any other column gets sort, group or ungroup, hide, auto-size and, if enabled,
        /// column picker items.
        /// </summary>
        private void FillContextMenuItems()
        {
            var cols = Cols;
            var contextMenuItems = ColumnContextMenuStrip.Items;
            // The old items and their column mapping are cleared first, so the map holds only
            // items from the menu about to be shown.
            contextMenuItems.Clear();
            _contextMenuColumns.Clear();
            ColumnContextMenuStrip.Closed += ColumnContextMenuStrip_Closed;

            var fixedCols = cols.Fixed;
            if (_contextMenuColumnIndex < fixedCols)
            {
                // Clear Grouping and its separator appear only when some grouping is set.
                if (this.GroupDescriptions != null)
                {
                    var clearGroupingMenuItem = new ToolStripMenuItem(RuntimeStrings.ContextMenu.ClearGrouping);
                    clearGroupingMenuItem.Click += ClearGroupingColumnMenuItem_Click;
                    contextMenuItems.Add(clearGroupingMenuItem);

                    contextMenuItems.Add(new ToolStripSeparator());
                }

                for (var i = fixedCols; i < cols.Count; i++)
                {
                    var col = cols[i];
                    // Each item starts checked if its column is visible. Clicking it flips the
                    // check, and the CheckedChanged handler finds the column through
                    // _contextMenuColumns.
                    var menuItem = new ToolStripMenuItem(col.Caption)
                    {
                        CheckOnClick = true,
                        Checked = col.Visible
                    };
                    menuItem.CheckedChanged += ColumnVisibleMenuItem_CheckedChanged;
                    contextMenuItems.Add(menuItem);
                    _contextMenuColumns.Add(menuItem, col);
                }
            }
            else
            {
                var sortAscendingMenuItem = new ToolStripMenuItem(RuntimeStrings.ContextMenu.SortAscending);
                sortAscendingMenuItem.Click += SortAscendingMenuItem_Click;
                contextMenuItems.Add(sortAscendingMenuItem);

                var sortDescendingMenuItem = new ToolStripMenuItem(RuntimeStrings.ContextMenu.SortDescending);
                sortDescendingMenuItem.Click += SortDescendingMenuItem_Click;
                contextMenuItems.Add(sortDescendingMenuItem);

                contextMenuItems.Add(new ToolStripSeparator());
                // Adds either Group By or UnGroup for the clicked column, just after the
                // separator.
                AddGroupMenuItems(contextMenuItems);

                var columnHideMenuItem = new ToolStripMenuItem(RuntimeStrings.ContextMenu.HideThisColumn);
                columnHideMenuItem.Click += HideThisColumnMenuItem_Click;
                contextMenuItems.Add(columnHideMenuItem);

                var autoSizeMenuItem = new ToolStripMenuItem(RuntimeStrings.ContextMenu.AutoSize);
                autoSizeMenuItem.Click += AutoSizeMenuItem_Click;
                contextMenuItems.Add(autoSizeMenuItem);

                var autoSizeAllMenuItem = new ToolStripMenuItem(RuntimeStrings.ContextMenu.AutoSizeAllColumns);
                autoSizeAllMenuItem.Click += AutoSizeAllColumnsMenuItem_Click;
                contextMenuItems.Add(autoSizeAllMenuItem);

                if (ColumnPickerInfo.ShowColumnMenuItem)
                {
                    var openColumnPickerMenuItem = new ToolStripMenuItem(RuntimeStrings.ContextMenu.OpenColumnPicker);
                    openColumnPickerMenuItem.Click += new EventHandler(OpenColumnPickerMenuItem_Click);
                    contextMenuItems.Add(openColumnPickerMenuItem);
                }
            }
        }

        private void OpenColumnPickerMenuItem_Click(object sender, EventArgs e)
        {
            ShowOrCloseColumnPicker();
        }

        /// <summary>
        /// Displays <see cref="ColumnPickerView"/> as drop-down dialog. <see cref="ColumnPickerStyle.Panel"/> can be used to display it as a panel.
        /// </summary>
        /// <remarks>
        /// You should call this method when your grid is visible to users.
        /// If your grid is not visible to users and this method is called, 
        /// then the control's <see cref="Control.Location"/> is used to show the dropdown dialog instead.
        /// If the control's <see cref="Control.Location"/> is not suitable, 
        /// then you should use <see cref="ColumnPickerInfo.ColumnPickerLocation"/> property to specify the desired 
        /// location for the dropdown dialog.
        /// </remarks>
        public virtual void ShowColumnPicker()
        {
            ShowColumnPickerThemed();
        }

        /// <summary>
        /// Internal monitoring of helper calling the ShowColumnPicker().
        /// </summary>
        internal void ShowColumnPickerThemed(object theme = null)
        {
            // A new picker is made only when none exists or its drop-down form has been disposed.
            // While one is open, this call does nothing.
            if (_columnPicker == null || _columnPicker.DropDownForm.IsDisposed)
                CreateAndShowColumnPicker(theme);
        }

        /// <summary>
        /// Unlike ShowColumnPickerThemed, this does not check for an existing picker; it only
        /// checks how long ago the last one closed. Example: closed at tick T, called at T +
        /// 500,000. The difference of 500,000 is not greater than 1,000,000, so nothing opens.
        /// </summary>
        internal virtual void ShowOrCloseColumnPicker(object theme = null)
        {
            if (DateTime.UtcNow.Ticks - _columnPickerClosedTicks > COLUMN_PICKER_CLOSE_INTERVAL)
                CreateAndShowColumnPicker(theme);
        }

        internal void CreateAndShowColumnPicker(object theme = null)
        {
            // A new owner is made on every call and replaces the previous reference.
            _columnPicker = new ColumnPicker.ColumnPickerOwner();
            _columnPicker.Initialize(this, ColumnPickerView, theme);

            ColumnPickerShowingArgs ee = new ColumnPickerShowingArgs(ColumnPickerView.ColumnItems);
            // Handlers of ColumnPickerShowing can set Cancel. In that case the view's resources
            // are released and the picker is never shown.
            OnColumnPickerShowing(ee);
            if (ee.Cancel)
            {
                ColumnPickerView.ReleaseResources();
                return;
            }

            ColumnPickerView.UpdateItemsVisible();

            // Records the close time so ShowOrCloseColumnPicker can skip a reopen that arrives
            // right after the close.
            _columnPicker.ColumnPickerFormClosed += (o, e) => _columnPickerClosedTicks = DateTime.UtcNow.Ticks;
            _columnPicker.Show();

            ColumnPickerShownArgs e1 = new ColumnPickerShownArgs(ColumnPickerView.ColumnItems);
            OnColumnPickerShown(e1);
            // Item visibility is updated again after the Shown handlers, which receive the same
            // ColumnItems collection.
            ColumnPickerView.UpdateItemsVisible();
        }

        /// <summary>
        /// Offers Group By unless the column is already grouped. Group descriptions of type
        /// MouseSortGroupDescription do not count as grouping here. Returns with no item when the
        /// index is out of range or the column has no name.
        /// </summary>
        private void AddGroupMenuItems(ToolStripItemCollection contextMenuItems)
        {
            var cols = Cols;
            if (cols == null) return;
            if (_contextMenuColumnIndex < 0 || _contextMenuColumnIndex >= cols.Count) return;
            var column = cols[_contextMenuColumnIndex];
            var columnName = column?.Name;
            if (string.IsNullOrEmpty(columnName)) return;

            var groupDescriptions = this.GroupDescriptions;

            if (groupDescriptions == null ||
                !groupDescriptions.Any(gd => gd.PropertyName == columnName && !(gd is MouseSortGroupDescription)))
            {
                var groupByColumnMenuItem = new ToolStripMenuItem(RuntimeStrings.ContextMenu.GroupByThisColumn);
                groupByColumnMenuItem.Click += GroupByThisColumnMenuItem_Click;
                contextMenuItems.Add(groupByColumnMenuItem);
            }
            else
            {
                var unGroupMenuItem = new ToolStripMenuItem(RuntimeStrings.ContextMenu.UnGroup);
                unGroupMenuItem.Click += UnGroupMenuItem_Click;
                contextMenuItems.Add(unGroupMenuItem);
            }
        }

        internal int ContextMenuColumnIndex
        {
            get
            {
                return _contextMenuColumnIndex;
            }
            set
            {
                _contextMenuColumnIndex = value;
            }
        }

        internal ColumnContextMenuStrip ColumnContextMenuStrip { get; set; } = new ColumnContextMenuStrip();

        /// <summary>
        /// Both indexes start at -1, meaning no menu has been opened yet; the click handlers check
        /// the range before using them.
        /// </summary>
        private int _contextMenuColumnIndex = -1, _contextMenuRowIndex = -1;

        private Dictionary<ToolStripMenuItem, Column> _contextMenuColumns = new Dictionary<ToolStripMenuItem, Column>();

        private void ShowColumnContextMenu()
        {
            // ColumnContextMenuOpening can cancel the menu. ColumnContextMenuOpened is raised only
            // after the strip is shown.
            var ee = new ColumnContextMenuOpeningEventArgs(ColumnContextMenuStrip, _contextMenuColumnIndex);
            OnColumnContextMenuOpening(ee);
            if (ee.Cancel) return;

            // The strip is shown at the mouse position converted to this control's client
            // coordinates.
            var mousePoint = PointToClient(MousePosition);
            ColumnContextMenuStrip.Show(this,mousePoint);

            ColumnContextMenuOpenedEventArgs eOpened = new ColumnContextMenuOpenedEventArgs(ColumnContextMenuStrip, _contextMenuColumnIndex);
            OnColumnContextMenuOpened(eOpened);
        }

        private void ClearGroupingColumnMenuItem_Click(object sender, EventArgs e)
        {
            // Setting the property to null removes every grouping level at once.
            GroupDescriptions = null;
        }

        private void ColumnVisibleMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            var menuItem = sender as ToolStripMenuItem;
            if (menuItem == null) return;
            if (Cols == null) return;
            // Only items registered by FillContextMenuItems are acted on. The map is cleared after
            // the first change is applied.
            if (!this._contextMenuColumns.TryGetValue(menuItem, out var col)) return;
            col.Visible = menuItem.Checked;
            this._contextMenuColumns.Clear();
        }

        private void SortAscendingMenuItem_Click(object sender, EventArgs e)
        {
            UserSort(_contextMenuColumnIndex, SortFlags.Ascending);
        }
        private void SortDescendingMenuItem_Click(object sender, EventArgs e)
        {
            UserSort(_contextMenuColumnIndex, SortFlags.Descending);
        }

        /// <summary>
        /// Internal entry points that let other grid code run the same sort actions as the private
        /// menu handlers.
        /// </summary>
        internal void SortAscendingMenuItemClick(object sender, EventArgs e)
        {
            this.SortAscendingMenuItem_Click(sender, e);
        }

        internal void SortDescendingMenuItemClick(object sender, EventArgs e)
        {
            this.SortDescendingMenuItem_Click(sender, e);
        }

        internal void UserSortInternal(int col, bool controlKeyPressed, SortFlags order)
        {
            UserSort(col, controlKeyPressed, order);
        }

        private void GroupByThisColumnMenuItem_Click(object sender, EventArgs e)
        {
            var cols = Cols;
            if (cols == null) return;
            if (_contextMenuColumnIndex < 0 || _contextMenuColumnIndex >= cols.Count) return;
            var column = cols[_contextMenuColumnIndex];
            if (column == null) return;
            var columnName = column.Name;

            // In multi-row layouts, the field name at the clicked header row and column replaces
            // the column name when that field name is not empty.
            if (MultiRow.MultiRowEnabled && _contextMenuRowIndex >= 0 && _contextMenuRowIndex < Rows.Fixed)
            {
                var fieldName = MultiRow.GetFieldNameByPos(_contextMenuRowIndex, _contextMenuColumnIndex);
                if (!string.IsNullOrEmpty(fieldName))
                    columnName = fieldName;
            }

            if (string.IsNullOrEmpty(columnName)) return;
            // A copy of the current list gets the new description appended as its last level, so
            // existing grouping stays in place. Reassigning the property applies the change.
            var groupDescriptions = GroupDescriptions?.ToList();

            if (groupDescriptions == null)
                groupDescriptions = new List<GroupDescription>();

            groupDescriptions.Add(new GroupDescription(columnName, ListSortDirection.Ascending, true));
            GroupDescriptions = groupDescriptions;
        }

        private void UnGroupMenuItem_Click(object sender, EventArgs e)
        {
            var cols = Cols;
            if (cols == null) return;
            if (_contextMenuColumnIndex < 0 || _contextMenuColumnIndex >= cols.Count) return;
            var column = cols[_contextMenuColumnIndex];
            if (column == null) return;
            var columnName = column.Name;
            if (string.IsNullOrEmpty(columnName)) return;
            var groupDescriptions = this.GroupDescriptions?.ToList();
            if (groupDescriptions == null) return;

            // Removes only the first matching description that is not a MouseSortGroupDescription.
            var groupDescriptionToRemove = groupDescriptions.FirstOrDefault(gd => gd.PropertyName == columnName && !(gd is MouseSortGroupDescription));
            if (groupDescriptionToRemove != null)
                groupDescriptions.Remove(groupDescriptionToRemove);

            // An emptied list is turned into null, so removing the last group has the same effect
            // as Clear Grouping.
            if (groupDescriptions.Count == 0)
                groupDescriptions = null;
            GroupDescriptions = groupDescriptions;
        }
        private void HideThisColumnMenuItem_Click(object sender, EventArgs e)
        {
            var cols = Cols;
            if (cols == null) return;
            // The index is checked against the column count before hiding, since it may be out of
            // date.
            if (_contextMenuColumnIndex < 0 || cols.Count <= _contextMenuColumnIndex) return;
            cols[_contextMenuColumnIndex].Visible = false;
        }

        private void AutoSizeMenuItem_Click(object sender, EventArgs e)
        {
            AutoSizeCol(_contextMenuColumnIndex);
        }
        private void AutoSizeAllColumnsMenuItem_Click(object sender, EventArgs e)
        {
            AutoSizeCols();
        }

        /// <summary>
        /// Runs the data load that EndInit put off until a binding context existed.
        /// </summary>
        internal void UpdatePendingDataSource()
		{
            // now get all the data and fill up the grid
            _waitingForBindingContext = false;
            // The previous _initializing value is saved and restored instead of being set to
            // false, so a load during initialization does not end that state early.
            bool oldInit = _initializing;
            _initializing = true;
            _gridModel.RefreshData(this, true);
            _initializing = oldInit;

            // row layout fix
            if (this.AutoResize)
                AutoSizeCols();

            // add row
            if (this.UpdateCount <= 0 && this.AddNewHandler != null)
            {
                AddNewHandler.UpdateAddRow();
                UpdateScrollSize();
                Invalidate();
            }

            // Expressions and aliases are updated after the data is loaded, as in EndInit.
            _gridModel.ExpressionHelper.UpdateExpressions();
            _gridModel.ExpressionHelper.UpdateAliases();
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            // Ignored during initialization or before Initialize has created the model; in that
            // case the base event is not raised either.
            if (_initializing || _gridModel == null)
                return;

            // continue the base event
            base.OnBindingContextChanged(e);

            // The first binding context after EndInit runs the full pending load and skips the
            // refresh below.
            if (_waitingForBindingContext)
            {
                UpdatePendingDataSource();
                return;
            }

            // refresh the data for the new binding context
            if (this.DataSource != null && this.BindingContext != null && !this.DesignMode)
                _gridModel.RefreshData(this, false);
        }

        protected override System.Drawing.Size DefaultSize
        {
            get
            {
                // Default client size of 240 by 150 pixels for a new grid.
                return new System.Drawing.Size(240, 150);
            }
        }

        //------------------------------------------
        // Event handling

        /// <summary>
        /// Fires when the grid or its contents change.
        /// The event args include a dictionary with <see cref="GridChangeInfo"/> objects,
        /// one per object that changed.
        /// </summary>
        [C1Description("GridChanged", "Fires when the grid or its contents change.")]
        public event GridChangedEventHandler GridChanged;

        /// <summary>
        /// Raises the <see cref="BeforeMouseDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="BeforeMouseDownEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforeMouseDown(BeforeMouseDownEventArgs e)
        {
            if (BeforeMouseDown != null)
            {
                BeforeMouseDown(this, e);
            }
        }

        /// <summary>
        /// Fires before the <see cref="BrateTraBase.OnMouseDown"/> event is handled by the grid.
        /// </summary>
        [C1Description("BeforeMouseDown", "Fires before the MouseDown event is handled by the grid.")]
        public event BeforeMouseDownEventHandler BeforeMouseDown;

        /// <summary>
        /// Raises BeforeDoubleClick with the same event args type that BeforeMouseDown uses.
        /// </summary>
        protected internal virtual void OnBeforeDoubleClick(BeforeMouseDownEventArgs e)
        {
            if (BeforeDoubleClick != null)
            {
                BeforeDoubleClick(this, e);
            }
        }

        /// <summary>
        /// Fires before the <see cref="BrateTraBase.OnDoubleClick"/> event is handled by the grid.
        /// </summary>
        [C1Description("BeforeDoubleClick", "Fires before the DoubleClick event is handled by the grid.")]
        public event BeforeMouseDownEventHandler BeforeDoubleClick;

        /// <summary>
        /// Fires when the user starts dragging a row.
        /// </summary>
        [C1Description("BeforeDragRow", "Fires when the user starts dragging a row.")]
        public event DragRowColEventHandler BeforeDragRow;

        /// <summary>
        /// Raises the <see cref="BeforeDragRow"/> event.
        /// </summary>
        protected internal virtual void OnBeforeDragRow(DragRowColEventArgs e)
        {
            // Like the other raisers below, it checks for subscribers before invoking the event
            // with this grid as the sender.
            if (BeforeDragRow != null)
            {
                BeforeDragRow(this, e);
            }
        }

        /// <summary>
        /// Fires as the user drags a row to a new position.
        /// </summary>
        [C1Description("DraggingRow", "Fires as the user drags a row to a new position.")]
        public event DragRowColEventHandler DraggingRow;

        /// <summary>
        /// Raises the <see cref="DraggingRow"/> event.
        /// </summary>
        protected internal virtual void OnDraggingRow(DragRowColEventArgs e)
        {
            if (DraggingRow != null)
            {
                DraggingRow(this, e);
            }
        }

        /// <summary>
        /// Fires after the user finishes dragging a row.
        /// </summary>
        [C1Description("AfterDragRow", "Fires after the user finishes dragging a row.")]
        public event DragRowColEventHandler AfterDragRow;

        /// <summary>
        /// Raises the <see cref="AfterDragRow"/> event.
        /// </summary>
        protected internal virtual void OnAfterDragRow(DragRowColEventArgs e)
        {
            if (AfterDragRow != null)
            {
                AfterDragRow(this, e);
            }
        }

        /// <summary>
        /// Fires when the user starts dragging a column.
        /// </summary>
        [C1Description("BeforeDragColumn", "Fires when the user starts dragging a column.")]
        public event DragRowColEventHandler BeforeDragColumn;

        /// <summary>
        /// Raises the <see cref="BeforeDragColumn"/> event.
        /// </summary>
        protected internal virtual void OnBeforeDragColumn(DragRowColEventArgs e)
        {
            if (BeforeDragColumn != null)
            {
                BeforeDragColumn(this, e);
            }
        }

        /// <summary>
        /// Fires as the user drags a column to a new position.
        /// </summary>
        [C1Description("DraggingColumn", "Fires as the user drags a column to a new position.")]
        public event DragRowColEventHandler DraggingColumn;

        /// <summary>
        /// Raises the <see cref="DraggingColumn"/> event.
        /// </summary>
        protected internal virtual void OnDraggingColumn(DragRowColEventArgs e)
        {
            if (DraggingColumn != null)
            {
                DraggingColumn(this, e);
            }
        }

        /// <summary>
        /// Fires after the user finishes dragging a column.
        /// </summary>
        [C1Description("AfterDragColumn", "Fires after the user finishes dragging a column.")]
        public event DragRowColEventHandler AfterDragColumn;

        /// <summary>
        /// Raises the <see cref="AfterDragColumn"/> event.
        /// </summary>
        protected internal virtual void OnAfterDragColumn(DragRowColEventArgs e)
        {
            if (AfterDragColumn != null)
            {
                AfterDragColumn(this, e);
            }
        }

        /// <summary>
        /// Fires before a column is sorted by a click on a column header.
        /// </summary>
        [C1Description("BeforeSort", "Fires before a column is sorted by a click on a column header.")]
        public event SortColEventHandler BeforeSort;

        /// <summary>
        /// Raises the <see cref="BeforeSort"/> event.
        /// </summary>
        protected internal virtual void OnBeforeSort(SortColEventArgs e)
        {
            if (BeforeSort != null)
            {
                BeforeSort(this, e);
            }
        }

        /// <summary>
        /// Fires after a column is sorted by a click on a column header.
        /// </summary>
        [C1Description("AfterSort", "Fires after a column is sorted by a click on a column header.")]
        public event SortColEventHandler AfterSort;

        /// <summary>
        /// Raises the <see cref="AfterSort"/> event.
        /// </summary>
        protected internal virtual void OnAfterSort(SortColEventArgs e)
        {
            // The expression helper's calculation data is cleared before AfterSort handlers run,
            // so they do not see values computed for the row order before the sort.
            _gridModel.ExpressionHelper.ClearCalcData();
            AfterSort?.Invoke(this, e);
        }

        /// <summary>
        /// Fires before a row is automatically resized by a double-click on a row header.
        /// </summary>
        [C1Description("BeforeAutosizeRow", "Fires before a row is automatically resized by a double-click on a row header.")]
        public event RowColEventHandler BeforeAutosizeRow;

        /// <summary>
        /// Raises the <see cref="BeforeAutosizeRow"/> event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforeAutosizeRow(RowColEventArgs e)
        {
            // Raised before a double-click on a row header auto-sizes that row.
            if (BeforeAutosizeRow != null)
            {
                BeforeAutosizeRow(this, e);
            }
        }

        /// <summary>
        /// Fires before a column is automatically resized by a double-click on a column header.
        /// </summary>
        [C1Description("BeforeAutosizeColumn", "Fires before a column is automatically resized by a double-click on a column header.")]
        public event RowColEventHandler BeforeAutosizeColumn;

        /// <summary>
        /// Raises the <see cref="BeforeAutosizeColumn"/> event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforeAutosizeColumn(RowColEventArgs e)
        {
            if (BeforeAutosizeColumn != null)
            {
                BeforeAutosizeColumn(this, e);
            }
        }

        /// <summary>
        /// Fires before a row is resized by dragging the row header.
        /// </summary>
        [C1Description("BeforeResizeRow", "Fires before a row is resized by dragging the row header.")]
        public event RowColEventHandler BeforeResizeRow;

        /// <summary>
        /// Raises the <see cref="BeforeResizeRow"/> event.
        /// </summary>
        protected internal virtual void OnBeforeResizeRow(RowColEventArgs e)
        {
            // Raised before a row is resized by dragging its header; AfterResizeRow follows once
            // the drag is done.
            if (BeforeResizeRow != null)
            {
                BeforeResizeRow(this, e);
            }
        }

        /// <summary>
        /// Fires after a row is resized by dragging the row header.
        /// </summary>
        [C1Description("AfterResizeRow", "Fires after a row is resized by dragging the row header.")]
        public event RowColEventHandler AfterResizeRow;

        /// <summary>
        /// Raises the <see cref="AfterResizeRow"/> event.
        /// </summary>
        protected internal virtual void OnAfterResizeRow(RowColEventArgs e)
        {
            if (AfterResizeRow != null)
            {
                AfterResizeRow(this, e);
            }
        }

        /// <summary>
        /// Fires before a column is resized by dragging the column header.
        /// </summary>
        [C1Description("BeforeResizeColumn", "Fires before a column is resized by dragging the column header.")]
        public event RowColEventHandler BeforeResizeColumn;

        /// <summary>
        /// Raises the <see cref="BeforeResizeColumn"/> event.
        /// </summary>
        protected internal virtual void OnBeforeResizeColumn(RowColEventArgs e)
        {
            // Raised before a column is resized by dragging its header.
            if (BeforeResizeColumn != null)
            {
                BeforeResizeColumn(this, e);
            }
        }
    }
}
