using C1.CodeGeneration;
using C1.DataCollection;
using C1.WPF.Core;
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
        /// The content rows (the grid's bound, group and new rows, made by the joined FlexGrid logic).
        /// </summary>
        GridRowCollection _rows;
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
                Refresh();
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
        /// Change hooks for ItemsSource. OnItemsSourceChanging raises ItemsSourceChanging and
        /// OnItemsSourceChanged raises ItemsSourceChanged. Subscribers to the first event see the
        /// grid before the new source is applied.
        /// </summary>
        [C1DependencyProperty(OnChangingCallback = "OnItemsSourceChanging", OnChangingNeedsValues = true, OnChangedCallback = "OnItemsSourceChanged", OnChangedNeedsValues = true)]
        private IEnumerable _itemsSource;

        /// <summary>
        /// Path to each item's child collection. It is read relative to every item of ItemsSource.
        /// </summary>
        [C1DependencyProperty]
        private string _childItemsPath;
        

        /// <summary>
        /// Requested minimum column width. ActualMinColumnWidth holds the effective value the grid
        /// uses.
        /// </summary>
        [C1DependencyProperty]
        private double _minColumnWidth;


        /// <summary>
        /// Requested minimum row height. ActualMinRowHeight holds the effective value the grid
        /// uses.
        /// </summary>
        [C1DependencyProperty]
        private double _minRowHeight;






        /// <summary>
        /// Requested merging mode. ActualAllowMerging holds the effective value, and _mergeManager
        /// decides the merged ranges.
        /// </summary>
        [C1DependencyProperty]
        private GridAllowMerging _allowMerging;

        /// <summary>
        /// The four frozen settings are counts of rows or columns, not pixel sizes.
        /// </summary>
        [C1DependencyProperty]
        private int _frozenRows;

        [C1DependencyProperty]
        private int _frozenBottomRows;

        [C1DependencyProperty]
        private int _frozenColumns;

        [C1DependencyProperty]
        private int _frozenRightColumns;

        /// <summary>
        /// Nullable, so null is a valid value, distinct from every GridColumnOptionsMenuVisibility
        /// member.
        /// </summary>
        [C1DependencyProperty]
        private GridColumnOptionsMenuVisibility? _columnOptionsMenuVisibility;
        
        /// <summary>
        /// A new converter redraws the grid through Refresh, so existing group headers are
        /// reformatted at once.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private IValueConverter _groupHeaderConverter;


        /// <summary>
        /// Changes go through OnIsReadOnlyChanged rather than taking effect only when the value is
        /// next read.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "OnIsReadOnlyChanged")]
        private bool _isReadOnly;





        /// <summary>
        /// The change handler gets both the old and the new index. ActualTreeColumnIndex holds the
        /// effective anchor column.
        /// </summary>
        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private int _treeColumnIndex;

        [C1DependencyProperty]
        private GridTreeExpandMode _treeExpandMode;

        /// <summary>
        /// Requested tree line mode. ActualTreeLinesMode holds the effective value.
        /// </summary>
        [C1DependencyProperty]
        private GridTreeLinesMode _treeLinesMode;

        /// <summary>
        /// Requested indent mode. ActualTreeIndentMode holds the effective value.
        /// </summary>
        [C1DependencyProperty]
        private GridTreeIndentMode _treeIndentMode;

        /// <summary>
        /// Gets or sets the brush to use for drawing tree grid lines.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "InvalidateAllCells")]
        private Brush _treeLinesBrush;




        /// <summary>
        /// Dash changes only invalidate the cells and do not refresh the whole grid. The
        /// TypeConverter lets the pattern be written in XAML as text and turned into a sequence of
        /// doubles.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "InvalidateAllCells")]
        [TypeConverter(typeof(DoubleArrayTypeConverter))]
        private IEnumerable<double> _treeLinesDashArray;

        [C1DependencyProperty]
        private Brush _rowBackground;

        /// <summary>
        /// Gets or sets the foreground color of rows.
        /// </summary>
        [C1DependencyProperty]
        private Brush _rowForeground;
        
        [C1DependencyProperty]
        private Brush _columnHeaderBackground;
        
        [C1DependencyProperty]
        private Brush _columnHeaderForeground;

        /// <summary>
        /// One C1Font field backs the header font. Size, family, weight and style are exposed below
        /// as four separate dependency properties.
        /// </summary>
        [C1DependencyProperty]
        private C1Font _columnHeaderFont;




        [C1DependencyProperty]
        private Brush _columnFooterBackground;

        [C1DependencyProperty]
        private Brush _columnFooterForeground;

        /// <summary>
        /// One C1Font field backs the footer font. Size, family, weight and style are exposed as
        /// four separate dependency properties.
        /// </summary>
        [C1DependencyProperty]
        private C1Font _columnFooterFont;




        [C1DependencyProperty]
        private Brush _rowHeaderBackground;

        [C1DependencyProperty]
        private Brush _rowHeaderForeground;

        /// <summary>
        /// One C1Font field backs the row header font. Size, family, weight and style are exposed
        /// as four separate dependency properties.
        /// </summary>
        [C1DependencyProperty]
        private C1Font _rowHeaderFont;




        [C1DependencyProperty]
        private Brush _topLeftHeaderBackground;

        [C1DependencyProperty]
        private Brush _topLeftHeaderForeground;

        [C1DependencyProperty]
        private Brush _bottomLeftHeaderBackground;

        [C1DependencyProperty]
        private Brush _bottomLeftHeaderForeground;

        /// <summary>
        /// The alternating brushes apply to odd rows. The plain row brushes apply to the rest.
        /// </summary>
        [C1DependencyProperty]
        private Brush _alternatingRowBackground;

        [C1DependencyProperty]
        private Brush _alternatingRowForeground;

        [C1DependencyProperty]
        private Brush _groupRowBackground;

        [C1DependencyProperty]
        private Brush _groupRowForeground;

        [C1DependencyProperty]
        private Brush _newRowBackground;

        [C1DependencyProperty]
        private Brush _newRowForeground;

        /// <summary>
        /// Selection colors apply to selected cells. The cursor colors below apply to the current
        /// cell only.
        /// </summary>
        [C1DependencyProperty]
        private Brush _selectionBackground;

        /// <summary>
        /// Gets or sets the foreground color for selected cells.
        /// </summary>
        [C1DependencyProperty]
        private Brush _selectionForeground;

        [C1DependencyProperty]
        private Brush _cursorBackground;

        [C1DependencyProperty]
        private Brush _cursorForeground;

        [C1DependencyProperty]
        private Brush _editorBackground;

        [C1DependencyProperty]
        private Brush _editorForeground;

        /// <summary>
        /// Selected-header colors exist separately for row headers, column headers and column
        /// footers.
        /// </summary>
        [C1DependencyProperty]
        private Brush _rowHeaderSelectedBackground;

        [C1DependencyProperty]
        private Brush _columnHeaderSelectedBackground;

        [C1DependencyProperty]
        private Brush _columnFooterSelectedBackground;

        [C1DependencyProperty]
        private Brush _rowHeaderSelectedForeground;

        [C1DependencyProperty]
        private Brush _columnHeaderSelectedForeground;

        [C1DependencyProperty]
        private Brush _columnFooterSelectedForeground;
        #region tweakable style properties

        /// <summary>
        /// The three header grid line brushes are nullable, so null is an allowed value. Any change
        /// triggers Refresh.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private Brush? _columnHeaderGridLinesBrush;
        
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private Brush? _columnFooterGridLinesBrush;
       
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private Brush? _rowHeaderGridLinesBrush;


        




        /// <summary>
        /// Changing the top left grid line brush triggers a full Refresh.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private Brush _topLeftHeaderGridLinesBrush;

        /// <summary>
        /// Starts explicitly as null. Changing it triggers a full Refresh.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private Brush _bottomLeftHeaderGridLinesBrush = null;

        /// <summary>
        /// The style set by the user. The effective style for column headers is kept separately in
        /// _actualColumnHeaderStyle.
        /// </summary>
        [C1DependencyProperty]
        private Style _columnHeaderStyle;

        [C1DependencyProperty]
        private Style _columnFooterStyle;

        [C1DependencyProperty]
        private Style _rowHeaderStyle;
        
        [C1DependencyProperty]
        private Style _topLeftHeaderStyle;
        
        [C1DependencyProperty]
        private Style _bottomLeftHeaderStyle;
        
        [C1DependencyProperty]
        private Style _columnHeaderSelectedStyle;
        
        [C1DependencyProperty]
        private Style _columnFooterSelectedStyle;
        
        [C1DependencyProperty]
        private Style _rowHeaderSelectedStyle;
