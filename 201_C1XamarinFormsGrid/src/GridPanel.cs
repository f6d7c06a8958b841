namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Represents a panel of cells in FlexGrid.
    /// </summary>
    /// <remarks>
    /// FlexGrid is divided to panels: Cells panel, Column header panel, Row header panel and Top left panel.
    /// </remarks>
    public class GridPanel
    {
        /// <summary>
        /// The panel does not own its rows and columns. It reads and writes values through the grid
        /// for its own cell type.
        /// </summary>
        internal GridPanel(FlexGrid grid, GridCellType cellType, GridRowCollection rows, GridColumnCollection columns)
        {
            Grid = grid;
            CellType = cellType;
            Rows = rows;
            Columns = columns;
        }

        /// <summary>
        /// Gets the FlexGrid object associated with this panel.
        /// </summary>
        public FlexGrid Grid { get; private set; }

        /// <summary>
        /// Gets the type of the panel.
        /// </summary>
        public GridCellType CellType { get; private set; }

        /// <summary>
        /// Gets a collection of rows in the panel.
        /// </summary>
        public GridRowCollection Rows { get; private set; }

        /// <summary>
        /// Gets a collection of columns in the panel.
        /// </summary>
        public GridColumnCollection Columns { get; private set; }

        /// <summary>
        /// Gets a cell content using a given row/column pair.
        /// </summary>
        /// <param name="row">The cell row object.</param>
        /// <param name="col">The cell column object.</param>
        public object this[GridRow row, GridColumn col]
        {
            get
            {
                return Grid.GetCellValue(CellType, row, col);
            }
            set
            {
                Grid.SetCellValue(CellType, row, col, value);
            }
        }

        /// <summary>
        /// Gets an object used to format a cell, using the row/column indices.
        /// </summary>
        /// <param name="row">The zero-based index of the cell row.</param>
        /// <param name="col">The zero-based index of the cell column.</param>
        public object this[int row, int col]
        {
            // Each access builds a single-cell range and goes through the grid, so the grid's
            // value logic for this panel type is applied.
            get
            {
                return Grid.GetCellValue(CellType, new GridCellRange(row, col));
            }
            set
            {
                Grid.SetCellValue(CellType, new GridCellRange(row, col), value);
            }
        }

        /// <summary>
        /// Gets text contained in a cell.
        /// </summary>
        /// <param name="row">The zero-based index of the cell row.</param>
        /// <param name="col">The zero-based index of the cell column.</param>
        public string GetCellText(int row, int col)
        {
            return Grid.GetCellText(CellType, new GridCellRange(row, col));
        }

        /// <summary>
        /// Gets text contained in a cell.
        /// </summary>
        /// <param name="range">A <see cref="GridCellRange"/> that specifies the range to read.</param>
        public string GetCellText(GridCellRange range)
        {
            return Grid.GetCellText(CellType, range);
        }

        /// <summary>
        /// Gets the range that represents the cells currently visible in the viewport.
        /// </summary>
        public GridCellRange ViewRange
        {
            get
            {
                switch (CellType)
                {
                    case GridCellType.ColumnHeader:
                        return new GridCellRange(0, Grid.ViewRange.Column, Rows.Count - 1, Grid.ViewRange.Column2);
                    case GridCellType.RowHeader:
                        return new GridCellRange(Grid.ViewRange.Row, 0, Grid.ViewRange.Row2, Columns.Count - 1);
                    case GridCellType.TopLeft:
                        return new GridCellRange(0, 0, Rows.Count - 1, Columns.Count - 1);
                    default:
                        return Grid.ViewRange;
                }
            }
        }

        /// <summary>
        /// Unlike ViewRange, this covers every row and column of the panel, visible or not. Merging
        /// uses it as the outer bound of the search.
        /// </summary>
        internal GridCellRange DisplayRange
        {
            get
            {
                switch (CellType)
                {
                    case GridCellType.Cell:
                        // A panel with zero rows or zero columns gives a range that ends at -1.
                        return new GridCellRange(0, 0, Grid.CellFactory.CellsRowsCount - 1, Grid.CellFactory.CellsColumnsCount - 1);
                    case GridCellType.ColumnHeader:
                        return new GridCellRange(0, 0, Grid.CellFactory.ColumnHeaderRowsCount - 1, Grid.CellFactory.CellsColumnsCount - 1);
                    case GridCellType.RowHeader:
                        return new GridCellRange(0, 0, Grid.CellFactory.CellsRowsCount - 1, Grid.CellFactory.RowHeaderColumnsCount - 1);
                    case GridCellType.TopLeft:
                        return new GridCellRange(0, 0, Grid.CellFactory.ColumnHeaderRowsCount - 1, Grid.CellFactory.RowHeaderColumnsCount - 1);
                    default:
                        return new GridCellRange(0, 0, Grid.CellFactory.CellsRowsCount - 1, Grid.CellFactory.CellsColumnsCount - 1);
                }
            }
        }

        /// <summary>
        /// Gets the number of columns in the panel that are not affected by horizontal scrolling.
        /// </summary>
        public int FrozenColumns
        {
            // The cells and column header panels have frozen columns. Other panels report 0, so merges there are
            // never split by a frozen boundary.
            get
            {
                switch (CellType)
                {
                    case GridCellType.Cell:
                    case GridCellType.ColumnHeader:
                        return Grid.ActualFrozenColumns;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Gets the number of rows in the panel that are not affected by vertical scrolling.
        /// </summary>
        public int FrozenRows
        {
            // The cells and row header panels have frozen rows. Other panels report 0.
            get
            {
                switch (CellType)
                {
                    case GridCellType.Cell:
                    case GridCellType.RowHeader:
                        return Grid.ActualFrozenRows;
                    default:
                        return 0;
                }
            }
        }
    }
}
