namespace C1.WPF.Grid
{
    /// <summary>
    /// Defines the supported selection mode for <see cref="C1.WPF.Grid.GridPanel"/>.
    /// </summary>
    public enum GridSelectionMode
    {
        /// <summary>
        /// Selects nothing.
        /// </summary>
        None,
        /// <summary>
        /// Selects a single cell.
        /// </summary>
        Cell,
        /// <summary>
        /// Selects a range of cells.
        /// </summary>
        CellRange,
        /// <summary>
        /// Selects a single row.
        /// </summary>
        Row,
        /// <summary>
        /// Selects a range of rows.
        /// </summary>
        RowRange,
        /// <summary>
        /// Selects a single column.
        /// </summary>
        Column,
        /// <summary>
        /// Selects a range of columns.
        /// </summary>
        ColumnRange,
        /// <summary>
        /// Selects a range of cells and ranges of rows and columns using the Shift and Ctrl keys.
        /// </summary>
        MultiRange,
        /// <summary>
        /// Selects a collection of rows using the Ctrl key.
        /// </summary>
        ListBox,
        /// <summary>
        /// Selects a collection of columns using the Ctrl key.
        /// </summary>
        MultiColumns
    }
}
