using System;
using System.Windows.Input;


namespace C1.WPF.FlexGrid
{
    /// <summary>
    /// Specifies aggregate functions.
    /// </summary>
    public enum Aggregate
    {
        /// <summary>
        /// No aggregate function.
        /// </summary>
        None,
        /// <summary>
        /// Sums up all values.
        /// </summary>
        Sum,
        /// <summary>
        /// Counts all values.
        /// </summary>
        Count,
        /// <summary>
        /// Calculates the average of all values.
        /// </summary>
        Average,
        /// <summary>
        /// Gets the largest value.
        /// </summary>
        Maximum,
        /// <summary>
        /// Gets the smallest value.
        /// </summary>
        Minimum,
        /// <summary>
        /// Calculates the difference between the largest and the smallest values.
        /// </summary>
        Range,
        /// <summary>
        /// Calculates the standard deviation.
        /// </summary>
        Std,
        /// <summary>
        /// Calculates the variance.
        /// </summary>
        Var,
        /// <summary>
        /// Calculates the standard deviation of the entire population.
        /// </summary>
        StdPop,
        /// <summary>
        /// Calculates the variance of the entire population.
        /// </summary>
        VarPop,

        /// <summary>
        /// Custom aggregate.
        /// </summary>
        Custom
    }
    /// <summary>
    /// Specifies whether rows, columns or both can be dragged/re-ordered.   
    /// </summary>
    public enum AllowDragging
    {
        /// <summary>
        /// The grid cannot be re-ordered by the user.
        /// </summary>
        None,
        /// <summary>
        /// Only columns may be dragged.
        /// </summary>
        Columns,
        /// <summary>
        /// Only rows may be dragged.
        /// </summary>
        Rows,
        /// <summary>
        /// Both columns and rows may be dragged.
        /// </summary>
        Both
    }
    /// <summary>
    /// Specifies where cells are allowed to merge (combining adjacent cells with identical content).
    /// </summary>
    [Flags]
    public enum AllowMerging
    {
        /// <summary>
        /// Merging is disabled.
        /// </summary>
        None = 0,
        /// <summary>
        /// Cells may merge.
        /// </summary>
        Cells = 0x01,
        /// <summary>
        /// Column headers may merge.
        /// </summary>
        ColumnHeaders = 0x02,
        /// <summary>
        /// Row headers may merge.
        /// </summary>
        RowHeaders = 0x04,
        /// <summary>
        /// Both column and row headers may merge.
        /// </summary>
        AllHeaders = ColumnHeaders | RowHeaders,
        /// <summary>
        /// Cells and headers may merge.
        /// </summary>
        All = Cells | AllHeaders,
    }
    /// <summary>
    /// Specifies which items can be resized (columns, rows or both) using the mouse.
    /// </summary>
    public enum AllowResizing
    {
        /// <summary>
        /// The control cannot be resized using the mouse.
        /// </summary>
        None,
        /// <summary>
        /// Only columns may be resized.
        /// </summary>
        Columns,
        /// <summary>
        /// Only rows may be resized.
        /// </summary>
        Rows,
        /// <summary>
        /// Both columns and rows may be resized.
        /// </summary>
        Both
    }
    /// <summary>
    /// Specifies one of the <see cref="BrateTra"/> cell types.
    /// </summary>
    public enum CellType
    {
        /// <summary>
        /// No cell type.
        /// </summary>
        None,
        /// <summary>
        /// The cell type is a data cell.
        /// </summary>
        Cell,
        /// <summary>
        /// The cell type is a column header cell.
        /// </summary>
        ColumnHeader,
        /// <summary>
        /// The cell type is a row header cell.
        /// </summary>
        RowHeader,
        /// <summary>
        /// The cell type is a top-left cell.
        /// </summary>
        TopLeft,
        /// <summary>
        /// The cell type is a bottom-right cell.
        /// </summary>
        BottomRight,
        /// <summary>
        /// The cell type is a column footer cell.
        /// </summary>
        ColumnFooter,
        /// <summary>
        /// The cell type is a bottom-left cell.
        /// </summary>
        BottomLeft
    }
    /// <summary>
    /// Specifies how the content of <see cref="BrateTra"/> is copied to the clipboard.
    /// </summary>
    public enum ClipboardCopyMode
    {
        /// <summary>
        /// Copy is disallowed.
        /// </summary>
        None,
        /// <summary>
        /// Cells are copied without headers.
        /// </summary>
        ExcludeHeader,
        /// <summary>
        /// Cells are copied including all headers.
        /// </summary>
        IncludeAllHeaders,
        /// <summary>
        /// Cells are copied including column headers.
        /// </summary>
        IncludeColumnHeaders,
        /// <summary>
        /// Cells are copied including row headers.
        /// </summary>
        IncludeRowHeaders
    }
    /// <summary>
    /// Specifies whether to use deferred scrolling.
    /// </summary>
    [Flags]
    public enum DeferScrolling
    {
        /// <summary>
        /// Immediate scrolling for both horizontal and vertical directions.
        /// </summary>
        None = 0,
        /// <summary>
        /// Deferred scrolling in the vertical direction.                                                                          
        /// </summary>
        DeferVertical = 1,
        /// <summary>
        /// Deferred scrolling in the horizontal direction.
        /// </summary>
        DeferHorizontal = 2,
        /// <summary>
        /// Deferred scrolling in both vertical and horizontal directions.
        /// </summary>
        DeferBoth = DeferVertical | DeferHorizontal
    }
    /// <summary>
    /// Enumerates supported file formats.
    /// </summary>
    public enum FileFormat
    {
        /// <summary>
        /// Comma-separated values.
        /// </summary>
        Csv,
        /// <summary>
        /// Tab-separated values.
        /// </summary>
        Text,
        /// <summary>
        /// HTML table.
        /// </summary>
        Html
    }
    /// <summary>
    /// Specifies whether and where to draw gridlines. 
    /// </summary>
    [Flags]
    public enum GridLinesVisibility
    {
        /// <summary>
        /// Gridlines are not visible.
        /// </summary>
        None = 0,
        /// <summary>
        /// Only horizontal gridlines are visible.
        /// </summary>
        Horizontal = 1,
        /// <summary>
        /// Only vertical gridlines are visible.
        /// </summary>
        Vertical = 2,
        /// <summary>
        /// Both horizontal and vertical gridlines are visible.
        /// </summary>
        All = Horizontal | Vertical
    }
    /// <summary>
    /// Specifies where to add group rows.      
    /// </summary>
    public enum GroupRowPosition
    {
        /// <summary>
        /// New group rows are added above the data.
        /// </summary>
        AboveData,
        /// <summary>
        /// New group rows are added below the data.
        /// </summary>
        BelowData,
        /// <summary>
        /// Group rows are not created.
        /// </summary>
        None
    }
    /// <summary>
    /// Specifies which headers to show.      
    /// </summary>
    [Flags]
    public enum HeadersVisibility
    {
        /// <summary>
        /// Neither column nor row headers are displayed.      
        /// </summary>
        None = 0,
        /// <summary>
        /// Only the column headers are displayed.      
        /// </summary>
        Column = 1,
        /// <summary>
        /// Only the row headers are displayed.      
        /// </summary>
        Row = 2,
        /// <summary>
        /// Both the row and column headers are displayed.      
        /// </summary>
        All = Column | Row
    }
    /// <summary>
    /// Represents a cell factory.
    /// </summary>
    public interface ICellFactory
    {
        /// <summary>
        /// Creates a cell for the given parameters.        
        /// </summary>
        /// <param name="grid">The owner <see cref="BrateTra" />.</param>
        /// <param name="cellType">Type of the cell.</param>
        /// <param name="rng">The cell range for which a cell is requested.</param>
        /// <returns>The cell <see cref="FrameworkElement" /> or null if the cell is not handled by the factory.</returns>
        System.Windows.FrameworkElement CreateCell(BrateTra grid, CellType cellType, CellRange rng);
        /// <summary>
        /// Creates a cell editor.
        /// </summary>
        /// <param name="grid">The owner <see cref="BrateTra" />.</param>
        /// <param name="cellType">Type of the cell.</param>
        /// <param name="rng">The cell range for which a cell editor is requested.</param>
        /// <returns>The cell editor <see cref="FrameworkElement" /> or null if the cell editor is not handled by the factory.</returns>
        System.Windows.FrameworkElement CreateCellEditor(BrateTra grid, CellType cellType, CellRange rng);
        /// <summary>
        /// Disposes of the specified cell.
        /// </summary>
        /// <param name="grid">The owner <see cref="BrateTra" />.</param>
        /// <param name="cellType">Type of the cell.</param>
        /// <param name="cell">The cell to dispose.</param>
        void DisposeCell(BrateTra grid, CellType cellType, System.Windows.FrameworkElement cell);
    }
    /// <summary>
    /// Represents a row/column value converter providing a collection of valid values for the item at the cell location and a flag indicating whether to limit values to the list.
    /// </summary>
    public interface IEditValueConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Gets the collection of valid values for the item at the cell location.
        /// </summary>
        /// <remarks>The collection must implement <see cref="System.Collections.IList"/> or <see cref="System.Collections.Specialized.INotifyCollectionChanged" />
        /// to be bindable to UI editor elements.</remarks>
        System.Collections.ICollection Values { get; }
        /// <summary>
        /// Gets a value indicating whether the valid values should be limit to the collection. 
        /// </summary>
        /// <value><c>true</c> if the edit will be limited only to the valid values; otherwise, <c>false</c>.</value>
        /// <remarks>If false, the control will allow the user to enter the string display values not included in the collection.</remarks>
        bool Exclusive { get; }
    }
    /// <summary>
    /// Represents a merge manager.        
    /// </summary>
    public interface IMergeManager
    {
        /// <summary>
        /// Gets the merge extent for the specified cell.
        /// </summary>
        /// <param name="grid">The owner <see cref="BrateTra" />.</param>
        /// <param name="cellType">Type of the cell.</param>
        /// <param name="rng">The cell range.</param>
        /// <returns>The cell range of the merge extent or <c>null</c> if no merging needed.</returns>
        CellRange GetMergedRange(BrateTra grid, CellType cellType, CellRange rng);
    }
    /// <summary>
    /// Specifies the action to be taken when a navigation key is pressed while the cursor is on the last cell of a row or column.
    /// </summary>
    public enum KeyAction
    {
        /// <summary>
        /// Default action.
        /// </summary>
        Default = 0,
        /// <summary>
        /// The cursor moves to the next row.
        /// </summary>
        MoveDown = 1,
        /// <summary>
        /// The cursor moves to the next column.
        /// </summary>
        MoveAcross = 2,
        /// <summary>
        /// The cursor moves to the next column, or to the first column of the next row if the cursor is on the last column.
        /// </summary>
        MoveAcrossOut = 3,
        /// <summary>
        /// The cursor does not move.
        /// </summary>
        None = 4,
    }
    /// <summary>
    /// Specifies the position of the empty row in the grid.
    /// </summary>
    public enum NewRowPosition
    {
        /// <summary>
        /// The empty row is located at the bottom of the grid.
        /// </summary>
        Bottom,
        /// <summary>
        /// The empty row is located at the top of the grid
        /// </summary>
        Top
    }
    /// <summary>
    /// Per-row or per-column state packed into a ushort; the defined bits use nine of the sixteen.
    /// </summary>
    [Flags]
    internal enum RowColFlags : ushort
    {
        Visible = 1,
        AllowResizing = 2,
        AllowDragging = 4,
        AllowMerging = 8,
        AllowSorting = 0x10,

        /// <summary>
        /// Collapsed and ParentCollapsed are kept apart so that a row hidden by a collapsed parent
        /// keeps its own collapsed state.
        /// </summary>
        Collapsed = 0x20,
        ParentCollapsed = 0x40,
        Selected = 0x80,
        ReadOnly = 0x100,

        /// <summary>
        /// Rows leave out AllowSorting by default; columns include it, giving 1|2|4|0x10 = 0x17.
        /// </summary>
        RowDefault = Visible | AllowResizing | AllowDragging,
        ColumnDefault = Visible | AllowResizing | AllowDragging | AllowSorting,
    }
    /// <summary>
    /// Specifies options that control saving to an external format such as Excel.
    /// </summary>
    [Flags]
    public enum SaveOptions
    {
        /// <summary>
        /// Default value.
        /// </summary>
        None = 0,

        /// <summary>
        /// Save the grid column headers.
        /// </summary>
        SaveColumnHeaders = 0x1,
        /// <summary>
        /// Save the grid column footers.
        /// </summary>
        SaveColumnFooters = 0x2,
        /// <summary>
        /// Save the grid row headers.
        /// </summary>
        SaveRowHeaders = 0x4,
        /// <summary>
        /// Save the grid headers.
        /// </summary>
        SaveHeaders = SaveColumnHeaders | SaveColumnFooters | SaveRowHeaders,

        /// <summary>
        /// Save only visible rows.
        /// </summary>
        VisibleRows = 0x8,
        /// <summary>
        /// Save only visible columns.
        /// </summary>
        VisibleColumns = 0x10,
        /// <summary>
        /// Save only visible area.
        /// </summary>
        VisibleOnly = VisibleRows | VisibleColumns,

        /// <summary>
        /// Save grid cells with format applied.
        /// </summary>
        Formatted = 0x20,
    }
    /// <summary>
    /// Specifies how the grid should scale the content when being printed.
    /// </summary>
    public enum ScaleMode
    {
        /// <summary>
        /// Print the content as displayed on the screen (1:1).
        /// </summary>
        ActualSize,
        /// <summary>
        /// Expand (or compress) the content until it fits the page width.
        /// </summary>
        PageWidth,
        /// <summary>
        /// Expand the content until it fits the page.
        /// </summary>
        SinglePage,
        /// <summary>
        /// Expand the selection until it covers an integer number of pages (use to print regions with better fidelity).
        /// </summary>
        Selection,
    }
    /// <summary>
    /// Selection move commands used in keyboard navigation.
    /// </summary>
    internal enum SelMove
    {
        None,
        Next,
        Previous,
        NextPage,
        PreviousPage,
        Home,
        End,
        /// <summary>
        /// NextCell and PreviousCell skip to the next cell with contents, unlike Next and Previous,
        /// which move one cell.
        /// </summary>
        NextCell, // select next cell with contents
        PreviousCell // select previous cell with contents
    }
    /// <summary>
    /// Specifies the selection state of a cell.
    /// </summary>
    public enum SelectedState
    {
        /// <summary>
        /// The cell is not selected.
        /// </summary>
        None,
        /// <summary>
        /// The cell is part of the selected range.
        /// </summary>
        Selected,
        /// <summary>
        /// The cell is selected and is the cursor cell.
        /// </summary>
        Cursor,
    }
    /// <summary>
    /// Specifies the selection mode.
    /// </summary>
    public enum SelectionMode
    {
        /// <summary>
        /// Only one cell can be selected at a time.
        /// </summary>
        Cell,
        /// <summary>
        /// A range of adjacent cells may be selected.
        /// </summary>
        CellRange,
        /// <summary>
        /// Only one row may be selected at a time.
        /// </summary>
        Row,
        /// <summary>
        /// A range of adjacent rows may be selected.
        /// </summary>
        RowRange,
        /// <summary>
        /// Multiple non-adjacent rows may be selected by holding the Ctrl key when clicking on the rows.
        /// </summary>
        ListBox
    }
}
