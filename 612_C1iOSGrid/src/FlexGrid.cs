using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using CoreGraphics;
using Foundation;
using UIKit;
using C1.CollectionView;
using C1.iOS.Core;

namespace C1.iOS.Grid
{
    /// <summary>
    /// The FlexGrid control displays data in a configurable grid layout.
    /// </summary>
    [Register("FlexGrid")]
    [DesignTimeVisible(true)]
    [C1LicensedControl]
    public class FlexGrid : GridBase
    {
        #region Dependency Properties

        /// <summary>
        /// The ItemsSource Dependency Property definition.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyPropertyEx.Register<FlexGrid, IEnumerable>(
                "ItemsSource",
                (IEnumerable)null,
                (s, o, n) => s.OnItemsSourceChanging(o, n),
                (s, o, n) => s.OnItemsSourceChanged(o, n)
            );

        /// <summary>
        /// The AutoGenerateColumns Dependency Property definition.
        /// </summary>
        public static readonly DependencyProperty AutoGenerateColumnsProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>(
                "AutoGenerateColumns",
                true,
                onChanged: (s, o, n) => s.OnAutoGenerateColumnsChanged(o, n)
            );

        /// <summary>
        /// The GroupHeaderConverter Dependency Property definition.
        /// </summary>
        public static readonly DependencyProperty GroupHeaderConverterProperty =
            DependencyPropertyEx.Register<FlexGrid, IValueConverter>(
                "GroupHeaderConverter",
                (IValueConverter)null
            );

        /// <summary>
        /// The GroupHeaderFormat Dependency Property definition.
        /// </summary>
        public static readonly DependencyProperty GroupHeaderFormatProperty =
            DependencyPropertyEx.Register<FlexGrid, string>(
                "GroupHeaderFormat",
                "{value} ({count:n0} items)"
            );

        /// <summary>
        /// The AllowSorting Dependency Property definition.
        /// </summary>
        public static readonly DependencyProperty AllowSortingProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>(
                "AllowSorting",
                true
            );

        /// <summary>
        /// The ShowSort Dependency Property definition.
        /// </summary>
        public static readonly DependencyProperty ShowSortProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>(
                "ShowSort",
                true
            );

        /// <summary>
        /// The ShowOutlineBar Dependency Property definition.
        /// </summary>
        public static readonly DependencyProperty ShowOutlineBarProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>(
                "ShowOutlineBar",
                false
            );

        /// <summary>
        /// The GroupRowPosition Dependency Property definition.
        /// </summary>
        public static readonly DependencyProperty GroupRowPositionProperty =
            DependencyPropertyEx.Register<FlexGrid, GridGroupRowPosition>(
                "GroupRowPosition",
                GridGroupRowPosition.AboveData
            );

        /// <summary>
        /// The NewRowPosition Dependency Property definition.
        /// </summary>
        public static readonly DependencyProperty NewRowPositionProperty =
            DependencyPropertyEx.Register<FlexGrid, GridNewRowPosition>(
                "NewRowPosition",
                GridNewRowPosition.None,
                onChanged: (grid, o, n) => grid.OnNewRowPositionChanged()
            );

        /// <summary>
        /// The NewRowPlaceholder Dependency Property definition.
        /// </summary>
        public static readonly DependencyProperty NewRowPlaceholderProperty =
            DependencyPropertyEx.Register<FlexGrid, string>(
                "NewRowPlaceholder",
                (string)null,
                onChanged: (grid, o, n) => grid.OnNewRowPlaceholderChanged()
            );

        /// <summary>
        /// Also used to seed ActualTreeIndent in Initialize. The two must stay in sync with the
        /// property default.
        /// </summary>
        private static double DefaultTreeIndent = 14;
        /// <summary>
        /// The TreeIndent dependency property.
        /// </summary>
        public static readonly DependencyProperty TreeIndentProperty =
            DependencyPropertyEx.Register<FlexGrid, double>(
                "TreeIndent",
                DefaultTreeIndent,
                onChanged: (grid, o, n) => grid.ActualTreeIndent = (double)n
            );

        /// <summary>
        /// The GroupRowBackgroundColor dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowBackgroundColorProperty =
            DependencyPropertyEx.Register<FlexGrid, UIColor>(
                "GroupRowBackgroundColor",
                DefaultHeaderBackgroundColor
            );

        /// <summary>
        /// The GroupRowTextColor dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowTextColorProperty =
            DependencyPropertyEx.Register<FlexGrid, UIColor>(
                "GroupRowTextColor",
                ColorEx.ThemeForegroundColor
            );

        /// <summary>
        /// The AlternatingRowBackgroundColor dependency property.
        /// </summary>
        public static readonly DependencyProperty AlternatingRowBackgroundColorProperty =
            DependencyPropertyEx.Register<FlexGrid, UIColor>(
                "AlternatingRowBackgroundColor",
                ColorEx.Default
            );

        /// <summary>
        /// The AlternatingRowTextColor dependency property.
        /// </summary>
        public static readonly DependencyProperty AlternatingRowTextColorProperty =
            DependencyPropertyEx.Register<FlexGrid, UIColor>(
                "AlternatingRowTextColor",
                ColorEx.Default
            );

        /// <summary>
        /// The NewRowBackgroundColor dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowBackgroundColorProperty =
            DependencyPropertyEx.Register<FlexGrid, UIColor>(
            "NewRowBackgroundColor",
            ColorEx.Default
        );

        /// <summary>
        /// The NewRowTextColor dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowTextColorProperty =
            DependencyPropertyEx.Register<FlexGrid, UIColor>(
                "NewRowTextColor",
                ColorEx.Default
            );

        /// <summary>
        /// The DefaultGroupRowHeight dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultGroupRowHeightProperty =
            DependencyPropertyEx.Register<FlexGrid, GridLength>(
                "DefaultGroupRowHeight",
                new GridLength(38),
                onChanged: (grid, o, n) => grid.ActualDefaultGroupRowHeight = (GridLength)n
            );
        #endregion Dependency Properties

        #region Backing Fields

        private GridColumnCollection _columns = null;
        private GridRowCollection _rows = null;
        private GridColumnCollection _rowHeaderColumns = null;
        private GridRowCollection _columnHeaderRows = null;
        private ICollectionView<object> _view = null;

        // index of the row being edited, -1 when no row is edited
        private int _editingRow = -1;
        /// <summary>
        /// An initial count of 1 lets only one row edit transition run at a time.
        /// </summary>
        private SemaphoreSlim _editingRowSemaphore = new SemaphoreSlim(1);
        private GridRowEditingState _editingRowState = GridRowEditingState.Normal;

        #endregion Backing Fields

        #region Private properties

        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        /// <summary>
        /// Mirrors DefaultGroupRowHeight through its change callback. The initial value matches
        /// that property's default of 38.
        /// </summary>
        internal GridLength ActualDefaultGroupRowHeight { get; private set; } = new GridLength(38);
        private GridNewRow NewRow { get; set; } = new GridNewRow();
        #endregion Private properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of a <see cref="FlexGrid"/> class.
        /// </summary>
        /// <param name="handle">A pointer to the underlying native instance.</param>
        public FlexGrid(IntPtr handle) : base(handle) 
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of a <see cref="FlexGrid"/> class.
        /// </summary>
        public FlexGrid() 
        {
            Initialize();
        }

        private void Initialize()
        {
            _columns = new GridColumnCollection(this);
            _rows = new GridRowCollection(this);
            _columnHeaderRows = new GridRowCollection(this);
            _rowHeaderColumns = new GridColumnCollection(this);
            // Exactly one column header row and one row header column exist from the start. The
            // header panels index into these collections.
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
            AllowRefreshing = true;
            // The header collections share the Before/After handlers with the data collections.
            // The handlers tell them apart by comparing sender.
            _columns.CollectionChanging += OnColumnsChanging;
            _columns.CollectionChanged += OnColumnsChanged;
            _rows.CollectionChanging += OnRowsChanging;
            _rows.CollectionChanged += OnRowsChanged;
            _columnHeaderRows.CollectionChanging += OnRowsChanging;
            _columnHeaderRows.CollectionChanged += OnRowsChanged;
            _rowHeaderColumns.CollectionChanging += OnColumnsChanging;
            _rowHeaderColumns.CollectionChanged += OnColumnsChanged;
            _rows.PropertyChanged += OnRowsPropertyChanged;
            // TreeIndent's change callback does not run for the default value, so the actual
            // indent is seeded here.
            ActualTreeIndent = DefaultTreeIndent;
        }

        internal double ActualTreeIndent { get; private set; }

        /// <summary>
        /// Gets or sets the cell factory to customize grid cell content.
        /// </summary>
        public new GridCellFactory CellFactory
        {
            get { return base.CellFactory as GridCellFactory; }
            set { base.CellFactory = value; }
        }

