/*
 * Translates keyboard and text input into grid actions: starting and ending edits, moving the
 * cursor, growing or shrinking the selection, paging, clipboard commands and the selection menu.
 * HandleKeyDown dispatches on the key and usually ends any open edit through FinishEditing before
 * Navigate or NavigatePageUpDown moves anything. Moves are counted in visible cells by SumRows and
 * SumColumns, which step over merged blocks and hidden rows or columns. Selection extension works
 * in global panel coordinates, which include header rows and columns, and converts back to cell
 * ranges before selecting. IsEnteringText is true only while a typed character is starting an
 * edit.
 */
using C1.WPF.Core;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Linq;
using System.Threading.Tasks;

namespace C1.WPF.Grid
{
    internal class GridKeyboardHandlerBase
    {
        public GridBase Grid
        {
            get;
            set;
        }

        /// <summary>
        /// True only while StartEditingByKeystroke runs; during that time the Tab-cycle branch of
        /// HandleKeyDown is skipped.
        /// </summary>
        private bool IsEnteringText { get; set; } = false;

        /// <summary>
        /// Text typed while no editor is open starts an edit seeded with that text; text arriving
        /// during an edit is left to the editor.
        /// </summary>
        protected internal virtual void HandleInput(TextCompositionEventArgs e)
        {
            if (Grid.EditorRange == null)
            {
                StartEditingByKeystroke(e);
            }
        }

        protected internal virtual bool HandlePreviewKeyDown(KeyEventArgs e)
        {
            var key = e.GetKey();
            // An IME key with no open editor starts a full, focused edit at the cursor so the
            // composed text can go into the editor.
            if (key == Key.ImeProcessed 
                && Grid.EditorRange == null && Grid.CursorRange != null
                )
            {
                if (Grid.StartEditing(Grid.CursorRange.Row, Grid.CursorRange.Column, true, true))
                {//fullEdit: true, focus: true 
                    // An empty Invoke at Background priority returns only after the dispatcher has
                    // run its queued work of higher priority, so that work is done before the key
                    // is reported handled.
                    Grid.Dispatcher.Invoke(() =>
                    {
                    }, DispatcherPriority.Background);
                    return true;
                }
            }
            return false;
        }

