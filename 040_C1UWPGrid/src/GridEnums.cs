// Written from its callers in this assembly (the UWP form of the enums the mobile grids declare in their own
// namespaces, e.g. 005_C1AndroidGrid's GridEnums.cs): only the enums and values this grid uses.
using System;

namespace C1.UWP.Grid
{
    /// <summary>Specifies which cells may be merged.</summary>
    [Flags]
    public enum GridAllowMerging
    {
        None = 0x00,
        Cells = 0x01,
        ColumnHeaders = 0x02,
        RowHeaders = 0x04,
        AllHeaders = ColumnHeaders | RowHeaders,
        All = Cells | AllHeaders,
    }

    /// <summary>Specifies whether rows and columns may be dragged.</summary>
    [Flags]
    public enum GridAllowDragging
    {
        None = 0x00,
        Columns = 0x01,
        Rows = 0x02,
        Both = Columns | Rows,
    }

    /// <summary>Specifies whether rows and columns may be resized.</summary>
    [Flags]
    public enum GridAllowResizing
    {
        None = 0x00,
        Columns = 0x01,
        Rows = 0x02,
        Both = Columns | Rows,
    }

    /// <summary>Specifies which cells are measured when sizing automatically.</summary>
    [Flags]
    public enum GridAutoSizeMode
    {
        None = 0x00,
        Headers = 0x01,
        Cells = 0x02,
        Both = Headers | Cells,
    }

    /// <summary>Specifies the panel a cell belongs to.</summary>
    public enum GridCellType
    {
        Cell,
        ColumnHeader,
        RowHeader,
        TopLeft,
    }

    /// <summary>Specifies where group rows stand relative to their data.</summary>
    public enum GridGroupRowPosition
    {
        AboveData,
        BelowData,
        None
    }

    /// <summary>Specifies which headers are shown.</summary>
    [Flags]
    public enum GridHeadersVisibility
    {
        None = 0x00,
        Column = 0x01,
        Row = 0x02,
        All = Column | Row
    }

    /// <summary>Specifies which grid lines are shown.</summary>
    [Flags]
    public enum GridLinesVisibility
    {
        None = 0x00,
        Horizontal = 0x01,
        Vertical = 0x02,
        All = Horizontal | Vertical
    }

    /// <summary>Specifies where the new row stands.</summary>
    public enum GridNewRowPosition
    {
        Bottom,
        Top,
        None,
    }

    /// <summary>The editing state of a row.</summary>
    enum GridRowEditingState
    {
        Normal,
        Beginning,
        Editing,
        Finishing
    }

    /// <summary>Whether a cell is selected.</summary>
    public enum GridSelectedState
    {
        None,
        Selected
    }

    /// <summary>Specifies how cells are selected.</summary>
    public enum GridSelectionMode
    {
        None,
        Cell,
        CellRange,
        Row,
        RowRange
    }

    /// <summary>The aggregate a group row shows for a column.</summary>
    public enum GridAggregate
    {
        None = 0,
        Sum = 1,
        Count = 2,
        Average = 3,
        Maximum = 4,
        Minimum = 5,
        Range = 6,
        Std = 7,
        Var = 8,
        StdPop = 9,
        VarPop = 10,
    }

    /// <summary>Specifies whether the grid zooms.</summary>
    public enum GridZoomMode
    {
        Disabled,
        Enabled,
    }
}
