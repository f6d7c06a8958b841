/*
 * Turns key presses on the grid into selection moves, group-row collapse and expand, select-all
 * and clipboard commands. HandleKeyDown reads the current selection and the Ctrl and Shift state.
 * When the selected row is a group row with children, it widens the selection to that row's merged
 * range. It then dispatches on the key, sending most moves through MoveSelection to the grid's
 * SelectionHandler, where Shift means extend. Left and Right are swapped when FlowDirection is
 * right-to-left. After dispatch it passes the selection column from before and after the key to
 * the grid's resize area.
 */
using C1.Util;
using System;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.FlexGrid
{
    internal class KeyboardHandler
    {
        /// <summary>
        /// Grid whose selection, rows and scroll viewer are read and changed; the constructor
        /// assigns it.
        /// </summary>
        BrateTra _grid;

        internal KeyboardHandler(BrateTra grid)
        {
            _grid = grid;
        }

        internal void HandleKeyDown(KeyRoutedEventArgs e)
        {
            CellRange sel = _grid.Selection;
            // An invalid selection, or a key another handler already consumed, ends processing
            // here, so the key causes no move and no resize-area update.
            if (!_grid.IsRangeValid(sel) || e.Handled)
                return;

            var ctrl = Kbd.IsControlPressed();
            var shift = Kbd.IsShiftPressed();

            // The cast gives null for ordinary rows, so gr also serves as the group-row test in
            // the Left and Right cases.
            GroupRow gr = _grid.Rows[sel.Row] as GroupRow;
            if (gr != null && gr.HasChildren)
            {
                // Using the merged range makes sel.LeftColumn the left edge of the whole merged
                // group cell, which the collapse and expand tests below compare with the first
                // visible column.
                sel = _grid.GetMergedRange(_grid.Cells, sel);
            }                

            switch (e.Key)
            {
                case VirtualKey.Left:
                    // Left on an expanded group row whose merged cell starts at or before the
                    // first visible column collapses it instead of moving. Otherwise Ctrl jumps to
                    // the row's edge and plain Left steps one column, both mirrored for
                    // right-to-left flow.
                    if (gr != null && !gr.IsCollapsed && gr.HasChildren && sel.LeftColumn <= _grid.Columns.FirstVisibleIndex)
                    {
                        gr.IsCollapsed = true;
                    }
                    else if (ctrl)
                    {
                        if (_grid.FlowDirection == FlowDirection.LeftToRight)
                            MoveSelection(SelMove.None, SelMove.Home, shift, 0);
                        else
                            MoveSelection(SelMove.None, SelMove.End, shift, 0);
                    }
                    else if (_grid.FlowDirection == FlowDirection.LeftToRight)
                    { 
                        MoveSelection(SelMove.None, SelMove.Previous, shift, 0);
                    }
                    else
                    {
                        MoveSelection(SelMove.None, SelMove.Next, shift, 0);
                    }
                    e.Handled = true;
                    break;

                case VirtualKey.Right:
                    // Right mirrors Left: it expands a collapsed group row under the same column
                    // test.
                    if (gr != null && gr.IsCollapsed && gr.HasChildren && sel.LeftColumn <= _grid.Columns.FirstVisibleIndex)
                    {
                        gr.IsCollapsed = false;
                    }
                    else if (ctrl)
                    {
                        if (_grid.FlowDirection == FlowDirection.LeftToRight)
                            MoveSelection(SelMove.None, SelMove.End, shift, 0);
                        else
                            MoveSelection(SelMove.None, SelMove.Home, shift, 0);
                    }
                    else if (_grid.FlowDirection == FlowDirection.LeftToRight)
                    {
                        MoveSelection(SelMove.None, SelMove.Next, shift, 0);
                    }
                    else
                    {
                        MoveSelection(SelMove.None, SelMove.Previous, shift, 0);
                    }
                    e.Handled = true;
                    break;

                case VirtualKey.Up:
                    // Ctrl jumps to the first or last row; Shift extends the selection in either
                    // form.
                    if (ctrl)
                        MoveSelection(SelMove.Home, SelMove.None, shift, 0);
                    else
                        MoveSelection(SelMove.Previous, SelMove.None, shift, 0);
                    e.Handled = true;
                    break;

                case VirtualKey.Down:
                    if (ctrl)
                        MoveSelection(SelMove.End, SelMove.None, shift, 0);
                    else
                        MoveSelection(SelMove.Next, SelMove.None, shift, 0);
                    e.Handled = true;
                    break;

                case VirtualKey.PageUp:
                    // Page moves pass a height from CalculatePageSize, not a row count.
                    MoveSelection(SelMove.PreviousPage, SelMove.None, shift, CalculatePageSize());
                    e.Handled = true;
                    break;

                case VirtualKey.PageDown:
                    MoveSelection(SelMove.NextPage, SelMove.None, shift, CalculatePageSize());
                    e.Handled = true;
                    break;

                case VirtualKey.Home:
                    MoveSelection(SelMove.None, SelMove.Home, shift, 0);
                    e.Handled = true;
                    break;

                case VirtualKey.End:
                    MoveSelection(SelMove.None, SelMove.End, shift, 0);
                    e.Handled = true;
                    break;

                // Enter is consumed only when KeyActionEnter is not None; otherwise it stays
                // unhandled.
                case VirtualKey.Enter:
                    if (_grid.KeyActionEnter != KeyAction.None)
                    {
                        MoveSelection((_grid.KeyActionEnter == KeyAction.None) ? KeyAction.MoveDown : _grid.KeyActionEnter);                       
                        e.Handled = true;
                    }
                    break;

                case VirtualKey.Tab:
                    if (_grid.KeyActionTab != KeyAction.None && _grid.KeyActionTab != KeyAction.None)
                    {
                        MoveSelection(_grid.KeyActionTab);                        
                        e.Handled = true;
                        // With MoveAcrossOut, an unchanged selection resets Handled to false, so
                        // the Tab keeps routing to other handlers.
                        if (_grid.KeyActionTab == KeyAction.MoveAcrossOut)
                        {  if(_grid.Selection.Equals(sel))
                            {
                                e.Handled = false;
                            }  
                           
                        }

                    }
                    break;

                case VirtualKey.A:
                    if (ctrl)
                    {
                        _grid.SelectAll();
                        e.Handled = true;
                    }
                    break;

                // Ctrl+Insert, Ctrl+C and Ctrl+X all go to Copy, and Shift+Insert goes to Paste.
                case VirtualKey.Insert:
                case VirtualKey.C:
                case VirtualKey.X:
                    if (ctrl)
                        Copy(e);
                    else if (shift && e.Key == VirtualKey.Insert)
                        Paste(e);
                    break;

                case VirtualKey.Delete:
                    if (ctrl)
                        Copy(e);
                    break;

                case VirtualKey.V:
                    if (ctrl)
                        Paste(e);
                    break;
            }
            // Runs for every key that passed the early return, handled or not. It receives the
            // column of sel, possibly merged, and the column selected after the move.
            _grid.UpdateResizeArea(sel.Column, _grid.Selection.Column, false);
        }

        /// <summary>
        /// Marks the key handled only when copying is enabled, so otherwise it keeps routing.
        /// </summary>
        void Copy(KeyRoutedEventArgs e)
        {
            if (_grid.ClipboardCopyMode != ClipboardCopyMode.None)
            {
                _grid.Copy();
                e.Handled = true;
            }
               
        }

        void Paste(KeyRoutedEventArgs e)
        {
            if (_grid.ClipboardPasteMode != ClipboardCopyMode.None)
            {
                _grid.Paste();
                e.Handled = true;
            }
        }

        /// <summary>
        /// MoveDown steps one row. Both across actions step one cell, and Shift reverses the
        /// direction instead of extending, since extend is always false here.
        /// </summary>
        void MoveSelection(KeyAction action)        {
            switch (action)
            {                
                case KeyAction.MoveDown:
                    MoveSelection(SelMove.Next, SelMove.None, false, 0);
                    break;

                case KeyAction.MoveAcrossOut:
                case KeyAction.MoveAcross:
                    if (Kbd.IsShiftPressed())
                        MoveSelection(SelMove.None, SelMove.PreviousCell, false, 0);
                    else
                        MoveSelection(SelMove.None, SelMove.NextCell, false, 0);
                    break;

                case KeyAction.None:
                    break;
            }
        }

        /// <summary>
        /// pageSize matters only for page moves; every other caller passes 0.
        /// </summary>
        void MoveSelection(SelMove rowMove, SelMove colMove, bool extend, double pageSize)
        {
            _grid.SelectionHandler.MoveSelection(rowMove, colMove, extend, pageSize);
        }

        double CalculatePageSize()
        {
            // Height of the rows area in unzoomed units: viewport height over zoom, minus the
            // column header. Example: 600 / 1.5 - 30 = 370.
            double pageSize = _grid.ScrollViewer.ViewportHeight / _grid.ScrollViewer.ZoomFactor - (_grid.ScrollViewer.TopHeader as FrameworkElement).ActualHeight;
            // If a row covers that offset and ends below it, the page is cut back to the top of
            // the row before it. Example: 25-pixel rows, row 14 spans 350–375 and 370 < 375, so
            // pageSize becomes row 13's position, 325. With no row there (negative index), the raw
            // height is kept.
            int vri = _grid.Rows.GetItemAt(pageSize);
            if (vri >= 0)
            {
                var row = _grid.Rows[vri];
                if (pageSize < row.Position + row.ActualHeight && vri > 0)
                    pageSize = _grid.Rows[vri - 1].Position;
            }

            return pageSize;
        }
    }
}