        protected internal virtual bool HandleKeyDown(KeyEventArgs e)
        {
            bool alt = e.IsAltPressed();
            bool cmd = e.IsCommandPressed();
            bool ctrl = e.IsCtrlPressed();
            bool shift = e.IsShiftPressed();
            Key key = e.GetKey();

            // rtl is true when IsRTL returns false; the horizontal branches below pick the sign of
            // deltaX from it.
            bool rtl = !Grid.IsRTL();
            
            // In Cycle mode Tab walks cell by cell and wraps across rows; at the first cell with
            // Shift, or at the last cell without it, false is returned and the key stays
            // unhandled.
            if (key == Key.Tab 
                && Grid.KeyActionTab == GridTabAction.Cycle && !IsEnteringText)
            {
                if (Grid.CursorRange != null
                    && ((shift && Grid.CursorRange.Row == 0 && Grid.CursorRange.Column == 0) // Shift+Tab on the first cell
                    || (!shift
                    && Grid.CursorRange.Row2 == Grid.CellFactory.CellsRowsCount - 1
                    && Grid.CursorRange.Column2 == Grid.CellFactory.CellsColumnsCount - 1)))  // Tab on the last cell
                {
                    return false;
                }
                // Tab is reported handled even when the open edit refuses to end and the cursor
                // does not move.
                if (Grid.FinishEditing(false, true))
                {
                    if (shift)
                    {
                        Navigate(rtl ? -1 : 1, 0, false, false, true);
                    }
                    else
                    {
                        Navigate(rtl ? 1 : -1, 0, false, false, true);
                    }
                }
                return true;
            }
            else if (key == Key.Left)
            {
                // While a full edit is open the arrow keys return false and stay with the editor's
                // text box; otherwise the edit is committed and the cursor moves, with Shift
                // extending the selection and Ctrl jumping to the edge.
                if (Grid.EditorRange == null || !Grid.FullEdit)
                {
                    if (Grid.FinishEditing(false, true))
                        Navigate(rtl ? -1 : 1, 0, shift, ctrl);
                    return true;
                }
            }
            else if (key == Key.Right)
            {
                if (Grid.EditorRange == null || !Grid.FullEdit)
                {
                    if (Grid.FinishEditing(false, true))
                        Navigate(rtl ? 1 : -1, 0, shift, ctrl);
                    return true;
                }
            }
            else if (key == Key.Up)
            {
                if (Grid.EditorRange == null || !Grid.FullEdit)
                {
                    if (Grid.FinishEditing(false, true))
                        Navigate(0, -1, shift, ctrl);
                    return true;
                }
            }
            else if (key == Key.Down)
            {
                if (Grid.EditorRange == null || !Grid.FullEdit)
                {
                    if (Grid.FinishEditing(false, true))
                        Navigate(0, 1, shift, ctrl);
                    return true;
                }
            }
            else if (key == Key.PageUp)
            {
                if (Grid.EditorRange == null || !Grid.FullEdit)
                {
                    if (Grid.FinishEditing(false, true))
                    {
                        // Page Up moves by the same row count as Page Down, negated.
                        int delta = -GetRowsDelta();
                        NavigatePageUpDown(delta, shift);
                    }
                    return true;
                }
            }
            else if (key == Key.PageDown)
            {
                if (Grid.EditorRange == null || !Grid.FullEdit)
                {
                    if (Grid.FinishEditing(false, true))
                    {
                        int delta = GetRowsDelta();
                        NavigatePageUpDown(delta, shift);
                    }
                    return true;
                }
            }
            // (To make analogy with Ctrl+Arrow to jump to corners, we should make Ctrl+Home/End to go
            // to corners too.  Plain End/Home should jump to right/left within a row, like in Excel.)
            else if (key == Key.Home)
            {
                // Home and End always pass ctrl as true to Navigate, so they jump to the first or
                // last column; with Ctrl held they also jump to the first or last row.
                if (Grid.FinishEditing(false, true))
                    Navigate(-1, ctrl ? -1 : 0, shift, true);
            }
            else if (key == Key.End)
            {
                if (Grid.FinishEditing(false, true))
                    Navigate(1, ctrl ? 1 : 0, shift, true);
            }
            else if (key == Key.F2 || alt && key == Key.Enter) // Starts editing
            {
                // F2 or Alt+Enter opens a full, focused editor at the cursor and reports whether
                // one was created.
                if (Grid.EditorRange == null && Grid.CursorRange != null)
                {
                    return Grid.StartEditing(Grid.CursorRange.Row, Grid.CursorRange.Column, true, true);
                }
            }
            else if (key == Key.Enter)
            {
                // Enter commits an open edit; if no edit remains and KeyActionEnter is MoveDown,
                // the cursor moves one row down when that row exists and the new cursor cell is
                // selected. If the edit refuses to end, EditorRange stays set and the cursor does
                // not move.
                bool handled = false;
                if (Grid.EditorRange != null)
                {
                    Grid.FinishEditing(false);
                    
                    handled = true;
                }

                // Handle Key.Enter if the handle the keyboard KeyActionEnter
                if (Grid.EditorRange == null && Grid.KeyActionEnter == GridEnterAction.MoveDown && Grid.CursorRange != null && Grid.CursorRange.Row + 1 < Grid.CellFactory.CellsRowsCount)
                {
                    if (Grid.SetCursor(Grid.CursorRange.Row + 1, Grid.CursorRange.Column))
                        Grid.Select(Grid.CursorRange, true, false);
                    handled = true;
                }

                return handled;
            }
            else if (key == Key.Escape)
            {
                if (Grid.EditorRange != null)
                {
                    // Escape ends the edit with its changes discarded.
                    return Grid.FinishEditing(true);
                }
            }
            else if (key == Key.A)
            {
                // Select-all and clipboard shortcuts accept either Ctrl or the command modifier.
                if (ctrl || cmd)
                {
                    Grid.SelectAll();
                    return true;
                }
            }
            else if (key == Key.C)
            {
                if (ctrl || cmd)
                {
                    Grid.Copy();
                    return true;
                }
            }
            else if (key == Key.X)
            {
                if (ctrl || cmd)
                {
                    Grid.Cut();
                    return true;
                }
            }
            else if (key == Key.V)
            {
                if (ctrl || cmd)
                {
                    Grid.Paste();
                    return true;
                }
            }
            else if (key == Key.Apps)
            {
                // The Apps key shows the grid's selection menu.
                Grid.ShowGridSelectionMenu(true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the rows one page moves: the span from the top viewport row to the bottom one,
        /// plus one when the bottom row is fully visible. For example, with top row 10 and bottom
        /// row 29, a cut-off row 29 gives 19 and a fully shown row 29 gives 20.
        /// </summary>
        private int GetRowsDelta()
        {
            var cellFactory = Grid.CellFactory;
            var panel = Grid.ContentPanel;
            var range = panel.DisplayRange;

            int topRow, bottomRow;
            (topRow, bottomRow) = cellFactory.GetTopAndBottomRowsInViewport();
            // The bottom row's lower edge is its offset from the first displayed row plus its
            // rendered height, compared below with the viewport's bottom.
            var offset = cellFactory.GetRowOffset(range.Row, bottomRow);
            var height = cellFactory.GetRowRenderHeight(bottomRow);
            var y = offset + height;

            {
                if (y <= panel.Viewport.Bottom)
                {// all bottom item is visible
                    // bottom item + 1, means bottom value is exceed panel.ActualHeight(outer bottom)
                    bottomRow++;
                }
            }
            var delta = bottomRow - topRow;
            return delta;
        }

        /// <summary>
        /// Start editing by keystroke.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private async Task StartEditingByKeystroke(TextCompositionEventArgs e)
        {
            try
            {
                IsEnteringText = true;
                // The edit opens as not full and unfocused, so arrow keys later commit and move
                // rather than move the caret.
                if (Grid.StartEditing(Grid.CursorRange.Row, Grid.CursorRange.Column, false, false))
                {// fullEdit: false, focus: false
                    var editor = Grid.ActiveEditor;
                    var textbox = editor?.GetChildren(true, true).OfType<TextBox>().FirstOrDefault();
                    if (textbox != null)
                    {
                        // The typed text replaces the cell's content and the caret goes to its
                        // end, so further typing appends.
                        textbox.Text = e.Text;
                        textbox.Focus();
                        textbox.SelectionStart = textbox.Text.Length;
                    }
                }
            }
            finally
            {
                // Reset in finally so an exception from StartEditing cannot leave the Tab-cycle
                // branch disabled.
                IsEnteringText = false;
            }
        }

        /// <summary>
        /// Navigate to other cells.
        /// </summary>
        /// <param name="deltaX">-1 for left, 1 for right</param>
        /// <param name="deltaY">-1 for up, 1 for down</param>
        /// <param name="shift">True to include in selection</param>
        /// <param name="ctrl">True to select from cursor to boundaries</param>
        private void Navigate(int deltaX, int deltaY, bool shift, bool ctrl, bool cycle = false)
        {
            var cursorRange = Grid.CursorRange;
            int maxRow = Grid.CellFactory.CellsRowsCount - 1;
            int maxColumn = Grid.CellFactory.CellsColumnsCount - 1;

            // With no cursor the move starts from the first cell; a grid with no rows or columns
            // does nothing.
            if (cursorRange == null)
            {
                if (maxColumn < 0 || maxRow < 0) // no rows
                    return;
                cursorRange = new GridCellRange(0, 0); // default cursor range to the first cell
            }

            var selection = Grid.Selection;
            // Shift extends the selection only in the range selection modes; otherwise, or without
            // Shift, the cursor moves and the selection follows it.
            if (shift && selection != null && (Grid.SelectionMode == GridSelectionMode.CellRange || Grid.SelectionMode == GridSelectionMode.RowRange || Grid.SelectionMode == GridSelectionMode.ColumnRange))
            {
                var selectionRange = Grid.CellFactory.ConvertToGlobalRange(GridCellType.Cell, selection);
                var cursorPanelRange = Grid.CellFactory.ConvertToGlobalRange(GridCellType.Cell, cursorRange);
                GridCellsPanelRange selectionPanelRange = null, scrollToPanelRange = null;

                // Ctrl+Shift extends from the cursor to the edge of the data in the direction of
                // travel, keeping the other axis of the current selection.
                if (ctrl)
                {
                    selectionPanelRange = selectionRange;
                    scrollToPanelRange = cursorPanelRange;
                    if (deltaY != 0)
                    {
                        // Rows are global, so the first data row is ColumnHeaderRowsCount. For
                        // example, with RowsCount 50 and the cursor at global row 10, Down gives
                        // rows 10 to 49 (count 40); with one header row, Up gives rows 1 to 10
                        // (count 10).
                        selectionPanelRange = new GridCellsPanelRange(
                            deltaY > 0 ? cursorPanelRange.Row : Grid.CellFactory.ColumnHeaderRowsCount,
                            selectionPanelRange.Column,
                            deltaY > 0 ? Grid.CellFactory.RowsCount - cursorPanelRange.Row : cursorPanelRange.Row + cursorPanelRange.RowsCount - Grid.CellFactory.ColumnHeaderRowsCount,
                            selectionPanelRange.ColumnsCount);
                        // The scroll target is the last data row when going down and the first
                        // data row when going up.
                        scrollToPanelRange = new GridCellsPanelRange(
                            deltaY > 0 ? Grid.CellFactory.RowsCount - 1 : Grid.CellFactory.ColumnHeaderRowsCount,
                            scrollToPanelRange.Column);
                    }

                    // The same rule for columns, bounded by RowHeaderColumnsCount and
                    // ColumnsCount.
                    if (deltaX != 0)
                    {
                        selectionPanelRange = new GridCellsPanelRange(
                            selectionPanelRange.Row,
                            deltaX > 0 ? cursorPanelRange.Column : Grid.CellFactory.RowHeaderColumnsCount,
                            selectionPanelRange.RowsCount,
                            deltaX > 0 ? Grid.CellFactory.ColumnsCount - cursorPanelRange.Column : cursorPanelRange.Column + cursorPanelRange.ColumnsCount - Grid.CellFactory.RowHeaderColumnsCount);
                        scrollToPanelRange = new GridCellsPanelRange(
                            scrollToPanelRange.Row,
                            deltaX > 0 ? Grid.CellFactory.ColumnsCount - 1 : Grid.CellFactory.RowHeaderColumnsCount);
                    }
                    // The result is widened so that no merged block is cut.
                    selectionPanelRange = Grid.ExpandToMergedRanges(selectionPanelRange);
                }
                else
                {
                    // Without Ctrl one step first shrinks the selection from the side away from
                    // the cursor; only when that side touches the cursor does it grow in the
                    // direction of travel instead.
                    if (deltaY != 0)
                    {
                        if (!ReduceSelectionVertically(selectionRange, cursorPanelRange, deltaY, out selectionPanelRange, out scrollToPanelRange))
                        {
                            AugmentSelectionVertically(selectionRange, cursorPanelRange, deltaY, out selectionPanelRange, out scrollToPanelRange);
                        }
                    }
                    if (deltaX != 0)
                    {
                        if (!ReduceSelectionHorizontally(selectionRange, cursorPanelRange, deltaX, out selectionPanelRange, out scrollToPanelRange))
                        {
                            AugmentSelectionHorizontally(selectionRange, cursorPanelRange, deltaX, out selectionPanelRange, out scrollToPanelRange);
                        }
                    }
                }

                // Selecting and scrolling happen only when the range changed; both ranges are
                // converted from global back to cell coordinates first.
                if (selectionPanelRange != null && selectionPanelRange != selectionRange)
                {
                    Grid.Select(Grid.CellFactory.ConvertToPanelRange(selectionPanelRange).range, false);
                    Grid.ScrollIntoView(Grid.CellFactory.ConvertToPanelRange(scrollToPanelRange).range, 8, true);
                }
            }
            else
            { // Regular navigating
                GridCellRange next_range = null;
                // Tab cycling wraps across rows, Ctrl jumps to the first or last row or column on
                // the axis that moves, and a plain step counts visible cells and is clamped to the
                // grid.
                if (cycle)
                    next_range = GetNextRange(cursorRange, deltaX, deltaY);
                else if (ctrl)
                    next_range = new GridCellRange(deltaY == 0 ? cursorRange.Row : (deltaY < 0 ? 0 : maxRow), deltaX == 0 ? cursorRange.Column : (deltaX < 0 ? 0 : maxColumn));
                else
                    next_range = new GridCellRange(
                        MathEx.Between(0, maxRow, SumRows(cursorRange.Row, cursorRange.Column, deltaY), true),
                        MathEx.Between(0, maxColumn, SumColumns(cursorRange.Row, cursorRange.Column, deltaX), true));

                // A refused cursor move changes nothing else; after a successful one the whole
                // merged block is scrolled into view and, unless selection is off, selected.
                if (Grid.SetCursor(next_range.Row, next_range.Column))
                {
                    var next_mergedRange = Grid.MergeManager.GetMergedRange(GridCellType.Cell, next_range);
                    Grid.ScrollIntoView(next_mergedRange, 8, true);
                    if (Grid.SelectionMode != GridSelectionMode.None)
                        Grid.Select(next_mergedRange, false);
                }
            }
        }

        private void NavigatePageUpDown(int deltaY, bool shift)
        {
            var cursorRange = Grid.CursorRange;
            // Paging needs an existing cursor; without one nothing happens.
            if (cursorRange == null)
                return;
            var selection = Grid.Selection;
            int maxRow = Grid.CellFactory.CellsRowsCount - 1;
            int maxColumn = Grid.CellFactory.CellsColumnsCount - 1;

            var grid = Grid;
            var cellFactory = grid.CellFactory;
            var columnHeaderRowsCount = cellFactory.ColumnHeaderRowsCount;
            // Shift+Page extends only in CellRange and RowRange modes and only vertically; the
            // selection's columns are kept.
            if (shift && selection != null && 
                (grid.SelectionMode == GridSelectionMode.CellRange 
                || grid.SelectionMode == GridSelectionMode.RowRange))
            {
                var selectionRange = cellFactory.ConvertToGlobalRange(GridCellType.Cell, selection);
                var cursorPanelRange = cellFactory.ConvertToGlobalRange(GridCellType.Cell, cursorRange);
                
                GridCellsPanelRange selectionPanelRange = null, scrollToPanelRange = null;
                bool scrollIntoViewRangeAsTop = false;

                if(deltaY != 0)
                {
                    var rowsCount = cellFactory.RowsCount;
                    // Paging down needs the selection to stop before the last row; paging up needs
                    // it to start below the first data row, or to span more than one but fewer
                    // than all rows.
                    if((deltaY > 0 && (selectionRange.Row + selectionRange.RowsCount < rowsCount)) 
                        || (deltaY < 0 && (selectionRange.Row > columnHeaderRowsCount || selectionRange.RowsCount > 1 && selectionRange.RowsCount < rowsCount)))
                    {// not more to last or min to first
                        int newRowIndex;
                        int newRowsCount;
                        if (deltaY > 0)
                        {
                            // scroll into view next range top.
                            newRowIndex = selectionRange.Row;
                            // Going down with the cursor below the selection's top shrinks it from
                            // the top by deltaY; overshooting flips it to start at the cursor.
                            // E.g. rows 5 to 14 with the cursor on 14 and deltaY 20: count 10 - 20
                            // = -10, so the selection becomes 20 rows from row 14, cut at
                            // RowsCount.
                            if (cursorPanelRange.Row > newRowIndex)
                            {// to down and the cursor cell isn't in top row of current selection
                                newRowIndex += deltaY;
                                newRowsCount = selectionRange.RowsCount - deltaY;
                                if (newRowsCount < 0)
                                {
                                    newRowIndex = cursorPanelRange.Row;
                                    newRowsCount = deltaY;
                                    if (newRowIndex + newRowsCount > rowsCount)
                                    {
                                        newRowsCount = rowsCount - newRowIndex;
                                    }
                                }
                                else if (newRowsCount == 0)
                                {
                                    // Removing exactly the whole selection leaves only the
                                    // cursor's row.
                                    newRowIndex = cursorPanelRange.Row;
                                    newRowsCount = 1;
                                }
                                scrollIntoViewRangeAsTop = true;
                            }
                            else
                            {// to up and the cursor cell is in top row of current selection
                                // With the cursor on the top row the selection grows downward by
                                // deltaY, cut at the last row; e.g. row 5 with 3 rows and deltaY
                                // 20 becomes rows 5 to 27.
                                newRowIndex = cursorPanelRange.Row;
                                newRowsCount = selectionRange.RowsCount + deltaY;
                                if (newRowIndex + newRowsCount > rowsCount)
                                {
                                    newRowsCount = rowsCount - newRowIndex;
                                }
                            }
                        }
                        else
                        {
                            // Paging up takes a different path when the viewport's top row index
                            // is 1 or less.
                            int topRowInViewport = cellFactory.GetTopMostRowInViewport();
                            if (topRowInViewport > 1)
                            {// current viewport top row is not the first row
                                newRowIndex = selectionRange.Row;
                                // Cursor below the top: the top moves up by -deltaY, not above the
                                // first data row, and the count grows by -deltaY.
                                if (cursorPanelRange.Row > newRowIndex)
                                {// to down and the cursor cell isn't in top selecting row
                                    newRowIndex += deltaY;
                                    if (newRowIndex < columnHeaderRowsCount)
                                    {
                                        newRowIndex = columnHeaderRowsCount;
                                    }
                                    newRowsCount = selectionRange.RowsCount - deltaY;
                                    scrollIntoViewRangeAsTop = true;
                                }
                                else
                                {// to up and the cursor cell is in deltaTop selecting row
                                    // Cursor on the top row: the selection shrinks from the
                                    // bottom; overshooting flips it above the cursor with -deltaY
                                    // + 1 rows, and if that would pass the first data row it runs
                                    // from there down to the cursor row. Exactly zero keeps one
                                    // row.
                                    newRowsCount = selectionRange.RowsCount + deltaY;
                                    if (newRowsCount < 0)
                                    {// to reverse
                                        newRowIndex += deltaY;
                                        newRowsCount = -deltaY + 1;
                                        if (newRowIndex < columnHeaderRowsCount)
                                        {
                                            newRowIndex = columnHeaderRowsCount;
                                            newRowsCount = cursorPanelRange.Row - newRowIndex + 1;
                                        }
                                        scrollIntoViewRangeAsTop = true;
                                    }
                                    else if (newRowsCount == 0)
                                    {
                                        newRowsCount = 1;
                                    }
                                }
                            }
                            else
                            {// scroll to viewport first row
                                // Near the top, the selection starts -deltaY rows higher, not
                                // above the first data row, and is cut so it ends at the cursor
                                // row.
                                newRowIndex = Math.Max(columnHeaderRowsCount, selectionRange.Row + deltaY);
                                newRowsCount = selectionRange.Row + selectionRange.RowsCount - deltaY;
                                if(newRowIndex + newRowsCount > cursorPanelRange.Row)
                                {
                                    newRowsCount = cursorPanelRange.Row - newRowIndex + 1;
                                }
                                
                                scrollIntoViewRangeAsTop = true;
                            }
                        }

                        var selectionMergedRange = new GridCellsPanelRange(newRowIndex, selectionRange.Column, newRowsCount, selectionRange.ColumnsCount);
                        selectionPanelRange = grid.ExpandToMergedRanges(selectionMergedRange);
                        // The scroll target row is the new selection's top when the top was moved
                        // and its last row otherwise.
                        scrollToPanelRange = new GridCellsPanelRange(scrollIntoViewRangeAsTop ? selectionPanelRange.Row : selectionPanelRange.Row + Math.Max(0, selectionPanelRange.RowsCount - 1), -1);
                    }
                }

                if (selectionPanelRange != null && selectionPanelRange != selectionRange)
                {
                    // The page scroll runs from the old selection's matching edge row to the
                    // target row.
                    grid.ScrollAPage(scrollIntoViewRangeAsTop ? selectionRange.Row : selectionRange.Row + selectionRange.RowsCount - 1, scrollToPanelRange.Row, true);
                    grid.Select(cellFactory.ConvertToPanelRange(selectionPanelRange).range);
                }
            }
            else
            { // Regular navigating
                // A plain page move keeps the column (SumColumns with delta 0 returns it) and
                // clamps the row between FrozenRows and the last row.
                var next_range = new GridCellRange(
                    MathEx.Between(grid.FrozenRows, maxRow, SumRows(cursorRange.Row, cursorRange.Column, deltaY), true),
                    MathEx.Between(0, maxColumn, SumColumns(cursorRange.Row, cursorRange.Column, 0), true));

                if (grid.SetCursor(next_range.Row, next_range.Column))
                {
                    var targetMergedRange = grid.MergeManager.GetMergedRange(GridCellType.Cell, next_range);
                    var lastCursorPanelRange = cellFactory.ConvertToGlobalRange(GridCellType.Cell, cursorRange);
                    // ScrollAPage receives the old and new cursor rows in global coordinates.
                    grid.ScrollAPage(lastCursorPanelRange.Row, cellFactory.ConvertToGlobalRange(GridCellType.Cell, targetMergedRange).Row, true);
                    if (grid.SelectionMode != GridSelectionMode.None)
                        grid.Select(targetMergedRange, false);
                }
            }
        }

        /// <summary>
        /// Steps one visible cell for Tab cycling and wraps at row ends, with rows wrapping from
        /// last to first and back.
        /// </summary>
        private GridCellRange GetNextRange(GridCellRange current, int deltaX, int deltaY)
        {
            bool find = false;
            int newRow = SumRows(current.Row, current.Column, deltaY);
            int newCol = SumColumns(current.Row, current.Column, deltaX);
            while (newRow <= Grid.CellFactory.CellsRowsCount && find == false)
            {
                while (newCol <= Grid.CellFactory.CellsColumnsCount && find == false)
                {
                    // Past the last column goes to column 0 of the next row; before column 0 goes
                    // to the last column of the previous row. E.g. in a 5-column grid, Tab from
                    // column 4 of row 2 gets 5 from SumColumns and ends at row 3, column 0.
                    if (newCol == Grid.CellFactory.CellsColumnsCount)
                    {
                        newCol = 0;
                        newRow = (newRow + 1) > (Grid.CellFactory.CellsRowsCount - 1) ? 0 : (newRow + 1);
                    }
                    else if (newCol < 0)
                    {
                        newRow = newRow - 1 < 0 ? Grid.CellFactory.CellsRowsCount - 1 : newRow - 1;
                        newCol = Grid.CellFactory.CellsColumnsCount - 1;
                    }
                    var next_mergedRange = Grid.MergeManager.GetMergedRange(GridCellType.Cell, new GridCellRange(newRow, newCol));
                    // A cell covered by a merged block that starts on an earlier row is skipped by
                    // jumping past the block in the direction of deltaX.
                    if (next_mergedRange.Row < newRow)
                        newCol = Math.Sign(deltaX) > 0 ? next_mergedRange.Column2 + 1 : next_mergedRange.Column - 1;
                    else
                        find = true;
                }
            }
            return new GridCellRange(newRow, newCol);
        }

        private bool ReduceSelectionVertically(
            GridCellsPanelRange selection, 
            GridCellsPanelRange cursor, 
            int deltaY,
            out GridCellsPanelRange newSelection, out GridCellsPanelRange movingCell)
        {
            // (subtract the last row/first row if last/first row = cursor.Row)
            int row = deltaY > 0 ? selection.Row : selection.Row + selection.RowsCount - 1;
            var lastRowSel = new GridCellsPanelRange(row, selection.Column, 1, selection.ColumnsCount);
            lastRowSel = Grid.ExpandToMergedRanges(lastRowSel);
            // The edge row, widened for merges, is dropped only when it does not touch the cursor;
            // e.g. rows 3 to 7 with the cursor on 7 and Down give rows 4 to 7 and scroll row 4,
            // while the cursor on 3 returns false.
            if (!lastRowSel.Intersects(cursor))
            {
                newSelection = selection.SubstractRows(lastRowSel);
                movingCell = new GridCellsPanelRange(deltaY > 0 ? newSelection.Row : newSelection.Row + newSelection.RowsCount - 1, -1);
                return true;
            }
            newSelection = null;
            movingCell = null;
            return false;
        }

        private bool AugmentSelectionVertically(
            GridCellsPanelRange selection,
            GridCellsPanelRange cursor,
            int deltaY,
            out GridCellsPanelRange newSelection, out GridCellsPanelRange movingCell)
        {
            // Growing is allowed only while there is room before the last row (down) or below the
            // first data row (up).
            if ((deltaY > 0 && selection.Row + selection.RowsCount < Grid.CellFactory.RowsCount) || (deltaY < 0 && selection.Row > Grid.CellFactory.ColumnHeaderRowsCount))
            {
                int row = deltaY > 0 ? selection.Row : selection.Row - 1;
                // Down keeps the top and adds a row below; Up starts one row higher. E.g. rows 3
                // to 7 going Down become rows 3 to 8 with scroll row 8.
                var addedRowRange = new GridCellsPanelRange(row, selection.Column, selection.RowsCount + 1, selection.ColumnsCount);
                newSelection = Grid.ExpandToMergedRanges(addedRowRange);
                movingCell = new GridCellsPanelRange(deltaY > 0 ? newSelection.Row + Math.Max(0, newSelection.RowsCount - 1) : newSelection.Row, -1);
                return true;
            }
            newSelection = null;
            movingCell = null;
            return false;
        }

        private bool ReduceSelectionHorizontally(
            GridCellsPanelRange selection,
            GridCellsPanelRange cursor,
            int deltaX,
            out GridCellsPanelRange newSelection, out GridCellsPanelRange movingCell)
        {
            // (subtract the last column/first column if last/first column = cursor.Column)
            int col = deltaX > 0 ? selection.Column : selection.Column + selection.ColumnsCount - 1;
            var lastColSel = new GridCellsPanelRange(selection.Row, col, selection.RowsCount, 1);
            lastColSel = Grid.ExpandToMergedRanges(lastColSel);
            // Mirrors the vertical case on columns: the edge column away from the direction of
            // travel is dropped only when it does not touch the cursor.
            if (!lastColSel.Intersects(cursor))
            {
                newSelection = selection.SubstractColumns(lastColSel);
                movingCell = new GridCellsPanelRange(-1, deltaX > 0 ? newSelection.Column : newSelection.Column + newSelection.ColumnsCount - 1);
                return true;
            }
            newSelection = null;
            movingCell = null;
            return false;
        }

        private bool AugmentSelectionHorizontally(
            GridCellsPanelRange selection,
            GridCellsPanelRange cursor,
            int deltaX,
            out GridCellsPanelRange newSelection, out GridCellsPanelRange movingCell)
        {
            // The same bounds on columns: ColumnsCount on the right and RowHeaderColumnsCount on
            // the left.
            if ((deltaX > 0 && selection.Column + selection.ColumnsCount < Grid.CellFactory.ColumnsCount) || (deltaX < 0 && selection.Column > Grid.CellFactory.RowHeaderColumnsCount))
            {
                int col = deltaX > 0 ? selection.Column : selection.Column - 1;
                var addedColRange = new GridCellsPanelRange(selection.Row, col, selection.RowsCount, selection.ColumnsCount + 1);
                newSelection = Grid.ExpandToMergedRanges(addedColRange);
                movingCell = new GridCellsPanelRange(-1, deltaX > 0 ? newSelection.Column + Math.Max(0, newSelection.ColumnsCount - 1) : newSelection.Column);
                return true;
            }
            newSelection = null;
            movingCell = null;
            return false;
        }

        /// <summary>
        /// Counts delta visible rows from row in the given column, jumping over merged blocks and
        /// not counting hidden rows. E.g. row 2 inside a block covering rows 2 to 4 with delta 1:
        /// the next row is 5, returned if visible.
        /// </summary>
        private int SumRows(int row, int column, int delta)
        {
            int end = row;
            int current_row = row;

            while (Math.Abs(delta) > 0)
            {
                var next_mergedRange = Grid.MergeManager.GetMergedRange(GridCellType.Cell, new GridCellRange(current_row, column));
                current_row = Math.Sign(delta) > 0 ? next_mergedRange.Row2 + 1 : next_mergedRange.Row - 1;
                // At the grid edge the walk stops and the last visible row counted, or the start
                // row, is returned.
                if (current_row < 0 || current_row >= Grid.CellFactory.CellsRowsCount)
                    break;
                var rowInfo = Grid.CellFactory.GetRowInfo(false, current_row);
                if (rowInfo.IsVisible)
                {
                    delta -= Math.Sign(delta);
                    end = current_row;
                }
            }
            return end;
        }

        /// <summary>
        /// The same walk on columns, except that leaving the grid returns the out-of-range column
        /// (-1 or CellsColumnsCount); Navigate clamps it, and GetNextRange uses it to wrap to
        /// another row.
        /// </summary>
        private int SumColumns(int row, int column, int delta)
        {
            int end = column;
            int current_col = column;

            while (Math.Abs(delta) > 0)
            {
                var next_mergedRange = Grid.MergeManager.GetMergedRange(GridCellType.Cell, new GridCellRange(row, current_col));
                current_col = Math.Sign(delta) > 0 ? next_mergedRange.Column2 + 1 : next_mergedRange.Column - 1;
                if (current_col < 0 || current_col >= Grid.CellFactory.CellsColumnsCount)
                {
                    end =  current_col;
                    break;
                }
                var columnInfo = Grid.CellFactory.GetColumnInfo(false, current_col);
                if (columnInfo.IsVisible)
                {
                    delta -= Math.Sign(delta);

                    end = current_col;
                }
            }
            return end;
        }
    }
}
