// The UWP form of the Android grid's GridPanel (005_C1AndroidGrid/src/GridPanel.cs), which no UWP part holds: the same
// platform-neutral logic in this grid's namespace, for the callers in this assembly.
using System;
#if WINDOWS_UWP
namespace C1.UWP.Grid
#else
namespace C1.WPF.Grid
#endif
{
    /// <summary>
    /// Represents a set of rows and columns of the specified <see cref="GridCellType"/>. 
    /// </summary>
    public class GridPanel
    {
        internal GridPanel(FlexGrid grid, GridCellType cellType, GridRowCollection rows, GridColumnCollection columns)
        {
            Grid = grid;
            CellType = cellType;
            Rows = rows;
            Columns = columns;
        }

        /// <summary>
        /// Gets the owner <see cref="C1.UWP.Grid.FlexGrid"/>.
        /// </summary>
        public FlexGrid Grid { get; private set; }

        /// <summary>
        /// Gets the <see cref="GridCellType"/> enum value for this instance.
        /// </summary>
        public GridCellType CellType { get; private set; } // GridCellType is enum.

        /// <summary>
        /// Gets the collection of rows.
        /// </summary>
        public GridRowCollection Rows { get; private set; }

        /// <summary>
        /// Gets the collection of columns.
        /// </summary>
        public GridColumnCollection Columns { get; private set; }


        /// <summary>
        /// Sets or gets the value of a cell.
        /// </summary>
        /// <param name="row">See <see cref="GridRow"/> object.</param>
        /// <param name="col">See <see cref="GridColumn"/> object.</param>
        /// <returns>A <see cref="Object"/> value.</returns>
        public object this[GridRow row, GridColumn col]
        {
            get { return Grid.GetCellValue(CellType, row, col); }
            set { Grid.SetCellValue(CellType, row, col, value); }
        }

        /// <summary>
        /// Sets or gets the value of a cell.
        /// </summary>
        /// <param name="row">See row index.</param>
        /// <param name="col">See column index.</param>
        /// <returns>A <see cref="Object"/> value.</returns>
        public object this[int row, int col]
        {
            get { return Grid.GetCellValue(CellType, new GridCellRange(row, col)); }
            set { Grid.SetCellValue(CellType, new GridCellRange(row, col), value); }
        }

        /// <summary>
        /// Gets a string representation of a cell.
        /// </summary>
        /// <param name="row">Index of the row that contains the value.</param>
        /// <param name="col">Index of the column that contains the value.</param>
        /// <returns>A string representation of the object stored in the specified position.</returns>
        public string GetCellText(int row, int col)
        {
            return Grid.GetCellText(CellType, new GridCellRange(row, col));
        }

        /// <summary>
        /// Gets a string representation of a cell.
        /// </summary>
        /// <param name="range">A <see cref="GridCellRange"/> that defines a panel.</param>
        /// <returns>A string representation of the object stored in the range.</returns>
        public string GetCellText(GridCellRange range)
        {
            return Grid.GetCellText(CellType, range);
        }

#pragma warning disable 1591

        /// <summary>
        /// The header panels follow the cell view along their shared axis and span all of their own
        /// rows or columns across the other axis.
        /// </summary>
        public GridCellRange ViewRange
        {
            get
            {
                switch (this.CellType)
                {
                    case GridCellType.Cell:
                        return Grid.ViewRange;
                    case GridCellType.ColumnHeader:
                        // Assumes the header panel has at least one row; with zero rows Row2 is
                        // -1.
                        return new GridCellRange(0, Grid.ViewRange.Column, this.Rows.Count - 1, Grid.ViewRange.Column2);
                    case GridCellType.RowHeader:
                        return new GridCellRange(Grid.ViewRange.Row, 0, Grid.ViewRange.Row2, this.Columns.Count - 1);
                    case GridCellType.TopLeft:
                        return new GridCellRange(0, 0, this.Rows.Count - 1, this.Columns.Count - 1);
                }
                return Grid.ViewRange;
            }
        }

        /// <summary>
        /// The full extent of the panel used as the bound for merging. Headers take their row or
        /// column counts from the cell factory, not from this panel's collections.
        /// </summary>
        internal GridCellRange DisplayRange
        {
            get
            {
                switch (this.CellType)
                {
                    case GridCellType.Cell:
                        return new GridCellRange(0, 0, Grid.CellFactory.CellsRowsCount - 1, Grid.CellFactory.CellsColumnsCount - 1);
                    case GridCellType.ColumnHeader:
                        return new GridCellRange(0, 0, Grid.CellFactory.ColumnHeaderRowsCount - 1, Grid.CellFactory.CellsColumnsCount - 1);
                    case GridCellType.RowHeader:
                        return new GridCellRange(0, 0, Grid.CellFactory.CellsRowsCount - 1, Grid.CellFactory.RowHeaderColumnsCount - 1);
                    case GridCellType.TopLeft:
                        return new GridCellRange(0, 0, Grid.CellFactory.ColumnHeaderRowsCount - 1, Grid.CellFactory.RowHeaderColumnsCount - 1);
                }
                return new GridCellRange(0, 0, Grid.CellFactory.CellsRowsCount - 1, Grid.CellFactory.CellsColumnsCount - 1);
            }
        }

        public int FrozenColumns
        {
            get
            {
                // Only the cells panel freezes; header panels report 0, so the whole of a header
                // panel counts as one unpinned area when merging.
                if (CellType != GridCellType.Cell)
                    return 0;
                return Grid.ActualFrozenColumns;
            }
        }

        public int FrozenRows
        {
            get
            {
                if (CellType != GridCellType.Cell)
                    return 0;
                return Grid.ActualFrozenRows;
            }
        }

#pragma warning restore 1591
    }
}
