// Written from their callers: the grid's enums that the grid's files (086, 085) use and no part declares.
// Their members are the ones the callers name; the public ones follow the values the sibling grid enums of the
// suite use (text and image alignment, tree styles, aggregates).
using System;

namespace C1.Win.BrateTra
{
    /// <summary>Aggregate functions for subtotals and <see cref="BrateTraBase.Aggregate(AggregateEnum)"/>.</summary>
    public enum AggregateEnum
    {
        None = 0,
        Count = 1,
        Sum = 2,
        Average = 3,
        Min = 4,
        Max = 5,
        Std = 6,
        StdPop = 7,
        Var = 8,
        VarPop = 9,
        /// <summary>The number of distinct values (296's GridTally counts them by their text).</summary>
        CountDistinct = 10,
        Percent = 11,
        /// <summary>Removes the subtotals.</summary>
        Clear = 12,
    }

    /// <summary>Whether the user may resize rows, columns or both with the mouse.</summary>
    public enum AllowResizingEnum
    {
        None = 0,
        Columns = 1,
        Rows = 2,
        Both = 3,
        ColumnsUniform = 4,
        RowsUniform = 5,
        BothUniform = 6,
    }

    /// <summary>How the text of a cell is aligned.</summary>
    public enum TextAlignEnum
    {
        LeftTop = 0,
        LeftCenter = 1,
        LeftBottom = 2,
        CenterTop = 3,
        CenterCenter = 4,
        CenterBottom = 5,
        RightTop = 6,
        RightCenter = 7,
        RightBottom = 8,
        GeneralTop = 9,
        GeneralCenter = 10,
        GeneralBottom = 11,
    }

    /// <summary>How the image of a cell is aligned.</summary>
    public enum ImageAlignEnum
    {
        LeftTop = 0,
        LeftCenter = 1,
        LeftBottom = 2,
        CenterTop = 3,
        CenterCenter = 4,
        CenterBottom = 5,
        RightTop = 6,
        RightCenter = 7,
        RightBottom = 8,
        Scale = 9,
        Stretch = 10,
        Tile = 11,
        Hide = 12,
        TileStretch = 13,
    }

    /// <summary>Where the sort position of a column is shown in its header.</summary>
    public enum ShowSortPositionEnum
    {
        None = 0,
        Above = 1,
        Top = 2,
        Auto = 3,
    }

    /// <summary>How the outline tree is drawn.</summary>
    [Flags]
    public enum TreeStyleFlags
    {
        None = 0,
        Lines = 1,
        Symbols = 2,
        ButtonBar = 4,
        Leaf = 8,
        Simple = 3,
        Complete = 7,
    }

    /// <summary>The state bits of a row or column.</summary>
    [Flags]
    internal enum RowFlags
    {
        None = 0,
        Hidden = 0x1,
        Collapsed = 0x2,
        ParentCollapsed = 0x4,
        Node = 0x8,
        IsNode = Node,
        NewItem = 0x10,
        NewRow = 0x20,
        IsNewRow = NewRow,
        Selected = 0x40,
        NoSort = 0x80,
        NoDragging = 0x100,
        NoResizing = 0x200,
        AllowMerging = 0x400,
        RowColNotEditable = 0x800,
        Visible = Hidden,       // RowCol.Visible keeps the hidden state in this bit
    }

    /// <summary>The cursor the grid shows for what the mouse is over or is doing.</summary>
    internal enum RefreshScope
    {
        None = 0,
        ColumnResize = 1,
        RowResize = 2,
        OleDrag = 3,
        RowFreeze = 4,
        ColumnFreeze = 5,
        RowDrag = 6,
        ColumnDrag = 7,
        a = None,
        b = ColumnResize,
        c = RowResize,
        d = OleDrag,
        e = RowFreeze,
        f = ColumnFreeze,
        g = RowDrag,
        h = ColumnDrag,
    }

    /// <summary>The kind of editor a cell gets.</summary>
    public enum CellEditorType
    {
        None = 0,
        TextBox,
        EditBox,
        Masked,
        Numeric,
        DataBoundNumeric,
        DataBoundNumericNull,
        CheckBox,
        BooleanToggle,
        ComboBox,
        ComboList,
        ComboButton,
        DropDown,
        EditDropDownList,
        DataBoundCombo,
        AutoComplete,
        DateTime,
        DateDropDown,
        DropDownCalendar,
        DropDownCalendarCheck,
        ColorDropDown,
        Button,
        EditButton,
        TextButton,
        ModalButton,
        Ellipsis,
        TextEllipsis,
        Custom,
        Hidden,
    }

    /// <summary>What the mouse is doing in the grid.</summary>
    internal enum DragMode
    {
        None = 0,
        ResizeHover,
        FreezeHover,
        OleDrag,
        Resizing,
        Freezing,
        HeaderClick,
        ListBoxSelecting,
        Selecting,
        SelectingColumns,
        SelectingRows,
        Dragging,
    }
}
