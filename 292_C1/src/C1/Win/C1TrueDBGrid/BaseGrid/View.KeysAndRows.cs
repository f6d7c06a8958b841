/*
 * Handles committing cell edits, keyboard cell navigation, row and column list upkeep, layout area
 * computation and cell tips for a grid view. Each keyboard move runs in two passes. The
 * parameterless handler calls Grid.c6.c() and then the bool variant with eval true, which only
 * hands the target to Grid.c6. It then passes a CancelEventArgs to Grid.b and, unless Cancel comes
 * back set, reruns with eval false to really move. UpdateLayout derives the caption, frozen,
 * header, footer and data rectangles in a fixed order, then the positions, offsets and scroll bars
 * that depend on them. CommitEdit leaves edit mode through UpdateCell, which validates the editor
 * text and writes it with SetData.
 */
namespace C1.Win.C1TrueDBGrid.BaseGrid
{
    public partial class View
    {
        #region ** AdjustVerticalOffset
        /// <summary>
        /// Resets the vertical offset to 0 whenever no vertical scroll bar is needed, so content is
        /// never left scrolled with no bar to scroll it back; the bar value is set to match.
        /// </summary>
        internal virtual void AdjustVerticalOffset()
        {
            int verticalOffset = 0;
            if (needsVertSB()) { //only compute v offset if sb is displayed
                verticalOffset = GetVerticalOffset();
            }
            SetVerticalOffset(verticalOffset);
            setVBarValue(verticalOffset);
        }

        /// <summary>
        /// Works like AdjustVerticalOffset but for columns; it updates only the offset and leaves
        /// the horizontal bar value alone.
        /// </summary>
        internal virtual void AdjustHorizontalOffset()
        {
            int horizontalOffset = 0;
            if (needsHorzSB())
            { //only compute h offset if sb is displayed
                horizontalOffset = GetHorizontalOffset();
            }
            SetHorizontalOffset(horizontalOffset);
        }
        #endregion
        
        /// <summary>
        /// Writes the pending editor value into the current cell. Returns true when no edit is
        /// pending or when called again during an update; returns false when value-item validation
        /// rejects the text, a handler cancels, or SetData fails, and in that case the editor is
        /// shown again with its text selected. IsUpdatingCell blocks re-entry from the events
        /// raised here.
        /// </summary>
        internal virtual bool UpdateCell()
        {
            bool res = true;
            if (EditPending)
            {
                if (IsUpdatingCell) { //don't allow a recursive update
                    return true;
                }
                IsUpdatingCell = true;
                // The text is read before any event runs and is what the value-item check tests.
                string text = Editor.GetText();
                Editor.GetValue().ToString();

                C1DisplayColumn dc = Columns[CurrentCol];
                BeforeColUpdateEventArgs ceve = new BeforeColUpdateEventArgs(CurrentCol, GetData(CurrentRow, dc), dc);
                object value = ceve.OldValue;

                // With Validate on and a non-empty value list, text missing from the list causes
                // Grid.e to be called; the check then runs again, so the text is accepted if the
                // list contains it by that point.
                if (dc.y.ValueItems.Validate)
                {
                    if (dc.y.ValueItems.Values.Count > 0 && !this.ContainsValueItem(dc, text))
                    {
                        ColEventArgs ev = new ColEventArgs(CurrentCol, dc);
                        Grid.e(ev);
                        if (!this.ContainsValueItem(dc, text))
                        {
                            ceve.Cancel = true;
                            res = false;
                        }
                    }
                }

                // res is cleared before the event so that a cancel coming from it leaves the
                // update failed and the editor shown again below.
                if (!ceve.Cancel)
                {
                    res = false;
                    Grid.a(ceve); //BeforeColUpdate
                }

                if (!ceve.Cancel)
                {
                    // The comparison is by reference: a new object assigned to OldValue by a
                    // handler is written as is. Otherwise the editor value is used only while
                    // editing and only when Grid.sw.c is the same object as dc.y.
                    if (value != ceve.OldValue)
                    {
                        value = ceve.OldValue;
                    }
                    else if (IsEditing && Grid.sw != null && Grid.sw.c == dc.y)
                    {
                        // With EditMaskUpdate and a non-empty mask the masked text is stored with
                        // each underscore turned into a space, so "12__" is stored as "12  ".
                        if (dc.y.EditMaskUpdate && dc.y.EditMask.Length > 0)
                        {
                            value = Editor.GetText().Replace("_", " ");
                        }
                        else
                        {
                            value = Editor.GetValue();
                        }
                    }
                    Grid.qw = false;
                    // Grid.qw is cleared before writing, and the SetData result becomes the
                    // method's result.
                    res = SetData(CurrentRow, dc, value);

                    // Only a successful write clears Grid.sw and calls Grid.a with ColEventArgs
                    // for the column.
                    if (res)
                    {
                        Grid.sw = null;
                        Grid.a(new ColEventArgs(CurrentCol, dc));
                    }
                }

                // On any failure the editor is kept visible, focused and fully selected so the
                // value can be corrected at once.
                if (!res)
                {
                    Editor.Show();
                    Editor.Focus();
                    Editor.SelectAll2();
                }
                IsUpdatingCell = false;
            }
            return res;
        }

        /// <summary>
        /// Base version always allows leaving edit mode; overrides may refuse, which CommitEdit
        /// honours unless its second argument forces the exit.
        /// </summary>
        protected internal virtual bool ShouldExit()
        {
            return true;
        }

        /// <summary>
        /// Commits with a focus move to the grid and without forcing past ShouldExit.
        /// </summary>
        protected internal virtual bool ExitEdit()
        {
            return CommitEdit(true, false);
        }

