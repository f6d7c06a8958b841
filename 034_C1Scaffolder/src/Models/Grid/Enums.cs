/*
 * Enumerations for grid options: aggregate functions, drag, merge and resize scopes, auto-size
 * modes, column data types, detail row visibility, header visibility and selection modes.
 */
namespace C1.Scaffolder.Models.Grid
{
    public enum Aggregate
    {
        None = 0,
        Sum = 1,
        Cnt = 2,
        Avg = 3,
        Max = 4,
        Min = 5,
        Rng = 6,
        Std = 7,
        Var = 8,
        StdPop = 9,
        VarPop = 10
    }

    /// <summary>
    /// Both, 3, equals Columns 1 plus Rows 2; AllowResizing, AutoSizeMode and HeadersVisibility
    /// follow the same pattern.
    /// </summary>
    public enum AllowDragging
    {
        None = 0,
        Columns = 1,
        Rows = 2,
        Both = 3
    }

    /// <summary>
    /// The values combine as bit flags: AllHeaders 6 is ColumnHeaders 2 plus RowHeaders 4, and All
    /// 7 adds Cells 1.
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

    public enum AllowResizing
    {
        None = 0,
        Columns = 1,
        Rows = 2,
        Both = 3
    }

    public enum AutoSizeMode
    {
        None = 0,
        Headers = 1,
        Cells = 2,
        Both = 3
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

    public enum SelectionMode
    {
        None = 0,
        Cell = 1,
        CellRange = 2,
        Row = 3,
        RowRange = 4,
        ListBox = 5
    }
}
