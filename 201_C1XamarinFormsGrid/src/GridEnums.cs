using System;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Determines the aggregate function.
    /// </summary>
    public enum GridAggregate
    {
        /// <summary>
        /// No aggregate.
        /// </summary>
        None,
        /// <summary>
        /// Sum of values.
        /// </summary>
        Sum,
        /// <summary>
        /// Count of values.
        /// </summary>
        Count,
        /// <summary>
        /// Average of values.
        /// </summary>
        Average,
        /// <summary>
        /// Maximum value.
        /// </summary>
        Maximum,
        /// <summary>
        /// Minimum value.
        /// </summary>
        Minimum,
        /// <summary>
        /// Range of values.
        /// </summary>
        Range,
        /// <summary>
        /// Standard deviation of all values. 
        /// </summary>
        Std,
        /// <summary>
        /// Variance of all values. 
        /// </summary>
        Var,
        /// <summary>
        /// Standard deviation of only the sampled values. 
        /// </summary>
        StdPop,
        /// <summary>
        /// Variance of only the sampled values. 
        /// </summary>
        VarPop,
        /// <summary>
        /// Custom aggregate. 
        /// </summary>
        Custom
    }

    /// <summary>
    /// Specifies whether users can resize and rearrange rows and/or columns by dragging them.
    /// </summary>
    public enum GridAllowDragging
    {
        /// <summary>
        /// User can't drag rows or columns.
        /// </summary>
        None = 0,
        /// <summary>
        /// User can drag columns but not rows.
        /// </summary>
        Columns = 1,
        /// <summary>
        /// User can drag rows but not columns.
        /// </summary>
        Rows = 2,
        /// <summary>
        /// User can drag both rows and columns.
        /// </summary>
        Both = Columns | Rows
    }

    /// <summary>
    /// Describes which cell areas in <see cref="FlexGrid"/> can be merged.
    /// </summary>
    [Flags]
    public enum GridAllowMerging
    {
        /// <summary>
        /// Disable merging.
        /// </summary>
        None = 0,
        /// <summary>
        /// Enables merging in the grid cells.
        /// </summary>
        Cells = 0x01,
        /// <summary>
        /// Enables merging in the column headers.
        /// </summary>
        ColumnHeaders = 0x02,
        /// <summary>
        /// Enables merging the row header cells.
        /// </summary>
        RowHeaders = 0x04,
        /// <summary>
        /// Enables merging in the all headers.
        /// </summary>
        AllHeaders = ColumnHeaders | RowHeaders,
        /// <summary>
        /// Enables merging in the all areas.
        /// </summary>
        All = Cells | AllHeaders,
    }

    /// <summary>
    /// Specifies whether users can resize rows and/or columns by dragging their borders.
    /// </summary>
    public enum GridAllowResizing
    {
        /// <summary>
        /// Resizing has been disabled.
        /// </summary>
        None = 0,
        /// <summary>
        /// User can resize columns but not rows.
        /// </summary>
        Columns = 1,
        /// <summary>
        /// User can resize rows but not columns.
        /// </summary>
        Rows = 2,
        /// <summary>
        /// User can resize both rows and columns.
        /// </summary>
        Both = Columns | Rows
    }

    /// <summary>
    /// Specifies which content is taken into account when sizing automatically.
    /// </summary>
    [Flags]
    public enum GridAutoSizeMode
    {
        /// <summary>
        /// No automatic sizing.
        /// </summary>
        None = 0,
        /// <summary>
        /// Headers are taken into account.
        /// </summary>
        Headers = 1,
        /// <summary>
        /// Cells are taken into account.
        /// </summary>
        Cells = 2,
        /// <summary>
        /// Both headers and cells are taken into account.
        /// </summary>
        Both = Headers | Cells
    }

    /// <summary>
    /// Specifies how the grid content has been rearranged.
    /// </summary>
    internal enum GridCellFactoryNotifyChangeAction
    {
        /// <summary>
        /// One or more items were added to the grid. 
        /// </summary>
        Add,
        /// <summary>
        /// One or more items were removed. 
        /// </summary>
        Remove,
        /// <summary>
        /// One or more items were replaced.
        /// </summary>
        Replace,
        /// <summary>
        /// One or more items were moved.
        /// </summary>
        Move,
        /// <summary>
        /// The entire grid content has changed.
        /// </summary>
        Reset,
        /// <summary>
        /// One or more items were hidden or shown. 
        /// </summary>
        Visibility,
        /// <summary>
        /// One or more items were resized.
        /// </summary>
        Dimension
    }

    /// <summary>
    /// Determines the type of grid cell.
    /// </summary>
    public enum GridCellType
    {
        /// <summary>
        /// Cell is a regular data cell.
        /// </summary>
        Cell,
        /// <summary>
        /// Cell is a column header.
        /// </summary>
        ColumnHeader,
        /// <summary>
        /// Cell is a row header.
        /// </summary>
        RowHeader,
        /// <summary>
        /// Cell is a top-left cell.
        /// </summary>
        TopLeft
    }

    /// <summary>
    /// Determines when child rows are displayed for a <see cref="GridGroupRow"/>.
    /// </summary>
    public enum GridDetailVisibilityMode
    {
        /// <summary>
        /// Expand/collapse is initiated by the user clicking on the outline symbol, only one row can be expanded at a time.
        /// </summary>
        ExpandSingle,
        /// <summary>
        /// Expand/collapse is initiated by the user clicking on the outline symbol, multiple rows can be expanded simultaneously.
        /// </summary>
        ExpandMultiple,
        /// <summary>
        /// Child rows are displayed when the parent row is selected.
        /// </summary>
        Selection
    }

    /// <summary>
    /// Specifies the file format.
    /// </summary>
    public enum GridFileFormat
    {
        /// <summary>
        /// Comma separated values (CSV): grid contents are saved as comma separated values (CSV).
        /// </summary>
        Csv,
        /// <summary>
        /// Text: grid contents are saved as text.
        /// </summary>
        Text,
        /// <summary>
        /// HTML file: grid contents are saved as text in an HTML file.
        /// </summary>
        Html
    }

    /// <summary>
    /// Determines the position of subtotal and grand total rows.
    /// </summary>
    public enum GridGroupRowPosition
    {
        /// <summary>
        /// Show above data.
        /// </summary>
        AboveData,
        /// <summary>
        /// Show below data.
        /// </summary>
        BelowData,
        /// <summary>
        /// Do not show row.
        /// </summary>
        None
    }

    /// <summary>
    /// Specifies whether and where the grid displays headers.
    /// </summary>
    [Flags]
    public enum GridHeadersVisibility
    {
        /// <summary>
        /// No headers.
        /// </summary>
        None = 0,
        /// <summary>
        /// Column headers only.
        /// </summary>
        Column = 1,
        /// <summary>
        /// Row headers only.
        /// </summary>
        Row = 2,
        /// <summary>
        /// Show both column and row headers.
        /// </summary>
        All = Column | Row
    }

    /// <summary>
    /// Specifies whether and where the grid displays cell borders.
    /// </summary>
    [Flags]
    public enum GridLinesVisibility
    {
        /// <summary>
        /// No cell borders.
        /// </summary>
        None = 0,
        /// <summary>
        /// Show horizontal cell borders.
        /// </summary>
        Horizontal = 1,
        /// <summary>
        /// Show vertical cell borders.
        /// </summary>
        Vertical = 2,
        /// <summary>
        /// Show both horizontal and vertical cell borders.
        /// </summary>
        All = Horizontal | Vertical
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    internal enum GridMenuItemIcon
    {
        /// <summary>
        /// The explicit values fix each icon's number. None = 0 is the default of
        /// GridMenuItem.Icon. The remaining names match the GridResource caption properties.
        /// </summary>
        None = 0,
        SelectAll = 1,
        Cut = 2,
        Copy = 3,
        Paste = 4,
        Delete = 5,
        Undo = 6,
    }

    /// <summary>
    /// Specifies how the optional new row is positioned.
    /// </summary>
    public enum GridNewRowPosition
    {
        /// <summary>
        /// New rows are added at the bottom of the grid.
        /// </summary>
        Bottom,
        /// <summary>
        /// New rows are added at the top of the grid.
        /// </summary>
        Top,
        /// <summary>
        /// No new row is shown.
        /// </summary>
        None
    }

    /// <summary>
    /// Read through Grid.GetRowEditingState by row index. In GridNewRow, Normal and Beginning keep
    /// the placeholder merged across the row. Editing and Finishing switch the cells to column
    /// content, and the row-header icon appears only in Normal.
    /// </summary>
    internal enum GridRowEditingState
    {
        /// <summary>
        /// The first member, so it is default(GridRowEditingState).
        /// </summary>
        Normal,
        Beginning,
        Editing,
        Removing,
        Finishing
    }

    /// <summary>
    /// Specifies options to use when saving the grid's contents.
    /// </summary>
    [Flags]
    public enum GridSaveOptions
    {
        /// <summary>
        /// No border is saved.
        /// </summary>
        None = 0,
        /// <summary>
        /// Header column borders are saved.
        /// </summary>
        SaveColumnHeaders = 1,
        /// <summary>
        /// Row header column borders are saved.
        /// </summary>
        SaveRowHeaders = 4,
        /// <summary>
        /// Header borders are saved.
        /// </summary>
        SaveHeaders = SaveColumnHeaders | SaveRowHeaders, // 0x05
        /// <summary>
        /// Visible rows are saved.
        /// </summary>
        VisibleRows = 8,
        /// <summary>
        /// Visible columns are saved.
        /// </summary>
        VisibleColumns = 16,
        /// <summary>
        /// Visible rows and columns are saved.
        /// </summary>
        VisibleOnly = VisibleRows | VisibleColumns, // 0x18
        /// <summary>
        /// Formatted borders are saved.
        /// </summary>
        Formatted = 32,
    }

    /// <summary>
    /// Specifies whether and how the user can select cells in the grid using the keyboard and the mouse.
    /// </summary>
    public enum GridSelectedState
    {
        /// <summary>
        /// User can't select cells.
        /// </summary>
        None = 0,
        /// <summary>
        /// User can select cells.
        /// </summary>
        Selected = 1,
    }
}
