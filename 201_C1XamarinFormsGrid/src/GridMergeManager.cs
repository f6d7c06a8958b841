using System;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Provides a base class for a object that implement merging logic in FlexGrid/>.
    /// Override <see cref="GetMergedRange(GridCellType, GridCellRange)"/> to implement your own custom merging logic.
    /// </summary>
    public class GridMergeManagerBase
    {
        /// <summary>
        /// Gets the associated <see cref="GridBase"/>.
        /// </summary>
        public GridBase Grid { get; internal set; }

        /// <summary>
        /// Gets the merged range of cells that include the specified cell.
        /// </summary>
        /// <param name="range">The cell to get the merged range for.</param>
        /// <returns>A <see cref="GridCellRange"/> that represent the merged cell range.</returns>
        internal GridCellsPanelRange GetMergedRange(GridCellsPanelRange range)
        {
            // Converts a global range into its panel and local coordinates, resolves the merge
            // there, and converts the result back to global coordinates.
            var item = Grid.CellFactory.ConvertToPanelRange(range);
            return Grid.CellFactory.ConvertToGlobalRange(item.Item1.Value, GetMergedRange(item.Item1.Value, item.Item2));
        }

        /// <summary>
        /// Gets the merged range of cells that include the specified cell.
        /// </summary>
        /// <param name="cellType">The type of cell to be checked.</param>
        /// <param name="range">A cell to get the merged range for.</param>
        /// <returns>A <see cref="GridCellRange"/> that represent the merged cell range.</returns>
        public virtual GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            // The base class never merges, so every cell is its own range.
            return range;
        }
    }

    /// <summary>
    /// Represents an object that manages cell merge logic.
    /// </summary>
    public class GridMergeManager : GridMergeManagerBase
    {
        /// <summary>
        /// Gets the associated <see cref="FlexGrid"/>.
        /// </summary>
        public new FlexGrid Grid
        {
            get
            {
                return base.Grid as FlexGrid;
            }
        }

        /// <summary>
        /// Gets a value that determines whether cells can be merged.
        /// </summary>
        /// <remarks>
        /// Value of <see cref="AllowMerging" /> property on <see cref="GridColumn" />, <see cref="GridRow" />
        /// and <see cref="GridCell" /> objects determine which cells in grid can be merged.
        /// </remarks>
        public GridAllowMerging AllowMerging
        {
            get
            {
                return Grid.ActualAllowMerging;
            }
        }

        /// <summary>
        /// Gets the merged range of cells that include the specified cell.
        /// </summary>
        /// <param name="cellType">The type of cell to be checked.</param>
        /// <param name="range">A cell to get the merged range for.</param>
        /// <returns>A <see cref="GridCellRange"/> that represent the merged cell range.</returns>
        public override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {

            // A row may define its own merged range. Merging by value below is applied only when
            // the row leaves the cell on its own.
            range = Grid.GetRow(cellType, range.Row).GetMergedRange(cellType, range);

            if (range.IsSingleCell)
            {
                switch (cellType)
                {
                    case GridCellType.Cell:
                        var editor = Grid.ActiveEditor;
                        // A cell under the active editor resolves to the whole editor range, so
                        // the editor is never split by merging.
                        if (editor != null && Grid.EditorRange != null && Grid.EditorRange.Contains(range))
                            return Grid.EditorRange;
                        // The cells and row-header panels merge vertically first and then widen
                        // sideways. The column-header panel does the opposite.
                        if (AllowMerging.MergeCells())
                            return GetMergedRange(Grid.Cells, Grid.Cells.DisplayRange, range, vertical: true, expand: true);
                        break;
                    case GridCellType.ColumnHeader:
                        if (AllowMerging.MergeColumnHeaders())
                            return GetMergedRange(Grid.ColumnHeaders, Grid.ColumnHeaders.DisplayRange, range, vertical: false, expand: true);
                        break;
                    case GridCellType.RowHeader:
                        if (AllowMerging.MergeRowHeaders())
                            return GetMergedRange(Grid.RowHeaders, Grid.RowHeaders.DisplayRange, range, vertical: true, expand: true);
                        break;
                    case GridCellType.TopLeft:
                        if (AllowMerging.MergeTopLeftCells())
                            return GetMergedRange(Grid.TopLeftCells, Grid.TopLeftCells.DisplayRange, range, vertical: true, expand: true);
                        break;
                }
            }

            return range;
        }

        /// <summary>
        /// Gets a value that determines whether or not the cells in specified range can be merged.
        /// </summary>
        protected static GridCellRange GetMergedRange(GridPanel panel, GridCellRange extentRange, GridCellRange range, bool vertical = true, bool expand = false)
        {
            if (!expand)
            {
                if (vertical)
                    return GetVerticallyMergedRange(panel, extentRange, range);
                else
                    return GetHorizontallyMergedRange(panel, extentRange, range);
            }
            else if (vertical)
            {
                // Complex merged range is calculated in following steps:

                // 1. Get vertical merging range starting from the current cell.
                var mergedRange = GetVerticallyMergedRange(panel, extentRange, range);

                // 2. Find extent for the left/right horizontal range (depending on frozen columns).
                var visibleRange = extentRange;
                // Frozen and scrolling columns never merge across each other. The search stays on
                // the same side of the frozen boundary as the starting cell.
                bool isFrozenColumn = mergedRange.Column < panel.FrozenColumns;
                if (isFrozenColumn)
                {
                    visibleRange.Column = 0;
                    visibleRange.Column2 = panel.FrozenColumns - 1;
                }

                // 3. Expand merged range left and right until all cells merged by value are in merged range.
                var cellValue = panel.GetCellText(mergedRange);
                // Empty text never merges, so blank neighbours stay separate cells.
                if (cellValue != null && !object.Equals(cellValue, string.Empty))
                {
                    // Hidden columns are skipped without ending the merge. A column that does not
                    // allow merging, or that is being edited, ends it.
                    for (int col = mergedRange.Column - 1; col >= visibleRange.Column && (col < panel.FrozenColumns == isFrozenColumn); col--)
                    {
                        var column = panel.Columns[col];
                        if (!column.IsVisible)
                            continue;

                        if (!column.AllowMerging || IntersectsEditing(panel, mergedRange.Row, col))
                            break;
                        var value = panel.GetCellText(new GridCellRange(mergedRange.Row, col));
                        if (!object.Equals(cellValue, value))
                            break;

                        var cellMergedRange = GetVerticallyMergedRange(panel, extentRange, new GridCellRange(mergedRange.Row, col));
                        // A neighbour joins only if its vertical span has exactly the same rows,
                        // which keeps the merged range rectangular.
                        if (cellMergedRange.Row != mergedRange.Row || cellMergedRange.Row2 != mergedRange.Row2)
                            break;

                        mergedRange.Column = col;
                    }
                    for (int col = mergedRange.Column + 1; col <= visibleRange.Column2 && (col < panel.FrozenColumns == isFrozenColumn); col++)
                    {
                        var column = panel.Columns[col];
                        if (!column.IsVisible)
                            continue;

                        if (!column.AllowMerging || IntersectsEditing(panel, mergedRange.Row, col))
                            break;
                        var value = panel.GetCellText(new GridCellRange(mergedRange.Row, col));
                        if (!object.Equals(cellValue, value))
                            break;

                        var cellMergedRange = GetVerticallyMergedRange(panel, extentRange, new GridCellRange(mergedRange.Row, col));
                        if (cellMergedRange.Row != mergedRange.Row || cellMergedRange.Row2 != mergedRange.Row2)
                            break;

                        mergedRange.Column2 = col;
                    }
                }

                return mergedRange;
            }
            else
            {
                // 1. Get horizontal merging range starting from the current cell.
                var mergedRange = GetHorizontallyMergedRange(panel, extentRange, range);

                // 2. Find extent for the top/bottom vertical range (depending on frozen rows).
                var visibleRange = extentRange;
                bool isFrozenRow = mergedRange.Row < panel.FrozenRows;
                if (isFrozenRow)
                {
                    visibleRange.Row = 0;
                    visibleRange.Row2 = panel.FrozenRows - 1;
                }

                // 3. Expand merged range up and down until all cells merged by value are in merged range.
                var cellValue = panel.GetCellText(mergedRange);
                if (cellValue != null && !object.Equals(cellValue, string.Empty))
                {
                    for (int row = mergedRange.Row - 1; row >= visibleRange.Row && (row < panel.FrozenRows == isFrozenRow); row--)
                    {
                        var r = panel.Rows[row];
                        if (!r.IsVisible)
                            continue;

                        // Group rows always break a merge across rows.
                        if (!r.AllowMerging || r is GridGroupRow || IntersectsEditing(panel, row, mergedRange.Column))
                            break;
                        var value = panel.GetCellText(new GridCellRange(row, mergedRange.Column));
                        if (!object.Equals(cellValue, value))
                            break;

                        var cellMergedRange = GetHorizontallyMergedRange(panel, extentRange, new GridCellRange(row, mergedRange.Column));
                        if (cellMergedRange.Column != mergedRange.Column || cellMergedRange.Column2 != mergedRange.Column2)
                            break;

                        mergedRange.Row = row;
                    }
                    for (int row = mergedRange.Row + 1; row <= visibleRange.Row2 && (row < panel.FrozenRows == isFrozenRow); row++)
                    {
                        var r = panel.Rows[row];
                        if (!r.IsVisible)
                            continue;

                        if (!r.AllowMerging || r is GridGroupRow || IntersectsEditing(panel, row, mergedRange.Column))
                            break;
                        var value = panel.GetCellText(new GridCellRange(row, mergedRange.Column));
                        if (!object.Equals(cellValue, value))
                            break;

                        var cellMergedRange = GetHorizontallyMergedRange(panel, extentRange, new GridCellRange(row, mergedRange.Column));
                        if (cellMergedRange.Column != mergedRange.Column || cellMergedRange.Column2 != mergedRange.Column2)
                            break;

                        mergedRange.Row2 = row;
                    }
                }

                return mergedRange;
            }
        }

        private static GridCellRange GetHorizontallyMergedRange(GridPanel panel, GridCellRange extentRange, GridCellRange range)
        {
            var horizontallyRange = new GridCellRange(range);
            var visibleRange = extentRange;
            bool isFrozenColumn = horizontallyRange.Column < panel.FrozenColumns;
            if (isFrozenColumn)
            {
                visibleRange.Column = 0;
                visibleRange.Column2 = panel.FrozenColumns - 1;
            }
            // A range that is already wider than one cell is returned as it is. The row must allow
            // merging.
            if (horizontallyRange.IsSingleCell && panel.Rows[horizontallyRange.Row].AllowMerging)
            {
                // Expand merged range left and right until all cells merged by value are in merged range.
                var cellValue = panel.GetCellText(horizontallyRange);
                if (cellValue != null && !object.Equals(cellValue, string.Empty))
                {
                    for (int col = horizontallyRange.Column - 1; col >= visibleRange.Column && (col < panel.FrozenColumns == isFrozenColumn); col--)
                    {
                        var column = panel.Columns[col];
                        if (!column.IsVisible)
                            continue;

                        if (IntersectsEditing(panel, horizontallyRange.Row, col))
                            break;
                        var value = panel.GetCellText(new GridCellRange(horizontallyRange.Row, col));
                        if (!object.Equals(cellValue, value))
                            break;
                        horizontallyRange.Column = col;
                    }
                    for (int col = horizontallyRange.Column + 1; col <= visibleRange.Column2 && (col < panel.FrozenColumns == isFrozenColumn); col++)
                    {
                        var column = panel.Columns[col];
                        if (!column.IsVisible)
                            continue;

                        if (IntersectsEditing(panel, horizontallyRange.Row, col))
                            break;
                        var value = panel.GetCellText(new GridCellRange(horizontallyRange.Row, col));
                        if (!object.Equals(cellValue, value))
                            break;
                        horizontallyRange.Column2 = col;
                    }
                }
            }
            return horizontallyRange;
        }

        private static GridCellRange GetVerticallyMergedRange(GridPanel panel, GridCellRange extentRange, GridCellRange range)
        {
            var verticallyRange = new GridCellRange(range);
            var visibleRange = extentRange;
            bool isFrozenRow = verticallyRange.Row < panel.FrozenRows;
            if (isFrozenRow)
            {
                visibleRange.Row = 0;
                visibleRange.Row2 = panel.FrozenRows - 1;
            }

            // Merging down a column depends only on the column's AllowMerging. In this method,
            // rows are checked for group status and editing but not for their own AllowMerging.
            if (panel.Columns[verticallyRange.Column].AllowMerging)
            {
                // Expand merged range top and bottom until all cells merged by value are in merged range.
                var cellValue = panel.GetCellText(verticallyRange);
                // Whitespace-only text is treated as empty here, so it does not merge. The
                // sideways checks above merge whitespace-only text if it is equal.
                if (!string.IsNullOrWhiteSpace(cellValue))
                {
                    for (int row = verticallyRange.Row - 1; row >= visibleRange.Row && (row < panel.FrozenRows == isFrozenRow); row--)
                    {
                        var r = panel.Rows[row];
                        if (!r.IsVisible)
                            continue;

                        if (r is GridGroupRow || IntersectsEditing(panel, row, verticallyRange.Column))
                            break;
                        var value = panel.GetCellText(new GridCellRange(row, verticallyRange.Column));
                        if (!object.Equals(cellValue, value))
                            break;
                        verticallyRange.Row = row;
                    }
                    for (int row = verticallyRange.Row + 1; row <= visibleRange.Row2 && (row < panel.FrozenRows == isFrozenRow); row++)
                    {
                        var r = panel.Rows[row];
                        if (!r.IsVisible)
                            continue;

                        if (r is GridGroupRow || IntersectsEditing(panel, row, verticallyRange.Column))
                            break;
                        var value = panel.GetCellText(new GridCellRange(row, verticallyRange.Column));
                        if (!object.Equals(cellValue, value))
                            break;
                        verticallyRange.Row2 = row;
                    }
                }
            }
            return verticallyRange;
        }

        /// <summary>
        /// Only the cells panel can hold an editor. Header panels never count as being edited.
        /// </summary>
        private static bool IntersectsEditing(GridPanel panel, int row, int col)
        {
            if (panel.CellType == GridCellType.Cell)
            {
                var editorRange = panel.Grid.EditorRange;
                if (editorRange != null)
                {
                    var currentRange = new GridCellRange(row, col);
                    return currentRange.Intersects(editorRange);
                }
            }
            return false;
        }
    }
}
