/*
 * Turns keyboard and text input on the grid into editing actions and cursor or selection moves.
 * HandleInput and HandlePreviewKeyDown open an editor on the cursor cell when typed text or an IME
 * keystroke arrives and nothing is being edited yet. HandleKeyDown maps navigation keys to
 * Navigate or NavigatePageUpDown. Each navigation key first commits any open edit through
 * FinishEditing and moves only when that succeeds. A move either places the cursor at a new cell,
 * using SumRows and SumColumns to step over merged blocks and hidden rows or columns, or, with
 * Shift and multiple selection, grows or shrinks the last selected range through the Reduce and
 * Augment helpers.
 */
using C1.WPF.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Provides keyboard handling for C1GridControl.
    /// </summary>
    public class GridControlKeyboardHandler
    {
        /// <summary>
        /// When TRUE indicates that we are trying to process text entered via HandleInput method.
        /// </summary>
        internal bool IsEnteringText { get; private set; }

        /// <summary>
        /// Gets the grid.
        /// </summary>
        public C1GridControl Grid { get; internal set; }

        /// <summary>
        /// Processes input text.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected internal virtual void HandleInput(TextCompositionEventArgs e)
        {
            // Empty or whitespace-only text, such as a single space, never starts an editor.
            if (string.IsNullOrWhiteSpace(e.Text))
                return;

            // The returned task is discarded. StartEditingByKeystroke contains no await, so it
            // runs to completion before this call returns.
            if (Grid.EditorRange == null)
                _ = StartEditingByKeystroke(e);
        }

        /// <summary>
        /// Processes preview key down.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected internal virtual bool HandlePreviewKeyDown(KeyEventArgs e)
        {
            var key = KeyboardEx.GetKey(e);
            // An IME-processed key opens an editor only when the grid element itself has keyboard
            // focus, no editor is open and a cursor cell exists.
            if (key == Key.ImeProcessed && Grid.EditorRange == null && Grid.CursorRange != null && FocusManager.GetFocusedElement(Grid) == Grid)
            {
                if (Grid.StartEditing(Grid.CursorRange, true))
                {
                    // we need this interesting line to ensure dirty-valid behavior of editable cells
                    // we cannot wait for a loaded event of editing element because the event might be loaded before the element is actually loaded 
                    // and there would be no other opportunity after editor loaded on another round of the dispatcher queue
                    Grid.Dispatcher.Invoke(() => { }, System.Windows.Threading.DispatcherPriority.Background);
                    // True reports the key as handled only when the editor actually opened.
                    return true;
                }
            }

            // False leaves the key unhandled for the caller.
            return false;
        }

        /// <summary>
        /// Processes keyboard input.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected internal virtual bool HandleKeyDown(KeyEventArgs e)
        {                                                
            var control = e.OriginalSource as Control;
            // Keys raised by a Control that is neither the grid nor inside a C1GridControl are
            // ignored. A null or non-Control source is not filtered here.
            if (control != null && control != Grid && control.GetParentOfType(typeof(C1GridControl)) == null)
            {
                return false;
            }

            bool alt = e.IsAltPressed();
            bool cmd = e.IsCommandPressed();
            bool ctrl = e.IsCtrlPressed();
            bool shift = e.IsShiftPressed();
            
            var key = e.GetKey();
            // This is true when IsRTL returns false. Left then passes deltaX -1 and Right passes
            // +1; in a right-to-left grid the two keys swap directions.
            bool rightToLeft = !Grid.IsRTL();

            // Tab cycles through cells only in Cycle mode and not while StartEditingByKeystroke is
            // running. At the first or last cell TryNavigateWithinCells returns false, so the key
            // is reported unhandled.
            if (key == Key.Tab && Grid.KeyActionTab == GridTabAction.Cycle && !IsEnteringText)
            {
                return TryNavigateWithinCells(shift);
            }
            else if (key == Key.Left)
            {
                // Arrows are left alone while an editor is open in full-edit mode, or when Alt is
                // held. If FinishEditing refuses to commit, the cursor stays put but the key is
                // still reported as handled.
                if ((Grid.EditorRange == null || !Grid.FullEdit) && !alt)
                {
                    if (Grid.FinishEditing(false, true))
                    {
                        Navigate(Grid.Adapter.GetVisibleNavigableRange(), rightToLeft ? -1 : 1, 0, shift, ctrl);
                    }
                    return true;
                }
            }
            else if (key == Key.Right)
            {
                if ((Grid.EditorRange == null || !Grid.FullEdit) && !alt)
                {
                    if (Grid.FinishEditing(false, true))
                    {
                        Navigate(Grid.Adapter.GetVisibleNavigableRange(), rightToLeft ? 1 : -1, 0, shift, ctrl);
                    }
                    return true;
                }
            }
            else if (key == Key.Up)
            {
                if ((Grid.EditorRange == null || !Grid.FullEdit) && !alt)
                {
                    if (Grid.FinishEditing(false, true))
                    {
                        // Ctrl with a vertical arrow goes down the ctrl path in Navigate, which
                        // jumps to the first or last navigable row.
                        Navigate(Grid.Adapter.GetVisibleNavigableRange(), 0, -1, shift, ctrl);
                    }
                    return true;
                }
            }
            else if (key == Key.Down)
            {
                if ((Grid.EditorRange == null || !Grid.FullEdit) && !alt)
                {
                    if (Grid.FinishEditing(false, true))
                    {
                        Navigate(Grid.Adapter.GetVisibleNavigableRange(), 0, 1, shift, ctrl);
                    }
                    return true;
                }
            }
            else if (key == Key.PageUp)
            {
                // PageUp and PageDown have no Alt check, unlike the arrow keys.
                if (Grid.EditorRange == null || !Grid.FullEdit)
                {
                    if (Grid.FinishEditing(false, true))
                    {
                        NavigatePageUpDown(Grid.Adapter.GetVisibleNavigableRange(), -1, shift);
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
                        NavigatePageUpDown(Grid.Adapter.GetVisibleNavigableRange(), 1, shift);
                    }
                    return true;
                }
            }
            else if (key == Key.Home)
            {
                // The ctrl argument is always true here, so Home jumps to the first navigable
                // column and Ctrl+Home also jumps to the first row. Unlike the arrows, Home runs
                // even in full-edit mode.
                if (Grid.FinishEditing(false, true))
                {
                    Navigate(Grid.Adapter.GetVisibleNavigableRange(), -1, ctrl ? -1 : 0, shift, true);
                }
                return true;
            }
            else if (key == Key.End)
            {
                if (Grid.FinishEditing(false, true))
                {
                    // End mirrors Home: it goes to the last navigable column, and Ctrl+End also
                    // goes to the last row.
                    Navigate(Grid.Adapter.GetVisibleNavigableRange(), 1, ctrl ? 1 : 0, shift, true);
                }
                return true;
            }
            else if (key == Key.F2 || ((alt &&  key == Key.Return)))
            {
                // F2 or Alt+Enter opens an editor on the cursor cell. This branch comes before the
                // plain Return branch, so Alt+Enter never commits or moves.
                if (Grid.EditorRange == null && Grid.CursorRange != null)
                    return Grid.StartEditing(Grid.CursorRange, true);
            }
            else if (key == Key.Return)
            {
                // This flag becomes the return value, so Enter counts as handled only if it
                // committed an edit or moved the cursor.
                bool changed = false;
                if (Grid.EditorRange != null)
                {
                    // The edit is committed first. EditorRange is checked again below, so the
                    // cursor moves only if the editor really closed.
                    Grid.FinishEditing(false);
                    changed = true;
                }
                if (Grid.EditorRange == null && Grid.CursorRange != null)
                {
                    var nr = Grid.Adapter.GetVisibleNavigableRange();
                    var cr = Grid.CursorRange;
                    if (Grid.KeyActionEnter == GridEnterAction.MoveDown)
                    {
                        // SumRows returns the current row when no visible row lies below. In that
                        // case the condition fails and Enter does not move. For example, from row
                        // 4 with row 5 hidden, the cursor goes to row 6.
                        var row = SumRows(nr, cr.Row, cr.Column, 1);
                        if (row != cr.Row && row <= nr.Row2)
                        {
                            if (Grid.SetCursor(row, cr.Column))
                                Grid.Select(Grid.CursorRange, true, false);
                            changed = true;
                        }
                    }
                    if (Grid.KeyActionEnter == GridEnterAction.MoveAcross)
                    {
                        // SumColumns returns Column2 + 1 when it runs past the last column. For
                        // example, with Column2 = 4 and the cursor in column 4, it returns 5,
                        // which fails the bound, so the cursor wraps to nr.Column on the next
                        // visible row.
                        var column = SumColumns(nr, cr.Row, cr.Column, 1);
                        if (column != cr.Column && column <= nr.Column2)
                        {
                            if (Grid.SetCursor(cr.Row, column))
                                Grid.Select(Grid.CursorRange, true, false);
                            changed = true;
                        }
                        else
                        {
                            var row = SumRows(nr, cr.Row, cr.Column, 1);
                            if (row != cr.Row && row <= nr.Row2)
                            {
                                if (Grid.SetCursor(row, nr.Column))
                                    Grid.Select(Grid.CursorRange, true, false);
                                changed = true;
                            }
                        }
                    }
                }

                return changed;
            }
            else if (key == Key.Escape)
            {
                // Escape cancels an open edit. Without an editor the key stays unhandled.
                if (Grid.EditorRange != null)
                    return Grid.FinishEditing(true);
            }
            else if (key == Key.A && (ctrl || 
                                     cmd))
            {
                // Ctrl+A or Command+A always selects everything and reports the key as handled.
                Grid.SelectAll();
                return true;
            }

            return false;
        }

        /// <summary>
        /// The boundary checks make Tab leave the grid at its ends. Backward stops at absolute cell
        /// (0,0), not at the navigable range origin. Forward stops when the cursor's bottom-right
        /// matches the navigable bottom-right. Otherwise the method returns true even if
        /// FinishEditing refused and nothing moved.
        /// </summary>
        internal bool TryNavigateWithinCells(bool backward)
        {
            var navigableRange = Grid.Adapter.GetVisibleNavigableRange();
            if (Grid.CursorRange != null)
            {
                if (backward && Grid.CursorRange.Row == 0 && Grid.CursorRange.Column == 0)
                    return false;
                if (!backward && Grid.CursorRange.Row2 == navigableRange.Row2 && Grid.CursorRange.Column2 == navigableRange.Column2)
                    return false;
            }

            if (Grid.FinishEditing(false, true))
            {
                if (backward)
                    Navigate(navigableRange, -1, 0, false, false, true);
                else
                    Navigate(navigableRange, 1, 0, false, false, true);
            }

            return true;
        }

        /// <summary>
        /// IsEnteringText stays true only for the duration of this call, and the finally block
        /// resets it even if StartEditing throws. The typed text replaces the editor TextBox
        /// content, and the caret goes to the end so later keystrokes append.
        /// </summary>
        async Task StartEditingByKeystroke(TextCompositionEventArgs e)
        {
            try
            {
                IsEnteringText = true;

                if (Grid.CursorRange != null && Grid.StartEditing(Grid.CursorRange, false, false, true))
                {
                    var editingElement = Grid.ActiveEditor;
                    // The editor is searched for its first TextBox descendant. Editors without one
                    // just open with their own content.
                    var textBox = editingElement?.GetChildren(true, true).OfType<TextBox>().FirstOrDefault();
                    if (textBox != null)
                    {
                        textBox.Text = e.Text;
                        textBox.Focus();
                        textBox.SelectionStart = textBox.Text.Length;
                    }
                }
            }
            finally
            {
                IsEnteringText = false;
            }
        }

        /// <summary>
        /// With no cursor, navigation starts from cell (0,0) unless the navigable range is empty.
        /// Shift with an existing selection in multiple-selection mode resizes the last selected
        /// range. Every other case moves the cursor and replaces the selection.
        /// </summary>
        void Navigate(GridControlRange navigableRange, int deltaX, int deltaY, bool shift, bool ctrl, bool cycle = false)
        {
            var currentSelection = Grid.CursorRange;
            if (currentSelection == null)
            {
                if (navigableRange.IsEmpty)
                    return;

                currentSelection = new GridControlRange(0, 0);
            }
            var currentRange = Grid.Selection;

            if (shift && currentRange != null && Grid.Adapter.IsMultipleSelection)
            {
                // The last selected range is the one being resized. The earlier ranges are kept
                // only when multi-range selection is on.
                var prevRanges = Grid.SelectedRanges.SkipLast(1).ToList();
                GridControlRange origRange = currentRange;
                GridControlRange origCell = currentSelection;
                GridControlRange newRange = null;
                GridControlRange movingCell = null;

                // Ctrl+Shift stretches the range from the cursor to an edge. For example, with
                // RowsCount 10, the cursor in row 3 and deltaY 1, the range covers rows 3 to 9
                // (count 7) and row 9 is scrolled into view. Upward, it runs from
                // navigableRange.Row through the cursor's bottom row.
                if (ctrl)
                {
                    newRange = origRange;
                    movingCell = origCell;

                    if (deltaY != 0)
                    {
                        newRange = new GridControlRange(deltaY > 0 ? origCell.Row : navigableRange.Row,
                            newRange.Column,
                            deltaY > 0 ? (Grid.Adapter.RowsCount - origCell.Row) : (origCell.Row + origCell.RowsCount - navigableRange.Row),
                            newRange.ColumnsCount);
                        movingCell = new GridControlRange(deltaY > 0 ? Grid.Adapter.RowsCount - 1 : navigableRange.Row, 
                            movingCell.Column);
                    }
                    if (deltaX != 0)
                    {
                        newRange = new GridControlRange(newRange.Row,
                            deltaX > 0 ? origCell.Column : navigableRange.Column,
                            newRange.RowsCount,
                            deltaX > 0 ? (Grid.Adapter.ColumnsCount - origCell.Column) : (origCell.Column + origCell.ColumnsCount - navigableRange.Column));
                        movingCell = new GridControlRange(movingCell.Row,                             
                            deltaX > 0 ? Grid.Adapter.ColumnsCount - 1 : navigableRange.Column);
                    }
                    // Widening to merged cells keeps a merged block that crosses the new edge
                    // whole.
                    newRange = Grid.Adapter.GetMergedRange(newRange);
                }
                else
                {
                    // Plain Shift with an arrow first tries to drop the edge row or column
                    // opposite the cursor. Only when that edge touches the cursor does the range
                    // grow instead. When growth is also impossible at a grid edge, newRange stays
                    // null and nothing changes.
                    if (deltaY != 0 && !ReduceSelectionVertically(origRange, origCell, deltaY, out newRange, out movingCell))
                        AugmentSelectionVertically(navigableRange, origRange, origCell, deltaY, out newRange, out movingCell);

                    if (deltaX != 0 && !ReduceSelectionHorizontally(origRange, origCell, deltaX, out newRange, out movingCell))
                        AugmentSelectionHorizontally(navigableRange, origRange, origCell, deltaX, out newRange, out movingCell);
                }

                // An unchanged or null range falls through, leaving the selection and scroll
                // position as they were.
                if (newRange != null && newRange != origRange)
                {
                    var union = new List<GridControlRange>();
                    if (Grid.Adapter.IsMultiRangeSelection)
                        union.AddRange(prevRanges);
                    union.Add(newRange);

                    Grid.Select(union, false, true);
                    Grid.ScrollIntoView(movingCell);

                    return;
                }
            }
            else
            {
                GridControlRange nextRange = null;
                // Tab with no cursor starts at the navigable top-left. Otherwise GetNextRange
                // wraps across rows and skips merged continuations.
                if (cycle)
                {
                    if (Grid.CursorRange == null)
                        nextRange = new GridControlRange(navigableRange.Row, navigableRange.Column);
                    else // tab out-of-cell navigation: tab forward to the next cell in the row, or cell on the next row when at the end (ltr)
                        nextRange = GetNextRange(navigableRange, currentSelection, deltaX, deltaY);
                }
                else if (ctrl)
                {
                    // Ctrl jumps to the navigable edge along the moving axis and keeps the other
                    // coordinate.
                    nextRange = new GridControlRange(deltaY == 0 ? currentSelection.Row : (deltaY < 0 ? navigableRange.Row : navigableRange.Row2),
                        deltaX == 0 ? currentSelection.Column : (deltaX < 0 ? navigableRange.Column : navigableRange.Column2));
                }
                else
                {
                    // Plain moves step over hidden and merged cells. The result is then bounded by
                    // the navigable range through Between, because SumColumns can return a column
                    // just outside it.
                    nextRange = new GridControlRange(
                        (navigableRange.Row).Between(navigableRange.Row2, SumRows(navigableRange, currentSelection.Row, currentSelection.Column, deltaY), true),
                        (navigableRange.Column).Between(navigableRange.Column2, SumColumns(navigableRange, currentSelection.Row, currentSelection.Column, deltaX), true));
                }

                // Scrolling and selection follow only when SetCursor succeeds. The merged range is
                // used so a merged cell is shown and selected in full.
                if (Grid.SetCursor(nextRange.Row, nextRange.Column) && Grid.CursorRange != null)
                {
                    GridControlRange cursorRange = Grid.Adapter.GetMergedRange(Grid.CursorRange);
                    Grid.ScrollIntoView(cursorRange);
                    if (Grid.Adapter.IsSelectionEnabled)
                        Grid.Select(cursorRange, false, true);
                }
            }
        }

        /// <summary>
        /// A page is the number of rows currently in view. Frozen rows adjust it. For example, with
        /// 10 rows in view, 2 frozen rows and the cursor in row 0, PageDown moves 12. PageUp at
        /// scroll position 0 with the navigable start at row 0 moves -12.
        /// </summary>
        void NavigatePageUpDown(GridControlRange navigableRange, int pageDeltaY, bool shift)
        {
            var currentSelection = Grid.CursorRange;
            // Without a cursor, paging does nothing.
            if (currentSelection == null)
                return;
            var currentRange = Grid.Selection;
            var grid = Grid;
            var navigator = grid.Adapter;
            int deltaY = Grid.ViewRange.RowsCount * pageDeltaY;

            if (pageDeltaY > 0 && currentSelection.Row < navigator.GetFrozenRows())
                deltaY += Math.Max(0, navigator.GetFrozenRows() - currentSelection.Row);
            else if (pageDeltaY < 0 && Grid.ScrollPosition.Y == 0)
                deltaY -= Math.Max(0, navigator.GetFrozenRows() - navigator.NavigableRange.Row);

            if (shift && currentRange != null && grid.Adapter.IsMultipleSelection)
            {
                GridControlRange origRange = currentRange;
                GridControlRange origCell = currentSelection;
                GridControlRange newRange = null;
                GridControlRange movingCell = null;
                var selGrow = false;

                if (deltaY != 0)
                {
                    var rowsCount = navigator.RowsCount;
                    // Paging with Shift proceeds only when there is room. Downward, the range must
                    // end before the last row. Upward, it must start below the navigable top, or
                    // span more than one row but not every row.
                    if ((deltaY > 0 && origRange.Row + origRange.RowsCount < rowsCount) ||
                        (deltaY < 0 && (origRange.Row > navigableRange.Row || origRange.RowsCount > 1 && origRange.RowsCount < rowsCount)))
                    {
                        int row, rows;

                        if (deltaY > 0)
                        {
                            row = origRange.Row;
                            // For example, take rows 2 to 9 (count 8) with the cursor in row 9 and
                            // deltaY 5: the result is row 7 with 3 rows, so rows 7 to 9. With
                            // deltaY 10 the count goes negative, so the range restarts at the
                            // cursor with 10 rows, capped at the row count.
                            if (origCell.Row > row) // it's the end of selection to grow
                            {
                                row += deltaY;
                                rows = origRange.RowsCount - deltaY;
                                if (rows < 0)
                                {
                                    row = origCell.Row;
                                    rows = deltaY;
                                    if (row + rows > rowsCount)
                                        rows = rowsCount - row;
                                }
                                else if (rows == 0)
                                {
                                    row = origCell.Row;
                                    rows = 1;
                                }
                                selGrow = true;
                            }
                            else // it's the start of selection to grow
                            {
                                // The bottom edge grows by a page and is capped at the last row.
                                // For example, with rowsCount 20, rows 2 to 4 and deltaY 10, the
                                // result is rows 2 to 14.
                                row = origCell.Row;
                                rows = origRange.RowsCount + deltaY;
                                if (row + rows > rowsCount)
                                    rows = rowsCount - row;
                            }
                        }
                        else
                        {
                            // This path applies when GetRowAtPosition for the viewport top returns
                            // more than 1.
                            if (navigator.GetRowAtPosition(grid.ContentPanel.DisplayRange, grid.ContentPanel.Viewport.Top, true) > 1) // some rows are above
                            {
                                row = origRange.Row;
                                if (origCell.Row > row) // it's the end of selection to shrink
                                {
                                    // For example, take rows 10 to 12 with the cursor in row 12
                                    // and deltaY -5. The result is row 5 with 8 rows, so rows 5 to
                                    // 12. The top is clamped at navigableRange.Row.
                                    row += deltaY;
                                    if (row < navigableRange.Row) // it's beyond start limit
                                        row = navigableRange.Row;
                                    rows = origRange.RowsCount - deltaY;
                                    selGrow = true;
                                }
                                else // it's the start of selection to grow
                                {
                                    // For example, take rows 10 to 12 with the cursor in row 10
                                    // and deltaY -5. The count becomes -2, so the range flips to
                                    // rows 5 to 10, ending at the cursor. With deltaY -15 and
                                    // navigable start 0, the result is rows 0 to 10.
                                    rows = origRange.RowsCount + deltaY;
                                    if (rows < 0)
                                    {
                                        row += deltaY;
                                        rows = -deltaY + 1;
                                        if (row < navigableRange.Row) // it's beyond start limit
                                        {
                                            row = navigableRange.Row;
                                            rows = origCell.Row - row + 1;
                                        }
                                        selGrow = true;
                                    }
                                    else if (rows == 0)
                                    {
                                        // there was just 1 row, so we will just select it
                                        rows = 1;
                                    }
                                }
                            }
                            else // it's the end of selection to shrink
                            {
                                // For example, take rows 3 to 5 with the cursor in row 5, deltaY
                                // -10 and navigable start 0. The row becomes 0 and the count 16,
                                // which is cut to 6, so rows 0 to 5.
                                row = Math.Max(navigableRange.Row, origRange.Row + deltaY);
                                rows = origRange.Row + origRange.RowsCount - deltaY;
                                if (row + rows > origCell.Row)
                                    rows = origCell.Row - row + 1;
                                selGrow = true;
                            }
                        }

                        newRange = new GridControlRange(row, origRange.Column, rows, origRange.ColumnsCount);
                        newRange = grid.Adapter.GetMergedRange(newRange);
                        // The scroll target is the top row when selGrow is set and the bottom row
                        // otherwise.
                        movingCell = new GridControlRange(selGrow ? newRange.Row : newRange.Row + Math.Max(0, newRange.RowsCount - 1), -1);
                    }
                }

                if (newRange != null && newRange != origRange)
                {
                    // When the moving edge lies in the frozen rows, ChangeView(null, 0d) is used
                    // instead of ScrollIntoView.
                    if (movingCell.Row < navigator.GetFrozenRows())
                        grid.ChangeView(null, 0d);
                    else
                        grid.ScrollIntoView(movingCell);

                    Grid.Select(newRange, false, true);

                    return;
                }
            }
            else
            {
                // Without Shift the cursor moves by deltaY visible rows. SumColumns with delta 0
                // returns the current column, so the column is kept.
                GridControlRange nextRange = new GridControlRange(
                    (navigableRange.Row).Between(navigableRange.Row2, SumRows(navigableRange, currentSelection.Row, currentSelection.Column, deltaY), true),
                    (navigableRange.Column).Between(navigableRange.Column2, SumColumns(navigableRange, currentSelection.Row, currentSelection.Column, 0), true));

                if (grid.SetCursor(nextRange.Row, nextRange.Column) && Grid.CursorRange != null)
                {
                    GridControlRange cursorRange = grid.Adapter.GetMergedRange(Grid.CursorRange);
                    if (cursorRange.Row < navigator.GetFrozenRows())
                        grid.ChangeView(null, 0d);
                    else
                        grid.ScrollIntoView(cursorRange);

                    if (grid.Adapter.IsSelectionEnabled)
                        grid.Select(cursorRange, false, true);
                }
            }
        }

        /// <summary>
        /// SumColumns may return a column just past either edge. The inner loop wraps such a column
        /// to the other end of the next or previous row. For example, with columns 0 to 4 and the
        /// cursor at (2,4), Tab gives (3,0). Cells covered by a merged block that starts in an
        /// earlier row are skipped in the direction of deltaX.
        /// </summary>
        GridControlRange GetNextRange(GridControlRange navigableRange, GridControlRange current, int deltaX, int deltaY)
        {
            var cutoff = false;
            var r = SumRows(navigableRange, current.Row, current.Column, deltaY);
            var c = SumColumns(navigableRange, current.Row, current.Column, deltaX);

            while (r <= navigableRange.Row2 && !cutoff)
            {
                while (c <= navigableRange.Column2 + 1 && !cutoff)
                {
                    // go to the start of the next row
                    if (c > navigableRange.Column2)
                    {
                        c = navigableRange.Column;
                        // Past the last row the row index wraps to 0.
                        r = r + 1 > navigableRange.Row2 ? 0 : r + 1;
                    }
                    // go to the end of the previous row
                    else if (c < navigableRange.Column)
                    {
                        c = navigableRange.Column2;
                        r = r - 1 < 0 ? navigableRange.Row2 : r - 1;
                    }

                    // The loop ends at the first cell that is not the continuation of a merge from
                    // a row above.
                    var mergedRange = Grid.Adapter.GetMergedRange(new GridControlRange(r, c));
                    // go to the next/previous cell after the merged one
                    if (mergedRange.Row < r)
                    {
                        var deltaXSign = Math.Sign(deltaX) > 0 ? mergedRange.Column2 + 1 : mergedRange.Column - 1;
                        c = deltaXSign;
                    }
                    else
                    {
                        cutoff = true;
                    }
                }
            }

            return new GridControlRange(r, c);
        }

        /// <summary>
        /// Moving down removes the top row band, and moving up removes the bottom band, but only if
        /// that band does not intersect the cursor. For example, with rows 2 to 5 and the cursor in
        /// row 5, Shift+Down leaves rows 3 to 5. With the cursor in row 2 the method returns false
        /// and the caller grows the range instead.
        /// </summary>
        bool ReduceSelectionVertically(GridControlRange selection, GridControlRange cursor, int deltaY, out GridControlRange newSelection, out GridControlRange movingCell)
        {
            GridControlRange cursorRow = new GridControlRange(deltaY > 0 ? selection.Row : (selection.Row + selection.RowsCount - 1), selection.Column, 1, selection.ColumnsCount);
            cursorRow = Grid.Adapter.GetMergedRange(cursorRow);
            if (!cursorRow.Intersects(cursor))
            {
                newSelection = selection.SubstractRows(cursorRow);
                // The new edge nearest the moving direction becomes the cell to scroll to.
                movingCell = new GridControlRange(deltaY > 0 ? newSelection.Row : (newSelection.Row + newSelection.RowsCount - 1), -1);
                return true;
            }
            newSelection = null;
            movingCell = null;
            return false;
        }

        /// <summary>
        /// The range grows by one row, downward while it ends before the last row and upward while
        /// it starts below navigableRange.Row. It is widened to merged cells. At an edge both
        /// outputs are null and false is returned.
        /// </summary>
        bool AugmentSelectionVertically(GridControlRange navigableRange, GridControlRange selection, GridControlRange cursor, int deltaY, out GridControlRange newSelection, out GridControlRange movingCell)
        {
            if ((deltaY > 0 && selection.Row + selection.RowsCount < Grid.Adapter.RowsCount) ||
                (deltaY < 0 && selection.Row > navigableRange.Row))
            {
                GridControlRange newRange = new GridControlRange(deltaY > 0 ? selection.Row : selection.Row - 1,
                    selection.Column,
                    selection.RowsCount + 1,
                    selection.ColumnsCount);
                newSelection = Grid.Adapter.GetMergedRange(newRange);
                movingCell = new GridControlRange(deltaY > 0 ? newSelection.Row + Math.Max(0, newSelection.RowsCount - 1) : newSelection.Row, -1);
                return true;
            }
            newSelection = null;
            movingCell = null;
            return false;
        }

        /// <summary>
        /// This is the column counterpart of ReduceSelectionVertically. It drops the left or right
        /// column band when that band does not intersect the cursor.
        /// </summary>
        bool ReduceSelectionHorizontally(GridControlRange selection, GridControlRange cursor, int deltaX, out GridControlRange newSelection, out GridControlRange movingCell)
        {
            var column = deltaX > 0 ? selection.Column : selection.Column + selection.ColumnsCount - 1;
            GridControlRange cursorColumn = new GridControlRange(
                selection.Row,
                column,
                selection.RowsCount, 1);
            cursorColumn = Grid.Adapter.GetMergedRange(cursorColumn);
            if (!cursorColumn.Intersects(cursor))
            {
                newSelection = selection.SubstractColumns(cursorColumn);
                movingCell = new GridControlRange(-1, deltaX > 0 ? newSelection.Column : (newSelection.Column + newSelection.ColumnsCount - 1));
                return true;
            }
            newSelection = null;
            movingCell = null;
            return false;
        }

        /// <summary>
        /// This is the column counterpart of AugmentSelectionVertically. It adds one column on the
        /// side of deltaX, bounded by ColumnsCount and navigableRange.Column.
        /// </summary>
        bool AugmentSelectionHorizontally(GridControlRange navigableRange, GridControlRange selection, GridControlRange cursor, int deltaX, out GridControlRange newSelection, out GridControlRange movingCell)
        {
            if ((deltaX > 0 && selection.Column + selection.ColumnsCount < Grid.Adapter.ColumnsCount) ||
                (deltaX < 0 && selection.Column > navigableRange.Column))
            {
                var column = deltaX > 0 ? selection.Column : selection.Column - 1;
                GridControlRange newRange = new GridControlRange(selection.Row,
                    column,
                    selection.RowsCount,
                    selection.ColumnsCount + 1);
                newSelection = Grid.Adapter.GetMergedRange(newRange);
                movingCell = new GridControlRange(-1, deltaX > 0 ? newSelection.Column + Math.Max(0, newSelection.ColumnsCount - 1) : newSelection.Column);
                return true;
            }
            newSelection = null;
            movingCell = null;
            return false;
        }

        /// <summary>
        /// Each step jumps past the merged block containing the current row in the given column.
        /// Only visible rows use up delta. For example, with rows 3 and 4 merged, row 5 hidden and
        /// row 6 visible, moving +1 from row 3 gives 6. Moving past row 0 or Row2 stops and returns
        /// the last visible row reached.
        /// </summary>
        int SumRows(GridControlRange navigableRange, int row, int column, int delta)
        {
            var startRow = row;
            while (Math.Abs(delta) > 0)
            {
                var mergedRange = Grid.Adapter.GetMergedRange(new GridControlRange(row, column));
                row = Math.Sign(delta) > 0 ? mergedRange.Row2 + 1 : mergedRange.Row - 1;
                if (row < 0 || row > navigableRange.Row2)
                    break;
                if (Grid.Adapter.GetRowInfo(row).IsVisible)
                {
                    delta -= Math.Sign(delta);
                    startRow = row;
                }
            }
            return startRow;
        }

        /// <summary>
        /// This works like SumRows, but running past column 0 or Column2 returns the out-of-range
        /// column (-1 or Column2 + 1) instead of the last visible one. Tab wrapping, Enter's
        /// MoveAcross and Navigate's bounding all rely on that.
        /// </summary>
        int SumColumns(GridControlRange navigableRange, int row, int column, int delta)
        {
            var endColumn = column;
            while (Math.Abs(delta) > 0)
            {
                var mergedRange = Grid.Adapter.GetMergedRange(new GridControlRange(row, column));
                column = Math.Sign(delta) > 0 ? mergedRange.Column2 + 1 : mergedRange.Column - 1;
                if (column < 0 || column > navigableRange.Column2)
                {
                    endColumn = column;
                    break;
                }
                if (Grid.Adapter.GetColumnInfo(column).IsVisible)
                {
                    delta -= Math.Sign(delta);
                    endColumn = column;
                }
            }
            return endColumn;
        }
    }
}
