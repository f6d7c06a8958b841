using System.Globalization;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using C1.CollectionView;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using C1.Android.Core;
using C1.Android.Grid.Resources;
using Android.Graphics;
using Android.Content;
using Android.Util;
using Android.Views;

namespace C1.Android.Grid
{
    /// <summary>
    /// Represents a control that displays data in a customizable grid.
    /// </summary>
    [C1LicensedControl]
    public class FlexGrid : GridBase
    {
        #region default values

        /// <summary>
        /// Converted from 14 dips once, when the class is first used, so the device density at that
        /// point fixes the default value of TreeIndentProperty.
        /// </summary>
        private static double DefaultTreeIndent = global::Android.App.Application.Context.ConvertDipsToPixels(14);

        #endregion

        #region dependency property access

        private void SetValue(DependencyProperty dp, object value)
        {
            // The trailing true is passed on every write made through this class. All property
            // setters in this file go through here.
            dp.SetValue((IDependencyObject)this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue((IDependencyObject)this);
        }

        private void ClearValue(DependencyProperty dp)
        {
            dp.ClearValue((IDependencyObject)this);
        }

        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexGrid"/> class.
        /// </summary>
        public FlexGrid(Context context) : this(context, null)
        {
            // empty
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexGrid"/> class.
        /// </summary>
        public FlexGrid(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Collections, panels and factories must exist before any of the property setters
            // below run. Those setters can trigger refreshes that read them.
            Initialize();

            // In the layout editor the colors come from the theme held in ThemeEx rather than from
            // the running app. ThemeEx is given this context first so it can resolve them.
            if (IsInEditMode)
            {
                // use Android colors
                ThemeEx.BackupContext = context;
                BackgroundColor = ThemeEx.BackgroundColor;
                RowBackgroundColor = ThemeEx.BackgroundColor;
                SelectionBackgroundColor = ThemeEx.AccentBackground;
                SelectionTextColor = ThemeEx.AccentForeground;
                SelectionAdornerColor = ThemeEx.EditorBackgroundColor;
                SelectionAdornerBorderColor = ThemeEx.EditorForegroundColor;
                TextColor = ThemeEx.ForegroundColor;
                ColumnHeaderTextColor = ThemeEx.ForegroundColor;
                RowHeaderTextColor = ThemeEx.ForegroundColor;
                GroupRowTextColor = ThemeEx.ForegroundColor;
                EditorBackgroundColor = ThemeEx.EditorBackgroundColor;
                EditorTextColor = ThemeEx.EditorForegroundColor;
            }

            // Without XML attributes (the single-argument constructor), every property keeps its
            // registered default.
            if (attrs != null)
            {
                // The TypedArray must be recycled whatever happens, hence the try/finally around
                // all of the reads.
                var a = Context.Theme.ObtainStyledAttributes(attrs, C1.Android.Grid.Resource.Styleable.FlexGrid, 0, 0);

                try
                {
                    // Design-time fonts are forced to fixed values before the XML typeface is
                    // read, so an explicit typeface attribute below still overrides them.
                    if (ViewEx.IsDesignTime(this))
                    {
                        TextSize = 10;
                        ColumnHeaderTextSize = 10;
                        RowHeaderTextSize = 10;
                        Typeface = Typeface.Default;
                        ColumnHeaderTypeface = Typeface.Default;
                        RowHeaderTypeface = Typeface.Default;
                    }

                    var fontFamily = a.GetString(Resource.Styleable.FlexGrid_c1_fontFamily);
                    var typeface = a.GetInteger(Resource.Styleable.FlexGrid_c1_typeface, -1);
                    var textStyle = a.GetInteger(Resource.Styleable.FlexGrid_c1_textStyle, -1);
                    // A typeface is built only when a family or a typeface enum was given.
                    // textStyle alone does not change the font.
                    if (typeface != -1 || fontFamily != null)
                    {
                        Typeface = GetTypefaceFromAttrs(fontFamily, typeface, textStyle);
                    }

                    // Fallback color passed to every GetColor call below. A color attribute
                    // overrides its property only when GetColor returns something other than this
                    // fallback, so properties the XML leaves out keep their defaults.
                    var _default = new Color();

                    // colors

                    var backgroundColor = a.GetColor(Resource.Styleable.FlexGrid_c1_backgroundColor, _default);

                    if (backgroundColor != _default)
                    {
                        BackgroundColor = backgroundColor;
                    }
                    var textColor = a.GetColor(Resource.Styleable.FlexGrid_c1_textColor, _default);

                    if (textColor != _default)
                    {
                        TextColor = textColor;
                    }
                    var borderColor = a.GetColor(Resource.Styleable.FlexGrid_c1_borderColor, _default);

                    if (borderColor != _default)
                    {
                        BorderColor = borderColor;
                    }
                    var rowBackgroundColor = a.GetColor(Resource.Styleable.FlexGrid_c1_rowBackgroundColor, _default);

                    if (rowBackgroundColor != _default)
                    {
                        RowBackgroundColor = rowBackgroundColor;
                    }
                    var alternatingRowBackgroundColor = a.GetColor(Resource.Styleable.FlexGrid_c1_alternatingRowBackgroundColor, _default);

                    if (alternatingRowBackgroundColor != _default)
                    {
                        AlternatingRowBackgroundColor = alternatingRowBackgroundColor;
                    }
                    var alternatingRowTextColor = a.GetColor(Resource.Styleable.FlexGrid_c1_alternatingRowTextColor, _default);

                    if (alternatingRowTextColor != _default)
                    {
                        AlternatingRowTextColor = alternatingRowTextColor;
                    }
                    var cursorBackgroundColor = a.GetColor(Resource.Styleable.FlexGrid_c1_cursorBackgroundColor, _default);

                    if (cursorBackgroundColor != _default)
                    {
                        CursorBackgroundColor = cursorBackgroundColor;
                    }
                    var cursorTextColor = a.GetColor(Resource.Styleable.FlexGrid_c1_cursorTextColor, _default);

                    if (cursorTextColor != _default)
                    {
                        CursorTextColor = cursorTextColor;
                    }
                    var editorBackgroundColor = a.GetColor(Resource.Styleable.FlexGrid_c1_editorBackgroundColor, _default);

                    if (editorBackgroundColor != _default)
                    {
                        EditorBackgroundColor = editorBackgroundColor;
                    }
                    var editorTextColor = a.GetColor(Resource.Styleable.FlexGrid_c1_editorTextColor, _default);

                    if (editorTextColor != _default)
                    {
                        EditorTextColor = editorTextColor;
                    }
                    var topLeftCellBackgroundColor = a.GetColor(Resource.Styleable.FlexGrid_c1_topLeftCellBackgroundColor, _default);

                    if (topLeftCellBackgroundColor != _default)
                    {
                        TopLeftCellBackgroundColor = topLeftCellBackgroundColor;
                    }
                    var rowHeaderBackgroundColor = a.GetColor(Resource.Styleable.FlexGrid_c1_rowHeaderBackgroundColor, _default);

                    if (rowHeaderBackgroundColor != _default)
                    {
                        RowHeaderBackgroundColor = rowHeaderBackgroundColor;
                    }
                    var rowHeaderTextColor = a.GetColor(Resource.Styleable.FlexGrid_c1_rowHeaderTextColor, _default);

                    if (rowHeaderTextColor != _default)
                    {
                        RowHeaderTextColor = rowHeaderTextColor;
                    }
                    var rowHeaderSelectedBackgroundColor = a.GetColor(Resource.Styleable.FlexGrid_c1_rowHeaderSelectedBackgroundColor, _default);

                    if (rowHeaderSelectedBackgroundColor != _default)
                    {
                        RowHeaderSelectedBackgroundColor = rowHeaderSelectedBackgroundColor;
                    }
                    var gridLinesColor = a.GetColor(Resource.Styleable.FlexGrid_c1_gridLinesColor, _default);

                    if (gridLinesColor != _default)
                    {
                        GridLinesColor = gridLinesColor;
                    }
                    var headerGridLinesColor = a.GetColor(Resource.Styleable.FlexGrid_c1_headerGridLinesColor, _default);

                    if (headerGridLinesColor != _default)
                    {
                        HeaderGridLinesColor = headerGridLinesColor;
                    }
                    var frozenLinesColor = a.GetColor(Resource.Styleable.FlexGrid_c1_frozenLinesColor, _default);

                    if (frozenLinesColor != _default)
                    {
                        FrozenLinesColor = frozenLinesColor;
                    }
                    var selectionBackgroundColor = a.GetColor(Resource.Styleable.FlexGrid_c1_selectionBackgroundColor, _default);

                    if (selectionBackgroundColor != _default)
                    {
                        SelectionBackgroundColor = selectionBackgroundColor;
                    }
                    var columnHeaderSelectedBackgroundColor = a.GetColor(Resource.Styleable.FlexGrid_c1_columnHeaderSelectedBackgroundColor, _default);

                    if (columnHeaderSelectedBackgroundColor != _default)
                    {
                        ColumnHeaderSelectedBackgroundColor = columnHeaderSelectedBackgroundColor;
                    }
                    var columnHeaderBackgroundColor = a.GetColor(Resource.Styleable.FlexGrid_c1_columnHeaderBackgroundColor, _default);

                    if (columnHeaderBackgroundColor != _default)
                    {
                        ColumnHeaderBackgroundColor = columnHeaderBackgroundColor;
                    }
                    var columnHeaderTextColor = a.GetColor(Resource.Styleable.FlexGrid_c1_columnHeaderTextColor, _default);

                    if (columnHeaderTextColor != _default)
                    {
                        ColumnHeaderTextColor = columnHeaderTextColor;
                    }
                    var selectionTextColor = a.GetColor(Resource.Styleable.FlexGrid_c1_selectionTextColor, _default);

                    if (selectionTextColor != _default)
                    {
                        SelectionTextColor = selectionTextColor;
                    }
                    var selectionAdornerColor = a.GetColor(Resource.Styleable.FlexGrid_c1_selectionAdornerColor, _default);

                    if (selectionAdornerColor != _default)
                    {
                        SelectionAdornerColor = selectionAdornerColor;
                    }
                    var selectionAdornerBorderColor = a.GetColor(Resource.Styleable.FlexGrid_c1_selectionAdornerBorderColor, _default);

                    if (selectionAdornerBorderColor != _default)
                    {
                        SelectionAdornerBorderColor = selectionAdornerBorderColor;
                    }

                    // styles

                    SelectionMode = (GridSelectionMode)a.GetInteger(Resource.Styleable.FlexGrid_c1_gridSelectionMode, (int)SelectionModeProperty.DefaultValue);
                    // Enum and boolean attributes always assign, falling back to the registered
                    // default. A missing attribute therefore resets the property to that default
                    // rather than leaving it untouched.
                    HeadersVisibility = (GridHeadersVisibility)a.GetInteger(Resource.Styleable.FlexGrid_c1_headersVisibility, (int)HeadersVisibilityProperty.DefaultValue);
                    GridLinesVisibility = (GridLinesVisibility)a.GetInteger(Resource.Styleable.FlexGrid_c1_gridLinesVisibility, (int)GridLinesVisibilityProperty.DefaultValue);
                    ColumnHeaderGridLinesVisibility = (GridLinesVisibility)a.GetInteger(Resource.Styleable.FlexGrid_c1_columnHeaderGridLinesVisibility, (int)ColumnHeaderGridLinesVisibilityProperty.DefaultValue);
                    RowHeaderGridLinesVisibility = (GridLinesVisibility)a.GetInteger(Resource.Styleable.FlexGrid_c1_rowHeaderGridLinesVisibility, (int)RowHeaderGridLinesVisibilityProperty.DefaultValue);
                    TopLeftHeaderGridLinesVisibility = (GridLinesVisibility)a.GetInteger(Resource.Styleable.FlexGrid_c1_topLeftHeaderGridLinesVisibility, (int)TopLeftHeaderGridLinesVisibilityProperty.DefaultValue);
                    AllowMerging = (GridAllowMerging)a.GetInteger(Resource.Styleable.FlexGrid_c1_allowMerging, (int)AllowMergingProperty.DefaultValue);
                    AutoSizeMode = (GridAutoSizeMode)a.GetInteger(Resource.Styleable.FlexGrid_c1_autoSizeMode, (int)AutoSizeModeProperty.DefaultValue);

                    // -1 marks "attribute absent", because a real dimension is never negative. 0
                    // is still accepted as an explicit size.
                    var defaultRowHeight = a.GetDimensionPixelSize(Resource.Styleable.FlexGrid_c1_defaultRowHeight, -1);
                    if (defaultRowHeight >= 0)
                    {
                        DefaultRowHeight = defaultRowHeight;
                    }
                    var defaultColumnHeaderRowHeight = a.GetDimensionPixelSize(Resource.Styleable.FlexGrid_c1_defaultColumnHeaderRowHeight, -1);
                    if (defaultColumnHeaderRowHeight >= 0)
                    {
                        DefaultColumnHeaderRowHeight = defaultColumnHeaderRowHeight;
                    }
                    var defaultRowHeaderColumnWidth = a.GetDimensionPixelSize(Resource.Styleable.FlexGrid_c1_defaultRowHeaderColumnWidth, -1);
                    if (defaultRowHeaderColumnWidth >= 0)
                    {
                        DefaultRowHeaderColumnWidth = defaultRowHeaderColumnWidth;
                    }
                    var defaultGroupRowHeight = a.GetDimensionPixelSize(Resource.Styleable.FlexGrid_c1_defaultGroupRowHeight, -1);
                    if (defaultGroupRowHeight >= 0)
                    {
                        DefaultGroupRowHeight = defaultGroupRowHeight;
                    }
                    var padding = new C1Thickness();
                    // Padding is written as a thickness string in dips and converted to pixels. A
                    // string that cannot be parsed leaves CellPadding unchanged.
                    if (ThicknessEx.TryParse(a.GetString(Resource.Styleable.FlexGrid_c1_cellPadding), out padding))
                    {
                        CellPadding = Context.ConvertDipsToPixels(padding);
                    }

                    IsReadOnly = a.GetBoolean(Resource.Styleable.FlexGrid_c1_isReadOnly, (bool)IsReadOnlyProperty.DefaultValue);
                    AutoGenerateColumns = a.GetBoolean(Resource.Styleable.FlexGrid_c1_autoGenerateColumns, (bool)AutoGenerateColumnsProperty.DefaultValue);
                    ShowMarquee = a.GetBoolean(Resource.Styleable.FlexGrid_c1_showMarquee, (bool)ShowMarqueeProperty.DefaultValue);
                    ShowOutlineBar = a.GetBoolean(Resource.Styleable.FlexGrid_c1_showOutlineBar, (bool)ShowOutlineBarProperty.DefaultValue);

                    FrozenRows = a.GetInteger(Resource.Styleable.FlexGrid_c1_frozenRows, (int)FrozenRowsProperty.DefaultValue);
                    FrozenColumns = a.GetInteger(Resource.Styleable.FlexGrid_c1_frozenColumns, (int)FrozenColumnsProperty.DefaultValue);

                    NewRowPosition = (GridNewRowPosition)a.GetInteger(Resource.Styleable.FlexGrid_c1_newRowPosition, (int)NewRowPositionProperty.DefaultValue);
                    NewRowPlaceholder = a.GetString(Resource.Styleable.FlexGrid_c1_newRowPlaceholder);

                    var newRowBackgroundColor = a.GetColor(Resource.Styleable.FlexGrid_c1_newRowBackgroundColor, _default);

                    if (newRowBackgroundColor != _default)
                    {
                        NewRowBackgroundColor = newRowBackgroundColor;
                    }
                    var newRowTextColor = a.GetColor(Resource.Styleable.FlexGrid_c1_newRowTextColor, _default);

                    if (newRowTextColor != _default)
                    {
                        NewRowTextColor = newRowTextColor;
                    }
                    var groupRowBackgroundColor = a.GetColor(Resource.Styleable.FlexGrid_c1_groupRowBackgroundColor, _default);

                    if (groupRowBackgroundColor != _default)
                    {
                        GroupRowBackgroundColor = groupRowBackgroundColor;
                    }
                    var groupRowTextColor = a.GetColor(Resource.Styleable.FlexGrid_c1_groupRowTextColor, _default);

                    if (groupRowTextColor != _default)
                    {
                        GroupRowTextColor = groupRowTextColor;
                    }

                    SortIconPosition = (GridSortIconPosition)a.GetInteger(Resource.Styleable.FlexGrid_c1_sortIconPosition, (int)SortIconPositionProperty.DefaultValue);

                    // -1 is the "not set" value for template attributes. Only an id that
                    // C1IconTemplate.TryGet recognises replaces the default template.
                    if (C1IconTemplate.TryGet(a.GetInteger(Resource.Styleable.FlexGrid_c1_sortAscendingIconTemplate, -1), out var sortAscendingIconTemplate))
                    {
                        SortAscendingIconTemplate = sortAscendingIconTemplate;
                    }
                    if (C1IconTemplate.TryGet(a.GetInteger(Resource.Styleable.FlexGrid_c1_groupExpandedIconTemplate, -1), out var groupExpandedIconTemplate))
                    {
                        GroupExpandedIconTemplate = groupExpandedIconTemplate;
                    }
                    if (C1IconTemplate.TryGet(a.GetInteger(Resource.Styleable.FlexGrid_c1_groupCollapsedIconTemplate, -1), out var groupCollapsedIconTemplate))
                    {
                        GroupCollapsedIconTemplate = groupCollapsedIconTemplate;
                    }
                }
                finally
                {
                    // Returns the TypedArray to the framework's pool. It must not be used after
                    // this call.
                    a.Recycle();
                }
            }
        }

        /// <summary>
        /// Builds a Typeface from XML attributes. A font family name takes priority over the
        /// typeface enum. A missing textStyle (-1) is clamped to 0, the normal style.
        /// </summary>
        private Typeface GetTypefaceFromAttrs(string fontFamily, int typeface, int textStyle)
        {
            var style = (TypefaceStyle)Math.Max(0, textStyle);

            if (fontFamily != null)
            {
                return Typeface.Create(fontFamily, style);
            }

            // Any enum value other than 1–3, including the -1 "absent" marker, falls back to the
            // default family.
            switch (typeface)
            {
                case 1:
                    return Typeface.Create(Typeface.SansSerif, style);
                case 2:
                    return Typeface.Create(Typeface.Serif, style);
                case 3:
                    return Typeface.Create(Typeface.Monospace, style);
                default:
                    return Typeface.Create(Typeface.Default, style);
            }
        }

        #region initializing

        // initializes grid
        private void Initialize()
        {
            // Four collections back four panels. Content rows and columns are shared: Cells uses
            // both, ColumnHeaders shares Columns, and RowHeaders shares Rows.
            _columns = new GridColumnCollection(this);
            _rows = new GridContentRowCollection(this);
            _columnHeaderRows = new GridRowCollection(this);
            _rowHeaderColumns = new GridColumnCollection(this);

            // The grid always starts with one column-header row and one row-header column. The
            // header row can be neither resized nor dragged, and it allows merging.
            _columnHeaderRows.Add(new GridRow
            {
                AllowResizing = false,
                AllowDragging = false,
                AllowMerging = true
            });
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
            // Header and content collections share the same handlers. The handlers tell them apart
            // by comparing the sender with RowHeaderColumns or ColumnHeaderRows.
            _columns.CollectionChanging += OnColumnsChanging;
            _columns.CollectionChanged += OnColumnsChanged;

            _rows.CollectionChanging += OnRowsChanging;
            _rows.CollectionChanged += OnRowsChanged;
            _columnHeaderRows.CollectionChanging += OnRowsChanging;
            _columnHeaderRows.CollectionChanged += OnRowsChanged;

            _rowHeaderColumns.CollectionChanging += OnColumnsChanging;
            _rowHeaderColumns.CollectionChanged += OnColumnsChanged;

            _rows.PropertyChanged += OnRowsPropertyChanged;

            // Starts equal to the static default. TreeIndentProperty's change callback replaces it
            // when TreeIndent is set.
            ActualTreeIndent = Context.ConvertDipsToPixels(14);
        }

        /// <summary>
        /// Cached copies of dependency-property values. The change callbacks at the end of the file
        /// keep them current, so layout code can read them without a property lookup.
        /// </summary>
        internal double ActualTreeIndent { get; private set; }

        internal GridLength ActualDefaultColumnWidth { get; private set; } = new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH);

        internal GridLength ActualDefaultRowHeight { get; private set; } = new GridLength(GridRow.DEFAULT_ROW_HEIGHT);

        internal GridLength ActualDefaultColumnHeaderRowHeight { get; private set; } = new GridLength(GridRow.DEFAULT_ROW_HEIGHT);

        internal GridLength ActualDefaultRowHeaderColumnWidth { get; private set; } = new GridLength(GridRow.DEFAULT_ROW_HEIGHT);

        /// <summary>
        /// Gets the actual value of the <see cref="DefaultGroupRowHeight"/> property.
        /// </summary>
        internal GridLength ActualDefaultGroupRowHeight { get; private set; } = new GridLength(GridRow.DEFAULT_ROW_HEIGHT);

        internal double ActualMinColumnWidth { get; private set; }

        internal double ActualMaxColumnWidth { get; private set; } = double.PositiveInfinity;

        internal double ActualMinRowHeight { get; private set; }

        internal double ActualMaxRowHeight { get; private set; } = double.PositiveInfinity;

        internal GridAutoSizeMode ActualAutoSizeMode { get; private set; } = GridAutoSizeMode.Both;

        /// <summary>
        /// Get the grid's cell factory instance.
        /// </summary>
        public new GridCellFactory CellFactory
        {
            // Returns null if a factory of another type was assigned through the base property.
            get { return base.CellFactory as GridCellFactory; }
            set { base.CellFactory = value; }
        }

        /// <summary>
        /// Gets the grid's merge manager instance.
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

        /// <summary>
        /// Gets the view of the data in the grid.
        /// </summary>
        public ICollectionView<object> CollectionView
        {
            get { return _view; }
        }

        /// <summary>
        /// Returns the collection of content columns for this grid.
        /// </summary>
        public GridColumnCollection Columns
        {
            get { return _columns; }
        }

        /// <summary>
        /// Returns the collection of content rows for this grid.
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
        /// Get <see cref="C1.Android.Grid.GridPanel"/> that represents the content cells.
        /// </summary>
        public GridPanel Cells { get; private set; }

        /// <summary>
        /// Get <see cref="C1.Android.Grid.GridPanel"/> that represents the column header cells.
        /// </summary>
        public GridPanel ColumnHeaders { get; private set; }

        /// <summary>
        /// Get <see cref="C1.Android.Grid.GridPanel"/> that represents the row header cells.
        /// </summary>
        public GridPanel RowHeaders { get; private set; }

        /// <summary>
        /// Get <see cref="C1.Android.Grid.GridPanel"/> that represents the content cells in the top-left of the grid above the frozen rows and to the left of the frozen columns.
        /// </summary>
        public GridPanel TopLeftCells { get; private set; }

        /// <summary>
        /// Gets or sets a collection that is used to generate the content of the <see cref="FlexGrid"/>.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets wheter to automatically generate <see cref="GridColumn"/>s for every property in the first item of the <see cref="ItemsSource"/>.
        /// </summary>
        public bool AutoGenerateColumns
        {
            get { return (bool)GetValue(AutoGenerateColumnsProperty); }
            set { SetValue(AutoGenerateColumnsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the minimun width of grid columns.
        /// </summary>
        public double MinColumnWidth
        {
            get { return (double)GetValue(MinColumnWidthProperty); }
            set { SetValue(MinColumnWidthProperty, value); }
        }
        
        /// <summary>
        /// Gets or sets a value indicating the maximum width of grid columns.
        /// </summary>
        public double MaxColumnWidth
        {
            get { return (double)GetValue(MaxColumnWidthProperty); }
            set { SetValue(MaxColumnWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the minimun height of grid rows.
        /// </summary>
        public double MinRowHeight
        {
            get { return (double)GetValue(MinRowHeightProperty); }
            set { SetValue(MinRowHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the maximum height of grid rows.
        /// </summary>
        public double MaxRowHeight
        {
            get { return (double)GetValue(MaxRowHeightProperty); }
            set { SetValue(MaxRowHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default width for columns in the grid.
        /// </summary>
        public GridLength DefaultColumnWidth
        {
            get { return (GridLength)GetValue(DefaultColumnWidthProperty); }
            set { SetValue(DefaultColumnWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default height for rows in the grid.
        /// </summary>
        public GridLength DefaultRowHeight
        {
            get { return (GridLength)GetValue(DefaultRowHeightProperty); }
            set { SetValue(DefaultRowHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default height for column header rows in the grid.
        /// </summary>
        public GridLength DefaultColumnHeaderRowHeight
        {
            get { return (GridLength)GetValue(DefaultColumnHeaderRowHeightProperty); }
            set { SetValue(DefaultColumnHeaderRowHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default width for row header columns in the grid.
        /// </summary>
        public GridLength DefaultRowHeaderColumnWidth
        {
            get { return (GridLength)GetValue(DefaultRowHeaderColumnWidthProperty); }
            set { SetValue(DefaultRowHeaderColumnWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating wheter the width, height, or both of the individual grid rows and columns are adjusted to accommodate their content.
        /// </summary>
        public GridAutoSizeMode AutoSizeMode
        {
            get { return (GridAutoSizeMode)GetValue(AutoSizeModeProperty); }
            set { SetValue(AutoSizeModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the IValueConverter used to format group headers.
        /// </summary>
        public IValueConverter GroupHeaderConverter
        {
            get { return (IValueConverter)GetValue(GroupHeaderConverterProperty); }
            set { SetValue(GroupHeaderConverterProperty, value); }
        }

        /// <summary>
        /// Gets or sets format string used to create group header content. 
        /// It can include any text, plus the {value} and {count} constructs. 
        /// For example, "{value}:&lt;{count} items&gt;"
        /// </summary>
        public String GroupHeaderFormat
        {
            get { return (string)GetValue(GroupHeaderFormatProperty); }
            set { SetValue(GroupHeaderFormatProperty, value); }
        }

        /// <summary>
        /// Gets the deepest nested level of groups.
        /// </summary>
        public int MaxGroupLevel
        {
            // Returns -1 when there are no group rows. Otherwise returns the largest Level found
            // among them.
            get
            {
                var groupRows = Rows.OfType<GridGroupRow>();
                if (groupRows.Count() > 0)
                {
                    return groupRows.Max(r => r.Level);
                }

                return -1;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating wheter the grid provides a UI to sort the <see cref="ItemsSource"/>.
        /// </summary>
        public bool AllowSorting
        {
            get { return (bool)GetValue(AllowSortingProperty); }
            set { SetValue(AllowSortingProperty, value); }
        }
        
        /// <summary>
        /// Gets or sets a value indicating wheter a icon should be displayed in column header rows to indicate which columns are sorted.
        /// </summary>
        public bool ShowSort
        {
            get { return (bool)GetValue(ShowSortProperty); }
            set { SetValue(ShowSortProperty, value); }
        }

        /// <summary>
        /// Gets or sets the indent available by expanding the tree of collapsed <see cref="GridGroupRow"/>s.
        /// </summary>
        public double TreeIndent
        {
            get { return (double)GetValue(TreeIndentProperty); }
            set { SetValue(TreeIndentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of a row in the grid if the row number is even.
        /// </summary>
        public Color? AlternatingRowBackgroundColor
        {
            get { return (Color?)GetValue(AlternatingRowBackgroundColorProperty); }
            set { SetValue(AlternatingRowBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color of text in a row in the grid if the row number is even.
        /// </summary>
        public Color? AlternatingRowTextColor
        {
            get { return (Color?)GetValue(AlternatingRowTextColorProperty); }
            set { SetValue(AlternatingRowTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of a <see cref="GridGroupRow"/>.
        /// </summary>
        public Color? GroupRowBackgroundColor
        {
            get { return (Color?)GetValue(GroupRowBackgroundColorProperty); }
            set { SetValue(GroupRowBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color of text in a <see cref="GridGroupRow"/>.
        /// </summary>
        public Color? GroupRowTextColor
        {
            get { return (Color?)GetValue(GroupRowTextColorProperty); }
            set { SetValue(GroupRowTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of a new row.
        /// </summary>
        public Color? NewRowBackgroundColor
        {
            get { return (Color?)GetValue(NewRowBackgroundColorProperty); }
            set { SetValue(NewRowBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color of text in a new row.
        /// </summary>
        public Color? NewRowTextColor
        {
            get { return (Color?)GetValue(NewRowTextColorProperty); }
            set { SetValue(NewRowTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets text size of the group rows in the grid.
        /// </summary>
        /// <remarks>
        /// This property is in ThemeEx.HeaderTextSize for the theme.
        /// </remarks>
        public float GroupRowTextSize
        {
            get { return (float)GetValue(GroupRowTextSizeProperty); }
            set { SetValue(GroupRowTextSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets typeface of group rows text in the grid.
        /// </summary>
        public Typeface GroupRowTypeface
        {
            get { return (Typeface)GetValue(GroupRowTypefaceProperty); }
            set { SetValue(GroupRowTypefaceProperty, value); }
        }

        /// <summary>
        /// Gets or sets default height for rows in a grid.
        /// </summary>
        public GridLength DefaultGroupRowHeight
        {
            get { return (GridLength)GetValue(DefaultGroupRowHeightProperty); }
            set { SetValue(DefaultGroupRowHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show a visual indication of the levels when grouping columns.
        /// </summary>
        public bool ShowOutlineBar
        {
            get { return (bool)GetValue(ShowOutlineBarProperty); }
            set { SetValue(ShowOutlineBarProperty, value); }
        }

        /// <summary>
        /// Gets or sets where to show group rows when grouping is enabled in a grid.
        /// </summary>
        public GridGroupRowPosition GroupRowPosition
        {
            get { return (GridGroupRowPosition)GetValue(GroupRowPositionProperty); }
            set { SetValue(GroupRowPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating where the new row template displays when user is allowed to add new rows.
        /// </summary>
        public GridNewRowPosition NewRowPosition
        {
            get { return (GridNewRowPosition)GetValue(NewRowPositionProperty); }
            set { SetValue(NewRowPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets a placeholder value to show on the new row template until the user enters a value.
        /// </summary>
        public string NewRowPlaceholder
        {
            get { return (string)GetValue(NewRowPlaceholderProperty); }
            set { SetValue(NewRowPlaceholderProperty, value); }
        }

        /// <summary>
        /// Gets or sets the ascending sort icon template.
        /// </summary>
        public C1IconTemplate SortAscendingIconTemplate
        {
            get { return (C1IconTemplate)GetValue(SortAscendingIconTemplateProperty); }
            set { SetValue(SortAscendingIconTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the descending sort icon template.
        /// </summary>
        public C1IconTemplate SortDescendingIconTemplate
        {
            get { return (C1IconTemplate)GetValue(SortDescendingIconTemplateProperty); }
            set { SetValue(SortDescendingIconTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating wheter the sorting arrow should be displayed next to the text of the columnheader, or it should be displayed to the far right end of column headers (where filter button will appear when available).
        /// </summary>
        public GridSortIconPosition SortIconPosition
        {
            get { return (GridSortIconPosition)GetValue(SortIconPositionProperty); }
            set { SetValue(SortIconPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the expand icon template.
        /// </summary>
        public C1IconTemplate GroupExpandedIconTemplate
        {
            get { return (C1IconTemplate)GetValue(GroupExpandedIconTemplateProperty); }
            set { SetValue(GroupExpandedIconTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the collapse icon template.
        /// </summary>
        public C1IconTemplate GroupCollapsedIconTemplate
        {
            get { return (C1IconTemplate)GetValue(GroupCollapsedIconTemplateProperty); }
            set { SetValue(GroupCollapsedIconTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the edit icon template.
        /// </summary>
        public C1IconTemplate EditIconTemplate
        {
            get { return (C1IconTemplate)GetValue(EditIconTemplateProperty); }
            set { SetValue(EditIconTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the new row icon template.
        /// It is shown in the row header for the new row template.
        /// </summary>
        public C1IconTemplate NewRowIconTemplate
        {
            get { return (C1IconTemplate)GetValue(NewRowIconTemplateProperty); }
            set { SetValue(NewRowIconTemplateProperty, value); }
        }

        #endregion

        #region events

        /// <summary>
        /// Raised when a new column has been created when <see cref="AutoGenerateColumns"/> is true.
        /// It allows users to cancel column generation or customize <see cref="GridAutoGeneratingColumnEventArgs.Column"/> before it is added to the <see cref="Columns"/> property. 
        /// </summary>
        public event EventHandler<GridAutoGeneratingColumnEventArgs> AutoGeneratingColumn;

        /// <summary>
        /// Raised before the <see cref="FlexGrid"/> rebinds to a new <see cref="ItemsSource"/>.
        /// </summary>
        public event EventHandler ItemsSourceChanging;

        /// <summary>
        /// Raised after the <see cref="FlexGrid"/> rebinds to a new <see cref="ItemsSource"/>.
        /// </summary>
        public event EventHandler ItemsSourceChanged;

        /// <summary>
        /// Raised before a group's collapsed state changes.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> GroupCollapsedChanging;

        /// <summary>
        /// Raised after a group's collapsed state has changed.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> GroupCollapsedChanged;

        /// <summary>
        /// Raised before a row edit begins.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> BeginningRowEdit;

        /// <summary>
        /// Raised when a row edit is ending.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> RowEditEnding;

        /// <summary>
        /// Raised when a row edit is ended.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> RowEditEnded;

        /// <summary>
        /// Raised when this <see cref="ItemsSource"/> is changing.
        /// </summary>
        private void OnItemsSourceChanging()
        {
            ItemsSourceChanging?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Raised when <see cref="ItemsSource"/> is changed.
        /// </summary>
        private void OnItemsSourceChanged()
        {
            ItemsSourceChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Raises the <see cref="AutoGeneratingColumn"/> event with data about the property corresponding to the column being generated.
        /// </summary>
        /// <param name="e">The event data to report.</param>
        protected void OnAutoGeneratingColumn(GridAutoGeneratingColumnEventArgs e)
        {
            AutoGeneratingColumn?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="GroupCollapsedChanging"/> event.
        /// </summary>
        /// <param name="e">The event data to report.</param>
        protected internal void OnGroupCollapsedChanging(GridCellRangeEventArgs e)
        {
            GroupCollapsedChanging?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="GroupCollapsedChanged"/> event.
        /// </summary>
        /// <param name="e">The event data to report.</param>
        protected internal void OnGroupCollapsedChanged(GridCellRangeEventArgs e)
        {
            GroupCollapsedChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="BeginningRowEdit"/> event.
        /// </summary>
        /// <param name="e">The event data to report.</param>
        protected void OnBeginningRowEdit(GridCellEditEventArgs e)
        {
            BeginningRowEdit?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="RowEditEnding"/> event.
        /// </summary>
        /// <param name="e">The event data to report.</param>
        protected void OnRowEditEnding(GridCellEditEventArgs e)
        {
            RowEditEnding?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="RowEditEnded"/> event.
        /// </summary>
        /// <param name="e">The event data to report.</param>
        protected void OnRowEditEnded(GridCellEditEventArgs e)
        {
            RowEditEnded?.Invoke(this, e);
        }

        #endregion

        #region private

        // ** private fields 

        private GridColumnCollection _columns;
        private GridContentRowCollection _rows;
        private GridColumnCollection _rowHeaderColumns;
        private GridRowCollection _columnHeaderRows;
        private ICollectionView<object> _view;
        private int _editingRow = -1;
        private int _removingRow = -1;
        private GridRowEditingState _editingRowState;
        /// <summary>
        /// Capacity 1, so only one row-edit start or finish runs at a time. Every WaitAsync on it
        /// is paired with a Release in a finally block.
        /// </summary>
        private SemaphoreSlim _editingRowSemaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Element type reported by the collection view. GenerateColumns uses it to decide which
        /// columns to create.
        /// </summary>
        private Type ItemType { get; set; }

        /// <summary>
        /// Reentrancy guard. Adding columns raises events that could call GenerateColumns again
        /// while it is running.
        /// </summary>
        private bool IsAutoGenerating { get; set; }

        // ** item source

        // ItemsSource property changing
        private void OnItemsSourceChanging(IEnumerable oldValue, IEnumerable newValue)
        {
            // unwire collection changed
            if (_view != null)
            {
                _view.CollectionChanged -= OnSourceCollectionChanged;
            }

            // signal changing
            OnItemsSourceChanging();

            // set collection view
            if (newValue != null)
            {
                // An ICollectionView is used as is. Any other IEnumerable is wrapped in a new
                // C1CollectionView.
                _view = newValue as ICollectionView<object>;
                if (_view == null)
                {
                    _view = new C1CollectionView<object>(newValue);
                }

                // wire new collection changed
                _view.CollectionChanged += OnSourceCollectionChanged;
            }
            else
            {
                _view = null;
            }

            // invalidate columns data type
            foreach (var col in Columns)
            {
                // Each column's cached data type belongs to the old source and must be worked out
                // again.
                col.InvalidateDataType();
            }
        }

        // ItemsSourceProperty changed
        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            // get item type and init columns
            if (_view != null)
            {
                // ItemType has to be set before GenerateColumns, which reads it. Rows are bound
                // only afterwards, so cells are created against the final column set.
                ItemType = _view.GetItemType();
                GenerateColumns();
            }
            else
            {
                ItemType = null;
                RemoveAutoGeneratedColumns();
            }

            // bind rows to collection view
            _rows.SetItemsSource(_view);

            // update refresh control
            UpdateRefreshControl();

            // notify
            OnItemsSourceChanged();
        }

        // AutoGenerateColumns property changed
        private void OnAutoGenerateColumnsChanged(bool o, bool n)
        {
            GenerateColumns();
        }

        // creates columns for data properties
        private void GenerateColumns()
        {
            // Does nothing when called from inside itself.
            if (!IsAutoGenerating)
            {
                IsAutoGenerating = true;
                // Removal and addition run with animations off, so a rebind does not animate every
                // column.
                using (Columns.DisableAnimations())
                {
                    // remove previously generated columns
                    RemoveAutoGeneratedColumns();

                    // generate columns
                    if (AutoGenerateColumns && ItemsSource != null)
                    {
                        // create list for new columns
                        var cols = new List<GridColumn>();

                        // add ones corresponding to public properties in T
                        if (ItemType != null)
                        {
                            // A primitive item type has no properties to map, so it gets a single
                            // read-only column with no PropertyInfo.
                            if (ItemType.DataTypeIsPrimitive())
                            {
                                var col = new GridColumn { IsReadOnly = true };
                                // Handlers of AutoGeneratingColumn may cancel the column or
                                // replace e.Column. Whatever column is left in the args is the one
                                // added.
                                var e = new GridAutoGeneratingColumnEventArgs(null, col);
                                OnAutoGeneratingColumn(e);
                                if (!e.Cancel)
                                {
                                    // The flag is set after the event so that a replacement column
                                    // is also marked. RemoveAutoGeneratedColumns relies on this
                                    // mark.
                                    e.Column.IsAutoGenerated = true;
                                    cols.Add(e.Column);
                                }
                            }
                            else
                            {
                                foreach (var prop in ItemType.GetProperties())
                                {
                                    var col = new GridColumn(prop);
                                    var e = new GridAutoGeneratingColumnEventArgs(prop, col);
                                    OnAutoGeneratingColumn(e);
                                    if (!e.Cancel)
                                    {
                                        e.Column.IsAutoGenerated = true;
                                        cols.Add(e.Column);
                                    }
                                }
                            }
                        }

                        // add columns to the end of the list
                        Columns.AddRange(cols);
                    }
                }
                // Not in a finally block. If an exception escapes above, the flag stays true and
                // later calls do nothing.
                IsAutoGenerating = false;
            }
        }

        // remove auto-generated columns
        private void RemoveAutoGeneratedColumns()
        {
            int start = -1, end = -1;

            // ToArray takes a snapshot, because RemoveRange changes Columns while the loop is
            // running.
            foreach (var c in Columns.Where(c => c.IsAutoGenerated).Reverse().ToArray())
            {
                var index = c.Index;

                // A gap from the previous index closes the current run. The run is removed before
                // a new one starts.
                if (end > -1 && index != start - 1)
                {
                    Columns.RemoveRange(start, end - start + 1);
                    start = -1;
                    end = -1;
                }

                if (end == -1)
                {
                    end = index;
                }
                start = index;
            }

            // Removes the last open run. When there are no auto columns, start is still -1 and
            // nothing is removed.
            if (start > -1 && end >= start)
            {
                Columns.RemoveRange(start, end - start + 1);
            }
        }

        // the sorting, grouping or filtering of the data source changed
        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // generate columns
            var t = _view.GetItemType();
            if (t != ItemType)
            {
                ItemType = t;
                GenerateColumns();
            }
        }

        // GroupRowPosition property changed
        private void OnGroupRowPositionChanged()
        {
            _rows.UpdateGroupRowPosition();
        }

        private bool IsGrouping
        {
            // Throws if no items source is bound, because _view is null then.
            get { return _view.GetGroupDescriptions().Count > 0; }
        }

        // ** panels

        // new row position property changed
        private void OnNewRowPositionChanged()
        {
            _rows.UpdateNewRowVisibility();
        }

        // new row placeholder property changed
        private void OnNewRowPlaceholderChanged()
        {
            // NewRow is supplied by the row collection, which is created in Initialize, so it
            // exists before this callback can run.
            NewRow.Placeholder = NewRowPlaceholder;
        }

        // IsReadOnly property changed
        protected override void OnIsReadOnlyChanged()
        {
            _rows.UpdateNewRowVisibility();
        }

        // ** dragging/dropping

        // gets a value that determines whether the given column can be dragged by the user
        internal bool CanDragColumn(bool isHeader, int column)
        {
            var col = isHeader ? RowHeaderColumns[column] : Columns[column];
            return col.ActualAllowDragging;
        }

        // gets a value that determines whether the given column can be dropped into the given index
        internal bool CanDropColumn(bool isHeader, int from, int to)
        {
            int start = from, end = to;
            if (to < from)
            {
                start = to;
                end = from;
            }
            for (int i = start; i <= end; i++)
            {
                var col = isHeader ? RowHeaderColumns[i] : Columns[i];
                if (!col.ActualAllowDragging) return false;
            }

            return true;
        }

        // gets a value that determines whether the given row can be dragged by the user
        internal bool CanDragRow(bool isHeader, int row)
        {
            var r = isHeader ? ColumnHeaderRows[row] : Rows[row];
            return r.ActualAllowDragging;
        }

        // gets a value that determines whether the given row can be dropped into the given index
        internal bool CanDropRow(bool isHeader, int from, int to)
        {
            int start = from, end = to;
            if (to < from)
            {
                start = to;
                end = from;
            }
            for (int i = start; i <= end; i++)
            {
                var r = isHeader ? ColumnHeaderRows[i] : Rows[i];
                if (!r.ActualAllowDragging) return false;
            }

            return true;
        }

        // drops the column into a new index
        internal Task DropColumnAsync(bool isHeader, int from, int to)
        {
            // Moves complete synchronously. The Task only fits the asynchronous drag-and-drop
            // contract.
            if (isHeader)
            {
                RowHeaderColumns.Move(from, to);
            }
            else
            {
                Columns.Move(from, to);
            }

            return Task.FromResult<bool>(true);
        }

        // drops the row into a new index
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

            return Task.FromResult<bool>(true);
        }

        // ** event handlers

        // columns collection changing
        private void OnColumnsChanging(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The CellFactory is told before the collection changes, with the same change kind and
            // the animation setting of the collection that sent the event.
            var isHeader = sender == RowHeaderColumns;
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

        // columns collection changed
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

        // rows collection changing
        private void OnRowsChanging(object sender, NotifyCollectionChangedEventArgs e)
        {
            var isHeader = sender == ColumnHeaderRows;
            var rows = sender as GridRowCollection;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    CellFactory.OnRowsChanging(GridCellFactoryNotifyChange.CreateAddChange(isHeader, e.NewStartingIndex, e.NewItems.Count, rows.AnimationsEnabled));
                    break;

                case NotifyCollectionChangedAction.Move:
                    CellFactory.OnRowsChanging(GridCellFactoryNotifyChange.CreateMoveChange(isHeader, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count, rows.AnimationsEnabled));
                    break;

                case NotifyCollectionChangedAction.Remove:
                    CellFactory.OnRowsChanging(GridCellFactoryNotifyChange.CreateRemoveChange(isHeader, e.OldStartingIndex, e.OldItems.Count, rows.AnimationsEnabled));
                    // If the removed block contains the row being edited, that edit is cancelled
                    // first and cannot be vetoed. This runs synchronously because the row is about
                    // to disappear.
                    if (_editingRow >= e.OldStartingIndex && _editingRow < e.OldStartingIndex + e.OldItems.Count && _editingRowState == GridRowEditingState.Editing)
                    {
                        FinishRowEditing(true, false).GetAwaiter().GetResult();
                    }
                    break;

                case NotifyCollectionChangedAction.Replace:
                    CellFactory.OnRowsChanging(GridCellFactoryNotifyChange.CreateReplaceChange(isHeader, e.OldStartingIndex, e.OldItems.Count, e.NewItems.Count));
                    break;

                case NotifyCollectionChangedAction.Reset:
                    CellFactory.OnRowsChanging(GridCellFactoryNotifyChange.CreateResetChange(isHeader));
                    // A reset makes any row index meaningless, so an active row edit is cancelled
                    // without the chance to veto.
                    if (_editingRow != -1 && _editingRowState == GridRowEditingState.Editing)
                    {
                        FinishRowEditing(true, false).GetAwaiter().GetResult();
                    }
                    break;
            }
        }

        // rows collection changed
        private void OnRowsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var isHeader = sender == ColumnHeaderRows;
            var rows = sender as GridRowCollection;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Inserting at or before the edited row shifts it down by the number of rows
                    // added. Example: editing row 5 and 2 rows inserted at 3 gives 7.
                    if (_editingRow != -1 && _editingRow >= e.NewStartingIndex)
                    {
                        _editingRow += e.NewItems.Count;
                    }
                    CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateAddChange(isHeader, e.NewStartingIndex, e.NewItems.Count, rows.AnimationsEnabled));
                    break;

                case NotifyCollectionChangedAction.Move:
                    // Every row from the lower of the two indices through the end of the moved
                    // block can change position.
                    var start = Math.Min(e.OldStartingIndex, e.NewStartingIndex);
                    var count = Math.Abs(e.OldStartingIndex - e.NewStartingIndex) + e.OldItems.Count;
                    // When the edited row is inside the moved block, it moves by the same offset
                    // as the block.
                    if (_editingRow >= e.OldStartingIndex &&
                        _editingRow < e.OldStartingIndex + e.OldItems.Count)
                    {
                        _editingRow += e.NewStartingIndex - e.OldStartingIndex;
                    }
                    else if (_editingRow >= start && _editingRow < start + count)
                    {
                        // A row passed over by the block shifts one block length the other way.
                        // Example: moving 1 row from 2 to 6 takes edited row 4 to 3. Moving it
                        // from 6 to 2 takes row 4 to 5.
                        _editingRow -= e.OldItems.Count * Math.Sign(e.NewStartingIndex - e.OldStartingIndex);
                    }
                    CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateMoveChange(isHeader, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count, rows.AnimationsEnabled));
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // Only rows after the removed block shift up. An edited row inside the block
                    // was already finished in OnRowsChanging.
                    if (_editingRow >= e.OldStartingIndex + e.OldItems.Count)
                    {
                        _editingRow -= e.OldItems.Count;
                    }
                    CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateRemoveChange(isHeader, e.OldStartingIndex, e.OldItems.Count, rows.AnimationsEnabled));
                    break;

                case NotifyCollectionChangedAction.Replace:
                    CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateReplaceChange(isHeader, e.OldStartingIndex, e.OldItems.Count, e.NewItems.Count));
                    break;

                case NotifyCollectionChangedAction.Reset:
                    CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateResetChange(isHeader));
                    break;
            }
        }

        #endregion

        #endregion

        #region cell values

        /// <summary>
        /// Gets or sets the content value of a given grid cell.
        /// </summary>
        /// <param name="row">Indicates the zero-based index of the row of the cell in the <see cref="Cells"/> panel.</param>
        /// <param name="col">Indicates the zero-based index of the column of the cell in the <see cref="Cells"/> panel.</param>
        public object this[int row, int col]
        {
            get
            {
                // The range holds a single cell, so only that cell is read.
                return GetCellValue(new GridCellRange(row, col));
            }
            set
            {
                SetCellValue(new GridCellRange(row, col), value);
            }
        }

        /// <summary>
        /// Gets or sets the content value of a given grid cell.
        /// </summary>
        /// <param name="row">Indicates teh row object of the cell in the <see cref="Cells"/> panel.</param>
        /// <param name="col">Indicates the column object of the cell in the <see cref="Cells"/> panel.</param>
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

                case GridCellType.ColumnHeader:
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

                case GridCellType.RowHeader:
                default:
                    return RowHeaderColumns[column];
            }
        }

        /// <summary>
        /// Gets the content value of a given grid cell.
        /// </summary>
        /// <param name="range">The <see cref="GridCellRange"/> that identifies the cell in the <see cref="Cells"/> panel.</param>
        public object GetCellValue(GridCellRange range)
        {
            return GetCellValue(GridCellType.Cell, range);
        }

        /// <summary>
        /// Gets the content value of a given grid cell.
        /// </summary>
        /// <param name="cellType">The type of the panel between <see cref="Cells"/>, <see cref="ColumnHeaders"/>, <see cref="RowHeaders"/> and <see cref="TopLeftCells"/>.</param>
        /// <param name="range">The <see cref="GridCellRange"/> that identifies the cell.</param>
        public object GetCellValue(GridCellType cellType, GridCellRange range)
        {
            var r = GetRow(cellType, range.Row);
            var c = GetColumn(cellType, range.Column);

            return GetCellValue(cellType, r, c);
        }

        /// <summary>
        /// Gets the content value of a given grid cell.
        /// </summary>
        /// <param name="cellType">The type of the panel between <see cref="Cells"/>, <see cref="ColumnHeaders"/>, <see cref="RowHeaders"/> and <see cref="TopLeftCells"/>.</param>
        /// <param name="row">The row object of the cell.</param>
        /// <param name="column">The column object of the cell.</param>
        public object GetCellValue(GridCellType cellType, GridRow row, GridColumn column)
        {
            return row.GetCellValue(cellType, column);
        }

        /// <summary>
        /// Gets the formatted string value of a given grid cell.
        /// </summary>
        /// <param name="range">The <see cref="GridCellRange"/> that identifies the cell in the <see cref="Cells"/> panel.</param>
        public string GetCellText(GridCellRange range)
        {
            return GetCellText(GridCellType.Cell, range);
        }

        /// <summary>
        /// Gets the formatted string value of a given grid cell.
        /// </summary>
        /// <param name="cellType">The type of the panel between <see cref="Cells"/>, <see cref="ColumnHeaders"/>, <see cref="RowHeaders"/> and <see cref="TopLeftCells"/>.</param>
        /// <param name="range">The <see cref="GridCellRange"/> that identifies the cell.</param>
        public string GetCellText(GridCellType cellType, GridCellRange range)
        {
            var r = GetRow(cellType, range.Row);
            var c = GetColumn(cellType, range.Column);
            return GetCellText(cellType, r, c);
        }

        /// <summary>
        /// Gets the formatted string value of a given grid cell.
        /// </summary>
        /// <param name="cellType">The type of the panel between <see cref="Cells"/>, <see cref="ColumnHeaders"/>, <see cref="RowHeaders"/> and <see cref="TopLeftCells"/>.</param>
        /// <param name="row">The row object of the cell.</param>
        /// <param name="column">The column object of the cell.</param>
        public string GetCellText(GridCellType cellType, GridRow row, GridColumn column)
        {
            return row.GetCellText(cellType, column);
        }

        /// <summary>
        /// Sets the content value of a given grid cell.
        /// </summary>
        /// <param name="range">The <see cref="GridCellRange"/> that identifies the cell in the <see cref="Cells"/> panel.</param>
        /// <param name="value">The value to set.</param>
        public void SetCellValue(GridCellRange range, object value)
        {
            SetCellValue(GridCellType.Cell, range, value);
        }

        /// <summary>
        /// Sets the content value of a given grid cell.
        /// </summary>
        /// <param name="cellType">The type of the panel between <see cref="Cells"/>, <see cref="ColumnHeaders"/>, <see cref="RowHeaders"/> and <see cref="TopLeftCells"/>.</param>
        /// <param name="range">The <see cref="GridCellRange"/> that identifies the cell.</param>
        /// <param name="value">The value to set.</param>
        public void SetCellValue(GridCellType cellType, GridCellRange range, object value)
        {
            // Writes the same value to every cell in the range. Each write refreshes its own cell.
            foreach (var item in range.Cells)
            {
                var row = GetRow(cellType, item.Row);
                var col = GetColumn(cellType, item.Column);

                SetCellValue(cellType, row, col, value);
            }
        }

        /// <summary>
        /// Sets the content value of a given grid cell.
        /// </summary>
        /// <param name="cellType">The type of the panel between <see cref="Cells"/>, <see cref="ColumnHeaders"/>, <see cref="RowHeaders"/> and <see cref="TopLeftCells"/>.</param>
        /// <param name="row">The zero-based index of the row in the <see cref="Cells"/> panel.</param>
        /// <param name="column">The zero-based index of the column in the <see cref="Cells"/> panel.</param>
        /// <param name="value">The value to set.</param>
        public void SetCellValue(GridCellType cellType, int row, int column, object value)
        {
            var r = GetRow(cellType, row);
            var c = GetColumn(cellType, column);

            SetCellValue(cellType, r, c, value);
        }

        /// <summary>
        /// Sets the content value of a given grid cell.
        /// </summary>
        /// <param name="cellType">The type of the panel between <see cref="Cells"/>, <see cref="ColumnHeaders"/>, <see cref="RowHeaders"/> and <see cref="TopLeftCells"/>.</param>
        /// <param name="row">The row object of the cell.</param>
        /// <param name="column">The column object of the cell.</param>
        /// <param name="value">The value to set.</param>
        public void SetCellValue(GridCellType cellType, GridRow row, GridColumn column, object value)
        {
            row.SetCellValue(cellType, column, value);

            // The refresh is widened to any merged range that contains the cell, because a merged
            // block is drawn as one unit.
            var range = ExpandToMergedRanges(cellType, new GridCellRange(row.Index, column.Index));
            Refresh(range.Item1, range.Item2);
        }

        #endregion

        #region group rows

        /// <summary>
        /// Collapse all group rows at the specified grouping level. 
        /// </summary>
        /// <param name="level">Grouping level to collapse.</param>
        public void CollapseGroups(int level = 0)
        {
            foreach (var gr in Rows.OfType<GridGroupRow>())
            {
                gr.IsCollapsed = gr.Level >= level;
            }
        }

        internal IValueConverter ActualGroupHeaderConverter
        {
            // Falls back to the converter created in Initialize while no custom converter is set.
            get { return GroupHeaderConverter ?? DefaultGroupHeaderConverter; }
        }
        private IValueConverter DefaultGroupHeaderConverter { get; set; }

        #endregion

        #region column/row sizes

        /// <summary>
        /// Auto-sizes one column to fit its content.
        /// </summary>
        /// <param name="col">The index of the column to resize.</param>
        /// <param name="header">True if the grid is auto-sizing a header column; otherwise, false.</param>
        public void AutoSizeColumn(int col, bool header = false)
        {
            AutoSizeColumns(col, col, header);
        }

        /// <summary>
        /// Auto-sizes a range of columns to fit their content.
        /// </summary>
        /// <param name="startCol">The index of the first column to resize.</param>
        /// <param name="endCol">The index of the last column to resize.</param>
        /// <param name="header">True if the grid is auto-sizing a header columns; otherwise, false.</param>
        public void AutoSizeColumns(int startCol, int endCol, bool header = false)
        {
            // Indices are clamped into range, so out-of-range arguments resize the nearest column
            // rather than throwing. Setting Width to Auto asks for a re-measure. Nothing is
            // measured here.
            if ((header ? RowHeaderColumns.Count : Columns.Count) == 0)
            {
                return;
            }
            startCol = MathEx.Between(0, (header ? RowHeaderColumns.Count : Columns.Count) - 1, startCol, true);
            endCol = MathEx.Between(0, (header ? RowHeaderColumns.Count : Columns.Count) - 1, endCol, true);
            for (int i = startCol; i <= endCol; i++)
            {
                if(header)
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
        /// Auto-sizes one row to fit its content.
        /// </summary>
        /// <param name="row">The index of the row to resize.</param>
        /// <param name="header">True if the grid is auto-sizing a header row; otherwise, false.</param>
        public void AutoSizeRow(int row, bool header = false)
        {
            AutoSizeRows(row, row, header);
        }

        /// <summary>
        /// Auto-sizes a range of rows to fit their content.
        /// </summary>
        /// <param name="startRow">The index of the first row to resize.</param>
        /// <param name="endRow">The index of the last row to resize.</param>
        /// <param name="header">True if the grid is auto-sizing a header rows; otherwise, false.</param>
        public void AutoSizeRows(int startRow, int endRow, bool header = false)
        {
            // Same clamping as AutoSizeColumns, applied to rows.
            if ((header ? ColumnHeaderRows.Count : Rows.Count) == 0)
            {
                return;
            }
            startRow = MathEx.Between(0, (header ? ColumnHeaderRows.Count : Rows.Count) - 1, startRow, true);
            endRow = MathEx.Between(0, (header ? ColumnHeaderRows.Count : Rows.Count) - 1, endRow, true);
            for (int i = startRow; i <= endRow; i++)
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

        #endregion

        #region frozen

        internal int ActualFrozenColumns
        {
            // FrozenColumns may be larger than the columns that exist. The count is capped so
            // layout never goes past the last column.
            get { return Math.Min(FrozenColumns, Columns.Count); }
        }

        internal int ActualFrozenRows
        {
            get { return Math.Min(FrozenRows, Rows.Count); }
        }

        #endregion

        #region editing

        // rows property changed
        private void OnRowsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Begins an edit operation on the cell at the specified row and column indices.
        /// </summary>
        /// <param name="row">The row of the cell to edit.</param>
        /// <param name="col">The column of the cell to edit.</param>
        /// <param name="fullEdit">Set to true to select the cell text, false to put the caret at the end of the cell text.</param>
        /// <returns>True if the cell goes into edit mode (it may not if the cell is read-only or if the grid's <see cref="GridBase.CellFactory"/> prevents it.</returns>
        public override bool StartEditing(int row, int col, bool fullEdit = true)
        {
            // Synchronous wrapper. It returns false whenever the async path has not finished by
            // the time it returns, even if the edit later succeeds, for example when it had to
            // wait for a row edit to end.
            var task = StartEditingAsync(row, col, fullEdit);
            if (task.Status != TaskStatus.RanToCompletion) return false;

            return task.Result;
        }

        /// <summary>
        /// Begins an edit row operation on the row at the specified index.
        /// Begins an edit operation on the cell at the specified row and column indices.
        /// </summary>
        /// <param name="row">The row of the cell to edit.</param>
        /// <param name="col">The column of the cell to edit.</param>
        /// <param name="fullEdit">Set to true to select the cell text, false to put the caret at the end of the cell text.</param>
        /// <returns>An asynchronous operation that returns 
        /// a boolean value that is true if the edit operation begins successfully, or false if the edit row operation fail.</returns>
        public async Task<bool> StartEditingAsync(int row, int col, bool fullEdit = true)
        {
            // Records whether a row edit was already open, so only a row edit started by this call
            // is rolled back below.
            bool wasRowEditing = _editingRow >= 0;
            // Committing the row in edit can sort the rows anew: the editor opens where the tapped row went.
            GridRow tapped = row >= 0 && row < Rows.Count ? Rows[row] : null;
            (bool IsSuccess, int Col) startedRowResult = await StartRowEditing(row, col);
            if (!startedRowResult.IsSuccess)
            {
                return false;
            }

            // Starting a new row can move the target column to one that allows editing.
            col = startedRowResult.Col;
            bool isCellEditing = base.StartEditing(tapped != null ? IndexOfRow(tapped) : row, col, fullEdit);

            // The row edit was opened only for this cell. If the cell editor did not open, the row
            // is cancelled so it does not stay in edit state.
            if (!wasRowEditing && !isCellEditing)
            {
                await FinishRowEditing(true, false);
            }

            return isCellEditing;
        }

        // A row's index now; a row that the rows' rebuild (a grouped view's commit) replaced is found by its item.
        private int IndexOfRow(GridRow row)
        {
            return row.Index >= 0 || row.DataItem == null ? row.Index : Rows.IndexOf(Rows.FirstOrDefault(r => r.DataItem == row.DataItem));
        }

        /// <summary>
        /// async void, because the override cannot return a Task. Exceptions from FinishRowEditing
        /// are not observed by the caller.
        /// </summary>
        internal override async void OnCursorChanged(GridCellRange range)
        {
            base.OnCursorChanged(range);

            // Moving the cursor to another row commits the pending row edit. A handler of
            // RowEditEnding can still veto the commit.
            if (_editingRow >= 0 && range != null && range.Row != _editingRow)
            {
                await FinishRowEditing();
            }
        }

        internal GridRowEditingState GetRowEditingState(int row)
        {
            // _removingRow shares _editingRowState, so a row being deleted shows the Removing
            // state in its header.
            if (row == _editingRow || row == _removingRow)
            {
                return _editingRowState;
            }
            else
            {
                return GridRowEditingState.Normal;
            }
        }

        /// <summary>
        /// True while a row edit is starting, finishing or a row is being removed. New row edits
        /// are refused during those transitions.
        /// </summary>
        private bool IsBusy
        {
            get
            {
                return _editingRowState == GridRowEditingState.Finishing ||
                    _editingRowState == GridRowEditingState.Beginning ||
                    _editingRowState == GridRowEditingState.Removing;
            }
        }

        private async Task<(bool IsSuccess, int Col)> StartRowEditing(int row, int col)
        {
            if (IsReadOnly || IsBusy)
            {
                return (false, col);
            }
            // Fast path: the row already in edit stays in edit, with no events and no lock.
            if (_editingRow == row)
            {
                return (true, col);
            }
            // The edit on the previous row must commit first. A vetoed or failed commit blocks
            // starting the new one. The commit can sort the rows anew, so the tapped row is found
            // again after it.
            var tapped = Rows[row];
            if (!await FinishRowEditing(false) || (row = IndexOfRow(tapped)) < 0)
            {
                return (false, col);
            }

            try
            {
                await _editingRowSemaphore.WaitAsync();
                // Checked again under the lock, because another caller may have started editing
                // this row while this one waited.
                if (_editingRow == row)
                {
                    return (true, col);
                }

                var r = Rows[row];
                if (r.IsReadOnly)
                {
                    return (false, col);
                }

                var br = r as GridBoundRow;
                // A row edit (with events) starts only for the new row, or for a bound row whose
                // view item can be replaced and whose cell allows editing. Other rows report
                // success without entering row-edit state.
                if (r == NewRow || (br != null && ICollectionViewEx.CanReplace(br.CollectionView, br.DataIndex) && CellFactory.AllowEditing(new GridCellRange(row, col))))
                {
                    // Column -1 in the range means the whole row.
                    var e = new GridCellEditEventArgs(true, GridCellType.Cell, new GridCellRange(row, -1), null, false);
                    OnBeginningRowEdit(e);
                    if (!e.Cancel)
                    {
                        _editingRow = row;
                        // State is Beginning while BeginEdit or StartNewRow runs, so IsBusy
                        // refuses nested starts. The row header is repainted before and after to
                        // show each state.
                        _editingRowState = GridRowEditingState.Beginning;

                        for (int i = 0; i < CellFactory.RowHeaderColumnsCount; i++)
                        {
                            Refresh(GridCellType.RowHeader, new GridCellRange(_editingRow, i));
                        }

                        try
                        {
                            if (r == NewRow)
                            {
                                StartNewRow(ref col);
                            }
                            else if(br.DataItem is IEditableObject editable)
                            {
                                // row edit started
                                editable.BeginEdit();
                            }

                            _editingRowState = GridRowEditingState.Editing;
                        }
                        catch
                        {
                            // A failure in BeginEdit or new-row setup rolls back to no row in
                            // edit.
                            _editingRow = -1;
                            _editingRowState = GridRowEditingState.Normal;
                            return (false, col);
                        }

                        for (int i = 0; i < CellFactory.RowHeaderColumnsCount; i++)
                        {
                            Refresh(GridCellType.RowHeader, new GridCellRange(_editingRow, i));
                        }
                    }

                    return (!e.Cancel, col);
                }
                else
                {
                    return (true, col);
                }
            }
            finally
            {
                _editingRowSemaphore.Release();
            }
        }

        /// <summary>
        /// Ends edit operation on the cell and commits changes to the data source.
        /// </summary>
        /// <param name="cancelEdits">Whether to cancel editing or apply changes.</param>
        public async Task<bool> FinishRowEditing(bool cancelEdits = false)
        {
            // Public entry point. Handlers of RowEditEnding may veto it.
            return await FinishRowEditing(cancelEdits, true);
        }

        private async Task<bool> FinishRowEditing(bool cancelEdits, bool cancellable)
        {
            try
            {
                // Closes any open cell editor before the row commits, so its value is written to
                // the item first.
                FinishEditing(cancelEdits, cancellable);

                await _editingRowSemaphore.WaitAsync();
                // No row in edit counts as success, which lets callers chain other actions on the
                // result.
                if (_editingRow < 0)
                {
                    return true;
                }

                var finishingArgs = new GridCellEditEventArgs(cancellable, GridCellType.Cell, new GridCellRange(_editingRow, -1), null, cancelEdits);
                OnRowEditEnding(finishingArgs);
                if (finishingArgs.Cancel)
                {
                    return false;
                }

                // Copied because _editingRow is reset below, and the later header refreshes and
                // events need the original index.
                var editingRow = _editingRow;
                _editingRowState = GridRowEditingState.Finishing;

                for (int i = 0; i < CellFactory.RowHeaderColumnsCount; i++)
                {
                    Refresh(GridCellType.RowHeader, new GridCellRange(editingRow, i));
                }

                try
                {
                    var r = Rows[editingRow];
                    var br = r as GridBoundRow;
                    if (r == NewRow)
                    {
                        await FinishNewRow(cancelEdits);
                    }
                    else if (br != null)
                    {
                        var editable = br.DataItem as IEditableObject;
                        if (editable != null)
                        {
                            // The item's own edit transaction is rolled back or committed to match
                            // cancelEdits.
                            if (cancelEdits)
                            {
                                editable.CancelEdit();
                            }
                            else
                            {
                                editable.EndEdit();
                            }
                        }

                        // A commit also replaces the item in the view, so the change reaches the
                        // source and any sort or filter.
                        if (!cancelEdits && ICollectionViewEx.CanReplace(br.CollectionView, br.DataIndex))
                        {
                            await ICollectionViewEx.ReplaceAsync(br.CollectionView, br.DataIndex, br.DataItem);
                        }
                    }

                    _editingRow = -1;
                    _editingRowState = GridRowEditingState.Normal;

                    for (int i = 0; i < CellFactory.RowHeaderColumnsCount; i++)
                    {
                        Refresh(GridCellType.RowHeader, new GridCellRange(editingRow, i));
                    }
                }
                catch
                {
                    // If the commit throws, the row stays in Editing state and can be retried or
                    // cancelled. The method returns false.
                    _editingRowState = GridRowEditingState.Editing;

                    for (int i = 0; i < CellFactory.RowHeaderColumnsCount; i++)
                    {
                        Refresh(GridCellType.RowHeader, new GridCellRange(editingRow, i));
                    }
                    return false;
                }

                var finishedArgs = new GridCellEditEventArgs(false, GridCellType.Cell, new GridCellRange(editingRow, -1), null, cancelEdits);
                OnRowEditEnded(finishedArgs);

                return true;
            }
            finally
            {
                _editingRowSemaphore.Release();
            }
        }

        private GridNewRow NewRow
        {
            get { return _rows.NewRow; }
        }

        // binds NewRow to an empty data item
        private void StartNewRow(ref int col)
        {
            // move column if current is not allowed for editing
            for (int i = 0; i < Columns.Count; i++)
            {
                if (Columns[col].AllowEditing(NewRow))
                {
                    break;
                }
                col = (col + 1) % Columns.Count;
            }

            // The new row gets a fresh instance of the view's item type. The item is null when
            // there is no view or item type.
            object item = CollectionView?.GetItemType()?.New();
            NewRow.SetDataItem(item);

            Refresh(null, new GridCellRange(NewRow.Index, 0, NewRow.Index, Columns.Count - 1));
        }

        // removes NewRow data item
        private async Task FinishNewRow(bool cancelEdits = false)
        {
            if (!cancelEdits)
            {
                // Inserts at the new row's position. A failure is passed on to the caller,
                // which keeps the row in edit.
                int index = await ICollectionViewEx.InsertAsync(CollectionView, NewRow.Index, NewRow.DataItem);

                if (index >= 0)
                {
                    // The returned index is a source index. It is mapped to a grid row before
                    // scrolling.
                    ScrollIntoView(_rows.GetIndexFromSourceIndex(index), -1, 8);
                }
            }
            // The placeholder row is emptied afterwards, whether the item was committed or
            // cancelled.
            NewRow.SetDataItem(null);
            Refresh(null, new GridCellRange(NewRow.Index, 0, NewRow.Index, Columns.Count - 1));
        }

        #endregion

        #region delete

        internal bool CanDeleteContent(GridCellRange range)
        {
            // True if at least one cell in the range is editable. DeleteContent clears only those
            // cells.
            return range.Cells.Any(r => CellFactory.AllowEditing(r));
        }

        internal void DeleteContent(GridCellRange range)
        {
            foreach (var r in range.Cells)
            {
                if (CellFactory.AllowEditing(r))
                {
                    // Clearing means setting null. Each cell is refreshed on its own.
                    SetCellValue(r, null);
                }
            }
        }

        internal bool CanDeleteRows(int row, int row2)
        {
            // True as soon as any row in the span can be deleted. Rows that cannot are skipped in
            // DeleteRows.
            for (int i = row; i <= row2; i++)
            {
                if (CanDeleteRow(i))
                {
                    return true;
                }
            }
            return false;
        }

        internal bool CanDeleteRow(int row)
        {
            var br = Rows[row] as GridBoundRow;
            if (!IsReadOnly && br?.CollectionView?.CanRemove(br.DataIndex) == true)
            {
                return true;
            }
            return false;
        }

        internal Task DeleteRow(int row)
        {
            return DeleteRows(row, row);
        }

        internal async Task DeleteRows(int row, int row2)
        {
            // Any pending row edit must commit before rows are removed. A vetoed commit cancels
            // the whole delete.
            if (!IsReadOnly && await FinishRowEditing())
            {
                // Row objects are captured first, because each removal shifts the indices of later
                // rows. r.Index is read again just before each removal.
                var rows = Enumerable.Range(row, row2 - row + 1).Select(i => Rows[i]).OfType<GridBoundRow>().ToArray();
                foreach (var r in rows)
                {
                    if (r?.CollectionView?.CanRemove(r.DataIndex) == true)
                    {
                        try
                        {
                            // Marks the row as Removing for its header. The finally block clears
                            // the mark even if removal throws.
                            _removingRow = r.Index;
                            _editingRowState = GridRowEditingState.Removing;

                            for (int i = 0; i < CellFactory.RowHeaderColumnsCount; i++)
                            {
                                Refresh(GridCellType.RowHeader, new GridCellRange(_removingRow, i));
                            }

                            await ICollectionViewEx.RemoveAsync(r.CollectionView, r.DataIndex);
                        }
                        finally
                        {
                            _removingRow = -1;
                            _editingRowState = GridRowEditingState.Normal;
                        }
                    }
                }
            }
        }

        internal bool CanDelete(GridCellRange range)
        {
            // What Delete means depends on SelectionMode: cell modes clear values, row modes
            // remove items. Other modes delete nothing.
            if (range != null)
            {
                if (SelectionMode == GridSelectionMode.Cell ||
                    SelectionMode == GridSelectionMode.CellRange)
                {
                    return CanDeleteContent(range);
                }
                else if (SelectionMode == GridSelectionMode.Row)
                {
                    return CanDeleteRow(range.Row);
                }
                else if (SelectionMode == GridSelectionMode.RowRange)
                {
                    return CanDeleteRows(range.Row, range.Row2);
                }
            }
            return false;
        }

        // remove current selection from the grid
        internal async Task Delete(GridCellRange range)
        {
            if (range != null)
            {
                if (SelectionMode == GridSelectionMode.Cell ||
                    SelectionMode == GridSelectionMode.CellRange)
                {
                    DeleteContent(range);
                }
                else if (SelectionMode == GridSelectionMode.Row)
                {
                    await DeleteRow(range.Row);
                }
                else if (SelectionMode == GridSelectionMode.RowRange)
                {
                    await DeleteRows(range.Row, range.Row2);
                }
            }
        }

        #endregion

        #region selection

        internal IEnumerable<GridRow> SelectedRows
        {
            get
            {
                // Read once, so the loop does not see a selection that changes while it is being
                // enumerated.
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

        #endregion

        #region selection menu

        protected internal override GridSelectionMenu CreateSelectionMenu(GridCellRange range)
        {
            var menu = new GridSelectionMenu();

            // select all item
            if (ShouldShowSelectAllMenu())
            {
                menu.Items.Add(CreateSelectAllMenuItem());
            }

            // cut item
            if (CanPaste(range))
            {
                menu.Items.Add(CreateCutMenuItem());
            }

            // copy item
            menu.Items.Add(CreateCopyMenuItem());

            // paste item
            if (CanPaste(range) && ClipboardEx.HasText())
            {
                menu.Items.Add(CreatePasteMenuItem());
            }

            // delete item
            if (CanDelete(range))
            {
                menu.Items.Add(CreateDeleteMenuItem(range));
            }

            // undo item
            if (_editingRow >= 0)
            {
                menu.Items.Add(CreateUndoMenuItem());
            }

            // Handlers can change the menu through the args before it is returned.
            var args = new GridSelectionMenuEventArgs(menu, GridCellType.Cell, range);
            OnCreatingSelectionMenu(args);

            return menu;
        }

        private GridMenuItem CreateUndoMenuItem()
        {
            return new GridMenuItem(GridResource.Undo, () =>
            {
                return FinishRowEditing(true);
            });
        }

        private GridMenuItem CreateDeleteMenuItem(GridCellRange range)
        {
            return new GridMenuItem(GridResource.Delete, () =>
            {
                return Delete(range);
            });
        }
        #endregion

        #region gestures

        // ** events

        protected internal override async void OnCellTapped(GridCellType cellType, GridCellRange range, C1TappedEventArgs te)
        {
            var e = new GridInputEventArgs(true, cellType, range, te);
            OnCellTapped(e);
            if (!e.Cancel)
            {
                if (e.CellType == GridCellType.TopLeft)
                {
                    // select all
                    if (await FinishRowEditing())
                    {
                        SelectAll();
                        if (Selection != null)
                        {
                            SetCursor(Selection.Row, Selection.Column);
                        }
                    }
                }
                else if (e.CellType == GridCellType.ColumnHeader)
                {
                    // sort
                    var col = Columns[e.CellRange.Column];
                    var allowSorting = col.ActualAllowSorting;
                    if (allowSorting)
                    {
                        // Sorting reorders rows, so any open row edit must commit first. A veto
                        // stops the sort.
                        allowSorting = await FinishRowEditing();
                    }

                    if (allowSorting)
                    {
                        var sortPath = col.ActualSortMemberPath;
                        if (CollectionView.CanSort(sortPath))
                        {
                            // remove other sort descriptions if no ctrl is pressed
                            var sorts = CollectionView.GetSortDescriptions().ToList();
                            var sd = sorts.FirstOrDefault(s => s.SortPath == sortPath);
                            // Each tap cycles the column: unsorted → Ascending → Descending →
                            // unsorted (null).
                            var dir = sd != null ? sd.Direction == SortDirection.Ascending ? SortDirection.Descending : (SortDirection?)null : SortDirection.Ascending;

                            // A mouse click without Ctrl replaces all sorts. Touch and Ctrl-click
                            // keep the other columns' sorts, which builds a multi-column sort.
                            if (e.Event.PointerDeviceType == C1PointerDeviceType.Mouse && !KeyboardEx.IsCtrlPressed(null))
                            {
                                sorts.Clear();
                            }
                            else if (sd != null)
                            {
                                sorts.Remove(sd);
                            }

                            // add new sort description
                            if (dir.HasValue)
                            {
                                sorts.Add(new SortDescription(sortPath, dir.Value));
                            }

                            // Sort failures are swallowed, so the previous order stays in place.
                            try
                            {
                                // sort and refresh
                                await CollectionView.SortAsync(sorts.ToArray());
                                Refresh(GridCellType.ColumnHeader);

                                ShowGridSelectionMenu(false);
                            }
                            catch
                            {
                                // empty
                            }
                        }
                    }

                }
                else if (e.CellType == GridCellType.RowHeader)
                {
                    if (CellFactory.CellsColumnsCount > 0)
                    {
                        // Keeps the current cursor column when moving to the tapped row. With no
                        // cursor it uses column 0.
                        var col = CursorRange != null ? CursorRange.Column : 0;
                        if (SetCursor(e.CellRange.Row, col))
                        {
                            if (EditorRange != null)
                            {
                                FinishEditing();
                            }
                            // select row            
                            var rr = new GridCellRange(e.CellRange.Row, -1, e.CellRange.Row2, -1);
                            ScrollIntoView(rr, 8);
                            var r = new GridCellRange(e.CellRange.Row, 0, e.CellRange.Row2, CellFactory.CellsColumnsCount - 1);
                            // In range modes the row selection is widened to cover merged cells
                            // that cross it.
                            if (SelectionMode == GridSelectionMode.CellRange || SelectionMode == GridSelectionMode.RowRange)
                            {
                                r = ExpandToMergedRanges(GridCellType.Cell, r).Item2;
                            }
                            Select(r, false, false);
                            ShowGridSelectionMenu(true);
                        }
                    }
                }
                else if (e.CellType == GridCellType.Cell)
                {
                    var curRange = CursorRange;
                    if (SetCursor(e.CellRange.Row, e.CellRange.Column))
                    {
                        // toggle
                        var gr = Rows[e.CellRange.Row] as GridGroupRow;
                        // Touch toggles a group row. Mouse taps on a group row select it instead.
                        if (gr != null && e.Event.PointerDeviceType == C1PointerDeviceType.Touch)
                        {
                            gr.IsCollapsed = !gr.IsCollapsed;
                        }
                        else
                        {
                            // select
                            if (Selection == null || Selection.IsSingleCell || !Selection.Contains(range) || !te.IsRightTapped)
                            {
                                Select(e.CellRange, true, false);
                            }

                            // show selection context menu
                            ShowGridSelectionMenu(IsTapToShowMenu(e, curRange));
                        }
                    }
                }
            }
        }

        protected internal override async void OnCellDoubleTapped(GridCellType cellType, GridCellRange range, C1TappedEventArgs te)
        {
            var e = new GridInputEventArgs(true, cellType, range, te);
            OnCellDoubleTapped(e);
            if (!e.Cancel)
            {
                if (e.CellType == GridCellType.Cell)
                {
                    // Double tap opens the editor with the caret at the end of the text (fullEdit
                    // false).
                    if(await StartEditingAsync(e.CellRange.Row, e.CellRange.Column, false))
                    {
                        ShowGridSelectionMenu(false);
                    }
                }
            }
        }

        protected internal override void OnCellLongPressed(GridCellType cellType, GridCellRange range, C1TappedEventArgs te)
        {
            var e = new GridInputEventArgs(true, cellType, range, te);
            OnCellLongPressed(e);
            if (!e.Cancel)
            {
                // Right taps are left to the tap handler. A long press selects the cell only if it
                // is not already selected, so an existing range survives.
                if (!e.Cancel && e.CellType == GridCellType.Cell && !te.IsRightTapped)
                {
                    if (GetSelectedState(e.CellRange) != GridSelectedState.Selected && SetCursor(e.CellRange.Row, e.CellRange.Column))
                    {
                        Select(e.CellRange, false, false);
                    }

                    if (e.Event.PointerDeviceType == C1PointerDeviceType.Touch)
                    {
                        ShowGridSelectionMenu(true);
                    }
                }
            }
        }

        protected internal override bool CanRefresh()
        {
            // Throws if no items source is bound, because CollectionView is null then.
            return AllowRefreshing && CollectionView.CanRefresh();
        }

        protected internal override async Task OnRefreshAsync(GridRefreshEventArgs e)
        {
            await base.OnRefreshAsync(e);
            // Base handlers can cancel the refresh.
            if (!e.Cancel && CollectionView.CanRefresh())
            {
                await CollectionView.RefreshAsync();
            }
        }

        #endregion

        protected override void LoadDesignTimeData()
        {
            // Placeholder columns and ten rows of text for the designer preview, only where the
            // developer supplied none.
            if (Columns.Count == 0)
            {
                Columns.Add(new GridColumn { Header = "Column 1" });
                Columns.Add(new GridColumn { Header = "Column 2" });
                Columns.Add(new GridColumn { Header = "Column 3" });
            }

            if (CollectionView == null)
            {
                var d = new List<Dictionary<int, object>>();
                for (int i = 0; i < 10; i++)
                {
                    var row = new Dictionary<int, object>();
                    for (int j = 0; j < Columns.Count; j++)
                    {
                        row[j] = "Lorem ipsum";
                    }
                    d.Add(row);
                }
                // Rows are bound directly, not through ItemsSource, so no auto-generation or
                // ItemsSource events happen for design data.
                _rows.SetItemsSource(d.ToCollectionView<Dictionary<int, object>>());
            }
        }

        // ** File

        private CultureInfo GetCultureInfo()
        {
            return CultureInfo.CurrentCulture;
        }

        internal bool IsInitializing { get; set; }

        /// <summary>
        /// Saves the grid contents to a file.
        /// </summary>
        /// <param name="fileName">The name of the grid file to save to.</param>
        /// <param name="format">The format for the saved file (FlexGrid supports Csv, Html, and Text formats).</param>
        /// <param name="encoding">The encoding for the saved file.</param>
        /// <param name="options">Options that determine what to save (e.g., active cell, rows only, visible rows only, etc.)</param>
        public void Save(string fileName, GridFileFormat format, Encoding encoding, GridSaveOptions options)
        {
            // FileMode.Create overwrites an existing file.
            using (var fs = new FileStream(fileName, FileMode.Create))
            {
                Save(fs, format, encoding, options);
            }
        }

        /// <summary>
        /// Saves the grid contents to a file.
        /// </summary>
        /// <param name="fileName">The name of the grid file to save to.</param>
        /// <param name="format">The format for the saved file (FlexGrid supports Csv, Html, and Text formats).</param>
        /// <param name="options">Options that determine what to save (e.g., active cell,  rows only, visible rows only, etc.)</param>
        public void Save(string fileName, GridFileFormat format, GridSaveOptions options)
        {
            using (var fs = new FileStream(fileName, FileMode.Create))
            {
                Save(fs, format, options);
            }
        }

        /// <summary>
        /// Saves the grid contents to a file.
        /// </summary>
        /// <param name="fileName">The name of the grid file to save to.</param>
        /// <param name="format">The format for the saved file (FlexGrid supports Csv, Html, and Text formats).</param>        
        public void Save(string fileName, GridFileFormat format)
        {
            using (var fs = new FileStream(fileName, FileMode.Create))
            {
                Save(fs, format);
            }
        }

        /// <summary>
        /// Saves the grid contents to a stream.
        /// </summary>
        /// <param name="stream">The stream to save to.</param>
        /// <param name="format">The format for the saved file (FlexGrid supports Csv, Html, and Text formats).</param>
        public void Save(Stream stream, GridFileFormat format)
        {
            // Values are always formatted. Which headers are saved follows HeadersVisibility;
            // other values save cells only.
            var options = GridSaveOptions.Formatted;
            switch (HeadersVisibility)
            {
                case GridHeadersVisibility.All:
                    options |= GridSaveOptions.SaveHeaders;
                    break;
                case GridHeadersVisibility.Column:
                    options |= GridSaveOptions.SaveColumnHeaders;
                    break;
                case GridHeadersVisibility.Row:
                    options |= GridSaveOptions.SaveRowHeaders;
                    break;
            }

            Save(stream, format, options);
        }

        /// <summary>
        /// Saves the grid contents to a stream, using UTF8 encoding.
        /// </summary>
        /// <param name="stream">The stream to save to.</param>
        /// <param name="format">The format for the saved file (FlexGrid supports Csv, Html, and Text formats).</param>
        /// <param name="options">Options that determine what to save (e.g., active cell, rows only, visible rows only, etc.)</param>
        public void Save(Stream stream, GridFileFormat format, GridSaveOptions options)
        {
            Save(stream, format, Encoding.UTF8, options);
        }

        /// <summary>
        /// Saves the grid contents to a stream.
        /// </summary>
        /// <param name="stream">The stream to save to.</param>
        /// <param name="format">The format for the saved file (FlexGrid supports Csv, Html, and Text formats).</param>
        /// <param name="encoding">The encoding for the saved file.</param>
        /// <param name="options">Options that determine what to save (e.g., active cell, rows only, visible rows only, etc.)</param>
        public void Save(Stream stream, GridFileFormat format, Encoding encoding, GridSaveOptions options)
        {
            // Disposing the writer also closes the caller's stream.
            using (var sw = new StreamWriter(stream, encoding))
            {
                Save(sw, format, options);
            }
        }

        /// <summary>
        /// Saves the grid contents to a text stream.
        /// </summary>
        /// <param name="sw">The <see cref="StreamWriter"/> to save to.</param>
        /// <param name="format">The format for the saved file (FlexGrid supports Csv, Html, and Text formats).</param>
        /// <param name="options">Options that determine what to save (e.g., active cell, rows only, visible rows only, etc.)</param>
        public void Save(StreamWriter sw, GridFileFormat format, GridSaveOptions options)
        {
            switch (format)
            {
                case GridFileFormat.Csv:
                    // The CSV separator comes from the current culture (a comma in some cultures,
                    // a semicolon in others). parms are: separator, text to escape, replacement,
                    // cell format. CSV doubles quotes and wraps each cell in quotes, so a"b
                    // becomes "a""b".
                    var listSep = GetCultureInfo().TextInfo.ListSeparator;
                    SaveText(sw, options, listSep, "\"", "\"\"", "\"{0}\"");
                    break;
                case GridFileFormat.Text:
                    // Text format replaces tabs inside values with spaces so they cannot split
                    // columns. Cells are not quoted.
                    SaveText(sw, options, "\t", "\t", " ", "{0}");
                    break;
                case GridFileFormat.Html:
                    SaveHtml(sw, options);
                    break;
                default:
                    break;
            }
        }

        private void SaveText(StreamWriter sw, GridSaveOptions options, params string[] parms)
        {
            var useCols = options.HasFlag(GridSaveOptions.SaveColumnHeaders);
            var useRows = options.HasFlag(GridSaveOptions.SaveRowHeaders);

            // column headers
            if (useCols)
            {
                for (int i = 0; i < ColumnHeaders.Rows.Count; i++)
                {
                    var sb = new StringBuilder();

                    // Header cells are written into the same builder as data cells, so they share
                    // one output line and one separator sequence.
                    if (useRows)
                    {
                        SaveRow(sb, TopLeftCells, i, options, parms);
                    }

                    SaveRow(sb, ColumnHeaders, i, options, parms);

                    // Lines left empty, because the row was skipped as invisible, are not written.
                    if (sb.Length > 0)
                    {
                        sw.WriteLine(sb.ToString());
                    }
                }
            }

            // main area
            for (int i = 0; i < Cells.Rows.Count; i++)
            {
                var sb = new StringBuilder();

                if (useRows)
                {
                    SaveRow(sb, RowHeaders, i, options, parms);
                }

                SaveRow(sb, Cells, i, options, parms);

                if (sb.Length > 0)
                {
                    sw.WriteLine(sb.ToString());
                }
            }
            sw.Flush();
        }

        private void SaveRow(StringBuilder sb, GridPanel p, int row, GridSaveOptions options, params string[] parms)
        {
            // avoid invisible rows
            if (options.HasFlag(GridSaveOptions.VisibleRows) && p.Rows[row].ActualHeight == 0)
            {
                return;
            }

            var columnCount = 0;
            var formatted = options.HasFlag(GridSaveOptions.Formatted);
            var visibleColumns = options.HasFlag(GridSaveOptions.VisibleColumns);

            for (int c = 0; c < p.Columns.Count; c++)
            {
                // avoid invisible columns
                if (visibleColumns && p.Columns[c].ActualWidth == 0)
                {
                    continue;
                }

                // separator
                if (sb.Length > 0 || columnCount > 0)
                {
                    sb.Append(parms[0]);
                }

                // get item
                var txt = GetCellText(p, row, c, formatted);

                // escape quotes and line separators
                txt = txt.Replace(parms[1], parms[2]);

                // quote encode value 
                sb.AppendFormat(parms[3], txt);
                columnCount++;
            }

            // add extra space if we got a row but all values were empty
            if (columnCount > 0 && sb.Length == 0)
            {
                sb.Append(' ');
            }
        }

        private static string GetCellText(GridPanel panel, int row, int col, bool formatted)
        {
            // get non-null value
            string txt;
            if (!formatted)
            {
                // Unformatted output uses ToString of the raw value, with null turned into an
                // empty string.
                txt = panel[row, col]?.ToString() ?? string.Empty;
            }
            else
            {
                txt = panel.GetCellText(row, col);
            }

            return txt;
        }

        private void SaveHtml(StreamWriter sw, GridSaveOptions options)
        {
            // build html
            sw.WriteLine("<html>");
            sw.WriteLine("<head>");
            sw.WriteLine("<style type='text/css'>");
            sw.WriteLine(GetCss(options));
            sw.WriteLine("</style>");
            sw.WriteLine("</head>");
            sw.WriteLine("<body>");
            sw.WriteLine("<table cellspacing='0'>");

            // columns
            var useRows = HeadersVisibility.HasFlag(GridHeadersVisibility.Row) && options.HasFlag(GridSaveOptions.SaveRowHeaders);
            var useCols = HeadersVisibility.HasFlag(GridHeadersVisibility.Column) && options.HasFlag(GridSaveOptions.SaveColumnHeaders);
            var visCols = options.HasFlag(GridSaveOptions.VisibleColumns);

            sw.WriteLine("<colgroup>");
            // Declares one col for each exported column, row-header columns first, to match the
            // cell order in each tr.
            foreach (var c in (useRows ? RowHeaderColumns.Concat(Columns) : (IEnumerable<GridColumn>)Columns)
                .Where(c => !visCols || c.ActualWidth > 0))
            {
                // column width
                var style = GetCSSWidth(c.ActualDefaultWidth);

                // column background
                var background = default(string);

                if (!c.BackgroundColor.IsDefaultColor())
                {
                    background = GetCSSBackground(c.BackgroundColor);
                }

                if (!string.IsNullOrWhiteSpace(background))
                {
                    // Joins width and background with "; ". Each part may be missing.
                    style += (string.IsNullOrWhiteSpace(style) ? "" : "; ") + background;
                }

                if (!string.IsNullOrWhiteSpace(style))
                {
                    style = " style='" + style + "'";
                }

                // write html
                sw.WriteLine("<col" + style + "/>");
            }
            sw.WriteLine("</colgroup>");

            // headers
            if (useCols)
            {
                sw.WriteLine("<thead>");
                for (int i = 0; i < ColumnHeaders.Rows.Count; i++)
                {
                    var sb = new StringBuilder();
                    if (useRows)
                    {
                        SaveRowHtml(sb, TopLeftCells, i, options);
                    }
                    SaveRowHtml(sb, ColumnHeaders, i, options);
                    sw.WriteLine(@"<tr>");
                    sw.Write(sb.ToString());
                    sw.WriteLine(@"</tr>");
                }
                sw.WriteLine("</thead>");
            }

            // data
            sw.WriteLine("<tbody>");
            // Uses every content row. SaveRowHtml skips hidden ones when VisibleRows is set.
            for (int i = 0; i < Rows.Count; i++)
            {
                var sb = new StringBuilder();
                if (useRows)
                {
                    SaveRowHtml(sb, RowHeaders, i, options);
                }
                SaveRowHtml(sb, Cells, i, options);
                sw.WriteLine(@"<tr>");
                sw.Write(sb.ToString());
                sw.WriteLine(@"</tr>");
            }
            sw.WriteLine("</tbody>");

            // end html
            sw.WriteLine("</table>\r\n</body>\r\n</html>");
            sw.Flush();
        }

        // creates a css style block for the given grid (enough to render the grid, but much lighter than the entire css file)
        private string GetCss(GridSaveOptions options)
        {
            var sb = new StringBuilder();

            // get font
            var fontName = "Segoe UI";
            // Used if TextSize is not finite.
            var fontSize = 15.0;

            if (TextSize.IsFinite())
            {
                fontSize = TextSize;
            }

            // defaults for the entire grid
            sb.AppendLine("table {");
            sb.AppendLine("font-family:" + fontName + ";");
            // Converts pixels at 96 dpi to points. Example: 15px × 72 / 96 = 11.25pt. The
            // invariant culture keeps a '.' as the decimal mark.
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "font-size:{0:0.##}pt;", fontSize / 96.0 * 72.0));          // 96 dpi = 72pt
            sb.AppendLine("width:100%;");
            sb.AppendLine("border-spacing:0px;");
            sb.AppendLine("table-layout: fixed;");
            sb.AppendLine("white-space: nowrap;");
            sb.AppendLine("}");

            // row styles
            var alternatingBkg = AlternatingRowBackgroundColor;
            var alternatingFore = AlternatingRowTextColor;
            var rowBkg = RowBackgroundColor;
            var rowFore = RowTextColor;

            // use nth-child selector to generate alternate styles
            var useAlternatingStyle = alternatingBkg.IsDefaultColor() == false || alternatingFore.IsDefaultColor() == false;

            if (useAlternatingStyle)
            {
                // alternate row styles
                if (alternatingBkg.IsDefaultColor() == false || alternatingFore.IsDefaultColor() == false)
                {
                    sb.AppendLine("tbody tr:nth-child(even) {");
                    if (alternatingBkg.IsDefaultColor() == false)
                    {
                        sb.AppendLine(GetCSSBackground(alternatingBkg) + ";");
                    }
                    if (alternatingFore.IsDefaultColor() == false)
                    {
                        sb.AppendLine(GetCSSColor(alternatingFore) + ";");
                    }
                    sb.AppendLine("}");
                }

                // normal rows (only needed if alternating rows are active)
                if (rowBkg != ThemeEx.BackgroundColor || (!rowFore.IsDefaultColor() && rowFore != ThemeEx.ForegroundColor))
                {
                    sb.AppendLine("tbody tr:nth-child(odd) {");
                    if (rowBkg != ThemeEx.BackgroundColor)
                    {
                        sb.AppendLine(GetCSSBackground(rowBkg) + ";");
                    }
                    if (!rowFore.IsDefaultColor() && rowFore != ThemeEx.ForegroundColor)
                    {
                        sb.AppendLine(GetCSSColor(rowFore) + ";");
                    }
                    sb.AppendLine("}");
                }
            }

            // cell styles
            sb.Append(GetCellTypeStyle(GridCellType.Cell, !useAlternatingStyle));
            sb.Append(GetCellTypeStyle(GridCellType.ColumnHeader));
            sb.Append(GetCellTypeStyle(GridCellType.RowHeader));
            sb.Append(GetCellTypeStyle(GridCellType.TopLeft));

            // done
            return sb.ToString();
        }

        private string GetCellTypeStyle(GridCellType cellType, bool generateColors = true)
        {
            var sb = new StringBuilder();
            // The class name is the cell type in camel case, matching the class attribute that
            // SaveRowHtml writes.
            sb.AppendLine("." + cellType.ToString().ToCamel() + " {");

            switch (cellType)
            {
                case GridCellType.Cell:
                    var border = GetCSSBorder(GridLinesVisibility, GridLinesColor, GridLinesWidth);

                    if (!string.IsNullOrWhiteSpace(border))
                    {
                        sb.AppendLine(border + ";");
                    }

                    if (generateColors && RowBackgroundColor != ThemeEx.BackgroundColor)
                    {
                        sb.AppendLine(GetCSSBackground(RowBackgroundColor) + ";");
                    }
                    if (generateColors && !RowTextColor.IsDefaultColor() && RowTextColor != ThemeEx.ForegroundColor)
                    {
                        sb.AppendLine(GetCSSColor(RowTextColor) + ";");
                    }
                    break;

                case GridCellType.ColumnHeader:
                    border = GetCSSBorder(ColumnHeaderGridLinesVisibility, HeaderGridLinesColor, GridLinesWidth);

                    if (!string.IsNullOrWhiteSpace(border))
                    {
                        sb.AppendLine(border + ";");
                    }

                    if (generateColors && ColumnHeaderBackgroundColor != ThemeEx.BackgroundColor)
                    {
                        sb.AppendLine(GetCSSBackground(ColumnHeaderBackgroundColor) + ";");
                    }
                    if (generateColors && !ColumnHeaderTextColor.IsDefaultColor() && ColumnHeaderTextColor != ThemeEx.ForegroundColor)
                    {
                        sb.AppendLine(GetCSSColor(ColumnHeaderTextColor) + ";");
                    }
                    break;

                case GridCellType.RowHeader:
                    border = GetCSSBorder(RowHeaderGridLinesVisibility, HeaderGridLinesColor, GridLinesWidth);

                    if (!string.IsNullOrWhiteSpace(border))
                    {
                        sb.AppendLine(border + ";");
                    }

                    if (generateColors && RowHeaderBackgroundColor != ThemeEx.BackgroundColor)
                    {
                        sb.AppendLine(GetCSSBackground(RowHeaderBackgroundColor) + ";");
                    }
                    if (generateColors && !RowHeaderTextColor.IsDefaultColor() && RowHeaderTextColor != ThemeEx.ForegroundColor)
                    {
                        sb.AppendLine(GetCSSColor(RowHeaderTextColor) + ";");
                    }
                    break;

                case GridCellType.TopLeft:

                    border = GetCSSBorder(TopLeftHeaderGridLinesVisibility, HeaderGridLinesColor, GridLinesWidth);

                    if (!string.IsNullOrWhiteSpace(border))
                    {
                        sb.AppendLine(border + ";");
                    }

                    // The top-left cell uses its own background if one is set, otherwise the
                    // column-header background.
                    var background = ColorEx.Cascade(
                        () => TopLeftCellBackgroundColor,
                        () => ColumnHeaderBackgroundColor);

                    if (generateColors && background != ThemeEx.BackgroundColor)
                    {
                        sb.AppendLine(GetCSSBackground(background) + ";");
                    }
                    break;
            }

            sb.AppendLine(GetCSSPadding(CellPadding) + ";");
            sb.AppendLine("overflow: hidden;");
            sb.AppendLine("}");

            return sb.ToString();
        }

        private void SaveRowHtml(StringBuilder sb, GridPanel p, int row, GridSaveOptions options)
        {
            // avoid invisible rows
            if (options.HasFlag(GridSaveOptions.VisibleRows) && p.Rows[row].ActualHeight == 0)
            {
                return;
            }

            var formatted = options.HasFlag(GridSaveOptions.Formatted);
            var visibleColumns = options.HasFlag(GridSaveOptions.VisibleColumns);

            for (int c = 0; c < p.Columns.Count; c++)
            {
                var col = p.Columns[c];

                // avoid invisible columns
                if (visibleColumns && col.ActualWidth == 0)
                {
                    continue;
                }

                var txt = GetCellText(p, row, c, formatted);
                txt = HtmlEncode(txt);
                // Empty cells get a non-breaking space so the browser still draws the cell.
                if (string.IsNullOrEmpty(txt))
                {
                    txt = "&nbsp;";
                }

                // Only the top-left cell of a merged range writes a td, with row and column spans.
                // The other cells it covers are skipped.
                var merged = MergeManager.GetMergedRange(p.CellType, new GridCellRange(row, c));
                if (merged.Row == row && merged.Column == c)
                {
                    // write colspans and rowspans
                    var cs = merged.Columns.Count();
                    var colSpan = cs > 1
                        ? string.Format(" colspan='{0}'", cs)
                        : "";
                    var rs = merged.Rows.Count();
                    var rowSpan = rs > 1
                        ? string.Format(" rowspan='{0}'", rs)
                        : "";

                    // style for alignment
                    var align = GetCSSTextAlign(col.HorizontalAlignment);
                    var style = string.IsNullOrWhiteSpace(align)
                        ? ""
                        : " style='" + align + "'";

                    // finish cell
                    sb.Append("<td" + rowSpan + colSpan + style + " class='" + p.CellType.ToString().ToCamel() + "'>");
                    sb.Append(txt);
                    sb.Append("</td>\r\n");
                }
            }
        }

        // get CSS width
        private static string GetCSSWidth(GridLength length)
        {
            // Star and auto widths have no pixel value, so no width is written for them.
            if (length.IsAbsolute)
            {
                return string.Format("width:{0}px", (int)length.Value);
            }
            return null;
        }

        // get CSSn text alignment
        private static string GetCSSTextAlign(GravityFlags alignment)
        {
            if (alignment == HorizontalAlignmentEx.Center) return "text-align:center";
            if (alignment == HorizontalAlignmentEx.Right) return "text-align:right";
            return null;
        }

        // get cell border
        private string GetCSSBorder(GridLinesVisibility visibility, Color? color, double width)
        {
            // Horizontal lines use top and bottom borders, vertical lines use left and right. Any
            // other visibility gives an empty string, which callers skip.
            var s = color.ToHexString();

            switch (visibility)
            {
                case GridLinesVisibility.Horizontal:
                    return string.Format(CultureInfo.InvariantCulture, "border-top: {0}px solid {1};" + "border-bottom: {2}px solid {3}", width, s, width, s);

                case GridLinesVisibility.Vertical:
                    return string.Format(CultureInfo.InvariantCulture, "border-left: {0}px solid {1};" + "border-right: {2}px solid {3}", width, s, width, s);

                case GridLinesVisibility.All:
                    return string.Format(CultureInfo.InvariantCulture, "border: {0}px solid {1}", width, s);

                default:
                    return "";
            }
        }

        // get cell foreground
        private string GetCSSColor(Color? color)
        {
            return "color: " + color.ToHexString();
        }

        // get cell background
        private string GetCSSBackground(Color? background)
        {
            return "background-color: " + background.ToHexString();
        }

        // get css padding string
        private string GetCSSPadding(C1Thickness padding)
        {
            return string.Format(CultureInfo.InvariantCulture, "padding: {0}px {1}px {2}px {3}px", padding.Top, padding.Right, padding.Bottom, padding.Left);
        }

        // HtmlEncode a string
        private static string HtmlEncode(string s)
        {
            // & is replaced first so the entities added afterwards are not escaped again.
            if (string.IsNullOrEmpty(s)) return string.Empty;
            s = s.Replace(@"&", "&amp;");
            s = s.Replace(@"<", "&lt;");
            s = s.Replace(@">", "&gt;");
            return s;
        }

        #region dependency proeprties

        /// <summary>
        /// Identifies the <see cref="FlexGrid.ItemsSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyPropertyEx.Register<FlexGrid, IEnumerable>("ItemsSource", null, (s, o, n) => { s.OnItemsSourceChanging(o, n); }, (s, o, n) => s.OnItemsSourceChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="FlexGrid.AutoGenerateColumns"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoGenerateColumnsProperty = DependencyPropertyEx.Register<FlexGrid, bool>("AutoGenerateColumns", true, null, (s, o, n) => s.OnAutoGenerateColumnsChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="FlexGrid.GroupHeaderConverter"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupHeaderConverterProperty = DependencyPropertyEx.Register<FlexGrid, IValueConverter>("GroupHeaderConverter", null, null, (grid, o, n) => grid.Refresh());

        /// <summary>
        /// Identifies the <see cref="FlexGrid.GroupHeaderFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupHeaderFormatProperty = DependencyPropertyEx.Register<FlexGrid, String>("GroupHeaderFormat", "{value} ({count:n0} items)", null, (grid, o, n) => grid.Refresh());

        /// <summary>
        /// Identifies the <see cref="FlexGrid.AllowSorting"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowSortingProperty = DependencyPropertyEx.Register<FlexGrid, bool>("AllowSorting", true);

        /// <summary>
        /// Identifies the <see cref="FlexGrid.ShowSort"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowSortProperty = DependencyPropertyEx.Register<FlexGrid, bool>("ShowSort", true, null, (grid, o, n) => grid.Refresh());

        /// <summary>
        /// Identifies the <see cref="FlexGrid.ShowOutlineBar"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowOutlineBarProperty = DependencyPropertyEx.Register<FlexGrid, bool>("ShowOutlineBar", false, null, (grid, o, n) => grid.Refresh());

        /// <summary>
        /// Identifies the <see cref="FlexGrid.GroupRowPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowPositionProperty = DependencyPropertyEx.Register<FlexGrid, GridGroupRowPosition>("GroupRowPosition", GridGroupRowPosition.AboveData, null, (grid, o, n) => grid.OnGroupRowPositionChanged());

        /// <summary>
        /// Identifies the <see cref="FlexGrid.NewRowPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowPositionProperty = DependencyPropertyEx.Register<FlexGrid, GridNewRowPosition>("NewRowPosition", GridNewRowPosition.None, null, (grid, o, n) => grid.OnNewRowPositionChanged());

        /// <summary>
        /// Identifies the <see cref="FlexGrid.NewRowPlaceholder"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowPlaceholderProperty = DependencyPropertyEx.Register<FlexGrid, string>("NewRowPlaceholder", null, null, (grid, o, n) => grid.OnNewRowPlaceholderChanged());

        /// <summary>
        /// Identifies the <see cref="FlexGrid.SortAscendingIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortAscendingIconTemplateProperty = DependencyPropertyEx.Register<FlexGrid, C1IconTemplate>("SortAscendingIconTemplate", null, null, (grid, o, n) => grid.Refresh());

        /// <summary>
        /// Identifies the <see cref="FlexGrid.SortDescendingIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortDescendingIconTemplateProperty = DependencyPropertyEx.Register<FlexGrid, C1IconTemplate>("SortDescendingIconTemplate", null, null, (grid, o, n) => grid.Refresh());

        /// <summary>
        /// Identifies the <see cref="FlexGrid.SortIconPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortIconPositionProperty = DependencyPropertyEx.Register<FlexGrid, GridSortIconPosition>("SortIconPosition", GridSortIconPosition.Inline, null, (grid, o, n) => grid.Refresh());

        /// <summary>
        /// Identifies the <see cref="FlexGrid.GroupExpandedIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupExpandedIconTemplateProperty = DependencyPropertyEx.Register<FlexGrid, C1IconTemplate>("GroupExpandedIconTemplate", C1IconTemplate.ChevronDown, null, (s, o, n) => s.Refresh());

        /// <summary>
        /// Identifies the <see cref="FlexGrid.GroupCollapsedIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupCollapsedIconTemplateProperty = DependencyPropertyEx.Register<FlexGrid, C1IconTemplate>("GroupCollapsedIconTemplate", null, null, (s, o, n) => s.Refresh());

        /// <summary>
        /// Identifies the <see cref="FlexGrid.EditIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EditIconTemplateProperty = DependencyPropertyEx.Register<FlexGrid, C1IconTemplate>("EditIconTemplate", C1IconTemplate.Edit, null, (s, o, n) => s.Refresh());

        /// <summary>
        /// Identifies the <see cref="FlexGrid.NewRowIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowIconTemplateProperty = DependencyPropertyEx.Register<FlexGrid, C1IconTemplate>("NewRowIconTemplate", C1IconTemplate.Asterisk, null, (s, o, n) => s.Refresh());

        /// <summary>
        /// Identifies the <see cref="FlexGrid.DefaultColumnWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultColumnWidthProperty = DependencyPropertyEx.Register<FlexGrid, GridLength>("DefaultColumnWidth", new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH), null, (grid, o, n) =>
        {
            // The cached value is updated before the dimensions are invalidated, so the re-measure
            // reads the new default.
            grid.ActualDefaultColumnWidth = n;
            grid.InvalidateAllColumnsDimensions();
        });

        /// <summary>
        /// Identifies the <see cref="FlexGrid.DefaultRowHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultRowHeightProperty = DependencyPropertyEx.Register<FlexGrid, GridLength>("DefaultRowHeight", new GridLength(GridRow.DEFAULT_ROW_HEIGHT), null, (grid, o, n) =>
        {
            grid.ActualDefaultRowHeight = n;
            grid.InvalidateAllRowsDimensions();
        });

        /// <summary>
        /// Identifies the <see cref="FlexGrid.DefaultRowHeaderColumnWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultRowHeaderColumnWidthProperty = DependencyPropertyEx.Register<FlexGrid, GridLength>("DefaultRowHeaderColumnWidth", new GridLength(GridRow.DEFAULT_ROW_HEIGHT), null, (grid, o, n) => 
        { 
            grid.ActualDefaultRowHeaderColumnWidth = n;
            grid.InvalidateAllColumnsDimensions();
        });

        /// <summary>
        /// Identifies the <see cref="FlexGrid.DefaultColumnHeaderRowHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultColumnHeaderRowHeightProperty = DependencyPropertyEx.Register<FlexGrid, GridLength>("DefaultColumnHeaderRowHeight", new GridLength(GridRow.DEFAULT_ROW_HEIGHT), null, (grid, o, n) =>
        {
            grid.ActualDefaultColumnHeaderRowHeight = n;
            grid.InvalidateAllRowsDimensions();
        });


        /// <summary>
        /// Identifies the <see cref="FlexGrid.MinColumnWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinColumnWidthProperty = DependencyPropertyEx.Register<FlexGrid, double>("MinColumnWidth", 0.0, null, (grid, o, n) =>
        {
            grid.ActualMinColumnWidth = n;
            grid.InvalidateAllColumnsDimensions();
        });

        /// <summary>
        /// Identifies the <see cref="FlexGrid.MinRowHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinRowHeightProperty = DependencyPropertyEx.Register<FlexGrid, double>("MinRowHeight", 0.0, null, (grid, o, n) =>
        {
            grid.ActualMinRowHeight = n;
            grid.InvalidateAllRowsDimensions();
        });

        /// <summary>
        /// Identifies the <see cref="FlexGrid.MaxColumnWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxColumnWidthProperty = DependencyPropertyEx.Register<FlexGrid, double>("MaxColumnWidth", double.PositiveInfinity, null, (grid, o, n) =>
        {
            grid.ActualMaxColumnWidth = n;
            grid.InvalidateAllColumnsDimensions();
        });

        /// <summary>
        /// Identifies the <see cref="FlexGrid.MaxRowHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxRowHeightProperty = DependencyPropertyEx.Register<FlexGrid, double>("MaxRowHeight", double.PositiveInfinity, null, (grid, o, n) =>
        {
            grid.ActualMaxRowHeight = n;
            grid.InvalidateAllRowsDimensions();
        });

        /// <summary>
        /// Identifies the <see cref="FlexGrid.AutoSizeMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoSizeModeProperty = DependencyPropertyEx.Register<FlexGrid, GridAutoSizeMode>("AutoSizeMode", GridAutoSizeMode.Both, null, (grid, o, n) => grid.ActualAutoSizeMode = n);

        /// <summary>
        /// Identifies the <see cref="FlexGrid.TreeIndent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TreeIndentProperty = DependencyPropertyEx.Register<FlexGrid, double>("TreeIndent", DefaultTreeIndent, null, (grid, o, n) => 
        {
            // Updates the cached indent read during layout, then redraws.
            grid.ActualTreeIndent = n;
            grid.Refresh();
        });

        /// <summary>
        /// Identifies the <see cref="FlexGrid.GroupRowBackgroundColor"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty GroupRowBackgroundColorProperty = DependencyPropertyEx.Register<FlexGrid, Color?>("GroupRowBackgroundColor", GridBase.DefaultHeaderBackgroundColor, null, (grid, o, n) => grid.Refresh());

        /// <summary>
        /// Identifies the <see cref="FlexGrid.GroupRowTextColor"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty GroupRowTextColorProperty = DependencyPropertyEx.Register<FlexGrid, Color?>("GroupRowTextColor", ThemeEx.ForegroundColor, null, (grid, o, n) => grid.Refresh());

        /// <summary>
        /// Identifies the <see cref="FlexGrid.AlternatingRowBackgroundColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AlternatingRowBackgroundColorProperty = DependencyPropertyEx.Register<FlexGrid, Color?>("AlternatingRowBackgroundColor", ColorEx.Default, null, (grid, o, n) => grid.Refresh());

        /// <summary>
        /// Identifies the <see cref="FlexGrid.AlternatingRowTextColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AlternatingRowTextColorProperty = DependencyPropertyEx.Register<FlexGrid, Color?>("AlternatingRowTextColor", ColorEx.Default, null, (grid, o, n) => grid.Refresh());

        /// <summary>
        /// Identifies the <see cref="FlexGrid.NewRowBackgroundColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowBackgroundColorProperty = DependencyPropertyEx.Register<FlexGrid, Color?>("NewRowBackgroundColor", ColorEx.Default, null, (grid, o, n) => grid.Refresh());

        /// <summary>
        /// Identifies the <see cref="FlexGrid.NewRowTextColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowTextColorProperty = DependencyPropertyEx.Register<FlexGrid, Color?>("NewRowTextColor", ColorEx.Default, null, (grid, o, n) => grid.Refresh());

        /// <summary>
        /// Identifies the <see cref="FlexGrid.GroupRowTextSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowTextSizeProperty = DependencyPropertyEx.Register<GridBase, float>("GroupRowTextSize", ThemeEx.HeaderTextSize, null, (grid, o, n) => grid.Refresh());

        /// <summary>
        /// Identifies the <see cref="FlexGrid.GroupRowTypeface"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowTypefaceProperty = DependencyPropertyEx.Register<GridBase, Typeface>("GroupRowTypeface", null, null, (grid, o, n) => grid.Refresh());

        /// <summary>
        /// Identifies the <see cref="FlexGrid.DefaultGroupRowHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultGroupRowHeightProperty = DependencyPropertyEx.Register<FlexGrid, GridLength>("DefaultGroupRowHeight", new GridLength(GridRow.DEFAULT_ROW_HEIGHT), null, (grid, o, n) => 
        { 
            grid.ActualDefaultGroupRowHeight = n;
            grid.Refresh();
        });
        #endregion
    }
}
