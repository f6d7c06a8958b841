// Written from the callers in 169_C1WPFGrid (GridAllowMergingEx, GridCellTypeEx, GridDetailVisibilityModeEx,
// GridHeadersVisibilityEx, GridAllowResizingEx, GridSaveOptionsEx, Tally): the grid's enums, which no WPF part holds;
// with the FlexGrid's (GridColumnOptionsMenuVisibility, GridGroupRowPosition, GridNewRowPosition, GridRowEditingState,
// GridAllowDragging, GridAutoSizeMode, GridSortIconPosition).
// Their members follow the Android grid's (005_C1AndroidGrid/src/GridEnums.cs), with the footer kinds the WPF callers add.
using System;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Specifies whether and how the grid merges cells.
    /// </summary>
    [Flags]
    public enum GridAllowMerging
    {
        /// <summary>Do not merge any cells.</summary>
        None = 0x00,
        /// <summary>Merge equal data cells.</summary>
        Cells = 0x01,
        /// <summary>Merge column headers.</summary>
        ColumnHeaders = 0x02,
        /// <summary>Merge row headers.</summary>
        RowHeaders = 0x04,
        /// <summary>Merge column and row headers.</summary>
        AllHeaders = ColumnHeaders | RowHeaders,
        /// <summary>Merge data cells and headers.</summary>
        All = Cells | AllHeaders,
        /// <summary>Merge column footers.</summary>
        ColumnFooters = 0x08,
    }

    /// <summary>
    /// Specifies the type of cells in the grid.
    /// </summary>
    public enum GridCellType
    {
        /// <summary>Data cells.</summary>
        Cell,
        /// <summary>Cells on the column headers panel.</summary>
        ColumnHeader,
        /// <summary>Cells on the row headers panel.</summary>
        RowHeader,
        /// <summary>Cells on the grid's top left corner.</summary>
        TopLeft,
        /// <summary>Cells on the column footers panel.</summary>
        ColumnFooter,
        /// <summary>Cells on the grid's bottom left corner.</summary>
        BottomLeft,
    }

    /// <summary>
    /// Specifies which row details are shown.
    /// </summary>
    [Flags]
    public enum GridDetailVisibilityMode
    {
        /// <summary>The details of one row at a time.</summary>
        ExpandSingle = 0,
        /// <summary>The details of as many rows as expanded.</summary>
        ExpandMultiple = 1,
        /// <summary>The details of the selected row.</summary>
        Selection = 2,
    }

    /// <summary>
    /// Specifies which headers are visible.
    /// </summary>
    [Flags]
    public enum GridHeadersVisibility
    {
        /// <summary>No headers.</summary>
        None = 0x00,
        /// <summary>Column headers.</summary>
        Column = 0x01,
        /// <summary>Row headers.</summary>
        Row = 0x02,
        /// <summary>Column and row headers.</summary>
        All = Column | Row,
    }

    /// <summary>
    /// Specifies which grid elements are included when the grid's content is saved.
    /// </summary>
    [Flags]
    public enum GridSaveOptions
    {
        /// <summary>No headers.</summary>
        None = 0x00,
        /// <summary>Column headers.</summary>
        SaveColumnHeaders = 0x01,
        /// <summary>Row headers.</summary>
        SaveRowHeaders = 0x04,
        /// <summary>Column and row headers.</summary>
        SaveHeaders = SaveColumnHeaders | SaveRowHeaders,
        /// <summary>Only visible rows.</summary>
        VisibleRows = 0x08,
        /// <summary>Only visible columns.</summary>
        VisibleColumns = 0x10,
        /// <summary>Only visible cells.</summary>
        VisibleOnly = VisibleColumns | VisibleRows,
        /// <summary>Formatted values.</summary>
        Formatted = 0x20,
    }

    /// <summary>
    /// Specifies whether the user can resize rows and columns.
    /// </summary>
    [Flags]
    public enum GridAllowResizing
    {
        /// <summary>No resizing.</summary>
        None = 0x00,
        /// <summary>Columns may be resized.</summary>
        Columns = 0x01,
        /// <summary>Rows may be resized.</summary>
        Rows = 0x02,
        /// <summary>Rows and columns may be resized.</summary>
        Both = Columns | Rows,
    }

    /// <summary>
    /// The aggregate a column's summary calculates.
    /// </summary>
    public enum GridAggregate
    {
        /// <summary>No aggregate.</summary>
        None = 0,
        /// <summary>Sum.</summary>
        Sum = 1,
        /// <summary>Count (excluding nulls).</summary>
        Count = 2,
        /// <summary>Average.</summary>
        Average = 3,
        /// <summary>Maximum (excluding nulls).</summary>
        Maximum = 4,
        /// <summary>Minimum (excluding nulls).</summary>
        Minimum = 5,
        /// <summary>Range.</summary>
        Range = 6,
        /// <summary>Standard deviation (sample).</summary>
        Std = 7,
        /// <summary>Variance (sample).</summary>
        Var = 8,
        /// <summary>Standard deviation (population).</summary>
        StdPop = 9,
        /// <summary>Variance (population).</summary>
        VarPop = 10,
        /// <summary>A custom aggregate.</summary>
        Custom = 11,
    }

    /// <summary>
    /// When a column header shows its options menu button (the grid's callers test Visible, MouseOver and Collapsed).
    /// </summary>
    public enum GridColumnOptionsMenuVisibility
    {
        /// <summary>Always shown.</summary>
        Visible,
        /// <summary>Shown while the pointer is over the header.</summary>
        MouseOver,
        /// <summary>Never shown.</summary>
        Collapsed,
    }

    /// <summary>
    /// Where group rows stand relative to their data (as 005's).
    /// </summary>
    public enum GridGroupRowPosition
    {
        /// <summary>Above the group's rows.</summary>
        AboveData,
        /// <summary>Below the group's rows.</summary>
        BelowData,
        /// <summary>No group rows.</summary>
        None
    }

    /// <summary>
    /// Where the new row stands (as 005's).
    /// </summary>
    public enum GridNewRowPosition
    {
        /// <summary>Below the rows.</summary>
        Bottom,
        /// <summary>Above the rows.</summary>
        Top,
        /// <summary>No new row.</summary>
        None,
    }

    /// <summary>
    /// The editing state of a row (as 005's).
    /// </summary>
    internal enum GridRowEditingState
    {
        Normal,
        Beginning,
        Editing,
        Finishing
    }

    /// <summary>
    /// Whether the user can drag rows and columns (as 005's).
    /// </summary>
    [Flags]
    public enum GridAllowDragging
    {
        /// <summary>No dragging.</summary>
        None = 0x00,
        /// <summary>Columns may be dragged.</summary>
        Columns = 0x01,
        /// <summary>Rows may be dragged.</summary>
        Rows = 0x02,
        /// <summary>Both.</summary>
        Both = Columns | Rows,
    }

    /// <summary>
    /// What a double click on a header's edge sizes to (as 005's).
    /// </summary>
    [Flags]
    public enum GridAutoSizeMode
    {
        /// <summary>No auto-sizing.</summary>
        None = 0x00,
        /// <summary>The headers.</summary>
        Headers = 0x01,
        /// <summary>The cells.</summary>
        Cells = 0x02,
        /// <summary>Both.</summary>
        Both = Headers | Cells,
    }

    /// <summary>
    /// Where a column header shows its sort icon (as 005's).
    /// </summary>
    public enum GridSortIconPosition
    {
        /// <summary>At the left.</summary>
        Left,
        /// <summary>Beside the text.</summary>
        Inline,
        /// <summary>At the right.</summary>
        Right
    }
}
