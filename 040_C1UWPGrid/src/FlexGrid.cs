using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
#if WINDOWS_UWP
using C1.CollectionView;
using C1.UWP.Core;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using CollectionViewOfObjects = C1.CollectionView.ICollectionView<object>;
using CollectionViewGroupOfObjects = C1.CollectionView.ICollectionViewGroup<object, object>;
namespace C1.UWP.Grid
#else
using C1.DataCollection;
using C1.WPF.Core;
using System.Windows.Media;
using System.Windows;
using System.Windows.Data;
using CollectionViewOfObjects = C1.DataCollection.IDataCollection<object>;
using CollectionViewGroupOfObjects = C1.DataCollection.IDataCollectionGroup<object, object>;
using static C1.Core.TypeEx;
namespace C1.WPF.Grid
#endif
{
    /// <summary>
    /// Represents a flexible grid control that can be data bound.
    /// </summary>
#if WINDOWS_UWP
    [C1LicensedControl]
    public class FlexGrid : GridBase
#else
    // the WPF FlexGrid (169's FlexGrid.cs, on C1.WPF.Grid's C1GridControl) takes this logic
    public partial class FlexGrid
#endif
    {
        #region ** fields

#if WINDOWS_UWP
        GridColumnCollection _columns;
        GridRowCollection _rows;
        GridColumnCollection _rowHeaderColumns;
        GridRowCollection _columnHeaderRows;
#endif
        CollectionViewOfObjects _view;

        #endregion

        #region ** initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexGrid"/> class.
        /// </summary>
        public FlexGrid()
        {
            Initialize();
        }

        void Initialize()
        {
            _columns = new GridColumnCollection(this);
            _rows = new GridRowCollection(this);
            _columnHeaderRows = new GridRowCollection(this);
            _rowHeaderColumns = new GridColumnCollection(this);

            _columnHeaderRows.Add(new GridColumnHeaderRow());
            _rowHeaderColumns.Add(new GridRowHeaderColumn());

            Cells = new GridPanel(this, GridCellType.Cell, Rows, Columns);
            ColumnHeaders = new GridPanel(this, GridCellType.ColumnHeader, ColumnHeaderRows, Columns);
            RowHeaders = new GridPanel(this, GridCellType.RowHeader, Rows, RowHeaderColumns);
            TopLeftCells = new GridPanel(this, GridCellType.TopLeft, ColumnHeaderRows, RowHeaderColumns);
            CellFactory = new GridCellFactory();
            MergeManager = new GridMergeManager();
            KeyboardHandler = new GridKeyboardHandler();
            DefaultGroupHeaderConverter = new GroupHeaderConverter(this);

            _columns.CollectionChanging += OnColumnsChanging;
            _columns.CollectionChanged += OnColumnsChanged;
            _rows.CollectionChanging += OnRowsChanging;
            _rows.CollectionChanged += OnRowsChanged;
            _columnHeaderRows.CollectionChanging += OnRowsChanging;
            _columnHeaderRows.CollectionChanged += OnRowsChanged;
            _rowHeaderColumns.CollectionChanging += OnColumnsChanging;
            _rowHeaderColumns.CollectionChanged += OnColumnsChanged;

            _rows.PropertyChanged += OnRowsPropertyChanged;

            ActualTreeIndent = DefaultTreeIndent;
        }

        GridNewRow NewRow
        {
            get; set;
        } = new GridNewRow();

        #endregion

        #region ** object model

        internal GridLength ActualDefaultGroupRowHeight { get; private set; } = new GridLength(38);
        internal double ActualTreeIndent { get; private set; }

#if WINDOWS_UWP
        /// <summary>
        /// Gets or sets the cell factory.
        /// </summary>
        public new GridCellFactory CellFactory
        {
            get { return base.CellFactory as GridCellFactory; }
            set { base.CellFactory = value; }
        }
#endif

#if WINDOWS_UWP
        /// <summary>
        /// Gets or sets the merge manager.
        /// </summary>
        public new GridMergeManager MergeManager
        {
            get { return base.MergeManager as GridMergeManager; }
            set { base.MergeManager = value; }
        }
#endif

#if WINDOWS_UWP
        new internal GridKeyboardHandler KeyboardHandler
        {
            get { return base.KeyboardHandler as GridKeyboardHandler; }
            set { base.KeyboardHandler = value; }
        }
#endif

        /// <summary>
        /// Gets the source collection view for the FlexGrid.
        /// </summary>
        public CollectionViewOfObjects CollectionView { get { return _view; } }

#if WINDOWS_UWP
        /// <summary>
        /// Gets the columns collection.
        /// </summary>
        public GridColumnCollection Columns
        {
            get { return _columns; }
        }
#endif

#if WINDOWS_UWP
        /// <summary>
        /// Gets the rows collection.
        /// </summary>
        public GridRowCollection Rows
        {
            get { return _rows; }
        }
#endif

#if WINDOWS_UWP
        internal GridColumnCollection RowHeaderColumns
        {
            get { return _rowHeaderColumns; }
        }
#endif

#if WINDOWS_UWP
        internal GridRowCollection ColumnHeaderRows
        {
            get { return _columnHeaderRows; }
        }
#endif

#if WINDOWS_UWP
        /// <summary>
        /// Gets the panel containing the grid cell elements.
        /// </summary>
        public GridPanel Cells { get; private set; }
#endif

#if WINDOWS_UWP
        /// <summary>
        /// Gets the panel containing the column header elements.
        /// </summary>
        public GridPanel ColumnHeaders { get; private set; }
#endif

#if WINDOWS_UWP
        /// <summary>
        /// Gets the panel containing the row header elements.
        /// </summary>
        public GridPanel RowHeaders { get; private set; }
#endif

#if WINDOWS_UWP
        /// <summary>
        /// Gets the panel containing levels of grouping for the top-left cells.
        /// </summary>
        public GridPanel TopLeftCells { get; private set; }
#endif

        /// <summary>
        /// Gets or sets the value of the <see cref="FlexGrid"/>.<see cref="ItemsSource"/> dependency property.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the <see cref="FlexGrid"/>.<see cref="AutoGenerateColumns"/> dependency property.
        /// </summary>
        public bool AutoGenerateColumns
        {
            get { return (bool)GetValue(AutoGenerateColumnsProperty); }
            set { SetValue(AutoGenerateColumnsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the <see cref="FlexGrid"/>.<see cref="GroupHeaderConverter"/> dependency property.
        /// </summary>
        public IValueConverter GroupHeaderConverter
        {
            get { return (IValueConverter)GetValue(GroupHeaderConverterProperty); }
            set { SetValue(GroupHeaderConverterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the <see cref="FlexGrid"/>.<see cref="GroupHeaderFormat"/> dependency property.
        /// </summary>
        public string GroupHeaderFormat
        {
            get { return (string)GetValue(GroupHeaderFormatProperty); }
            set { SetValue(GroupHeaderFormatProperty, value); }
        }

        /// <summary>
        /// Gets the max group level.
        /// </summary>
        /// <returns>The max group level.</returns>
        public int MaxGroupLevel
        {
            get
            {
                // Returns -1 when there are no group rows.
                var groupRows = Rows.OfType<GridGroupRow>();
                if (groupRows.Count() > 0)
                {
                    return groupRows.Max(r => r.Level);
                }
                return -1;
            }
        }

        /// <summary>
        /// Gets or sets the value of the <see cref="FlexGrid"/>.<see cref="AllowSorting"/> dependency property.
        /// </summary>
        public bool AllowSorting
        {
            get { return (bool)GetValue(AllowSortingProperty); }
            set { SetValue(AllowSortingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the <see cref="FlexGrid"/>.<see cref="ShowSort"/> dependency property.
        /// </summary>
        public bool ShowSort
        {
            get { return (bool)GetValue(ShowSortProperty); }
            set { SetValue(ShowSortProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the <see cref="FlexGrid"/>.<see cref="TreeIndent"/> dependency property.
        /// </summary>
        public double TreeIndent
        {
            get { return (double)GetValue(TreeIndentProperty); }
            set { SetValue(TreeIndentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the <see cref="FlexGrid"/>.<see cref="AlternatingRowBackground"/> dependency property.
        /// </summary>
        public Brush AlternatingRowBackground
        {
            get { return (Brush)GetValue(AlternatingRowBackgroundProperty); }
            set { SetValue(AlternatingRowBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the <see cref="FlexGrid"/>.<see cref="AlternatingRowForeground"/> dependency property.
        /// </summary>
        public Brush AlternatingRowForeground
        {
            get { return (Brush)GetValue(AlternatingRowForegroundProperty); }
            set { SetValue(AlternatingRowForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the <see cref="FlexGrid"/>.<see cref="GroupRowBackground"/> dependency property.
        /// </summary>
        public Brush GroupRowBackground
        {
            get { return (Brush)GetValue(GroupRowBackgroundProperty); }
            set { SetValue(GroupRowBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the <see cref="FlexGrid"/>.<see cref="GroupRowForeground"/> dependency property.
        /// </summary>
        public Brush GroupRowForeground
        {
            get { return (Brush)GetValue(GroupRowForegroundProperty); }
            set { SetValue(GroupRowForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the <see cref="FlexGrid"/>.<see cref="NewRowBackground"/> dependency property.
        /// </summary>
        public Brush NewRowBackground
        {
            get { return (Brush)GetValue(NewRowBackgroundProperty); }
            set { SetValue(NewRowBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the <see cref="FlexGrid"/>.<see cref="NewRowForeground"/> dependency property.
        /// </summary>
        public Brush NewRowForeground
        {
            get { return (Brush)GetValue(NewRowForegroundProperty); }
            set { SetValue(NewRowForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the <see cref="FlexGrid"/>.<see cref="DefaultGroupRowHeight"/> dependency property.
        /// </summary>
        public GridLength DefaultGroupRowHeight
        {
            get { return (GridLength)GetValue(DefaultGroupRowHeightProperty); }
            set { SetValue(DefaultGroupRowHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the <see cref="FlexGrid"/>.<see cref="ShowOutlineBar"/> dependency property.
        /// </summary>
        public bool ShowOutlineBar
        {
            get { return (bool)GetValue(ShowOutlineBarProperty); }
            set { SetValue(ShowOutlineBarProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the <see cref="FlexGrid"/>.<see cref="GroupRowPosition"/> dependency property.
        /// </summary>
        public GridGroupRowPosition GroupRowPosition
        {
            get { return (GridGroupRowPosition)GetValue(GroupRowPositionProperty); }
            set { SetValue(GroupRowPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the <see cref="FlexGrid"/>.<see cref="NewRowPosition"/> dependency property.
        /// </summary>
        public GridNewRowPosition NewRowPosition
        {
            get { return (GridNewRowPosition)GetValue(NewRowPositionProperty); }
            set { SetValue(NewRowPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the <see cref="FlexGrid"/>.<see cref="NewRowPlaceholder"/> dependency property.
        /// </summary>
        public string NewRowPlaceholder
        {
            get { return (string)GetValue(NewRowPlaceholderProperty); }
            set { SetValue(NewRowPlaceholderProperty, value); }
        }

        #endregion

        #region ** events

#if WINDOWS_UWP
        /// <summary>
        /// Occurs immediately before an item source is changed.
        /// </summary>
        public event EventHandler ItemsSourceChanging;
#endif

#if WINDOWS_UWP
        /// <summary>
        /// Occurs immediately after an item source has changed.
        /// </summary>
        public event EventHandler ItemsSourceChanged;
#endif

#if WINDOWS_UWP
        /// <summary>
        /// Occurs when a column is generated automatically.
        /// </summary>
        public event EventHandler<GridAutoGeneratingColumnEventArgs> AutoGeneratingColumn;
#endif

#if WINDOWS_UWP
        /// <summary>
        /// Occurs before a group level gets collapsed or expanded.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> GroupCollapsedChanging;
#endif

#if WINDOWS_UWP
        /// <summary>
        /// Occurs after a group level gets collapsed or expanded.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> GroupCollapsedChanged;
#endif

#if WINDOWS_UWP
        /// <summary>
        /// Occurs before an edit operation starts.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> BeginningRowEdit;
#endif

#if WINDOWS_UWP
        /// <summary>
        /// Occurs when an edit operation is about to end but before the changes are applied.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> RowEditEnding;
#endif

#if WINDOWS_UWP
        /// <summary>
        /// Occurs after an edit operation has completed.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> RowEditEnded;
#endif

#if WINDOWS_UWP
        void OnItemsSourceChanging()
        {
            ItemsSourceChanging?.Invoke(this, new EventArgs());
        }
#endif

#if WINDOWS_UWP
        void OnItemsSourceChanged()
        {
            ItemsSourceChanged?.Invoke(this, new EventArgs());
        }
#endif

        /// <summary>
        /// Raises the AutoGeneratingColumn event.
        /// </summary>
        protected void OnAutoGeneratingColumn(GridAutoGeneratingColumnEventArgs e)
        {
            AutoGeneratingColumn?.Invoke(this, e);
        }

        internal protected void OnGroupCollapsedChanging(GridCellRangeEventArgs e)
        {
            GroupCollapsedChanging?.Invoke(this, e);
        }

        internal protected void OnGroupCollapsedChanged(GridCellRangeEventArgs e)
        {
            GroupCollapsedChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the BeginningRowEdit event.
        /// </summary>
        protected void OnBeginningRowEdit(GridCellEditEventArgs e)
        {
            BeginningRowEdit?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the RowEditEnding event.
        /// </summary>
        protected void OnRowEditEnding(GridCellEditEventArgs e)
        {
            RowEditEnding?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the RowEditEnded event.
        /// </summary>
        protected void OnRowEditEnded(GridCellEditEventArgs e)
        {
            RowEditEnded?.Invoke(this, e);
        }

        #endregion

        #region ** item source and collection view

        Type ItemType { get; set; }
        bool IsAutoGenerating { get; set; }

        /// <summary>
        /// Unsubscribes from the old view before replacing it. A source that is not already an
        /// ICollectionView is wrapped in a new C1CollectionView. Column data types are invalidated
        /// so they are resolved again against the new item type.
        /// </summary>
        void OnItemsSourceChanging(IEnumerable oldValue, IEnumerable newValue)
        {
            if (_view != null)
            {
                _view.CollectionChanged -= OnSourceCollectionChanged;
            }
            OnItemsSourceChanging();
            if (newValue != null)
            {
                _view = newValue as CollectionViewOfObjects;
                if (_view == null)
                {
#if WINDOWS_UWP
                    _view = new C1CollectionView<object>(newValue);
#else
                    // WPF: the source's own collection view, so a sort or filter set on it shows in the grid
                    _view = new C1.WPF.DataCollection.C1CollectionViewDataCollection(CollectionViewSource.GetDefaultView(newValue));
#endif
                }
                _view.CollectionChanged += OnSourceCollectionChanged;
            }
            else
            {
                _view = null;
            }
            foreach (var column in Columns)
            {
                column.InvalidateDataType();
            }
        }

        /// <summary>
        /// Without a view, auto columns and all rows are cleared; user-added columns stay.
        /// </summary>
        void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (_view != null)
            {
                ItemType = _view.GetItemType();
                GenerateColumns();
                GenerateRows();
            }
            else
            {
                ItemType = null;
                RemoveAutoGeneratedColumns();
                Rows.Clear();
            }

            OnItemsSourceChanged();
        }

        void OnAutoGenerateColumnsChanged(bool o, bool n)
        {
            GenerateColumns();
        }

        /// <summary>
        /// IsAutoGenerating guards against re-entry, because adding columns raises change events
        /// that can lead back here. Existing auto columns are always removed first, so turning
        /// AutoGenerateColumns off removes them.
        /// </summary>
        void GenerateColumns()
        {
            if (!IsAutoGenerating)
            {
                IsAutoGenerating = true;

                RemoveAutoGeneratedColumns();

                if (AutoGenerateColumns && ItemsSource != null)
                {
                    var columns = new List<GridColumn>();
                    if (ItemType != null)
                    {
                        // A primitive item type gets a single read-only column with no property;
                        // otherwise each public property gets one column. Handlers can cancel a
                        // column or replace it through e.Column.
                        if (ItemType.DataTypeIsPrimitive())
                        {
                            var column = new GridColumn() { IsReadOnly = true };
                            var e = new GridAutoGeneratingColumnEventArgs(null, column);
                            OnAutoGeneratingColumn(e);
                            if (!e.Cancel)
                            {
                                e.Column.IsAutoGenerated = true;
                                columns.Add(e.Column);
                            }
                        }
                        else
                        {
                            foreach (var p in ItemType.GetProperties())
                            {
                                var column = new GridColumn(p);
                                var e = new GridAutoGeneratingColumnEventArgs(p, column);
                                OnAutoGeneratingColumn(e);
                                if (!e.Cancel)
                                {
                                    e.Column.IsAutoGenerated = true;
                                    columns.Add(e.Column);
                                }
                            }
                        }
                    }
                    // All new columns are added in one AddRange, so the column change handlers run
                    // once.
                    Columns.AddRange(columns);
                }

                IsAutoGenerating = false;
            }
        }

        void RemoveAutoGeneratedColumns()
        {
            var startSeries = -1;
            var endSeries = -1;
            var autoColumns = Columns.Where(c => c.IsAutoGenerated).Reverse().ToArray();
            for (var i = 0; i < autoColumns.Length; i++)
            {
                var index = autoColumns[i].Index;
                // A gap in the indexes ends the current run. The run spans startSeries to
                // endSeries inclusive.
                if (endSeries > -1 && index != startSeries - 1)
                {
                    Columns.RemoveRange(startSeries, endSeries - startSeries + 1);
                    startSeries = -1;
                    endSeries = -1;
                }
                if (endSeries == -1)
                {
                    endSeries = index;
                }
                startSeries = index;
            }
            // Removes the last run that remains. As written, this applies only when the run has
            // two or more columns.
            if (startSeries > -1 && endSeries > startSeries)
            {
                Columns.RemoveRange(startSeries, endSeries - startSeries + 1);
            }
        }

        /// <summary>
        /// The item type can change after items are added to an empty source, so the columns are
        /// rebuilt before the rows are updated.
        /// </summary>
        void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var itemType = _view.GetItemType();
            if (itemType != ItemType)
            {
                ItemType = itemType;
                GenerateColumns();
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    OnDataItemsAdded(e.NewStartingIndex, e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Move:
                    OnDataItemsMoved(e.OldStartingIndex, e.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    OnDataItemsRemoved(e.OldStartingIndex, e.OldItems);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    OnDataItemsReplaced(e.OldStartingIndex, e.NewItems, e.OldItems);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    GenerateRows();
                    break;
            }
        }

        bool IsGrouping
        {
            get
            {
                return CollectionView.GetGroupDescriptions().Count > 0;
            }
        }

        int DataItemsOffset { get; set; }

        /// <summary>
        /// Rebuilds every row from the view and resets DataItemsOffset to 0 first, so that without
        /// a new row the data rows start at index 0. The grouping branch unsubscribes the old group
        /// rows before it creates new ones, so an old group never keeps calling OnGroupItemsChanged
        /// after a regenerate. When grouping is on, no new row is inserted, so DataItemsOffset
        /// stays 0.
        /// </summary>
        void GenerateRows()
        {
            DataItemsOffset = 0;
            List<GridRow> rows;
            if (IsGrouping)
            {
                foreach (var groupRow in Rows.OfType<GridGroupRow>())
                {
                    if (groupRow.DataItem is CollectionViewGroupOfObjects group)
                    {
                        group.CollectionChanged -= OnGroupItemsChanged;
                    }
                }
                rows = GenerateRowsFromItems(_view, null).ToList();
                foreach (var groupRow in rows.OfType<GridGroupRow>())
                {
                    if (groupRow.DataItem is CollectionViewGroupOfObjects group)
                    {
                        group.CollectionChanged += OnGroupItemsChanged;
                    }
                }
                // This resets Rows once inside the grouping branch; line 648 resets it again with
                // the same list, which by then may also hold the incremental loading row.
                Rows.Reset(rows);
            }
            else
            {
                rows = Enumerable.Range(0, _view.Count)
                    .Select(index => new GridBoundRow(_view, index)).Cast<GridRow>().ToList();
                // The new row is added only when the grid is editable, NewRowPosition is not None
                // and the view allows inserting at index 0. At Top it takes row 0 and shifts every
                // data row down by one, which DataItemsOffset records.
                if (!IsReadOnly && NewRowPosition != GridNewRowPosition.None && 
#if WINDOWS_UWP
                    _view.CanInsert(0))
#else
                    _view.CanInsert(0, null))
#endif

                {
                    DataItemsOffset = NewRowPosition == GridNewRowPosition.Top ? 1 : 0;
                    rows.Insert(NewRowPosition == GridNewRowPosition.Top ? 0 : rows.Count, NewRow);
                }
            }
            // The incremental loading row always goes last, after the data rows and after a bottom
            // new row.
            if (_view.CanLoadMoreItems())
            {
                rows.Add(new GridIncrementalLoadingRow());
            }
            Rows.Reset(rows);
        }

        /// <summary>
        /// Walks the items lazily in view order and flattens each one through GenerateRowsFromItem,
        /// so nested groups come out depth-first.
        /// </summary>
        IEnumerable<GridRow> GenerateRowsFromItems(CollectionViewOfObjects items, GridGroupRow parentRow)
        {
            for (int index = 0; index < items.Count; index++)
            {
                foreach (var row in GenerateRowsFromItem(items, index, parentRow))
                {
                    yield return row;
                }
            }
        }

        /// <summary>
        /// Yields the rows for one view item. A group yields its group row (unless GroupRowPosition
        /// is None), then its children recursively; the group row comes before the children for
        /// AboveData and after them for BelowData. With None, no group row is created and the
        /// children get a null Parent. A plain item yields one bound row that keeps its index
        /// inside its own group, not inside the grid.
        /// </summary>
        IEnumerable<GridRow> GenerateRowsFromItem(CollectionViewOfObjects items, int index, GridGroupRow parentRow)
        {
            var item = items[index];
            if (item is CollectionViewGroupOfObjects group)
            {
                var groupRowPosition = GroupRowPosition;
                GridGroupRow groupRow = null;
                if (groupRowPosition != GridGroupRowPosition.None)
                {
                    groupRow = new GridGroupRow(group, index)
                    {
                        Parent = parentRow
                    };
                }
                if (groupRowPosition == GridGroupRowPosition.AboveData)
                {
                    yield return groupRow;
                }
                foreach (var row in GenerateRowsFromItems(group, groupRow))
                {
                    yield return row;
                }
                if (groupRowPosition == GridGroupRowPosition.BelowData)
                {
                    yield return groupRow;
                }
            }
            else
            {
                yield return new GridBoundRow(items, index)
                {
                    Parent = parentRow
                };
            }
        }

        /// <summary>
        /// Keeps the rows in step with changes inside a single group. Only Add and Remove are
        /// handled here; other actions inside a group leave the rows as they are.
        /// </summary>
        void OnGroupItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        var parentGroup = sender as CollectionViewGroupOfObjects;
                        var parentGroupRow = Rows.FirstOrDefault(r => r.DataItem == parentGroup) as GridGroupRow;
                        // If the added items are subgroups, each gets its own row block and its
                        // own subscription; otherwise they are data items added directly under the
                        // parent group.
                        var groups = e.NewItems.OfType<CollectionViewGroupOfObjects>().ToList();
                        if (groups.Count > 0)
                        {
                            for (var i = 0; i < groups.Count; i++)
                            {
                                // The insertion point is the existing sibling group row one level
                                // deeper whose DataIndex equals the starting index. If none is
                                // found the block is appended at the end of Rows.
                                var insertIndex = Rows.OfType<GridGroupRow>()
                                    .FirstOrDefault(g => g.Level == parentGroupRow.Level + 1 && g.DataIndex == e.NewStartingIndex)
                                    ?.Index ?? Rows.Count;
                                var newRows = GenerateRowsFromItem(parentGroup, e.NewStartingIndex + i, parentGroupRow);
                                foreach (var groupRow in newRows.OfType<GridGroupRow>())
                                {
                                    if (groupRow.DataItem is CollectionViewGroupOfObjects group)
                                    {
                                        group.CollectionChanged += OnGroupItemsChanged;
                                    }
                                }
                                Rows.InsertRange(insertIndex, newRows);
                            }
                        }
                        else
                        {
                            // Every later sibling bound row moves its DataIndex up by the number
                            // added, so it still points at the same item. For example, adding 2
                            // items at index 1 turns DataIndex 1 and 3 into 3 and 5.
                            foreach (var row in parentGroupRow.GetChildrenRows(true).ToArray())
                            {
                                if (row is GridBoundRow boundRow && boundRow.Parent == parentGroupRow 
                                    && boundRow.DataIndex >= e.NewStartingIndex)
                                {
                                    boundRow.DataIndex += e.NewItems.Count;
                                }
                            }

                            var index = parentGroupRow.Index;
                            for (var i = 0; i < e.NewItems.Count; i++)
                            {
                                var row = new GridBoundRow(parentGroup, e.NewStartingIndex + i)
                                {
                                    Parent = parentGroupRow
                                };
                                // The position assumes the group row sits directly above its data
                                // rows and that only bound rows come between them. For example,
                                // with the group row at 10 and items added at 2, the first new row
                                // goes to 13.
                                Rows.Insert(index + 1 + e.NewStartingIndex + i, row);
                            }
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        // A removed subgroup takes its whole row subtree with it; removed data
                        // items drop only their own rows.
                        var subGroups = e.OldItems.OfType<CollectionViewGroupOfObjects>();
                        if (subGroups.Count() > 0)
                        {
                            foreach (var subGroup in subGroups)
                            {
                                var groupRow = Rows.FirstOrDefault(r => r.DataItem == subGroup) as GridGroupRow;
                                // remove rows from the grid:
                                foreach (var row in groupRow.GetChildrenRows(true).ToArray())
                                {
                                    Rows.Remove(row);
                                }
                                Rows.Remove(groupRow);
                            }
                        }
                        else
                        {
                            var group = sender as CollectionViewGroupOfObjects;
                            var groupRow = Rows.FirstOrDefault(r => r.DataItem == group) as GridGroupRow;
                            foreach (var row in groupRow.GetChildrenRows(true).ToArray())
                            {
                                if (row is GridBoundRow boundRow && boundRow.Parent == groupRow)
                                {
                                    // Rows after the removed block shift their DataIndex down by
                                    // the number removed. Rows inside the block are removed. For
                                    // example, removing 2 items at index 3 removes DataIndex 3 and
                                    // 4 and turns 5 into 3.
                                    if (boundRow.DataIndex >= e.OldStartingIndex + e.OldItems.Count)
                                    {
                                        boundRow.DataIndex -= e.OldItems.Count;
                                    }
                                    else if (boundRow.DataIndex >= e.OldStartingIndex && boundRow.DataIndex < e.OldStartingIndex + e.OldItems.Count)
                                    {
                                        Rows.Remove(boundRow);
                                    }
                                }
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Handles items added at the top level of the view. With grouping each new item is a
        /// top-level group, so only its group row is inserted here. Its children are not generated
        /// at this point, and the new group is subscribed for later changes.
        /// </summary>
        void OnDataItemsAdded(int startingIndex, IList items)
        {
            if (IsGrouping)
            {
                for (var i = 0; i < items.Count; i++)
                {
                    var group = items[i] as CollectionViewGroupOfObjects;
                    var dataIndex = startingIndex + i;
                    var groupRow = new GridGroupRow(group, dataIndex);
                    group.CollectionChanged += OnGroupItemsChanged;
                    var index = 0;
                    if (dataIndex > 0)
                    {
                        // calculate the index to insert the new group row
                        index = Rows.Skip(DataItemsOffset)
                            .TakeWhile(r => {
                                var rootGroup = GetRootGroup(r);
                                return rootGroup != null && rootGroup.DataIndex < dataIndex;
                            })
                            .Count();
                    }
                    Rows.Insert(DataItemsOffset + index, groupRow);
                }
            }
            else
            {
                var count = items.Count;
                // Rows at or after the insertion point shift their DataIndex up by the number
                // added before the new rows go in. A DataIndex of -1 marks a row that is not bound
                // to an item and is skipped.
                for (var i = DataItemsOffset + startingIndex; i < Rows.Count; i++)
                {
                    if (Rows[i] is GridBoundRow row && row.DataIndex != -1)
                    {
                        row.DataIndex += count;
                    }
                }
                var rows = new List<GridBoundRow>();
                for (var i = 0; i < items.Count; i++)
                {
                    rows.Add(new GridBoundRow(_view, startingIndex + i));
                }
                Rows.InsertRange(DataItemsOffset + startingIndex, rows);
            }
        }

        /// <summary>
        /// Climbs the Parent chain to the level-0 group row. Returns null for rows outside any
        /// group.
        /// </summary>
        GridGroupRow GetRootGroup(GridRow r)
        {
            if (r is GridGroupRow g && g.Level == 0)
            {
                return g;
            }
            if (r.Parent == null)
            {
                return null;
            }
            return GetRootGroup(r.Parent);
        }

        /// <summary>
        /// With grouping, each removed item is looked up by reference among the row data items, its
        /// row is removed and it is unsubscribed. Only that single row is removed, not its
        /// children.
        /// </summary>
        void OnDataItemsRemoved(int startingIndex, IList items)
        {
            if (IsGrouping)
            {
                for (var i = 0; i < items.Count; i++)
                {
                    var groupItem = items[i];
                    var row = Rows.FirstOrDefault(r => r.DataItem == groupItem);
                    if (groupItem is INotifyCollectionChanged groupItems)
                    {
                        groupItems.CollectionChanged -= OnGroupItemsChanged;
                    }
                    Rows.Remove(row);
                }
            }
            else
            {
                var count = items.Count;
                // The shift starts after the removed block, and the block is removed last, so the
                // removed rows are not renumbered.
                for (var i = DataItemsOffset + startingIndex + count; i < Rows.Count; i++)
                {
                    if (Rows[i] is GridBoundRow row && row.DataIndex != -1)
                    {
                        row.DataIndex -= count;
                    }
                }
                Rows.RemoveRange(DataItemsOffset + startingIndex, count);
            }
        }

        void OnDataItemsReplaced(int startingIndex, IList newItems, IList oldItems)
        {
            if (IsGrouping)
            {
                throw new NotSupportedException();
            }
            // A replace that carries the same items in the same order changes no rows. Otherwise
            // the affected rows are rebuilt, so their cached data is read again.
            if (!newItems.Cast<object>().SequenceEqual(oldItems.Cast<object>()))
            {
                var rows = new List<GridRow>();
                for (var i = 0; i < newItems.Count; i++)
                {
                    rows.Add(new GridBoundRow(_view, startingIndex + i));
                }
                Rows.ReplaceRange(DataItemsOffset + startingIndex, rows);
            }
        }

        /// <summary>
        /// Renumbers the rows between the old and new positions by one step toward the gap, then
        /// moves the row itself. For example, moving 2 to 5 turns DataIndex 3, 4 and 5 into 2, 3
        /// and 4, and the moved row becomes 5.
        /// </summary>
        void OnDataItemsMoved(int oldIndex, int newIndex)
        {
            if (IsGrouping)
            {
                throw new NotSupportedException();
            }
            var down = newIndex > oldIndex;
            if (Rows[DataItemsOffset + oldIndex] is GridBoundRow movedRow)
            {
                movedRow.DataIndex = newIndex;
            }
            for (var i = down ? oldIndex + 1 : oldIndex - 1; down ? i <= newIndex : i >= newIndex; i += down ? 1 : -1)
            {
                if (Rows[DataItemsOffset + i] is GridBoundRow row)
                {
                    row.DataIndex += down ? -1 : 1;
                }
            }
            Rows.Move(DataItemsOffset + oldIndex, DataItemsOffset + newIndex);
        }

        void OnNewRowPositionChanged()
        {
            UpdateNewRowVisibility();
        }

        void OnNewRowPlaceholderChanged()
        {
            NewRow.Placeholder = NewRowPlaceholder;
        }

        /// <summary>
        /// Called when the read-only state of the grid changes.
        /// </summary>
        protected override void OnIsReadOnlyChanged()
        {
            UpdateNewRowVisibility();
        }

        /// <summary>
        /// Places the new row as the current NewRowPosition and the read-only state require. When
        /// the row is already present, the bottom index is Count - 1, because Move must keep the
        /// row within the list; otherwise it is Count. DataItemsOffset must change together with
        /// the row, since every data index is mapped through it.
        /// </summary>
        void UpdateNewRowVisibility()
        {
            if (IsReadOnly)
            {
                DataItemsOffset = 0;
                Rows.Remove(NewRow);
                return;
            }
            var index = Rows.IndexOf(NewRow);
            var rowsCount = Rows.Count;
            var newIndex = NewRowPosition == GridNewRowPosition.Top ? 0 : rowsCount - (index < 0 ? 0 : 1);
            if (NewRowPosition != GridNewRowPosition.None && 
#if WINDOWS_UWP
                _view.CanInsert(newIndex))
#else
                _view.CanInsert(newIndex, null))
#endif

            {
                DataItemsOffset = NewRowPosition == GridNewRowPosition.Top ? 1 : 0;
                if (index >= 0)
                {
                    Rows.Move(index, newIndex);
                }
                else
                {
                    Rows.Insert(newIndex, NewRow);
                }
            }
            else
            {
                DataItemsOffset = 0;
                Rows.Remove(NewRow);
            }
        }

        #endregion

#if WINDOWS_UWP
        #region ** drag/drop

        internal bool CanDragColumn(bool isHeader, int column)
        {
            return (isHeader ? RowHeaderColumns[column] : Columns[column]).ActualAllowDragging;
        }

        internal bool CanDropColumn(bool isHeader, int from, int to)
        {
            var start = from;
            var end = to;
            if (to < from)
            {
                start = to;
                end = from;
            }
            for (int i = start; i <= end; i++)
            {
                if (!(isHeader ? RowHeaderColumns[i] : Columns[i]).ActualAllowDragging)
                {
                    return false;
                }
            }
            return true;
        }

        internal bool CanDragRow(bool isHeader, int row)
        {
            // Only column header rows and rows at or after DataItemsOffset can be dragged, so a
            // top new row stays in place.
            return (isHeader ? ColumnHeaderRows[row] : Rows[row]).ActualAllowDragging && (isHeader || row >= DataItemsOffset);
        }

        internal bool CanDropRow(bool isHeader, int from, int to)
        {
            var start = from;
            var end = to;
            if (to < from)
            {
                start = to;
                end = from;
            }
            // A bound row can only pass over bound rows of the same view, and every step must be a
            // move the view allows. A non-bound dragged row is checked only for
            // ActualAllowDragging.
            var movedRow = Rows[from] as GridBoundRow;
            for (int i = start; i <= end; i++)
            {
                var targetRow = isHeader ? ColumnHeaderRows[i] : Rows[i];
                if (!targetRow.ActualAllowDragging)
                {
                    return false;
                }
                if (movedRow != null && i != from)
                {
                    var boundRow = targetRow as GridBoundRow;
                    if (boundRow == null || boundRow.CollectionView != movedRow.CollectionView)
                    {
                        return false;
                    }
                    if (!boundRow.CollectionView.CanMove(movedRow.DataIndex, boundRow.DataIndex))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        internal Task DropColumnAsync(bool isHeader, int from, int to)
        {
            if (isHeader)
            {
                RowHeaderColumns.Move(from, to);
            }
            else
            {
                Columns.Move(from, to);
            }
            return Task.FromResult(true);
        }

        internal async Task DropRowAsync(bool isHeader, int from, int to)
        {
            if (isHeader)
            {
                ColumnHeaderRows.Move(from, to);
            }
            else if (this.Rows[from] is GridBoundRow movedRow)
            {
                // Grid indexes are turned into view indexes by removing the new row offset. The
                // resulting view change moves the row.
                await movedRow.CollectionView.MoveAsync(from - DataItemsOffset, to - DataItemsOffset);
            }
        }

        #endregion
#endif

        #region ** private data methods and events handling

        void OnColumnsChanging(object sender, NotifyCollectionChangedEventArgs e)
        {
            var isRows = sender == RowHeaderColumns;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    BeforeAddingColumns(isRows, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Move:
                    BeforeMovingColumns(isRows, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    BeforeRemovingColumns(isRows, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    BeforeReplacingColumns(isRows, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    BeforeResetingColumns(isRows);
                    break;
            }
        }

        void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var isRows = sender == RowHeaderColumns;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AfterAddingColumns(isRows, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Move:
                    AfterMovingColumns(isRows, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    AfterRemovingColumns(isRows, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    AfterReplacingColumns(isRows, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    AfterResetingColumns(isRows);
                    break;
            }
        }

        void OnRowsChanging(object sender, NotifyCollectionChangedEventArgs e)
        {
            var isRows = sender == ColumnHeaderRows;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    BeforeAddingRows(isRows, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Move:
                    BeforeMovingRows(isRows, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    BeforeRemovingRows(isRows, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    BeforeReplacingRows(isRows, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    BeforeResetingRows(isRows);
                    break;
            }
        }

        void OnRowsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var isRows = sender == ColumnHeaderRows;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AfterAddingRows(isRows, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Move:
                    AfterMovingRows(isRows, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    AfterRemovingRows(isRows, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    AfterReplacingRows(isRows, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    AfterResetingRows(isRows);
                    break;
            }
        }

        #endregion

        #region ** public methods

        /// <summary>
        /// Gets the content of a cell given its row and column indexes.
        /// </summary>
        /// <param name="row">The index of the row that contains the cell.</param>
        /// <param name="col">The index of the column that contains the cell.</param>
        /// <returns>The cell content.</returns>
        public object this[int row, int col]
        {
            get
            {
                return GetCellValue(new GridCellRange(row, col));
            }
            set
            {
                SetCellValue(new GridCellRange(row, col), value);
            }
        }

        /// <summary>
        /// Gets or sets the content of a cell given the row and column to intersect.
        /// </summary>
        /// <param name="row">The <see cref="GridRow"/> that contains the cell.</param>
        /// <param name="col">The <see cref="GridColumn"/> that contains the cell.</param>
        /// <returns>The cell content.</returns>
        public object this[GridRow row, GridColumn col]
        {
            get
            {
                return GetCellValue(GridCellType.Cell, row, col);
            }
            set
            {
                SetCellValue(GridCellType.Cell, row, col, value);
            }
        }

        internal GridRow GetRow(GridCellType cellType, int row)
        {
            switch (cellType)
            {
                case GridCellType.Cell:
                case GridCellType.RowHeader:
                    return Rows[row];
                default:
                    return ColumnHeaderRows[row];
            }
        }

        internal GridColumn GetColumn(GridCellType cellType, int column)
        {
            switch (cellType)
            {
                case GridCellType.Cell:
                case GridCellType.ColumnHeader:
                    return Columns[column];
                default:
                    return RowHeaderColumns[column];
            }
        }

        /// <summary>
        /// Gets the content of a cell range.
        /// </summary>
        /// <param name="range">A <see cref="GridCellRange"/> that contains the cells.</param>
        /// <returns>The cell range content.</returns>
        public object GetCellValue(GridCellRange range)
        {
            return GetCellValue(GridCellType.Cell, range);
        }

        /// <summary>
        /// Gets the content of a cell range given its <see cref="GridCellType"/>.
        /// </summary>
        /// <param name="cellType">The <see cref="GridCellType"/>.</param>
        /// <param name="range">A <see cref="GridCellRange"/> that contains the cells.</param>
        /// <returns>The cell range content.</returns>
        public object GetCellValue(GridCellType cellType, GridCellRange range)
        {
            var row = GetRow(cellType, range.Row);
            var column = GetColumn(cellType, range.Column);
            return GetCellValue(cellType, row, column);
        }

        /// <summary>
        /// Gets the content of a cell given its <see cref="GridCellType"/> and the row and column to intersect.
        /// </summary>
        /// <param name="cellType">The <see cref="GridCellType"/>.</param>
        /// <param name="row">The <see cref="GridRow"/> that contains the cell.</param>
        /// <param name="column">The <see cref="GridColumn"/> that contains the cell.</param>
        /// <returns>The cell content.</returns>
        public object GetCellValue(GridCellType cellType, GridRow row, GridColumn column)
        {
            return row.GetCellValue(cellType, column);
        }

        /// <summary>
        /// Gets the text displayed by a cell range.
        /// </summary>
        /// <param name="range">A <see cref="GridCellRange"/> that contains the cells.</param>
        /// <returns>The cell range text.</returns>
        public string GetCellText(GridCellRange range)
        {
            return GetCellText(GridCellType.Cell, range);
        }

        /// <summary>
        /// Gets the text displayed by a cell range given its <see cref="GridCellType"/>.
        /// </summary>
        /// <param name="cellType">The <see cref="GridCellType"/>.</param>
        /// <param name="range">A <see cref="GridCellRange"/> that contains the cells.</param>
        /// <returns>The cell range text.</returns>
        public string GetCellText(GridCellType cellType, GridCellRange range)
        {
            var row = GetRow(cellType, range.Row);
            var column = GetColumn(cellType, range.Column);
            return GetCellText(cellType, row, column);
        }

        /// <summary>
        /// Gets the text displayed by a cell given its <see cref="GridCellType"/> and the row and column to intersect.
        /// </summary>
        /// <param name="cellType">The <see cref="GridCellType"/>.</param>
        /// <param name="row">The <see cref="GridRow"/> that contains the cell.</param>
        /// <param name="column">The <see cref="GridColumn"/> that contains the cell.</param>
        /// <returns>The cell text.</returns>
        public string GetCellText(GridCellType cellType, GridRow row, GridColumn column)
        {
            return row.GetCellText(cellType, column);
        }

        /// <summary>
        /// Sets the content of a cell range.
        /// </summary>
        /// <param name="range">A <see cref="GridCellRange"/> that contains the cells.</param>
        /// <param name="value">The content to be set.</param>
        public void SetCellValue(GridCellRange range, object value)
        {
            SetCellValue(GridCellType.Cell, range, value);
        }

        /// <summary>
        /// Sets the content of a cell range given its <see cref="GridCellType"/>.
        /// </summary>
        /// <param name="cellType">The <see cref="GridCellType"/>.</param>
        /// <param name="range">A <see cref="GridCellRange"/> that contains the cells.</param>
        /// <param name="value">The content to be set.</param>
        public void SetCellValue(GridCellType cellType, GridCellRange range, object value)
        {
            foreach (var cell in range.Cells)
            {
                var row = GetRow(cellType, cell.Row);
                var column = GetColumn(cellType, cell.Column);
                SetCellValue(cellType, row, column, value);
            }
        }

        /// <summary>
        /// Sets the content of a cell given its <see cref="GridCellType"/> and its row and column indexes.
        /// </summary>
        /// <param name="cellType">The <see cref="GridCellType"/>.</param>
        /// <param name="row">The index of the cell row.</param>
        /// <param name="column">The index of the cell column.</param>
        /// <param name="value">The content to be set.</param>
        public void SetCellValue(GridCellType cellType, int row, int column, object value)
        {
            var r = GetRow(cellType, row);
            var c = GetColumn(cellType, column);
            SetCellValue(cellType, r, c, value);
        }

        /// <summary>
        /// Sets the content of a cell given its <see cref="GridCellType"/> and the row and column to intersect.
        /// </summary>
        /// <param name="cellType">The <see cref="GridCellType"/>.</param>
        /// <param name="row">The <see cref="GridRow"/> that contains the cell.</param>
        /// <param name="column">The <see cref="GridColumn"/> that contains the cell.</param>
        /// <param name="value">The content to be set.</param>
        public void SetCellValue(GridCellType cellType, GridRow row, GridColumn column, object value)
        {
            row.SetCellValue(cellType, column, value);

            // The refresh widens to any merged range that holds the cell, so merged neighbors draw
            // again.
            var cellAndRange = ExpandToMergedRanges(cellType, new GridCellRange(row.Index, column.Index));
            Refresh(cellAndRange.Item1, cellAndRange.Item2);
        }

        #region ** Grouping

        /// <summary>
        /// Recursively collapses or expands the given grouping level.
        /// </summary>
        /// <remarks>Works correctly after the items source set to <b>FlexGrid</b>. To re-generate rows after collapsing use <see cref="Refresh"/> method.
        /// </remarks>
        /// <param name="level">Grouping level to be collapsed or expanded.</param>
        public void CollapseGroups(int level = 0)
        {
            foreach (var groupRow in Rows.OfType<GridGroupRow>())
            {
                // Collapses every group at or below the given level and expands the shallower
                // ones. Group rows added later are not affected.
                groupRow.IsCollapsed = groupRow.Level >= level;
            }
        }

        internal IValueConverter ActualGroupHeaderConverter
        {
            get
            {
                return GroupHeaderConverter ?? DefaultGroupHeaderConverter;
            }
        }

        IValueConverter DefaultGroupHeaderConverter { get; set; }

        #endregion

        #region ** Autosize

        /// <summary>
        /// Resizes a column to fit its content.
        /// </summary>
        /// <param name="col">The column to resize.</param>
        /// <param name="header">Whether to resize the column based on its header content or cells data.</param>
        public void AutoSizeColumn(int col, bool header = false)
        {
             AutoSizeColumns(col, col, header);
        }

        /// <summary>
        /// Resizes a range of columns to fit their content.
        /// </summary>
        /// <param name="startCol">The first column in the range.</param>
        /// <param name="endCol">The last column in the range.</param>
        /// <param name="header">Whether to resize the columns based on their header content or cells data.</param>
        public void AutoSizeColumns(int startCol, int endCol, bool header = false)
        {
            // The range ends are clamped into the valid column indexes, so out-of-range input
            // gives the first or last column.
            if ((header ? RowHeaderColumns.Count : Columns.Count) == 0)
            {
                return;
            }
            startCol = MathEx.Between(0, (header ? RowHeaderColumns.Count : Columns.Count) - 1, startCol, true);
            endCol = MathEx.Between(0, (header ? RowHeaderColumns.Count : Columns.Count) - 1, endCol, true);
            for (var i = startCol; i <= endCol; i++)
            {
                if (header)
                {
                    RowHeaderColumns[i].Width = GridLength.Auto;
                }
                else
                {
                    Columns[i].Width = GridLength.Auto;
                }
            }
        }

        /// <summary>
        /// Resizes a row to fit its content.
        /// </summary>
        /// <param name="row">The row to resize.</param>
        /// <param name="header">Whether to resize the row based on its content or cells data.</param>
        public void AutoSizeRow(int row, bool header = false)
        {
            AutoSizeRows(row, row, header);
        }

        /// <summary>
        /// Resizes a range of rows to fit their content.
        /// </summary>
        /// <param name="startRow">The first row in the range.</param>
        /// <param name="endRow">The last row in the range.</param>
        /// <param name="header">Whether to resize the rows based on their content or cells data.</param>
        public void AutoSizeRows(int startRow, int endRow, bool header = false)
        {
            // The range ends are clamped the same way, so out-of-range input gives the first or
            // last row.
            if ((header ? ColumnHeaderRows.Count : Rows.Count) == 0)
            {
                return;
            }
            startRow = MathEx.Between(0, (header ? ColumnHeaderRows.Count : Rows.Count) - 1, startRow, true);
            endRow = MathEx.Between(0, (header ? ColumnHeaderRows.Count : Rows.Count) - 1, endRow, true);
            for (var i = startRow; i <= endRow; i++)
            {
                if (header)
                {
                    ColumnHeaderRows[i].Height = new GridLength(1, GridUnitType.Auto);
                }
                else
                {
                    Rows[i].Height = new GridLength(1, GridUnitType.Auto);
                }
            }
        }

        #endregion

        #endregion

        #region ** protected virtual methods

        internal int ActualFrozenColumns
        {
            get
            {
                return Math.Min(FrozenColumns, Columns.Count);
            }
        }

        internal int ActualFrozenRows
        {
            get
            {
                return Math.Min(FrozenRows, Rows.Count);
            }
        }

        #endregion

        void OnRowsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

#if WINDOWS_UWP
        #region ** editing

        /// <summary>
        /// Starts editing the current cell.
        /// </summary>
        /// <param name="fullEdit"><c>True</c> to move to edit mode, <c>false</c> to open the editor without setting the focus.</param>
        /// <returns><c>True</c> if the editor was successfully started, <c>false</c> otherwise.</returns>
        public override bool StartEditing(int row, int col, bool fullEdit = true)
        {
            // Reports a start as failed when the async start did not finish synchronously, for
            // example while it waits on the semaphore or on a commit.
            var startTask = StartEditingAsync(row, col, fullEdit);
            if (startTask.Status != TaskStatus.RanToCompletion)
            {
                return false;
            }
            return startTask.Result;
        }

        /// <summary>
        /// Starts editing the current cell asynchronously.
        /// </summary>
        /// <param name="fullEdit"><c>True</c> to move to edit mode, <c>false</c> to open the editor without setting the focus.</param>
        /// <returns>A <see cref="Task"/> that represents the editing operation and contains a value indicating whether the editor was successfully started.</returns>
        public async Task<bool> StartEditingAsync(int row, int col, bool fullEdit = true)
        {
            var isEditing = _editingRow >= 0;
            var result = await StartRowEditing(row, col);
            if (!result.Item1)
            {
                return false;
            }
            col = result.Item2;
            // The column passed on is the one StartRowEditing may have moved to an editable column
            // on the new row.
            var started = base.StartEditing(row, col, fullEdit);
            // if started row editing, but cell can't be edited, finish row editing
            // (after starting the cell editing to be able to cancel the editing in case it hasn't started)
            if (!isEditing && !started)
            {
                // If this call began row editing but the cell could not be edited, the row edit is
                // cancelled here without raising a vetoable ending.
                await FinishRowEditing(true, false);
            }
            return started;
        }

        internal async override void OnCursorChanged(GridCellRange range)
        {
            base.OnCursorChanged(range);

            // if moved to another cell range we need to finish row editing
            if (_editingRow >= 0 && range != null && range.Row != _editingRow)
            {
                await FinishRowEditing();
            }
        }

        internal override bool GetEditingState(GridCellRange range)
        {
            // Column -1 means the row header, which shows the editing state for the whole row.
            if (range.Column < 0 && range.Row == _editingRow)
            {
                return true;
            }
            return base.GetEditingState(range);
        }

        internal GridRowEditingState GetRowEditingState(int row)
        {
            if (row == _editingRow)
            {
                return _editingRowState;
            }
            return GridRowEditingState.Normal;
        }


        bool IsBusy
        {
            get
            {
                return _editingRowState == GridRowEditingState.Finishing ||
                    _editingRowState == GridRowEditingState.Beginning;
            }
        }

        /// <summary>
        /// Returns whether the row edit may proceed, together with the column that may have been
        /// adjusted. A repeat call for the row already being edited succeeds at once. Otherwise the
        /// previous row is committed first; if that commit is vetoed, the new edit is refused.
        /// </summary>
        async Task<Tuple<bool, int>> StartRowEditing(int row, int col)
        {
            if (IsReadOnly || IsBusy)
            {
                return new Tuple<bool, int>(false, col);
            }
            if (_editingRow == row)
            {
                return new Tuple<bool, int>(true, col);
            }

            var cancel = !await FinishRowEditing(false);
            if (cancel)
            {
                return new Tuple<bool, int>(false, col);
            }

            try
            {
                // The semaphore serializes row editing with FinishRowEditing. The editing row is
                // checked again after the wait, because another call may have begun editing this
                // same row meanwhile.
                await _editingRowSemaphore.WaitAsync();

                if (_editingRow == row)
                {
                    return new Tuple<bool, int>(true, col);
                }

                var gridRow = Rows[row];
                if (gridRow.IsReadOnly)
                {
                    return new Tuple<bool, int>(false, col);
                }
                var boundRow = gridRow as GridBoundRow;
                // Row editing begins only for the new row, or for a bound row that the view can
                // replace at this index and whose cell the factory allows editing. Any other row
                // returns true without entering row editing, so plain cell editing can still go
                // ahead.
                if (gridRow == NewRow || (boundRow != null && boundRow.CollectionView.CanReplace(boundRow.DataIndex) && CellFactory.AllowEditing(new GridCellRange(row, col))))
                {
                    var e = new GridCellEditEventArgs(true, GridCellType.Cell, new GridCellRange(row, -1), null);
                    OnBeginningRowEdit(e);
                    if (!e.Cancel)
                    {
                        _editingRow = row;
                        // The Beginning state makes IsBusy refuse other edit starts while
                        // BeginEdit or new-item creation runs. The row headers are refreshed
                        // before and after, so they show each state.
                        _editingRowState = GridRowEditingState.Beginning;

                        for (var i = 0; i < CellFactory.RowHeaderColumnsCount; i++)
                        {
                            Refresh(GridCellType.RowHeader, new GridCellRange(_editingRow, i));
                        }

                        try
                        {
                            if (gridRow == NewRow)
                            {
                                StartNewRow(ref col);
                            }
                            else
                            {
                                var editable = boundRow.DataItem as IEditableObject;
                                if (editable != null)
                                {
                                    editable.BeginEdit();
                                }
                            }

                            _editingRowState = GridRowEditingState.Editing;
                        }
                        catch
                        {
                            // If BeginEdit or creating the new item throws, the editing state is
                            // rolled back and the edit is refused.
                            _editingRow = -1;
                            _editingRowState = GridRowEditingState.Normal;
                            return new Tuple<bool, int>(false, col);
                        }

                        for (var i = 0; i < CellFactory.RowHeaderColumnsCount; i++)
                        {
                            Refresh(GridCellType.RowHeader, new GridCellRange(_editingRow, i));
                        }
                    }
                    return new Tuple<bool, int>(!e.Cancel, col);
                }

                return new Tuple<bool, int>(true, col);
            }
            finally
            {
                _editingRowSemaphore.Release();
            }
        }

        /// <summary>
        /// Accept changes and ends row editing, if needed.
        /// </summary>
        public Task<bool> FinishRowEditing(bool cancelEdits = false)
        {
            return FinishRowEditing(cancelEdits, true);
        }

        /// <summary>
        /// FinishEditing closes any cell editor before the semaphore is taken. The RowEditEnding
        /// handler can veto the commit only when cancellable is true. On failure the row goes back
        /// to the Editing state and false is returned, so the user can retry or cancel.
        /// </summary>
        async Task<bool> FinishRowEditing(bool cancelEdits, bool cancellable)
        {
            try
            {
                FinishEditing(cancelEdits);

                await _editingRowSemaphore.WaitAsync();

                if (_editingRow < 0)
                {
                    return true;
                }

                var e = new GridCellEditEventArgs(cancellable, GridCellType.Cell, new GridCellRange(_editingRow, -1), null, cancelEdits);
                OnRowEditEnding(e);
                if (e.Cancel)
                {
                    return false;
                }

                var editingRow = _editingRow;
                _editingRowState = GridRowEditingState.Finishing;
                for (var i = 0; i < CellFactory.RowHeaderColumnsCount; i++)
                {
                    Refresh(GridCellType.RowHeader, new GridCellRange(editingRow, i));
                }

                GridBoundRow boundRow = null;

                try
                {
                    var row = Rows[editingRow];
                    boundRow = row as GridBoundRow;
                    if (row == NewRow)
                    {
                        await FinishNewRow(cancelEdits);
                    }
                    else if (boundRow != null)
                    {
                        var editable = boundRow.DataItem as IEditableObject;
                        if (editable != null)
                        {
                            if (cancelEdits)
                            {
                                editable.CancelEdit();
                            }
                            else
                            {
                                editable.EndEdit();
                            }
                        }

                        // After EndEdit, the item is written back through ReplaceAsync when the
                        // view allows it, so the view can publish the change.
                        if (!cancelEdits && boundRow.CollectionView.CanReplace(boundRow.DataIndex))
                        {
                            await boundRow.CollectionView.ReplaceAsync(boundRow.DataIndex, boundRow.DataItem);
                        }
                    }

                    _editingRow = -1;
                    _editingRowState = GridRowEditingState.Normal;

                    for (var i = 0; i < CellFactory.RowHeaderColumnsCount; i++)
                    {
                        Refresh(GridCellType.RowHeader, new GridCellRange(editingRow, i));
                    }

                    boundRow = null;
                }
                catch
                {
                    _editingRowState = GridRowEditingState.Editing;
                    for (var i = 0; i < CellFactory.RowHeaderColumnsCount; i++)
                    {
                        Refresh(GridCellType.RowHeader, new GridCellRange(editingRow, i));
                    }
                    return false;
                }

                e = new GridCellEditEventArgs(false, GridCellType.Cell, new GridCellRange(editingRow, -1), null, cancelEdits);
                OnRowEditEnded(e);
                return true;
            }
            finally
            {
                _editingRowSemaphore.Release();
            }
        }

        SemaphoreSlim _editingRowSemaphore = new SemaphoreSlim(1);

        int _editingRow = -1;
        GridRowEditingState _editingRowState;

        /// <summary>
        /// Moves col forward, wrapping around, to the first column that allows editing on the new
        /// row. After one full lap it stops at the starting column. A fresh instance of the item
        /// type becomes the row's data, or null when no type is known.
        /// </summary>
        void StartNewRow(ref int col)
        {
            for (var i = 0; i < Columns.Count; i++)
            {
                if (Columns[col].AllowEditing(NewRow))
                {
                    break;
                }
                col = (col + 1) % Columns.Count;
            }
            var itemType = CollectionView?.GetItemType();
            object newItem = itemType != null ? itemType.New() : null;
            NewRow.SetDataItem(newItem);
            Refresh(null, new GridCellRange(NewRow.Index, 0, NewRow.Index, Columns.Count - 1));
        }

        /// <summary>
        /// Inserts the new item at the new row's grid index, then scrolls to its data row so the
        /// view does not jump. The new row is always emptied afterward, whether the edit was
        /// committed or cancelled.
        /// </summary>
        async Task FinishNewRow(bool cancelEdits = false)
        {
            if (!cancelEdits)
            {
                var itemIndex = await CollectionView.InsertAsync(NewRow.Index, NewRow.DataItem);
                // scroll into view to avoid the new row jump:
                if (itemIndex >= 0)
                {
                    ScrollIntoView(DataItemsOffset + itemIndex, -1, 8);
                }
            }

            NewRow.SetDataItem(null);
            Refresh(null, new GridCellRange(NewRow.Index, 0, NewRow.Index, Columns.Count - 1));
        }

        #endregion
#endif

#if WINDOWS_UWP
        #region ** internal

        internal void DeleteContent(GridCellRange range)
        {
            foreach (var cell in range.Cells)
            {
                if (CellFactory.AllowEditing(cell))
                {
                    SetCellValue(cell, null);
                }
            }
        }

        /// <summary>
        /// Deletes count rows by removing index row again and again, because each removal moves the
        /// next row up into that index.
        /// </summary>
        internal async Task DeleteRows(int row, int row2)
        {
            var allow = !IsReadOnly;
            if (allow)
            {
                allow = await FinishRowEditing(true);
            }
            if (allow)
            {
                for (var i = row; i <= row2; i++)
                {
                    await DeleteRow(row);
                }
            }
        }

        internal async Task DeleteRow(int row)
        {
            var allow = !IsReadOnly;
            if (allow)
            {
                allow = await FinishRowEditing(true);
            }
            // The row is removed only when it is a bound row whose view allows removing it. Any
            // open row edit is cancelled first.
            var gridRow = allow ? Rows[row] as GridBoundRow : null;
            if (gridRow?.CollectionView == null || !gridRow.CollectionView.CanRemove(gridRow.DataIndex))
            {
                return;
            }
            try
            {
                // Marks the row as Finishing only while the removal runs, so its header reflects
                // that. The finally block always clears the state, even if RemoveAsync throws.
                _editingRow = row;
                _editingRowState = GridRowEditingState.Finishing;

                for (var i = 0; i < CellFactory.RowHeaderColumnsCount; i++)
                {
                    Refresh(GridCellType.RowHeader, new GridCellRange(row, i));
                }

                await gridRow.CollectionView.RemoveAsync(gridRow.DataIndex);
            }
            finally
            {
                _editingRow = -1;
                _editingRowState = GridRowEditingState.Normal;
            }
        }

        internal IEnumerable<GridRow> SelectedRows
        {
            get
            {
                var sel = Selection;
                if (sel == null) yield break;

                for (var row = sel.Row; row <= sel.Row2; row++)
                {
                    yield return Rows[row];
                }
            }
        }

        #endregion
#endif

#if WINDOWS_UWP
        #region ** input handling

        protected internal async override void OnCellTapped(GridCellType cellType, GridCellRange range, C1TappedEventArgs te)
        {
            var e = new GridInputEventArgs(true, cellType, range, te);
            OnCellTapped(e);
            if (e.Cancel)
            {
                return;
            }
            if (e.CellType == GridCellType.TopLeft)
            {
                SelectAll();
                if (Selection != null)
                {
                    SetCursor(Selection.Row, Selection.Column);
                }
            }
            else if (e.CellType == GridCellType.ColumnHeader)
            {
                // Sorting cycles between ascending and descending; a column without a current sort
                // starts ascending. The row edit must be committed first, and if the commit is
                // vetoed, the sort is skipped.
                var column = Columns[e.CellRange.Column];
                if (column.ActualAllowSorting)
                {
                    // finish editing the row before sorting
                    // if the editing can't be finished, don't sort
                    if (await FinishRowEditing(false))
                    {
                        var sortPath = column.ActualSortMemberPath;
                        if (CollectionView.CanSort(sortPath))
                        {
                            // get the current column sort, if any
                            SortDescription currentSort = CollectionView.GetSortDescriptions().FirstOrDefault(sd => sd.SortPath == sortPath);

                            // cycle sort
                            SortDirection newDir = currentSort == null || currentSort.Direction == SortDirection.Descending ?
                            SortDirection.Ascending : SortDirection.Descending;

                            // reset sort
                            try
                            {
                                // Only this sort description is applied.
                                await CollectionView.SortAsync(new SortDescription(sortPath, newDir));
                                Refresh(GridCellType.ColumnHeader, null);
                                ShowSelectionMenu(false);
                            }
                            catch
                            {
                                // ignore exceptions at this level
                            }
                        }
                    }
                }
            }
            else if (e.CellType == GridCellType.RowHeader)
            {
                if (CellFactory.CellsColumnsCount > 0)
                {
                    var currentRange = CursorRange;
                    var column = CursorRange != null ? CursorRange.Column : 0;
                    if (SetCursor(e.CellRange.Row, column))
                    {
                        var rowHeaderRange = new GridCellRange(e.CellRange.Row, -1, e.CellRange.Row2, -1);
                        ScrollIntoView(rowHeaderRange, 8);
                        var r = new GridCellRange(e.CellRange.Row, 0, e.CellRange.Row2, CellFactory.CellsColumnsCount - 1);
                        // In range selection modes, a row header tap widens the selection to cover
                        // merged cells.
                        if (SelectionMode == GridSelectionMode.CellRange || SelectionMode == GridSelectionMode.RowRange)
                        {
                            r = ExpandToMergedRanges(GridCellType.Cell, r).Item2;
                        }
                        Select(r, false);
                        ShowSelectionMenu(CursorRange == currentRange);
                    }
                }
            }
            else if (e.CellType == GridCellType.Cell)
            {
                var currentRange = CursorRange;
                if (SetCursor(e.CellRange.Row, e.CellRange.Column))
                {
                    var groupRow = Rows[e.CellRange.Row] as GridGroupRow;
                    // A mouse tap on a group row toggles its collapsed state; a touch tap selects
                    // it.
                    if (groupRow != null && e.Event.PointerDeviceType == C1PointerDeviceType.Mouse)
                    {
                        groupRow.IsCollapsed = !groupRow.IsCollapsed;
                    }
                    else
                    {
                        Select(e.CellRange, false);
                        ShowSelectionMenu(CursorRange == currentRange);
                    }
                }
            }
        }

        protected internal async override void OnCellDoubleTapped(GridCellType cellType, GridCellRange range, C1TappedEventArgs te)
        {
            var e = new GridInputEventArgs(true, cellType, range, te);
            OnCellDoubleTapped(e);
            if (e.Cancel)
            {
                return;
            }
            if (e.CellType == GridCellType.Cell)
            {
                await StartEditingAsync(e.CellRange.Row, e.CellRange.Column, false);
            }
        }

        protected internal override void OnCellLongPressed(GridCellType cellType, GridCellRange range, C1TappedEventArgs te)
        {
            var e = new GridInputEventArgs(true, cellType, range, te);
            OnCellLongPressed(e);
            if (e.Cancel)
            {
                return;
            }

            if (e.CellType == GridCellType.Cell)
            {
                // A long press keeps an existing selection that holds the cell and opens the menu
                // for that selection.
                if (GetSelectedState(e.CellRange) != GridSelectedState.Selected)
                {
                    if (SetCursor(e.CellRange.Row, e.CellRange.Column))
                    {
                        Select(e.CellRange, false);
                    }
                }

                ShowSelectionMenu(true);
            }
        }

        #endregion
#endif

#if WINDOWS_UWP
        #region ** dependency properties

        static double DefaultTreeIndent = 14;

        /// <summary>
        /// Identifies the <see cref="ItemsSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyPropertyEx.Register<FlexGrid, IEnumerable>(
                "ItemsSource",
                null,
                (s, o, n) => s.OnItemsSourceChanging(o, n),
                (s, o, n) => s.OnItemsSourceChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="AutoGenerateColumns"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoGenerateColumnsProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>(
                "AutoGenerateColumns",
                true,
                null,
                (s, o, n) => s.OnAutoGenerateColumnsChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="GroupHeaderConverter"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupHeaderConverterProperty =
            DependencyPropertyEx.Register<FlexGrid, IValueConverter>(
                "GroupHeaderConverter",
                null,
                null,
                null);

        /// <summary>
        /// Identifies the <see cref="GroupHeaderFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupHeaderFormatProperty =
            DependencyPropertyEx.Register<FlexGrid, string>(
                "GroupHeaderFormat",
                "{value} ({count:n0} items)",
                null,
                null);

        /// <summary>
        /// Identifies the <see cref="AllowSorting"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowSortingProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>(
                "AllowSorting",
                true,
                null,
                null);

        /// <summary>
        /// Identifies the <see cref="ShowSort"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowSortProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>(
                "ShowSort",
                true,
                null,
                null);

        /// <summary>
        /// Identifies the <see cref="ShowOutlineBar"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowOutlineBarProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>(
                "ShowOutlineBar",
                false,
                null,
                null);

        /// <summary>
        /// Identifies the <see cref="GroupRowPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowPositionProperty =
            DependencyPropertyEx.Register<FlexGrid, GridGroupRowPosition>(
                "GroupRowPosition",
                GridGroupRowPosition.AboveData,
                null,
                null);

        /// <summary>
        /// Identifies the <see cref="NewRowPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowPositionProperty =
            DependencyPropertyEx.Register<FlexGrid, GridNewRowPosition>(
                "NewRowPosition",
                GridNewRowPosition.None,
                null,
                (grid, o, n) => grid.OnNewRowPositionChanged());

        /// <summary>
        /// Identifies the <see cref="NewRowPlaceholder"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowPlaceholderProperty =
            DependencyPropertyEx.Register<FlexGrid, string>(
                "NewRowPlaceholder",
                null,
                null,
                (grid, o, n) => grid.OnNewRowPlaceholderChanged());

        /// <summary>
        /// Identifies the <see cref="TreeIndent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TreeIndentProperty =
           DependencyPropertyEx.Register<FlexGrid, double>(
               "TreeIndent",
               DefaultTreeIndent,
               null,
               (grid, o, n) => grid.ActualTreeIndent = n);

        /// <summary>
        /// Identifies the <see cref="GroupRowBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowBackgroundProperty =
           DependencyPropertyEx.Register<FlexGrid, Brush>(
               "GroupRowBackground",
               ColorEx.Default,
               null,
               null);

        /// <summary>
        /// Identifies the <see cref="GroupRowForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowForegroundProperty =
           DependencyPropertyEx.Register<FlexGrid, Brush>(
               "GroupRowForeground",
               ColorEx.ThemeForegroundColor,
               null,
               null);

        /// <summary>
        /// Identifies the <see cref="AlternatingRowBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AlternatingRowBackgroundProperty =
           DependencyPropertyEx.Register<FlexGrid, Brush>(
               "AlternatingRowBackground",
               ColorEx.Default,
               null,
               null);

        /// <summary>
        /// Identifies the <see cref="AlternatingRowForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AlternatingRowForegroundProperty =
           DependencyPropertyEx.Register<FlexGrid, Brush>(
               "AlternatingRowForeground",
               ColorEx.Default,
               null,
               null);

        /// <summary>
        /// Identifies the <see cref="NewRowBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowBackgroundProperty =
           DependencyPropertyEx.Register<FlexGrid, Brush>(
               "NewRowBackground",
               ColorEx.Default,
               null,
               null);

        /// <summary>
        /// Identifies the <see cref="NewRowForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowForegroundProperty =
           DependencyPropertyEx.Register<FlexGrid, Brush>(
               "NewRowForeground",
               ColorEx.Default,
               null,
               null);

        /// <summary>
        /// Identifies the <see cref="DefaultGroupRowHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultGroupRowHeightProperty =
           DependencyPropertyEx.Register<FlexGrid, GridLength>(
               "DefaultGroupRowHeight",
               new GridLength(38),
               null,
               (grid, o, n) => grid.ActualDefaultGroupRowHeight = n);

        #endregion
#endif
    }
}
