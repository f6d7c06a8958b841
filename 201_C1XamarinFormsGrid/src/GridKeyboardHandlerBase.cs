/*
 * Translates key presses on a grid into cursor moves, shift-extended selection, edit start and
 * finish, select-all, copy and paste, with a derived handler adding row-edit finishing, deletion
 * and refresh. HandleKeyDown returns true when it consumes a key, and the derived override runs
 * the base first and acts only on keys the base left unhandled. Arrow and Tab keys go through
 * Navigate. Navigate either resizes the selection one edge at a time in global panel coordinates,
 * or moves the cursor through SumRows and SumColumns, which step over merged blocks and hidden
 * rows and columns. The cursor, selection, editor range and selection mode all live on the grid
 * itself.
 */
using Xamarin.Forms;
using C1.Xamarin.Forms.Core;
using C1.CollectionView;
using System;

namespace C1.Xamarin.Forms.Grid
{
    internal class GridKeyboardHandlerBase
    {
        /// <summary>
        /// Each branch that acts on a key dereferences this without a null check, so it has to be
        /// assigned before keys are routed here.
        /// </summary>
        public GridBase Grid { get; set; }

        /// <summary>
        /// Handles a KeyDown event.
        /// </summary>
        /// <param name="e">A <see cref="KeyEventArgs"/> object.</param>
        protected internal virtual bool HandleKeyDown(KeyEventArgs e)
        {
            // Only shift and the ctrl/command pair steer the branches below; alt matters only for
            // the Alt+Enter edit shortcut.
            bool alt = KeyboardEx.IsAltPressed(e);
            bool command = KeyboardEx.IsCommandPressed(e);
            bool ctrl = KeyboardEx.IsCtrlPressed(e);
            bool shift = KeyboardEx.IsShiftPressed(e);
            string key = KeyboardEx.GetKey(e);
            // With Cycle, Tab walks the cells row by row, wrapping at row ends, and Shift+Tab
            // walks backwards; with any other Tab action, no branch matches and the final return
            // false is reached.
            if (key == "Tab" && Grid.KeyActionTab == GridTabAction.Cycle)
            {
                if (Grid.CursorRange != null)
                {
                    // Shift+Tab on the top-left cell and Tab with the cursor's far corner on the
                    // bottom-right cell are the only exits; every other Tab wraps through
                    // GetNextRange.
                    if (shift && Grid.CursorRange.Row == 0 && Grid.CursorRange.Column == 0
                        || !shift && Grid.CursorRange.Row2 == Grid.CellFactory.CellsRowsCount - 1 && Grid.CursorRange.Column2 == Grid.CellFactory.CellsColumnsCount - 1)
                    {
                        // Let it be handled by Xamarin.Forms so the focus
                        // can leave the grid at its first or last cell.
                        return false;
                    }
                }
                // Tab moves along columns, so the horizontal delta carries the direction, and
                // shift is passed as false so Tab never extends the selection.
                if (shift)
                    Navigate(-1, 0, false, cycle: true);
                else
                    Navigate(1, 0, false, cycle: true);
                return true;
            }
            else if (key == "Left")
            {
                // While an editor is open and FullEdit is set, the arrow does not move the cursor,
                // yet true is still returned so the key counts as consumed.
                if (Grid.EditorRange == null || !Grid.FullEdit)
                    Navigate(-1, 0, shift);
                return true;
            }
            else if (key == "Right")
            {
                if (Grid.EditorRange == null || !Grid.FullEdit)
                    Navigate(1, 0, shift);
                return true;
            }
            else if (key == "Up")
            {
                if (Grid.EditorRange == null || !Grid.FullEdit)
                    Navigate(0, -1, shift);
                return true;
            }
            else if (key == "Down")
            {
                if (Grid.EditorRange == null || !Grid.FullEdit)
                    Navigate(0, 1, shift);
                return true;
            }
            else if (key == "F2" || alt && key == "Enter")
            {
                // This branch is tested before plain Enter, so Alt+Enter starts editing rather
                // than finishing it. With an editor already open or no cursor, it falls through to
                // return false.
                if (Grid.EditorRange == null && Grid.CursorRange != null)
                    return Grid.StartEditing(Grid.CursorRange.Row, Grid.CursorRange.Column, true);
            }
            else if (key == "Enter")
            {
                // With no open editor the key is left unhandled here, which lets the derived
                // handler use Enter and Escape for row editing.
                if (Grid.EditorRange != null)
                    return Grid.FinishEditing(false);
            }
            else if (key == "Escape")
            {
                if (Grid.EditorRange != null)
                    return Grid.FinishEditing(true);
            }
            else if (key == "A")
            {
                // A, C, X and V are consumed only with Ctrl or Command and otherwise return false;
                // X is routed to Copy just as C is.
                if (ctrl || command)
                {
                    Grid.SelectAll();
                    return true;
                }
            }
            else if (key == "C" || key == "X")
            {
                if (ctrl || command)
                {
                    Grid.Copy();
                    return true;
                }
            }
            else if (key == "V")
            {
                if (ctrl || command)
                {
                    Grid.Paste();
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Every caller shown passes exactly one non-zero delta of plus or minus one.
        /// </summary>
        private void Navigate(int deltaX, int deltaY, bool shift, bool cycle = false)
        {
            var cursor = Grid.CursorRange;
            if (cursor == null) return;

            var selection = Grid.Selection;

            int lastRowIndex = Grid.CellFactory.CellsRowsCount - 1;
            int lastColumnIndex = Grid.CellFactory.CellsColumnsCount - 1;

            // Shift extends the selection only when a selection exists and the mode is CellRange
            // or RowRange; otherwise shift falls through to a plain cursor move.
            if (shift && selection != null && (Grid.SelectionMode == GridSelectionMode.CellRange || Grid.SelectionMode == GridSelectionMode.RowRange))
            {
                // The reduce and augment helpers work in global panel coordinates, where header
                // rows and columns are counted, and the result is converted back before selecting.
                var selectionPanelRange = Grid.CellFactory.ConvertToGlobalRange(GridCellType.Cell, selection);
                var cursorPanelRange = Grid.CellFactory.ConvertToGlobalRange(GridCellType.Cell, cursor);

                // Shift select clockwise - selection can be rolled back or augmented
                GridCellsPanelRange newSelectionPanelRange = null;
                GridCellsPanelRange newCursorPanelRange = null;
                // Shrinking is tried first, moving the edge opposite the cursor toward it, and the
                // selection grows only when that edge touches the cursor. If growing is also
                // blocked at the grid border, the out values stay null and nothing changes.
                if (deltaY != 0 && !ReduceSelectionVertically(selectionPanelRange, cursorPanelRange, deltaY, out newSelectionPanelRange, out newCursorPanelRange))
                    AugmentSelectionVertically(selectionPanelRange, cursorPanelRange, deltaY, out newSelectionPanelRange, out newCursorPanelRange);
                if (deltaX != 0 && !ReduceSelectionHorizontally(selectionPanelRange, cursorPanelRange, deltaX, out newSelectionPanelRange, out newCursorPanelRange))
                    AugmentSelectionHorizontally(selectionPanelRange, cursorPanelRange, deltaX, out newSelectionPanelRange, out newCursorPanelRange);
                if (newSelectionPanelRange != null && newSelectionPanelRange != selectionPanelRange)
                {
                    // The second item of the converted pair is the cell-panel range. The moving
                    // cell, not the cursor, is scrolled into view, so the cursor stays where the
                    // selection started.
                    Grid.Select(Grid.CellFactory.ConvertToPanelRange(newSelectionPanelRange).Item2, false);
                    Grid.ScrollIntoView(Grid.CellFactory.ConvertToPanelRange(newCursorPanelRange).Item2, 8d, disableAnimation: false);
                }
                return;
            }

            // Move cursor
            GridCellRange next = null;
            // Without cycle, SumColumns can return -1 or the column count at an edge, and
            // MathEx.Between holds both indexes within 0 and the last index. For example, Left
            // from column 0 gives -1 and ends back at 0.
            if (cycle)
                next = GetNextRange(cursor, deltaX, deltaY);
            else
                next = new GridCellRange(
                    MathEx.Between(0, lastRowIndex, SumRows(cursor.Row, cursor.Column, deltaY), true),
                    MathEx.Between(0, lastColumnIndex, SumColumns(cursor.Row, cursor.Column, deltaX), true));

            // Scrolling and selecting happen only when SetCursor accepts the target, and the whole
            // merged block around the target is both scrolled to and selected.
            if (Grid.SetCursor(next.Row, next.Column))
            {
                var range = Grid.MergeManager.GetMergedRange(GridCellType.Cell, next);
                Grid.ScrollIntoView(range, 8d, disableAnimation: false);

                if (Grid.SelectionMode != GridSelectionMode.None)
                    Grid.Select(range, false);
            }
        }

        /// <summary>
        /// Starts one step away and wraps: a column equal to the column count moves to column 0 of
        /// the next row, a column below 0 moves to the last column of the previous row, and rows
        /// wrap between last and first. With 3 columns and 4 rows, Tab from (1,2) gets column 3 and
        /// lands on (2,0); Tab from (3,2) lands on (0,0).
        /// </summary>
        private GridCellRange GetNextRange(GridCellRange current, int deltaX, int deltaY)
        {
            bool end = false;
            int nextRow = SumRows(current.Row, current.Column, deltaY);
            int nextCol = SumColumns(current.Row, current.Column, deltaX);
            while (nextRow <= Grid.CellFactory.CellsRowsCount && !end)
            {
                while (nextCol <= Grid.CellFactory.CellsColumnsCount && !end)
                {
                    if (nextCol == Grid.CellFactory.CellsColumnsCount)
                    {
                        nextCol = 0;
                        nextRow = nextRow + 1 > Grid.CellFactory.CellsRowsCount - 1 ? 0 : nextRow + 1;
                    }
                    else if (nextCol < 0)
                    {
                        nextCol = Grid.CellFactory.CellsColumnsCount - 1;
                        nextRow = nextRow - 1 < 0 ? Grid.CellFactory.CellsRowsCount - 1 : nextRow - 1;
                    }
                    var mergedRange = Grid.MergeManager.GetMergedRange(GridCellType.Cell, new GridCellRange(nextRow, nextCol));
                    // A merged block that begins in an earlier row is not a stop, so its columns
                    // are jumped in the direction of deltaX and the loop retries; Tab therefore
                    // stops only on the top row of a vertical merge.
                    if (mergedRange.Row < nextRow)
                    {
                        // Skip merged cells
                        nextCol = Math.Sign(deltaX) > 0 ? mergedRange.Column2 + 1 : mergedRange.Column - 1;
                    }
                    else
                    {
                        end = true;
                    }
                }
            }
            return new GridCellRange(nextRow, nextCol);
        }

        /// <summary>
        /// Down drops the top edge and Up drops the bottom edge, expanded to any merged blocks it
        /// crosses; if that edge reaches the cursor, it is kept and false is returned. For example,
        /// with rows 2..5 and the cursor on row 5, Down leaves 3..5 with the moving cell on row 3.
        /// The moving cell carries only a row, with column -1.
        /// </summary>
        private bool ReduceSelectionVertically(GridCellsPanelRange selection, GridCellsPanelRange cursor, int deltaY, out GridCellsPanelRange newSelection, out GridCellsPanelRange movingCell)
        {
            int movingEdge = deltaY > 0 ? selection.Row : selection.Row + selection.RowsCount - 1;
            var movingEdgeRange = new GridCellsPanelRange(movingEdge, selection.Column, 1, selection.ColumnsCount);
            movingEdgeRange = Grid.ExpandToMergedRanges(movingEdgeRange);
            if (!movingEdgeRange.Intersects(cursor))
            {
                newSelection = selection.SubstractRows(movingEdgeRange);
                movingCell = new GridCellsPanelRange(deltaY > 0 ? newSelection.Row : newSelection.Row + newSelection.RowsCount - 1, -1);
                return true;
            }
            newSelection = null;
            movingCell = null;
            return false;
        }
        /// <summary>
        /// Grows by one row at the bottom for Down or at the top for Up, then expands to merged
        /// blocks. The bottom stays below CellFactory.RowsCount, and the top cannot move above
        /// global row ColumnHeaderRowsCount. For example, with rows 3..5 and the cursor on row 3,
        /// Down gives 3..6 with the moving cell on row 6.
        /// </summary>
        private bool AugmentSelectionVertically(GridCellsPanelRange selection, GridCellsPanelRange cursor, int deltaY, out GridCellsPanelRange newSelection, out GridCellsPanelRange movingCell)
        {
            if (deltaY > 0 && selection.Row + selection.RowsCount < Grid.CellFactory.RowsCount
                || deltaY < 0 && selection.Row > Grid.CellFactory.ColumnHeaderRowsCount)
            {
                int movingEdge = deltaY > 0 ? selection.Row : selection.Row - 1;
                var movingEdgeRange = new GridCellsPanelRange(movingEdge, selection.Column, selection.RowsCount + 1, selection.ColumnsCount);
                newSelection = Grid.ExpandToMergedRanges(movingEdgeRange);
                movingCell = new GridCellsPanelRange(deltaY > 0 ? newSelection.Row + Math.Max(0, newSelection.RowsCount - 1) : newSelection.Row, -1);
                return true;
            }
            newSelection = null;
            movingCell = null;
            return false;
        }
        /// <summary>
        /// Horizontal mirror of the vertical reduce: Right drops the left column and Left drops the
        /// right column, unless that column touches the cursor.
        /// </summary>
        private bool ReduceSelectionHorizontally(GridCellsPanelRange selection, GridCellsPanelRange cursor, int deltaX, out GridCellsPanelRange newSelection, out GridCellsPanelRange movingCell)
        {
            int movingEdge = deltaX > 0 ? selection.Column : selection.Column + selection.ColumnsCount - 1;
            var movingEdgeRange = new GridCellsPanelRange(selection.Row, movingEdge, selection.RowsCount, 1);
            movingEdgeRange = Grid.ExpandToMergedRanges(movingEdgeRange);

            if (!movingEdgeRange.Intersects(cursor))
            {
                newSelection = selection.SubstractColumns(movingEdgeRange);
                movingCell = new GridCellsPanelRange(-1, deltaX > 0 ? newSelection.Column : newSelection.Column + newSelection.ColumnsCount - 1);
                return true;
            }
            newSelection = null;
            movingCell = null;
            return false;
        }
        /// <summary>
        /// Horizontal mirror of the vertical growth, bounded by CellFactory.ColumnsCount on the
        /// right and RowHeaderColumnsCount on the left.
        /// </summary>
        private bool AugmentSelectionHorizontally(GridCellsPanelRange selection, GridCellsPanelRange cursor, int deltaX, out GridCellsPanelRange newSelection, out GridCellsPanelRange movingCell)
        {
            if (deltaX > 0 && selection.Column + selection.ColumnsCount < Grid.CellFactory.ColumnsCount
                || deltaX < 0 && selection.Column > Grid.CellFactory.RowHeaderColumnsCount)
            {
                int movingEdge = deltaX > 0 ? selection.Column : selection.Column - 1;
                var movingEdgeRange = new GridCellsPanelRange(selection.Row, movingEdge, selection.RowsCount, selection.ColumnsCount + 1);
                newSelection = Grid.ExpandToMergedRanges(movingEdgeRange);
                movingCell = new GridCellsPanelRange(-1, deltaX > 0 ? newSelection.Column + Math.Max(0, newSelection.ColumnsCount - 1) : newSelection.Column);
                return true;
            }
            newSelection = null;
            movingCell = null;
            return false;
        }
        /// <summary>
        /// Steps delta visible rows, each step jumping past the merged block that holds the current
        /// position, and hidden rows are passed without using up a step. At the first or last row
        /// it stops and returns the last visible row reached. For example, from row 4 with delta 1,
        /// a hidden row 5 and a visible row 6, the result is 6.
        /// </summary>
        private int SumRows(int row, int column, int delta)
        {
            int val = row;
            int newRow = row;
            while (Math.Abs(delta) > 0)
            {
                var newCellRange = Grid.MergeManager.GetMergedRange(GridCellType.Cell, new GridCellRange(newRow, column));
                newRow = Math.Sign(delta) > 0 ? newCellRange.Row2 + 1 : newCellRange.Row - 1;
                if (newRow < 0 || newRow >= Grid.CellFactory.CellsRowsCount)
                    break;
                var rowInfo = Grid.CellFactory.GetRowInfo(false, newRow);
                if (rowInfo.IsVisible)
                {
                    delta -= Math.Sign(delta);
                    val = newRow;
                }
            }
            return val;
        }
        /// <summary>
        /// Same walk over columns, except that on leaving the grid it returns the out-of-range
        /// index (-1 or the column count). GetNextRange uses that index to wrap, and Navigate
        /// bounds it back into range.
        /// </summary>
        private int SumColumns(int row, int column, int delta)
        {
            int val = column;
            int newCell = column;
            while (Math.Abs(delta) > 0)
            {
                var newCellRange = Grid.MergeManager.GetMergedRange(GridCellType.Cell, new GridCellRange(row, newCell));
                newCell = Math.Sign(delta) > 0 ? newCellRange.Column2 + 1 : newCellRange.Column - 1;
                if (newCell < 0 || newCell >= Grid.CellFactory.CellsColumnsCount)
                {
                    val = newCell;
                    break;
                }
                var columnInfo = Grid.CellFactory.GetColumnInfo(false, newCell);
                if (columnInfo.IsVisible)
                {
                    delta -= Math.Sign(delta);
                    val = newCell;
                }
            }
            return val;
        }
    }

    /// <summary>
    /// Adds FlexGrid-specific keys on top of the base handler and exposes Grid typed as FlexGrid,
    /// which is null when the assigned grid is not a FlexGrid.
    /// </summary>
    internal class GridKeyboardHandler : GridKeyboardHandlerBase
    {
        public FlexGrid Grid
        {
            get
            {
                return base.Grid as FlexGrid;
            }
        }
        /// <summary>
        /// Handles a KeyDown event.
        /// </summary>
        /// <param name="e">A <see cref="KeyEventArgs"/> object.</param>
        protected internal override bool HandleKeyDown(KeyEventArgs e)
        {
            // Enter, Escape, Delete and F5 reach this point only when the base returned false. For
            // Enter and Escape, that means no editor was open or FinishEditing returned false.
            var result = base.HandleKeyDown(e);
            if (!result)
            {
                string key = KeyboardEx.GetKey(e);
                if (key == "Enter")
                {
                    // The row-edit task is not awaited, so the key is reported handled without
                    // waiting for it to finish.
                    Grid.FinishRowEditing(false).ContinueWith(t => { });
                    return true;
                }
                else if (key == "Escape")
                {
                    Grid.FinishRowEditing(true).ContinueWith(t => { });
                    return true;
                }
                if (key == "Delete")
                {
                    Delete();
                    return true;
                }
                // The refresh task is started but not awaited, so the handler returns before the
                // data reloads.
                if (key == "F5" && Grid.CollectionView.CanRefresh())
                {
                    // scroll to top before refreshing
                    Grid.ChangeView(0, 0, null, false);
                    var t = Grid.CollectionView.RefreshAsync();
                    return true;
                }
            }
            return result;
        }

        /// <summary>
        /// Declared async void so the key handler does not wait, and CanDelete on the current
        /// selection gates the delete. Cursor and selection are captured before the delete. In the
        /// finally block they are restored only if the grid cleared them and cells remain, with
        /// each index capped at the new last row or column. For example, a cursor on row 9 with 7
        /// rows remaining lands on row 6.
        /// </summary>
        private async void Delete()
        {
            if (!Grid.CanDelete(Grid.Selection))
                return;

            GridCellRange previousCursor = null;
            GridCellRange previousSelection = null;

            try
            {
                previousSelection = Grid.Selection;
                previousCursor = Grid.CursorRange;
                await Grid.Delete(previousSelection);
            }
            finally
            {
                if (Grid.CursorRange == null && previousCursor != null
                    && Grid.CellFactory.CellsRowsCount > 0 && Grid.CellFactory.CellsColumnsCount > 0)
                {
                    Grid.SetCursor(new GridCellRange(
                        Math.Min(previousCursor.Row, Grid.CellFactory.CellsRowsCount - 1),
                        Math.Min(previousCursor.Column, Grid.CellFactory.CellsColumnsCount - 1),
                        Math.Min(previousCursor.Row2, Grid.CellFactory.CellsRowsCount - 1),
                        Math.Min(previousCursor.Column2, Grid.CellFactory.CellsColumnsCount - 1)), false);
                }

                if (Grid.Selection == null && previousSelection != null
                    && Grid.CellFactory.CellsRowsCount > 0 && Grid.CellFactory.CellsColumnsCount > 0)
                {
                    Grid.Selection = new GridCellRange(
                        Math.Min(previousSelection.Row, Grid.CellFactory.CellsRowsCount - 1),
                        Math.Min(previousSelection.Column, Grid.CellFactory.CellsColumnsCount - 1),
                        Math.Min(previousSelection.Row, Grid.CellFactory.CellsRowsCount - 1),
                        Math.Min(previousSelection.Column2, Grid.CellFactory.CellsColumnsCount - 1));
                }
            }
        }
    }
}
