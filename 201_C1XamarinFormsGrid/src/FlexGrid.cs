using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using C1.CollectionView;
using Xamarin.Forms;
using C1.Xamarin.Forms.Core;
using C1.Xamarin.Forms.Grid.Resources;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Represents a grid control that allows the user to view and edit data with rows and columns.
    /// </summary>
    [C1LicensedControl]
    public partial class FlexGrid : GridBase
    {
        /// <summary>
        /// Default indent per group level. It is used both as the initial ActualTreeIndent and as
        /// TreeIndent's registered default, so the two agree before any change callback has run.
        /// </summary>
        private static readonly double DefaultTreeIndent = 14;

        /// <summary>
        /// Data columns, shared by the Cells and ColumnHeaders panels.
        /// </summary>
        private GridColumnCollection _columns;
        /// <summary>
        /// Data rows, shared by the Cells and RowHeaders panels. This is the only collection whose
        /// PropertyChanged is observed, and it also owns the new row used by the editing code.
        /// </summary>
        private GridContentRowCollection _rows;
        /// <summary>
        /// Row-header columns. Initialize seeds one GridRowHeaderColumn; they are shared by the
        /// RowHeaders and TopLeftCells panels.
        /// </summary>
        private GridColumnCollection _rowHeaderColumns;
        /// <summary>
        /// Column-header rows. Initialize seeds one row that cannot be resized or dragged but can
        /// merge.
        /// </summary>
        private GridRowCollection _columnHeaderRows;
        /// <summary>
        /// View over ItemsSource, or null when no source is set. It is assigned in the changing
        /// callback, so it already exists when the changed callback reads it.
        /// </summary>
        private ICollectionView<object> _view;
        /// <summary>
        /// State of the row reported by GetRowEditingState. It is read together with _editingRow
        /// and _removingRow from the editing part of the class.
        /// </summary>
        private GridRowEditingState _editingRowState;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexGrid"/> class.
        /// </summary>
        public FlexGrid()
        {
            Initialize();
        }

        /// <summary>
        /// The collections must exist before the panels, because each panel pairs one row
        /// collection with one column collection: Cells is Rows by Columns, ColumnHeaders is
        /// ColumnHeaderRows by Columns, RowHeaders is Rows by RowHeaderColumns, and TopLeftCells is
        /// ColumnHeaderRows by RowHeaderColumns.
        /// </summary>
        private void Initialize()
        {
            _columns = new GridColumnCollection(this);
            _rows = new GridContentRowCollection(this);
            _columnHeaderRows = new GridRowCollection(this);
            _rowHeaderColumns = new GridColumnCollection(this);

            // Seeds a single header row, so the column-header and top-left panels have one row to
            // show by default.
            _columnHeaderRows.Add(new GridRow() { AllowResizing = false, AllowDragging = false, AllowMerging = true });
            _rowHeaderColumns.Add(new GridRowHeaderColumn());

            Cells = new GridPanel(this, GridCellType.Cell, Rows, Columns);
            ColumnHeaders = new GridPanel(this, GridCellType.ColumnHeader, ColumnHeaderRows, Columns);
            RowHeaders = new GridPanel(this, GridCellType.RowHeader, Rows, RowHeaderColumns);
            TopLeftCells = new GridPanel(this, GridCellType.TopLeft, ColumnHeaderRows, RowHeaderColumns);
            CellFactory = new GridCellFactory();
            MergeManager = new GridMergeManager();
            KeyboardHandler = new GridKeyboardHandler();
            DefaultGroupHeaderConverter = new GroupHeaderConverter(this);

            // Pull-to-refresh is enabled by default. CanRefresh also requires the view to support
            // refreshing.
            AllowRefreshing = true;

            // Data and header collections share the same pair of handlers. Each handler tells them
            // apart by comparing the sender with RowHeaderColumns or ColumnHeaderRows.
            _columns.CollectionChanging += new NotifyCollectionChangedEventHandler(OnColumnsChanging);
            _columns.CollectionChanged += new NotifyCollectionChangedEventHandler(OnColumnsChanged);

            _rows.CollectionChanging += new NotifyCollectionChangedEventHandler(OnRowsChanging);
            _rows.CollectionChanged += new NotifyCollectionChangedEventHandler(OnRowsChanged);

            _columnHeaderRows.CollectionChanging += new NotifyCollectionChangedEventHandler(OnRowsChanging);
            _columnHeaderRows.CollectionChanged += new NotifyCollectionChangedEventHandler(OnRowsChanged);

            _rowHeaderColumns.CollectionChanging += new NotifyCollectionChangedEventHandler(OnColumnsChanging);
            _rowHeaderColumns.CollectionChanged += new NotifyCollectionChangedEventHandler(OnColumnsChanged);

            // Only the data row collection's property changes are observed. Changes to its default
            // sizes are re-raised as changes to the Actual* height properties.
            _rows.PropertyChanged += OnRowsPropertyChanged;

            // Matches TreeIndent's default. The property's callback only runs when TreeIndent
            // actually changes, so this initial value has to be set here.
            ActualTreeIndent = DefaultTreeIndent;
        }

        /// <summary>
        /// Indent per group level, as last stored by the TreeIndent change callback.
        /// </summary>
        internal double ActualTreeIndent { get; private set; }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the cell factory of the grid.
        /// </summary>
        public new GridCellFactory CellFactory
        {
            // The base class stores a general factory. The as-cast yields null if an object of
            // another factory type was assigned through the base.
            get { return base.CellFactory as GridCellFactory; }
            set { base.CellFactory = value; }
        }

        /// <summary>
        /// Gets or sets the merge manager of the grid.
        /// </summary>
        public new GridMergeManager MergeManager
        {
            get { return base.MergeManager as GridMergeManager; }
            set { base.MergeManager = value; }
        }

        /// <summary>
        /// Same pattern as CellFactory: the base stores the handler, and this property exposes it
        /// as a GridKeyboardHandler, or null if another type was assigned.
        /// </summary>
        internal new GridKeyboardHandler KeyboardHandler
        {
            get { return base.KeyboardHandler as GridKeyboardHandler; }
            set { base.KeyboardHandler = value; }
        }

        /// <summary>
        /// Gets a ICollectionView of the grid's data source.
        /// </summary>
        public ICollectionView<object> CollectionView
        {
            // Null until ItemsSource is set. LoadDesignTimeData passes its sample view straight to
            // the rows and does not set this field.
            get { return _view; }
        }

        /// <summary>
        /// Gets the columns list that represents the columns of the grid.
        /// </summary>
        public GridColumnCollection Columns
        {
            get { return _columns; }
        }

        /// <summary>
        /// Gets the rows list that represents the rows of the grid.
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
        /// Gets a <see cref="GridPanel"/> that contains all the cells of the grid.
        /// </summary>
        public GridPanel Cells { get; private set; }

        /// <summary>
        /// Gets the <see cref="GridPanel"/> that represents ¡rows¡ of column header of the grid.
        /// </summary>
        public GridPanel ColumnHeaders { get; private set; }

        /// <summary>
        /// Gets the <see cref="GridPanel"/> that represents ¡columns¡ of row header of the grid.
        /// </summary>
        public GridPanel RowHeaders { get; private set; }

        /// <summary>
        /// Gets the <see cref="GridPanel"/> that represents the cells displayed in the upper left corner of the grid.
        /// </summary>
        public GridPanel TopLeftCells { get; private set; }

        /// <summary>
        /// Gets or sets the value that determines which source is used to 
        /// generate data in the grid.
        /// </summary>
        public IEnumerable ItemsSource
        {
            // Setting this runs OnItemsSourceChanging before the value is stored and
            // OnItemsSourceChanged after it, through the registration in the static area.
            get { return (IEnumerable)GetValue(FlexGrid.ItemsSourceProperty); }
            set { SetValue(FlexGrid.ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether columns are generated automatically.
        /// </summary>
        public bool AutoGenerateColumns
        {
            get { return (bool)GetValue(FlexGrid.AutoGenerateColumnsProperty); }
            set { SetValue(FlexGrid.AutoGenerateColumnsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum width of the autosized columns.
        /// The <see cref="FlexGrid.MinColumnWidth"/> property can be overridden by the
        /// <see cref="GridColumn.MinWidth"/> of an individual column.
        /// </summary>
        public double MinColumnWidth
        {
            get { return (double)GetValue(FlexGrid.MinColumnWidthProperty); }
            set { SetValue(FlexGrid.MinColumnWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum width of the autosized columns.
        /// The <see cref="FlexGrid.MaxColumnWidth"/> property can be overridden by the
        /// <see cref="GridColumn.MaxWidth"/> of an individual column.
        /// </summary>
        public double MaxColumnWidth
        {
            get { return (double)GetValue(FlexGrid.MaxColumnWidthProperty); }
            set { SetValue(FlexGrid.MaxColumnWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum height of the autosized rows.
        /// The <see cref="FlexGrid.MinRowHeight"/> property can be overridden by the
        /// <see cref="GridRow.MinHeight"/> of an individual row.
        /// </summary>
        public double MinRowHeight
        {
            get { return (double)GetValue(FlexGrid.MinRowHeightProperty); }
            set { SetValue(FlexGrid.MinRowHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum hegith of the autosized rows.
        /// The <see cref="FlexGrid.MaxRowHeight"/> property can be overridden by the
        /// <see cref="GridRow.MaxHeight"/>of an individual row.
        /// </summary>
        public double MaxRowHeight
        {
            get { return (double)GetValue(FlexGrid.MaxRowHeightProperty); }
            set { SetValue(FlexGrid.MaxRowHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default width of the columns in the <see cref="FlexGrid"/>.
        /// </summary>
        public GridLength DefaultColumnWidth
        {
            get { return (GridLength)GetValue(FlexGrid.DefaultColumnWidthProperty); }
            set { SetValue(FlexGrid.DefaultColumnWidthProperty, value); }
        }
        /// <summary>
        /// Mirror of DefaultColumnWidth that only its change callback updates. It starts at the
        /// same value as the registered default, so the two agree until the first change.
        /// </summary>
        internal GridLength ActualDefaultColumnWidth { get; private set; } = new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH);

        /// <summary>
        /// Gets or sets the default height of the rows in the <see cref="FlexGrid"/>.
        /// The default value is <c>GridLength(47)</c>.
        /// </summary>
        public GridLength DefaultRowHeight
        {
            get { return (GridLength)GetValue(FlexGrid.DefaultRowHeightProperty); }
            set { SetValue(FlexGrid.DefaultRowHeightProperty, value); }
        }
        /// <summary>
        /// Mirror of DefaultRowHeight. OnPropertyChanged and OnRowsPropertyChanged raise a change
        /// notice for this name when the source value changes.
        /// </summary>
        internal GridLength ActualDefaultRowHeight { get; private set; } = new GridLength(47);

        /// <summary>
        /// Gets or sets the default height of the Column header's columns in the <see cref="FlexGrid"/>.
        /// The default value is <c>GridLength(47)</c>.
        /// </summary>
        public GridLength DefaultColumnHeaderRowHeight
        {
            get { return (GridLength)GetValue(FlexGrid.DefaultColumnHeaderRowHeightProperty); }
            set { SetValue(FlexGrid.DefaultColumnHeaderRowHeightProperty, value); }
        }

        /// <summary>
        /// Mirror of DefaultColumnHeaderRowHeight. Its change callback invalidates row dimensions,
        /// because header rows are rows.
        /// </summary>
        internal GridLength ActualDefaultColumnHeaderRowHeight { get; private set; } = new GridLength(47);

        /// <summary>
        /// Gets or sets the default width of the rows header's columns in the <see cref="FlexGrid"/>.
        /// The default value is <c>GridLength(47)</c>.
        /// </summary>
        public GridLength DefaultRowHeaderColumnWidth
        {
            get { return (GridLength)GetValue(FlexGrid.DefaultRowHeaderColumnWidthProperty); }
            set { SetValue(FlexGrid.DefaultRowHeaderColumnWidthProperty, value); }
        }
        /// <summary>
        /// Mirror of DefaultRowHeaderColumnWidth. Its change callback invalidates column
        /// dimensions, because row headers are columns.
        /// </summary>
        internal GridLength ActualDefaultRowHeaderColumnWidth { get; private set; } = new GridLength(47);


        /// <summary>
        /// Both minimum mirrors start at zero, matching the defaults of MinColumnWidth and
        /// MinRowHeight.
        /// </summary>
        internal double ActualMinColumnWidth { get; private set; }
        internal double ActualMinRowHeight { get; private set; }

        /// <summary>
        /// Both maximum mirrors start unbounded, matching the PositiveInfinity defaults of
        /// MaxColumnWidth and MaxRowHeight.
        /// </summary>
        internal double ActualMaxColumnWidth { get; private set; } = double.PositiveInfinity;
        internal double ActualMaxRowHeight { get; private set; } = double.PositiveInfinity;

        /// <summary>
        /// Gets or sets the value that determines whether columns, rows or both are autosized.
        /// </summary>
        public GridAutoSizeMode AutoSizeMode
        {
            get
            {
                return (GridAutoSizeMode)GetValue(FlexGrid.AutoSizeModeProperty);
            }
            set
            {
                SetValue(FlexGrid.AutoSizeModeProperty, value);
            }
        }
        /// <summary>
        /// Mirror of AutoSizeMode. Its callback only stores the value and does not invalidate any
        /// layout.
        /// </summary>
        internal GridAutoSizeMode ActualAutoSizeMode { get; private set; } = GridAutoSizeMode.Both;

        /// <summary>
        /// Gets or sets the default height of the row group in the <see cref="FlexGrid"/>.
        /// The default value is <c>GridLength(47)</c>.
        /// </summary>
        public GridLength DefaultGroupRowHeight
        {
            get => (GridLength)GetValue(DefaultGroupRowHeightProperty);
            set => SetValue(DefaultGroupRowHeightProperty, value);
        }

        /// <summary>
        /// Mirror of DefaultGroupRowHeight. The callback for this property refreshes the grid
        /// instead of invalidating row dimensions.
        /// </summary>
        internal GridLength ActualDefaultGroupRowHeight { get; private set; } = new GridLength(47);


        /// <summary>
        /// Gets or sets the value converter that determines how cells are displayed in the
        /// group header row.
        /// </summary>
        public IValueConverter GroupHeaderConverter
        {
            get { return (IValueConverter)GetValue(GroupHeaderConverterProperty); }
            set { SetValue(GroupHeaderConverterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the format string that determines how cells are displayed in
        /// the group header row.
        /// </summary>
        public string GroupHeaderFormat
        {
            get { return (string)GetValue(GroupHeaderFormatProperty); }
            set { SetValue(GroupHeaderFormatProperty, value); }
        }

        /// <summary>
        /// Gets the maximum group level in the grid.
        /// </summary>
        public int MaxGroupLevel
        {
            get
            {
                var t = Rows.OfType<GridGroupRow>();
                // Returns the deepest level among the current group rows, or -1 when there are
                // none. For example, group levels 0, 1 and 1 give 1.
                return t.Count() > 0 ? t.Max(r => r.Level) : -1;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the user can sort a column by clicking the column header. 
        /// </summary>
        public bool AllowSorting
        {
            get { return (bool)GetValue(FlexGrid.AllowSortingProperty); }
            set { SetValue(FlexGrid.AllowSortingProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the grid shows sort marks
        /// on the column headers.
        /// </summary>
        public bool ShowSort
        {
            get { return (bool)GetValue(FlexGrid.ShowSortProperty); }
            set { SetValue(FlexGrid.ShowSortProperty, value); }
        }

        /// <summary>
        /// Gets or sets the indentation offset for each level of a GridGroupRow.
        /// </summary>
        public double TreeIndent
        {
            get { return (double)GetValue(FlexGrid.TreeIndentProperty); }
            set { SetValue(FlexGrid.TreeIndentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color for the Flexgrid's alternating rows.
        /// </summary>
        public Color AlternatingRowBackgroundColor
        {
            get { return (Color)GetValue(FlexGrid.AlternatingRowBackgroundColorProperty); }
            set { SetValue(FlexGrid.AlternatingRowBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text color for the Flexgrid's alternating rows.
        /// </summary>
        public Color AlternatingRowTextColor
        {
            get { return (Color)GetValue(FlexGrid.AlternatingRowTextColorProperty); }
            set { SetValue(FlexGrid.AlternatingRowTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of the group rows.
        /// </summary>
        public Color GroupRowBackgroundColor
        {
            get { return (Color)GetValue(FlexGrid.GroupRowBackgroundColorProperty); }
            set { SetValue(FlexGrid.GroupRowBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text color of the group rows.
        /// </summary>
        public Color GroupRowTextColor
        {
            get { return (Color)GetValue(FlexGrid.GroupRowTextColorProperty); }
            set { SetValue(FlexGrid.GroupRowTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of the new rows.
        /// </summary>
        public Color NewRowBackgroundColor
        {
            get { return (Color)GetValue(FlexGrid.NewRowBackgroundColorProperty); }
            set { SetValue(FlexGrid.NewRowBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text color of the new rows.
        /// </summary>
        public Color NewRowTextColor
        {
            get { return (Color)GetValue(FlexGrid.NewRowTextColorProperty); }
            set { SetValue(FlexGrid.NewRowTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="Font.Size">font size</see> for the group rows.
        /// </summary>
        public double GroupRowFontSize
        {
            get { return (double)GetValue(FlexGrid.GroupRowFontSizeProperty); }
            set { SetValue(FlexGrid.GroupRowFontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="Font.Family">font family</see> for the group rows.
        /// </summary>
        public string GroupRowFontFamily
        {
            get { return (string)GetValue(FlexGrid.GroupRowFontFamilyProperty); }
            set { SetValue(FlexGrid.GroupRowFontFamilyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text <see cref="Font.Attributes">font attributes</see> for the group rows.
        /// </summary>
        public FontAttributes GroupRowFontAttributes
        {
            get { return (FontAttributes)GetValue(FlexGrid.GroupRowFontAttributesProperty); }
            set { SetValue(FlexGrid.GroupRowFontAttributesProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the grid shows an outline bar on the left.
        /// </summary>
        public bool ShowOutlineBar
        {
            get { return (bool)GetValue(FlexGrid.ShowOutlineBarProperty); }
            set { SetValue(FlexGrid.ShowOutlineBarProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="GridGroupRowPosition"/> value that determines where to place group rows.
        /// </summary>
        public GridGroupRowPosition GroupRowPosition
        {
            get { return (GridGroupRowPosition)GetValue(FlexGrid.GroupRowPositionProperty); }
            set { SetValue(FlexGrid.GroupRowPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="GridNewRowPosition"/> value that determines where to insert a new row on grid.
        /// </summary>
        public GridNewRowPosition NewRowPosition
        {
            get { return (GridNewRowPosition)GetValue(FlexGrid.NewRowPositionProperty); }
            set { SetValue(FlexGrid.NewRowPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text that is displayed in new row area.
        /// </summary>
        public string NewRowPlaceholder
        {
            get { return (string)GetValue(FlexGrid.NewRowPlaceholderProperty); }
            set { SetValue(FlexGrid.NewRowPlaceholderProperty, value); }
        }

        /// <summary>
        /// Gets or sets the icon to be displayed in sort indicator if sort direction is asceding.
        /// </summary>
        public C1IconTemplate SortAscendingIconTemplate
        {
            get { return (C1IconTemplate)GetValue(FlexGrid.SortAscendingIconTemplateProperty); }
            set { SetValue(FlexGrid.SortAscendingIconTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the icon to be displayed in sort indicator if sort direction is descending.
        /// </summary>
        public C1IconTemplate SortDescendingIconTemplate
        {
            get { return (C1IconTemplate)GetValue(FlexGrid.SortDescendingIconTemplateProperty); }
            set { SetValue(FlexGrid.SortDescendingIconTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the sort icon position.
        /// </summary>
        public GridSortIconPosition SortIconPosition
        {
            get { return (GridSortIconPosition)GetValue(FlexGrid.SortIconPositionProperty); }
            set { SetValue(FlexGrid.SortIconPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the icon to be displayed in group row's expand/collapse indicator
        /// if group is expanded.
        /// </summary>
        public C1IconTemplate GroupExpandedIconTemplate
        {
            get { return (C1IconTemplate)GetValue(FlexGrid.GroupExpandedIconTemplateProperty); }
            set { SetValue(FlexGrid.GroupExpandedIconTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the icon to be displayed in group row's expand/collapse indicator
        /// if group is collapsed.
        /// </summary>
        public C1IconTemplate GroupCollapsedIconTemplate
        {
            get { return (C1IconTemplate)GetValue(FlexGrid.GroupCollapsedIconTemplateProperty); }
            set { SetValue(FlexGrid.GroupCollapsedIconTemplateProperty, value); }
        }
        /// <summary>
        /// Gets or sets the icon to be displayed in the row header for the row that is being edited, 
        /// and in the cell headers for cells that have been changed, but not yet committed. 
        /// </summary>
        public C1IconTemplate EditIconTemplate
        {
            get { return (C1IconTemplate)GetValue(FlexGrid.EditIconTemplateProperty); }
            set { SetValue(FlexGrid.EditIconTemplateProperty, value); }
        }
        /// <summary>
        /// Gets or sets the icon to be displayed in the row header for the row that is can be used
        /// to add new items.
        /// </summary>
        public C1IconTemplate NewRowIconTemplate
        {
            get { return (C1IconTemplate)GetValue(FlexGrid.NewRowIconTemplateProperty); }
            set { SetValue(FlexGrid.NewRowIconTemplateProperty, value); }
        }

        /// <summary>
        /// Builds a new Style on every get, so changes a caller makes to the returned style do not
        /// affect later calls. It makes headers and grid lines fully visible, uses the header
        /// background for all header-like areas and group rows, selects cell ranges, merges
        /// everything, and shrinks the default sizes to 38.
        /// </summary>
        static public Style ClassicStyle
        {
            get
            {
                var style = new Style(typeof(FlexGrid));

                style.Setters.Add(new Setter { Property = HeadersVisibilityProperty, Value = GridHeadersVisibility.All });
                style.Setters.Add(new Setter { Property = ColumnHeaderGridLinesVisibilityProperty, Value = GridLinesVisibility.All });
                style.Setters.Add(new Setter { Property = RowHeaderGridLinesVisibilityProperty, Value = GridLinesVisibility.All });
                style.Setters.Add(new Setter { Property = TopLeftHeaderGridLinesVisibilityProperty, Value = GridLinesVisibility.All });

                style.Setters.Add(new Setter { Property = ColumnHeaderBackgroundColorProperty, Value = ThemeEx.HeaderBackgroundColor });
                style.Setters.Add(new Setter { Property = RowHeaderBackgroundColorProperty, Value = ThemeEx.HeaderBackgroundColor });
                style.Setters.Add(new Setter { Property = TopLeftCellBackgroundColorProperty, Value = ThemeEx.HeaderBackgroundColor });
                style.Setters.Add(new Setter { Property = GroupRowBackgroundColorProperty, Value = ThemeEx.HeaderBackgroundColor });
                
                style.Setters.Add(new Setter { Property = FrozenLinesColorProperty, Value = ColorEx.FromARGB(255, 155, 155, 155) });

                style.Setters.Add(new Setter { Property = SelectionModeProperty, Value = GridSelectionMode.CellRange });
                style.Setters.Add(new Setter { Property = AllowMergingProperty, Value = GridAllowMerging.All });

                style.Setters.Add(new Setter { Property = GridLinesVisibilityProperty, Value = GridLinesVisibility.All });

                // All four default sizes are set together, so body rows, group rows, header rows
                // and row-header columns stay the same size.
                style.Setters.Add(new Setter { Property = DefaultRowHeightProperty, Value = new GridLength(38) });
                style.Setters.Add(new Setter { Property = DefaultGroupRowHeightProperty, Value = new GridLength(38) });
                style.Setters.Add(new Setter { Property = DefaultColumnHeaderRowHeightProperty, Value = new GridLength(38) });
                style.Setters.Add(new Setter { Property = DefaultRowHeaderColumnWidthProperty, Value = new GridLength(38) });

                style.Setters.Add(new Setter { Property = CellPaddingProperty, Value = ThicknessEx.Create(4, 8) });

                style.Setters.Add(new Setter { Property = SortIconPositionProperty, Value = GridSortIconPosition.Right });
                style.Setters.Add(new Setter { Property = SortAscendingIconTemplateProperty, Value = C1IconTemplate.TriangleNorth });
                style.Setters.Add(new Setter { Property = GroupExpandedIconTemplateProperty, Value = C1IconTemplate.TriangleSouthEast });
                style.Setters.Add(new Setter { Property = GroupCollapsedIconTemplateProperty, Value = C1IconTemplate.TriangleEast });

                return style;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Occurs when the value of the ItemsSource property begins to change.
        /// </summary>
        public event EventHandler ItemsSourceChanging;

        /// <summary>
        /// Occurs after the value of the ItemsSource property changes.
        /// </summary>
        public event EventHandler ItemsSourceChanged;

        /// <summary>
        /// Called from the private OnItemsSourceChanging after the old view is unhooked and before
        /// the new one is built.
        /// </summary>
        internal void OnItemsSourceChanging()
        {
            if (ItemsSourceChanging != null)
            {
                ItemsSourceChanging(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raised last in OnItemsSourceChanged, after the columns are regenerated and the rows have
        /// received the new view.
        /// </summary>
        internal void OnItemsSourceChanged()
        {
            if (ItemsSourceChanged != null)
            {
                ItemsSourceChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Occurs when a AutoGeneratingColumn starts.
        /// </summary>
        public event EventHandler<GridAutoGeneratingColumnEventArgs> AutoGeneratingColumn;
        /// <summary>
        /// Raises the <see cref="AutoGeneratingColumn"/> event.
        /// </summary>
        /// <param name="e">A <see cref="GridAutoGeneratingColumnEventArgs"/> that contains the event data.</param>
        protected void OnAutoGeneratingColumn(GridAutoGeneratingColumnEventArgs e)
        {
            // Handlers can set Cancel, or replace the Column held in the args. GenerateColumns
            // reads both back after this call returns.
            if (AutoGeneratingColumn != null)
            {
                AutoGeneratingColumn(this, e);
            }
        }

        /// <summary>
        /// Occurs when a GroupCollapsedChanging starts.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> GroupCollapsedChanging;
        /// <summary>
        /// Raises the <see cref="GroupCollapsedChanging"/> event.
        /// </summary>
        /// <param name="e">A <see cref="GridCellRangeEventArgs"/> that contains the event data.</param>
        protected internal void OnGroupCollapsedChanging(GridCellRangeEventArgs e)
        {
            // The delegate is copied to a local, so a handler removed between the null check and
            // the call cannot cause a null invocation.
            var evt = GroupCollapsedChanging;
            if (evt != null)
            {
                evt(this, e);
            }
        }

        /// <summary>
        /// Occurs when a GroupCollapsedChanged starts.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> GroupCollapsedChanged;
        /// <summary>
        /// Raises the <see cref="GroupCollapsedChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="GridCellRangeEventArgs"/> that contains the event data.</param>
        protected internal void OnGroupCollapsedChanged(GridCellRangeEventArgs e)
        {
            // Uses the same local-copy pattern as GroupCollapsedChanging.
            var evt = GroupCollapsedChanged;
            if (evt != null)
            {
                evt(this, e);
            }
        }

        /// <summary>
        /// Occurs before a row enters editing mode.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> BeginningRowEdit;
        /// <summary>
        /// Raises the <see cref="BeginningRowEdit"/> event.
        /// </summary>
        /// <param name="e">A <see cref="GridCellEditEventArgs"/> that contains the event data.</param>
        protected void OnBeginningRowEdit(GridCellEditEventArgs e)
        {
            // Handlers can set Cancel. StartRowEditing then does not enter row edit mode and
            // reports failure.
            if (BeginningRowEdit != null)
            {
                BeginningRowEdit(this, e);
            }
        }

        /// <summary>
        /// Occurs when a row lose editing mode before the values are committed.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> RowEditEnding;
        /// <summary>
        /// Raises the <see cref="RowEditEnding"/> event.
        /// </summary>
        /// <param name="e">A <see cref="GridCellEditEventArgs"/> that contains the event data.</param>
        protected void OnRowEditEnding(GridCellEditEventArgs e)
        {
            // Handlers can set Cancel on a cancellable request. FinishRowEditing then returns
            // false and the row stays in edit mode.
            if (RowEditEnding != null)
            {
                RowEditEnding(this, e);
            }
        }

        /// <summary>
        /// Occurs when a row lose editing mode after the values are committed.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> RowEditEnded;
        /// <summary>
        /// Raises the <see cref="RowEditEnded"/> event.
        /// </summary>
        /// <param name="e">A <see cref="GridCellEditEventArgs"/> that contains the event data.</param>
        protected void OnRowEditEnded(GridCellEditEventArgs e)
        {
            // Raised only after the item has been committed or cancelled and the editing state has
            // returned to Normal.
            if (RowEditEnded != null)
            {
                RowEditEnded(this, e);
            }
        }
        #endregion

        #region Internal Method
        /// <summary>
        /// Item type of the current view. OnSourceCollectionChanged compares against it to decide
        /// whether the columns must be rebuilt.
        /// </summary>
        private Type ItemType { get; set; }
        /// <summary>
        /// Reentrancy guard for GenerateColumns. Column changes and AutoGeneratingColumn handlers
        /// run inside it and could otherwise start another generation.
        /// </summary>
        private bool IsAutoGenerating { get; set; }

        /// <summary>
        /// Runs before the new value is stored. It unhooks the old view, raises
        /// ItemsSourceChanging, and then builds the new view. A source that already implements
        /// ICollectionView&lt;object&gt; is used as it is, and any other IEnumerable is wrapped in
        /// a new collection view.
        /// </summary>
        private void OnItemsSourceChanging(IEnumerable oldValue, IEnumerable newValue)
        {
            if (_view != null)
            {
                // Unsubscribing first stops a replaced view from driving column generation on this
                // grid.
                _view.CollectionChanged -= OnSourceCollectionChanged;
            }
            OnItemsSourceChanging();
            if (newValue != null)
            {
                _view = newValue as ICollectionView<object>;
                if (_view == null)
                {
                    _view = new C1CollectionView<object>(newValue);
                }
                // Later collection changes on the view can change its item type, which triggers
                // column regeneration.
                _view.CollectionChanged += OnSourceCollectionChanged;
            }
            else
            {
                _view = null;
            }

            // Columns drop their cached data types, because the new source may hold a different
            // item type.
            foreach (GridColumn column in Columns)
            {
                column.InvalidateDataType();
            }
        }

        /// <summary>
        /// Runs after the value is stored, so GenerateColumns sees the new ItemsSource. The columns
        /// are settled before _rows.SetItemsSource is called.
        /// </summary>
        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (_view != null)
            {
                ItemType = _view.GetItemType();
                GenerateColumns();
            }
            else
            {
                ItemType = null;
                RemoveAutoGeneratedColumns();
            }

            _rows.SetItemsSource(_view);

            OnItemsSourceChanged();
        }

        private void OnAutoGenerateColumnsChanged(bool o, bool n)
        {
            GenerateColumns();
        }

        private void GenerateColumns()
        {
            if (!IsAutoGenerating) // prevent recursion
            {
                IsAutoGenerating = true;
                using (Columns.DisableAnimations())
                {
                    RemoveAutoGeneratedColumns();

                    if (AutoGenerateColumns && ItemsSource != null)
                    {
                        var tempcols = new List<GridColumn>();
                        if (ItemType != null)
                        {
                            // A primitive item type has no properties worth listing, so it gets
                            // one read-only column built without a PropertyInfo.
                            if (ItemType.DataTypeIsPrimitive())
                            {
                                // case when bound to IEnumerable<string> or similar
                                var cc = new GridColumn
                                {
                                    IsReadOnly = true,
                                };
                                var e = new GridAutoGeneratingColumnEventArgs(null, cc);
                                OnAutoGeneratingColumn(e);
                                if (!e.Cancel)
                                {
                                    e.Column.IsAutoGenerated = true;
                                    tempcols.Add(e.Column);
                                }
                            }
                            else
                            {
                                // One candidate column per property returned by GetProperties(),
                                // which lists the type's public properties. Each candidate is
                                // offered to AutoGeneratingColumn in turn.
                                foreach (var pi in ItemType.GetProperties())
                                {
                                    var col = new GridColumn(pi);
                                    var e = new GridAutoGeneratingColumnEventArgs(pi, col);
                                    this.OnAutoGeneratingColumn(e);
                                    if (!e.Cancel)
                                    {
                                        e.Column.IsAutoGenerated = true;
                                        tempcols.Add(e.Column);
                                    }
                                }
                            }
                        }
                        // When ItemType is null nothing is generated, and the empty list adds no
                        // columns.
                        Columns.AddRange(tempcols);
                        
                    }
                }
                IsAutoGenerating = false;
            }
        }

        private void RemoveAutoGeneratedColumns()
        {
            var first = -1;
            var last = -1;
            var cols = Columns.Where(c => c.IsAutoGenerated);
            // ToArray snapshots the matches, because RemoveRange changes the collection that the
            // Where query enumerates.
            foreach (var c in cols.Reverse().ToArray())
            {
                var index = c.Index;

                // An index that is not directly left of the current run starts a new run, so the
                // current run is removed first.
                if (last > -1 && index != first - 1)
                {
                    Columns.RemoveRange(first, last - first + 1);

                    first = -1;
                    last = -1;
                }

                // A fresh run records its right end once, and first then moves left with each
                // column.
                if (last == -1)
                {
                    last = index;
                }

                first = index;
            }

            if (first > -1 && last >= first)
            {
                this.Columns.RemoveRange(first, last - first + 1);
            }
        }

        /// <summary>
        /// Regenerates only when a collection change alters the view's item type, not on every add
        /// or remove.
        /// </summary>
        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var itemT = _view.GetItemType();
            if (itemT != ItemType)
            {
                ItemType = itemT;
                GenerateColumns();
            }
        }

        void OnGroupRowPositionChanged()
        {
            // The row collection repositions the group rows after GroupRowPosition changes.
            _rows.UpdateGroupRowPosition();
        }

        /// <summary>
        /// True when the view has at least one group description.
        /// </summary>
        bool IsGrouping => CollectionView.GetGroupDescriptions().Count > 0;

        void OnNewRowPositionChanged()
        {
            // The row collection decides whether the new row is shown, based on the new position.
            _rows.UpdateNewRowVisibility();
        }

        void OnNewRowPlaceholderChanged()
        {
            // Copies the text onto the new row object owned by the row collection.
            NewRow.Placeholder = NewRowPlaceholder;
        }

        protected override void OnIsReadOnlyChanged()
        {
            // Read-only mode also affects the new row, so its visibility is re-evaluated here.
            _rows.UpdateNewRowVisibility();
        }

        /// <summary>
        /// isHeader selects the row-header columns instead of the data columns, and the index
        /// refers to that collection.
        /// </summary>
        internal bool CanDragColumn(bool isHeader, int column)
        {
            var col = isHeader ? RowHeaderColumns[column] : Columns[column];
            return col.ActualAllowDragging;
        }

        /// <summary>
        /// A drop is allowed only if every column from one end to the other, both ends included,
        /// allows dragging, so a column cannot pass a fixed one. For example, moving from 4 to 1
        /// checks columns 1, 2, 3 and 4.
        /// </summary>
        internal bool CanDropColumn(bool isHeader, int from, int to)
        {
            int left = from, right = to;
            if (to < from)
            {
                left = to; right = from;
            }

            for (int i = left; i <= right; i++)
            {
                var col = isHeader ? RowHeaderColumns[i] : Columns[i];
                if (!col.ActualAllowDragging)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// isHeader selects the column-header rows instead of the data rows.
        /// </summary>
        internal bool CanDragRow(bool isHeader, int row)
        {
            var r = isHeader ? ColumnHeaderRows[row] : Rows[row];
            return r.ActualAllowDragging;
        }

        /// <summary>
        /// Uses the same rule as CanDropColumn for rows: every row in the inclusive span must allow
        /// dragging.
        /// </summary>
        internal bool CanDropRow(bool isHeader, int from, int to)
        {
            int left = from, right = to;
            if (to < from)
            {
                left = to; right = from;
            }

            for (int i = left; i <= right; i++)
            {
                var r = isHeader ? ColumnHeaderRows[i] : Rows[i];
                if (!r.ActualAllowDragging)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The move happens synchronously and an already completed task is returned, so callers can
        /// await it like a real asynchronous drop.
        /// </summary>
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

        /// <summary>
        /// Same as DropColumnAsync, with isHeader choosing the column-header rows.
        /// </summary>
        internal Task DropRowAsync(bool isHeader, int from, int to)
        {
            if (isHeader)
            {
                ColumnHeaderRows.Move(from, to);
            }
            else
            {
                Rows.Move(from, to);
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Translates each change to either column collection into a cell-factory notice before the
        /// change is applied. isHeader marks changes to the row-header columns. Replace and Reset
        /// notices carry no animation flag.
        /// </summary>
        private void OnColumnsChanging(object sender, NotifyCollectionChangedEventArgs e)
        {
            var isHeader = sender == RowHeaderColumns;
            // The collection that raised the event supplies the animation flag, so
            // Columns.DisableAnimations affects only the data columns.
            var cols = sender as GridColumnCollection;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    CellFactory.OnColumnsChanging(GridCellFactoryNotifyChange.CreateAddChange(isHeader, e.NewStartingIndex, e.NewItems.Count, cols.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Move:
                    CellFactory.OnColumnsChanging(GridCellFactoryNotifyChange.CreateMoveChange(isHeader, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count, cols.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    CellFactory.OnColumnsChanging(GridCellFactoryNotifyChange.CreateRemoveChange(isHeader, e.OldStartingIndex, e.OldItems.Count, cols.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Replace:
                    CellFactory.OnColumnsChanging(GridCellFactoryNotifyChange.CreateReplaceChange(isHeader, e.OldStartingIndex, e.OldItems.Count, e.NewItems.Count));
                    break;
                case NotifyCollectionChangedAction.Reset:
                    CellFactory.OnColumnsChanging(GridCellFactoryNotifyChange.CreateResetChange(isHeader));
                    break;
            }
        }

        /// <summary>
        /// Sends the same mapping as OnColumnsChanging after the change, so the cell factory
        /// receives a before and after notice for every change.
        /// </summary>
        private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var isHeader = sender == RowHeaderColumns;
            var cols = sender as GridColumnCollection;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    CellFactory.OnColumnsChanged(GridCellFactoryNotifyChange.CreateAddChange(isHeader, e.NewStartingIndex, e.NewItems.Count, cols.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Move:
                    CellFactory.OnColumnsChanged(GridCellFactoryNotifyChange.CreateMoveChange(isHeader, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count, cols.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    CellFactory.OnColumnsChanged(GridCellFactoryNotifyChange.CreateRemoveChange(isHeader, e.OldStartingIndex, e.OldItems.Count, cols.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Replace:
                    CellFactory.OnColumnsChanged(GridCellFactoryNotifyChange.CreateReplaceChange(isHeader, e.OldStartingIndex, e.OldItems.Count, e.NewItems.Count));
                    break;
                case NotifyCollectionChangedAction.Reset:
                    CellFactory.OnColumnsChanged(GridCellFactoryNotifyChange.CreateResetChange(isHeader));
                    break;
            }
        }

        /// <summary>
        /// Before rows change, notifies the cell factory. If the edited row is about to be removed,
        /// or the collection is reset, it first cancels that row edit without allowing a veto. The
        /// local _rows hides the field and refers to whichever collection raised the event.
        /// </summary>
        private void OnRowsChanging(object sender, NotifyCollectionChangedEventArgs e)
        {
            var isHeader = sender == ColumnHeaderRows;
            var _rows = sender as GridRowCollection;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    CellFactory.OnRowsChanging(GridCellFactoryNotifyChange.CreateAddChange(isHeader, e.NewStartingIndex, e.NewItems.Count, _rows.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Move:
                    CellFactory.OnRowsChanging(GridCellFactoryNotifyChange.CreateMoveChange(isHeader, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count, _rows.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    CellFactory.OnRowsChanging(GridCellFactoryNotifyChange.CreateRemoveChange(isHeader, e.OldStartingIndex, e.OldItems.Count, _rows.AnimationsEnabled));
                    // The check requires the Editing state. For example, removing 3 rows from
                    // index 5 ends an edit on row 5, 6 or 7, but not on row 8.
                    if (_editingRow >= e.OldStartingIndex && _editingRow < e.OldStartingIndex + e.OldItems.Count && _editingRowState == GridRowEditingState.Editing)
                    {
                        // Blocks synchronously on the asynchronous finish, because the collection
                        // change goes ahead as soon as this handler returns.
                        FinishRowEditing(true, false).GetAwaiter().GetResult();
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    CellFactory.OnRowsChanging(GridCellFactoryNotifyChange.CreateReplaceChange(isHeader, e.OldStartingIndex, e.OldItems.Count, e.NewItems.Count));
                    break;
                case NotifyCollectionChangedAction.Reset:
                    CellFactory.OnRowsChanging(GridCellFactoryNotifyChange.CreateResetChange(isHeader));
                    if (_editingRow != -1 && _editingRowState == GridRowEditingState.Editing)
                    {
                        FinishRowEditing(true, false).GetAwaiter().GetResult();
                    }
                    break;
            }
        }

        /// <summary>
        /// After rows change, shifts _editingRow so it still points at the same row, then notifies
        /// the cell factory.
        /// </summary>
        private void OnRowsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var isHeader = sender == ColumnHeaderRows;
            var _rows = sender as GridRowCollection;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // For example, inserting 2 rows at index 3 moves an edited row 3 to 5, while
                    // an edited row 2 stays at 2.
                    if (_editingRow != -1 && _editingRow >= e.NewStartingIndex)
                    {
                        _editingRow += e.NewItems.Count;
                    }
                    CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateAddChange(isHeader, e.NewStartingIndex, e.NewItems.Count, _rows.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Move:
                    // The span from the lower position to the upper position, plus the moved
                    // block, contains every row whose index changes. For example, moving 1 row
                    // from 2 to 5 gives the span 2..5.
                    var moveLeft = Math.Min(e.OldStartingIndex, e.NewStartingIndex);
                    var moveLenth = Math.Abs(e.OldStartingIndex - e.NewStartingIndex) + e.OldItems.Count;
                    // The edited row is inside the moved block, so it travels with the block. In
                    // the example above, row 2 becomes 5.
                    if (_editingRow >= e.OldStartingIndex && _editingRow < e.OldStartingIndex + e.OldItems.Count)
                    {
                        _editingRow += e.NewStartingIndex - e.OldStartingIndex;
                    }
                    else if (_editingRow >= moveLeft && _editingRow < moveLeft + moveLenth)
                    {
                        // The edited row sits between the old and new positions, so it shifts by
                        // the block size against the direction of the move. In the example above,
                        // row 4 becomes 3, and row 6 stays where it is.
                        _editingRow -= e.OldItems.Count * Math.Sign(e.NewStartingIndex - e.OldStartingIndex);
                    }
                    CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateMoveChange(isHeader, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count, _rows.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Only rows after the removed block shift up. For example, removing 2 rows at
                    // index 3 turns an edited row 7 into 5.
                    if (_editingRow >= e.OldStartingIndex + e.OldItems.Count)
                    {
                        _editingRow -= e.OldItems.Count;
                    }
                    CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateRemoveChange(isHeader, e.OldStartingIndex, e.OldItems.Count, _rows.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Replace:
                    CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateReplaceChange(isHeader, e.OldStartingIndex, e.OldItems.Count, e.NewItems.Count));
                    break;
                case NotifyCollectionChangedAction.Reset:
                    CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateResetChange(isHeader));
                    break;
            }
        }

        /// <summary>
        /// Indexer over data cells by index. The setter goes through SetCellValue, so the affected
        /// range is also refreshed.
        /// </summary>
        public object this[int row, int col]
        {
            get { return GetCellValue(new GridCellRange(row, col)); }
            set { SetCellValue(new GridCellRange(row, col), value); }
        }

        public object this[GridRow row, GridColumn col]
        {
            // Indexer over data cells by row and column object, with the same refresh on write.
            get { return GetCellValue(GridCellType.Cell, row, col); }
            set { SetCellValue(GridCellType.Cell, row, col, value); }
        }

        /// <summary>
        /// Data cells and row headers share the data rows. Column headers and the top-left corner
        /// use the column-header rows.
        /// </summary>
        internal GridRow GetRow(GridCellType cellType, int row)
        {
            switch (cellType)
            {
                case GridCellType.Cell:
                case GridCellType.RowHeader:
                    return Rows[row];
            }
            return ColumnHeaderRows[row];
        }

        /// <summary>
        /// Data cells and column headers share the data columns. Row headers and the top-left
        /// corner use the row-header columns.
        /// </summary>
        internal GridColumn GetColumn(GridCellType cellType, int column)
        {
            switch (cellType)
            {
                case GridCellType.Cell:
                case GridCellType.ColumnHeader:
                    return Columns[column];
            }
            return RowHeaderColumns[column];
        }

        public object GetCellValue(GridCellRange range)
        {
            return GetCellValue(GridCellType.Cell, range);
        }

        public object GetCellValue(GridCellType cellType, GridCellRange range)
        {
            // Only the range's top-left cell is read. The other cells of a multi-cell range are
            // ignored.
            var row = GetRow(cellType, range.Row);
            var column = GetColumn(cellType, range.Column);
            return GetCellValue(cellType, row, column);
        }

        public object GetCellValue(GridCellType cellType, GridRow row, GridColumn column)
        {
            // The row object produces the value for the given cell type and column.
            return row.GetCellValue(cellType, column);
        }

        public string GetCellText(GridCellRange range)
        {
            return GetCellText(GridCellType.Cell, range);
        }

        public string GetCellText(GridCellType cellType, GridCellRange range)
        {
            var row = GetRow(cellType, range.Row);
            var column = GetColumn(cellType, range.Column);
            return GetCellText(cellType, row, column);
        }

        /// <summary>
        /// Returns the row's display text, as opposed to the raw value from GetCellValue. The save
        /// code uses this when formatted output is requested.
        /// </summary>
        public string GetCellText(GridCellType cellType, GridRow row, GridColumn column)
        {
            return row.GetCellText(cellType, column);
        }

        public void SetCellValue(GridCellRange range, object value)
        {
            SetCellValue(GridCellType.Cell, range, value);
        }

        /// <summary>
        /// Writes the same value into every cell of the range, with one write and one refresh per
        /// cell.
        /// </summary>
        public void SetCellValue(GridCellType cellType, GridCellRange range, object value)
        {
            foreach (var cr in range.Cells)
            {
                var row = GetRow(cellType, cr.Row);
                var column = GetColumn(cellType, cr.Column);
                SetCellValue(cellType, row, column, value);
            }
        }

        public void SetCellValue(GridCellType cellType, int row, int column, object value)
        {
            var r = GetRow(cellType, row);
            var col = GetColumn(cellType, column);
            SetCellValue(cellType, r, col, value);
        }

        /// <summary>
        /// After writing through the row, refreshes the cell widened to any merged range it belongs
        /// to, so a merged block is redrawn as a whole.
        /// </summary>
        public void SetCellValue(GridCellType cellType, GridRow row, GridColumn column, object value)
        {
            row.SetCellValue(cellType, column, value);
            var range = ExpandToMergedRanges(cellType, new GridCellRange(row.Index, column.Index));
            Refresh(range.Item1, range.Item2);
        }

        /// <summary>
        /// Sets every group row's collapsed state by comparing its level to the argument. For
        /// example, level 1 collapses levels 1 and deeper and expands level 0, and the default of 0
        /// collapses every group.
        /// </summary>
        public void CollapseGroups(int level = 0)
        {
            foreach (var gr in Rows.OfType<GridGroupRow>())
            {
                gr.IsCollapsed = gr.Level >= level;
            }
        }

        /// <summary>
        /// Falls back to the converter built in Initialize when no GroupHeaderConverter is set.
        /// </summary>
        internal IValueConverter ActualGroupHeaderConverter
        {
            get
            {
                return this.GroupHeaderConverter ?? DefaultGroupHeaderConverter;
            }
        }

        IValueConverter DefaultGroupHeaderConverter { get; set; }

        public void AutoSizeColumn(int col, bool header = false)
        {
            AutoSizeColumns(col, col, header);
        }

        /// <summary>
        /// Sets each column in the span to Auto width. The early return prevents MathEx.Between
        /// from being called with an upper bound of -1 on an empty collection. Both bounds go
        /// through MathEx.Between over 0..Count-1, and if startCol ends up greater than endCol the
        /// loop does nothing.
        /// </summary>
        public void AutoSizeColumns(int startCol, int endCol, bool header = false)
        {
            if ((header ? RowHeaderColumns.Count : Columns.Count) == 0)
            {
                return;
            }
            startCol = MathEx.Between(0, (header ? RowHeaderColumns.Count : Columns.Count) - 1, startCol, true);
            endCol = MathEx.Between(0, (header ? RowHeaderColumns.Count : Columns.Count) - 1, endCol, true);
            for (int c = startCol; c <= endCol; c++)
            {
                if (header)
                {
                    RowHeaderColumns[c].Width = GridLength.Auto;
                }
                else
                {
                    Columns[c].Width = GridLength.Auto;
                }
            }
        }

        public void AutoSizeRow(int row, bool header = false)
        {
            AutoSizeRows(row, row, header);
        }

        /// <summary>
        /// Uses the same scheme as AutoSizeColumns for rows, setting Height to Auto on the data
        /// rows or, with header set, on the column-header rows.
        /// </summary>
        public void AutoSizeRows(int startRow, int endRow, bool header = false)
        {
            if ((header ? ColumnHeaderRows.Count : Rows.Count) == 0)
            {
                return;
            }
            startRow = MathEx.Between(0, (header ? ColumnHeaderRows.Count : Rows.Count) - 1, startRow, true);
            endRow = MathEx.Between(0, (header ? ColumnHeaderRows.Count : Rows.Count) - 1, endRow, true);
            for (int c = startRow; c <= endRow; c++)
            {
                if (header)
                {
                    ColumnHeaderRows[c].Height = GridLength.Auto;
                }
                else
                {
                    Rows[c].Height = GridLength.Auto;
                }
            }
        }

        /// <summary>
        /// Caps FrozenColumns at the column count. For example, 5 frozen columns with 3 columns
        /// gives 3.
        /// </summary>
        internal int ActualFrozenColumns
        {
            get
            {
                return Math.Min(FrozenColumns, Columns.Count);
            }
        }

        /// <summary>
        /// Caps FrozenRows at the row count in the same way.
        /// </summary>
        internal int ActualFrozenRows
        {
            get
            {
                return Math.Min(FrozenRows, Rows.Count);
            }
        }



        /// <summary>
        /// Re-raises change notices for the Actual* heights when their source property changes, so
        /// listeners of the Actual* names are told as well.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(DefaultRowHeight))
            {
                OnPropertyChanged(nameof(ActualDefaultRowHeight));
            }

            if (propertyName == nameof(DefaultGroupRowHeight))
            {
                OnPropertyChanged(nameof(ActualDefaultGroupRowHeight));
            }
        }

        /// <summary>
        /// Forwards changes to the row collection's default sizes as notices for the matching
        /// Actual* height properties.
        /// </summary>
        private void OnRowsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(GridRowCollection.DefaultSize))
            {
                OnPropertyChanged(nameof(ActualDefaultRowHeight));
            }

            if (e.PropertyName == nameof(GridRowCollection.DefaultGroupSize))
            {
                OnPropertyChanged(nameof(ActualDefaultGroupRowHeight));
            }
        }
        #endregion

        #region Static Area

        /// <summary>
        /// The third argument wires OnItemsSourceChanged and the fourth wires
        /// OnItemsSourceChanging. The view is built in the latter, so it exists when the former
        /// regenerates the columns.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindablePropertyEx.Register<FlexGrid, IEnumerable>("ItemsSource", null,
            (s, o, n) => s.OnItemsSourceChanged(o, n),
            (s, o, n) => s.OnItemsSourceChanging(o, n));

        /// <summary>
        /// Defaults to true, so columns are generated as soon as a source is set.
        /// </summary>
        public static readonly BindableProperty AutoGenerateColumnsProperty =
            BindablePropertyEx.Register<FlexGrid, bool>("AutoGenerateColumns", true,
            (s, o, n) => s.OnAutoGenerateColumnsChanged(o, n));

        public static readonly BindableProperty GroupHeaderConverterProperty =
            BindablePropertyEx.Register<FlexGrid, IValueConverter>(nameof(GroupHeaderConverter), null,
            (grid, o, n) => { grid.Refresh(); });

        /// <summary>
        /// Default group header text, which shows the group's value and item count. Any change
        /// redraws the grid.
        /// </summary>
        public static readonly BindableProperty GroupHeaderFormatProperty =
            BindablePropertyEx.Register<FlexGrid, string>(nameof(GroupHeaderFormat), "{value} ({count:n0} items)",
            (grid, o, n) => { grid.Refresh(); });

        /// <summary>
        /// Stored without a callback. The column-header tap handler reads each column's
        /// ActualAllowSorting when it decides whether to sort.
        /// </summary>
        public static readonly BindableProperty AllowSortingProperty =
            BindablePropertyEx.Register<FlexGrid, bool>("AllowSorting", true);

        public static readonly BindableProperty ShowSortProperty =
            BindablePropertyEx.Register<FlexGrid, bool>("ShowSort", true,
                (grid, o, n) => { grid.Refresh(); });

        public static readonly BindableProperty ShowOutlineBarProperty =
            BindablePropertyEx.Register<FlexGrid, bool>("ShowOutlineBar", false,
            (grid, o, n) => { grid.Refresh(); });

        /// <summary>
        /// Changes reposition the group rows through the row collection, not just redraw them.
        /// </summary>
        public static readonly BindableProperty GroupRowPositionProperty =
            BindablePropertyEx.Register<FlexGrid, GridGroupRowPosition>("GroupRowPosition", GridGroupRowPosition.AboveData,
            (grid, o, n) => { grid.OnGroupRowPositionChanged(); });

        /// <summary>
        /// Defaults to None. Changes re-evaluate whether the new row is shown.
        /// </summary>
        public static readonly BindableProperty NewRowPositionProperty =
            BindablePropertyEx.Register<FlexGrid, GridNewRowPosition>("NewRowPosition", GridNewRowPosition.None,
            (grid, o, n) => { grid.OnNewRowPositionChanged(); });

        /// <summary>
        /// Changes copy the text straight onto the new row.
        /// </summary>
        public static readonly BindableProperty NewRowPlaceholderProperty =
            BindablePropertyEx.Register<FlexGrid, string>("NewRowPlaceholder", null,
            (grid, o, n) => { grid.OnNewRowPlaceholderChanged(); });

        public static readonly BindableProperty SortAscendingIconTemplateProperty =
            BindablePropertyEx.Register<FlexGrid, C1IconTemplate>("SortAscendingIconTemplate", null,
            (grid, o, n) => { grid.Refresh(); });

        public static readonly BindableProperty SortDescendingIconTemplateProperty =
            BindablePropertyEx.Register<FlexGrid, C1IconTemplate>("SortDescendingIconTemplate", null,
            (grid, o, n) => { grid.Refresh(); });

        public static readonly BindableProperty SortIconPositionProperty =
            BindablePropertyEx.Register<FlexGrid, GridSortIconPosition>("SortIconPosition", GridSortIconPosition.Inline,
            (grid, o, n) => { grid.Refresh(); });

        /// <summary>
        /// Group expanded and collapsed icons, like the sort icons, only need a redraw when they
        /// change.
        /// </summary>
        public static readonly BindableProperty GroupExpandedIconTemplateProperty =
            BindablePropertyEx.Register<FlexGrid, C1IconTemplate>(nameof(GroupExpandedIconTemplate), C1IconTemplate.ChevronDown,
            (s, o, n) => s.Refresh());

        public static readonly BindableProperty GroupCollapsedIconTemplateProperty =
            BindablePropertyEx.Register<FlexGrid, C1IconTemplate>(nameof(GroupCollapsedIconTemplate), null,
            (s, o, n) => s.Refresh());

        /// <summary>
        /// Edit and new-row icons appear in the row headers and only need a redraw when they
        /// change.
        /// </summary>
        public static readonly BindableProperty EditIconTemplateProperty =
            BindablePropertyEx.Register<FlexGrid, C1IconTemplate>(nameof(EditIconTemplate), C1IconTemplate.Edit,
            (s, o, n) => s.Refresh());

        public static readonly BindableProperty NewRowIconTemplateProperty =
            BindablePropertyEx.Register<FlexGrid, C1IconTemplate>(nameof(NewRowIconTemplate), C1IconTemplate.Asterisk,
            (s, o, n) => s.Refresh());

        /// <summary>
        /// Each default-size and min/max callback stores the value in its Actual* mirror before
        /// invalidating all column or row dimensions, so the recomputed sizes read the new value.
        /// </summary>
        public static readonly BindableProperty DefaultColumnWidthProperty =
            BindablePropertyEx.Register<FlexGrid, GridLength>(nameof(DefaultColumnWidth), new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH), (grid, o, n) =>
            {
                grid.ActualDefaultColumnWidth = n;
                grid.InvalidateAllColumnsDimensions();
            });

        public static readonly BindableProperty DefaultRowHeightProperty =
            BindablePropertyEx.Register<FlexGrid, GridLength>(nameof(DefaultRowHeight), new GridLength(47), (grid, o, n) => 
            {
                grid.ActualDefaultRowHeight = n;
                grid.InvalidateAllRowsDimensions();
            });

        public static readonly BindableProperty DefaultRowHeaderColumnWidthProperty =
            BindablePropertyEx.Register<FlexGrid, GridLength>(nameof(DefaultRowHeaderColumnWidth), new GridLength(47), (grid, o, n) =>
            {
                grid.ActualDefaultRowHeaderColumnWidth = n;
                grid.InvalidateAllColumnsDimensions();
            });

        public static readonly BindableProperty DefaultColumnHeaderRowHeightProperty =
            BindablePropertyEx.Register<FlexGrid, GridLength>(nameof(DefaultColumnHeaderRowHeight), new GridLength(47), (grid, o, n) =>
            {
                grid.ActualDefaultColumnHeaderRowHeight = n;
                grid.InvalidateAllRowsDimensions();
            });

        /// <summary>
        /// A minimum of 0 by default leaves autosized columns unconstrained from below.
        /// </summary>
        public static readonly BindableProperty MinColumnWidthProperty =
            BindablePropertyEx.Register<FlexGrid, double>("MinColumnWidth", 0d, (grid, o, n) =>
            {
                grid.ActualMinColumnWidth = n;
                grid.InvalidateAllColumnsDimensions();
            });

        public static readonly BindableProperty MinRowHeightProperty =
            BindablePropertyEx.Register<FlexGrid, double>("MinRowHeight", 0d, (grid, o, n) =>
            {
                grid.ActualMinRowHeight = n;
                grid.InvalidateAllRowsDimensions();
            });

        /// <summary>
        /// PositiveInfinity by default leaves autosized columns unconstrained from above.
        /// </summary>
        public static readonly BindableProperty MaxColumnWidthProperty =
            BindablePropertyEx.Register<FlexGrid, double>("MaxColumnWidth", double.PositiveInfinity, (grid, o, n) =>
            {
                grid.ActualMaxColumnWidth = n;
                grid.InvalidateAllColumnsDimensions();
            });

        public static readonly BindableProperty MaxRowHeightProperty =
            BindablePropertyEx.Register<FlexGrid, double>("MaxRowHeight", double.PositiveInfinity, (grid, o, n) =>
            {
                grid.ActualMaxRowHeight = n;
                grid.InvalidateAllRowsDimensions();
            });

        /// <summary>
        /// Only updates the mirror. Nothing is invalidated when the mode changes.
        /// </summary>
        public static readonly BindableProperty AutoSizeModeProperty =
            BindablePropertyEx.Register<FlexGrid, GridAutoSizeMode>("AutoSizeMode", GridAutoSizeMode.Both,
            (grid, o, n) => grid.ActualAutoSizeMode = n);

        /// <summary>
        /// Stores the indent and redraws the grid, because the indent only affects drawing.
        /// </summary>
        public static readonly BindableProperty TreeIndentProperty =
            BindablePropertyEx.Register<FlexGrid, double>("TreeIndent", DefaultTreeIndent, (grid, o, n) =>
            {
                grid.ActualTreeIndent = n;
                grid.Refresh();
            });

        /// <summary>
        /// The group row background defaults to the shared header background color.
        /// </summary>
        public static readonly BindableProperty GroupRowBackgroundColorProperty =
            BindablePropertyEx.Register<FlexGrid, Color>("GroupRowBackgroundColor", GridBase.DefaultHeaderBackgroundColor,
            (grid, o, n) => { grid.Refresh(); });

        public static readonly BindableProperty GroupRowTextColorProperty =
            BindablePropertyEx.Register<FlexGrid, Color>(nameof(GroupRowTextColor), ThemeEx.ForegroundColor,
            (grid, o, n) => { grid.Refresh(); });

        /// <summary>
        /// ColorEx.Default marks alternating and new-row colors as unset. The HTML export emits
        /// alternating row rules only when one of them differs from it.
        /// </summary>
        public static readonly BindableProperty AlternatingRowBackgroundColorProperty =
            BindablePropertyEx.Register<FlexGrid, Color>(nameof(AlternatingRowBackgroundColor), ColorEx.Default,
            (grid, o, n) => { grid.Refresh(); });

        public static readonly BindableProperty AlternatingRowTextColorProperty =
            BindablePropertyEx.Register<FlexGrid, Color>(nameof(AlternatingRowTextColor), ColorEx.Default,
            (grid, o, n) => { grid.Refresh(); });

        public static readonly BindableProperty NewRowBackgroundColorProperty =
            BindablePropertyEx.Register<FlexGrid, Color>(nameof(NewRowBackgroundColor), ColorEx.Default,
            (grid, o, n) => { grid.Refresh(); });

        public static readonly BindableProperty NewRowTextColorProperty =
            BindablePropertyEx.Register<FlexGrid, Color>(nameof(NewRowTextColor), ColorEx.Default,
            (grid, o, n) => { grid.Refresh(); });

        /// <summary>
        /// NaN by default, marking the size as unset.
        /// </summary>
        public static readonly BindableProperty GroupRowFontSizeProperty =
            BindablePropertyEx.Register<GridBase, double>(nameof(GroupRowFontSize), double.NaN,
            (grid, o, n) => { grid.Refresh(); });

        public static readonly BindableProperty GroupRowFontFamilyProperty =
            BindablePropertyEx.Register<GridBase, string>(nameof(GroupRowFontFamily), null,
            (grid, o, n) => { grid.Refresh(); });

        public static readonly BindableProperty GroupRowFontAttributesProperty =
            BindablePropertyEx.Register<GridBase, FontAttributes>(nameof(GroupRowFontAttributes), FontAttributes.None,
            (grid, o, n) => { grid.Refresh(); });

        /// <summary>
        /// Unlike DefaultRowHeight, this refreshes the grid instead of invalidating row dimensions.
        /// </summary>
        public static readonly BindableProperty DefaultGroupRowHeightProperty =
           BindablePropertyEx.Register<FlexGrid, GridLength>(nameof(DefaultGroupRowHeight), new GridLength(47),
           (grid, o, n) => 
           {
               grid.ActualDefaultGroupRowHeight = n;
               grid.Refresh();
           });
        #endregion
    }
}
