using C1.CodeGeneration;
using C1.DataCollection;
using C1.WPF.Core;
using C1.WPF.Grid.Automation;
using C1.WPF.Input;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Represents a control that displays data in a fully customizable flexible grid.
    /// </summary>
    [C1.CodeGeneration.C1ControlAttribute(GenerateTheme = true)]
    [StyleTypedProperty(Property = "PopupStyle", StyleTargetType = typeof(C1.WPF.Input.C1PopupBorder))]
    [StyleTypedProperty(Property = "ErrorToolTipStyle", StyleTargetType = typeof(ToolTip))]
    public partial class FlexGrid : C1GridControl, IGridPrintFactory
    {
        /// <summary>
        /// Column definitions for the data area. Row header columns are kept in the separate
        /// _rowHeaderColumns collection.
        /// </summary>
        GridColumnCollection _columns;
        /// <summary>
        /// Declared with the content-row collection type. The public Rows property exposes it only
        /// as the base GridRowCollection.
        /// </summary>
        GridContentRowCollection _rows;
        GridColumnCollection _rowHeaderColumns;
        GridRowCollection _columnHeaderRows;
        GridRowCollection _columnFooterRows;
        IDataCollection<object> _dataCollection;
        /// <summary>
        /// Kept next to _dataCollection, which is exposed read-only through DataCollection.
        /// </summary>
        bool _isInternalDataCollection;
        /// <summary>
        /// Replaced only through the MergeManager setter, which keeps the Grid back-reference of
        /// the old and new managers in step.
        /// </summary>
        GridMergeManager _mergeManager;

        /// <summary>
        /// Resolved styles for each kind of row and header, each held as a
        /// CachedValue&lt;Style&gt;. They are separate from the Style dependency properties
        /// declared below.
        /// </summary>
        CachedValue<Style> _actualRowStyle;
        CachedValue<Style> _actualAlternatingRowStyle;
        CachedValue<Style> _actualNewRowStyle;
        CachedValue<Style> _actualGroupRowStyle;
        CachedValue<Style> _actualColumnHeaderStyle;
        CachedValue<Style> _actualColumnFooterStyle;
        CachedValue<Style> _actualRowHeaderStyle;
        CachedValue<Style> _actualTopLeftHeaderStyle;
        CachedValue<Style> _actualBottomLeftHeaderStyle;
        CachedValue<Style> _actualColumnHeaderSelectedStyle;
        CachedValue<Style> _actualColumnFooterSelectedStyle;
        CachedValue<Style> _actualRowHeaderSelectedStyle;
        /// <summary>
        /// Error styles come in three kinds: cells (_actualErrorStyle), rows (_actualRowErrorStyle)
        /// and row headers (_actualRowHeaderErrorStyle).
        /// </summary>
        CachedValue<Style> _actualErrorStyle;
        CachedValue<Style> _actualRowErrorStyle;
        CachedValue<Style> _actualRowHeaderErrorStyle;
        GridRowEditingState _editingRowState;
        bool _changingSelection;
        bool _isLoadingDesignTimeData;
        bool _isItemsSourceForDesignTime;
        /// <summary>
        /// Peer object for UI automation, kept next to the AutomationEnabled property.
        /// </summary>
        FlexGridAutomationPeer _peer;
        int _maxPages;
        Thickness _margin;
        GridScaleMode _scaleMode;
        string _docName;
        /// <summary>
        /// Lazy evaluates its factory once, on first access to Value, and returns that same ThemeEx
        /// from then on.
        /// </summary>
        Lazy<ThemeEx> _getThemeFunc;

        /// <summary>
        /// Static, so one value is shared by every FlexGrid instance in the process.
        /// </summary>
        internal static double DefaultTreeIndent;
        /// <summary>
        /// Static and shared by all grids. Any change to this Style object affects every grid that
        /// uses it.
        /// </summary>
        private static Style DEFAULT_GROUP_ROW_STYLE;
        /// <summary>
        /// By default only column headers are shown, so the row header columns stay hidden until
        /// HeadersVisibility is changed.
        /// </summary>
        private const GridHeadersVisibility DEFAULT_HEADERS_VISIBILITY = GridHeadersVisibility.Column;

        /// <summary>
        /// The Actual* values are settable only inside this class. They are kept apart from the
        /// matching dependency properties (MinColumnWidth, MinRowHeight, AllowMerging,
        /// TreeColumnIndex and so on), so read these when the effective value is needed.
        /// </summary>
        internal double ActualMinColumnWidth { get; private set; }
        internal double ActualMinRowHeight { get; private set; }

        internal GridAllowMerging ActualAllowMerging { get; private set; }

        /// <summary>
        /// Effective tree anchor column. It may differ from the value set through
        /// TreeColumnIndexProperty.
        /// </summary>
        internal int ActualTreeColumnIndex { get; private set; }

        internal GridTreeLinesMode ActualTreeLinesMode { get; private set; }
        internal GridTreeIndentMode ActualTreeIndentMode { get; private set; }

        /// <summary>
        /// Static and shared by all grids. It is not initialized in this declaration.
        /// </summary>
        internal static Regex GROUP_HEADER_REGEX;

        /// <summary>
        /// Gets or sets the factory associated with the <see cref="FlexGrid"/> control.
        /// </summary>
        /// <remarks>
        /// When assigning a custom factory, it is necessary to call <see cref="FlexGrid.Refresh"/> method
        /// on the associated grid to update the UI accordingly.
        /// </remarks>
        public GridCellFactory CellFactory
        {
            // Because the cast uses "as", this returns null whenever the base Adapter is not a
            // GridCellFactory.
            get { return Adapter as GridCellFactory; }
            set 
            { 
                // A null factory is never stored; it is replaced by a fresh default
                // GridCellFactory. The Parent of whichever factory ends up in Adapter is then
                // cleared. A new factory takes effect on screen only after Refresh, as the remarks
                // require.
                Adapter = value ?? new GridCellFactory();
                (Adapter as GridCellFactory).Parent = null;
            }
        }

        /// <summary>
        /// Gets or sets the merge manager.
        /// </summary>
        public GridMergeManager MergeManager
        {
            get { return _mergeManager; }
            set
            {
                // Only a manager that is already attached is released. On the first assignment
                // there is nothing to detach.
                if (_mergeManager != null)
                {
                    // Keep this ahead of clearing Grid: the refresh runs while the outgoing
                    // manager is still linked to this grid.
                    Refresh();
                    _mergeManager.Grid = null;
                }

                // Null falls back to a new default GridMergeManager, so this property never reads
                // as null after any assignment. Assigning the instance that is already set
                // refreshes, detaches and reattaches it, and it ends linked to this grid.
                _mergeManager = value ?? new GridMergeManager();
                // Back-reference from the manager to the grid it serves. It is set only after the
                // old manager has been cut loose.
                _mergeManager.Grid = this;
            }
        }

        /// <summary>
        /// "new" hides the base KeyboardHandler with a narrower type. The getter yields null if the
        /// base holds a handler of another type.
        /// </summary>
        internal new GridKeyboardHandler KeyboardHandler
        {
            get { return base.KeyboardHandler as GridKeyboardHandler; }
            set { base.KeyboardHandler = value; }
        }

        #region DependencyProperties

        /// <summary>
        /// Gets or sets a value that indicates how the user can select cells.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty;

        /// <summary>
        /// Gets or sets a value that indicates how cells are highlighted when the mouse is over them.
        /// </summary>
        public static readonly DependencyProperty MouseOverModeProperty;

        /// <summary>
        /// Change hooks for ItemsSource. OnItemsSourceChanging raises ItemsSourceChanging and
        /// OnItemsSourceChanged raises ItemsSourceChanged. Subscribers to the first event see the
        /// grid before the new source is applied.
        /// </summary>
        [C1DependencyProperty(OnChangingCallback = "OnItemsSourceChanging", OnChangingNeedsValues = true, OnChangedCallback = "OnItemsSourceChanged", OnChangedNeedsValues = true)]
        private IEnumerable _itemsSource;
        /// <summary>
        /// Gets or sets an enumerable collection used to populate the grid.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty;

        /// <summary>
        /// Path to each item's child collection. It is read relative to every item of ItemsSource.
        /// </summary>
        [C1DependencyProperty]
        private string _childItemsPath;
        /// <summary>
        /// Gets or sets the name or path that identifies the collection of child items 
        /// for items in the <see cref="FlexGrid.ItemsSource"/> collection.
        /// </summary>
        public static readonly DependencyProperty ChildItemsPathProperty;
        
        /// <summary>
        /// Gets or sets a value that indicates whether to generate columns automatically
        /// when the <see cref="FlexGrid.ItemsSource"/> is specified.
        /// </summary>
        public static readonly DependencyProperty AutoGenerateColumnsProperty;

        /// <summary>
        /// Requested minimum column width. ActualMinColumnWidth holds the effective value the grid
        /// uses.
        /// </summary>
        [C1DependencyProperty]
        private double _minColumnWidth;
        /// <summary>
        /// Gets or sets the minimum column width of the grid.
        /// </summary>
        public static readonly DependencyProperty MinColumnWidthProperty;

        /// <summary>
        /// Gets or sets the maximum column width of the grid.
        /// </summary>
        public static readonly DependencyProperty MaxColumnWidthProperty;

        /// <summary>
        /// Requested minimum row height. ActualMinRowHeight holds the effective value the grid
        /// uses.
        /// </summary>
        [C1DependencyProperty]
        private double _minRowHeight;
        /// <summary>
        /// Gets or sets the minimum row height of the grid.
        /// </summary>
        public static readonly DependencyProperty MinRowHeightProperty;

        /// <summary>
        /// Gets or sets the maximum height of each row in the grid.
        /// </summary>
        public static readonly DependencyProperty MaxRowHeightProperty;

        /// <summary>
        /// Gets or sets the default column width in the grid.
        /// </summary>
        public static readonly DependencyProperty DefaultColumnWidthProperty;

        /// <summary>
        /// Gets or sets the default height of the rows in the grid.
        /// </summary>
        public static readonly DependencyProperty DefaultRowHeightProperty;

        /// <summary>
        /// Gets or sets the default height of the column header rows in the grid.
        /// </summary>
        public static readonly DependencyProperty DefaultColumnHeaderRowHeightProperty;

        /// <summary>
        /// Gets or sets the default width of the row header columns in the grid.
        /// </summary>
        public static readonly DependencyProperty DefaultRowHeaderColumnWidthProperty;

        /// <summary>
        /// Requested merging mode. ActualAllowMerging holds the effective value, and _mergeManager
        /// decides the merged ranges.
        /// </summary>
        [C1DependencyProperty]
        private GridAllowMerging _allowMerging;
        /// <summary>
        /// Gets or sets a value that indicates whether and how the grid cells can be merged.
        /// </summary>
        public static readonly DependencyProperty AllowMergingProperty;

        /// <summary>
        /// The four frozen settings are counts of rows or columns, not pixel sizes.
        /// </summary>
        [C1DependencyProperty]
        private int _frozenRows;
        /// <summary>
        /// Gets or sets the number of non-scrolling rows at the top of the grid.
        /// </summary>
        public static readonly DependencyProperty FrozenRowsProperty;

        [C1DependencyProperty]
        private int _frozenBottomRows;
        /// <summary>
        /// Gets or sets the number of non-scrolling rows at the bottom of the grid.
        /// </summary>
        public static readonly DependencyProperty FrozenBottomRowsProperty;

        [C1DependencyProperty]
        private int _frozenColumns;
        /// <summary>
        /// Gets or sets the number of non-scrolling columns at the left side of the grid.
        /// </summary>
        public static readonly DependencyProperty FrozenColumnsProperty;

        [C1DependencyProperty]
        private int _frozenRightColumns;
        /// <summary>
        /// Gets or sets the number of non-scrolling columns at the right side of the grid.
        /// </summary>
        public static readonly DependencyProperty FrozenRightColumnsProperty;

        /// <summary>
        /// Nullable, so null is a valid value, distinct from every GridColumnOptionsMenuVisibility
        /// member.
        /// </summary>
        [C1DependencyProperty]
        private GridColumnOptionsMenuVisibility? _columnOptionsMenuVisibility;
        /// <summary>
        /// Gets or sets a value that controls whether the column options menu button is displayed.
        /// </summary>
        public static readonly DependencyProperty ColumnOptionsMenuVisibilityProperty;
        
        /// <summary>
        /// A new converter redraws the grid through Refresh, so existing group headers are
        /// reformatted at once.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private IValueConverter _groupHeaderConverter;
        /// <summary>
        /// Gets or sets the IValueConverter object used to format the group headers. 
        /// </summary>
        public static readonly DependencyProperty GroupHeaderConverterProperty;

        /// <summary>
        /// Gets or sets a composite string that specifies how to format the group row.
        /// </summary>
        public static readonly DependencyProperty GroupHeaderFormatProperty;

        /// <summary>
        /// Changes go through OnIsReadOnlyChanged rather than taking effect only when the value is
        /// next read.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "OnIsReadOnlyChanged")]
        private bool _isReadOnly;
        /// <summary>
        /// Gets or sets a value that indicates whether the user is allowed to edit data
        /// in the grid.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty;

        /// <summary>
        /// Gets or sets a value that indicates whether the user is allowed to sort
        /// grid columns by clicking headers or by using the context menu. 
        /// </summary>
        /// <remarks>
        /// If you set the property AllowSorting to false, the sorting feature will be disabled in the Context menu.
        /// That said, the sorting feature will be disabled even if you set the property Columns[i].AllowSorting to true.
        /// </remarks> 
        public static readonly DependencyProperty AllowSortingProperty;
        /// <summary>
        /// Gets or sets a value that indicates whether the user is allowed to filter
        /// grid columns using the context menu.
        /// </summary>
        /// <remarks>
        /// If you set the property AllowFiltering to false, the filtering feature will be disabled in the Context menu. 
        /// That said, the filtering feature will be disabled even if you set the property Columns[i].AllowFiltering to true.
        /// </remarks> 
        public static readonly DependencyProperty AllowFilteringProperty;
        /// <summary>
        /// Gets or sets a value that indicates whether the user is allowed to group
        /// grid columns using the context menu.
        /// </summary>
        /// <remarks>
        /// If you set the property AllowGrouping to false, the grouping feature will be disabled in the Context menu. 
        /// That said, the grouping feature will be disabled even if you set the property Columns[i].AllowGrouping to true.
        /// </remarks> 
        public static readonly DependencyProperty AllowGroupingProperty;
        /// <summary>
        /// Gets or sets a value that indicates whether the user is allowed to delete rows.
        /// </summary>
        /// <remarks>
        /// If you set the property AllowDeleting to false, the deleting feature will be disabled in the Context menu.
        /// </remarks> 
        public static readonly DependencyProperty AllowDeletingProperty;

        /// <summary>
        /// Gets or sets a value that indicates whether the sort options are shown in the context menu.
        /// </summary> 
        public static readonly DependencyProperty ShowSortProperty;

        /// <summary>
        /// Gets or sets a value that indicates whether the filter options are shown in the context menu.
        /// </summary>
        public static readonly DependencyProperty ShowFilterProperty;

        /// <summary>
        /// Gets or sets the indentation used for tree rows, in pixels.
        /// </summary>
        public static readonly DependencyProperty TreeIndentProperty;

        /// <summary>
        /// The change handler gets both the old and the new index. ActualTreeColumnIndex holds the
        /// effective anchor column.
        /// </summary>
        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private int _treeColumnIndex;
        /// <summary>
        /// Gets or sets the index to the column to use as the anchor for the tree.
        /// </summary>
        public static readonly DependencyProperty TreeColumnIndexProperty;

        [C1DependencyProperty]
        private GridTreeExpandMode _treeExpandMode;
        /// <summary>
        /// Gets or sets a value that indicates whether and how the plus/minus signs in tree rows are displayed.
        /// </summary>
        public static readonly DependencyProperty TreeExpandModeProperty;

        /// <summary>
        /// Requested tree line mode. ActualTreeLinesMode holds the effective value.
        /// </summary>
        [C1DependencyProperty]
        private GridTreeLinesMode _treeLinesMode;
        /// <summary>
        /// Gets or sets a value that indicates whether and how the grid shows lines to connect the group rows.
        /// </summary>
        public static readonly DependencyProperty TreeLinesModeProperty;

        /// <summary>
        /// Requested indent mode. ActualTreeIndentMode holds the effective value.
        /// </summary>
        [C1DependencyProperty]
        private GridTreeIndentMode _treeIndentMode;
        /// <summary>
        /// Gets or sets a value that indicates how the grid adjusts the tree lines indentation.
        /// </summary>
        public static readonly DependencyProperty TreeIndentModeProperty;

        /// <summary>
        /// Gets or sets the brush to use for drawing tree grid lines.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "InvalidateAllCells")]
        private Brush _treeLinesBrush;
        /// <summary>
        /// Gets or sets the brush to use for drawing
        /// tree grid lines.
        /// </summary>
        public static readonly DependencyProperty TreeLinesBrushProperty;

        /// <summary>
        /// Gets or sets the thickness of tree grid lines.
        /// </summary>
        public static readonly DependencyProperty TreeLinesThicknessProperty;

        /// <summary>
        /// Gets or sets the x-axis radius of the ellipse that is used to draw the rounded corner of grid lines.
        /// </summary>
        public static readonly DependencyProperty TreeLinesRadiusXProperty;

        /// <summary>
        /// Gets or sets the y-axis radius of the ellipse that is used to draw the rounded corner of grid lines.
        /// </summary>
        public static readonly DependencyProperty TreeLinesRadiusYProperty;

        /// <summary>
        /// Dash changes only invalidate the cells and do not refresh the whole grid. The
        /// TypeConverter lets the pattern be written in XAML as text and turned into a sequence of
        /// doubles.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "InvalidateAllCells")]
        [TypeConverter(typeof(DoubleArrayTypeConverter))]
        private IEnumerable<double> _treeLinesDashArray;
        /// <summary>
        /// Gets or sets the stroke dash pattern of tree grid lines.
        /// </summary>
        public static readonly DependencyProperty TreeLinesDashArrayProperty;

        [C1DependencyProperty]
        private Brush _rowBackground;
        /// <summary>
        /// Gets or sets the background color of rows.
        /// </summary>
        public static readonly DependencyProperty RowBackgroundProperty;

        /// <summary>
        /// Gets or sets the foreground color of rows.
        /// </summary>
        [C1DependencyProperty]
        private Brush _rowForeground;
        /// <summary>
        /// Gets or sets the foreground color of rows.
        /// </summary>
        public static readonly DependencyProperty RowForegroundProperty;
        
        [C1DependencyProperty]
        private Brush _columnHeaderBackground;
        /// <summary>
        /// Gets or sets the background color of column headers.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderBackgroundProperty;
        
        [C1DependencyProperty]
        private Brush _columnHeaderForeground;
        /// <summary>
        /// Gets or sets the foreground color of column headers.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderForegroundProperty;

        /// <summary>
        /// One C1Font field backs the header font. Size, family, weight and style are exposed below
        /// as four separate dependency properties.
        /// </summary>
        [C1DependencyProperty]
        private C1Font _columnHeaderFont;
        /// <summary>
        /// Gets or sets the font size of the column headers.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderFontSizeProperty;

        /// <summary>
        /// Gets or sets the name of the font used to render text in the column headers.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderFontFamilyProperty;

        /// <summary>
        /// Gets or sets the font weight of the column headers.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderFontWeightProperty;

        /// <summary>
        /// Gets or sets the font style of the column headers.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderFontStyleProperty;

        [C1DependencyProperty]
        private Brush _columnFooterBackground;
        /// <summary>
        /// Gets or sets the background color of column footers.
        /// </summary>
        public static readonly DependencyProperty ColumnFooterBackgroundProperty;

        [C1DependencyProperty]
        private Brush _columnFooterForeground;
        /// <summary>
        /// Gets or sets the foreground color of column footers.
        /// </summary>
        public static readonly DependencyProperty ColumnFooterForegroundProperty;

        /// <summary>
        /// One C1Font field backs the footer font. Size, family, weight and style are exposed as
        /// four separate dependency properties.
        /// </summary>
        [C1DependencyProperty]
        private C1Font _columnFooterFont;
        /// <summary>
        /// Gets or sets the font size of the column footers.
        /// </summary>
        public static readonly DependencyProperty ColumnFooterFontSizeProperty;

        /// <summary>
        /// Gets or sets the name of the font used to render text in the column footers.
        /// </summary>
        public static readonly DependencyProperty ColumnFooterFontFamilyProperty;

        /// <summary>
        /// Gets or sets the font weight of the column footers.
        /// </summary>
        public static readonly DependencyProperty ColumnFooterFontWeightProperty;

        /// <summary>
        /// Gets or sets the font style of the column footers.
        /// </summary>
        public static readonly DependencyProperty ColumnFooterFontStyleProperty;

        [C1DependencyProperty]
        private Brush _rowHeaderBackground;
        /// <summary>
        /// Gets or sets the background color of row headers.
        /// </summary>
        public static readonly DependencyProperty RowHeaderBackgroundProperty;

        [C1DependencyProperty]
        private Brush _rowHeaderForeground;
        /// <summary>
        /// Gets or sets the foreground color of row headers.
        /// </summary>
        public static readonly DependencyProperty RowHeaderForegroundProperty;

        /// <summary>
        /// One C1Font field backs the row header font. Size, family, weight and style are exposed
        /// as four separate dependency properties.
        /// </summary>
        [C1DependencyProperty]
        private C1Font _rowHeaderFont;
        /// <summary>
        /// Gets or sets the font size of the row headers.
        /// </summary>
        public static readonly DependencyProperty RowHeaderFontSizeProperty;

        /// <summary>
        /// Gets or sets the name of the font used to render text in the row headers.
        /// </summary>
        public static readonly DependencyProperty RowHeaderFontFamilyProperty;

        /// <summary>
        /// Gets or sets the font weight of the row headers.
        /// </summary>
        public static readonly DependencyProperty RowHeaderFontWeightProperty;

        /// <summary>
        /// Gets or sets the font style of the row headers.
        /// </summary>
        public static readonly DependencyProperty RowHeaderFontStyleProperty;

        [C1DependencyProperty]
        private Brush _topLeftHeaderBackground;
        /// <summary>
        /// Gets or sets the background color of the top left header.
        /// </summary>
        public static readonly DependencyProperty TopLeftHeaderBackgroundProperty;

        [C1DependencyProperty]
        private Brush _topLeftHeaderForeground;
        /// <summary>
        /// Gets or sets the foreground color of the top left header.
        /// </summary>
        public static readonly DependencyProperty TopLeftHeaderForegroundProperty;

        [C1DependencyProperty]
        private Brush _bottomLeftHeaderBackground;
        /// <summary>
        /// Gets or sets the background color of the bottom left header.
        /// </summary>
        public static readonly DependencyProperty BottomLeftHeaderBackgroundProperty;

        [C1DependencyProperty]
        private Brush _bottomLeftHeaderForeground;
        /// <summary>
        /// Gets or sets the foreground color of the bottom left header.
        /// </summary>
        public static readonly DependencyProperty BottomLeftHeaderForegroundProperty;

        /// <summary>
        /// The alternating brushes apply to odd rows. The plain row brushes apply to the rest.
        /// </summary>
        [C1DependencyProperty]
        private Brush _alternatingRowBackground;
        /// <summary>
        /// Gets or sets the background color of alternate (odd) rows.
        /// </summary>
        public static readonly DependencyProperty AlternatingRowBackgroundProperty;

        [C1DependencyProperty]
        private Brush _alternatingRowForeground;
        /// <summary>
        /// Gets or sets the foreground color of alternate (odd) rows.
        /// </summary>
        public static readonly DependencyProperty AlternatingRowForegroundProperty;

        [C1DependencyProperty]
        private Brush _groupRowBackground;
        /// <summary>
        /// Gets or sets the background color for group rows.
        /// </summary>
        public static readonly DependencyProperty GroupRowBackgroundProperty;

        [C1DependencyProperty]
        private Brush _groupRowForeground;
        /// <summary>
        /// Gets or sets the foreground color for group rows.
        /// </summary>
        public static readonly DependencyProperty GroupRowForegroundProperty;

        [C1DependencyProperty]
        private Brush _newRowBackground;
        /// <summary>
        /// Gets or sets the background color for the new rows.
        /// </summary>
        public static readonly DependencyProperty NewRowBackgroundProperty;

        [C1DependencyProperty]
        private Brush _newRowForeground;
        /// <summary>
        /// Gets or sets the foreground color for the new rows.
        /// </summary>
        public static readonly DependencyProperty NewRowForegroundProperty;

        /// <summary>
        /// Selection colors apply to selected cells. The cursor colors below apply to the current
        /// cell only.
        /// </summary>
        [C1DependencyProperty]
        private Brush _selectionBackground;
        /// <summary>
        /// Gets or sets the background color for selected cells.
        /// </summary>
        public static readonly DependencyProperty SelectionBackgroundProperty;

        /// <summary>
        /// Gets or sets the foreground color for selected cells.
        /// </summary>
        [C1DependencyProperty]
        private Brush _selectionForeground;
        /// <summary>
        /// Gets or sets the foreground color for selected cells.
        /// </summary>
        public static readonly DependencyProperty SelectionForegroundProperty;

        [C1DependencyProperty]
        private Brush _cursorBackground;
        /// <summary>
        /// Gets or sets the background color for the current cell.
        /// </summary>
        public static readonly DependencyProperty CursorBackgroundProperty;

        [C1DependencyProperty]
        private Brush _cursorForeground;
        /// <summary>
        /// Gets or sets the foreground color for the current cell.
        /// </summary>
        public static readonly DependencyProperty CursorForegroundProperty;

        [C1DependencyProperty]
        private Brush _editorBackground;
        /// <summary>
        /// Gets or sets the background color for the editor.
        /// </summary>
        public static readonly DependencyProperty EditorBackgroundProperty;

        [C1DependencyProperty]
        private Brush _editorForeground;
        /// <summary>
        /// Gets or sets the foreground color for the editor.
        /// </summary>
        public static readonly DependencyProperty EditorForegroundProperty;

        /// <summary>
        /// Selected-header colors exist separately for row headers, column headers and column
        /// footers.
        /// </summary>
        [C1DependencyProperty]
        private Brush _rowHeaderSelectedBackground;
        /// <summary>
        /// Gets or sets the background color for selected row headers.
        /// </summary>
        public static readonly DependencyProperty RowHeaderSelectedBackgroundProperty;

        [C1DependencyProperty]
        private Brush _columnHeaderSelectedBackground;
        /// <summary>
        /// Gets or sets the background color for selected column headers.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderSelectedBackgroundProperty;

        [C1DependencyProperty]
        private Brush _columnFooterSelectedBackground;
        /// <summary>
        /// Gets or sets the background color for selected column footers.
        /// </summary>
        public static readonly DependencyProperty ColumnFooterSelectedBackgroundProperty;

        [C1DependencyProperty]
        private Brush _rowHeaderSelectedForeground;
        /// <summary>
        /// Gets or sets the foreground color for selected row headers.
        /// </summary>
        public static readonly DependencyProperty RowHeaderSelectedForegroundProperty;

        [C1DependencyProperty]
        private Brush _columnHeaderSelectedForeground;
        /// <summary>
        /// Gets or sets the foreground color for selected column headers.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderSelectedForegroundProperty;

        [C1DependencyProperty]
        private Brush _columnFooterSelectedForeground;
        /// <summary>
        /// Gets or sets the foreground color for selected column footers.
        /// </summary>
        public static readonly DependencyProperty ColumnFooterSelectedForegroundProperty;
        #region tweakable style properties

        /// <summary>
        /// The three header grid line brushes are nullable, so null is an allowed value. Any change
        /// triggers Refresh.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private Brush? _columnHeaderGridLinesBrush;
        /// <summary>
        /// Gets or sets the brush to use for drawing grid lines in column headers.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderGridLinesBrushProperty;
        
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private Brush? _columnFooterGridLinesBrush;
        /// <summary>
        /// Gets or sets the brush to use for drawing grid lines in column footers.
        /// </summary>
        public static readonly DependencyProperty ColumnFooterGridLinesBrushProperty;
       
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private Brush? _rowHeaderGridLinesBrush;
        /// <summary>
        /// Gets or sets the brush to use for drawing grid lines in row headers.
        /// </summary>
        public static readonly DependencyProperty RowHeaderGridLinesBrushProperty;

        /// <summary>
        /// Gets or sets a value that determines which headers are displayed.
        /// </summary>
        public static readonly DependencyProperty HeadersVisibilityProperty;

        /// <summary>
        /// Gets or sets a value that determines whether and where to display
        /// grid lines between column headers.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderGridLinesVisibilityProperty;
        
        /// <summary>
        /// Gets or sets a value that determines whether and where to display
        /// grid lines between column footers.
        /// </summary>
        public static readonly DependencyProperty ColumnFooterGridLinesVisibilityProperty;

        /// <summary>
        /// Gets or sets a value that determines whether and where to display
        /// grid lines between row headers.
        /// </summary>
        public static readonly DependencyProperty RowHeaderGridLinesVisibilityProperty;

        /// <summary>
        /// Gets or sets a value that determines whether and where to display
        /// grid lines between the top left header cells.
        /// </summary>
        public static readonly DependencyProperty TopLeftHeaderGridLinesVisibilityProperty;

        /// <summary>
        /// Gets or sets a value that determines whether and where to display
        /// grid lines between the bottom left headers.
        /// </summary>
        public static readonly DependencyProperty BottomLeftHeaderGridLinesVisibilityProperty;

        /// <summary>
        /// Changing the top left grid line brush triggers a full Refresh.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private Brush _topLeftHeaderGridLinesBrush;
        /// <summary>
        /// Gets or sets the brush to use for drawing grid lines between top left header cells.
        /// </summary>
        public static readonly DependencyProperty TopLeftHeaderGridLinesBrushProperty;

        /// <summary>
        /// Starts explicitly as null. Changing it triggers a full Refresh.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private Brush _bottomLeftHeaderGridLinesBrush = null;
        /// <summary>
        /// Gets or sets the brush to use for drawing grid lines between bottom left header cells.
        /// </summary>
        public static readonly DependencyProperty BottomLeftHeaderGridLinesBrushProperty;

        /// <summary>
        /// The style set by the user. The effective style for column headers is kept separately in
        /// _actualColumnHeaderStyle.
        /// </summary>
        [C1DependencyProperty]
        private Style _columnHeaderStyle;
        /// <summary>
        /// Gets or sets the style that is used when rendering cells of the column header row.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderStyleProperty;

        [C1DependencyProperty]
        private Style _columnFooterStyle;
        /// <summary>
        /// Gets or sets the style that is used when rendering cells of the column footer row.
        /// </summary>
        public static readonly DependencyProperty ColumnFooterStyleProperty;

        [C1DependencyProperty]
        private Style _rowHeaderStyle;
        /// <summary>
        /// Gets or sets the style that is used when rendering cells of the row header column.
        /// </summary>
        public static readonly DependencyProperty RowHeaderStyleProperty;
        
        [C1DependencyProperty]
        private Style _topLeftHeaderStyle;
        /// <summary>
        /// Gets or sets the style that is used when rendering cells of the top left header cells.
        /// </summary>
        public static readonly DependencyProperty TopLeftHeaderStyleProperty;
        
        [C1DependencyProperty]
        private Style _bottomLeftHeaderStyle;
        /// <summary>
        /// Gets or sets the style that is used when rendering cells of the bottom left header cells.
        /// </summary>
        public static readonly DependencyProperty BottomLeftHeaderStyleProperty;
        
        [C1DependencyProperty]
        private Style _columnHeaderSelectedStyle;
        /// <summary>
        /// Gets or sets the style that is used when rendering cells of the selected column header row.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderSelectedStyleProperty;
        
        [C1DependencyProperty]
        private Style _columnFooterSelectedStyle;
        /// <summary>
        /// Gets or sets the style that is used when rendering cells of the selected column footer row.
        /// </summary>
        public static readonly DependencyProperty ColumnFooterSelectedStyleProperty;
        
        [C1DependencyProperty]
        private Style _rowHeaderSelectedStyle;
        /// <summary>
        /// Gets or sets the style that is used when rendering selected cells of the row header column.
        /// </summary>
        public static readonly DependencyProperty RowHeaderSelectedStyleProperty;
#endregion

        [C1DependencyProperty]
        private Style _popupStyle;
        /// <summary>
        /// Gets or sets the style that is used for the popups of the grid.
        /// </summary>
        public static readonly DependencyProperty PopupStyleProperty;

        /// <summary>
        /// Gets or sets a value that indicates whether the user is allowed to resize
        /// grid columns and rows using the mouse.
        /// </summary>
        public static readonly DependencyProperty AllowResizingProperty;

        /// <summary>
        /// Gets or sets a value that indicates whether the user is allowed to drag
        /// grid columns and rows using the mouse.
        /// </summary>
        public static readonly DependencyProperty AllowDraggingProperty;

        /// <summary>
        /// Gets or sets a value that indicates whether and how grid columns and rows
        /// are resized when their content changes.
        /// </summary>
        public static readonly DependencyProperty AutoSizeModeProperty;

        /// <summary>
        /// Row style set by the user. The effective one is kept in _actualRowStyle. Alternating,
        /// new and group rows each have their own pair.
        /// </summary>
        [C1DependencyProperty]
        private Style _rowStyle;
        /// <summary>
        /// Gets or sets the style that is used when rendering rows.
        /// </summary>
        public static readonly DependencyProperty RowStyleProperty;

        [C1DependencyProperty]
        private Style _alternatingRowStyle;
        /// <summary>
        /// Gets or sets the style that is used when rendering alternate (odd) rows.
        /// </summary>
        public static readonly DependencyProperty AlternatingRowStyleProperty;

        /// <summary>
        /// Gets or sets the style that is used when rendering group rows.
        /// </summary>
        public static readonly DependencyProperty GroupRowStyleProperty;

        [C1DependencyProperty]
        private Style _newRowStyle;
        /// <summary>
        /// Gets or sets the style that is used when rendering the new row.
        /// </summary>
        public static readonly DependencyProperty NewRowStyleProperty;

        /// <summary>
        /// Gets or sets a value that indicates whether the grid shows validation errors.
        /// </summary>
        public static readonly DependencyProperty ShowErrorsProperty;

        /// <summary>
        /// Error styles set by the user. The effective ones are kept in _actualErrorStyle,
        /// _actualRowErrorStyle and _actualRowHeaderErrorStyle.
        /// </summary>
        [C1DependencyProperty]
        private Style _errorStyle;
        /// <summary>
        /// Gets or sets the style that is used when rendering cells with errors.
        /// </summary>
        public static readonly DependencyProperty ErrorStyleProperty;

        [C1DependencyProperty]
        private Style _rowErrorStyle;
        /// <summary>
        /// Gets or sets the style that is used when rendering rows with errors.
        /// </summary>
        public static readonly DependencyProperty RowErrorStyleProperty;

        [C1DependencyProperty]
        private Style _rowHeaderErrorStyle;
        /// <summary>
        /// Gets or sets the style that is used when rendering row headers of rows with errors.
        /// </summary>
        public static readonly DependencyProperty RowHeaderErrorStyleProperty;

        /// <summary>
        /// Gets or sets the template of the icon used for errors.
        /// </summary>
        public static readonly DependencyProperty ErrorIconTemplateProperty;

        /// <summary>
        /// A new tooltip style triggers Refresh, so errors already shown pick it up.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private Style _errorToolTipStyle;
        /// <summary>
        /// Gets or sets the style of the tooltip that shows errors.
        /// </summary>
        public static readonly DependencyProperty ErrorToolTipStyleProperty;
        
        /// <summary>
        /// One C1Font field backs the group row font and its four properties. Changing it triggers
        /// Refresh.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private C1Font _groupRowFont;
        /// <summary>
        /// Gets or sets the font size of the grid group headers.
        /// </summary>
        public static readonly DependencyProperty GroupRowFontSizeProperty;

        /// <summary>
        /// Gets or sets the name of the font used to render text in the group headers.
        /// </summary>
        public static readonly DependencyProperty GroupRowFontFamilyProperty;

        /// <summary>
        /// Gets or sets the font weight of the group headers.
        /// </summary>
        public static readonly DependencyProperty GroupRowFontWeightProperty;

        /// <summary>
        /// Gets or sets the font style of the group headers.
        /// </summary>
        public static readonly DependencyProperty GroupRowFontStyleProperty;

        /// <summary>
        /// Gets or sets the default height of group header rows.
        /// </summary>
        public static readonly DependencyProperty DefaultGroupRowHeightProperty;

        /// <summary>
        /// Gets or sets a value that indicates whether to display an outline bar.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private bool _showOutlineBar;
        /// <summary>
        /// Gets or sets a value that indicates whether to display an outline bar.
        /// </summary>
        public static readonly DependencyProperty ShowOutlineBarProperty;

        /// <summary>
        /// Gets or sets a value that indicates whether the group rows are shown at the top or bottom of the group.
        /// </summary>
        [C1DependencyProperty]
        private GridGroupRowPosition _groupRowPosition;
        /// <summary>
        /// Gets or sets a value that indicates whether the group rows are shown at the top or bottom of the group.
        /// </summary>
        public static readonly DependencyProperty GroupRowPositionProperty;

        /// <summary>
        /// Gets or sets a value that indicates whether the summaries are shown at the top or bottom of the group.
        /// </summary>
        [C1DependencyProperty]
        private GridGroupSummariesPosition _groupSummariesPosition;
        /// <summary>
        /// Gets or sets a value that indicates whether the summaries are shown at the top or bottom of the group.
        /// </summary>
        public static readonly DependencyProperty GroupSummariesPositionProperty;

        /// <summary>
        /// Gets or sets a value that indicates whether the user has the option to add
        /// items by editing a blank row at the end of the grid.
        /// </summary>
        [C1DependencyProperty]
        private GridNewRowPosition _newRowPosition;
        /// <summary>
        /// Gets or sets a value that indicates whether and where the new row is shown.
        /// </summary>
        public static readonly DependencyProperty NewRowPositionProperty;

        /// <summary>
        /// Gets or sets the placeholder prompt shown in new row.
        /// </summary>
        [C1DependencyProperty]
        private string _newRowPlaceholder;
        /// <summary>
        /// Gets or sets the placeholder prompt shown in new row.
        /// </summary>
        public static readonly DependencyProperty NewRowPlaceholderProperty;

        /// <summary>
        /// Gets or sets the template of the icon used for ascending sort.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private C1IconTemplate _sortAscendingIconTemplate;
        /// <summary>
        /// Gets or sets the template of the icon used for ascending sort.
        /// </summary>
        public static readonly DependencyProperty SortAscendingIconTemplateProperty;
        
        /// <summary>
        /// Gets or sets the template of the icon used for descending sort.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private C1IconTemplate _sortDescendingIconTemplate;
        /// <summary>
        /// Gets or sets the template of the icon used for descending sort.
        /// </summary>
        public static readonly DependencyProperty SortDescendingIconTemplateProperty;

        /// <summary>
        /// Gets or sets the template of the icon used for indeterminate sort.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private C1IconTemplate _sortIndeterminateIconTemplate;
        /// <summary>
        /// Gets or sets the template of the icon used for indeterminate sort.
        /// </summary>
        public static readonly DependencyProperty SortIndeterminateIconTemplateProperty;

        /// <summary>
        /// Gets or sets the position of the sort icon in the column headers.
        /// </summary>
        public static readonly DependencyProperty SortIconPositionProperty;

        /// <summary>
        /// Gets or sets the template of the icon used for expanded group headers.
        /// </summary>
        public static readonly DependencyProperty GroupExpandedIconTemplateProperty;

        /// <summary>
        /// Gets or sets the template of the icon used for collapsed group headers.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private C1IconTemplate _groupCollapsedIconTemplate;
        /// <summary>
        /// Gets or sets the template of the icon used for collapsed group headers.
        /// </summary>
        public static readonly DependencyProperty GroupCollapsedIconTemplateProperty;

        /// <summary>
        /// Gets or sets the template of the icon used for edited cells.
        /// </summary>
        public static readonly DependencyProperty EditIconTemplateProperty;
        
        /// <summary>
        /// Gets or sets the template of the icon used to add a new row.
        /// </summary>
        public static readonly DependencyProperty NewRowIconTemplateProperty;
        
        /// <summary>
        /// Gets or sets the template of the icon used for filtering.
        /// </summary>
        public static readonly DependencyProperty FilterIconTemplateProperty;
        
        /// <summary>
        /// Gets or sets the template of the icon used for column options.
        /// </summary>
        public static readonly DependencyProperty ColumnOptionsIconTemplateProperty;

        /// <summary>
        /// Gets or sets the template of the icon used for cell summary.
        /// </summary>
        public static readonly DependencyProperty SummaryIconTemplateProperty;

        /// <summary>
        /// Gets or sets a value that indicates when the grid shows the selection menu.
        /// </summary>
        public static readonly DependencyProperty ShowSelectionMenuProperty;

        /// <summary>
        /// Backing value for AutomationEnabledProperty. Per the remarks, it decides whether an
        /// automation peer is created for the grid.
        /// </summary>
        [C1DependencyProperty]
        private bool _automationEnabled;

        /// <summary>
        /// Gets or sets a value indicating whether an automation peer is created for the grid.
        /// </summary>
        /// <remarks>
        /// If this property is set to true an automation peer is created for the grid and
        /// UI automation clients can interact with the grid cells.
        /// </remarks>
        public static readonly DependencyProperty AutomationEnabledProperty;

        /// <summary>
        /// Gets or sets a value that indicates how the content of the grid is copied to the clipboard.
        /// </summary>
        public static readonly DependencyProperty ClipboardCopyModeProperty;

        [C1DependencyProperty]
        private System.Windows.DataTemplate _scrollTipTemplate;
        /// <summary>
        /// Gets or sets the template of the scroll tip.
        /// </summary>
        public static readonly DependencyProperty ScrollTipTemplateProperty;

        /// <summary>
        /// Gets or sets a value that indicates whether the grid shows sample data at design time.
        /// </summary>
        public static readonly DependencyProperty ShowDesignTimeDataProperty;

        /// <summary>
        /// Binds two-way by default, so a binding on SelectedItem writes the grid's selection back
        /// to its source without Mode=TwoWay.
        /// </summary>
        [C1DependencyProperty(TwoWayBindingByDefault = true)]
        private object _selectedItem;
        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty;

        /// <summary>
        /// Gets or sets the index of the selected item.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty;
        #endregion

        #region object model
        /// <summary>
        /// Gets the data collection used to generate the content of this <see cref="FlexGrid"/>.
        /// </summary>
        public IDataCollection<object> DataCollection
        {
            // Read-only here. The collection is held in _dataCollection and is not replaced
            // through this property.
            get { return _dataCollection; }
        }

        /// <summary>
        /// Gets the collection of <see cref="GridColumn"/> objects that define the content of each column.
        /// </summary>
        public GridColumnCollection Columns
        {
            get { return _columns; }
        }

        /// <summary>
        /// Gets the collection of <see cref="GridContentRow"/> objects that define the content of each body row.
        /// </summary>
        public GridRowCollection Rows
        {
            // Exposes the content rows through the base GridRowCollection type.
            get { return _rows; }
        }
        /// <summary>
        /// Gets the collection of <see cref="GridColumn"/> objects that define the content of the row header columns.
        /// </summary>
        public GridColumnCollection RowHeaderColumns
        {
            get { return _rowHeaderColumns; }
        }

        /// <summary>
        /// Gets the collection of <see cref="GridRow"/> objects that define the content of the column header rows.
        /// </summary>
        public GridRowCollection ColumnHeaderRows
        {
            get { return _columnHeaderRows; }
        }

        /// <summary>
        /// Gets the collection of <see cref="GridRow"/> objects that define the content of the column footer rows.
        /// </summary>
        public GridRowCollection ColumnFooterRows
        {
            get { return _columnFooterRows; }
        }
        #region panels

        /// <summary>
        /// Gets the <see cref="GridPanel"/> that contains the cell panels for regular content.
        /// </summary>
        public GridPanel Cells { get; private set; }

        /// <summary>
        /// Gets the <see cref="GridPanel"/> that contains the cell panels for column headers.
        /// </summary>
        public GridPanel ColumnHeaders { get; private set; }

        /// <summary>
        /// Gets the <see cref="GridPanel"/> that contains the cell panels for column footers.
        /// </summary>
        public GridPanel ColumnFooters { get; private set; }

        /// <summary>
        /// Gets the <see cref="GridPanel"/> that contains the cell panels for row headers.
        /// </summary>
        public GridPanel RowHeaders { get; private set; }

        /// <summary>
        /// Gets the <see cref="GridPanel"/> that contains the cell panels for the top left header cells.
        /// </summary>
        public GridPanel TopLeftCells { get; private set; }

        /// <summary>
        /// Gets the <see cref="GridPanel"/> that contains the cell panels for the bottom left header cells.
        /// </summary>
        public GridPanel BottomLeftCells { get; private set; }
        #endregion


        /// <summary>
        /// Gets the number of group levels defined in the grid.
        /// </summary>
        public int MaxGroupLevel
        {
            // Taken straight from the row collection, so it reflects the grouping that collection
            // currently holds.
            get { return _rows.MaxGroupLevel; }
        }

        /// <summary>
        /// Occurs when a scroll tip is displayed.
        /// </summary>
        public event EventHandler<GridScrollTipEventArgs> ScrollTipShown;

        /// <summary>
        /// Raises the ScrollTipShown event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected internal virtual void OnScrollTipShown(GridScrollTipEventArgs e)
        {
            // Raising the event with no subscribers does nothing.
            if (ScrollTipShown != null)
                ScrollTipShown(this, e);
        }

        /// <summary>
        /// Gets the cell range currently visible in the viewport.
        /// </summary>
        public GridCellRange ViewRange
        {
            get
            {
                // ConvertToPanelRange returns a pair. Only its second item, the GridCellRange, is
                // exposed, so callers get the converted range rather than base.ViewRange as is.
                return CellFactory.ConvertToPanelRange(base.ViewRange).Item2;
            }
        }
        #endregion

        #region classic style support
        /// <summary>
        /// Gets a style that makes the controls look like the classic "BrateTra".
        /// </summary>
        public static Style ClassicStyle
        {
            // defined in [themes/Generic.xaml]
            get { return new ResourceDictionary() { Source = new Uri("/C1.WPF.Grid;component/themes/Generic.xaml", UriKind.Relative) }["ClassicStyle"] as Style; }
        }
        #endregion

        #region events
        /// <summary>
        /// Occurs when a column is generated automatically.
        /// </summary>
        public event EventHandler<GridAutoGeneratingColumnEventArgs> AutoGeneratingColumn;

        /// <summary>
        /// Occurs before the items source changes.
        /// </summary>
        public event EventHandler ItemsSourceChanging;

        /// <summary>
        /// Occurs after the items source has changed.
        /// </summary>
        public event EventHandler ItemsSourceChanged;

        /// <summary>
        /// Occurs before a cell enters edit mode.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> BeginningEdit;

        /// <summary>
        /// Occurs when a cell editor is being prepared.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> PrepareCellForEdit;

        /// <summary>
        /// Occurs before a cell leaves edit mode.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> CellEditEnding;

        /// <summary>
        /// Occurs after a cell has left edit mode.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> CellEditEnded;

        /// <summary>
        /// Occurs when a cell is tapped.
        /// </summary>
        public event EventHandler<GridInputEventArgs> CellTapped;

        /// <summary>
        /// Occurs when a cell is double tapped.
        /// </summary>
        public event EventHandler<GridInputEventArgs> CellDoubleTapped;

        /// <summary>
        /// Occurs when a cell is long pressed.
        /// </summary>
        public event EventHandler<GridInputEventArgs> CellLongPressed;

        /// <summary>
        /// Occurs before the current cell changes.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> CursorChanging;

        /// <summary>
        /// Occurs after the current cell has changed.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> CursorChanged;

        /// <summary>
        /// Occurs before the selection changes.
        /// </summary>
        public event EventHandler<GridSelectionEventArgs> SelectionChanging;

        /// <summary>
        /// Occurs after the selection has changed.
        /// </summary>
        public event EventHandler<GridSelectionEventArgs> SelectionChanged;

        /// <summary>
        /// Occurs while a column is being resized.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> ResizingColumn;

        /// <summary>
        /// Occurs while a row is being resized.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> ResizingRow;

        /// <summary>
        /// Occurs after a column has been resized.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> ResizedColumn;

        /// <summary>
        /// Occurs after a row has been resized.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> ResizedRow;

        /// <summary>
        /// Occurs before a group is collapsed or expanded.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> GroupCollapsedChanging;

        /// <summary>
        /// Occurs after a group has been collapsed or expanded.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> GroupCollapsedChanged;

        /// <summary>
        /// Occurs before a row enters edit mode.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> BeginningRowEdit;

        /// <summary>
        /// Occurs before a row leaves edit mode.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> RowEditEnding;

        /// <summary>
        /// Occurs after a row has left edit mode.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> RowEditEnded;

        private void OnItemsSourceChanging()
        {
            // Raised before the new items source is applied. A new EventArgs is created on each
            // raise.
            if (ItemsSourceChanging != null)
                ItemsSourceChanging(this, new EventArgs());
        }

        private void OnItemsSourceChanged()
        {
            // Raised after the new items source is applied. It does nothing when there are no
            // subscribers.
            if (ItemsSourceChanged != null)
                ItemsSourceChanged(this, new EventArgs());
        }

        /// <summary>
        /// Occurs when the filter of a column is being loaded.
        /// </summary>
        public event EventHandler<GridColumnFilterLoadingEventArgs> ColumnFilterLoading;
        #endregion
    }
}
