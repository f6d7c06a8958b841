/*
 * Translates key presses into grid navigation, editing and clipboard commands, returning true when
 * a key is consumed so a derived handler can add its own keys. Arrow keys and Tab go through
 * Navigate. It either moves the single cursor or, with Shift in a range selection mode, grows or
 * shrinks the selection one row or column at a time. SumRows and SumColumns count steps so that
 * hidden rows and columns are skipped and whole merged ranges from the merge manager are jumped
 * over. GetNextRange makes Tab wrap across row ends. Selection resizing works on global ranges
 * from the cell factory and converts back to panel ranges before selecting.
 */
using System;
using System.Linq;

using C1.Android.Core;
using Android.Runtime;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.OS;
using Android.Opengl;
using Android.Support.V4.View;

using Rect = Android.Graphics.Rect;
using RectF = Android.Graphics.RectF;
using Point = Android.Graphics.Point;
using PointF = Android.Graphics.PointF;
using Math = System.Math;


namespace C1.Android.Grid
{
    class GridKeyboardHandlerBase
    {
        /// <summary>
        /// Must be set before any key is handled; every member uses it without a null check.
        /// </summary>
        public GridBase Grid { get; set; }

#pragma warning disable 1591

        /// <summary>
        /// Each branch either consumes the key or, for the editing keys, returns the grid's own
        /// result. Keys that match no branch return false so a derived handler can try them, and so
        /// do F2, Enter and Escape when their editor condition fails.
        /// </summary>
        protected internal virtual bool HandleKeyDown(global::Android.Views.View.KeyEventArgs e)
        {
            // navigate
            bool alt = KeyboardEx.IsAltPressed(e);
            bool command = KeyboardEx.IsCommandPressed(e);
            bool ctrl = KeyboardEx.IsCtrlPressed(e);
            bool shift = KeyboardEx.IsShiftPressed(e);

            var key = KeyboardEx.GetKey(e);
            // Shift+Tab on the very first cell, or Tab when the cursor already ends on the last
            // row and column, is left unhandled instead of wrapping. Tab in any other action mode
            // matches no branch and also returns false.
            if (key == Keycode.Tab && Grid.KeyActionTab == GridTabAction.Cycle)
            {
                if (Grid.CursorRange != null)
                {
                    if (shift && Grid.CursorRange.Row == 0 && Grid.CursorRange.Column == 0)
                        return false;
                    if (!shift && 
                        Grid.CursorRange.Row2 == Grid.CellFactory.CellsRowsCount - 1 &&
                        Grid.CursorRange.Column2 == Grid.CellFactory.CellsColumnsCount - 1)
                        return false;
                }
                if (shift)
                    Navigate(-1, 0, false, true);
                else
                    Navigate(1, 0, false, true);

                return true;
            }
            else if (key == Keycode.DpadLeft)
            {
                // While a full-edit editor is open, the arrow keys are still reported handled but
                // the cursor does not move. The same rule applies to all four arrows.
                if (Grid.EditorRange == null || !Grid.FullEdit)
                    Navigate(-1, 0, shift);
                return true;
            }
            else if (key == Keycode.DpadRight)
            {
                if (Grid.EditorRange == null || !Grid.FullEdit)
                    Navigate(1, 0, shift);
                return true;
            }
            else if (key == Keycode.DpadUp)
            {
                if (Grid.EditorRange == null || !Grid.FullEdit)
                    Navigate(0, -1, shift);
                return true;
            }
            else if (key == Keycode.DpadDown)
            {
                if (Grid.EditorRange == null || !Grid.FullEdit)
                    Navigate(0, 1, shift);
                return true;
            }
            // editing
            else if (key == Keycode.F2 || (alt && key == Keycode.Enter))
            {
                // This branch must stay ahead of the plain Enter branch, or Alt+Enter would be
                // taken as a commit. It starts editing only when no editor is open, and the result
                // of StartEditing decides whether the key counts as handled.
                if (Grid.EditorRange == null && Grid.CursorRange != null)
                    return Grid.StartEditing(Grid.CursorRange.Row, Grid.CursorRange.Column, true);
            }
            else if (key == Keycode.Enter)
            {
                // Enter commits the open cell edit (false) and Escape below cancels it (true).
                // With no editor open, both keys are unhandled here.
                if (Grid.EditorRange != null)
                    return Grid.FinishEditing(false);
            }
            else if (key == Keycode.Escape)
            {
                if (Grid.EditorRange != null)
                    return Grid.FinishEditing(true);
            }

            // copy/paste

            else if (key == Keycode.A &&
                (ctrl|command))
            {
                Grid.SelectAll();
                return true;
            }
            else if ((key == Keycode.C || key == Keycode.X) &&
                (ctrl | command))
            {
                // X is handled exactly like C: it only calls Copy.
                Grid.Copy();
                return true;
            }
            else if (key == Keycode.V &&
                (ctrl | command))
            {
                Grid.Paste();
                return true;
            }
            return false;
        }

