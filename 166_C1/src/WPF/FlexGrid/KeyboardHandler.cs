/*
 * Turns key presses on the grid into selection moves, group expand or collapse, select-all and
 * clipboard copy or paste. HandleKeyDown reads the current selection and the modifier keys once.
 * For a group row that has children, it widens the selection to the merged range. It then switches
 * on the key, and every navigation case funnels through the MoveSelection overloads into the
 * grid's SelectionHandler. A case sets e.Handled only when it acts, so unmatched keys and refused
 * clipboard actions keep bubbling to other handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using C1.Util;

namespace C1.WPF.FlexGrid
{
    internal class KeyboardHandler
    {
        /// <summary>
        /// Set once by the constructor; all state is read from the grid on each key press, so this
        /// handler keeps no selection state of its own.
        /// </summary>
        BrateTra _grid;

        internal KeyboardHandler(BrateTra grid)
        {
            _grid = grid;
        }

        internal void HandleKeyDown(KeyEventArgs e)
        {
            var sel = _grid.Selection;
            // Returns early on an invalid selection or an event already consumed upstream, so a
            // key is never acted on twice.
            if (!_grid.IsRangeValid(sel) || e.Handled) 
            { 
                return;
                
            }

            // Read once before the switch; shift is passed as the extend flag, so Shift with an
            // arrow grows the selection instead of moving it.
            var ctrl = Kbd.IsControlPressed();
            var shift = Kbd.IsShiftPressed();

            // The cast yields null on ordinary rows, which skips the group checks in the Left and
            // Right cases.
            var groupRow = _grid.Rows[sel.Row] as GroupRow;
            if (groupRow != null && groupRow.HasChildren) //fix merging selection
            {
                // After this, sel.LeftColumn is the merged block's left edge, so a group header
                // spanning several columns still counts as being at the first visible column.
                sel = _grid.GetMergedRange(_grid.Cells, sel);
            }

            switch (e.Key)
            {
                case Key.Left:
                    // Left collapses an expanded group only when the selection starts at or before
                    // the first visible column; at column 3, for example, it falls through and
                    // moves left instead.
                    if (groupRow != null && // Fix for clicking '+' on group row with 'Left' key pressed.
                        !groupRow.IsCollapsed && 
                        groupRow.HasChildren && 
                        sel.LeftColumn <= _grid.Columns.FirstVisibleIndex)
                    {
                        groupRow.IsCollapsed = true;
                    }
                        
                    else if (ctrl)
                    {
                        // Columns are mirrored in right-to-left layout, so Ctrl+Left maps to Home
                        // in left-to-right layout and to End otherwise.
                        if (_grid.FlowDirection == FlowDirection.LeftToRight)
                            MoveSelection(SelMove.None, SelMove.Home, shift, 0);
                        else
                            MoveSelection(SelMove.None, SelMove.End, shift, 0);
                    }
                    else
                    {
                        if (_grid.FlowDirection == FlowDirection.LeftToRight)
                            MoveSelection(SelMove.None, SelMove.Previous, shift, 0);
                        else
                            MoveSelection(SelMove.None, SelMove.Next, shift, 0);
                    }
                    // Set even when the key only collapsed a group, so the grid does not also
                    // scroll.
                    e.Handled = true;
                    return;

                case Key.Right:
                    // Mirrors the Left case: Right expands a collapsed group under the same column
                    // condition.
                    if (groupRow != null && // Fix for clicking '+' on group row with 'Right' key pressed.
                        groupRow.IsCollapsed && 
                        groupRow.HasChildren && 
                        sel.LeftColumn <= _grid.Columns.FirstVisibleIndex)
                    {
                        groupRow.IsCollapsed = false;
                    }
                    else if (ctrl)
                    {
                        if (_grid.FlowDirection == FlowDirection.LeftToRight)
                            MoveSelection(SelMove.None, SelMove.End, shift, 0);
                        else
                            MoveSelection(SelMove.None, SelMove.Home, shift, 0);
                    }
                    else
                    {
                        if (_grid.FlowDirection == FlowDirection.LeftToRight)
                            MoveSelection(SelMove.None, SelMove.Next, shift, 0);
                        else
                            MoveSelection(SelMove.None, SelMove.Previous, shift, 0);
                    }
                    e.Handled = true;
                    return;

                case Key.Up:
                    // Vertical moves ignore FlowDirection.
                    if (ctrl)
                        MoveSelection(SelMove.Home, SelMove.None, shift, 0);
                    else
                        MoveSelection(SelMove.Previous, SelMove.None, shift, 0);
                    e.Handled = true;
                    return;

                case Key.Down:
                    if (ctrl)
                        MoveSelection(SelMove.End, SelMove.None, shift, 0);
                    else
                        MoveSelection(SelMove.Next, SelMove.None, shift, 0);
                    e.Handled = true;
                    return;

                case Key.PageUp:
                    // The scrollbar's LargeChange is passed as the page size; every other call
                    // passes 0.
                    MoveSelection(SelMove.PreviousPage, SelMove.None, shift, _grid.ScrollBarVertical.LargeChange);
                    e.Handled = true;
                    return;

                case Key.PageDown:
                    MoveSelection(SelMove.NextPage, SelMove.None, shift, _grid.ScrollBarVertical.LargeChange);
                    e.Handled = true;
                    return;

                case Key.Home:
                    // Unlike the arrows, Home and End do not swap under right-to-left layout.
                    MoveSelection(SelMove.None, SelMove.Home, shift, 0);
                    e.Handled = true;
                    return;

                case Key.End:
                    MoveSelection(SelMove.None, SelMove.End, shift, 0);
                    e.Handled = true;
                    return;

                case Key.A:
                    // A plain A is left unhandled, so it can reach an editor or other text input.
                    if (ctrl)
                    {
                        _grid.SelectAll();
                        e.Handled = true;
                    }
                    return;

                case Key.C:
                case Key.X:
                case Key.Insert:
                    // Ctrl with C, X or Insert goes to Copy, and Shift+Insert goes to Paste;
                    // Shift+C and Shift+X fall through unhandled.
                    if (ctrl)
                        Copy(e);//Ctrl + Insert = Ctrl + C: http://msdn.microsoft.com/en-us/library/69tb1kxs(v=vs.80).aspx
                    else if (shift && e.Key == Key.Insert)
                        Paste(e);//Shift + Insert = Ctrl + V: http://msdn.microsoft.com/en-us/library/69tb1kxs(v=vs.80).aspx
                    return;

                case Key.Delete:
                    if (ctrl)
                        Copy(e);//Ctrl + Del = Ctrl + X: http://msdn.microsoft.com/library/ms184238(v=vs.80)
                    return;

                case Key.V:
                    if (ctrl)
                        Paste(e);
                    return;

                case Key.Enter:
                    // When KeyActionEnter is None, Enter stays unhandled.
                    if (_grid.KeyActionEnter != KeyAction.None)
                    {
                        MoveSelection(_grid.KeyActionEnter == KeyAction.None ? KeyAction.MoveDown : _grid.KeyActionEnter);
                        e.Handled = true;
                    }
                    return;

                case Key.Tab:
                    if (_grid.KeyActionTab != KeyAction.None &&
                        _grid.KeyActionTab != KeyAction.None)
                    {
                        MoveSelection(_grid.KeyActionTab);
                        e.Handled = true;
                        // If the move left the selection unchanged, for example Tab on the last
                        // cell, Handled is reset so WPF's default Tab navigation can move focus
                        // out of the grid.
                        if (_grid.KeyActionTab == KeyAction.MoveAcrossOut && _grid.Selection.Equals(sel))
                            e.Handled = false; // special case - let the focus move in/out validly in this case.
                    }
                    return;
            }
        }

        private void Copy(KeyEventArgs e)
        {
            // With mode None, the event stays unhandled and can bubble.
            if (_grid.ClipboardCopyMode != DataGridClipboardCopyMode.None) //fix with setting mode None
            {
                _grid.Copy();
                e.Handled = true;//Ctrl + Insert
            }
        }

        private void Paste(KeyEventArgs e)
        {
            if (_grid.ClipboardPasteMode != DataGridClipboardPasteMode.None) //fix with setting mode None
            {
                _grid.Paste();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Both across actions move cell by cell with extend false, so Shift reverses direction
        /// instead of extending; MoveDown moves one row, and any other action does nothing.
        /// </summary>
        void MoveSelection(KeyAction action)
        {
            switch (action)
            {
                case KeyAction.MoveAcross:
                case KeyAction.MoveAcrossOut:
                    if (Kbd.IsShiftPressed())
                        MoveSelection(SelMove.None, SelMove.PreviousCell, false, 0);
                    else
                        MoveSelection(SelMove.None, SelMove.NextCell, false, 0);
                    break;

                case KeyAction.MoveDown:
                    MoveSelection(SelMove.Next, SelMove.None, false, 0);
                    break;
            }
        }

        /// <summary>
        /// A plain pass-through; pageSize is nonzero only for PageUp and PageDown.
        /// </summary>
        void MoveSelection(SelMove rowMove, SelMove colMove, bool extend, double pageSize)
        {
            _grid.SelectionHandler.MoveSelection(rowMove, colMove, extend, pageSize);
        }

    }
}
