/*
 * Turns key presses into grid actions. Arrows and Tab move the cursor, or with Shift in range
 * selection modes they grow or shrink the selection. F2, Enter and Escape start and end cell
 * editing, and Ctrl or Command with A, C, X or V selects all, copies or pastes. Plain moves go
 * through Navigate, which counts only visible rows and columns and steps over merged cells. Shift
 * moves work in the factory's global ranges: each arrow first tries to drop the edge row or column
 * on the side it moves away from, unless that edge holds the cursor, which acts as the anchor.
 * Otherwise it adds one on the side it moves toward, widened to whole merged ranges.
 */
using System;
using C1.UWP.Core;
using Windows.System;
using Windows.UI.Xaml.Input;

namespace C1.UWP.Grid
{
    /// <summary>
    /// Manages keyboard input in the grid.
    /// </summary>
    internal class GridKeyboardHandlerBase
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the grid that this <see cref="GridKeyboardHandlerBase"/> belongs to.
        /// </summary>
        public GridBase Grid { get; set; }

        #endregion Public Properties


        /// <summary>
        /// Returns true when the key was consumed, and false lets a subclass try the key. The arrow
        /// and Tab branches return true even when they move nothing. F2, Enter and Escape return
        /// the result of StartEditing or FinishEditing, and fall through to false when no edit
        /// state applies, for example F2 while an editor is already open.
        /// </summary>
        protected internal virtual bool HandleKeyDown(KeyRoutedEventArgs e)
        {
            var alt = e.IsAltPressed();
            var command = e.IsCommandPressed();
            var ctrl = e.IsCtrlPressed();
            var shift = e.IsShiftPressed();
            var key = e.GetKey();
            // Shift+Tab is caught here, before the Tab test below, so the Right branch only sees
            // Tab without Shift. The shift flag is still passed on, so with a range selection
            // Shift+Tab extends or shrinks it instead of moving the cursor.
            if (key == VirtualKey.Left || (shift && key == VirtualKey.Tab)) {
                // While a full edit is open, Left and Right move nothing, but Tab moves in every
                // case.
                if (Grid.EditorRange == null || !Grid.FullEdit || key == VirtualKey.Tab) {
                    Navigate(-1, 0, shift);
                }
                return true;
            }
            if (key == VirtualKey.Right || key == VirtualKey.Tab) {
                if (Grid.EditorRange == null || !Grid.FullEdit || key == VirtualKey.Tab) {
                    Navigate(+1, 0, shift);
                }
                return true;
            }
            
            // Up and Down follow the same edit rule as Left and Right, with no Tab form.
            if (key == VirtualKey.Up) {
                if (Grid.EditorRange == null || !Grid.FullEdit) {
                    Navigate(0, -1, shift);
                }
                return true;
            }
            if (key == VirtualKey.Down) {
                if (Grid.EditorRange == null || !Grid.FullEdit) {
                    Navigate(0, +1, shift);
                }
                return true;
            }
            // Alt+Enter is tested before plain Enter, so it opens a full edit at the cursor
            // instead of committing. Without a cursor, or with an edit already open, it falls
            // through to false.
            if (key == VirtualKey.F2 || (alt && key == VirtualKey.Enter)) {
                if (Grid.EditorRange == null && Grid.CursorRange != null) {
                    return Grid.StartEditing(Grid.CursorRange.Row, Grid.CursorRange.Column, true);
                }
            }
            else if (key == VirtualKey.Enter) {
                // Enter and Escape both end an open edit, passing false and true to FinishEditing,
                // whose result is returned. With no editor they fall through to false.
                if (Grid.EditorRange != null) {
                    return Grid.FinishEditing(false);
                }
            }
            else if (key == VirtualKey.Escape) {
                if (Grid.EditorRange != null) {
                    return Grid.FinishEditing(true);
                }
            }
            else if (key == VirtualKey.A) {
                // The letter keys act only with Ctrl or Command held; a bare letter returns false.
                if (ctrl || command) {
                    Grid.SelectAll();
                    return true;
                }
            }
            else if (key == VirtualKey.C || key == VirtualKey.X) {
                // X is handled exactly like C: it calls Copy and clears nothing here.
                if (ctrl || command) {
                    Grid.Copy();
                    return true;
                }
            }
            else if (key == VirtualKey.V) {
                if (ctrl || command) {
                    Grid.Paste();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Every caller passes a single step of plus or minus one on one axis and 0 on the other.
        /// With no cursor nothing moves.
        /// </summary>
        void Navigate(int deltaX, int deltaY, bool shift)
        {
            // get cursor position
            var cursor = Grid.CursorRange;
            if (cursor == null) {
                return;
            }

            // start selection if navigating with Shift pressed
            var selection = Grid.Selection;
            // These are the last valid indices (count minus one), used as upper bounds for the
            // plain cursor move.
            var rowCount = Grid.CellFactory.CellsRowsCount - 1;
            var colCount = Grid.CellFactory.CellsColumnsCount - 1;

            // if selection exists: extend to new row/column
            if (shift && selection != null && (Grid.SelectionMode == GridSelectionMode.CellRange || Grid.SelectionMode == GridSelectionMode.RowRange)) {
                // convert to GridCellsPanelRange to operate with merged cells
                var sel = Grid.CellFactory.ConvertToGlobalRange(GridCellType.Cell, selection);
                var cur = Grid.CellFactory.ConvertToGlobalRange(GridCellType.Cell, cursor);
                GridCellsPanelRange newSelection = null, movingCell = null;
                // Reduce is tried first, and Augment runs only when the edge being explored holds
                // the cursor. At the grid edge Augment leaves newSelection null, so nothing
                // changes.
                if (deltaY != 0) {
                    if (!ReduceSelectionVertically(sel, cur, deltaY, out newSelection, out movingCell)) {
                        AugmentSelectionVertically(sel, cur, deltaY, out newSelection, out movingCell);
                    }
                }
                if (deltaX != 0) {
                    if (!ReduceSelectionHorizontally(sel, cur, deltaX, out newSelection, out movingCell)) {
                        AugmentSelectionHorizontally(sel, cur, deltaX, out newSelection, out movingCell);
                    }
                }

                // movingCell marks the row or column that just changed and is scrolled into view.
                // The cursor is not moved, so it stays the anchor for the next Shift press.
                if (newSelection != null && newSelection != sel) {
                    // update selection if it's changed
                    Grid.Select(Grid.CellFactory.ConvertToPanelRange(newSelection).Item2, false, true);
                    // update cursor range
                    Grid.ScrollIntoView(Grid.CellFactory.ConvertToPanelRange(movingCell).Item2, 8d, true);
                }
                // Returning here keeps a Shift move from falling into the plain cursor move, even
                // when the selection did not change.
                return;
            }
            // set cursor to the new position
            var target = new GridCellRange(
                MathEx.Between(0, rowCount, SumRows(cursor.Row, cursor.Column, deltaY), true),
                MathEx.Between(0, colCount, SumColumns(cursor.Row, cursor.Column, deltaX), true)
            );
            // The target is found by counting visible rows and columns from the cursor; on the
            // axis with delta 0, SumRows or SumColumns returns the coordinate unchanged. Scrolling
            // and selection follow only if SetCursor accepts the cell.
            if (Grid.SetCursor(target.Row, target.Column)) {
                // reset selection if shift is not pressed
                var mergedRange = Grid.MergeManager.GetMergedRange(GridCellType.Cell, target);
                Grid.ScrollIntoView(mergedRange, 8d, true);
                // The whole merged range at the target is selected. Shift in Cell or Row mode, or
                // with no selection, therefore acts as a plain move.
                if (Grid.SelectionMode != GridSelectionMode.None) {
                    Grid.Select(mergedRange, false, true);
                }
            }
        }

        /// <summary>
        /// Tries to shrink the selection by dropping the top row when moving down or the bottom row
        /// when moving up. That row is widened to its merged ranges and subtracted only if it does
        /// not touch the cursor. Example: rows 3 to 5 with the cursor on row 5, Down explores row
        /// 3, giving rows 4 to 5 with movingCell on row 4.
        /// </summary>
        bool ReduceSelectionVertically(GridCellsPanelRange selection, GridCellsPanelRange cursor, int deltaY, out GridCellsPanelRange newSelection, out GridCellsPanelRange movingCell)
        {
            var toExplore = new GridCellsPanelRange(deltaY > 0 ? selection.Row : selection.Row + selection.RowsCount - 1, selection.Column, 1, selection.ColumnsCount);
            toExplore = Grid.ExpandToMergedRanges(toExplore);
            if (!toExplore.Intersects(cursor)) {
                newSelection = selection.SubstractRows(toExplore);
                movingCell = new GridCellsPanelRange(deltaY > 0 ? newSelection.Row : newSelection.Row + newSelection.RowsCount - 1, -1);
                return true;
            }
            newSelection = null;
            movingCell = null;
            return false;
        }

        /// <summary>
        /// Grows the selection by one row toward the move. Down needs a row after the end (Row plus
        /// RowsCount below RowsCount), and Up needs Row above ColumnHeaderRowsCount. Widening to
        /// merged ranges can add more than one row. Example: rows 3 to 5 with the cursor on row 3,
        /// Down explores rows 3 to 6, and movingCell is row 6 when nothing is merged.
        /// </summary>
        bool AugmentSelectionVertically(GridCellsPanelRange selection, GridCellsPanelRange cursor, int deltaY, out GridCellsPanelRange newSelection, out GridCellsPanelRange movingCell)
        {
            if ((deltaY > 0 && selection.Row + selection.RowsCount < Grid.CellFactory.RowsCount) ||
              (deltaY < 0 && selection.Row > Grid.CellFactory.ColumnHeaderRowsCount)) {
                var toExplore = new GridCellsPanelRange(deltaY > 0 ? selection.Row : selection.Row - 1, selection.Column, selection.RowsCount + 1, selection.ColumnsCount);
                newSelection = Grid.ExpandToMergedRanges(toExplore);
                // Math.Max keeps a zero-row result from placing movingCell above newSelection.Row.
                movingCell = new GridCellsPanelRange(deltaY > 0 ? newSelection.Row + Math.Max(0, newSelection.RowsCount - 1) : newSelection.Row, -1);
                return true;
            }
            newSelection = null;
            movingCell = null;
            return false;
        }

        /// <summary>
        /// Mirrors ReduceSelectionVertically: moving right explores the left-most column and moving
        /// left the right-most one, dropping it only if its merged widening misses the cursor.
        /// </summary>
        bool ReduceSelectionHorizontally(GridCellsPanelRange selection, GridCellsPanelRange cursor, int deltaX, out GridCellsPanelRange newSelection, out GridCellsPanelRange movingCell)
        {
            var column = deltaX > 0 ? selection.Column : selection.Column + selection.ColumnsCount - 1;
            var toExplore = new GridCellsPanelRange(selection.Row, column, selection.RowsCount, 1);
            toExplore = Grid.ExpandToMergedRanges(toExplore);
            if (!toExplore.Intersects(cursor)) {
                newSelection = selection.SubstractColumns(toExplore);
                movingCell = new GridCellsPanelRange(-1, deltaX > 0 ? newSelection.Column : newSelection.Column + newSelection.ColumnsCount - 1);
                return true;
            }
            newSelection = null;
            movingCell = null;
            return false;
        }

        /// <summary>
        /// Mirrors AugmentSelectionVertically, bounded by ColumnsCount on the right and by
        /// RowHeaderColumnsCount on the left.
        /// </summary>
        bool AugmentSelectionHorizontally(GridCellsPanelRange selection, GridCellsPanelRange cursor, int deltaX, out GridCellsPanelRange newSelection, out GridCellsPanelRange movingCell)
        {
            if ((deltaX > 0 && selection.Column + selection.ColumnsCount < Grid.CellFactory.ColumnsCount) ||
              (deltaX < 0 && selection.Column > Grid.CellFactory.RowHeaderColumnsCount)) {
                var column = deltaX > 0 ? selection.Column : selection.Column - 1;
                var toExplore = new GridCellsPanelRange(selection.Row, column, selection.RowsCount, selection.ColumnsCount + 1);
                newSelection = Grid.ExpandToMergedRanges(toExplore);
                movingCell = new GridCellsPanelRange(-1, deltaX > 0 ? newSelection.Column + Math.Max(0, newSelection.ColumnsCount - 1) : newSelection.Column);
                return true;
            }
            newSelection = null;
            movingCell = null;
            return false;
        }

        /// <summary>
        /// Scrolls through the grid visible rows emulating navigation with the specified delta.
        /// </summary>
        int SumRows(int row, int column, int delta)
        {
            // visible rows only
            var result = row;
            var testRow = row;
            // Each pass jumps past the merged range holding testRow, so a merge counts as a single
            // step, and hidden rows are passed without using up delta. Example: from row 2 with
            // delta +1, if row 3 is hidden and row 4 visible, the result is 4.
            while (Math.Abs(delta) > 0) {
                // jump over merged cells
                var rng = Grid.MergeManager.GetMergedRange(GridCellType.Cell, new GridCellRange(testRow, column));
                testRow = Math.Sign(delta) > 0 ? rng.Row2 + 1 : rng.Row - 1;

                // exit earlier if we run out of range
                if (testRow < 0 || testRow >= Grid.CellFactory.CellsRowsCount)
                    break;

                // accept row if visible and update the result value
                if (Grid.CellFactory.GetRowInfo(false, testRow).IsVisible) {
                    delta -= Math.Sign(delta);
                    result = testRow;
                }
            }
            // If the grid edge is reached first, this is the last visible row found, or the
            // starting row when none was found.
            return result;
        }

        /// <summary>
        /// Scrolls through the grid visible columns emulating navigation with the specified delta.
        /// </summary>
        int SumColumns(int row, int column, int delta)
        {
            // visible columns only
            var result = column;
            var testColumn = column;
            // Same walk as SumRows along the row: merged ranges are jumped over and hidden columns
            // do not count toward delta.
            while (Math.Abs(delta) > 0) {
                // jump over merged cells
                var rng = Grid.MergeManager.GetMergedRange(GridCellType.Cell, new GridCellRange(row, testColumn));
                testColumn = Math.Sign(delta) > 0 ? rng.Column2 + 1 : rng.Column - 1;

                // exit earlier if we run out of range
                if (testColumn < 0 || testColumn >= Grid.CellFactory.CellsColumnsCount)
                    break;

                // accept column if visible and update the result value
                if (Grid.CellFactory.GetColumnInfo(false, testColumn).IsVisible) {
                    delta -= Math.Sign(delta);
                    result = testColumn;
                }

            }
            return result;
        }
    }
}
