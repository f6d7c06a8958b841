namespace C1.WPF.Grid
{
    /// <summary>
    /// Defines the automatic highlighting mode while the mouse pointer is over the grid cells, rows, and/or columns.
    /// </summary>
    public enum GridMouseOverMode
    {
        /// <summary>
        /// No visual effect is applied to the grid cells, rows or columns.
        /// </summary>
        None,
        /// <summary>
        /// While the mouse pointer is over the grid cells, rows, and columns, the appearance is based on the <see cref="C1.WPF.Grid.GridPanel.SelectionMode"/> property.
        /// </summary>
        Selection,
        /// <summary>
        /// Highlighting is applied only to the cell being hovered over.
        /// </summary>
        Cell,
        /// <summary>
        /// Highlighting is applied only to the row being hovered over.
        /// </summary>
        Row,
        /// <summary>
        /// Highlighting is applied only to the column being hovered over.
        /// </summary>
        Column
    }
}
