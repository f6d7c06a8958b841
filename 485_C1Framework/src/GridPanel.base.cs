namespace C1.Framework
{
    /// <summary>
    /// Represents a single cell of the grid.
    /// </summary>
    public class GridCell
    {
        private GridRow _row;
        private int _col;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridCell"/> class.
        /// </summary>
        /// <param name="grid">The grid that owns the cell.</param>
        /// <param name="row">The row in which the new cell is located.</param>
        /// <param name="column">The column in which the new cell is located.</param>
        public GridCell(GridPanel grid, int row, int column)
        {
            // Range checks apply only to this constructor. The other constructor accepts any
            // column, and reading a column past the row's cells gives null.
            if (row < 0 || row >= grid.Rows.Count || column < 0 || column >= grid.Columns.Count)
            {
                throw new System.ArgumentOutOfRangeException("Invalid cell coordinates.");
            }

            // The cell keeps the row object rather than its index, so it follows the row if rows
            // are reordered.
            _row = grid.Rows[row];
            _col = column;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridCell"/> class.
        /// </summary>
        /// <param name="row">The row that contains the new cell.</param>
        /// <param name="column">The column in which the new cell is located.</param>
        public GridCell(GridRow row, int column)
        {
            _row = row;
            _col = column;
        }

        /// <summary>
        /// Gets or sets the element contained in this cell.
        /// </summary>
        public Element Element
        {
            get
            {
                if (_col >= _row.Children.Count)
                {
                    return null;
                }
                return _row.Children[_col];
            }
            set
            {
                // The row is padded with null slots up to the column, so a row can hold fewer
                // elements than the grid has columns. Each padding add dirties the grid.
                while (_col >= _row.Children.Count)
                {
                    _row.Children.Add(null);
                }
                _row.Children[_col] = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of rows the element, which is added in the cell, occupies in the grid row.
        /// </summary>
        public int RowSpan
        {
            // The span is stored on the row per column. The flag chooses rows (true) or columns
            // (false).
            get { return _row.GetCellSpan(_col, true); }
            set { _row.SetCellSpan(_col, true, value); }
        }

        /// <summary>
        /// Gets or sets the number of columns the element, which is added in the cell, occupies in the grid column.
        /// </summary>
        public int ColSpan
        {
            get { return _row.GetCellSpan(_col, false); }
            set { _row.SetCellSpan(_col, false, value); }
        }
    }
}