        /// <summary>
        /// deltaX and deltaY are counts of visible cells, with negative values moving left or up. A
        /// null cursor makes the call a no-op.
        /// </summary>
        void Navigate(int deltaX, int deltaY, bool shift, bool cycle = false)
        {
            var cur = Grid.CursorRange;
            if (cur == null)
                return;

            var sel = Grid.Selection;

            var maxRow = Grid.CellFactory.CellsRowsCount - 1;
            var maxColumn = Grid.CellFactory.CellsColumnsCount - 1;

            // Shift resizes the selection only in CellRange or RowRange mode. In any other mode,
            // or with no selection, Shift+arrow moves the cursor like a plain arrow.
            if (shift && sel != null && (Grid.SelectionMode == GridSelectionMode.CellRange || Grid.SelectionMode == GridSelectionMode.RowRange))
            {
                // extend/shrink selection
                var selection = Grid.CellFactory.ConvertToGlobalRange(GridCellType.Cell, sel);
                // Both ranges are converted to global coordinates so the helpers can compare them
                // with header counts and total row and column counts.
                var cursor    = Grid.CellFactory.ConvertToGlobalRange(GridCellType.Cell, cur);

                GridCellsPanelRange newSelection = null, movingCell = null;
                // Shrinking is tried first: the edge strip farthest from the cursor is dropped if
                // it does not touch the cursor. Otherwise the selection grows on the side of the
                // movement.
                if (deltaY != 0 && !ReduceSelectionVertically(selection, cursor, deltaY, out newSelection, out movingCell))
                    AugmentSelectionVertically(selection, cursor, deltaY, out newSelection, out movingCell);
                if (deltaX != 0 && !ReduceSelectionHorizontally(selection, cursor, deltaX, out newSelection, out movingCell))
                    AugmentSelectionHorizontally(selection, cursor, deltaX, out newSelection, out movingCell);

                // newSelection stays null when neither helper could change the selection, for
                // example when growing past the last row. In that case nothing is selected or
                // scrolled.
                if (newSelection != null && newSelection != selection)
                {
                    Grid.Select(Grid.CellFactory.ConvertToPanelRange(newSelection).Item2, false, true);
                    // movingCell holds the edge that moved, with -1 in the coordinate that does
                    // not apply.
                    Grid.ScrollIntoView(Grid.CellFactory.ConvertToPanelRange(movingCell).Item2);
                }
            }
            else
            {
                GridCellRange next = null;

                // Tab uses the wrapping GetNextRange, while arrows step and then clamp. With 5
                // columns and the cursor in column 4, Right makes SumColumns return 5, which
                // Between clamps back to 4.
                if (cycle)
                    next = GetNextRange(cur, deltaX, deltaY);
                else
                    next = new GridCellRange(
                        MathEx.Between(0, maxRow, SumRows(cur.Row, cur.Column, deltaY), true),
                        MathEx.Between(0, maxColumn, SumColumns(cur.Row, cur.Column, deltaX), true)
                        );
                // Scrolling and selecting use the merged range of the target, so a merged block is
                // shown and selected whole. Nothing happens if SetCursor refuses the move.
                if (Grid.SetCursor(next.Row, next.Column))
                {
                    var merged = Grid.MergeManager.GetMergedRange(GridCellType.Cell, next);
                    Grid.ScrollIntoView(merged);
                    if (Grid.SelectionMode != GridSelectionMode.None)
                        Grid.Select(merged, false, true);
                }
            }
        }

