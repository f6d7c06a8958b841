/*
 * Holds the grid's current cell selection and changes it through a cancellable event. A requested
 * range is first fitted to the grid's selection mode; the changing handler may then cancel it or
 * replace it before it is stored. After a change the old and new ranges are repainted with their
 * matching header cells, and the grid's selection layer is invalidated. GetSelectedState answers
 * negative-row queries by column and negative-column queries by row.
 */
using System.Windows;

namespace C1.WPF.Grid
{
    internal class GridSelectionHandler
    {
        private GridBase Grid { get; set; }

        public GridSelectionHandler(GridBase grid)
        {
            this.Grid = grid;
        }

        public GridCellRange Selection { get; private set; }

        public GridSelectionMode SelectionMode
        {
            get
            {
                return this.Grid.SelectionMode;
            }
        }

        /// <summary>
        /// An adjusted range equal to the current selection raises no events.
        /// </summary>
        internal void Select(GridCellRange range)
        {
            GridCellRange actSelection = AdjustSelection(range);
            if (Selection == actSelection)
                return;
            MoveSelection(actSelection, true);
        }

        /// <summary>
        /// The stored value is the event's CellRange, so a handler may substitute a different
        /// range; a cancelled event leaves selection and display untouched.
        /// </summary>
        internal void MoveSelection(GridCellRange selection, bool repaintSelection)
        {
            GridCellRangeEventArgs e = new GridCellRangeEventArgs(true, GridCellType.Cell, selection);            
            this.Grid.OnSelectionChanging(e);
            if (e.Cancel)
                return;
            GridCellRange oldSelection = Selection;
            Selection = e.CellRange;
            if (repaintSelection)
            {
                if (oldSelection != null)
                {
                    UpdateSelection(oldSelection);
                }
                if (Selection != null)
                {
                    UpdateSelection(Selection);
                }
            }
            this.Grid.InvalidateSelectionLayer();
            this.Grid.OnSelectionChanged(e);
        }

        /// <summary>
        /// Column header cells over the range's columns are repainted in cell and column modes, and
        /// row header cells beside its rows in cell and row modes. For example, cell selection of
        /// columns 1 to 2 with one header row repaints header cells (0,1) and (0,2).
        /// </summary>
        private void UpdateSelection(GridCellRange range)
        {
            this.Grid.UpdateSelection(this.Grid.CellFactory.ConvertToGlobalRange(GridCellType.Cell, range));
            if (GridSelectionModeEx.IsCellSelection(SelectionMode) || GridSelectionModeEx.IsColumnSelection(SelectionMode))
            {
                for (int row = 0; row < this.Grid.CellFactory.ColumnHeaderRowsCount; row++)
                {
                    for (int col = range.Column; col <= range.Column2; col++)
                    {
                        this.Grid.UpdateSelection(this.Grid.CellFactory.ConvertToGlobalRange(GridCellType.ColumnHeader, new GridCellRange(row, col)));
                    }
                }
            }
            if (GridSelectionModeEx.IsCellSelection(SelectionMode) || GridSelectionModeEx.IsRowSelection(SelectionMode))
            {
                for (int col = 0; col < this.Grid.CellFactory.RowHeaderColumnsCount; col++)
                {
                    for (int row = range.Row; row <= range.Row2; row++)
                    {
                        this.Grid.UpdateSelection(this.Grid.CellFactory.ConvertToGlobalRange(GridCellType.RowHeader, new GridCellRange(row, col)));
                    }
                }
            }
        }

        public GridSelectedState GetSelectedState(GridCellRange range)
        {
            if (Selection == null)
                return GridSelectedState.None;
            // A negative row is answered by whether the selection contains that column, and a
            // negative column by whether it contains that row, each only in the matching modes.
            if (range.Row < 0)
            {
                return (GridSelectionModeEx.IsCellSelection(SelectionMode) || GridSelectionModeEx.IsColumnSelection(SelectionMode)) && Selection.ContainsColumn(range.Column)
                    ? GridSelectedState.Selected
                    : GridSelectedState.None;
            }
            else if (range.Column < 0)
            {
                return (GridSelectionModeEx.IsCellSelection(SelectionMode) || GridSelectionModeEx.IsRowSelection(SelectionMode)) && Selection.ContainsRow(range.Row)
                    ? GridSelectedState.Selected :
                    GridSelectedState.None;
            }
            else
                return range != null && Selection.Intersects(range) ? GridSelectedState.Selected : GridSelectedState.None;
        }

        /// <summary>
        /// Fits a range to the mode: a single cell, whole rows, or whole columns spanning the
        /// factory's cell counts. For example, in Row mode with 10 columns, (3,5) becomes (3,0) to
        /// (3,9). Unlisted modes keep the range as given.
        /// </summary>
        internal GridCellRange AdjustSelection(GridCellRange rng)
        {
            if (rng == null)
                return null;
            switch (SelectionMode)
            {
                case GridSelectionMode.None:
                    return null;
                case GridSelectionMode.Cell:
                    return new GridCellRange(rng.Row, rng.Column);
                case GridSelectionMode.Row:
                    return new GridCellRange(rng.Row, 0, rng.Row, this.Grid.CellFactory.CellsColumnsCount - 1);
                case GridSelectionMode.RowRange:
                    return new GridCellRange(rng.Row, 0, rng.Row2, this.Grid.CellFactory.CellsColumnsCount - 1);
                case GridSelectionMode.Column:
                    return new GridCellRange(0, rng.Column, this.Grid.CellFactory.CellsRowsCount - 1, rng.Column);
                case GridSelectionMode.ColumnRange:
                    return new GridCellRange(0, rng.Column, this.Grid.CellFactory.CellsRowsCount - 1, rng.Column2);
                default:
                    return rng;
            }
        }

        /// <summary>
        /// Raises the events with a null range but skips repainting cells; only the selection layer
        /// is invalidated.
        /// </summary>
        internal void ClearSelection()
        {
            if (Selection != null)
                MoveSelection(null, false);
        }
    }
}
