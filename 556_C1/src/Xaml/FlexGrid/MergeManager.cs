/*
 * Finds the block of cells that render as one merged cell. The public GetMergedRange picks the
 * panel for the cell type and hands over to the private overload. For data cells, an open editor's
 * range wins when it contains the request, and a non-null child-items property turns merging off.
 * The private overload grows the range from the anchor cell at rng.Row and rng.Column. Detail rows
 * span the scrollable columns, and group rows take in neighbouring empty, non-aggregate columns.
 * Columns with AllowMerging merge equal values vertically, and rows with AllowMerging merge equal
 * values horizontally. Each search stays inside the panel's view range and on the anchor's side of
 * the frozen boundary.
 */
using System;
using Windows.UI.Xaml.Data;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Provides merging logic in the <see cref="BrateTra"/> control.
    /// </summary>
    public class MergeManager : IMergeManager
    {
        /// <summary>
        /// Gets a range of cells that should be merged when rendering the specified range.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra"/> whose cells are to be merged.</param>
        /// <param name="cellType">Type of cells to merge.</param>
        /// <param name="rng">Range of cells to merge.</param>
        /// <returns>A <see cref="CellRange"/> object that represents the range of merged cells.</returns>
        public virtual CellRange GetMergedRange(BrateTra grid, CellType cellType, CellRange rng)
        {
            switch (cellType)
            {
                case CellType.Cell:
                    // While an editor is open, any range inside its range maps to the editor
                    // range, so the edited cell draws as one piece.
                    if (grid.ActiveEditor != null)
                    {
                        if (grid.EditorRange.Contains(rng))
                            return grid.EditorRange;
                    }

                    if (grid.GetChildItemsPropertyInfo() != null)
                        return rng;

                    return GetMergedRange(grid, grid.Cells, rng);

                case CellType.ColumnHeader:
                    return GetMergedRange(grid, grid.ColumnHeaders, rng);

                case CellType.RowHeader:
                    return GetMergedRange(grid, grid.RowHeaders, rng);

                case CellType.TopLeft:
                    return GetMergedRange(grid, grid.TopLeftCells, rng);
            }

            // Any other cell type comes back unchanged.
            return rng;
        }

        CellRange GetMergedRange(BrateTra grid, GridPanel panel, CellRange rng)
        {
            int r = rng.Row;
            int c = rng.Column;
            
            var rows        = panel.Rows;
            var columns     = panel.Columns;
            var viewRange   = panel.ViewRange;

            int rowsCount   = rows.Count;
            int colsCount   = columns.Count;

            // Indices at or past Rows.Count address ExtraRows, offset by the count: with 10 rows,
            // r = 11 reads ExtraRows[1].
            Row row = r >= rowsCount ? panel.ExtraRows[r - rowsCount] : rows[r];

            // no merging for new row
            if (row is NewRowTemplate)
                return rng;

            bool fLeft = columns.IsFrozen(c);

            // A frozen anchor searches only frozen columns, from 0 to Frozen - 1 clamped to the
            // last column. Example: Frozen 2 and 5 columns gives 0..1.
            if (fLeft)
            {
                viewRange.Column = 0;
                viewRange.Column2 = Math.Min(columns.Frozen - 1, colsCount - 1);
            }

            bool fTop = rows.IsFrozen(r);
            if (fTop)
            {
                viewRange.Row = 0;
                viewRange.Row2 = Math.Min(rows.Frozen - 1, rowsCount - 1);
            }

            // A scrollable detail row widens left until column 0 or a frozen column, and right to
            // the last column. A frozen one comes back as is.
            if (row is DetailRow)
            {
                if (!fLeft)
                {
                    // merge detail rows horizontally             
                    while (rng.Column > 0 && !columns.IsFrozen(rng.Column - 1))
                        rng.Column--;
                    while (rng.Column2 < panel.Columns.Count - 1)
                        rng.Column2++;
                }
                return rng;
            }

            if (row is GroupRow)
            {
                // The left test checks the current edge cell for null, not its neighbour. The
                // right test needs both the edge and the next column free of aggregates, so
                // aggregate columns stay separate cells.
                while (rng.Column > 0 && columns[rng.Column - 1].GroupAggregate == Aggregate.None
                                        && columns.IsFrozen(rng.Column - 1) == fLeft
                                        && panel[r, rng.Column] == null)
                    rng.Column--;
                while (rng.Column2 < panel.Columns.Count - 1
                                        && columns[rng.Column2].GroupAggregate == Aggregate.None
                                        && columns[rng.Column2 + 1].GroupAggregate == Aggregate.None
                                        && columns.IsFrozen(rng.Column2 + 1) == fLeft
                                        && panel[r, rng.Column2 + 1] == null)
                    rng.Column2++;
                return rng;
            }

            Column column   = c >= colsCount ? panel.ExtraColumns[c - colsCount] : columns[c];

            if (column.AllowMerging)
            {
                // Bool columns may merge even when the formatted value is empty. Other types need
                // a non-null, non-empty value.
                var isBool = column.DataType.GetNonNullableType() == typeof(bool);
                var val = panel.GetDataFormatted(r, column);
                if (isBool || (val != null && !object.Equals(val, String.Empty)))
                {
                    // A hidden row that blocks column merging is skipped, but a visible one stops
                    // the walk, as does the first unequal value.
                    for (int i = r - 1; i >= viewRange.TopRow && rows.IsFrozen(i) == fTop; i--)
                    {
                        var row2 = rows[i];
                        if (!row2.AllowMergeColumns)
                        {
                            if (row2.IsVisible)
                            {
                                break;
                            }
                            continue;
                        }
                        var val2 = row2.GetDataFormatted(column);
                        if (!object.Equals(val, val2))
                            break;
                        rng.Row = i;
                    }
                    // The downward walk can reach ExtraRows and stops where none exists at that
                    // index.
                    for (int i = r + 1; i <= viewRange.BottomRow && rows.IsFrozen(i) == fTop; i++)
                    {
                        Row row2 = null;
                        if (i >= rowsCount)
                        {
                            if (panel.ExtraRows.Count > i - rowsCount)
                                row2 = panel.ExtraRows[i - rowsCount];
                        }
                        else
                            row2 = rows[i];
                        if (row2 == null)
                            break;
                        if (!row2.AllowMergeColumns)
                        {
                            if (row2.IsVisible)
                            {
                                break;
                            }
                            continue;
                        }
                        var val2 = row2.GetDataFormatted(column);
                        if (!object.Equals(val, val2))
                            break;
                        rng.Row2 = i;
                    }
                }
            }

            // Horizontal merging runs only when the vertical pass left a single cell. Example:
            // values "A","A","B" with the anchor in column 1 give Column 0, Column2 1.
            if (rng.IsSingleCell && row.AllowMerging)
            {
                var val = panel.GetDataFormatted(rng.Row, rng.Column);
                if (val != null && !object.Equals(val, String.Empty))
                {
                    for (int i = c - 1; i >= viewRange.LeftColumn && columns.IsFrozen(i) == fLeft; i--)
                    {
                        var val2 = panel.GetDataFormatted(r, i);
                        if (!object.Equals(val, val2))
                            break;
                        rng.Column = i;
                    }
                    for (int i = c + 1; i <= viewRange.RightColumn && columns.IsFrozen(i) == fLeft; i++)
                    {
                        var val2 = panel.GetDataFormatted(r, i);
                        if (!object.Equals(val, val2))
                            break;
                        rng.Column2 = i;
                    }
                }
            }

            return rng;
        }
    }
}