        /// <summary>
        /// Starts one step away from the current cell. When the column runs past either end, it
        /// wraps to the first column of the next row or the last column of the previous row, with
        /// rows wrapping too. A cell covered by a merge that starts on an earlier row is skipped by
        /// jumping past that merge in the direction of deltaX. For example, with 3 columns, Tab
        /// from (1,2) gives column 3, which wraps to (2,0).
        /// </summary>
        GridCellRange GetNextRange(GridCellRange current, int deltaX, int deltaY)
        {
            bool next = false;
            int row = SumRows(current.Row, current.Column, deltaY);
            int column = SumColumns(current.Row, current.Column, deltaX);
            while (row <= Grid.CellFactory.CellsRowsCount)
            {
                while (column <= Grid.CellFactory.CellsColumnsCount)
                {
                    if (column == Grid.CellFactory.CellsColumnsCount)
                    {
                        column = 0;
                        row = (row + 1 > Grid.CellFactory.CellsRowsCount - 1) ? 0 : row + 1;
                    }
                    else if (column < 0)
                    {
                        column = Grid.CellFactory.CellsColumnsCount - 1;
                        row = (row - 1 < 0) ? Grid.CellFactory.CellsRowsCount - 1 : row - 1;
                    }

                    var range = Grid.MergeManager.GetMergedRange(GridCellType.Cell, new GridCellRange(row, column));
                    if (range.Row < row)
                        column = (Math.Sign(deltaX) > 0) ? range.Column2 + 1 : range.Column - 1;
                    else
                    {
                        next = true;
                        break;
                    }
                }
                if (next)
                    break;
            }
            return new GridCellRange(row, column);
        }

        /// <summary>
        /// Takes the one-row strip at the trailing edge, widened to whole merged ranges, and
        /// removes it unless it overlaps the cursor. For example, rows 3–6 with the cursor on row 6
        /// and Down pressed drop row 3, giving rows 4–6 with movingCell on row 4.
        /// </summary>
        bool ReduceSelectionVertically(GridCellsPanelRange selection, GridCellsPanelRange cursor, int deltaY, out GridCellsPanelRange newSelection, out GridCellsPanelRange movingCell)
        {
            var rem = new GridCellsPanelRange((deltaY > 0) ? selection.Row : selection.Row + selection.RowsCount - 1, selection.Column, 1, selection.ColumnsCount);
            rem = Grid.ExpandToMergedRanges(rem);
            if (!rem.Intersects(cursor))
            {
                newSelection = selection.SubstractRows(rem);
                movingCell = new GridCellsPanelRange((deltaY > 0) ? newSelection.Row : newSelection.Row + newSelection.RowsCount - 1, -1);
                return true;
            }
            newSelection = null; movingCell = null;
            return false;
        }

        /// <summary>
        /// Grows by one row on the side of the movement when there is room: below, up to the last
        /// global row, or above, down to the first row after the column headers. The result is
        /// expanded to whole merges, and movingCell marks the new far edge. For example, global
        /// rows 2–3 with one header row and Up pressed give rows 1–3.
        /// </summary>
        bool AugmentSelectionVertically(GridCellsPanelRange selection, GridCellsPanelRange cursor, int deltaY, out GridCellsPanelRange newSelection, out GridCellsPanelRange movingCell)
        {
            if ((deltaY > 0 && selection.Row + selection.RowsCount < Grid.CellFactory.RowsCount) ||
                (deltaY < 0 && selection.Row > Grid.CellFactory.ColumnHeaderRowsCount))
            {
                var add = new GridCellsPanelRange((deltaY > 0) ? selection.Row : selection.Row - 1, selection.Column, selection.RowsCount + 1, selection.ColumnsCount);
                newSelection = Grid.ExpandToMergedRanges(add);
                movingCell = new GridCellsPanelRange((deltaY > 0) ? newSelection.Row + Math.Max(0, newSelection.RowsCount - 1) : newSelection.Row, -1);
                return true;
            }
            newSelection = null; movingCell = null;
            return false;
        }

