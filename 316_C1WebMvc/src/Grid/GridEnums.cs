/*
 * Declares the enumerations that configure grid behaviour such as dragging, merging, resizing,
 * sorting, sizing, copying, keyboard actions, pinning and selection. In several of them, a
 * combined member's value equals the bitwise OR of its parts.
 */
namespace C1.Web.Mvc.Grid
{
    public enum AllowDragging
    {
        None = 0,
        Columns = 1,
        Rows = 2,
        Both = 3
    }

    /// <summary>
    /// The values are bits: AllHeaders 6 is ColumnHeaders 2 | RowHeaders 4, and All 7 adds Cells 1.
    /// </summary>
    public enum AllowMerging
    {
        None = 0,
        Cells = 1,
        ColumnHeaders = 2,
        RowHeaders = 4,
        AllHeaders = 6,
        All = 7
    }

    /// <summary>
    /// Bit 4 marks the all-cells variants: ColumnsAllCells 5 is 4 | Columns 1, RowsAllCells 6 is 4
    /// | Rows 2, and BothAllCells 7 is 4 | Both 3. No member has the value 4 alone.
    /// </summary>
    public enum AllowResizing
    {
        None = 0,
        Columns = 1,
        Rows = 2,
        Both = 3,
        ColumnsAllCells = 5,
        RowsAllCells = 6,
        BothAllCells = 7
    }

    public enum AllowSorting
    {
        None = 0,
        SingleColumn = 1,
        MultiColumn = 2
    }

    public enum AutoSizeMode
    {
        None = 0,
        Headers = 1,
        Cells = 2,
        Both = 3
    }

    public enum CopyHeader
    {
        None = 0,
        Column = 1,
        Row = 2,
        All = 3
    }

    public enum DataMapEditor
    {
        AutoComplete = 0,
        DropDownList = 1,
        RadioButtons = 2
    }

    public enum DataType
    {
        Object = 0,
        String = 1,
        Number = 2,
        Boolean = 3,
        Date = 4,
        Array = 5
    }

    public enum DetailVisibilityMode
    {
        Code = 0,
        Selection = 1,
        ExpandSingle = 2,
        ExpandMulti = 3
    }

    public enum HeadersVisibility
    {
        None = 0,
        Column = 1,
        Row = 2,
        All = 3
    }

    public enum KeyAction
    {
        None = 0,
        MoveDown = 1,
        MoveAcross = 2,
        Cycle = 3,
        CycleOut = 4
    }

    public enum PinningType
    {
        None = 0,
        SingleColumn = 1,
        ColumnRange = 2,
        Both = 3
    }

    /// <summary>
    /// This has the same name as SelectionMode in C1.Web.Mvc.Chart, so importing both namespaces
    /// needs qualified names.
    /// </summary>
    public enum SelectionMode
    {
        None = 0,
        Cell = 1,
        CellRange = 2,
        Row = 3,
        RowRange = 4,
        ListBox = 5,
        MultiRange = 6
    }
}