        /// <summary>
        /// A_0 asks for focus to move to the grid; A_1 bypasses a false ShouldExit. Returns true
        /// without doing anything when exit is blocked or refused, returns false when the editor
        /// still holds focus afterwards, and otherwise returns the UpdateCell result.
        /// </summary>
        internal bool CommitEdit(bool A_0, bool A_1 = false)
        {
            if (IsExitBlocked)
            {
                return true;
            }
            if (!ShouldExit() && !A_1)
            {
                return true;
            }
            bool flag = true;
            bool wasEditing = IsEditing;
            bool first = EditPending;
            if (IsEditing)
            {
                // With a pending edit, focus is first moved to the grid; if the editor still
                // reports focus after that, the commit is given up and editing state is left as it
                // was.
                if (first)
                {
                    if (A_0 && Grid.ContainsFocus)
                    {
                        Grid.Focus();
                    }
                    if (A_0 && Editor.IsFocused())
                    {
                        IsEditing = wasEditing;
                        return false;
                    }
                }
                flag = UpdateCell();
                if (flag)
                {
                    // In floating-editor mode Grid.h is called only when an edit was pending; in
                    // the other modes it is called after any successful update. It is skipped
                    // while an update is running or n() returns true.
                    if (MarqueeMode == MarqueeEnum.FloatingEditor & first || MarqueeMode != MarqueeEnum.FloatingEditor)
                    {
                        if (!IsUpdatingCell && !n())
                        {
                            Grid.h(new ColEventArgs(CurrentCol, Columns[CurrentCol]));
                        }
                    }
                    // Edit mode ends only after UpdateCell succeeded; on failure IsEditing stays
                    // set and the editor stays open.
                    IsEditing = false;
                    if (MarqueeMode != MarqueeEnum.FloatingEditor)
                    {
                        InvalidateCurrentCell();
                    }
                }
            }
            // An open drop-down is closed through cl() whether or not the update succeeded.
            if (IsComboDropped)
            {
                cl();
            }
            if (flag)
            {
                if (A_0 && Grid.ContainsFocus)
                {
                    Grid.Focus();
                }
                if (Editor != null)
                {
                    // Outside floating-editor mode an editor that keeps focus aborts the commit
                    // with false, so the editor is not hidden under the user.
                    if (Editor.IsFocused() && MarqueeMode != MarqueeEnum.FloatingEditor)
                    {
                        IsEditing = wasEditing;
                        return false;
                    }
                    // The editor is hidden, passed to d, and the style cache of the current cell
                    // is cleared.
                    Editor.Hide();
                    d(Editor);
                    ClearSellaRexCache(CurrentRow, CurrentCol);
                }
            }
            return flag;
        }

        /// <summary>
        /// UpdateLayout calls this while editing, so the editor follows its cell after any size or
        /// scroll change.
        /// </summary>
        protected internal virtual void RepositionEditor()
        {
            if (IsEditing)
            {
                System.Drawing.Rectangle r = GetEditorBounds();
                Editor.UpdateBounds(r);
            }
        }

        /// <summary>
        /// Uses b3() only when the cursor cell is on screen: in a frozen column or at or right of
        /// the left column, not past the right column, and between the top and bottom rows. For
        /// example with FrozenIndex 1 and left column 4, cursor column 2 fails both tests.
        /// Off-screen cells get an empty rectangle at the origin with only the row height set.
        /// </summary>
        internal System.Drawing.Rectangle GetEditorBounds()
        {
            System.Drawing.Rectangle result = System.Drawing.Rectangle.Empty;
            if (CursorCell.X <= FrozenIndex || CursorCell.X >= GetLeftColIndex())
            {
                if (CursorCell.X <= GetRightCol() && CursorCell.Y >= GetTopRow() && CursorCell.Y <= GetBottomRow())
                {
                    result = b3();
                    return result;
                }
            }
            result.Height = GetRowHeight(CurrentRow);
            return result;
        }

        /// <summary>
        /// Reads the live Shift state, so it must run before the current cell moves. With Extended
        /// multi-select and Shift held it anchors at the current cell when Grid.bw.b() is true,
        /// adds the target cell, confirms and returns true; otherwise it resets the selection and
        /// returns false.
        /// </summary>
        internal bool ExtendSelection2(int row, int col)
        {
            System.Windows.Forms.Keys keyMod = System.Windows.Forms.Control.ModifierKeys;
            if (Grid.c3 == MultiSelectEnum.Extended && (keyMod & System.Windows.Forms.Keys.Shift) != 0)
            {
                SaveSelectionState(false);
                if (Grid.bw.b())
                {
                    Grid.bw.a(this, CurrentRow, CurrentCol);
                }
                Grid.bw.a(this, row, col);
                ConfirmSelection();
                return true;
            }
            ResetSelectionState();
            return false;
        }

        /// <summary>
        /// While the drop-down is open the key goes to it instead; callers then return false so the
        /// cell does not move and no cancelable event is raised.
        /// </summary>
        internal virtual bool ComboPassThru(System.Windows.Forms.Keys key)
        {
            if (IsComboDropped)
            {
                IsComboPending = EditActive = true;
                getDropDown().a(key);
                return true;
            }
            return false;
        }

        #region KeyDown
        /// <summary>
        /// Down arrow; see the overview for the two-pass pattern.
        /// </summary>
        internal virtual void KeyDown()
        {
            Grid.c6.c();
            // The eval pass only records the target; nothing is moved yet.
            bool res = KeyDown(true);
            if (res)
            {
                CancelEventArgs ea = new CancelEventArgs();
                // A handler setting Cancel stops the move, leaving the current cell unchanged.
                Grid.b(ea);
                if (ea.Cancel)
                    return;
                KeyDown(false);
            }
        }

        /// <summary>
        /// Returns true when a visible row exists below the current one, in both passes.
        /// </summary>
        internal virtual bool KeyDown(bool eval)
        {
            if (ComboPassThru(System.Windows.Forms.Keys.Down))
            {
                return false;
            }
            // Nothing below the last row; FindVisibleRow skips hidden rows and returns a negative
            // value when none is left.
            if (CurrentRow < MaxRows - 1)
            {
                int nextRow = FindVisibleRow(CurrentRow + 1);
                if (nextRow < 0)
                {
                    return false;
                }
                if (eval)
                {
                    Grid.c6.a(Grid.rx.IndexOf(this), nextRow, CurrentCol);
                }
                else
                {
                    // Scrolls one row when the target is the partly shown bottom row or lies below
                    // the bottom. With rows 10 to 19 on screen and row 19 partial, moving from 18
                    // to 19 makes NextRow(10, 1) the top row.
                    if (nextRow == GetBottomRow() && this.PartialRow(nextRow))
                    {
                        SetTopRow(NextRow(GetTopRow(), 1));
                    }
                    else if (nextRow > GetBottomRow())
                    {
                        SetTopRow(NextRow(GetTopRow(), 1));
                    }
                    // Selection is extended before SetCurrentRow so the anchor is still the old
                    // current cell.
                    ExtendSelection2(nextRow, CurrentCol);
                    SetCurrentRow(nextRow, false);
                    // Grid.a is called only when SetCurrentRow actually took the new row.
                    if (CurrentRow == nextRow)
                    {
                        Grid.a(nextRow, false, false);
                    }
                }
                return true;
            }
            return false;
        }
        #endregion

        #region KeyUp
        /// <summary>
        /// Up arrow, using the same two-pass pattern as KeyDown.
        /// </summary>
        internal virtual void keyUp()
        {
            Grid.c6.c();
            bool res = keyUp(true);
            if (res)
            {
                CancelEventArgs ea = new CancelEventArgs();
                Grid.b(ea);
                if (ea.Cancel)
                {
                    return;
                }
                keyUp(false);
            }
        }

        /// <summary>
        /// Targets the nearest visible row above; unlike KeyDown no scrolling is done here before
        /// SetCurrentRow.
        /// </summary>
        internal virtual bool keyUp(bool eval)
        {
            if (ComboPassThru(System.Windows.Forms.Keys.Up))
            {
                return false;
            }
            int nextRow = FindPrevVisibleRow(CurrentRow - 1);
            if (nextRow >= 0)
            {
                if (eval)
                {
                    Grid.c6.a(Grid.rx.IndexOf(this), nextRow, CurrentCol);
                }
                else
                {
                    ExtendSelection2(nextRow, CurrentCol);
                    SetCurrentRow(nextRow, false);
                    if (CurrentRow == nextRow)
                    {
                        Grid.a(nextRow, false, false);
                    }
                }
                return true;
            }
            return false;
        }
        #endregion