#endregion

        [C1DependencyProperty]
        private Style _popupStyle;




        /// <summary>
        /// Row style set by the user. The effective one is kept in _actualRowStyle. Alternating,
        /// new and group rows each have their own pair.
        /// </summary>
        [C1DependencyProperty]
        private Style _rowStyle;

        [C1DependencyProperty]
        private Style _alternatingRowStyle;


        [C1DependencyProperty]
        private Style _newRowStyle;


        /// <summary>
        /// Error styles set by the user. The effective ones are kept in _actualErrorStyle,
        /// _actualRowErrorStyle and _actualRowHeaderErrorStyle.
        /// </summary>
        [C1DependencyProperty]
        private Style _errorStyle;

        [C1DependencyProperty]
        private Style _rowErrorStyle;

        [C1DependencyProperty]
        private Style _rowHeaderErrorStyle;


        /// <summary>
        /// A new tooltip style triggers Refresh, so errors already shown pick it up.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private Style _errorToolTipStyle;
        
        /// <summary>
        /// One C1Font field backs the group row font and its four properties. Changing it triggers
        /// Refresh.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private C1Font _groupRowFont;





        /// <summary>
        /// Gets or sets a value that indicates whether to display an outline bar.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private bool _showOutlineBar;

        /// <summary>
        /// Gets or sets a value that indicates whether the group rows are shown at the top or bottom of the group.
        /// </summary>
        [C1DependencyProperty]
        private GridGroupRowPosition _groupRowPosition;

        /// <summary>
        /// Gets or sets a value that indicates whether the summaries are shown at the top or bottom of the group.
        /// </summary>
        [C1DependencyProperty]
        private GridGroupSummariesPosition _groupSummariesPosition;

        /// <summary>
        /// Gets or sets a value that indicates whether the user has the option to add
        /// items by editing a blank row at the end of the grid.
        /// </summary>
        [C1DependencyProperty]
        private GridNewRowPosition _newRowPosition;

        /// <summary>
        /// Gets or sets the placeholder prompt shown in new row.
        /// </summary>
        [C1DependencyProperty]
        private string _newRowPlaceholder;

        /// <summary>
        /// Gets or sets the template of the icon used for ascending sort.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private C1IconTemplate _sortAscendingIconTemplate;
        
        /// <summary>
        /// Gets or sets the template of the icon used for descending sort.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private C1IconTemplate _sortDescendingIconTemplate;

        /// <summary>
        /// Gets or sets the template of the icon used for indeterminate sort.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private C1IconTemplate _sortIndeterminateIconTemplate;



        /// <summary>
        /// Gets or sets the template of the icon used for collapsed group headers.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private C1IconTemplate _groupCollapsedIconTemplate;

        
        
        



        /// <summary>
        /// Backing value for AutomationEnabledProperty. Per the remarks, it decides whether an
        /// automation peer is created for the grid.
        /// </summary>
        [C1DependencyProperty]
        private bool _automationEnabled;



        [C1DependencyProperty]
        private System.Windows.DataTemplate _scrollTipTemplate;


        /// <summary>
        /// Binds two-way by default, so a binding on SelectedItem writes the grid's selection back
        /// to its source without Mode=TwoWay.
        /// </summary>
        [C1DependencyProperty(TwoWayBindingByDefault = true)]
        private object _selectedItem;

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
