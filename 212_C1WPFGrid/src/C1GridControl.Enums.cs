#if !POCKET
using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.Grid
{
    public enum GridZoomMode
    {
        Disabled,

        Enabled
    }

    /// <summary>
    /// Enum defines flags for Grid Line Visibility
    /// </summary>
    [Flags]
    public enum GridLinesVisibility
    {       
        None = 0,
        Horizontal,
        Vertical,
        All = Horizontal | Vertical
    }

    // GridMouseOverMode: built from 169_C1WPFGrid's Enums.cs (the same members, documented)

    public enum GridScaleMode
    {
        ActualSize,
        PageWidth,
        SinglePage,
        Selection
    }

    /// <summary>
    /// Specifies what the grid does when the Enter key is pressed.
    /// </summary>
    public enum GridEnterAction
    {
        /// <summary>
        /// No action is taken.
        /// </summary>
        None,

        /// <summary>
        /// The cursor goes to the next row.
        /// </summary>
        MoveDown
    }

    /// <summary>
    /// Specifies what the grid does when the Tab key is pressed.
    /// </summary>
    public enum GridTabAction
    {
        /// <summary>
        /// No action is taken.
        /// </summary>
        None,

        /// <summary>
        /// The cursor cycles through the cells.
        /// </summary>
        Cycle
    }

    public enum GridControlAdapterNotifyChangeAction
    {
        Add,
        Remove,
        Replace,
        Move,
        Reset,

        Visibility,
        Dimension
    }

    /// <summary>
    ///  The C1GridControl Selection mode.
    /// </summary>
    public enum GridSelectionMode
    {
        None,
        Cell,
        CellRange,

        Row,
        RowRange,

        Column,
        ColumnRange,
        MultiRange,

        ListBox,
        MultiColumns,
    }

    /// <summary>
    /// Defines the selected state of a cell.
    /// </summary>
    public enum GridSelectedState
    {
        None,
        Selected,
    }
}
#endif