        #region keyleft
        /// <summary>
        /// key carries the typed character; a tab character changes how selection is handled in the
        /// move pass.
        /// </summary>
        internal virtual void keyLeft(char key)
        {
            Grid.c6.c();
            bool res = keyLeft(key, true);
            if (res)
            {
                CancelEventArgs ea = new CancelEventArgs();
                Grid.b(ea);
                if (ea.Cancel)
                {
                    return;
                }
                keyLeft(key, false);
            }
        }

        /// <summary>
        /// Plain left arrow, passing the null character so the move extends the selection like any
        /// arrow key.
        /// </summary>
        internal virtual void keyLeft()
        {
            keyLeft('\0');
        }

        /// <summary>
        /// Moves to the previous focusable column. At the first one it wraps to the last focusable
        /// column of the view returned by Grid.ru.f(this), or, when there is none, to the previous
        /// row through Grid.ru.t() if Grid.c0 is set and the current row is not 0.
        /// </summary>
        internal virtual bool keyLeft(char key, bool eval)
        {
            int currentColumn = PrevFocusColumn(CurrentCol - 1);
            if (currentColumn < 0)
            {
                if (eval)
                {
                    Grid.c6.a(CurrentRow);
                }
                View rowSplit = Grid.ru.f(this);
                // Add-new rows are kept in step: leaving from the add-new row puts the other view
                // on its last row, and if the other view sits on its add-new row it is aligned
                // with this row.
                if (!eval && rowSplit != null)
                {
                    if (IsAddNewRowIndex(CurrentRow))
                    {
                        rowSplit.SetCurrentRow(rowSplit.MaxRows - 1, false);
                    }
                    else if (rowSplit.IsAddNewRowIndex(rowSplit.CurrentRow))
                    {
                        rowSplit.SetCurrentRow(CurrentRow, false);
                    }
                }
                if (rowSplit == null)
                {
                    if (!Grid.c0 || CurrentRow == 0)
                    {
                        return false;
                    }
                }
                // row stays -1 when the wrap stays on the same row and holds CurrentRow - 1 when
                // it wraps to the previous row.
                int row = -1;
                if (rowSplit == null)
                {
                    rowSplit = Grid.ru.t();
                    if (rowSplit == null)
                    {
                        return false;
                    }
                    if (eval)
                    {
                        Grid.c6.a(CurrentRow - 1);
                    }
                    else
                    {
                        row = CurrentRow - 1;
                    }
                }
                if (rowSplit != null)
                {
                    if (eval)
                    {
                        // The eval pass records the target view's index and its last focusable
                        // column.
                        Grid.c6.ale(Grid.rx.IndexOf(rowSplit));
                        Grid.c6.c(rowSplit.PrevFocusColumn(rowSplit.MaxCols - 1));
                    }
                    else
                    {
                        Grid.ru.e(rowSplit);
                        InvalidateCurrentCell();
                        if (row != -1)
                        {
                            rowSplit.MoveCurrentCellTo(row, rowSplit.PrevFocusColumn(rowSplit.MaxCols - 1));
                        }
                        else
                        {
                            int cols = rowSplit.MaxCols;
                            // NotifyRowColChange is called directly when the target view is
                            // already on the destination column, before MoveToColumn2 runs.
                            if (rowSplit.CurrentCol == rowSplit.PrevFocusColumn(cols - 1))
                            {
                                NotifyRowColChange(rowSplit.CurrentRow, rowSplit.CurrentCol);
                            }
                            rowSplit.MoveToColumn2(rowSplit.PrevFocusColumn(cols - 1), true);
                        }
                        rowSplit.InvalidateCurrentCell();
                        // The target view's editor is offered for display after it takes the
                        // current cell.
                        rowSplit.MaybeShowEditor(false);
                    }
                    return true;
                }
            }
            if (currentColumn >= 0)
            {
                if (eval)
                {
                    Grid.c6.a(Grid.rx.IndexOf(this), CurrentRow, currentColumn);
                }
                else
                {
                    // Tab moves never extend the selection, even while Shift is held; arrow moves
                    // do.
                    if (key != '\t')
                    {
                        ExtendSelection2(CurrentRow, currentColumn);
                    }
                    MoveToColumn2(currentColumn, true);
                }
                return true;
            }
            return false;
        }
        #endregion

        #region keyright
        internal virtual void keyRight()
        {
            Grid.c6.c();
            bool res = keyRight(true);
            if (res)
            {
                CancelEventArgs ea = new CancelEventArgs();
                Grid.b(ea);
                if (ea.Cancel)
                {
                    return;
                }
                keyRight(false);
            }
        }

        /// <summary>
        /// Moves to the next focusable column, scrolling when it lies right of the visible range,
        /// and wraps to the next view or the next row at the end, mirroring keyLeft.
        /// </summary>
        internal virtual bool keyRight(bool eval)
        {
            int nextColumn = nextFocusColumn(CurrentCol + 1);
            if (nextColumn > GetRightCol())
            {
                if (!eval)
                {
                    if (GetRightCol() == FindPrevVisibleColumn(MaxCols - 1))
                    {
                        ScrollToRightColumn(GetRightCol());
                    }
                    else
                    {
                        SetLeftColumn(FindVisibleColumn(GetLeftColIndex() + 1));
                    }
                }
            }
            else if (nextColumn < 0)
            {
                if (eval)
                {
                    Grid.c6.a(CurrentRow);
                }
                 
                // Wrapping needs a view from Grid.ru.b(this), or else Grid.c0 set and a row below
                // the current one.
                View next = Grid.ru.b(this);
                if (next == null)
                {
                    if (!Grid.c0 || CurrentRow == MaxRows - 1)
                    {
                        return false;
                    }
                }
                if (!eval && next != null)
                {
                    if (IsAddNewRowIndex(CurrentRow))
                    {
                        next.SetCurrentRow(next.MaxRows - 1, false);
                    }
                    else if (next.IsAddNewRowIndex(next.CurrentRow))
                    {
                        next.SetCurrentRow(CurrentRow, false);
                    }
                }
                int row = -1;
                if (next == null)
                {
                    next = Grid.ru.k();
                    if (next == null)
                    {
                        return false;
                    }
                    if (eval)
                    {
                        Grid.c6.a(CurrentRow + 1);
                    }
                    else if (Grid != null && IsAddNewRowIndex(CurrentRow + 1))
                    {
                        if (!ExitEdit())
                        {
                            return false;
                        }
                        Grid.ru.z();
                    }
                    else
                    {
                        row = CurrentRow + 1;
                    }
                }
                if (next != null)
                {
                    if (eval)
                    {
                        Grid.c6.ale(Grid.rx.IndexOf(next));
                        Grid.c6.c(next.nextFocusColumn(0));
                    }
                    else
                    {
                        // A false result from Grid.ru.e stops the move after the eval pass has
                        // already recorded it.
                        if (!Grid.ru.e(next))
                        {
                            return false;
                        }
                        InvalidateCurrentCell();
                        if (row != -1)
                        {
                            // A target row one past the target view's bottom row moves the top row
                            // down by one so the row comes into view.
                            if (row == next.GetBottomRow() + 1)
                            {
                                SetTopRow(next.GetTopRow() + 1);
                            }
                            next.MoveCurrentCellTo(row, next.nextFocusColumn(0));
                        }
                        else
                        {
                            if (next.CurrentCol == next.nextFocusColumn(0))
                            {
                                NotifyRowColChange(next.CurrentRow, next.CurrentCol);
                            }
                            // When the target view is this one and not on its add-new row, the
                            // edit is closed and the current cell set again in place instead of
                            // moving to the first column.
                            if (!next.IsAddNewRowIndex(next.CurrentRow) && next == this)
                            {
                                next.ExitEdit();
                                next.MoveCurrentCellTo(next.CurrentRow, next.CurrentCol);
                            }
                            else
                            {
                                next.MoveToColumn2(next.nextFocusColumn(0), true);
                            }
                        }
                        next.InvalidateCurrentCell();
                        next.MaybeShowEditor(false);
                    }
                    return true;
                }
            }
            if (nextColumn >= 0)
            {
                if (eval)
                {
                    Grid.c6.a(Grid.rx.IndexOf(this), CurrentRow, nextColumn);
                }
                else
                {
                    ExtendSelection2(CurrentRow, nextColumn);
                    MoveToColumn2(nextColumn, true);
                }
                return true;
            }
            return false;
        }
        #endregion

