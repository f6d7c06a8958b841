namespace C1.WPF.FlexGrid
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Markup;
    using System.Windows.Controls;
    using System.Windows.Input;
    using C1.WPF;
    using C1.WPF.Appearance;
    using System.Windows.Shapes;
    using System.Reflection;
    using C1.WPF.Core;

    internal class SelectionHandler
    {
        // fields
        BrateTra _grid;
        CellRange _sel = new CellRange(-1, 0);
        SelectionMode _selMode = SelectionMode.CellRange;
        CellRangeDictionary _invCells = new CellRangeDictionary();

        // ctor
        internal SelectionHandler(BrateTra grid)
        {
            _grid = grid;
        }

        // ** object model (exposed through BrateTra)

        public SelectionMode SelectionMode
        {
            get
            {
                return _selMode;
            }
            set
            {
                if (value != _selMode)
                {
                    _selMode = value;
                    // Header highlights depend on the mode (a whole row or column may count as
                    // selected), so a mode change repaints the whole grid rather than just the
                    // selected cells.
                    _grid.Invalidate(); // need to repaint everything (row/col headers)
                }
            }
        }
        public CellRange Selection
        {
            get
            {
                return _sel;
            }
            set
            {
                // Setting the property always scrolls the new selection into view.
                Select(value.Row, value.Column, value.Row2, value.Column2, true);
            }
        }
        public void Select(int row, int col, int row2, int col2, bool scrollIntoView)
        {
            // backup current selection
            CellRange rngOld = _sel;
            CellRange rng = new CellRange(row, col, row2, col2);

            // make sure the selection is valid
            rng = AdjustSelection(rng, false);

            // bail out if there is no change
            if (rng == _sel)
            {
                if (scrollIntoView)
                {
                    _grid.ScrollIntoView(rng.Row, rng.Column);
                }
                return;
            }

            // okay, the selection has changed
            var e = new CellRangeEventArgs(_grid.Cells, rng);
            // The args are created before the checks below, so listeners that cancel see the
            // proposed range, not the current one.
            _grid.OnSelectionChanging(e);

            // notify of pending selection change, may cancel
            if (e.Cancel)
            {
                return;
            }

            // ignore when in edit mode
            if (_grid.ActiveEditor != null)
            {
                return;
            }

            // adjust range to number of rows
            rng.Row = Math.Min(rng.Row, _grid.Rows.Count - 1);
            rng.Row2 = Math.Min(rng.Row2, _grid.Rows.Count - 1);
          
            // update selection
            _sel = rng;

            // update row selection
            if (_grid.SelectionMode == SelectionMode.ListBox)
            {
                RowCollection rows = _grid.Rows;
                // Every row is visited so rows that just left the range get their Selected flag
                // cleared as well.
                for (int r = 0; r < rows.Count; r++)
                {
                    rows[r].SetFlag(RowColFlags.Selected, rng.ContainsRow(r));
                }
            }

            // update the selected items
            _grid.UpdateSelectedItems(false);

            // and finally, optionally, scroll new row into view
            if (scrollIntoView)
            {
                _grid.ScrollIntoView(rng.Row, rng.Column);
            }

            // update cell ranges
            CellRangeDictionary rngDictionary = GetRangeDelta(rngOld, rng);
            foreach (var aRng in rngDictionary.Keys)
            {
                UpdateRangeBrushes(aRng);
            }

            // update header backgrounds
            if (_grid.ColumnHeaderSelectedBackground != null)
            {
                UpdateHeaderBackground(true);
            }
            if (_grid.RowHeaderSelectedBackground != null)
            {
                UpdateHeaderBackground(false);
            }

            // update layout of marquee
            _grid.UpdateMarquee();

            // finally, let listeners know the selection changed
            _grid.OnSelectionChanged(e);
        }
        public void UpdateRowSelection()
        {
            // need to do this manually because the number of cells won't change
            // only the selection state of the row headers
            if (_grid.SelectionMode == SelectionMode.ListBox)
            {
                // The loop stops at the first index outside 0..Rows.Count-1, so a selection of -1
                // sets no rows; rows are only set, never cleared.
                for (int r = _sel.TopRow; r <= _sel.BottomRow && r > -1 && r < _grid.Rows.Count; r++)
                {
                    _grid.Rows[r].Selected = true;
                }
            }
        }
        public void UpdateRangeBrushes(CellRange rng)
        {
            // validate range
            if (_grid.IsRangeValid(rng))
            {
                foreach (CellRange cell in rng.Cells)
                {
                    // validate range (account for merging)
                    CellRange merged = _grid.GetMergedRange(_grid.Cells, cell);
                    // Hidden single cells are skipped; a hidden anchor of a merged range is kept
                    // because other cells of the merge may still be visible.
                    if (!_grid.Columns[merged.Column].IsVisible || !_grid.Rows[merged.Row].IsVisible)
                    {
                        if (merged.IsSingleCell)
                        {
                            continue;
                        }
                    }

                    // validate range (make sure we need it)
                    if (!_grid.ViewRange.Intersects(merged))
                    {
                        // Cells outside the view are skipped unless they lie in a frozen row or
                        // column, which are shown even when not inside ViewRange.
                        if (merged.Row >= _grid.Rows.Frozen && merged.Column >= _grid.Columns.Frozen)
                        {
                            continue;
                        }
                    }

                    // create an element with the right background
                    ICellFactory cf = _grid.GetCellFactory();
                    // The factory builds a throwaway cell only to compute its brushes; they are
                    // copied onto the live element so it is restyled without replacing it.
                    var el = cf.CreateCell(_grid, CellType.Cell, merged) as Border;
                    if (el != null)
                    {
                        // get the current element in the grid and update it with the created brushes
                        var current = _grid.Cells.GetCellElement(merged) as Border;
                        if (current != null)
                        {
                            CopyBrushes(current, el);
                        }

                        // we're just using the cell element to create the brushes, so we can get rid of it
                        // (it wasn't added to the grid, just created)
                        cf.DisposeCell(_grid, CellType.Cell, el);
                    }
                }
            }
        }
        // copy background, foreground and border brushes from src to dst
        // but only if src has a local value for the brushes
        void CopyBrushes(DependencyObject dst, DependencyObject src)
        {
            // bail if we can't do our job
            if (src == null || dst == null || src.GetType() != dst.GetType())
            {
                return;
            }

            // get type
            Type type = dst.GetType();

            // build list of brush properties
            BindingFlags flags = BindingFlags.Static | BindingFlags.Public;
            // Only public static fields declared on the type itself are read, except for Polygon
            // types, where inherited fields such as the Shape brushes are included too.
            if (typeof(Polygon).IsAssignableFrom(type))
            {
                flags |= BindingFlags.FlattenHierarchy;
            }

            // update background, foreground, stroke and fill brushes
            foreach (var field in type.GetFields(flags))
            {
                // check it is a dependency property
                DependencyProperty prop = field.GetValue(null) as DependencyProperty;
                // Any static field holding a DependencyProperty qualifies; the check on the value
                // being a Brush is what restricts the copy to brushes.
                if (prop != null)
                {
                    // get the source value
                    var val = src.ReadLocalValue(prop);

                    // see if we have to add or remove the brush
                    Brush brush = val as Brush;
                    if (brush != null)
                    {
                        // have a brush to set
                        dst.SetValue(prop, brush);
                    }
                    else
                    {
                        // no brush on this one, remove if existed
                        brush = dst.ReadLocalValue(prop) as Brush;
                        if (brush != null)
                        {
                            dst.ClearValue(prop);
                        }
                    }
                }
            }

            // special case for borders: if the source is a Border element,
            // repeat the process for the Border children (which is a Panel)
            if (src is Border && dst is Border)
            {
                // The Border case returns right away, so a Border's own Children are never
                // examined through the Panel case.
                CopyBrushes(((Border)dst).Child, ((Border)src).Child);
                return;
            }

            // special case for Panels: if the source is a Panel,
            // repeat the process for each Panel child, recursively
            if (src is Panel && dst is Panel)
            {
                UIElementCollection sc = ((Panel)src).Children;
                UIElementCollection dc = ((Panel)dst).Children;
                // Children are matched by index, so if the counts differ no child brushes are
                // copied at all.
                if (sc.Count == dc.Count)
                {
                    for (int i = 0; i < sc.Count; i++)
                    {
                        CopyBrushes(dc[i], sc[i]);
                    }
                }
                return;
            }
        }
        private void UpdateHeaderBackground(bool columns)
        {
            // get headers and backgrounds
            GridPanel panel = columns ? _grid.ColumnHeaders : _grid.RowHeaders;
            Brush normalBrush = columns ? _grid.ColumnHeaderBackground : _grid.RowHeaderBackground;
            Brush selectedBrush = columns ? _grid.ColumnHeaderSelectedBackground : _grid.RowHeaderSelectedBackground;

            // make sure children cells are up-to-date
            panel.UpdateLayout();

            // update cell background based on selection state
            foreach (var child in panel.Children)
            {
                Border cell = child as Border;
                if (cell != null)
                {
                    // get cell range
                    CellRange rng = new CellRange(cell);
                    // In row headers, column 0 of a row with errors is skipped while ShowErrors is
                    // on and an ErrorStyle is set, so the error background is not overwritten.
                    if (columns || rng.Column != 0 || !_grid.ShowErrors || _grid.ErrorStyle == null || !_grid.IsRangeValid(rng) || string.IsNullOrEmpty(_grid.Rows[rng.Row].GetErrors(null)))
                    {
                        // get selected and reset state
                        if (columns)
                        {
                            // A row of -1 marks a column header, which GetSelectedState checks
                            // against the selected columns.
                            rng.Row = -1;
                        }
                        else
                        {
                            rng.Column = -1;
                        }

                        // set cell background based on selected state
                        cell.Background = GetSelectedState(rng) == SelectedState.None ? normalBrush : selectedBrush;
                    }
                }
            }
        }
        public SelectedState GetSelectedState(CellRange rng)
        {
            // get selection
            CellRange sel = _grid.Selection;

            // see whether this range contains focus
            // (do this first so if the selection is collapsed, everything will seem selected except for cursor)
            if (rng.Contains(sel.Row, sel.Column))
            {
                return SelectedState.Cursor;
            }

            // see whether the whole row is selected
            if (_grid.Rows.IsSelected(rng.Row) || _grid.Columns.IsSelected(rng.Column))
            {
                return SelectedState.Selected;
            }

            // adjust selection to match grid selection model
            sel = AdjustSelection(sel, true);

            // check selection in headers ("select row" or "select column" selected
            if (rng.Row < 0 && sel.ContainsColumn(rng.Column))
            {
                return SelectedState.Selected;
            }
            if (rng.Column < 0 && sel.ContainsRow(rng.Row))
            {
                return SelectedState.Selected;
            }

            // non-contiguous selection mode just ignores the selection range
            if (_grid.SelectionMode == SelectionMode.ListBox)
            {
                // In ListBox mode, only the per-row Selected flags checked above mark data cells
                // as selected.
                return SelectedState.None;
            }

            // rng is somewhere in the middle
            if (!rng.Intersects(sel))
            {
                return SelectedState.None;
            }

            // otherwise, I guess it is selected
            return SelectedState.Selected;
        }

        // ** key-based movement

        // move selection using keyboard
        public void MoveSelection(SelMove rowMove, SelMove colMove, bool extend, double pageSize)
        {
            RowCollection rows = _grid.Rows;
            ColumnCollection cols = _grid.Columns;
            CellRange rng = GetReferenceCell(rowMove, colMove, extend);

            // get new row/col, moving one cell at a time
            if (colMove == SelMove.NextCell)
            {
                int newCol = cols.FindVisibleCell(rng.Column, SelMove.Next, pageSize);
                int newRow = rng.Row;
                if (newCol == rng.Column)
                {
                    newRow = rows.FindVisibleCell(newRow, SelMove.Next, pageSize);
                    // FindVisibleCell returned the same column, so we are already at the last
                    // visible column and the move wraps to the next row.
                    if (newRow > rng.Row) // moving from last column to next row, look for first
                    {
                        // The search for the first visible column steps forward and then back, so
                        // the result lands on a visible column.
                        newCol = cols.FindVisibleCell(0, SelMove.Next, pageSize);
                        newCol = cols.FindVisibleCell(newCol, SelMove.Previous, pageSize);
                    }
                }
                _grid.Select(newRow, newCol, true);
            }
            else if (colMove == SelMove.PreviousCell)
            {
                int newCol = cols.FindVisibleCell(rng.Column, SelMove.Previous, pageSize);
                int newRow = rng.Row;
                if (newCol == rng.Column)
                {
                    newRow = rows.FindVisibleCell(newRow, SelMove.Previous, pageSize);
                    if (newRow < rng.Row) // moving from first column to previous row, look for last
                    {
                        // This is the mirror case: it finds the last visible column when wrapping
                        // back to the previous row.
                        newCol = cols.FindVisibleCell(cols.Count - 1, SelMove.Previous, pageSize);
                        newCol = cols.FindVisibleCell(newCol, SelMove.Next, pageSize);
                    }
                }
                _grid.Select(newRow, newCol, true);
            }
            else
            {
                // get new row/col, using standard movement
                int newRow = rows.FindVisibleCell(rng.Row, rowMove, pageSize);
                int newCol = cols.FindVisibleCell(rng.Column, colMove, pageSize);

                // set new selection
                if (extend)
                {
                    CellRange sel = _grid.Selection;
                    // Extending keeps the far corner (Row2, Column2) fixed and moves only the
                    // cursor corner.
                    _grid.Select(newRow, newCol, sel.Row2, sel.Column2, true);
                }
                else
                {
                    _grid.Select(newRow, newCol, true);
                }

                // handle frozen rows and cols (make sure we leave scroll position alone)
                Point sp = _grid.ScrollPosition;
                // When the cursor crosses from the scrolling area into the frozen rows or columns,
                // the scroll offset is reset so the frozen area lines up with the start of the
                // grid.
                if (rng.Row >= _grid.Rows.Frozen && newRow < _grid.Rows.Frozen)
                {
                    sp.Y = 0;
                }
                if (rng.Column >= _grid.Columns.Frozen && newCol < _grid.Columns.Frozen)
                {
                    sp.X = 0;
                }
                _grid.ScrollPosition = sp;
            }

            // make sure we have the input focus
            if (_grid.ActiveEditor == null)
            {
                // The grid only takes focus when no editor is active, so focus is not pulled away
                // from an edit in progress.
                C1.Util.Util.SetFocus(_grid);
            }
        }

        // ** implementation

        /// <summary>
        /// Adjusts the selection range to match the selection mode and
        /// to ensure the provided range is contained in the grid.
        /// </summary>
        internal CellRange AdjustSelection(CellRange rng, bool invalidating)
        {
            switch (this.SelectionMode)
            {
                case SelectionMode.Cell:
                    // Cell mode collapses any range to its anchor cell, so a range of 2,3 to 5,6
                    // becomes the single cell 2,3.
                    rng = new CellRange(rng.Row, rng.Column);
                    break;
                case SelectionMode.Row:
                    // Row mode keeps a single row; the columns are widened to the full width only
                    // when painting, so the stored selection keeps its cursor column.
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

            // clip selection to visible cells
            if (invalidating)
            {
                CellRange view = _grid.ViewRange;
                // With frozen rows or columns, the clip starts at index 0 so that selected cells
                // in the frozen area are still painted.
                if (_grid.Columns.Frozen > 0)
                {
                    view.Column = 0;
                }
                if (_grid.Rows.Frozen > 0)
                {
                    view.Row = 0;
                }
                rng = rng.Intersection(view);
            }

            // done
            return rng;
        }

        // get ranges to invalidate to go from r1 to r2
        // return a dictionary with CellRange and FrameworkElement pairs, with the CellRange
        // covering cells that change state when going from r1 to r2. The FrameworkElement
        // parameter is null everywhere, and ignored. It is used to fulfill a generic slot.
        CellRangeDictionary GetRangeDelta(CellRange r1, CellRange r2)
        {
            // retrieve cached dictionary
            _invCells.Clear();

            // always include the cursor cells of both ranges
            var cell1 = new CellRange(r1.Row, r1.Column);
            _invCells[cell1] = null;
            _invCells[new CellRange(r2.Row, r2.Column)] = null;

            // adjust local r1 and r2 to the selection mode and visible cells
            r1 = AdjustSelection(r1, true);
            r2 = AdjustSelection(r2, true);

            // add any cell that is in r1 but not in r2
            foreach (var p in r1.Cells)
            {
                if (!r2.Contains(p))
                {
                    _invCells[p] = null;
                }
            }

            // and now, any cell that is in r2 but not in r1
            foreach (var p in r2.Cells)
            {
                if (!r1.Contains(p))
                {
                    _invCells[p] = null;
                }
            }

            // done
            return _invCells;
        }
        private CellRange GetReferenceCell(SelMove rowMove, SelMove colMove, bool extend)
        {
            CellRange rng = _grid.Selection;

            // get reference cell for the new selection
            CellRange cell = new CellRange(rng.Row, rng.Column);
            // Movement starts from the merged range that holds the cursor, so stepping Next leaves
            // from its bottom or right edge rather than from inside the merge.
            cell = _grid.GetMergedRange(_grid.Cells, cell);
            switch (rowMove)
            {
                case SelMove.None:
                    // An axis that does not move keeps the cursor's own row or column instead of
                    // the merged range's start.
                    cell.Row = rng.Row;
                    break;
                case SelMove.Next:
                case SelMove.NextCell:
                    cell.Row = cell.BottomRow;
                    break;
            }
            switch (colMove)
            {
                case SelMove.None:
                    cell.Column = rng.Column;
                    break;
                case SelMove.Next:
                case SelMove.NextCell:
                    cell.Column = cell.RightColumn;
                    break;
            }

            // done
            return cell;
        }
    }
}
