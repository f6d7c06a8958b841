using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using C1.Util.Licensing;
using Windows.ApplicationModel;
using Windows.Foundation;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.FlexGrid
{
    /// <summary>Represents a control that displays data in a flexible, customizable grid.</summary>
    [TemplatePart(Name = ScrollViewerElementName, Type = typeof(ScrollViewer))]
    [TemplatePart(Name = TopAdornerElementName, Type = typeof(Ellipse))]
    [TemplatePart(Name = BottomAdornerElementName, Type = typeof(Ellipse))]
    public partial class BrateTra : Control
    {
        //-----------------------------------------------------------------------------------------------------
        #region ** automation

        // create peers for accessibility.
        AutomationPeer _peer;

        internal CellType CurrentHoverCellType;

        /// <summary>
        /// Gets an <see cref="AutomationPeer"/> for this <see cref="BrateTra"/>.
        /// This method is called by the framework
        /// when it creates the automation peer that enables automation for a <see cref="BrateTra"/> class.
        /// </summary>
        /// <returns>
        /// A specialized <see cref="AutomationPeer"/> for a <see cref="BrateTra"/>.
        /// </returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // The peer is created once and then cached, so repeated requests from the framework
            // return the same object.
            if (_peer == null)
            {
                _peer = BrateTra.AutomationPeerFactory.CreateAutomationPeer(this, typeof(BrateTra));
            }

            // When the factory returns null, the base implementation supplies a peer instead.
            // Because null is not cached, the factory is asked again next time.
            return _peer ?? base.OnCreateAutomationPeer();
        }

        #endregion

        #region ** fields

        string _lang;
        Canvas _canvas;
        GridPanel _gColHdr;
        GridPanel _gRowHdr;
        GridPanel _gCells;
        GridPanel _gTopLeft;
        internal int HoveringRow = -1;
        internal int HoveringColumn = -1;
        internal IValueConverter _defaultColumnValueConverter = new ColumnValueConverter();
        List<INotifyCollectionChanged> _nccChildren = new List<INotifyCollectionChanged>();
        ICollectionView _view;
        MouseHandler _mouseHandler;
        SelectionHandler _selHandler;
        internal EditHandler _editHandler;
        ICellFactory _cellFactory;
        IMergeManager _mergeManager;
        internal Dictionary<string, CustomPropertyInfo> _props;
        Type _itemType;


        bool _groupsDirty, _updatingSelection, _restoringState;

        internal bool _isSorting;
        SellaRex _errorStyle;

        CultureInfo _ci;

        AddNewHandler _addNewHandler;
        KeyboardHandler _kbdHandler;

        // printing
        const int ROWHEIGHT = 22;
        const int COLWIDTH = 90;
        int _maxPages;
        Thickness _margin;
        ScaleMode _scaleMode;
        string _docName;
        PrintHelper printHelper;
        internal bool isPrinting;
        internal CellRange printCellRange = CellRange.Empty;
        internal Rect printRect = Rect.Empty;

        // scrolling
        internal const string ScrollViewerElementName = "ScrollViewer";
        ScrollViewer _scrollViewer;
        bool _isLoadingMoreItems;
        int _firstRow;
        int _lastRow;
        int _firstColumn;
        int _lastColumn;

        // adorners
        internal const string TopAdornerElementName = "TopAdorner";
        internal const string BottomAdornerElementName = "BottomAdorner";
        Ellipse _topAdorner;
        Ellipse _bottomAdorner;

        #endregion

        //-----------------------------------------------------------------------------------------------------
        #region ** ctor

        /// <summary>Initializes a new instance of the <see cref="BrateTra"/> class.</summary>
        public BrateTra()
        {
            // The default style key selects this type's default template.
            this.DefaultStyleKey = typeof(BrateTra);
            LicenseHelper.License(typeof(BrateTra), this);
            SetCustomDefaultValues();
        }

        private void RemoveUnmanagedTemplateObjectsFromRoot()
        {
            // Detaches each panel and the canvas from their current parent so they can be placed
            // elsewhere; an element can have only one parent.
            _gTopLeft.RemoveFromParent();
            _gColHdr.RemoveFromParent();
            _gRowHdr.RemoveFromParent();
            _gCells.RemoveFromParent();
            _canvas.RemoveFromParent();
        }

        void BrateTra_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A resize commits an active edit, except while the editor is being activated, since
            // showing the editor can itself change the size.
            if (ActiveEditor != null && !_editHandler.ActivatingEditor)
                FinishEditing();
        }

        #endregion

        //-----------------------------------------------------------------------------------------------------
        #region ** collections
        /// <summary>
        /// Gets the <see cref="CollectionView"/> that represents the <see cref="ItemsSource"/> property.
        /// </summary>
        public ICollectionView CollectionView
        {
            get { return _view; }
        }
        /// <summary>
        /// Gets the <see cref="Type"/> of the objects contained in the <see cref="ItemsSource"/>.
        /// </summary>
        public Type ItemType
        {
            get { return _itemType; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether users can use autocomplete
        /// when filling <see cref="BrateTra"/> cells.
        /// </summary>
        /// <remarks>
        /// Autocomplete suggests appropriate values for grid cells. It is similar
        /// to the autocomplete feature in Internet browsers.
        /// </remarks>
        /// <seealso cref="CellFactory"/>
        public bool AutoComplete
        {
            get { return (bool)GetValue(AutoCompleteProperty); }
            set { SetValue(AutoCompleteProperty, value); }
        }

        /// <summary>Gets the collection of rows in the <see cref="BrateTra"/>.</summary>
        public RowCollection Rows
        {
            get { return _gCells.Rows; }
        }

        /// <summary>
        /// Gets or sets the number of frozen, non-scrollable rows in the grid.
        /// </summary>
        public int FrozenRows
        {
            get { return Rows.Frozen; }
            set
            {
                // HasFrozen is computed from the requested value before clamping, together with
                // the current column setting.
                HasFrozen = FrozenColumns > 0 || value > 0;
                // The frozen count is clamped to one less than the row count so that at least one
                // row stays scrollable. With 10 rows, a value of 15 becomes 9; a negative value
                // becomes 0. With no rows, any non-negative value is kept as given.
                if (Rows.Count != 0 && value >= Rows.Count)
                {
                    Rows.Frozen = Rows.Count - 1;
                }
                else
                {
                    Rows.Frozen = Math.Max(0, value);
                }
                // The header panels are re-pointed at the cells' collections so headers and cells
                // keep sharing row and column objects, including the new frozen count.
                _gColHdr.Columns = _gCells.Columns;
                _gRowHdr.Rows = _gCells.Rows;
                _gTopLeft.Rows = _gColHdr.Rows;
                _gTopLeft.Columns = _gRowHdr.Columns;
                // The visible range depends on how many rows are frozen, so it is recomputed after
                // every change.
                this.UpdateViewRange();
            }
        }

        /// <summary>Gets the collection of columns in the <see cref="BrateTra"/>.</summary>
        public ColumnCollection Columns
        {
            get { return _gCells.Columns; }
        }
        /// <summary>
        /// Gets or sets the number of frozen, non-scrollable columns in the grid.
        /// </summary>
        public int FrozenColumns
        {
            get { return Columns.Frozen; }
            set
            {
                // HasFrozen combines the requested column value with the current frozen row count.
                HasFrozen = value > 0 || FrozenRows > 0;
                // Same clamping as FrozenRows: with 5 columns, 7 becomes 4 and -2 becomes 0,
                // leaving at least one scrollable column.
                if (Columns.Count != 0 && value >= Columns.Count)
                {
                    Columns.Frozen = Columns.Count - 1;
                }
                else
                {
                    Columns.Frozen = Math.Max(0, value);
                }
                // The same re-pointing as in FrozenRows keeps the header panels aligned with the
                // cells' columns and rows.
                _gColHdr.Columns = _gCells.Columns;
                _gRowHdr.Rows = _gCells.Rows;
                _gTopLeft.Rows = _gColHdr.Rows;
                _gTopLeft.Columns = _gRowHdr.Columns;
                this.UpdateViewRange();
            }
        }

        internal bool HasFrozen { get; set; }

        //-----------------------------------------------------------------------------------------------------
        // grids

        /// <summary>
        /// Gets a <see cref="GridPanel"/> that contains the cells in the grid.
        /// This is the main panel, where most actions take place.
        /// </summary>
        public GridPanel Cells
        {
            get { return _gCells; }
        }

        /// <summary>
        /// Gets a <see cref="GridPanel"/> that contains the grid's column headers.
        /// </summary>
        public GridPanel ColumnHeaders
        {
            get { return _gColHdr; }
        }

        /// <summary>
        /// Gets a <see cref="GridPanel"/> that contains the grid's row headers,
        /// where the row group layout is reflected.
        /// </summary>
        public GridPanel RowHeaders
        {
            get { return _gRowHdr; }
        }

        /// <summary>
        /// Gets a <see cref="GridPanel"/> that contains the grid's row header/column header intersections.
        /// </summary>
        public GridPanel TopLeftCells
        {
            get { return _gTopLeft; }
        }
        #endregion
        //-----------------------------------------------------------------------------------------------------
        #region ** options (resizing, dragging, sorting, editing...)
        /// <summary>
        /// Gets or sets a value that determines whether users can resize rows
        /// and columns with the mouse, and using which cells (cells, row/column headers, or both).
        /// </summary>
        public AllowResizing AllowResizing
        {
            get { return (AllowResizing)GetValue(AllowResizingProperty); }
            set { SetValue(AllowResizingProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether users can drag rows
        /// and/or columns with the mouse.
        /// </summary>
        public AllowDragging AllowDragging
        {
            get { return (AllowDragging)GetValue(AllowDraggingProperty); }
            set { SetValue(AllowDraggingProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether users can drag the
        /// row/column separators to freeze rows and columns in place.
        /// </summary>
        public AllowFreezing AllowFreezing
        {
            get { return (AllowFreezing)GetValue(AllowFreezingProperty); }
            set { SetValue(AllowFreezingProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether cells can span multiple rows or columns.
        /// </summary>
        public AllowMerging AllowMerging
        {
            get { return (AllowMerging)GetValue(AllowMergingProperty); }
            set { SetValue(AllowMergingProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether users can sort rows by
        /// clicking column headers with the mouse.
        /// </summary>
        /// <remarks>
        /// If the <b>AllowSorting</b> property is <b>false</b> users can only sort
        /// by code, by changing the <b>SortDescriptions</b> of the source collection.
        /// </remarks>
        public bool AllowSorting
        {
            get { return (bool)GetValue(AllowSortingProperty); }
            set { SetValue(AllowSortingProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to show sort glyphs in sorted headers.
        /// </summary>
        /// <remarks>
        /// The <b>SortAscendingIconTemplate</b> and <b>SortDescendingIconTemplate</b> properties determine which icon to show.
        /// </remarks>
		public bool ShowSort
        {
            get { return (bool)GetValue(ShowSortProperty); }
            set { SetValue(ShowSortProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines the brush that is applied to the footer area of the <see cref="BrateTra"/>, where new rows are added.
        /// </summary>
		public Brush NewRowBackground
        {
            get { return (Brush)GetValue(NewRowBackgroundProperty); }
            set { SetValue(NewRowBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines the brush that is applied to the drag-drop indicator.
        /// </summary>
        public Brush DragDropIndicatorBrush
        {
            get { return (Brush)GetValue(DragDropIndicatorBrushProperty); }
            set { SetValue(DragDropIndicatorBrushProperty, value); }
        }


        /// <summary>
        /// Gets or sets a value that determines the icon to show in sorted column headers with ascending sort order.
        /// </summary>
        public C1IconTemplate SortAscendingIconTemplate
        {
            get { return (C1IconTemplate)GetValue(SortAscendingIconTemplateProperty); }
            set { SetValue(SortAscendingIconTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines the icon to show in sorted column headers with descending sort order.
        /// </summary>
        public C1IconTemplate SortDescendingIconTemplate
        {
            get { return (C1IconTemplate)GetValue(SortDescendingIconTemplateProperty); }
            set { SetValue(SortDescendingIconTemplateProperty, value); }
        }
        /// <summary>
        /// Gets or sets a value that determines the icon to show in <see cref="GroupRow"/>s
        /// that are expanded and have another group above them.
        /// </summary>
        public C1IconTemplate ExpandedAboveIconTemplate
        {
            get { return (C1IconTemplate)GetValue(ExpandedAboveIconTemplateProperty); }
            set { SetValue(ExpandedAboveIconTemplateProperty, value); }
        }
        /// <summary>
        /// Gets or sets a value that determines the icon to show in <see cref="GroupRow"/>s
        /// that are expanded and have another group below them.
        /// </summary>
        public C1IconTemplate ExpandedBelowIconTemplate
        {
            get { return (C1IconTemplate)GetValue(ExpandedBelowIconTemplateProperty); }
            set { SetValue(ExpandedBelowIconTemplateProperty, value); }
        }
        /// <summary>
        /// Gets or sets a value that determines the icon to show in collapsed <see cref="GroupRow"/>s.
        /// </summary>
        public C1IconTemplate CollapsedIconTemplate
        {
            get { return (C1IconTemplate)GetValue(CollapsedIconTemplateProperty); }
            set { SetValue(CollapsedIconTemplateProperty, value); }
        }
        /// <summary>
        /// Gets or sets a value that determines the icon to show inside the new row template.
        /// </summary>
        public C1IconTemplate NewRowIconTemplate
        {
            get { return (C1IconTemplate)GetValue(NewRowIconTemplateProperty); }
            set { SetValue(NewRowIconTemplateProperty, value); }
        }
       
        /// <summary>
        /// Gets or sets a value that determines whether the grid can be zoomed.
        /// </summary>
		public ZoomMode ZoomMode
        {
            get { return (ZoomMode)GetValue(ZoomModeProperty); }
            set { SetValue(ZoomModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines the what will occur
		/// When a user presses the Enter key when using the grid.
		/// </summary>
		/// <remarks>
		/// Options include:
		/// KeyAction.Cursor: the cursor will move down one cell.
		/// KeyAction.Edit: the selected cell will be put into edit mode.
		/// KeyAction.None: the edit key will be ignored.
		/// </remarks>
		public KeyAction KeyActionEnter
        {
            get { return (KeyAction)GetValue(KeyActionEnterProperty); }
            set { SetValue(KeyActionEnterProperty, value); }
        }


        /// <summary>
        /// Gets or sets a value that determines the what will occur
		/// When a user presses the Tab key when using the grid.
		/// </summary>
		/// <remarks>
		/// Options include:
		/// KeyAction.Cursor: the cursor will move to the right one cell.
		/// KeyAction.Edit: the selected cell will be put into edit mode.
		/// KeyAction.None: the tab key will be ignored.
		/// </remarks>
		public KeyAction KeyActionTab
        {
            get { return (KeyAction)GetValue(KeyActionTabProperty); }
            set { SetValue(KeyActionTabProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines what (if any) content is copied
        /// to the clipboard when users press Ctrl+C.
        /// </summary>
        public ClipboardCopyMode ClipboardCopyMode
        {
            get { return (ClipboardCopyMode)GetValue(ClipboardCopyModeProperty); }
            set { SetValue(ClipboardCopyModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the clipboard content
        /// is pasted into all cells or just valid cells when users press Ctrl+V.
        /// </summary>
        public ClipboardCopyMode ClipboardPasteMode
        {
            get { return (ClipboardCopyMode)GetValue(ClipboardPasteModeProperty); }
            set { SetValue(ClipboardPasteModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether users can edit cells in the grid.
        /// </summary>
		/// <remarks>
		/// To allow editing, set the IsReadOnly property to False.
		/// </remarks>
		public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to highlight the current selection using a special frame.
        /// </summary>
		public bool ShowMarquee
		{
			get { return (bool)GetValue(ShowMarqueeProperty); }
			set { SetValue(ShowMarqueeProperty, value); }
        }

        /// <summary>
        /// Gets the element that is used to outline the current selection.
        /// </summary>
		public FrameworkElement Marquee
        {
            get { return _gCells.Marquee; }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to show an outline bar
        /// that lets users expand and collapse group rows.
        /// </summary>
        public bool ShowOutlineBar
        {
            get { return (bool)GetValue(ShowOutlineBarProperty); }
            set { SetValue(ShowOutlineBarProperty, value); }
        }

        internal bool ShowErrors
        {
            get { return (bool)GetValue(ShowErrorsProperty); }
            set { SetValue(ShowErrorsProperty, value); }
        }
        internal SellaRex ErrorStyle
        {
            get { return _errorStyle; }
            set { _errorStyle = value; }
        }

        /// <summary>
        /// Collapses all <see cref="GroupRow"/> objects to the given level.
        /// </summary>
        /// <param name="level">The level to which groups should be collapsed.</param>
        public void CollapseGroupsToLevel(int level)
        {
            // Nothing changes unless the pending edit is committed; if FinishEditing fails, the
            // groups keep their state.
            if (FinishEditing())
            {
                // Deferring notifications applies all the collapse changes as one update instead
                // of one per group row.
                using (Rows.DeferNotifications())
                {
                    foreach (Row row in Rows)
                    {
                        GroupRow gr = row as GroupRow;
                        if (gr != null)
                        {
                            // Groups at or below the given depth collapse and shallower ones
                            // expand. With level 1, level-0 groups open and groups at level 1 and
                            // deeper close; with level 0, every group closes.
                            gr.IsCollapsed = gr.Level >= level;
                        }
                    }
                }
                // The scroll position is assigned to itself so the grid applies it again after
                // collapsing changed the total row height.
                ScrollPosition = ScrollPosition;
            }
        }
        #endregion
        //-----------------------------------------------------------------------------------------------------
        #region ** selection

        /// <summary>
        /// Selects the entire grid range.
        /// </summary>
        public void SelectAll()
        {
            // On a grid with no rows or no columns there is nothing to select, and the current
            // selection is left unchanged.
            if (Rows.Count > 0 && Columns.Count > 0)
            {
                // Selects from the first cell to the last cell without scrolling.
                Select(0, 0, Rows.Count - 1, Columns.Count - 1, false);
            }
        }

        /// <summary>
        /// Selects a cell range.
        /// </summary>
        /// <param name="row">The row index of the cell.</param>
        /// <param name="col">The column of the cell.</param>
        /// <remarks>
        /// The grid will scroll the selection into view,
        /// raise the <see cref="BrateTra.SelectionChanged"/> event,
        /// and set the focus on the grid.
        /// </remarks>
        public void Select(int row, int col)
        {
            // A single cell is selected as a range whose corners coincide, and it is scrolled into
            // view.
            _selHandler.Select(row, col, row, col, true);
        }

        /// <summary>
        /// Selects a cell range.
        /// </summary>
        /// <param name="rng">The range to select.</param>
        /// <param name="scrollIntoView">Indicates whether to scroll the new selection into view.</param>
        /// <remarks>
        /// The grid will scroll the selection into view,
        /// raise the <see cref="BrateTra.SelectionChanged"/> event,
        /// and set the focus on the grid.
        /// </remarks>
        public void Select(CellRange rng, bool scrollIntoView)
        {
            // The CellRange overload passes the range's corners exactly as they are given.
            _selHandler.Select(rng.Row, rng.Column, rng.Row2, rng.Column2, scrollIntoView);
        }

        /// <summary>
        /// Selects a cell range.
        /// </summary>
        /// <param name="row">The row index of the cell.</param>
        /// <param name="col">The column of the cell.</param>
        /// <param name="scrollIntoView">Indicates whether the grid should scroll the new selection into view.</param>
        /// <remarks>
        /// The grid will scroll the selection into view and raise
        /// the <see cref="BrateTra.SelectionChanged"/> event,
        /// but it will not set the focus on the grid. In order to
        /// scroll the selection into view without loss of focus,
        /// call the Select(<b>CellRange</b>, <b>Boolean</b>) method.
        /// </remarks>
        public void Select(int row, int col, bool scrollIntoView)
        {
            _selHandler.Select(row, col, row, col, scrollIntoView);
        }

        /// <summary>
        /// Selects a cell range.
        /// </summary>
        /// <param name="row">Row index of the first cell in the range.</param>
        /// <param name="col">Column of the first cell in the range.</param>
        /// <param name="row2">Row index of the second cell in the range.</param>
        /// <param name="col2">Column index of the second cell in the range.</param>
        /// <param name="scrollIntoView">Indicates whether the grid should scroll the new selection into view.</param>
        /// <remarks>
        /// The grid will scroll the selection into view and raise
        /// the <see cref="BrateTra.SelectionChanged"/> event,
        /// but it will not set the focus on the grid. In order to
        /// scroll the selection into view without loss of focus,
        /// call the Select(<b>CellRange</b>, <b>Boolean</b>) method.
        /// </remarks>
        public void Select(int row, int col, int row2, int col2, bool scrollIntoView)
        {
            _selHandler.Select(row, col, row2, col2, scrollIntoView);
        }

        /// <summary>
        /// Gets or sets the range of cells currently selected in the grid.
        /// </summary>
        /// <remarks>
        /// You can also use the <see cref="Select(System.Int32,System.Int32)"/> and
        /// <see cref="M:Select(CellRange,Boolean)"/> methods to set the selection.
        /// </remarks>
        public CellRange Selection
        {
            get { return _selHandler.Selection; }
            set { _selHandler.Selection = value; }
        }

        /// <summary>
        /// Gets the <see cref="SelectedState"/> for a given <see cref="CellRange"/>.
        /// </summary>
        /// <param name="rng">The range of cells to check.</param>
        /// <returns>A <see cref="SelectedState"/> value indicating whether the given range is selected (fully, partially or not at all).</returns>
        public SelectedState GetSelectedState(CellRange rng)
        {
            return _selHandler.GetSelectedState(rng);
        }
        /// <summary>
        /// Gets or sets a value that determines whether the grid should try to
        /// keep the <see cref="Selection"/> visible if the source collection changes.
        /// </summary>
        public bool KeepCurrentVisible
        {
            get { return (bool)GetValue(KeepCurrentVisibleProperty); }
            set { SetValue(KeepCurrentVisibleProperty, value); }
        }
        #endregion
        //-----------------------------------------------------------------------------------------------------
        #region ** UI support

		#region ** hit testing

		/// <summary>
		/// Gets information about a <see cref="BrateTra"/> cell at a given point or mouse event.
		/// </summary>
		/// <example>
		/// This sample shows how to highlights the cell that contains the mouse cursor.
		/// <code>
		/// HitTestInfo ht = cell.HitTest(mouseargs);
		/// if (ht.CellType != CellType.None)
		/// {
		///    ht.Panel.Hover.Row = ht.Row;
		///    ht.Panel.Hover.Column = ht.Column;
		/// }
		/// </code>
		/// </example>
		public HitTestInfo HitTest(RoutedEventArgs e)
        {
            return new HitTestInfo(this, e);
        }

        /// <summary>
        /// Gets information about a <see cref="BrateTra"/> cell at a given point.
        /// </summary>
        /// <param name="point">The <see cref="Point"/> to investigate.</param>
        /// <returns>A <see cref="HitTestInfo"/> object with information about the given point.</returns>
        public HitTestInfo HitTest(Point point)
        {
            return new HitTestInfo(this, point);
        }

        #endregion

        #region tallying support

        /// <summary>
        /// Gets the value of an aggregate in a given range.
        /// </summary>
        /// <param name="aggregate">Type of aggregate to calculate.</param>
        /// <param name="rng">Range of interest.</param>
        /// <returns>The value of the aggregate.</returns>
        /// <remarks>
        /// Aggregates are calculated based on the current sort order.
        /// To get group aggregates instead, call the <see cref="GroupRow.GetAggregate"/>
        /// method.
        /// To customize the way aggregates are calculated, use the <see cref="CustomAggregate"/> event.
        /// </remarks>
        public virtual decimal GetAggregate(Aggregate aggregate, CellRange rng)
        {
            // Aggregates are calculated by Tally over the given range in the current row order.
            return Tally.GetValue(this, aggregate, rng);
        }

        /// <summary>
        /// Occurs before the grid computes an aggregate value.
        /// </summary>
        /// <remarks>
        /// You can use this event to customize the way the grid
        /// computes aggregates.
        ///
        /// For example, you may want to filter the data to remove
        /// invalid rows before computing the aggregate.
        ///
        /// The value is passed through a <b>CustomAggregateEventArgs</b>
        /// object that has <b>Row</b> and <b>Col</b> properties that
        /// indicate the group where the aggregate will go and <b>Value</b>
        /// property that indicates the default calculated value.
        /// </remarks>
        public event EventHandler<CustomAggregateEventArgs> CustomAggregate;

        /// <summary>
        /// Raises the <see cref="CustomAggregate"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CustomAggregateEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnCustomAggregate(CustomAggregateEventArgs e)
        {
            // The handler is checked for null first because raising an event with no subscribers
            // would throw.
            if (CustomAggregate != null)
                CustomAggregate(this, e);
        }

        /// <summary>
        /// Gets a value indicating whether to include a row or column in the
        /// calculation of aggregates.
        /// </summary>
        /// <param name="row">The row object to test.</param>
        /// <param name="col">The column object to test.</param>
        /// <returns>True if the row object's value is to be included in calculations.</returns>
        /// <remarks>
        /// The framework calls this method every time it needs to calculate
        /// aggregate values. Users can override this method to prevent certain
        /// rows from being included in the calculations.
        /// </remarks>
        public virtual bool IncludeInAggregate(Row row, Column col)
        {
            // By default the row's own IncludeInAggregate flag decides and the column is not
            // consulted; overrides can use the column.
            return row.IncludeInAggregate;
        }
        internal void UpdateAggregates(Column c, bool footerOnly)
        {
            // Group rows in the cells panel are only reset when no child-items property is in use.
            // The column headers are always reset, so footer-only updates touch just that panel.
            if (!footerOnly && _piChildItems == null)
                UpdateAggregates(Cells, c);
            UpdateAggregates(ColumnHeaders, c);
        }
        internal void UpdateAggregates(GridPanel p, Column c)
        {
            // A null column means every column: the range spans 0 to Count-1 on row 0. Otherwise
            // the range covers the single column's index. Only the column part of the range is
            // used below.
            var rng = (c == null) ? new CellRange(0, 0, 0, Columns.Count - 1) : new CellRange(0, c.Index, 0, c.Index);
            // The loops run only for a valid range.
            if (rng.IsValid)
            {
                for (int r = 0; r < p.Rows.Count; r++)
                {
                    GroupRow gr = p.Rows[r] as GroupRow;
                    if (gr != null)
                    {
                        // The parameter c is reused as the loop column, so after this point it no
                        // longer holds the caller's column.
                        for (int c2 = rng.LeftColumn; c2 <= rng.RightColumn; c2++)
                        {
                            c = Columns[c2];
                            if (c.GroupAggregate != Aggregate.None)
                            {
                                // Assigning null clears the cached aggregate for that group and
                                // column, so the next read computes it again. Columns without a
                                // group aggregate are left alone.
                                gr[c] = null; // resets cache
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #endregion
        //-----------------------------------------------------------------------------------------------------
        #region ** rendering properties
        /// <summary>
        /// Gets or sets a value that determines which grid lines are shown.
        /// </summary>
        public GridLinesVisibility GridLinesVisibility
        {
            get { return (GridLinesVisibility)GetValue(GridLinesVisibilityProperty); }
            set { SetValue(GridLinesVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets a <see cref="CellRange"/> object with the range of cells currently visible.
        /// </summary>
        /// <remarks>
        /// If there are no visible cells in the grid (if <see cref="FrameworkElement.ActualWidth"/>and <see cref="FrameworkElement.ActualHeight"/> are zero)
        /// this property returns an empty <see cref="CellRange"/> object.
        /// </remarks>
        public CellRange ViewRange
        {
            get { return _gCells.ViewRange; }
        }

        /// <summary>
        /// Adjusts the size of a range of columns to fit their content.
        /// </summary>
        /// <param name="startCol">Index of first column to resize.</param>
        /// <param name="endCol">Index of last column to resize.</param>
        /// <param name="extra">Extra spacing beyond the minimum required by the content.</param>
        /// <remarks>
        /// This method ignores the star sizing settings for the column.
        /// If you wish to auto-size columns that are set for star sizing,
        /// you must first convert them to pixel or "*" sizing. For example:
        /// <code>
        /// // convert columns to pixel sizings
        /// for (int c=g.Columns.Count-1; c &gt; -1 ; c--)
        /// {
        /// GridLength len = g.Columns[c].Width;
        /// if (len.IsStar)
        /// {
        ///    g.Columns[c].Width = new GridLength(g.Columns[c].ActualWidth);
        /// }
        /// }
        /// </code>
        /// </remarks>
        public void AutoSizeColumns(int startCol, int endCol, double extra)
        {
            AutoSizeColumns(_gColHdr, _gCells, startCol, endCol, extra, false, false);
        }
        /// <summary>
        /// Adjusts the size of a range of columns to fit their content.
        /// </summary>
        /// <param name="startCol">Index of first column to resize.</param>
        /// <param name="endCol">Index of last column to resize.</param>
        /// <param name="extra">Extra spacing beyond the minimum required by the content.</param>
        /// <param name="allCells">Whether to take all cells in the column into account, or just the visible ones.</param>
        /// <param name="skipStars"><b>True</b> to skip columns with "*" (star) width settings.</param>
        /// <remarks>
        /// This method allows you to take advantage of star sizing by passing true to the <b>skipStars</b> parameter.
        /// You can use this method to auto-size columns without converting the star sizing settings.
        /// </remarks>
        public void AutoSizeColumns(int startCol, int endCol, double extra, bool allCells, bool skipStars)
        {
            AutoSizeColumns(_gColHdr, _gCells, startCol, endCol, extra, allCells, skipStars);
        }

        /// <summary>
        /// Adjusts the size of a range of columns to fit their content.
        /// </summary>
        /// <param name="startCol">Index of first column to resize.</param>
        /// <param name="endCol">Index of last column to resize.</param>
        /// <param name="extra">Extra spacing beyond the minimum required by the content.</param>
        /// <remarks>
        /// This method ignores the star sizing settings for the column.
        /// If you wish to auto-size columns that are set for star sizing,
        /// you must first convert them to pixel or "*" sizing.
        ///
        /// For example:
        /// <code>
        /// // convert columns to pixel sizings
        /// for (int c=g.Columns.Count-1; c &gt; -1 ; c--)
        /// {
        ///    GridLength len = g.Columns[c].Width;
        ///    if (len.IsStar)
        ///    {
        ///       g.Columns[c].Width = new GridLength(g.Columns[c].ActualWidth);
        ///    }
        /// }
        /// </code>
        /// </remarks>
        public void AutoSizeFixedColumns(int startCol, int endCol, double extra)
        {
            AutoSizeColumns(_gTopLeft, _gRowHdr, startCol, endCol, extra, false, false);
        }

        /// <summary>
        /// Adjusts the size of a range of columns to fit their content.
        /// </summary>
        /// <param name="startCol">Index of first column to resize.</param>
        /// <param name="endCol">Index of last column to resize.</param>
        /// <param name="extra">Extra spacing beyond the minimum required by the content.</param>
        /// <param name="allCells">Whether to take all cells in the column into account, or just the visible ones.</param>
        /// <param name="skipStars"><b>True</b> to skip columns with "*" (star) width settings.</param>
        /// <remarks>
        /// This method allows you to take advantage of star sizing
        /// by passing true to the <b>skipStars</b> parameter. You can
        /// use this method to auto-size columns without converting
        /// the star sizing settings.
        /// </remarks>
        public void AutoSizeFixedColumns(int startCol, int endCol, double extra, bool allCells, bool skipStars)
        {
            AutoSizeColumns(_gTopLeft, _gRowHdr, startCol, endCol, extra, allCells, skipStars);
        }
        /// <summary>
        /// Adjusts the size of a column to fit its content.
        /// </summary>
        /// <param name="col">Index of column to resize.</param>
        /// <param name="extra">Extra spacing beyond the minimum required by the content.</param>
        /// <remarks>
        /// This method ignores the star sizing settings for the column.
        /// If you wish to auto-size columns that are set for star sizing,
        /// you must first convert them to pixel or "*" sizing.
        ///
        /// For example:
        /// <code>
        /// // convert columns to pixel sizings
        /// for (int c=g.Columns.Count-1; c &gt; -1 ; c--)
        /// {
        /// GridLength len = g.Columns[c].Width;
        /// if (len.IsStar)
        /// {
        ///    g.Columns[c].Width = new GridLength(g.Columns[c].ActualWidth);
        /// }
        /// }
        /// </code>
        /// </remarks>
        public void AutoSizeColumn(int col, double extra)
        {
            AutoSizeColumns(col, col, extra);
        }

        /// <summary>
        /// Adjusts the size of a column to fit its content.
        /// </summary>
        /// <param name="col">Index of column to resize.</param>
        /// <param name="extra">Extra spacing beyond the minimum required by the content.</param>
        /// <remarks>
        /// This method ignores the star sizing settings for the column.
        /// If you wish to auto-size columns that are set for star sizing,
        /// you must first convert them to pixel or "*" sizing.
        ///
        /// For example:
        /// <code>
        /// // convert columns to pixel sizings
        /// for (int c=g.Columns.Count-1; c &gt; -1 ; c--)
        /// {
        /// GridLength len = g.Columns[c].Width;
        /// if (len.IsStar)
        /// {
        ///    g.Columns[c].Width = new GridLength(g.Columns[c].ActualWidth);
        /// }
        /// }
        /// </code>
        /// </remarks>
        public void AutoSizeFixedColumn(int col, double extra)
        {
            AutoSizeFixedColumns(col, col, extra);
        }
        void AutoSizeColumns(GridPanel p1, GridPanel p2, int startCol, int endCol, double extra, bool allCells, bool skipStars)
        {
            // Layout is brought up to date first so auto-sizing measures the current content.
            UpdateLayout();
            using (p1.Columns.DeferNotifications())
            {
                // Both indices are inclusive and must be valid indices into the panels' columns.
                for (int c = startCol; c <= endCol; c++)
                {
                    if (skipStars)
                    {
                        // skip stars
                        if (p2.Columns[c].Width.IsStar)
                            continue;
                    }
                    double w1 = p1.AutoSizeColumn(c, extra, allCells);
                    double w2 = p2.AutoSizeColumn(c, extra, allCells);
                    // Both panels are measured and the wider result wins, so the header and the
                    // cells both fit.
                    double w = Math.Max(w1, w2);
                    // When both panels return -1 the width is left unchanged; any other result is
                    // applied.
                    if (w > -1)
                    {
                        // The width is set on the first panel's columns. The grid assigns the same
                        // column collections to the header and cell panels, so the second panel
                        // sees the new width too.
                        p1.Columns[c].Width = new GridLength(w);
                    }
                }
            }
        }
        /// <summary>
        /// Adjusts the size of a range of rows to fit their content.
        /// </summary>
        /// <param name="startRow">Index of first row to resize.</param>
        /// <param name="endRow">Index of last row to resize.</param>
        /// <param name="extra">Extra spacing beyond the minimum required by the content.</param>
        public void AutoSizeRows(int startRow, int endRow, double extra)
        {
            AutoSizeRows(_gRowHdr, _gCells, startRow, endRow, extra, false);
        }
        /// <summary>
        /// Adjusts the size of a range of rows to fit their content.
        /// </summary>
        /// <param name="startRow">Index of first row to resize.</param>
        /// <param name="endRow">Index of last row to resize.</param>
        /// <param name="extra">Extra spacing beyond the minimum required by the content.</param>
        /// <param name="allCells">Whether to take all cells in the row into account, or just the visible ones.</param>
        public void AutoSizeRows(int startRow, int endRow, double extra, bool allCells)
        {
            AutoSizeRows(_gRowHdr, _gCells, startRow, endRow, extra, allCells);
        }
        /// <summary>
        /// Adjusts the size of a range of frozen rows to fit their content.
        /// </summary>
        /// <param name="startRow">Index of first row to resize.</param>
        /// <param name="endRow">Index of last row to resize.</param>
        /// <param name="extra">Extra spacing beyond the minimum required by the content.</param>
        public void AutoSizeFixedRows(int startRow, int endRow, double extra)
        {
            AutoSizeRows(_gTopLeft, _gColHdr, startRow, endRow, extra, false);
        }
        /// <summary>
        /// Adjusts the size of a range of frozen rows to fit their content.
        /// </summary>
        /// <param name="startRow">Index of first row to resize.</param>
        /// <param name="endRow">Index of last row to resize.</param>
        /// <param name="extra">Extra spacing beyond the minimum required by the content.</param>
        /// <param name="allCells">Whether to take all cells in the row into account, or just the visible ones.</param>
        public void AutoSizeFixedRows(int startRow, int endRow, double extra, bool allCells)
        {
            AutoSizeRows(_gTopLeft, _gColHdr, startRow, endRow, extra, allCells);
        }

        /// <summary>
        /// Adjusts the size of a row to fit its content.
        /// </summary>
        /// <param name="row">Index of row to resize.</param>
        /// <param name="extra">Extra spacing beyond the minimum required by the content.</param>
        public void AutoSizeRow(int row, double extra)
        {
            AutoSizeRows(row, row, extra);
        }
        /// <summary>
        /// Adjusts the size of a frozen row to fit its content.
        /// </summary>
        /// <param name="row">Index of row to resize.</param>
        /// <param name="extra">Extra spacing beyond the minimum required by the content.</param>
        public void AutoSizeFixedRow(int row, double extra)
        {
            AutoSizeFixedRows(row, row, extra);
        }
        void AutoSizeRows(GridPanel p1, GridPanel p2, int startRow, int endRow, double extra, bool allCells)
        {
            try
            {
                // A failing layout pass is swallowed, and the rows are auto-sized against whatever
                // layout is already in place.
                UpdateLayout();
            }
            catch { }
            using (p1.Rows.DeferNotifications())
            {
                // Both indices are inclusive.
                for (int r = startRow; r <= endRow; r++)
                {
                    var h1 = p1.AutoSizeRow(r, extra, allCells);
                    var h2 = p2.AutoSizeRow(r, extra, allCells);
                    // When both panels return -1 the height is unchanged; otherwise the taller of
                    // the two results is applied.
                    if (Math.Max(h1, h2) > -1)
                    {
                        // Heights are set on the first panel's rows, which the grid shares with
                        // the second panel.
                        p1.Rows[r].Height = Math.Max(h1, h2);
                    }
                }
            }
        }
        #endregion
        //-----------------------------------------------------------------------------------------------------
        #region ** layout serialization

        /// <summary>
        /// Gets or sets an XML string with the layout of the <see cref="BrateTra"/> columns.
        /// </summary>
        public string ColumnLayout
        {
            get
            {
                // save to string
                StringBuilder sb = new StringBuilder();
                XmlWriterSettings ws = new XmlWriterSettings();
                ws.Indent = true;
                // Omitting the declaration makes the string start directly with the "Columns"
                // element, so it can be stored or embedded as a fragment.
                ws.OmitXmlDeclaration = true;
                XmlWriter xw = XmlWriter.Create(sb, ws);
                // SaveColumnLayout flushes the writer, which makes sure the StringBuilder holds
                // all the text before ToString is called.
                this.SaveColumnLayout(xw);
                return sb.ToString();
            }
            set
            {
                // A null or empty string is ignored, so the current layout stays as it is.
                if (!string.IsNullOrEmpty(value))
                {
                    // load the string
                    XmlReader xr = XmlReader.Create(new StringReader(value));
                    // Names, visibility, widths and order are applied to the existing columns; no
                    // columns are added or removed.
                    LoadColumnLayout(xr);
                }
            }
        }

        /// <summary>
        /// Saves the layout of the <see cref="BrateTra"/> columns to an <see cref="XmlWriter"/>.
        /// </summary>
        /// <param name="xw">The <see cref="XmlWriter"/> used to save the column layout.</param>
        public void SaveColumnLayout(XmlWriter xw)
        {
            xw.WriteStartElement("Columns");
            foreach (Column c in Columns)
            {
                xw.WriteStartElement("Column");
                // Empty names are not written at all, which is why loading treats a missing
                // attribute and an empty one the same.
                if (!String.IsNullOrEmpty(c.ColumnName)) xw.WriteAttributeString("ColumnName", c.ColumnName);
                if (!String.IsNullOrEmpty(c.BoundPropertyName)) xw.WriteAttributeString("BoundPropertyName", c.BoundPropertyName);
                // Boolean.ToString produces "True" or "False", and Boolean.TryParse in
                // LoadColumnLayout accepts both.
                xw.WriteAttributeString("Visible", c.Visible.ToString());
                xw.WriteAttributeString("Width", c.Width.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
            // Flushing matters for callers that pass their own writer and read the underlying
            // buffer right away.
            xw.Flush();
        }

        /// <summary>
        /// Loads the layout of the <see cref="BrateTra"/> columns from an <see cref="XmlReader"/>.
        /// </summary>
        /// <param name="xr">The <see cref="XmlReader"/> used to load the column layout.</param>
        public void LoadColumnLayout(XmlReader xr)
        {
            // Notifications are deferred while visibility, widths and order change, so the grid
            // reacts once after the whole layout is applied.
            using (Columns.DeferNotifications())
            {
                int pos = 0;
                while (xr.Read())
                {
                    // Every "Column" element anywhere in the stream is processed; the enclosing
                    // "Columns" element is not checked.
                    if (xr.NodeType == XmlNodeType.Element && xr.Name == "Column")
                    {
                        Column c = null;

                        // find column by name
                        string name = xr.GetAttribute("ColumnName");
                        // Matching tries ColumnName first, then BoundPropertyName, and only then
                        // falls back to position. A layout saved before columns were reordered or
                        // renamed still reaches the right column when either name survives.
                        if (!string.IsNullOrEmpty(name) && Columns.Contains(name))
                        {
                            c = Columns[name];
                        }
                        else // find column by binding
                        {
                            string bindingName = xr.GetAttribute("BoundPropertyName");
                            if (!String.IsNullOrEmpty(bindingName) && Columns.Contains(bindingName))
                            {
                                c = Columns[bindingName];
                            }
                        }

                        // find column by position
                        if (c == null && pos > -1 && pos < Columns.Count)
                        {
                            c = Columns[pos];
                        }

                        if (c == null && pos > -1 && pos < Columns.Count)
                        {
                            c = Columns[pos];
                        }

                        // adjust the column we found
                        if (c != null)
                        {
                            // process attributes
                            bool visible;
                            string val = xr.GetAttribute("Visible");
                            // A missing or unparsable Visible attribute leaves the column's
                            // current visibility untouched instead of failing the whole load.
                            if (val != null && Boolean.TryParse(val, out visible))
                                c.Visible = visible;
                            GridLength width;
                            val = xr.GetAttribute("Width");
                            // Width text is read back with TryParseGridLength, the counterpart of
                            // GridLength.ToString in SaveColumnLayout. Text it cannot parse keeps
                            // the current width.
                            if (val != null && TryParseGridLength(val, out width))
                                c.Width = width;

                            // update element positioning as it was saved
                            int cci = Columns.IndexOf(c);
                            // Clamping the target index keeps MoveElement in range when the XML
                            // lists more columns than the grid has. For example, with 4 columns
                            // the sixth matched element has pos 5 and is moved to index 3.
                            int r = Math.Min(pos, Columns.Count - 1);
                            Columns.MoveElement(cci, r);
                            // pos only advances when a column was matched, so element k of the
                            // saved layout lands at index k. Elements that match nothing do not
                            // leave gaps in the order.
                            pos++;
                        }
                    }
                }
            }
        }

        #endregion

        //-----------------------------------------------------------------------------------------------------
        #region ** customization properties (deferred scrolling, colors, themes)

        /// <summary>
        /// Gets or sets a value that determines whether scrolling synchronizes
        /// with the mouse wheel or whether it is deferred until the mouse
        /// button is released.
        /// </summary>
        /// <remarks>Deferred scrolling increases performance when scrolling large data-sets.</remarks>
        public bool IsDeferredScrollingEnabled
        {
            get { return (bool)GetValue(IsDeferredScrollingEnabledProperty); }
            set { SetValue(IsDeferredScrollingEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> used to paint the cell backgrounds.
        /// </summary>
        /// <remarks>
        /// Unlike the <see cref="SellaRex.Background"/> property, this
        /// property paints all cells in the grid with the same backcolor.
        /// </remarks>
        public Brush RowBackground
        {
            get { return (Brush)GetValue(RowBackgroundProperty); }
            set { SetValue(RowBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> used to paint the alternate rows.
        /// </summary>
        /// <remarks>
        /// Unlike the <see cref="SellaRex.Background"/> property, this
        /// property paints all cells in the grid with the same background.
        /// </remarks>
        public Brush AlternatingRowBackground
        {
            get { return (Brush)GetValue(AlternatingRowBackgroundProperty); }
            set { SetValue(AlternatingRowBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> used to paint the grid lines.
        /// </summary>
        public Brush GridLinesBrush
        {
            get { return (Brush)GetValue(GridLinesBrushProperty); }
            set { SetValue(GridLinesBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> used to paint the frozen line.
        /// </summary>
        public Brush FrozenLinesBrush
        {
            get { return (Brush)GetValue(FrozenLinesBrushProperty); }
            set { SetValue(FrozenLinesBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> used to paint the header grid lines.
        /// </summary>
        public Brush HeaderGridLinesBrush
        {
            get { return (Brush)GetValue(HeaderGridLinesBrushProperty); }
            set { SetValue(HeaderGridLinesBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> used to paint the column header backgrounds.
        /// </summary>
        /// <remarks>
        /// Unlike the <see cref="SellaRex.Background"/> property, this
        /// property paints all cells in the grid with the same background.
        /// </remarks>
        public Brush ColumnHeaderBackground
        {
            get { return (Brush)GetValue(ColumnHeaderBackgroundProperty); }
            set { SetValue(ColumnHeaderBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> used to paint the column header text.
        /// </summary>
        /// <remarks>
        /// Unlike the <see cref="SellaRex.Foreground"/> property, this
        /// property paints all cells in the grid with the same foreground.
        /// </remarks>
        public Brush ColumnHeaderForeground
        {
            get { return (Brush)GetValue(ColumnHeaderForegroundProperty); }
            set { SetValue(ColumnHeaderForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> used to paint the row header backgrounds.
        /// </summary>
        /// <remarks>
        /// Unlike the <see cref="SellaRex.Background"/> property, this
        /// property paints all cells in the grid with the same background.
        /// </remarks>
        public Brush RowHeaderBackground
        {
            get { return (Brush)GetValue(RowHeaderBackgroundProperty); }
            set { SetValue(RowHeaderBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> used to paint the row header text.
        /// </summary>
        /// <remarks>
        /// Unlike the <see cref="SellaRex.Foreground"/> property, this
        /// property paints all cells in the grid with the same foreground.
        /// </remarks>
        public Brush RowHeaderForeground
        {
            get { return (Brush)GetValue(RowHeaderForegroundProperty); }
            set { SetValue(RowHeaderForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> used to paint the background of
        /// column headers in the selected range.
        /// </summary>
        public Brush ColumnHeaderSelectedBackground
        {
            get { return (Brush)GetValue(ColumnHeaderSelectedBackgroundProperty); }
            set { SetValue(ColumnHeaderSelectedBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> used to paint the background of
        /// row headers in the selected range.
        /// </summary>
        public Brush RowHeaderSelectedBackground
        {
            get { return (Brush)GetValue(RowHeaderSelectedBackgroundProperty); }
            set { SetValue(RowHeaderSelectedBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the thickness of the font used for headers.
        /// </summary>
        /// <remarks>
        /// If set to null, the headers are rendered using the grid's
        /// font weight. If set to some font weight value, the column
        /// headers will use that thickness.
        /// </remarks>
        [TypeConverter(typeof(NullableObjectConverter<FontWeight>))]
        [DefaultValue(null)]
        public FontWeight? HeaderFontWeight
        {
            get { return (FontWeight?)GetValue(HeaderFontWeightProperty); }
            set { SetValue(HeaderFontWeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> used to paint the background of
        /// the top-left cell.
        /// </summary>
        public Brush TopLeftCellBackground
        {
            get { return (Brush)GetValue(TopLeftCellBackgroundProperty); }
            set { SetValue(TopLeftCellBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> used to paint the background of
        /// group rows.
        /// </summary>
        public Brush GroupRowBackground
        {
            get { return (Brush)GetValue(GroupRowBackgroundProperty); }
            set { SetValue(GroupRowBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> used to paint the text contained
        /// in group rows.
        /// </summary>
        public Brush GroupRowForeground
        {
            get { return (Brush)GetValue(GroupRowForegroundProperty); }
            set { SetValue(GroupRowForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> used to paint the background of
        /// the current cell.
        /// </summary>
        public Brush CursorBackground
        {
            get { return (Brush)GetValue(CursorBackgroundProperty); }
            set { SetValue(CursorBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> used to paint the foreground of
        /// the current cell.
        /// </summary>
        public Brush CursorForeground
        {
            get { return (Brush)GetValue(CursorForegroundProperty); }
            set { SetValue(CursorForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> used to paint the background of
        /// selected range.
        /// </summary>
        public Brush SelectionBackground
        {
            get { return (Brush)GetValue(SelectionBackgroundProperty); }
            set { SetValue(SelectionBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> used to paint the foreground of
        /// selected range.
        /// </summary>
        public Brush SelectionForeground
        {
            get { return (Brush)GetValue(SelectionForegroundProperty); }
            set { SetValue(SelectionForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> used to paint the background of
        /// the cell editor.
        /// </summary>
        public Brush EditorBackground
        {
            get { return (Brush)GetValue(EditorBackgroundProperty); }
            set { SetValue(EditorBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> used to paint the foreground of
        /// the cell editor.
        /// </summary>
        public Brush EditorForeground
        {
            get { return (Brush)GetValue(EditorForegroundProperty); }
            set { SetValue(EditorForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> used to paint the marquee selection.
        /// </summary>
        public Brush MarqueeColor
        {
            get { return (Brush)GetValue(MarqueeColorProperty); }
            set { SetValue(MarqueeColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets an <see cref="ICellFactory"/> object that controls the look and feel of the cells in the grid.
        /// </summary>
        public ICellFactory CellFactory
        {
            get { return _cellFactory; }
            set
            {
                // Invalidate runs only when a different factory is assigned, so assigning the same
                // instance again costs nothing.
                if (_cellFactory != value)
                {
                    _cellFactory = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="ICellFactory"/> associated with this <see cref="BrateTra"/>.
        /// Calling this method will return a CellFactory if one was not initially set.
        /// </summary>
        public ICellFactory GetCellFactory()
        {
            // A default CellFactory is created the first time it is needed and stored, so later
            // calls and the CellFactory property return that same instance.
            if (_cellFactory == null)
            {
                _cellFactory = new CellFactory();
            }
            return _cellFactory;
        }

        /// <summary>
        /// Gets or sets an <see cref="IMergeManager"/> object that controls
        /// how the grid merges cells.
        /// </summary>
        public IMergeManager MergeManager
        {
            get { return _mergeManager; }
            set
            {
                // Like CellFactory, the grid is only redrawn when a different merge manager is
                // assigned.
                if (value != this._mergeManager)
                {
                    _mergeManager = value;
                    Invalidate();
                }
            }
        }


        /// <summary>
        /// Converts a <see cref="GroupRow"/> to a string for display.
        /// </summary>
        /// <remarks>Usually set in XAML using binding. The object bound to the <see cref="BrateTra"/>'s ItemsSource property is a <see cref="GroupRow"/>.</remarks>
		public IValueConverter GroupHeaderConverter
        {
            get { return (IValueConverter)GetValue(GroupHeaderConverterProperty); }
            set { SetValue(GroupHeaderConverterProperty, value); }
        }

        internal IValueConverter GetGroupHeaderConverter()
        {
            // A converter the user supplies takes precedence; otherwise the built-in default is
            // used.
            if (GroupHeaderConverter != null)
                return GroupHeaderConverter;
            return _defaultGroupHeaderConverter;
        }
        #endregion
        //-----------------------------------------------------------------------------------------------------
        #region ** indexers

        /// <summary>
        /// Gets or sets the value of a cell given its row and column indices.
        /// </summary>
        /// <returns>The value of the specified cell.</returns>
        /// <param name="row">The row index of the cell.</param>
        /// <param name="col">The column of the cell.</param>
        public virtual object this[int row, Column col]
        {
            // Values are read from and written to the cells panel only; header panels are not
            // reached through this indexer.
            get { return this._gCells[row, col]; }
            set { this._gCells[row, col] = value; }
        }

        /// <summary>
        /// Gets or sets the value of a cell given its row and column indices.
        /// </summary>
        /// <returns>The value of the specified cell.</returns>
        /// <param name="row">The row index of the cell.</param>
        /// <param name="col">The column index of the cell.</param>
        public object this[int row, int col]
        {
            // The index-based indexer forwards to the virtual Column indexer, so an override of
            // that indexer also applies to index access. An out-of-range column index fails in the
            // Columns lookup.
            get { return this[row, Columns[col]]; }
            set { this[row, Columns[col]] = value; }
        }
        #endregion
    }
}