        #region keypgdown
        internal virtual void keyPgDown()
        {
            Grid.c6.c();
            bool res = keyPgDown(true);
            if (res)
            {
                CancelEventArgs ea = new CancelEventArgs();
                Grid.b(ea);
                if (ea.Cancel)
                {
                    return;
                }
                keyPgDown(false);
            }
        }

        /// <summary>
        /// Pages down. Returns false at the last row or when an open drop-down takes the key.
        /// </summary>
        internal virtual bool keyPgDown(bool eval)
        {
            if (ComboPassThru(System.Windows.Forms.Keys.Next))
            {
                return false;
            }
            if (CurrentRow >= MaxRows - 1)
            {
                return false;
            }
            // The target is the bottom row, or the row above it when the bottom row is only partly
            // shown.
            int rowToFocus = GetBottomRow();
            if (this.PartialRow(rowToFocus))
            {
                rowToFocus = NextRow(rowToFocus, -1);
            }
            // Already on that row means paging: it becomes the top row and the new bottom row,
            // less any partial row, becomes the target. This SetTopRow runs in the eval pass as
            // well.
            if (CurrentRow == rowToFocus)
            {
                SetTopRow(rowToFocus);
                rowToFocus = GetBottomRow();
                if (this.PartialRow(rowToFocus))
                {
                    rowToFocus = NextRow(rowToFocus, -1);
                }
            }
            if (eval)
            {
                Grid.c6.a(Grid.rx.IndexOf(this), rowToFocus, CurrentCol);
            }
            else
            {
                ExtendSelection2(rowToFocus, CurrentCol);
                SetCurrentRow(rowToFocus, false);
            }
            return true;
        }
        #endregion

        #region keypgup
        internal virtual void keyPgUp()
        {
            Grid.c6.c();
            bool res = keyPgUp(true);
            if (res)
            {
                CancelEventArgs ea = new CancelEventArgs();
                Grid.b(ea);
                if (ea.Cancel)
                {
                    return;
                }
                keyPgUp(false);
            }
        }

        /// <summary>
        /// Pages up to the top row, returning false at row 0 or when an open drop-down takes the
        /// key.
        /// </summary>
        internal virtual bool keyPgUp(bool eval)
        {
            if (ComboPassThru(System.Windows.Forms.Keys.Prior))
            {
                return false;
            }
            if (CurrentRow <= 0)
            {
                return false;
            }
            int topRow = GetTopRow();
            // Already on the top row means paging: AdjustBottomRow(topRow) is called and the new
            // top row read back; a partly shown top row other than row 0 is scrolled into view.
            if (CurrentRow == topRow)
            {
                AdjustBottomRow(topRow);
                topRow = GetTopRow();
                if (this.PartialRow(topRow) && topRow != 0)
                {
                    ScrollRowIntoView(topRow, false);
                }
            }
            if (eval)
            {
                Grid.c6.a(Grid.rx.IndexOf(this), topRow, CurrentCol);
            }
            else
            {
                ExtendSelection2(topRow, CurrentCol);
                SetCurrentRow(topRow, false);
            }
            return true;
        }
        #endregion

        #region keyhome
        internal virtual void keyHome()
        {
            Grid.c6.c();
            bool res = keyHome(true);
            if (res)
            {
                CancelEventArgs ea = new CancelEventArgs();
                Grid.b(ea);
                if (ea.Cancel)
                {
                    return;
                }
                keyHome(false);
            }
        }

        /// <summary>
        /// Returns false when already on the first visible column, so no cancelable event is raised
        /// for a move that would do nothing.
        /// </summary>
        internal virtual bool keyHome(bool eval)
        {
            int col = FindVisibleColumn(0);
            if (col != CurrentCol)
            {
                if (eval)
                {
                    Grid.c6.a(Grid.rx.IndexOf(this), CurrentRow, col);
                }
                else
                {
                    MoveToColumn2(col, true);
                }
                return true;
            }
            return false;
        }
        #endregion

        #region keyend
        internal virtual void keyEnd()
        {
            Grid.c6.c();
            bool res = keyEnd(true);
            if (res)
            {
                CancelEventArgs ea = new CancelEventArgs();
                Grid.b(ea);
                if (ea.Cancel)
                {
                    return;
                }
                keyEnd(false);
            }
        }

