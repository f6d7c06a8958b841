// The UWP form of the Android grid's GridSelectionHandler (005_C1AndroidGrid/src/GridSelectionHandler.cs), which no UWP part holds: the same
// platform-neutral logic in this grid's namespace, for the callers in this assembly.

namespace C1.UWP.Grid
{
    /// <summary>
    /// Tracks the grid's current selection and keeps it in step with the grid's SelectionMode,
    /// raising the changing and changed events around each update.
    /// </summary>
    class GridSelectionHandler
    {
        GridBase Grid { get; set; }
        public GridSelectionHandler(GridBase grid)
        {
            this.Grid = grid;
        }

        public GridCellRange Selection { get; private set; }

        public GridSelectionMode SelectionMode { get { return Grid.SelectionMode; } }

        /// <summary>
        /// The requested range is first reshaped for the mode, so a range that differs from the
        /// current one only in columns outside a Row selection counts as no change.
        /// </summary>
        internal void Select(GridCellRange range)
        {
            var selection = AdjustSelection(range);
            // Uses the == operator on GridCellRange, so whether this skips an equal but distinct
            // range depends on how that type defines equality.
            if (this.Selection == selection)
                return; // nothing to change
            MoveSelection(selection, true);
        }

        /// <summary>
        /// Handlers of the changing event may cancel or replace the range; the stored selection is
        /// always e.CellRange, not the argument.
        /// </summary>
        internal void MoveSelection(GridCellRange selection, bool repaintSelection)
        {
            var e = new GridCellRangeEventArgs(true, GridCellType.Cell, selection);
            Grid.OnSelectionChanging(e);
            if (e.Cancel)
                return;
            // Both the old and new ranges are repainted so cells leaving the selection lose their
            // highlight as well as new cells gaining it.
            var oldSelection = Selection;
            Selection = e.CellRange;
            if (repaintSelection)
            {
                if (oldSelection != null) RepaintSelection(oldSelection);
                if (Selection != null) RepaintSelection(Selection);
            }
            Grid.InvalidateSelectionLayer();
            Grid.OnSelectionChanged(e);
        }

        /// <summary>
        /// Rebinds the data cells of the range, then the column headers over its columns in Cell or
        /// CellRange mode, and the row headers beside its rows in any mode except None.
        /// </summary>
        private void RepaintSelection(GridCellRange range)
        {
            Grid.Rebind(Grid.CellFactory.ConvertToGlobalRange(GridCellType.Cell, range));
            if (this.SelectionMode == GridSelectionMode.Cell || this.SelectionMode == GridSelectionMode.CellRange)
            {
                // Header rows are walked row by row because the header range is converted per cell
                // to a global range.
                for (int i = 0; i < this.Grid.CellFactory.ColumnHeaderRowsCount; i++)
                {
                    for (int j = range.Column; j <= range.Column2; j++)
                    {
                        Grid.Rebind(Grid.CellFactory.ConvertToGlobalRange(GridCellType.ColumnHeader, new GridCellRange(i, j)));
                    }
                }
            }
            if (this.SelectionMode != GridSelectionMode.None)
            {
                for (int i = 0; i < this.Grid.CellFactory.RowHeaderColumnsCount; i++)
                {
                    for (int j = range.Row; j <= range.Row2; j++)
                        Grid.Rebind(Grid.CellFactory.ConvertToGlobalRange(GridCellType.RowHeader, new GridCellRange(j, i)));
                }
            }
        }

        /// <summary>
        /// Header cells are passed with a negative Row (column header) or negative Column (row
        /// header) and report Selected when their column or row lies in the selection.
        /// </summary>
        public GridSelectedState GetSelectedState(GridCellRange range)
        {
            if (Selection == null)
                return GridSelectedState.None;
            if (((range.Row < 0) && (this.SelectionMode == GridSelectionMode.Cell || this.SelectionMode == GridSelectionMode.CellRange) && Selection.ContainsColumn(range.Column)) ||
                ((range.Column < 0) && this.SelectionMode != GridSelectionMode.None && Selection.ContainsRow(range.Row)))
                return GridSelectedState.Selected;
            else
                return range != null && Selection.Intersects(range) ? GridSelectedState.Selected : GridSelectedState.None;
        }

        /// <summary>
        /// Returns null for a null range or for mode None, which clears the selection. Row modes
        /// widen to every cell column, for example rows 3 to 5 with 8 columns give (3,0)-(5,7).
        /// </summary>
        internal GridCellRange AdjustSelection(GridCellRange rng)
        {
            if (rng == null) return null;
            switch (this.SelectionMode)
            {
                case GridSelectionMode.None:
                    return null;
                case GridSelectionMode.Cell:
                    return new GridCellRange(rng.Row, rng.Column);
                case GridSelectionMode.Row:
                    return new GridCellRange(rng.Row, 0, rng.Row, Grid.CellFactory.CellsColumnsCount - 1);
                case GridSelectionMode.RowRange:
                    return new GridCellRange(rng.Row, 0, rng.Row2, Grid.CellFactory.CellsColumnsCount - 1);
                default:
                    return rng;
            }
        }
    }
}