        /// <summary>
        /// Gets or sets the object used to merge adjacent table cells.
        /// </summary>
        public new GridMergeManager MergeManager
        {
            get { return base.MergeManager as GridMergeManager; }
            set { base.MergeManager = value; }
        }

        internal new GridKeyboardHandler KeyboardHandler
        {
            get { return base.KeyboardHandler as GridKeyboardHandler; }
            set { base.KeyboardHandler = value; }
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets the <see cref="CollectionView.ICollectionView{T}"/> object used as the item source for this <see cref="FlexGrid"/>.
        /// </summary>
        public ICollectionView<object> CollectionView
        {
            get { return _view; }
        }

        /// <summary>
        /// Gets the collection of <see cref="GridColumn"/> objects that define columns in this <see cref="FlexGrid"/>.
        /// </summary>
        public GridColumnCollection Columns
        {
            get { return _columns; }
        }

        /// <summary>
        /// Gets the collection of <see cref="GridRow"/> objects that define rows in this <see cref="FlexGrid"/>.
        /// </summary>
        public GridRowCollection Rows
        {
            get { return _rows; }
        }

        internal GridColumnCollection RowHeaderColumns
        {
            get { return _rowHeaderColumns; }
        }

        internal GridRowCollection ColumnHeaderRows
        {
            get { return _columnHeaderRows; }
        }

        /// <summary>
        /// Gets a reference to a cell panel that contains all cells excluding row/column headers.
        /// </summary>
        public GridPanel Cells { get; private set; }

        /// <summary>
        /// Gets a reference to a column header cell panel.
        /// </summary>
        public GridPanel ColumnHeaders { get; private set; }

        /// <summary>
        /// Gets a reference to a panel that contains row header cells.
        /// </summary>
        public GridPanel RowHeaders { get; private set; }

        /// <summary>
        /// Gets a reference to a panel that contains left-top header cells.
        /// </summary>
        public GridPanel TopLeftCells { get; private set; }

        /// <summary>
        /// Gets or sets an object that is a collection of items used to generate the content of this <see cref="FlexGrid"/>.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="FlexGrid"/>
        /// should generate columns automatically for each property in the items source.
        /// </summary>
        [Export("AutoGenerateColumns"), Browsable(true)]
        public bool AutoGenerateColumns
        {
            get { return (bool)GetValue(AutoGenerateColumnsProperty); }
            set { SetValue(AutoGenerateColumnsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="C1.iOS.Core.IValueConverter"/> of group header data item.
        /// </summary>
        public IValueConverter GroupHeaderConverter
        {
            get { return (IValueConverter)GetValue(GroupHeaderConverterProperty); }
            set { SetValue(GroupHeaderConverterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the formatting string to be applied to the <see cref="P:GroupHeaderConverter"/> to produce grouping headers contents.
        /// Simple text and nested object properties with indexers are supported.
        /// </summary>
        /// <example>The following sample update the grid Group Header content. <code>flex.GroupHeaderFormat = "{value} ({count:n0} items)";</code></example>
        public string GroupHeaderFormat
        {
            get { return (string)GetValue(GroupHeaderFormatProperty); }
            set { SetValue(GroupHeaderFormatProperty, value); }
        }

        /// <summary>
        /// Gets the maximum non collapsed grouping level of this <see cref="FlexGrid"/>.
        /// </summary>
        public int MaxGroupLevel
        {
            get
            {
                var groups = Rows.OfType<GridGroupRow>();
                if (groups.Count() > 0)
                {
                    // Returns -1 when no group rows exist.
                    return groups.Max(r => r.Level);
                }
                return -1;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="FlexGrid"/> allows sorting by clicking on the column headers.
        /// </summary>
        [Export("AllowSorting"), Browsable(true)]
        public bool AllowSorting
        {
            get { return (bool)GetValue(AllowSortingProperty); }
            set { SetValue(AllowSortingProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether clicking on a column header should update the sort indicator of this <see cref="FlexGrid"/>
        /// when <see cref="P:AllowSorting"/> is true.
        /// </summary>
        [Export("ShowSort"), Browsable(true)]
        public bool ShowSort
        {
            get { return (bool)GetValue(ShowSortProperty); }
            set { SetValue(ShowSortProperty, value); }
        }

        /// <summary>
        /// Gets or sets the amount by which nested data items are indented in each level.
        /// </summary>
        [Export("TreeIndent"), Browsable(true)]
        public double TreeIndent
        {
            get { return (double)GetValue(TreeIndentProperty); }
            set { SetValue(TreeIndentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color that is used to paint the grid's alternating rows' cells background.
        /// </summary>
        [Export("AlternatingRowBackgroundColor"), Browsable(true)]
        public UIColor AlternatingRowBackgroundColor
        {
            get { return (UIColor)GetValue(AlternatingRowBackgroundColorProperty); }
            set { SetValue(AlternatingRowBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color that is used to paint the grid's alternating rows' cells text.
        /// </summary>
        [Export("AlternatingRowTextColor"), Browsable(true)]
        public UIColor AlternatingRowTextColor
        {
            get { return (UIColor)GetValue(AlternatingRowTextColorProperty); }
            set { SetValue(AlternatingRowTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color that is used to paint the grid's group rows' cells background.
        /// </summary>
        [Export("GroupRowBackgroundColor"), Browsable(true)]
        public UIColor GroupRowBackgroundColor
        {
            get { return (UIColor)GetValue(GroupRowBackgroundColorProperty); }
            set { SetValue(GroupRowBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color that is used to paint the grid's group rows' cells text.
        /// </summary>
        [Export("GroupRowTextColor"), Browsable(true)]
        public UIColor GroupRowTextColor
        {
            get { return (UIColor)GetValue(GroupRowTextColorProperty); }
            set { SetValue(GroupRowTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color that is used to paint the grid's new row's cells background.
        /// </summary>
        [Export("NewRowBackgroundColor"), Browsable(true)]
        public UIColor NewRowBackgroundColor
        {
            get { return (UIColor)GetValue(NewRowBackgroundColorProperty); }
            set { SetValue(NewRowBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color that is used to paint the grid's new row's cells text.
        /// </summary>
        [Export("NewRowTextColor"), Browsable(true)]
        public UIColor NewRowTextColor
        {
            get { return (UIColor)GetValue(NewRowTextColorProperty); }
            set { SetValue(NewRowTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default height of group rows.
        /// </summary>
        public GridLength DefaultGroupRowHeight
        {
            get { return (GridLength)GetValue(DefaultGroupRowHeightProperty); }
            set { SetValue(DefaultGroupRowHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the group outline.
        /// </summary>
        [Export("ShowOutlineBar"), Browsable(true)]
        public bool ShowOutlineBar
        {
            get { return (bool)GetValue(ShowOutlineBarProperty); }
            set { SetValue(ShowOutlineBarProperty, value); }
        }

        /// <summary>
        /// Gets or sets the position of the group rows.
        /// </summary>
        [Export("GroupRowPosition"), Browsable(true)]
        public GridGroupRowPosition GroupRowPosition
        {
            get { return (GridGroupRowPosition)GetValue(GroupRowPositionProperty); }
            set { SetValue(GroupRowPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the position of the option to add new items to the <see cref="P:ItemsSource"/>.
        /// </summary>
        [Export("NewRowPosition"), Browsable(true)]
        public GridNewRowPosition NewRowPosition
        {
            get { return (GridNewRowPosition)GetValue(NewRowPositionProperty); }
            set { SetValue(NewRowPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the placeholder text to be displayed in the new row when the <see cref="C1.iOS.Grid.FlexGrid.NewRowPosition"/> property is not None.
        /// </summary>
        [Export("NewRowPlaceholder"), Browsable(true)]
        public string NewRowPlaceholder
        {
            get { return (string)GetValue(NewRowPlaceholderProperty); }
            set { SetValue(NewRowPlaceholderProperty, value); }
        }

        #endregion Public Properties

        #region Events

        /// <summary>
        /// Occurs before the value of the <see cref="P:ItemsSource"/> property changed, and allows to cancel that change.
        /// </summary>
        public event EventHandler ItemsSourceChanging;
        /// <summary>
        /// Occurs when the value of the <see cref="P:ItemsSource"/> property changes.
        /// </summary>
        public event EventHandler ItemsSourceChanged;

        /// <summary>
        /// Event raised when a property is automatically generated for each column.
        /// </summary>
        public event EventHandler<GridAutoGeneratingColumnEventArgs> AutoGeneratingColumn;

        /// <summary>
        /// Occurs before a <see cref="GridGroupRow"/> collapses or expands and allows to change that change.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> GroupCollapsedChanging;
        /// <summary>
        /// Occurs after a <see cref="GridGroupRow"/> collapses or expands.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> GroupCollapsedChanged;

        /// <summary>
        /// Occurs when the row editing has started.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> BeginningRowEdit;

        /// <summary>
        /// Occurs before row editing is complete and allows to cancel the editing operation.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> RowEditEnding;
        /// <summary>
        /// Occurs after row editing is complete.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> RowEditEnded;
        #endregion Events

        #region Event Raisers

        private void OnItemsSourceChanging()
        {
            ItemsSourceChanging?.Invoke(this, new EventArgs());
        }

        private void OnItemsSourceChanged()
        {
            ItemsSourceChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Raises the <see cref="E:AutoGeneratingColumn"/> event.
        /// </summary>
        /// <param name="e">The <see cref="C1.iOS.Grid.GridAutoGeneratingColumnEventArgs"/> instance containing the event data.</param>
        protected void OnAutoGeneratingColumn(GridAutoGeneratingColumnEventArgs e)
        {
            AutoGeneratingColumn?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="E:GroupCollapsedChanging"/> event.
        /// </summary>
        /// <param name="e">The <see cref="C1.iOS.Grid.GridCellRangeEventArgs"/> instance containing the event data.</param>
        internal protected void OnGroupCollapsedChanging(GridCellRangeEventArgs e)
        {
            GroupCollapsedChanging?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="E:GroupCollapsedChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="C1.iOS.Grid.GridCellRangeEventArgs"/> instance containing the event data.</param>
        internal protected void OnGroupCollapsedChanged(GridCellRangeEventArgs e)
        {
            GroupCollapsedChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="E:BeginningRowEdit"/> event.
        /// </summary>
        /// <param name="e">The <see cref="C1.iOS.Grid.GridCellEditEventArgs"/> instance containing the event data.</param>
        protected void OnBeginningRowEdit(GridCellEditEventArgs e)
        {
            BeginningRowEdit?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="E:RowEditEnding"/> event.
        /// </summary>
        /// <param name="e">The <see cref="C1.iOS.Grid.GridCellEditEventArgs"/> instance containing the event data.</param>
        protected void OnRowEditEnding(GridCellEditEventArgs e)
        {
            RowEditEnding?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="E:RowEditEnded"/> event.
        /// </summary>
        /// <param name="e">The <see cref="C1.iOS.Grid.GridCellEditEventArgs"/> instance containing the event data.</param>
        protected void OnRowEditEnded(GridCellEditEventArgs e)
        {
            RowEditEnded?.Invoke(this, e);
        }

        #endregion Event Raisers

        #region Private Methods

        private Type ItemType { get; set; }
        private bool IsAutoGenerating { get; set; }

        private void OnItemsSourceChanging(IEnumerable oldValue, IEnumerable newValue)
        {
            // Detaches from the previous view before replacing it, so that the old source no
            // longer pushes changes into this grid.
            if (_view != null)
            {
                _view.CollectionChanged -= OnSourceCollectionChanged;
            }
            OnItemsSourceChanging();
            if (newValue != null)
            {
                // A value that is already an ICollectionView is used as is. Any other enumerable
                // is wrapped in a C1CollectionView.
                _view = newValue as ICollectionView<object>;
                if (_view == null)
                {
                    _view = new C1CollectionView<object>(newValue);
                }

                _view.CollectionChanged += OnSourceCollectionChanged;
            }
            else
            {
                _view = null;
            }
            // Cached column data types belong to the old source and are reset before the change
            // completes.
            foreach (var c in Columns)
            {
                c.InvalidateDataType();
            }
        }

        /// <summary>
        /// Runs after the property is stored. Columns are generated before rows, so rows are built
        /// against the final column set.
        /// </summary>
        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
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

            UpdateRefreshControl();
            OnItemsSourceChanged();
        }

        private void OnAutoGenerateColumnsChanged(bool o, bool n)
        {
            GenerateColumns();
        }

        private void GenerateColumns()
        {
            // GenerateColumns can re-enter through AutoGeneratingColumn handlers or column
            // collection callbacks. The flag makes nested calls no-ops.
            if (!IsAutoGenerating)
            {
                IsAutoGenerating = true; // avoid re-entrance
                RemoveAutoGeneratedColumns();
                if (AutoGenerateColumns && ItemsSource != null)
                {
                    var newColumns = new List<GridColumn>();

                    if (ItemType != null)
                    {
                        // For primitive item types, one read-only column is created with no
                        // property descriptor. Its value is the item itself.
                        if (TypeEx.DataTypeIsPrimitive(ItemType))
                        {
                            var c = new GridColumn
                            {
                                IsReadOnly = true
                            };
                            var args = new GridAutoGeneratingColumnEventArgs(null, c);
                            OnAutoGeneratingColumn(args);
                            if (!args.Cancel)
                            {
                                args.Column.IsAutoGenerated = true;
                                newColumns.Add(args.Column);
                            }
                        }
                        else
                        {
                            // bind to properties
                            foreach (var pd in ItemType.GetProperties())
                            {
                                var c = new GridColumn(pd);
                                var args = new GridAutoGeneratingColumnEventArgs(pd, c);
                                OnAutoGeneratingColumn(args);
                                if (!args.Cancel)
                                {
                                    args.Column.IsAutoGenerated = true;
                                    newColumns.Add(args.Column);
                                }
                            }
                        }
                    }
                    // All columns are added in one AddRange, so the column callbacks run once for
                    // the batch.
                    Columns.AddRange(newColumns);
                }
                // The flag is reset without try/finally, so an exception thrown from a handler
                // leaves IsAutoGenerating true, and later calls do nothing.
                IsAutoGenerating = false;
            }
        }

        private void RemoveAutoGeneratedColumns()
        {
            var bind = -1;
            var eind = -1;
            var cols = Columns.Where(c => c.IsAutoGenerated).Reverse().ToArray();
            for (int i = 0; i < cols.Length; i++)
            {
                var c = cols[i].Index;
                // A gap ends the current run. The run from bind to eind is flushed before a new
                // run starts at c.
                if (eind > -1 && c != bind - 1)
                {
                    Columns.RemoveRange(bind, eind - bind + 1);
                    bind = -1;
                    eind = -1;
                }

                if (eind == -1)
                {
                    eind = c;
                }

                bind = c;
            }

            if (bind > -1 && eind >= bind)
            {
                Columns.RemoveRange(bind, eind - bind + 1);
            }
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The item type can change with the first items of an empty source. When it changes,
            // columns are regenerated before the row update is applied.
            var type = _view.GetItemType();
            if (type != ItemType)
            {
                ItemType = type;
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

        private bool IsGrouping
        {
            get
            {
                // Requires a view. Grouping is on whenever the view has at least one group
                // description.
                return _view.GetGroupDescriptions().Count > 0;
            }
        }

        private int DataItemsOffset { get; set; }

        private void GenerateRows()
        {
            // DataItemsOffset is 1 only when a new row sits at the top. All index translation
            // between grid rows and view indexes relies on it.
            DataItemsOffset = 0;
            List<GridRow> rows;
            if (IsGrouping)
            {
                // if rows were generated before, unsubscribe from group events
                foreach (var gr in Rows.OfType<GridGroupRow>())
                {
                    if (gr.DataItem is ICollectionViewGroup<object, object> g)
                    {
                        g.CollectionChanged -= OnGroupItemsChanged;
                    }
                }

                // generate rows and subscribe from group events
                rows = GenerateRowsFromItems(_view, null).ToList();
                foreach (var gr in rows.OfType<GridGroupRow>())
                {
                    if (gr.DataItem is ICollectionViewGroup<object, object> g)
                    {
                        g.CollectionChanged += OnGroupItemsChanged;
                    }
                }

                Rows.Reset(rows);
            }
            else
            {
                rows = Enumerable.Range(0, _view.Count).Select((index) => new GridBoundRow(_view, index)).Cast<GridRow>().ToList();
                // The new row is offered only in ungrouped mode, when the grid is editable, a
                // position is set and the view accepts inserts.
                if (!IsReadOnly && NewRowPosition != GridNewRowPosition.None && CollectionView.CanInsert(0))
                {
                    DataItemsOffset = NewRowPosition == GridNewRowPosition.Top ? 1 : 0;
                    // Top puts the new row at index 0. Bottom appends it after the last data row.
                    rows.Insert(NewRowPosition == GridNewRowPosition.Top ? 0 : rows.Count, NewRow);
                }
            }

            // if too many rows - load more
            if (CollectionView.CanLoadMoreItems())
            {
                rows.Add(new GridIncrementalLoadingRow());
            }

            Rows.Reset(rows);
        }

        // generate rows for sub groups and items (both data items and sub groups)
        private IEnumerable<GridRow> GenerateRowsFromItems(ICollectionView<object> items, GridGroupRow parentRow)
        {
            for (var index = 0; index < items.Count; index++)
            {
                foreach (var r in GenerateRowsFromItem(items, index, parentRow))
                {
                    yield return r;
                }
            }
        }

        // generate row(s) for sub group or data item
        private IEnumerable<GridRow> GenerateRowsFromItem(ICollectionView<object> items, int index, GridGroupRow parentRow)
        {
            var item = items[index];
            var grp = item as ICollectionViewGroup<object, object>;
            if (grp != null)
            {
                // With GroupRowPosition.None, no header row is created. headerRow stays null, and
                // the children are generated with a null Parent.
                var pos = GroupRowPosition;
                GridGroupRow headerRow = null;
                if (pos != GridGroupRowPosition.None)
                {
                    // create the group row and add to result
                    headerRow = new GridGroupRow(grp, index)
                    {
                        Parent = parentRow
                    };
                }
                if (pos == GridGroupRowPosition.AboveData)
                {
                    yield return headerRow;
                }

                // add sub row
                foreach (var subRow in GenerateRowsFromItems(grp, headerRow))
                {
                    yield return subRow;
                }
                // BelowData emits the header after all of the group's rows, including nested
                // groups.
                if (pos == GridGroupRowPosition.BelowData)
                {
                    yield return headerRow;
                }
            }
            else
            {
                // data items are bound to source data
                yield return new GridBoundRow(items, index)
                {
                    Parent = parentRow
                };
            }
        }

        private void OnGroupItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var parentGroup = sender as ICollectionViewGroup<object, object>;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add: // items where added to group
                    {
                        var parentGroupRow = Rows.FirstOrDefault(r => r.DataItem == parentGroup) as GridGroupRow;
                        var newGroups = e.NewItems.OfType<ICollectionViewGroup<object, object>>().ToList();
                        if (newGroups.Count > 0) // sub-group added to group
                        {
                            for (var i = 0; i < newGroups.Count; i++)
                            {
                                // subgroup rows are inserted after the group-header row or before first row of the same level, which have an greater index
                                var rowsIndex = Rows.OfType<GridGroupRow>().FirstOrDefault(g => g.Level == parentGroupRow.Level + 1 && g.DataIndex == e.NewStartingIndex)?.Index ?? Rows.Count;
                                    
                                // GenerateRowsFromItem is lazy. The subscription loop below and
                                // InsertRange each enumerate it, so each builds its own row
                                // objects from the group.
                                var rows = GenerateRowsFromItem(parentGroup, e.NewStartingIndex + i, parentGroupRow);
                                foreach (var gr in rows.OfType<GridGroupRow>())
                                {
                                    var grp = gr.DataItem as ICollectionViewGroup<object, object>;
                                    if (grp != null)
                                    {
                                        grp.CollectionChanged += OnGroupItemsChanged;
                                    }
                                }
                                Rows.InsertRange(rowsIndex, rows);
                            }
                        }
                        else // data-item was added to group
                        {
                            // update DataIndex of subsequent rows of current root tree
                            foreach (var r in parentGroupRow.GetChildrenRows(true).ToArray())
                            {
                                if (r is GridBoundRow b && b.Parent == parentGroupRow && b.DataIndex >= e.NewStartingIndex)
                                {
                                    b.DataIndex += e.NewItems.Count;
                                }
                            }

                            // add data item row
                            var index = parentGroupRow.Index;
                            for (var i = 0; i < e.NewItems.Count; i++)
                            {
                                var gridBoundRow = new GridBoundRow(parentGroup, e.NewStartingIndex + i)
                                {
                                    Parent = parentGroupRow
                                };
                                // tricky case: sub groups rows are already present, add at index after all sub group rows
                                Rows.Insert(index + 1 + e.NewStartingIndex + i, gridBoundRow);
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        // removed items may be groups or data items
                        var oldGroups = e.OldItems.OfType<ICollectionViewGroup<object, object>>();
                        var oldGroupCount = oldGroups.Count();
                        if (oldGroupCount > 0)
                        {
                            foreach (var subGroup in oldGroups)
                            {
                                // find locate header row for group and tree nodes (child rows with an grater index recursively)
                                var groupRow = Rows.FirstOrDefault(r => r.DataItem == subGroup) as GridGroupRow;
                                // Child rows are removed first and the header last. ToArray
                                // snapshots the children because removing rows changes the
                                // collection being walked.
                                foreach (var r in groupRow.GetChildrenRows(true).ToArray())
                                {
                                    Rows.Remove(r);
                                }
                                Rows.Remove(groupRow);
                            }
                        }
                        else
                        {
                            // removed items are data items
                            var group = sender as ICollectionViewGroup<object, object>;
                            var groupRow = Rows.FirstOrDefault(r => r.DataItem == group) as GridGroupRow;
                            // ToArray is needed here as well because rows are removed while
                            // iterating.
                            foreach (var r in groupRow.GetChildrenRows(true).ToArray())
                            {
                                var gr = r as GridBoundRow;
                                if (gr != null && gr.Parent == groupRow)
                                {
                                    // Rows past the removed block move up by the removed count.
                                    // Rows inside the block, data index in [start, start + count),
                                    // are deleted. For example, removing 2 at 1 deletes indexes 1
                                    // and 2 and turns 3 into 1.
                                    if (gr.DataIndex >= e.OldStartingIndex + e.OldItems.Count)
                                    {
                                        gr.DataIndex -= e.OldItems.Count;
                                    }
                                    else if (gr.DataIndex >= e.OldStartingIndex && gr.DataIndex < e.OldStartingIndex + e.OldItems.Count)
                                    {
                                        Rows.Remove(gr);
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
        }

        private void OnDataItemsAdded(int startingIndex, IList items)
        {
            if (IsGrouping)
            {
                for (var i = 0; i < items.Count; i++)
                {
                    var group = items[i] as ICollectionViewGroup<object, object>;
                    var dataIndex = startingIndex + i;
                    var headerRow = new GridGroupRow(group, dataIndex);
                    // The new group is subscribed here so that later changes to its contents reach
                    // OnGroupItemsChanged. Its child rows are not generated at this point.
                    group.CollectionChanged += OnGroupItemsChanged;
                    var groupRowIndex = 0;
                    if (dataIndex > 0)
                    {
                        // insert group after previous activated group's child rows
                        groupRowIndex = Rows.Skip(DataItemsOffset) // first group starts from
                        .TakeWhile((r) => // count the rows of the preceding groups
                        {
                            var root = GetRootGroup(r);
                            // GetRootGroup walks Parent links up to the level 0 group. A row with
                            // no group ancestor returns null, and that ends TakeWhile.
                            return root != null && root.DataIndex < dataIndex;
                        }).Count();
                    }
                    // A group added at data index 0 goes first, right after any top new row.
                    Rows.Insert(DataItemsOffset + groupRowIndex, headerRow);
                }
            }
            else
            {
                var itemsCount = items.Count;
                // move row references of succeeding data items to next index
                for (var index = DataItemsOffset + startingIndex; index < Rows.Count; index++)
                {
                    if (Rows[index] is GridBoundRow gr && gr.DataIndex != -1)
                    {
                        gr.DataIndex += itemsCount;
                    }
                }
                var rows = new List<GridBoundRow>();

                // add rows
                for (var i = 0; i < items.Count; i++)
                {
                    var row = new GridBoundRow(_view, startingIndex + i);
                    rows.Add(row);
                }
                // The new rows go in after the shift, so their own data indexes (startingIndex +
                // i) are not bumped by the loop above. DataItemsOffset skips a new row placed at
                // the top.
                Rows.InsertRange(DataItemsOffset + startingIndex, rows);
            }
        }

        private GridGroupRow GetRootGroup(GridRow r)
        {
            var g = r as GridGroupRow;
            if (g != null && g.Level == 0)
            {
                return g;
            }
            if (r.Parent == null)
            {
                return null;
            }
            return GetRootGroup(r.Parent);
        }

        private void OnDataItemsRemoved(int startingIndex, IList items)
        {
            if (IsGrouping)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    var groupItem = items[i];
                    var row = Rows.FirstOrDefault(r => r.DataItem == groupItem);
                    // Unsubscribes the removed group so that a detached group no longer drives row
                    // changes in this grid.
                    if (groupItem is INotifyCollectionChanged)
                    {
                        (groupItem as INotifyCollectionChanged).CollectionChanged -= OnGroupItemsChanged;
                    }

                    Rows.Remove(row);
                }
            }
            else
            {
                var itemsCount = items.Count;
                // Only rows after the removed block are renumbered, and the removed rows
                // themselves are then cut out as one range. For example, removing 2 items at 3
                // turns data indexes 5, 6, ... into 3, 4, ...
                for (var index = DataItemsOffset + startingIndex + itemsCount; index < Rows.Count; index++)
                {
                    if (Rows[index] is GridBoundRow gr && gr.DataIndex != -1)
                    {
                        gr.DataIndex -= itemsCount;
                    }
                }
                // The range removal has to come after the renumbering, because the loop addresses
                // rows by their current positions.
                Rows.RemoveRange(DataItemsOffset + startingIndex, itemsCount);
            }
        }

        private void OnDataItemsReplaced(int startingIndex, IList newItems, IList oldItems)
        {
            if (IsGrouping)
            {
                // Replacements with groups rebuild all rows instead of patching the tree in place.
                GenerateRows();
            }
            else
            {
                // Replacing items with the same references is ignored. This avoids recreating rows
                // when the source raises Replace for an in-place update.
                if (!newItems.Cast<object>().SequenceEqual(oldItems.Cast<object>()))
                {
                    var itemsCount = newItems.Count;
                    var rows = new List<GridRow>();
                    for (var i = 0; i < itemsCount; i++)
                    {
                        rows.Add(new GridBoundRow(_view, startingIndex + i));
                    }
                    // Replacement keeps the same count and positions, offset past a top new row.
                    Rows.ReplaceRange(DataItemsOffset + startingIndex, rows);
                }
            }
        }

        private void OnDataItemsMoved(int oldIndex, int newIndex)
        {
            if (IsGrouping)
            {
                // Moves with groups also rebuild all rows.
                GenerateRows();
            }
            else
            {
                var moveDown = newIndex > oldIndex;
                // The moved row takes its new data index before the rows in between are adjusted.
                // The loop below skips oldIndex, so this row is not shifted a second time.
                if (Rows[DataItemsOffset + oldIndex] is GridBoundRow gr)
                {
                    gr.DataIndex = newIndex;
                }

                // Walks the rows strictly between the old and new positions plus the new one,
                // stepping toward the new index. Each of them shifts one slot against the move.
                // For example, moving 2 to 5 makes the items at 3, 4 and 5 become 2, 3 and 4, and
                // moving 5 to 2 makes 2, 3 and 4 become 3, 4 and 5.
                for (var index = moveDown ? oldIndex + 1 : oldIndex - 1; moveDown ? index <= newIndex : index >= newIndex; index += moveDown ? 1 : -1)
                {
                    if (Rows[DataItemsOffset + index] is GridBoundRow rowBetween)
                    {
                        rowBetween.DataIndex += moveDown ? -1 : 1;
                    }
                }
                // The row objects are moved only after every DataIndex is already consistent with
                // the source view, because the Move notification may read them.
                Rows.Move(DataItemsOffset + oldIndex, DataItemsOffset + newIndex);
            }
        }

        private void OnNewRowPositionChanged()
        {
            UpdateNewRowVisibility();
        }

        private void OnNewRowPlaceholderChanged()
        {
            NewRow.Placeholder = NewRowPlaceholder;
        }

        /// <inheritdoc/>
        protected override void OnIsReadOnlyChanged()
        {
            UpdateNewRowVisibility();
        }

        private void UpdateNewRowVisibility()
        {
            if (IsReadOnly)
            {
                // In read-only mode the new row is never shown, so data rows start at 0.
                DataItemsOffset = 0;
                Rows.Remove(NewRow);
            }
            else
            {
                var currentPosition = Rows.IndexOf(NewRow);
                // A bottom position is the last index. When the new row is already present, it
                // counts itself, hence the minus 1. For example, 10 rows with the new row inside
                // gives 9, and 10 rows without it gives 10.
                var newPosition = NewRowPosition == GridNewRowPosition.Top ? 0 : Rows.Count - (currentPosition < 0 ? 0 : 1);
                // The new row is shown only when a position is set and the view allows inserting
                // there. Otherwise it is removed, and the offset returns to 0.
                if (NewRowPosition != GridNewRowPosition.None && CollectionView.CanInsert(newPosition))
                {
                    DataItemsOffset = NewRowPosition == GridNewRowPosition.Top ? 1 : 0;
                    if (currentPosition >= 0)
                    {
                        Rows.Move(currentPosition, newPosition);
                    }
                    else
                    {
                        Rows.Insert(newPosition, NewRow);
                    }
                }
                else
                {
                    DataItemsOffset = 0;
                    Rows.Remove(NewRow);
                }
            }
        }
        #endregion Private Methods

        #region Collection update callbacks

        internal bool CanDragColumn(bool isHeader, int column)
        {
            var col = isHeader ? RowHeaderColumns[column] : Columns[column];
            return col.ActualAllowDragging;
        }

        internal bool CanDropColumn(bool isHeader, int from, int to)
        {
            int from2 = from, to2 = to;
            if (to < from)
            {
                from2 = to;
                to2 = from;
            }
            for (int i = from2; i <= to2; i++)
            {
                var col = isHeader ? RowHeaderColumns[i] : Columns[i];
                if (!col.ActualAllowDragging)
                {
                    return false;
                }
            }
            return true;
        }

        internal bool CanDragRow(bool isHeader, int row)
        {
            bool allowDragging = (isHeader ? ColumnHeaderRows : Rows)[row].ActualAllowDragging;
            // Rows above DataItemsOffset (the top new row) can never be dragged.
            return allowDragging && (isHeader || row >= DataItemsOffset);
        }

        internal bool CanDropRow(bool isHeader, int from, int to)
        {
            int from2 = from, to2 = to;
            if (to < from)
            {
                from2 = to;
                to2 = from;
            }
            // Only bound rows are checked against the data source. Header rows and group rows are
            // checked only against their own dragging flags.
            var moved = Rows[from] as GridBoundRow;
            for (int i = from2; i <= to2; i++)
            {
                var item = isHeader ? ColumnHeaderRows[i] : Rows[i];
                if (!item.ActualAllowDragging)
                {
                    return false;
                }

                if (moved != null && i != from)
                {
                    var passiveBoundRow = item as GridBoundRow;
                    // do not allow to move a group with move/copy operation
                    if (passiveBoundRow == null || passiveBoundRow.CollectionView != moved.CollectionView)
                    {
                        return false;
                    }
                    // do not allow move when data source prohibits the movement
                    if (!passiveBoundRow.CollectionView.CanMove(moved.DataIndex, passiveBoundRow.DataIndex))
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
            // Column moves complete synchronously. The task exists only to match the async drop
            // signature.
            return Task.FromResult(true);
        }

        internal async Task DropRowAsync(bool isHeader, int from, int to)
        {
            if (isHeader)
            {
                ColumnHeaderRows.Move(from, to);
            }
            else
            {
                var movedRow = Rows[from] as GridBoundRow;
                if (movedRow != null)
                {
                    // Grid positions are converted to view positions by removing the top new row
                    // offset. The rows themselves change later, through the view's Move
                    // notification.
                    await movedRow.CollectionView.MoveAsync(from - DataItemsOffset, to - DataItemsOffset);
                }
            }
        }

        private void OnColumnsChanging(object sender, NotifyCollectionChangedEventArgs e)
        {
            var isHeader = sender == RowHeaderColumns;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    BeforeAddingColumns(isHeader, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Move:
                    BeforeMovingColumns(isHeader, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    BeforeRemovingColumns(isHeader, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    BeforeReplacingColumns(isHeader, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    BeforeResetingColumns(isHeader);
                    break;
            }
        }

        private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var isHeader = sender == RowHeaderColumns;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AfterAddingColumns(isHeader, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Move:
                    AfterMovingColumns(isHeader, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    AfterRemovingColumns(isHeader, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    AfterReplacingColumns(isHeader, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    AfterResetingColumns(isHeader);
                    break;
            }
        }

        private void OnRowsChanging(object sender, NotifyCollectionChangedEventArgs e)
        {
            var isHeader = sender == ColumnHeaderRows;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    BeforeAddingRows(isHeader, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Move:
                    BeforeMovingRows(isHeader, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    BeforeRemovingRows(isHeader, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    BeforeReplacingRows(isHeader, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    BeforeResetingRows(isHeader);
                    break;
            }
        }

        private void OnRowsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var isHeader = sender == ColumnHeaderRows;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AfterAddingRows(isHeader, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Move:
                    // The row in edit keeps its index in step with the move before the cursor follows it, so the
                    // cursor's move does not end that row's edit again (a sorted row moved by its own commit).
                    if (!isHeader)
                        _editingRow = RowAfterMove(_editingRow, e.OldStartingIndex, e.NewStartingIndex, e.OldItems.Count);
                    AfterMovingRows(isHeader, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    AfterRemovingRows(isHeader, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    AfterReplacingRows(isHeader, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    AfterResetingRows(isHeader);
                    break;
            }
        }
        #endregion Collection update callbacks

        #region GetCellValue & SetCellValue

        /// <summary>
        /// Gets or sets the cell content of the specified cell.
        /// </summary>
        /// <param name="row">The row index of the cell.</param>
        /// <param name="col">The column index of the cell.</param>
        /// <returns>Returns the cell value.</returns>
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
        /// Gets or sets the cell content of the specified cell.
        /// </summary>
        /// <param name="row">The row containing the cell.</param>
        /// <param name="col">The column containing the cell.</param>
        /// <returns>Returns the cell value.</returns>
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
        /// Gets the content of the specified cell.
        /// </summary>
        /// <param name="range">The cell coordinates.</param>
        /// <returns>Returns the value as an object.</returns>
        public object GetCellValue(GridCellRange range)
        {
            return GetCellValue(GridCellType.Cell, range);
        }

        /// <summary>
        /// Gets the content of the specified cell.
        /// </summary>
        /// <param name="cellType">The type of range cells.</param>
        /// <param name="range">The cell coordinates.</param>
        /// <returns>Returns the value as an object.</returns>
        public object GetCellValue(GridCellType cellType, GridCellRange range)
        {
            var row = GetRow(cellType, range.Row);
            var column = GetColumn(cellType, range.Column);
            return GetCellValue(cellType, row, column);
        }

        /// <summary>
        /// Gets the content of the specified cell.
        /// </summary>
        /// <param name="cellType">The type of range cells.</param>
        /// <param name="row">The cell row.</param>
        /// <param name="column">The cell column.</param>
        /// <returns>Returns the value as an object.</returns>
        public object GetCellValue(GridCellType cellType, GridRow row, GridColumn column)
        {
            return row.GetCellValue(cellType, column);
        }

        /// <summary>
        /// Gets the content of the specified cell.
        /// </summary>
        /// <param name="range">The cell coordinates.</param>
        /// <returns>Returns the value as a string.</returns>
        public string GetCellText(GridCellRange range)
        {
            return GetCellText(GridCellType.Cell, range);
        }

        /// <summary>
        /// Gets the content of the specified cell.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="range">The cell coordinates.</param>
        /// <returns>Returns the value as a string.</returns>
        public string GetCellText(GridCellType cellType, GridCellRange range)
        {
            var row = GetRow(cellType, range.Row);
            var column = GetColumn(cellType, range.Column);
            return GetCellText(cellType, row, column);
        }

        /// <summary>
        /// Gets the content of the specified cell.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="row">The cell row.</param>
        /// <param name="column">The cell column.</param>
        /// <returns>Returns the value as a string.</returns>
        public string GetCellText(GridCellType cellType, GridRow row, GridColumn column)
        {
            return row.GetCellText(cellType, column);
        }

        /// <summary>
        /// Sets the content of the specified cell.
        /// </summary>
        /// <param name="range">The cell coordinates.</param>
        /// <param name="value">The value for cell content.</param>
        public void SetCellValue(GridCellRange range, object value)
        {
            SetCellValue(GridCellType.Cell, range, value);
        }

        /// <summary>
        /// Sets the content of the specified cell.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="range">The cell coordinates.</param>
        /// <param name="value">The value for cell content.</param>
        public void SetCellValue(GridCellType cellType, GridCellRange range, object value)
        {
            foreach (var r in range.Cells)
            {
                var row = GetRow(cellType, r.Row);
                var column = GetColumn(cellType, r.Column);
                SetCellValue(cellType, row, column, value);
            }
        }

        /// <summary>
        /// Sets the content of the specified cell.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="row">The row of cell.</param>
        /// <param name="column">The column of cell.</param>
        /// <param name="value">The value for cell content.</param>
        public void SetCellValue(GridCellType cellType, int row, int column, object value)
        {
            var gridRow = GetRow(cellType, row);
            var gridColumn = GetColumn(cellType, column);
            SetCellValue(cellType, gridRow, gridColumn, value);
        }

        /// <summary>
        /// Sets the content of the specified cell.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="row">The row containing the cell.</param>
        /// <param name="column">The column containing the cell.</param>
        /// <param name="value">The value for cell content.</param>
        public void SetCellValue(GridCellType cellType, GridRow row, GridColumn column, object value)
        {
            row.SetCellValue(cellType, column, value);

            // The refreshed area grows to the merged ranges that contain the cell, so merged
            // neighbours redraw as well.
            var range = ExpandToMergedRanges(cellType, new GridCellRange(row.Index, column.Index));
            Refresh(range.Item1, range.Item2);
        }

        #endregion GetCellValue & SetCellValue

        /// <summary>
        /// Collapses group rows at given level.
        /// </summary>
        /// <param name="level">The level.</param>
        public void CollapseGroups(int level = 0)
        {
            foreach (var r in Rows.OfType<GridGroupRow>())
            {
                // Groups at or below the given level collapse, and shallower groups expand.
                // CollapseGroups(0) collapses everything.
                r.IsCollapsed = r.Level >= level;
            }
        }

        /// <summary>
        /// A converter set by the user wins. Otherwise the built-in converter created in Initialize
        /// formats group headers.
        /// </summary>
        internal IValueConverter ActualGroupHeaderConverter => GroupHeaderConverter ?? DefaultGroupHeaderConverter;
        private IValueConverter DefaultGroupHeaderConverter { get; set; }

        #region AutoSize methods

        /// <summary>
        /// Sizes column to fit its content.
        /// </summary>
        /// <param name="col">Index of column to size.</param>
        /// <param name="header">True for column header panel</param>
        public void AutoSizeColumn(int col, bool header = false)
        {
            AutoSizeColumns(col, col, header);
        }

        /// <summary>
        /// Sizes range of columns to fit its content.
        /// </summary>
        /// <param name="startCol">Index of first column to size.</param>
        /// <param name="endCol">Index of last column to size.</param>
        /// <param name="header">True for column header panel</param>
        public void AutoSizeColumns(int startCol, int endCol, bool header = false)
        {
            // Both ends are clamped into the valid index range.
            if ((header ? RowHeaderColumns : Columns).Count == 0)
            {
                return;
            }
            startCol = MathEx.Between(0, (header ? RowHeaderColumns : Columns).Count - 1, startCol);
            endCol = MathEx.Between(0, (header ? RowHeaderColumns : Columns).Count - 1, endCol);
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
        /// Sizes row to fit its content.
        /// </summary>
        /// <param name="row">Index of row to size.</param>
        /// <param name="header">True for row header panel.</param>
        public void AutoSizeRow(int row, bool header = false)
        {
            AutoSizeRows(row, row, header);
        }

        /// <summary>
        /// Sizes range of rows to fit its content.
        /// </summary>
        /// <param name="startRow">Index of first row to size.</param>
        /// <param name="endRow">Index of last row to size.</param>
        /// <param name="header">True for row header panel.</param>
        public void AutoSizeRows(int startRow, int endRow, bool header = false)
        {
            if ((header ? ColumnHeaderRows : Rows).Count == 0)
            {
                return;
            }
            startRow = MathEx.Between(0, (header ? ColumnHeaderRows : Rows).Count - 1, startRow);
            endRow = MathEx.Between(0, (header ? ColumnHeaderRows : Rows).Count - 1, endRow);
            for (var i = startRow; i <= endRow; i++)
            {
                if (header)
                {
                    ColumnHeaderRows[i].Height = GridLength.Auto;
                }
                else
                {
                    Rows[i].Height = GridLength.Auto;
                }
            }
        }
        #endregion AutoSize methods

        /// <summary>
        /// Clamped so that a frozen count larger than the collection never reaches past the last
        /// column or row.
        /// </summary>
        internal int ActualFrozenColumns { get => Math.Min(FrozenColumns, Columns.Count); }
        internal int ActualFrozenRows { get => Math.Min(FrozenRows, Rows.Count); }

        private void OnRowsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        #region Editing support

        /// <summary>
        /// Starts editing a cell in the specified row.
        /// </summary>
        /// <param name="row">Index of the row that contains the cell to edit.</param>        
        /// <param name="col">Index of the column that contains the cell to edit.</param>
        /// <param name="fullEdit">Whether to select cell text for editing.</param>
        /// <remarks>
        /// If the <see cref="P:AllowEditing"/> property is false, or the <see cref="P:ShowEditor"/> property is false,
        /// this method returns false and the cell does not enter edit mode.
        /// </remarks>
        /// <returns>Returns true if the edit operation starts successfully.</returns>
        public override bool StartEditing(int row, int col, bool fullEdit = true)
        {
            // The synchronous wrapper reports success only when the async start finished without
            // awaiting anything. If any step suspended, it returns false even though editing may
            // still start later.
            var task = StartEditingAsync(row, col, fullEdit);
            if (task.Status != TaskStatus.RanToCompletion)
            {
                return false;
            }
            return task.Result;
        }

        /// <summary>
        /// Starts editing a cell in the specified row.
        /// </summary>
        /// <param name="row">Index of the row that contains the cell to edit.</param>        
        /// <param name="col">Index of the column that contains the cell to edit.</param>
        /// <param name="fullEdit">Whether to select cell text for editing.</param>
        /// <remarks>
        /// If the <see cref="P:AllowEditing"/> property is false, or the <see cref="P:ShowEditor"/> property is false,
        /// this method returns false and the cell does not enter edit mode.
        /// </remarks>
        /// <returns>Returns true if the edit operation starts successfully.</returns>
        public async Task<bool> StartEditingAsync(int row, int col, bool fullEdit = true)
        {
            // Records whether a row edit was already active, so that a failed cell edit only rolls
            // back a row edit that this call started.
            var wasRowEditing = _editingRow >= 0;
            // Committing the row in edit can sort the rows anew: the editor opens where the tapped row went.
            var tapped = row >= 0 && row < Rows.Count ? Rows[row] : null;
            var t = await StartRowEditing(row, col);
            if (!t.Item1)
            {
                return false;
            }
            // StartRowEditing can move the column, so the new row opens on an editable column.
            col = t.Item2;
            var isCellEditing = base.StartEditing(tapped != null ? IndexOfRow(tapped) : row, col, fullEdit);
            if (!wasRowEditing && !isCellEditing)
            { // revert row edit state
                // Cancels the row edit started above without raising a cancellable ending event,
                // because the cell editor never opened.
                await FinishRowEditing(true, false);
            }
            return isCellEditing;
        }

        // A row's index now; a row that the rows' rebuild (a grouped view's commit) replaced is found by its item.
        private int IndexOfRow(GridRow row)
        {
            return row.Index >= 0 || row.DataItem == null ? row.Index : Rows.IndexOf(Rows.FirstOrDefault(r => r.DataItem == row.DataItem));
        }

        internal override async void OnCursorChanged(GridCellRange range)
        {
            base.OnCursorChanged(range);
            // Moving the cursor to another row commits the row being edited. A null range keeps
            // the edit.
            if (_editingRow >= 0 && range != null && range.Row != _editingRow)
            {
                await FinishRowEditing(false);
            }
        }

        internal override bool GetEditingState(GridCellRange range)
        {
            // Column -1 stands for the row header of the row being edited. It reports as editing
            // so that its indicator can be drawn.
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

        private bool IsBusy
        {
            // While a row edit is beginning or finishing, new row edits are refused, so two
            // transitions never overlap.
            get { return _editingRowState == GridRowEditingState.Finishing || _editingRowState == GridRowEditingState.Beginning; }
        }

        private async Task<Tuple<bool, int>> StartRowEditing(int row, int col)
        {
            if (IsReadOnly || IsBusy)
            {
                return new Tuple<bool, int>(false, col);
            }

            // Re-entering the same row is accepted at once, and no second BeginningRowEdit is
            // raised.
            if (_editingRow == row) {
                return new Tuple<bool, int>(true, col);
            }

            // Any other row in edit is committed first. If a RowEditEnding handler cancels, the
            // new row edit is refused. The commit can sort the rows anew, so the tapped row is found
            // again after it.
            var tapped = Rows[row];
            if (!await FinishRowEditing(false) || (row = IndexOfRow(tapped)) < 0)
            {
                return new Tuple<bool, int>(false, col);
            }

            try
            {
                // The semaphore serializes row edit transitions between this method and
                // FinishRowEditing.
                await _editingRowSemaphore.WaitAsync();

                // Checked again after the wait, because another transition may have started this
                // row while this call was waiting.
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
                // A row edit starts for the new row, or for a bound row whose view allows
                // replacing the item and whose cell may be edited. Other rows pass straight
                // through with success and no row edit state.
                if (gridRow == NewRow || (boundRow != null && boundRow.CollectionView.CanReplace(boundRow.DataIndex) && CellFactory.AllowEditing(new GridCellRange(row, col))))
                {
                    // notify row editing event
                    var args = new GridCellEditEventArgs(true, GridCellType.Cell, new GridCellRange(row, -1), null, false);
                    OnBeginningRowEdit(args);
                    if (!args.Cancel)
                    {
                        _editingRow = row;
                        // The state is Beginning while BeginEdit or the new row setup runs. The
                        // row headers are refreshed around it so that they show the transition.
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
                            else if (boundRow.DataItem is System.ComponentModel.IEditableObject o)
                            {
                                o.BeginEdit();
                            }

                            _editingRowState = GridRowEditingState.Editing;
                        }
                        catch
                        {
                            _editingRow = -1;
                            _editingRowState = GridRowEditingState.Normal;
                            return new Tuple<bool, int>(false, col);
                        }
                        for (var i = 0; i < CellFactory.RowHeaderColumnsCount; i++)
                        {
                            Refresh(GridCellType.RowHeader, new GridCellRange(_editingRow, i));
                        }
                    }
                    return new Tuple<bool, int>(!args.Cancel, col);
                }
                return new Tuple<bool, int>(true, col);
            }
            finally
            {
                _editingRowSemaphore.Release();
            }
        }

        /// <summary>
        /// Ends row editing and commits or cancels the changes in response to a user action.
        /// </summary>
        /// <param name="cancelEdits">True to cancel changes; false to commit.</param>
        /// <returns>A bool indicating whether the edit operation was ended.</returns>
        public async Task<bool> FinishRowEditing(bool cancelEdits = false)
        {
            return await FinishRowEditing(cancelEdits, true);
        }

        private async Task<bool> FinishRowEditing(bool cancelEdits, bool cancellable)
        {
            try
            {
                // Any open cell editor is closed before row-level commit or cancel, so the item
                // holds the latest cell value.
                FinishEditing(cancelEdits);

                await _editingRowSemaphore.WaitAsync();

                // Without an active row edit, finishing is a no-op that succeeds.
                if (_editingRow < 0)
                {
                    return true;
                }

                // notify row editing event
                var args = new GridCellEditEventArgs(cancellable, GridCellType.Cell, new GridCellRange(_editingRow, -1), null, cancelEdits);
                OnRowEditEnding(args);
                if (args.Cancel)
                {
                    return false;
                }

                // The row index is kept locally because _editingRow is cleared before the final
                // refresh and the ended event.
                var row = _editingRow;
                _editingRowState = GridRowEditingState.Finishing;
                for (var i = 0; i < CellFactory.RowHeaderColumnsCount; i++)
                {
                    Refresh(GridCellType.RowHeader, new GridCellRange(row, i));
                }
                try
                {
                    var gridRow = Rows[row];
                    var boundRow = gridRow as GridBoundRow;
                    if (gridRow == NewRow)
                    {
                        await FinishNewRow(cancelEdits);
                    }
                    else if (boundRow != null)
                    {
                        if (boundRow.DataItem is System.ComponentModel.IEditableObject o)
                        {
                            if (cancelEdits)
                            {
                                o.CancelEdit();
                            }
                            else
                            {
                                o.EndEdit();
                            }
                        }

                        // After a commit, the item is written back through ReplaceAsync, so views
                        // that track replacement see the change. A cancel skips the write.
                        if (!cancelEdits && boundRow.CollectionView.CanReplace(boundRow.DataIndex))
                        {
                            await boundRow.CollectionView.ReplaceAsync(boundRow.DataIndex, boundRow.DataItem);
                        }
                    }

                    _editingRow = -1;
                    _editingRowState = GridRowEditingState.Normal;
                    for (var i = 0; i < CellFactory.RowHeaderColumnsCount; i++)
                    {
                        Refresh(GridCellType.RowHeader, new GridCellRange(row, i));
                    }
                }
                catch
                {
                    _editingRowState = GridRowEditingState.Editing;
                    for (var i = 0; i < CellFactory.RowHeaderColumnsCount; i++)
                    {
                        Refresh(GridCellType.RowHeader, new GridCellRange(row, i));
                    }
                    return false;
                }

                // notify row editing event
                var ca = new GridCellEditEventArgs(false, GridCellType.Cell, new GridCellRange(row, -1), null, cancelEdits);
                OnRowEditEnded(ca);

                return true;
            }
            finally
            {
                _editingRowSemaphore.Release();
            }
        }

        private void StartNewRow(ref int col)
        {
            // find editable col
            for (var i = 0; i < Columns.Count; i++)
            {
                // Searches up to Columns.Count columns, wrapping around from the requested one,
                // for a column that allows editing the new row. If none does, col ends back at its
                // start.
                if (Columns[col].AllowEditing(NewRow))
                {
                    break;
                }
                col = (col + 1) % Columns.Count;
            }

            // initialize new row data
            // create new data item and assign it to the new row
            var newItem = CollectionView?.GetItemType()?.New();
            NewRow.SetDataItem(newItem);
            Refresh(null,
                new GridCellRange(NewRow.Index, 0, NewRow.Index, Columns.Count - 1));
        }

        private async Task FinishNewRow(bool cancelEdits = false)
        {
            if (!cancelEdits)
            {
                // The item is inserted at the new row's grid index. A non-negative result is the
                // view position, which is shifted by DataItemsOffset to scroll to the inserted
                // row.
                var index = await CollectionView.InsertAsync(NewRow.Index, NewRow.DataItem);
                // if succeeded, scroll the inserted item into view
                if(index >= 0) {
                    ScrollIntoView(DataItemsOffset + index, -1, 8, false);
                }
            }
            // clear the new row
            NewRow.SetDataItem(null);
            Refresh(null,
                new GridCellRange(NewRow.Index, 0, NewRow.Index, Columns.Count - 1));
        }

        internal void DeleteContent(GridCellRange range)
        {
            foreach (var cr in range.Cells)
            {
                if (CellFactory.AllowEditing(cr))
                {
                    SetCellValue(cr, null);
                }
            }
        }

        internal async Task DeleteRows(int row, int row2)
        {
            var canFinishEditing = !IsReadOnly;
            if (canFinishEditing)
            {
                canFinishEditing = await FinishRowEditing(true);
            }
            if (canFinishEditing)
            {
                // Deletes the same index row2 - row + 1 times. Each removal shifts the following
                // rows up into that index.
                for (var i = row; i <= row2; i++)
                {
                    await DeleteRow(row);
                }
            }
        }

        internal async Task DeleteRow(int row)
        {
            var canFinishEditing = !IsReadOnly;
            if (canFinishEditing)
            {
                canFinishEditing = await FinishRowEditing(true);
            }
            // Only bound rows whose view allows removal are deleted, and only after any pending
            // row edit has been cancelled.
            if (canFinishEditing && Rows[row] is GridBoundRow gr && gr.CollectionView != null && gr.CollectionView.CanRemove(gr.DataIndex))
            {
                try
                {
                    // The Finishing state marks the row while the removal is pending, so its
                    // header shows the transition and new row edits are refused.
                    _editingRow = row;
                    _editingRowState = GridRowEditingState.Finishing;
                    for (var i = 0; i < CellFactory.RowHeaderColumnsCount; i++)
                    {
                        Refresh(GridCellType.RowHeader, new GridCellRange(row, i));
                    }
                    await gr.CollectionView.RemoveAsync(gr.DataIndex);
                }
                finally
                {
                    _editingRow = -1;
                    _editingRowState = GridRowEditingState.Normal;
                }
            }
        }
        #endregion Editing support

        internal IEnumerable<GridRow> SelectedRows
        {
            get
            {
                var selection = Selection;
                if (selection == null)
                {
                    yield break;
                }
                for (var i = selection.Row; i <= selection.Row2; i++)
                {
                    yield return Rows[i];
                }
            }
        }
        #region Event handlers

        /// <inheritdoc/>
        protected internal override async void OnCellTapped(GridCellType cellType, GridCellRange range, C1TappedEventArgs te)
        {
            var args = new GridInputEventArgs(true, cellType, range, te);
            OnCellTapped(args);
            if (!args.Cancel)
            {
                if (args.CellType == GridCellType.TopLeft)
                {
                    // select all cells
                    SelectAll();
                    if (Selection != null)
                    {
                        SetCursor(Selection.Row, Selection.Column);
                    }
                }
                else if (args.CellType == GridCellType.ColumnHeader)
                {
                    var col = Columns[args.CellRange.Column];
                    var success = col.ActualAllowSorting;
                    if (success)
                    {
                        // finish editing
                        success = await FinishRowEditing(false);
                    }
                    if (success)
                    {
                        // get alternate sort direction
                        var sortPath = col.ActualSortMemberPath;
                        if (CollectionView.CanSort(sortPath))
                        {
                            var exSort = CollectionView.GetSortDescriptions().FirstOrDefault(sd => sd.SortPath == sortPath);
                            // Tapping an unsorted column, or one sorted descending, sorts
                            // ascending. Tapping an ascending column sorts descending. Only this
                            // one sort description is passed to SortAsync.
                            var dir = exSort == null || exSort.Direction == SortDirection.Descending ? SortDirection.Ascending : SortDirection.Descending;
                            try
                            {
                                await CollectionView.SortAsync(new SortDescription(sortPath, dir));
                                Refresh(GridCellType.ColumnHeader);
                                ShowSelectionMenu(false);
                            }
                            catch
                            {
                                // sorting was cancelled or failed
                            }
                        }
                    }
                }
                else if (args.CellType == GridCellType.RowHeader)
                {
                    if (CellFactory.CellsColumnsCount > 0)
                    {
                        var old = CursorRange;
                        // Keeps the current cursor column when a row header is tapped, and uses
                        // column 0 when there is no cursor.
                        var colForCursor = CursorRange == null ? 0 : CursorRange.Column;
                        // move cursor
                        if (SetCursor(args.CellRange.Row, colForCursor))
                        {
                            // scroll into view row header
                            var headerRange = new GridCellRange(args.CellRange.Row, -1, args.CellRange.Row2, -1);
                            ScrollIntoView(headerRange, 8, false);

                            // select row
                            var sr = new GridCellRange(args.CellRange.Row, 0, args.CellRange.Row2, CellFactory.CellsColumnsCount - 1);
                            // In range selection modes, the row selection expands over merged
                            // cells so that no merged block is cut in half.
                            if (SelectionMode == GridSelectionMode.CellRange || SelectionMode == GridSelectionMode.RowRange)
                            {
                                sr = ExpandToMergedRanges(GridCellType.Cell, sr).Item2;
                            }
                            Select(sr, false);
                            // The selection menu is shown only when the cursor did not move, so a
                            // second tap on the same row opens it.
                            ShowSelectionMenu(CursorRange == old);
                        }
                    }
                }
                else if (args.CellType == GridCellType.Cell)
                {
                    var old = CursorRange;
                    if (SetCursor(args.CellRange.Row, args.CellRange.Column))
                    {
                        var g = Rows[args.CellRange.Row] as GridGroupRow;
                        // With a mouse, a click on a group row toggles the group. A touch on a
                        // group row selects it instead.
                        if (g != null && args.Event.PointerDeviceType == C1PointerDeviceType.Mouse)
                        {
                            g.IsCollapsed = !g.IsCollapsed;
                        }
                        else
                        {
                            // select cell
                            Select(args.CellRange);
                            ShowSelectionMenu(CursorRange == old);
                        }
                    }
                }
            }
        }

        /// <inheritdoc/>
        protected internal override async void OnCellDoubleTapped(GridCellType cellType, GridCellRange range, C1TappedEventArgs te)
        {
            var args = new GridInputEventArgs(true, cellType, range, te);
            OnCellDoubleTapped(args);
            if (!args.Cancel && args.CellType == GridCellType.Cell)
            {
                await StartEditingAsync(args.CellRange.Row, args.CellRange.Column, false);
            }
        }

        /// <inheritdoc/>
        protected internal override void OnCellLongPressed(GridCellType cellType, GridCellRange range, C1TappedEventArgs te)
        {
            var args = new GridInputEventArgs(true, cellType, range, te);
            OnCellLongPressed(args);
            if (!args.Cancel && !args.Cancel && args.CellType == GridCellType.Cell)
            {
                // A long press on an unselected cell moves the cursor and selection there first. A
                // long press inside the selection keeps it.
                if (GetSelectedState(args.CellRange) != GridSelectedState.Selected)
                {// move cursor
                    if (SetCursor(args.CellRange.Row, args.CellRange.Column))
                    {
                        Select(args.CellRange, false);
                    }
                }
                ShowSelectionMenu(true);
             }
        }
        #endregion Event handlers

        #region Refresh support

        /// <inheritdoc/>
        protected internal override bool CanRefresh()
        {
            // Pull-to-refresh needs both the grid setting and a view that supports refreshing.
            return AllowRefreshing && CollectionView.CanRefresh();
        }

        /// <inheritdoc/>
        protected internal override async Task OnRefreshAsync(GridRefreshEventArgs e)
        {
            await base.OnRefreshAsync(e);
            if (!e.Cancel && CollectionView.CanRefresh())
            {
                await CollectionView.RefreshAsync();
            }
        }
        #endregion Refresh support

        #region design time support
        /// <inheritdoc/>
        protected override void LoadDesignTimeData()
        {
            // setup columns
            if (Columns.Count == 0)
            {
                Columns.Add(new GridColumn { Header = "Column 1" });
                Columns.Add(new GridColumn { Header = "Column 2" });
                Columns.Add(new GridColumn { Header = "Column 3" });
            }

            // Ten sample rows are filled for the designer. Per-cell failures are ignored, so one
            // column that cannot hold text does not stop the preview.
            for (var i = 0; i < 10; i++)
            {
                var r = new GridRow();
                foreach (var c in Columns)
                {
                    try
                    {
                        this[r, c] = "Lorem ipsum";
                    }
                    catch
                    {
                    }
                }

                Rows.Add(r);
            }
        }
        #endregion design time support
    }
}