        /// <summary>
        /// Targets the last visible column; returns false when already there.
        /// </summary>
        internal virtual bool keyEnd(bool eval)
        {
            int col = FindPrevVisibleColumn(MaxCols - 1);
            if (col != CurrentCol)
            {
                if (eval)
                {
                    Grid.c6.a(Grid.rx.IndexOf(this), CurrentRow, col);
                }
                else
                {
                    MoveToColumn2(col, true);
                }
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Every display column made by InitializeColumns comes from here, so an override can
        /// supply another column type.
        /// </summary>
        internal virtual C1DisplayColumn CreateDisplayColumn(C1DataColumn datcol)
        {
            C1DisplayColumn column = new C1DisplayColumn(this, datcol);
            return column;
        }
        
        /// <summary>
        /// IsInitializingColumns makes UpdateLayout return early while the list is rebuilt. Old
        /// display columns are disposed, and only data columns with Level 0 get a new one.
        /// Visibility comes from datacol.ao.b() when ao.e() is true and is on otherwise. Offset,
        /// cached edge columns and current column are then reset.
        /// </summary>
        internal virtual void InitializeColumns(C1DataColumnCollection gridCols)
        {
            IsInitializingColumns = true;
            foreach (C1DisplayColumn dis in Columns)
            {
                dis.Dispose();
            }
            Columns.Clear();
            if (gridCols != null)
            {
                for (int i = 0; i < gridCols.Count; i++)
                {
                    C1DataColumn datacol = gridCols[i];
                    if (datacol.Level == 0)
                    {
                        C1DisplayColumn column = CreateDisplayColumn(datacol);
                        if (datacol.ao.e())
                        {
                          column.Visible = datacol.ao.b();
                        }
                        else
                        {
                            column.Visible = true;
                        }
                        Columns.a(column);
                    }
                }
            }
            HorizontalOffset = 0;
            CachedLeftCol = CachedRightCol = -1;
            CurrentCol = 0;
            IsInitializingColumns = false;
        }
        
        /// <summary>
        /// Removes every display column whose data column is not level 0, walking backwards so
        /// RemoveAt keeps the remaining indexes valid. Each one is kept in Grid.da under DataField
        /// plus Level, for example "Name1", replacing an older entry with that key.
        /// </summary>
        internal virtual void ChangeDataView()
        {
            IsChangingDataView = true;
            for (int i = Columns.Count - 1; i >= 0; i--)
            {
                C1DisplayColumn ColToRemove = Columns[i];
                C1DataColumn DatCol2 = ColToRemove.DataColumn;
                if (DatCol2.Level != 0)
                {
                    if (Grid.da == null)
                    {
                        Grid.da = new System.Collections.Hashtable();
                    }
                    string key = DatCol2.DataField + DatCol2.Level.ToString();
                    if (Grid.da.ContainsKey(key))
                    {
                        Grid.da[key] = ColToRemove;
                    }
                    else
                    {
                        Grid.da.Add(key, ColToRemove);
                    }
                    Columns.RemoveAt(i);
                }
            }
            // The current column is reset to the last column when visible, else the nearest
            // visible one before it; with no columns left the argument is -1.
            CurrentCol = FindVisibleColumn(Columns.Count - 1);
            if (CurrentCol < 0)
            {
                CurrentCol = FindPrevVisibleColumn(Columns.Count - 1);
            }
            IsChangingDataView = false;
        }

        /// <summary>
        /// When the current row becomes hidden the cursor moves to the next visible row below, or
        /// else the nearest above. Row caches and positions are rebuilt before SetCurrentRow so it
        /// works against the new layout.
        /// </summary>
        protected internal virtual void RowVisibilityChanged(ViewRow vr)
        {
            if (Rows[CurrentRow] == vr && vr.Visible == false)
            {
                int rowToMoveTo = FindVisibleRow(CurrentRow + 1);
                if (rowToMoveTo < 0)
                {
                    rowToMoveTo = FindPrevVisibleRow(CurrentRow - 1);
                }
                ResetTopBottomRow();
                ComputeRowPositions();
                if (rowToMoveTo >= 0)
                {
                    SetCurrentRow(rowToMoveTo, false);
                }
            }
            UpdateLayout(false);
            InvalidateDataArea();
        }
        
        /// <summary>
        /// Inserts an empty ViewRow at newrow and lays out again.
        /// </summary>
        protected internal virtual void AddRow(int newrow)
        {
            ViewRow row = new ViewRow();
            Rows.a(newrow, row);
            UpdateLayout(false);
            InvalidateHost();
        }
        
        /// <summary>
        /// On the last row, when Grid.bv holds exactly one item, Grid.bv.a(false, true) is called;
        /// in floating-editor mode the editor is offered again when Grid.a3() is true.
        /// </summary>
        protected internal virtual void DeleteRows()
        {
            bool isLastRow = CurrentRow == MaxRows - 1;
            bool isEditing = Grid.a3();

            if (isLastRow && Grid.bv.Count == 1)
            {
                Grid.bv.a(false, true);
            }

            if (isEditing && MarqueeMode == MarqueeEnum.FloatingEditor)
            {
                MaybeShowEditor(false);
            }
        }

        /// <summary>
        /// The row's cached style is dropped before indexes shift. An index past the end removes
        /// nothing but still relayouts. A scrolled view whose bottom row is now the last row is
        /// pulled up with AdjustBottomRow.
        /// </summary>
        internal virtual void RemoveRow(int row)
        {
            ForgetRowStyle(row);
            int rows = Rows.Count;
            if (row < rows)
            {
                Rows.RemoveAt(row);
            }
            UpdateLayout(false);
            if (GetTopRow() != 0 && GetBottomRow() == MaxRows - 1)
            {
                AdjustBottomRow();
            }
            InvalidateHost();
        }
        
        /// <summary>
        /// All style caches are cleared because moving a row shifts the index of every row between
        /// the two positions; the same ViewRow object is reinserted.
        /// </summary>
        protected internal virtual void MoveRow(int oldrow, int newrow)
        {
            ClearAllStyleCaches();
            ViewRow row = Rows[oldrow];
            Rows.RemoveAt(oldrow);
            Rows.a(newrow, row);
            UpdateLayout(false);
            InvalidateHost();
        }
        
        internal virtual void ClearRowCaches()
        {
            RowCache.Clear();
        }

        /// <summary>
        /// Returns A_0 when Grid.sk exists and Grid.sk.h() is greater than it, else -1; with h() of
        /// 5, 4 gives 4 and 5 gives -1.
        /// </summary>
        internal int ValidRowIndex(int A_0)
        {
            if (Grid.sk != null && Grid.sk.h() > A_0)
            {
                return A_0;
            }
            return -1;
        }

        /// <summary>
        /// Per-row caches and each column's aq are cleared. A new list replaces Rows only when
        /// nRows is positive; with 0 the old list is cleared and reused. With AllowAddNew one extra
        /// row follows, so nRows 3 gives 4 rows with the add-new row at index 3.
        /// </summary>
        internal virtual void InitializeRows(int nRows)
        {
            ClearRowCaches();
            if (Columns != null)
            {
                for (int j = 0; j < Columns.Count; j++)
                {
                    Columns[j].aq.Clear();
                }
            }
            if (Rows != null)
            {
                Rows.Clear();
            }
            if (nRows > 0)
            {
                Rows = new ViewRowList(this);
                for (int i = 0; i < nRows; i++)
                {
                    ViewRow row = new ViewRow();
                    Rows.b(row);
                }
            }
            if (AllowAddNew)
            {
                ViewRow row = new ViewRow();
                Rows.b(row);
            }
            RequiredContentHeight = 0;
            ResetTopBottomRow();
            CurrentRow = 0;
            if (VerticalScrollBar != null)
            {
                VerticalScrollBar.Value = VerticalScrollBar.Minimum;
            }
        }
        
        /// <summary>
        /// Looks the data column up in the display column list, invalidates its heading and cells,
        /// and clears the style cache of every row for that column.
        /// </summary>
        internal void RefreshColumn(C1DataColumn A_0)
        {
            int col = Columns.IndexOf(A_0);
            
            InvalidateColumnHeading(col);
            InvalidateColumn(col);
            
            for (int i = 0; i < Rows.Count; i++)
            {
                ClearSellaRexCache(i, col);
            }
        }
        
        /// <summary>
        /// An index at or past the row count is appended as a new row; any other index is
        /// repainted.
        /// </summary>
        internal void RefreshOrAddRow(int A_0)
        {
            if (A_0 >= Rows.Count)
            {
                AddRow(A_0);
            }
            else
            {
                RefreshRow(A_0);
            }
        }

        #region RefreshRow
        internal virtual void RefreshVisibleRow(int row)
        {
            RefreshRow(row);
        }

        /// <summary>
        /// Only rows between the top and bottom rows are repainted: frozen columns 0 through
        /// FrozenIndex first, then the scrolled visible range, skipping hidden columns, then the
        /// record selector.
        /// </summary>
        internal virtual void RefreshRow(int row)
        {
            ForgetRowStyle(row);
            if (row >= GetTopRow() && row <= GetBottomRow())
            {

                if (FrozenIndex > -1)
                {
                    for (int i = 0; i <= FrozenIndex; i++)
                    {
                        C1DisplayColumn col = Columns[i];
                        if (col != null && col.Visible == true)
                        {
                            System.Drawing.Rectangle r = GetCellRect(row, i);
                            InvalidateRect(r);
                        }
                    }
                }

                for (int i = GetLeftColIndex(); i <= GetRightCol(); i++)
                {
                    C1DisplayColumn col = Columns[i];
                    if (col != null && col.Visible == true)
                    {
                        System.Drawing.Rectangle r = GetCellRect(row, i);
                        InvalidateRect(r);
                    }
                }
                RefreshRecordSelector(row);
            }
        } 
        #endregion

        internal virtual void DirtyRecordSelector(int row)
        {
            RefreshRecordSelector(row);
        }
        
        /// <summary>
        /// Repaints only when IsOverlayActive is set and the row is on screen.
        /// </summary>
        internal void RefreshRecordSelector(int A_0)
        {
            if (IsOverlayActive && A_0 >= GetTopRow() && A_0 <= GetBottomRow())
            {
                System.Drawing.Rectangle r = GetRecordSelectorRect(A_0);
                InvalidateRect(r);
            }
        }
        
        internal void RefreshCurrentCell()
        {
            InvalidateCell(CurrentRow, CurrentCol);
        }

        internal void RefreshCell(C1DataColumn A_0)
        {
            RefreshColumn(CurrentRow, A_0);          
        }
        
        /// <summary>
        /// Invalidates only when both the row and the column are on screen; frozen columns outside
        /// the left to right range are not invalidated here.
        /// </summary>
        internal void RefreshColumn(int A_0, C1DataColumn A_1)
        {
            if (A_0 >= GetTopRow() && A_0 <= GetBottomRow())
            {
                int col = Columns.IndexOf(A_1);
                if (col >= GetLeftColIndex() && col <= GetRightCol())
                {
                    InvalidateCell(A_0, col);
                }
            }
        }
        
        /// <summary>
        /// Sets Width to -1 on each row's yl.
        /// </summary>
        internal void ResetCellWidths()
        {
            for (int j = 0; j < Rows.Count; j++)
            {
                Rows[j].yl.Width = -1;
            }
        }
        
        /// <summary>
        /// Splits the client area: the caption height comes off the top, and a frozen strip Inset
        /// wide is placed after the status width, or at the right in right-to-left. For example
        /// with client X 0 and width 500, StatusWidth 20 and Inset 100, left-to-right gives
        /// FrozenArea X 20 width 100 and DataArea X 120 width 380.
        /// </summary>
        internal virtual void ComputeRectAreas()
        {
            DataArea = HeaderArea = ClientArea;
            if (Caption.Length != 0)
            {
                DataArea.Y += CaptionHeight;
                DataArea.Height -= CaptionHeight;
            }
            if (FrozenIndex > -1)
            {
                FrozenArea = DataArea;
                if (!IsRTL)
                {
                    FrozenArea.X += StatusWidth;
                }
                else
                {
                    FrozenArea.X = ClientArea.Right - StatusWidth - Inset;
                }
                FrozenArea.Width = Inset;
            }
            if (!IsRTL)
            {
                DataArea.X += Inset;
            }
            if (!IsRTL)
            {
                DataArea.X += StatusWidth;
                DataArea.Width -= StatusWidth + Inset;
            }
            else
            {
                // Right-to-left moves the data area past a visible vertical bar on the left and
                // ends it before the status and frozen strips; with a 17 pixel bar in the example
                // above, X is 17 and width 363.
                DataArea.X += VerticalScrollBar.Visibility ? VerticalScrollBar.Width : 0;
                DataArea.Width = ClientArea.Right - StatusWidth - Inset - DataArea.X;
            }
        }
        
        /// <summary>
        /// Takes HeaderHeight off the top of the data area, and off the frozen strip too, whose
        /// header part is stored in FrozenBounds.
        /// </summary>
        internal virtual void ComputeColHeaderArea()
        {
            HeaderArea = DataArea;
            if (HasColumnHeaders)
            {
                if (FrozenIndex > -1)
                {
                    FrozenBounds = FrozenArea;
                    FrozenBounds.Height = HeaderHeight;
                    FrozenBounds.Width = Inset;
                    FrozenArea.Y += HeaderHeight;
                    FrozenArea.Height -= HeaderHeight;
                }
                HeaderArea.Height = HeaderHeight;
                DataArea.Y += HeaderHeight;
                DataArea.Height -= HeaderHeight;
            }
        }
        
        /// <summary>
        /// The footer is FooterHeight + 1 tall and starts FooterHeight above the data bottom, so
        /// the data area shrinks by only FooterHeight. With DataArea Y 30 and height 200,
        /// FooterHeight 20 gives footer Y 210 height 21 and data height 180.
        /// </summary>
        internal virtual void ComputeColFooterArea()
        {
            FooterArea = DataArea;
            if (HasFooter)
            {
                if (FrozenIndex > -1)
                {
                    ColumnRect = FrozenArea;
                    ColumnRect.Height = FooterHeight + 1; // border
                    ColumnRect.Y = DataArea.Bottom - FooterHeight;
                    FrozenArea.Height -= ColumnRect.Height - 1;
                }
                FooterArea.Height = FooterHeight + 1; // border
                FooterArea.Y = DataArea.Bottom - FooterHeight;
                DataArea.Height -= FooterArea.Height - 1;
            }
        }

        /// <summary>
        /// The vertical bar width is taken from the data area only in left-to-right; right-to-left
        /// adds it back because ComputeRectAreas already placed the area past the bar. This runs
        /// before the footer is placed, so the footer sits above the horizontal bar.
        /// </summary>
        internal virtual void AdjustForScrollBars()
        {
            if (VerticalScrollBar.Visibility)
            {
                DataArea.Width -= VerticalScrollBar.Width;
                if (RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                {
                    DataArea.Width += VerticalScrollBar.Width;
                }
            }
            if (HorizontalScrollBar.Visibility)
            {
                DataArea.Height -= HorizontalScrollBar.Height;
                if (FrozenIndex > -1)
                {
                    FrozenArea.Height -= HorizontalScrollBar.Height;
                }
            }
        }
    
        /// <summary>
        /// layoutDepth counts nested calls and is always restored by the finally block, even on the
        /// early returns for a missing grid, an empty client area or column rebuilding.
        /// </summary>
        internal void UpdateLayout(bool A_0 = false)
        {
            layoutDepth++;
            try
            {
                if (Grid == null || ClientArea.Height <= 0 || ClientArea.Width <= 0)
                {
                    return;
                }
                if (IsInitializingColumns)
                {
                    return;
                }
                // The order matters: each area step trims the rectangles left by the one before,
                // and column and row positions need the final data area.
                ComputeFixedArea();
                ComputeRectAreas();
                ComputeColHeaderArea();
                AdjustForScrollBars();
                ComputeColFooterArea();
                ComputeColumnPositions();
                ComputeRowPositions();
                int maxCols = MaxCols;
                // When scrolled horizontally and the last visible column was the cached right
                // column and is fully shown, it is kept against the right edge after the resize.
                if (HorizontalOffset != 0 && needsHorzSB())
                {
                    if (maxCols > 0 && CachedRightCol > 0 && CachedRightCol == FindPrevVisibleColumn(maxCols - 1))
                    {
                        if (!PartialColumn(CachedRightCol))
                        {
                            ScrollToRightColumn(CachedRightCol);
                        }
                    }
                }
                AdjustHorizontalOffset();
                // If content no longer fills the required height, a pending top row is applied
                // when rows exist; otherwise the requirement is dropped.
                if (ContentHeight < RequiredContentHeight)
                {
                    if (PendingTopRow != -1 && this.MaxRows > 0)
                    {
                        this.SetTopRow(PendingTopRow);
                    }
                    else
                    {
                        RequiredContentHeight = 0;
                    }
                }
                AdjustVerticalOffset();
                // Keeps the horizontal bar value from before UpdateScrollBars; if the value then
                // drops, the view scrolls to the last visible column.
                int vScrollValue = HorizontalScrollBar.Value;
                // Nested calls past three levels skip UpdateScrollBars.
                if (layoutDepth < 4)
                {
                    UpdateScrollBars();
                }
                // When content height is at most Value + LargeChange - 1 of the vertical bar, the
                // bottom row is pulled up to fill the space.
                if (VerticalScrollBar != null && VerticalScrollBar.Visible && ContentHeight <= VerticalScrollBar.Value + VerticalScrollBar.LargeChange - 1)
                {
                    AdjustBottomRow();
                }
                if (HorizontalScrollBar != null && HorizontalScrollBar.Visible && vScrollValue > HorizontalScrollBar.Value)
                {
                    ScrollToRightColumn(FindPrevVisibleColumn(MaxCols - 1));
                }
                ResetTopBottomRow();
                CachedLeftCol = CachedRightCol = -1;
                if (IsEditing)
                {
                    RepositionEditor();
                }
            }
            finally
            {
                layoutDepth--;
            }
        }

        /// <summary>
        /// -1 marks both cached rows as unset so they are worked out again on next use.
        /// </summary>
        protected internal void ResetTopBottomRow()
        {
            CachedTopRow = PendingTopRow = -1;
        }

        /// <summary>
        /// Returns true for an empty column area, where only the row is found, an empty row area,
        /// where only the column is found, and the data area or row selector; the split size box
        /// and other areas return false.
        /// </summary>
        internal virtual bool CellTipOther(System.Drawing.Point p, out int row, out int col)
        {
            row = col = -1;
            PointAtEnum at = PointAt(p.X, p.Y);
            if (at != PointAtEnum.AtSplitSizeBox)
            {
                if (at == PointAtEnum.AtEmptyColumn)
                {
                    RowAt(p, out row);
                    return true;
                }
                if (at == PointAtEnum.AtEmptyRow)
                {
                    ColumnAt(p, out col);
                    return true;
                }
                if (at == PointAtEnum.AtDataArea || at == PointAtEnum.AtRowSelect)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the point hits both a row and a column.
        /// </summary>
        internal virtual bool CellTipCell(System.Drawing.Point p, out int row, out int col)
        {
            row = col = -1;
            bool rowFlag = RowAt(p, out row);
            if (rowFlag)
            {
                bool colFlag = ColumnAt(p, out col);
                if (colFlag == true)
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// True only when the point is in the record selector rectangle, passed through g, of the
        /// row in LastTipCell.Y with a row error, or in the button cell rectangle of the
        /// LastTipCell.X column with a column error.
        /// </summary>
        internal bool IsPointInTip(System.Drawing.Point A_0)
        {
            int row = -1;
            int col = -1;
            RowAt(A_0, out row);
            ColumnAt(A_0, out col);
            System.Drawing.Rectangle rectangle;
            if (row != -1 && row == LastTipCell.Y && HasRowError(row))
            {
                rectangle = GetRecordSelectorRect(row);
                rectangle = g(rectangle);
                if (rectangle.Contains(A_0))
                {
                    return true;
                }
            }
            if (row != -1 && col != -1 && col == LastTipCell.X && HasColError(row, Columns[col].DataColumn))
            {
                rectangle = GetButtonCellRect(row, col);
                if (rectangle.Contains(A_0))
                {
                    return true;
                }
            }
            return false;
        }

        internal virtual System.Drawing.Rectangle GetTipsRect(int stylerow, int stylecol)
        {
            return GetCellRect(stylerow, stylecol);
        }

        /// <summary>
        /// A_1 is the row, or -2 for a header and -3 for a footer; A_2 the column, or -1 for the
        /// record selector; A_3 and A_4 the row and column whose style is used; A_5 asks for text
        /// to be built and A_6 for the cell style.
        /// </summary>
        internal void ShowCellTip(System.Drawing.Point A_0, int A_1, int A_2, int A_3, int A_4, bool A_5, bool A_6)
        {
            System.Drawing.Rectangle r;
            C1DisplayColumn col = null;
            int splitIndex = Grid.rx.IndexOf(this);
            string text = string.Empty;
            if (A_5)
            {
                if (A_1 == -2)
                {
                    text = Columns[A_2].y.Caption;
                }
                else if (A_1 == -3)
                {
                    text = Columns[A_2].y.FooterText;
                }
                else if (A_1 >= 0 && A_2 == -1)
                {
                    LastTipCell.Y = A_1;
                    text = Grid.b(A_1);
                }
                else
                {
                    col = Columns[A_2];
                    text = Grid.b(A_1, col.DataColumn);
                    // Text from Grid.b for the cell is kept only when the point is inside the
                    // button cell rectangle; otherwise LastTipCell.X is reset and the cell data is
                    // shown instead.
                    if (text.Length > 0)
                    {
                        LastTipCell.X = A_2;
                        r = GetButtonCellRect(A_1, A_2);
                        if (!r.Contains(A_0))
                        {
                            text = string.Empty;
                            LastTipCell.X = -1;
                        }
                    }
                    if (text.Length == 0)
                    {
                        text = GetData(A_1, col).ToString();
                    }
                }
            }
            Style style = BaseStyle.f();
            int rowCount = Rows.Count;
            if (A_6)
            {
                if (A_1 == -2)
                {
                    style = Columns[A_4].HeadingStyle.f();
                }
                else if (A_1 == -3)
                {
                    style = Columns[A_4].FooterStyle.f();
                }
                else if (A_3 < rowCount && rowCount > 0)
                {
                    style = GetSellaRexForColumn(A_3, Columns[A_4]).f();
                }
            }

            style.ForeColor = System.Drawing.SystemColors.InfoText;
            style.BackColor = System.Drawing.SystemColors.Info;
            bool flag = false;
            r = System.Drawing.Rectangle.Empty;
            if (A_1 == -2)
            {
                r = GetColumnHeadingRect(A_2);
            }
            else if (A_1 == -3)
            {
                r = GetColumnFooterRect(A_2);
            }
            else if (A_1 >= 0 && A_2 >= 0)
            {
                r = GetCellRect(A_1, A_2);
            }

            System.Drawing.Graphics graphics;
            System.Drawing.Size size;
            // flag is true only when the measured text fits the target rectangle in both height
            // and width.
            if (!r.IsEmpty)
            {
                graphics = Grid.CreateGraphics();
                size = System.Drawing.Size.Ceiling(style.a(graphics, text, ClientRect.Size));
                if (size.Height <= r.Size.Height)
                {
                    if (size.Width <= r.Size.Width)
                    {
                        flag = true;
                    }
                }
                graphics.Dispose();
            }

            col = null;
            if (A_2 >= 0)
            {
                col = Columns[A_2];
            }

            FetchCellTipsEventArgs ea = new FetchCellTipsEventArgs(splitIndex, A_2, A_1, text, flag, style, col);
            Grid.a(ea); //FETCHCELLTIPS HANDLER

            System.Drawing.Rectangle rectangle = System.Drawing.Rectangle.Empty;
            if (ea.CellTip.Length > 0)
            {
                global::App.Drag.ScrollTipPopup tooltip = Grid.co;
                System.Drawing.Rectangle virtualScreen = System.Windows.Forms.SystemInformation.VirtualScreen;
                int num10 = 0;
                // Anchored tips start at the cell rectangle, clipped to the data area, widened by
                // the frozen area while DragColumnIndex is set, and not clipped for headers. A
                // non-zero Grid.ct fixes the width.
                if (Grid.cp == CellTipEnum.Anchored & A_6)
                {
                    if (A_1 >= 0 && A_2 >= 0)
                    {
                        rectangle = GetTipsRect(A_1, A_2);
                    }
                    else
                    {
                        rectangle = r;
                    }
                    System.Drawing.Rectangle rectangle3 = DataArea;
                    if (DragColumnIndex > -1)
                    {
                        rectangle3 = System.Drawing.Rectangle.Union(rectangle3, FrozenArea);
                    }
                    if (A_1 != -2)
                    {
                        rectangle.Intersect(rectangle3);
                    }
                    num10 = rectangle.Width;
                    A_0 = ToScreenPoint(rectangle.Location);
                    rectangle.Location = A_0;
                    if (Grid.ct != 0)
                    {
                        rectangle.Width = Grid.ct;
                    }
                }
                else
                {
                    if (Grid.ct != 0)
                    {
                        rectangle.Width = Grid.ct;
                    }
                    int height = System.Windows.Forms.SystemInformation.CursorSize.Height;
                    A_0 = ToScreenPoint(A_0);
                    // Floating tips sit below the cursor by three quarters of its height: a 32
                    // pixel cursor gives 16 + 8 = 24.
                    A_0.Y += (height / 2) + (height / 4);
                }
                graphics = Grid.CreateGraphics();
                size = System.Drawing.Size.Ceiling(MeasureTipText(graphics, style.vh, ea.CellTip, virtualScreen.Size, Grid.ct,
                    style.Wrap != Style.WrapEnum.NoWrap, style.Font));
                graphics.Dispose();
                // Tips running off the virtual screen are pulled back: anchored ones are
                // right-aligned to the rectangle, or put at X 1 when there is no room left of it;
                // floating ones keep a 6 pixel right margin and a 4 pixel bottom margin.
                if (A_0.X + size.Width > virtualScreen.Right)
                {
                    if (Grid.cp == CellTipEnum.Anchored)
                    {
                        if (rectangle.Left - size.Width > 0)
                        {
                            rectangle.Intersect(virtualScreen);
                            A_0.X = rectangle.Right - size.Width;
                        }
                        else
                        {
                            A_0.X = 1;
                        }
                    }
                    else
                    {
                        A_0.X = virtualScreen.Right - (size.Width + 6);
                    }
                }
                if (A_0.Y + size.Height > virtualScreen.Bottom)
                {
                    if (Grid.cp == CellTipEnum.Anchored)
                    {
                        A_0.Y = rectangle.Bottom - size.Height;
                    }
                    else
                    {
                        A_0.Y = virtualScreen.Bottom - (size.Height + 4);
                    }
                }
                tooltip.lq(ea.CellTip, A_0, style.d(), virtualScreen.Size, num10, Grid.ct, style.Wrap != Style.WrapEnum.NoWrap);
                tooltip.Show();
            }
        }

        /// <summary>
        /// width 0 uses the style's own measuring; with wrap, text wraps at width; otherwise it is
        /// measured unwrapped and a positive width replaces the measured one. One pixel is always
        /// added to the width.
        /// </summary>
        internal static System.Drawing.SizeF MeasureTipText(System.Drawing.Graphics graphics, global::App.Grid.Styles.SellaRex sellaRex, string text, System.Drawing.SizeF maxSize,
            int width, bool wrap, System.Drawing.Font font)
        {
            System.Drawing.SizeF result2;
            if (width == 0)
            {
                result2 = sellaRex.MeasureSize(graphics, text, maxSize);
            }
            else if (wrap)
            {
                result2 = graphics.MeasureString(text, font, width);
            }
            else
            {
                result2 = graphics.MeasureString(text, font, maxSize);
                if (width > 0)
                {
                    result2.Width = width;
                }
            }
            result2.Width += 1f;
            return result2;
        }
    }
}
