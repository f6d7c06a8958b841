/*
 * Keeps a grid's current selection range and selection mode, and turns selection changes into
 * visual updates. Select is the central path: it shapes the requested range to the mode and raises
 * the grid's changing event, which can cancel. It then stores the range, syncs row Selected flags
 * in ListBox mode, scrolls and refreshes adorners. Next it restyles only the cells whose state
 * changed, found by GetRangeDelta and redrawn through UpdateRangeBrushes and CopyBrushes, before
 * updating headers and the marquee and raising the changed event. MoveSelection turns
 * keyboard-style moves into a target cell for the grid's Select, and GetSelectedState decides how
 * any cell or header should look.
 */
using System;
using System.Linq;
using System.Reflection;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.FlexGrid
{
    internal class SelectionHandler
    {
        /// <summary>
        /// Owning grid; every member reads rows, columns and view state from it and reports changes
        /// back to it.
        /// </summary>
        BrateTra _grid;
        /// <summary>
        /// Starts at row -1, so no row is selected before the first Select.
        /// </summary>
        CellRange _sel = new CellRange(-1, 0);
        SelectionMode _selMode = SelectionMode.CellRange;
        /// <summary>
        /// Cleared and refilled on every GetRangeDelta call, so the dictionary it returns is only
        /// valid until the next call.
        /// </summary>
        CellRangeDictionary _invCells = new CellRangeDictionary(); // reusable list used by GetRangeDelta

        // ctor
        internal SelectionHandler(BrateTra grid)
        {
            _grid = grid;
        }

        // The current SelectionMode
        public SelectionMode SelectionMode
        {
            get{ return _selMode; }
            set
            {
                // Setting the same mode does nothing; a new mode invalidates the grid so cells
                // redraw, but the stored selection is not reshaped.
                if (value != _selMode)
                {
                    _selMode = value;
                    _grid.Invalidate();
                }
            }
        }
        // Range currently selected.
        public CellRange Selection
        {
            get { return _sel; }
            // Goes through Select with scrolling, so the range is shaped to the mode, can be
            // cancelled and raises events; reading it back may give a different range.
            set { Select(value.Row, value.Column, value.Row2, value.Column2, true); }
        }
        // Predefined selection moves.
        public void MoveSelection(SelMove rowMove, SelMove colMove, bool extend, double pageSize)
        {
            RowCollection rows = _grid.Rows;
            ColumnCollection columns = _grid.Columns;

            // Works from the cursor's merged block, narrowed per direction by GetReferenceCell, so
            // that moving right or down starts from the block's far edge.
            CellRange r = GetReferenceCell(rowMove, colMove, extend);

            // extend down the reference cell if it is merged
            // to process subsequent moves properly.

            // special case for moving while editing
            if (colMove == SelMove.NextCell)
            {
                // Tab
                int c = columns.FindVisibleCell(r.Column, SelMove.Next, pageSize);
                int row = r.Row;
                // The column search returning the current column means there is no further visible
                // column, so Tab wraps to the next visible row. The column then becomes the first
                // visible one, found by stepping forward from 0 and back again. Example: at the
                // last column of row 3, Tab selects the first visible column of row 4; if the row
                // search also stays put, the same cell is selected again.
                if (c == r.Column)
                {
                    row = rows.FindVisibleCell(row, SelMove.Next, pageSize);
                    if (row > r.Row)
                    {
                        c = columns.FindVisibleCell(0, SelMove.Next, pageSize); // first column
                        c = columns.FindVisibleCell(c, SelMove.Previous, pageSize); // last column
                    }
                }
                _grid.Select(row, c, true);
            }
            else if (colMove == SelMove.PreviousCell)
            {
                // Shift+Tab
                int c = columns.FindVisibleCell(r.Column, SelMove.Previous, pageSize);
                int row = r.Row;
                // Mirror of Tab: at the first visible column it wraps to the previous visible row
                // and its last visible column, found by stepping back from the last column and
                // then forward again.
                if (c == r.Column)
                {
                    row = rows.FindVisibleCell(row, SelMove.Previous, pageSize);
                    if (row < r.Row)
                    {
                        c = columns.FindVisibleCell(_grid.Columns.Count - 1, SelMove.Previous, pageSize); // last column
                        c = columns.FindVisibleCell(c, SelMove.Next, pageSize); // first column
                    }
                }
                _grid.Select(row, c, true);
            }
            else
            {
                // move!
                var r2 = rows.FindVisibleCell(r.Row, rowMove, pageSize);
                var c2 = columns.FindVisibleCell(r.Column, colMove, pageSize);
                // When extending, the moved cell becomes the new cursor while the current
                // selection's far corner (Row2, Column2) stays fixed as the anchor, so Shift+arrow
                // grows or shrinks the range.
                if (extend) //rev 26009
                {//preserve selection
                    var selection = _grid.Selection;
                    _grid.Select(r2, c2, selection.Row2, selection.Column2, true);
                }
                else
                {
                    _grid.Select(r2, c2, true);
                }
            }

            // give grid the focus
            if (_grid.ActiveEditor == null)
            {
                // Focus is taken back only when no editor is open, so Tab or an arrow key during
                // editing does not pull focus out of the editor.
                C1.Util.Util.SetFocus(_grid);
            }
        }
        // Selects a range of cells, optionally scrolling it into view.
        public void Select(int row, int col, int row2, int col2, bool scrollIntoView)
        {
            // Order matters here. The range is shaped before the equality test, so a request that
            // shapes to the current selection only scrolls. The changing event sees the shaped
            // range, and the stored range changes only after cancellation and the active-editor
            // check have passed.
            var oldSel = _sel;
            var newSel = new CellRange(row, col, row2, col2);
            
            // clip into grid bounds
            newSel = AdjustSelection(newSel, false); // 27029

            // don't waste time
            if (newSel == _sel)
            {
                // An unchanged range raises no events and restyles nothing.
                if (scrollIntoView) 
                    _grid.ScrollIntoView(newSel.Row, newSel.Column);
                return;
            }

            // raise selection changing event
            var e = new CellRangeEventArgs(_grid.Cells, newSel);
            // Handlers cancel through e; the same args object is passed to OnSelectionChanged at
            // the end.
            _grid.OnSelectionChanging(e);
            if (e.Cancel)
                return;

            // don't select when editing
            if (_grid.ActiveEditor != null)
                return;

            // can't select rows that aren't there anymore
            newSel.Row = System.Math.Min(newSel.Row, _grid.Rows.Count - 1);
            // With zero rows both ends become -1; columns are not clamped here.
            newSel.Row2 = System.Math.Min(newSel.Row2, _grid.Rows.Count - 1);

            // select the new range
            _sel = newSel;

            // single row selection on FP
            if (_grid.SelectionMode == SelectionMode.ListBox)
            {
                // Every row's Selected flag is rewritten, so rows outside the new range lose it;
                // this costs one pass over all rows.
                var rows = _grid.Rows;
                for (int r = 0; r < rows.Count; r++)
                {
                    rows[r].SetFlag(RowColFlags.Selected, newSel.ContainsRow(r));
                }
            }
            _grid.UpdateSelectedItems(false);

            // scroll into view
            if (scrollIntoView)
                _grid.ScrollIntoView(newSel.Row, newSel.Column);

            // update child controls (i.e. DropDown when editing)
            _grid.UpdateAdornerLocation();

            // update column adorners
            GroupRow groupRow = _grid.FindParentGroup(newSel, 0);
            // Column adorners are collapsed when the grid reports a collapsed parent group for the
            // new range, and shown otherwise.
            if (groupRow == null || !groupRow.IsCollapsed)
                _grid.SetAdornersVisibility();
            else
                _grid.SetAdornersCollapsed();

            // update range brushes so selection renders properly
            var deltaRng = GetRangeDelta(oldSel, newSel);
            // Only cells whose state differs between the old and new ranges, plus both cursor
            // cells, are restyled rather than the whole grid.
            foreach (CellRange r in deltaRng.Keys)
            {
                UpdateRangeBrushes(r);
            }

            // update row/col headers
            if (_grid.ColumnHeaderSelectedBackground != null)
            {
                // Header backgrounds are repainted only when a selected-header brush is set;
                // otherwise the headers keep their normal background.
                UpdateHeaderBackground(true);
            }
            if (_grid.RowHeaderSelectedBackground != null)
            {
                UpdateHeaderBackground(false);
            }

            // update marquee
            _grid.UpdateMarquee();

            // raise selection changed event
            _grid.OnSelectionChanged(e);
        }
        // Update rows' Selected value (list box selection).
        public void UpdateRowSelection()
        {
            // Only sets Selected to true for rows in the current range; rows outside keep their
            // flag, unlike Select, which clears them. The loop condition stops at the first
            // out-of-range index, so a range whose top row is -1 selects nothing.
            if (_grid.SelectionMode == SelectionMode.ListBox)
            {
                for (int r = _sel.TopRow; r <= _sel.BottomRow && r > -1 && r < _grid.Rows.Count; r++)
                {
                    _grid.Rows[r].Selected = true;
                }
            }
        }

        // Recreates the cell factory background for the delta cells, responding upon selection changes
        public void UpdateRangeBrushes(CellRange rng)
        {
            // Ranges the grid reports as invalid are ignored. For each cell the cell factory
            // builds a fresh element that reflects the current selection, its brushes are copied
            // onto the element already on screen, and the fresh one goes back to the factory. The
            // displayed cell is restyled without being replaced.
            if (!_grid.IsRangeValid(rng))
                return;

            foreach (CellRange r in rng.Cells)
            {
                CellRange mr = _grid.GetMergedRange(_grid.Cells, r);
                // A hidden row or column skips only a single-cell range; a merged block that still
                // reaches visible cells is refreshed.
                if (!_grid.Columns[mr.Column].IsVisible || !_grid.Rows[mr.Row].IsVisible) // this may happen in CFHelper when enlarging the mr range, rev 26961?
                {
                    if (mr.IsSingleCell) // merged by width =1
                        continue;
                }
                // Cells outside the view range are skipped unless they lie in frozen rows or
                // columns, which stay on screen while scrolling.
                if (!_grid.ViewRange.Intersects(mr) && mr.Row >= _grid.Rows.Frozen && mr.Column >= _grid.Columns.Frozen)
                {
                    continue; // 26934: don't refresh colored cells to reduce redundant calls to OnCellFactory methods
                }
                // get cell element when visible:
                ICellFactory factory = _grid.GetCellFactory(); //26959
                Border cell = factory.CreateCell(_grid, CellType.Cell, mr) as Border;
                if (cell != null)
                {
                    // When the cell has no element on screen there is nothing to restyle, but the
                    // fresh element is still disposed.
                    Border cellCached = _grid.Cells.GetCellElement(mr) as Border;
                    if (cellCached != null)
                    {
                        CopyBrushes(cellCached, cell);
                    }
                    factory.DisposeCell(_grid, CellType.Cell, cell);
                }
            }
        }

        /// <summary>
        /// Note the argument order: destination first. For elements of the same runtime type, a
        /// Brush set locally on src is set on dst, and a local Brush on dst with no Brush
        /// counterpart on src is cleared, so dst ends up with src's local brushes. Only static
        /// properties declared directly on that type are read, not those of base classes. Recursion
        /// follows Border.Child and pairs Panel children by index, the latter only when both panels
        /// have the same child count.
        /// </summary>
        void CopyBrushes(DependencyObject dst, DependencyObject src)
        {
            if (src != null && dst != null && src.GetType() == dst.GetType())
            {
                Type dt = dst.GetType();

                var props = from p in dt.GetTypeInfo().DeclaredProperties
                            where p.GetMethod.IsStatic 
                            select p;
                foreach (var p in props)
                {
                    DependencyProperty dp = p.GetValue(null) as DependencyProperty; //26909
                    if (dp != null)
                    {
                        var val = src.ReadLocalValue(dp);
                        var val2 = val as Brush;
                        if (val2 != null)
                        {
                            dst.SetValue(dp, val2);
                        }
                        else
                        {
                            var val1 = dst.ReadLocalValue(dp) as Brush;
                            if (val1 != null)
                            {
                                dst.ClearValue(dp);
                            }
                        }
                    }
                }

                if (src is Border && dst is Border)
                {
                    CopyBrushes(((Border)dst).Child, ((Border)src).Child);
                }
                else if (src is Panel && dst is Panel)
                {
                    var scs = ((Panel)src).Children;
                    var dcs = ((Panel)dst).Children;
                    if (scs.Count == dcs.Count)
                    {
                        for (int i = 0; i < scs.Count; i++)
                        {
                            CopyBrushes(dcs[i], scs[i]);
                        }
                    }
                }
            }
        }

        // Recreates the cell factory background for the headers, respond on selection changes to the rows
        void UpdateHeaderBackground(bool columns)
        {
            // Forces a layout pass so the header cells exist, then gives each header Border either
            // the selected brush or the normal brush.
            var panel = columns ? _grid.ColumnHeaders : _grid.RowHeaders;
            var back = columns ? _grid.ColumnHeaderBackground : _grid.RowHeaderBackground;
            var sback = columns ? _grid.ColumnHeaderSelectedBackground : _grid.RowHeaderSelectedBackground;
            panel.UpdateLayout();
            foreach (UIElement child in panel.Children)
            {
                var cell = child as Border;
                if (cell != null)
                {
                    CellRange rng = new CellRange(cell);
                    // The range is recovered from the Border itself. A row-header cell in column 0
                    // whose row has errors is left alone when error display is on and an error
                    // style is set, so the error styling stays visible.
                    if (columns || rng.Column != 0 || 
                        !_grid.ShowErrors || _grid.ErrorStyle == null || 
                        !_grid.IsRangeValid(rng) || string.IsNullOrEmpty(_grid.Rows[rng.Row].GetErrors(null)))
                    {
                        // Setting the other index to -1 makes GetSelectedState treat the cell as a
                        // header; for example the header of column 5 becomes (-1, 5) and counts as
                        // selected when the adjusted selection contains column 5.
                        if (columns)
                        {
                            rng.Row = -1;
                        }
                        else
                        {
                            rng.Column = -1;
                        }
                        cell.Background = GetSelectedState(rng) == SelectedState.None ? back : sback;
                    }
                }
            }
        }

        public SelectedState GetSelectedState(CellRange rng)
        {
            // Checks in priority order. First the cursor cell, then rows or columns flagged as
            // selected, then header cells (a negative row or column index) along the adjusted
            // selection. Finally, in every mode except ListBox, any range that intersects the
            // adjusted selection counts. In ListBox mode a data cell is therefore selected only
            // through the cursor or its row flag.
            var sel = _grid.Selection;

            // cursor cell
            if (rng.Contains(sel.Row, sel.Column))
                return SelectedState.Cursor;

            // list-type selection mode?
            if (_grid.Rows.IsSelected(rng.Row) || _grid.Columns.IsSelected(rng.Column))
                return SelectedState.Selected;

            // headers of selected rows/columns
            sel = AdjustSelection(sel, true);
            // Example: in Row mode with the cursor at (4, 2), the adjusted selection spans every
            // column of row 4 within the view, so the row header (4, -1) and each column header
            // (-1, c) in view count as selected.
            if (rng.Row < 0 && sel.ContainsColumn(rng.Column) ||
                rng.Column < 0 && sel.ContainsRow(rng.Row))
            {
                return SelectedState.Selected;
            }
            if (_grid.SelectionMode == SelectionMode.ListBox)
            {
                return SelectedState.None;
            }
            // intersects?
            if (!rng.Intersects(sel))
            {
                return SelectedState.None;
            }
            return SelectedState.Selected;
        }

        // returns selectible cell range that encompasses the current selection
        internal CellRange AdjustSelection(CellRange rng, bool invalidating)
        {
            // Shapes the range to the mode. Cell keeps only the cursor cell, Row keeps only the
            // top row, and when invalidating Row, RowRange and ListBox widen to all columns;
            // CellRange passes through. Select passes false, so the stored selection is only
            // shaped. With true, the result is also intersected with the view range, reaching back
            // to row or column 0 when rows or columns are frozen. Example: Row mode, (2,1)-(6,3),
            // invalidating, 10 columns gives (2,0)-(2,9) before clipping.
            switch (this.SelectionMode)
            {
                case SelectionMode.Cell:
                    rng = new CellRange(rng.Row, rng.Column);
                    break;
                case SelectionMode.Row:
                    rng.Row2 = rng.Row;
                    if (invalidating)
                    {
                        rng.Column = 0;
                        rng.Column2 = _grid.Columns.Count - 1;
                    }
                    break;
                case SelectionMode.RowRange:
                case SelectionMode.ListBox:
                    if (invalidating)
                    {
                        rng.Column = 0;
                        rng.Column2 = _grid.Columns.Count - 1;
                    }
                    break;
            }
            if (invalidating)
            {
                // prevent invalidating for the frozen panel and also scroll into view for on demand scroll panel
                var viewRng = _grid.ViewRange;
                if (_grid.Columns.Frozen > 0)
                    viewRng.Column = 0;
                if (_grid.Rows.Frozen > 0)
                    viewRng.Row = 0;

                return rng.Intersection(viewRng);
            }
            return rng;
        }

        // find cells that need to be invalidated ('invalidating' parameter of @see:AdjustSelection()
        // should be set to true so the returned range is always valid and corresponds to the current moving state)
        CellRangeDictionary GetRangeDelta(CellRange r1, CellRange r2)
        {
            // Both cursor cells are always included, because the cursor's look moves even when the
            // ranges overlap; then the symmetric difference of the two view-clipped ranges is
            // added. Example: in CellRange mode, going from (1,1)-(2,2) to (1,1)-(3,2) adds (3,1)
            // and (3,2) besides the cursor (1,1). Dictionary keys hold each cell once, and the
            // values are always null.
            _invCells.Clear();
            _invCells[new CellRange(r1.Row, r1.Column)] = null;
            _invCells[new CellRange(r2.Row, r2.Column)] = null;
            r1 = AdjustSelection(r1, true);
            r2 = AdjustSelection(r2, true);

            foreach (var rc in r1.Cells)
            {
                if (!r2.Contains(rc))
                {
                    _invCells[rc] = null;
                }
            }
            foreach (var rc in r2.Cells)
            {
                if (!r1.Contains(rc))
                {
                    _invCells[rc] = null;
                }
            }
            return _invCells;
        }

        CellRange GetReferenceCell(SelMove rowMove, SelMove colMove, bool extend)
        {
            // start with current selection
            var sel = this._grid.Selection;
            // Starts from the merged block around the cursor. With no movement in a direction, the
            // cursor's own row or column is kept. For Next or NextCell the block's bottom row or
            // right column is used, so moving down out of a three-row merge lands below the block
            // rather than inside it. Other moves keep the merged range's own Row or Column.
            var r = new CellRange(sel.Row, sel.Column);
            r = this._grid.GetMergedRange(this._grid.Cells, r);

            switch (rowMove) 
            {
                case SelMove.None:
                    r.Row = sel.Row;
                    break;
                case SelMove.Next:
                case SelMove.NextCell: 
                    r.Row = r.BottomRow; 
                    break;
            }

            switch (colMove)
            {
                case SelMove.None:
                    r.Column = sel.Column;
                    break;
                case SelMove.Next:
                case SelMove.NextCell:
                    r.Column = r.RightColumn;
                    break;
            }

            return r;
        }
    }
}
