// The UWP form of the Android grid's GridMergeManagerBase (005_C1AndroidGrid/src/GridMergeManagerBase.cs), which no UWP part holds: the same
// platform-neutral logic in this grid's namespace, for the callers in this assembly.
using System;
using System.Linq;
#if WINDOWS_UWP
namespace C1.UWP.Grid
#else
// the WPF FlexGrid is the grid the manager serves
using GridBase = C1.WPF.Grid.FlexGrid;
namespace C1.WPF.Grid
#endif
{
    /// <summary>
    /// Manages merging between cells.
    /// </summary>
    /// <remarks> Override this class to implement custom merging manager for <see cref="FlexGrid"/>.</remarks>
    public class GridMergeManagerBase
    {
        /// <summary>
        /// The grid instance the <see cref="GridMergeManagerBase"/> is associated with.
        /// </summary>
        public GridBase Grid { get; internal set; }

#if WINDOWS_UWP
        /// <summary>
        /// Converts a global range to panel coordinates, merges it there, then maps the result back
        /// to global coordinates.
        /// </summary>
        internal GridCellsPanelRange GetMergedRange(GridCellsPanelRange range)
        {
            var items = Grid.CellFactory.ConvertToPanelRange(range);
            return Grid.CellFactory.ConvertToGlobalRange(items.Item1.Value, GetMergedRange(items.Item1.Value, items.Item2));
        }
#endif

        /// <summary>
        /// Gets the merged range for the cell at the specified row and column index.
        /// </summary>
        /// <remarks>Derived classes should override this method to provide custom merging.</remarks>
        /// <param name="cellType">The <see cref="GridCellType"/> of the cell.</param>
        /// <param name="range">The grid cell range to start merging.</param>
        /// <returns>The merged range.</returns>
        public virtual GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            return range;
        }
    }

    /// <summary>
    /// Manages merging between cells.
    /// </summary>
    public class GridMergeManager : GridMergeManagerBase
    {
        new public FlexGrid Grid
        {
            get { return base.Grid as FlexGrid; }
#if !WINDOWS_UWP
            // the WPF FlexGrid attaches its manager through this type
            internal set { base.Grid = value; }
#endif
        }

        /// <summary>
        /// Gets the merged range for the cell at the specified row and column index.
        /// </summary>
        /// <param name="cellType">The <see cref="GridCellType"/> of the cell.</param>
        /// <param name="range">The grid cell range to start merging.</param>
        /// <returns>The merged range.</returns>
        public override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {

            // Row-level merging runs first. The panel rules below apply only when the row left the
            // cell single.
            range = Grid.GetRow(cellType, range.Row).GetMergedRange(cellType, range);   // one could override GetMergedRange to only mege within row range
            if (range.IsSingleCell)
            {
                // 2013-11-11: cells included in the current editor should be merged into its editor.
                // 2013-12-17: editor merge should work regardless of other merge rules.
                switch (cellType)
                {
                    case GridCellType.Cell:
                        // The editor range wins over every merge rule, so an open editor is never
                        // split or extended by value merges.
#if WINDOWS_UWP
                        if (Grid.ActiveEditor != null && Grid.EditorRange != null && Grid.EditorRange.Contains(range))
                            return Grid.EditorRange;
#else
                        if (Grid.CellsEditorRange != null && Grid.CellsEditorRange.Contains(range))
                            return Grid.CellsEditorRange;
#endif
                        if (GridAllowMergingEx.MergeCells(AllowMerging))
                            return GetMergedRange(Grid.Cells, Grid.Cells.DisplayRange, range, true, true);
                        break;
                    case GridCellType.ColumnHeader:
                        if (GridAllowMergingEx.MergeColumnHeaders(AllowMerging))
                            return GetMergedRange(Grid.ColumnHeaders, Grid.ColumnHeaders.DisplayRange, range, false, true);
                        break;
                    case GridCellType.RowHeader:
                        if (GridAllowMergingEx.MergeRowHeaders(AllowMerging))
                            return GetMergedRange(Grid.RowHeaders, Grid.RowHeaders.DisplayRange, range, true, true);
                        break;
                    case GridCellType.TopLeft:
                        if (GridAllowMergingEx.MergeTopLeftCells(AllowMerging))
                            return GetMergedRange(Grid.TopLeftCells, Grid.TopLeftCells.DisplayRange, range, true, true);
                        break;
                }
            }
            return range;
        }

        /// <summary>
        /// Gets a value indicating which cells should be merged.
        /// </summary>
        public GridAllowMerging AllowMerging
        {
            get { return Grid.ActualAllowMerging; }
        }

        /// <summary>
        /// Without expand, merging runs only along one axis. With expand, the range is first merged
        /// along the primary axis and then widened sideways. A neighbour is added only when its own
        /// merge covers exactly the same span, so the result stays a rectangle.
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
            else
            {
                if (vertical)
                {
                    var currentRange = GetVerticallyMergedRange(panel, extentRange, range);
                    var targetRange = extentRange;

                    // Frozen and scrolling areas never merge with each other; the search is kept
                    // to whichever side the cell starts on.
                    bool leftPinned = currentRange.Column < panel.FrozenColumns;
                    if (leftPinned)
                    {
                        targetRange.Column = 0;
                        targetRange.Column2 = panel.FrozenColumns - 1;
                    }

                    var currentValue = panel.GetCellText(currentRange);
                    // Empty text never merges, so runs of blank cells stay separate.
                    if (string.IsNullOrEmpty(currentValue))
                        return currentRange;

                    // Hidden columns are skipped rather than breaking the run, so equal cells on
                    // both sides of a hidden column still merge.
                    for (int i = currentRange.Column - 1; i >= targetRange.Column && (i < panel.FrozenColumns) == leftPinned; i--)
                    {
                        var column = panel.Columns[i];
                        if (!column.IsVisible)
                            continue;
                        if (!column.AllowMerging || IntersectsEditing(panel, currentRange.Row, i))
                            break;
                        var value = panel.GetCellText(new GridCellRange(currentRange.Row, i));
                        if (currentValue != value)
                            break;
                        var mergedRange = GetVerticallyMergedRange(panel, extentRange, new GridCellRange(currentRange.Row, i));
                        // Stops when the neighbour's vertical span differs; merging it would
                        // produce a non-rectangular block.
                        if (mergedRange.Row != currentRange.Row || mergedRange.Row2 != currentRange.Row2)
                            break;
                        currentRange.Column = i;
                    }
                    for (int i = currentRange.Column + 1; i <= targetRange.Column2 && (i < panel.FrozenColumns) == leftPinned; i++)
                    {
                        var column = panel.Columns[i];
                        if (!column.IsVisible)
                            continue;
                        if (!column.AllowMerging || IntersectsEditing(panel, currentRange.Row, i))
                            break;
                        var value = panel.GetCellText(new GridCellRange(currentRange.Row, i));
                        if (!object.Equals(currentValue, value))
                            break;
                        var mergedRange = GetVerticallyMergedRange(panel, extentRange, new GridCellRange(currentRange.Row, i));
                        if (mergedRange.Row != currentRange.Row || mergedRange.Row2 != currentRange.Row2)
                            break;
                        currentRange.Column2 = i;
                    }

                    return currentRange;
                }
                else
                {
                    var currentRange = GetHorizontallyMergedRange(panel, extentRange, range);
                    var targetRange = extentRange;

                    bool topPinned = (currentRange.Row < panel.FrozenRows);
                    if (topPinned)
                    {
                        targetRange.Row = 0;
                        targetRange.Row2 = panel.FrozenRows - 1;
                    }

                    var currentValue = panel.GetCellText(currentRange);
                    if (string.IsNullOrEmpty(currentValue))
                        return currentRange;

                    for (int i = currentRange.Row - 1; i >= targetRange.Row && (i < panel.FrozenRows) == topPinned; i--)
                    {
                        var column = panel.Rows[i];
                        if (!column.IsVisible)
                            continue;
                        // Group rows always end a run and never merge with data rows.
                        if (!column.AllowMerging || column is GridGroupRow || IntersectsEditing(panel, i, currentRange.Column))
                            break;
                        var value = panel.GetCellText(new GridCellRange(i, currentRange.Column));
                        if (!object.Equals(currentValue, value))
                            break;
                        var mergedRange = GetHorizontallyMergedRange(panel, extentRange, new GridCellRange(i, currentRange.Column));
                        if (mergedRange.Column != currentRange.Column || mergedRange.Column2 != currentRange.Column2)
                            break;
                        currentRange.Row = i;
                    }
                    for (int i = currentRange.Row + 1; i <= targetRange.Row2 && (i < panel.FrozenRows) == topPinned; i++)
                    {
                        var column = panel.Rows[i];
                        if (!column.IsVisible)
                            continue;
                        if (!column.AllowMerging || column is GridGroupRow || IntersectsEditing(panel, i, currentRange.Column))
                            break;
                        var value = panel.GetCellText(new GridCellRange(i, currentRange.Column));
                        if (!object.Equals(currentValue, value))
                            break;
                        var mergedRange = GetHorizontallyMergedRange(panel, extentRange, new GridCellRange(i, currentRange.Column));
                        if (mergedRange.Column != currentRange.Column || mergedRange.Column2 != currentRange.Column2)
                            break;
                        currentRange.Row2 = i;
                    }

                    return currentRange;
                }
            }
        }
        /// <summary>
        /// Extends a single cell left and right across equal, non-empty text in rows that allow
        /// merging. Ranges already spanning several cells are returned unchanged.
        /// </summary>
        private static GridCellRange GetHorizontallyMergedRange(GridPanel panel, GridCellRange extentRange, GridCellRange range)
        {
            var currentRange = new GridCellRange(range);
            var targetRange = extentRange;

            // 2013-09-24: pinning area only.
            bool pinned = currentRange.Column < panel.FrozenColumns;
            if (pinned)
            {
                targetRange.Column = 0;
                targetRange.Column2 = panel.FrozenColumns - 1;
            }

            if (currentRange.IsSingleCell)
            {
                if (panel.Rows[currentRange.Row].AllowMerging)
                {
                    var currentValue = panel.GetCellText(currentRange);
                    if (!string.IsNullOrEmpty(currentValue))
                    {
                        for (int i = currentRange.Column - 1; i >= targetRange.Column && (i < panel.FrozenColumns) == pinned; i--)
                        {
                            // 2016-11-23: ignore invisible columns.
                            if (!panel.Columns[i].IsVisible)
                                continue;
                            if (IntersectsEditing(panel, currentRange.Row, i))
                                break;
                            var value = panel.GetCellText(new GridCellRange(currentRange.Row, i));
                            if (!object.Equals(currentValue, value))
                                break;
                            currentRange.Column = i;
                        }
                        for (int i = currentRange.Column + 1; i <= targetRange.Column2 && (i < panel.FrozenColumns) == pinned; i++)
                        {
                            // 2016-11-23: ignore invisible columns.
                            if (!panel.Columns[i].IsVisible)
                                continue;
                            if (IntersectsEditing(panel, currentRange.Row, i))
                                break;
                            var value = panel.GetCellText(new GridCellRange(currentRange.Row, i));
                            if (!object.Equals(currentValue, value))
                                break;
                            currentRange.Column2 = i;
                        }
                    }
                }
            }

            return currentRange;
        }

        private static GridCellRange GetVerticallyMergedRange(GridPanel panel, GridCellRange extentRange, GridCellRange range)
        {
            var currentRange = new GridCellRange(range);
            var targetRange = extentRange;

            // 2013-09-24: pinning area only.

            bool pinned = currentRange.Row < panel.FrozenRows;
            if (pinned)
            {
                targetRange.Row = 0;
                targetRange.Row2 = panel.FrozenRows - 1;
            }

            if (panel.Columns[currentRange.Column].AllowMerging)
            {
                var currentValue = panel.GetCellText(currentRange);
                // The vertical check uses IsNullOrWhiteSpace, so whitespace-only text does not
                // merge down columns, while the horizontal check still merges it.
                if (!string.IsNullOrWhiteSpace(currentValue))
                {
                    for (int i = currentRange.Row - 1; i >= targetRange.Row && (i < panel.FrozenRows) == pinned; i--)
                    {
                        // 2017-09-13: ignore invisible rows.
                        var curRow = panel.Rows[i];
                        if (!curRow.IsVisible)
                            continue;
                        // Unlike the horizontal case, only the starting column's AllowMerging is
                        // checked, because every step stays in that column.
                        if (curRow is GridGroupRow || IntersectsEditing(panel, i, currentRange.Column))
                            break;
                        var value = panel.GetCellText(new GridCellRange(i, currentRange.Column));
                        if (!object.Equals(currentValue, value))
                            break;
                        currentRange.Row = i;
                    }
                    for (int i = currentRange.Row + 1; i <= targetRange.Row2 && (i < panel.FrozenRows) == pinned; i++)
                    {
                        // 2017-09-13: ignore invisible rows.
                        var curRow = panel.Rows[i];
                        if (!curRow.IsVisible)
                            continue;
                        if (curRow is GridGroupRow || IntersectsEditing(panel, i, currentRange.Column))
                            break;
                        var value = panel.GetCellText(new GridCellRange(i, currentRange.Column));
                        if (!object.Equals(currentValue, value))
                            break;
                        currentRange.Row2 = i;
                    }
                }
            }

            return currentRange;
        }

        /// <summary>
        /// Only the cells panel holds an editor, so header panels never stop a merge for editing.
        /// </summary>
        private static bool IntersectsEditing(GridPanel panel, int row, int col)
        {
            if (panel.CellType == GridCellType.Cell)
            {
#if WINDOWS_UWP
                var editRange = panel.Grid.EditorRange;
#else
                var editRange = panel.Grid.CellsEditorRange;
#endif
                if (editRange != null)
                {
                    var range = new GridCellRange(row, col);
                    return range.Intersects(editRange);
                }
            }
            return false;
        }
    }
}