        /// <summary>
        /// Column version of ReduceSelectionVertically: moving right drops the left column and
        /// moving left drops the right column, unless that column touches the cursor.
        /// </summary>
        bool ReduceSelectionHorizontally(GridCellsPanelRange selection, GridCellsPanelRange cursor, int deltaX, out GridCellsPanelRange newSelection, out GridCellsPanelRange movingCell)
        {
            var column = (deltaX > 0) ? selection.Column : selection.Column + selection.ColumnsCount - 1;
            var rem = new GridCellsPanelRange(selection.Row, column, selection.RowsCount, 1);
            rem = Grid.ExpandToMergedRanges(rem);
            if (!rem.Intersects(cursor))
            {
                newSelection = selection.SubstractColumns(rem);
                movingCell = new GridCellsPanelRange(-1, (deltaX > 0) ? newSelection.Column : newSelection.Column + newSelection.ColumnsCount - 1);
                return true;
            }
            newSelection = null; movingCell = null;
            return false;
        }

        /// <summary>
        /// Column version of AugmentSelectionVertically. The lower bound is RowHeaderColumnsCount,
        /// so in global numbering the selection never grows into the row header columns.
        /// </summary>
        bool AugmentSelectionHorizontally(GridCellsPanelRange selection, GridCellsPanelRange cursor, int deltaX, out GridCellsPanelRange newSelection, out GridCellsPanelRange movingCell)
        {
            if ((deltaX > 0 && selection.Column + selection.ColumnsCount < Grid.CellFactory.ColumnsCount) ||
                (deltaX < 0 && selection.Column > Grid.CellFactory.RowHeaderColumnsCount))
            {
                var column = (deltaX > 0) ? selection.Column : selection.Column - 1;
                var add = new GridCellsPanelRange(selection.Row, column, selection.RowsCount, selection.ColumnsCount + 1);
                newSelection = Grid.ExpandToMergedRanges(add);
                movingCell = new GridCellsPanelRange(-1, (deltaX > 0) ? newSelection.Column + Math.Max(0, newSelection.ColumnsCount - 1) : newSelection.Column);
                return true;
            }
            newSelection = null; movingCell = null;
            return false;
        }

        /// <summary>
        /// Moves |delta| visible rows, and each hop jumps past the whole merged range that contains
        /// the current row in this column. Hidden rows are passed over without using up a step. At
        /// the grid edge, the last visible row reached is returned, so the result stays inside the
        /// cell area. For example, with rows 2–4 merged and row 5 hidden, delta 1 from row 2
        /// reaches row 6.
        /// </summary>
        private int SumRows(int row, int column, int delta)
        {
            var result = row;

            int origRow = row;
            while (Math.Abs(delta) > 0)
            {
                var newRange = Grid.MergeManager.GetMergedRange(GridCellType.Cell, new GridCellRange(origRow, column));
                origRow = (Math.Sign(delta) > 0) ? newRange.Row2 + 1 : newRange.Row - 1;
                if (origRow < 0 || origRow >= Grid.CellFactory.CellsRowsCount)
                    break;

                if (Grid.CellFactory.GetRowInfo(false, origRow).IsVisible)
                {
                    delta -= Math.Sign(delta);
                    result = origRow;
                }
            }
            return result;
        }

        /// <summary>
        /// Same walk across columns, except that hitting an edge returns the out-of-range index
        /// itself (-1 or CellsColumnsCount). Navigate clamps that value with MathEx.Between, and
        /// GetNextRange uses it to detect that it must wrap.
        /// </summary>
        private int SumColumns(int row, int column, int delta)
        {
            var result = column;
            int origColumn = column;
            while (Math.Abs(delta) > 0)
            {
                var newRange = Grid.MergeManager.GetMergedRange(GridCellType.Cell, new GridCellRange(row, origColumn));
                origColumn = (Math.Sign(delta) > 0) ? newRange.Column2 + 1 : newRange.Column - 1;
                if (origColumn < 0 || origColumn >= Grid.CellFactory.CellsColumnsCount)
                {
                    result = origColumn;
                    break;
                }

                if (Grid.CellFactory.GetColumnInfo(false, origColumn).IsVisible)
                {
                    delta -= Math.Sign(delta);
                    result = origColumn;
                }
            }
            return result;
        }

#pragma warning restore 1591
    }
}
