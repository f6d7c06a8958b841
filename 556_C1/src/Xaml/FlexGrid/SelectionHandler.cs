using System;
using System.Linq;
using System.Reflection;
using C1.Util;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.FlexGrid {
    // Handles selection outside of the BrateTra class.
    internal class SelectionHandler {
        private BrateTra _grid;                       // associated grid
        private CellRange _sel = new CellRange(-1, 0);  // current selection
        private SelectionMode _selMode = SelectionMode.CellRange; // how to select ranges
        private CellRangeDictionary _invCells = new CellRangeDictionary();  // temp dictionary for selection invalidation

        // ** ctor

        // initializes an instance of this class
        internal SelectionHandler(BrateTra grid) {
            _grid = grid;
            _selMode = _grid.SelectionMode;
        }

        // ** public members

        // gets or sets a value that determines how the SelectionHandler should handle the CellRange
        public SelectionMode SelectionMode {
            get { return _selMode; }
            set {
                if (value != _selMode) {
                    // Runs before _selMode changes, because the old mode decides whether the
                    // Selected flags of every row must be cleared.
                    if (_selMode == SelectionMode.ListBox) { // end ListBox mode, clear selected items
                        for (int r = 0; r < _grid.Rows.Count; r++) {
                            _grid.Rows[r].Selected = false;
                        }
                    }
                    _selMode = value;
                    _grid.Invalidate(); // invalidate even if selection hasn't changed (may select entire rows, columns, etc)
                }
            }
        }

        // gets or sets the current selection.
        public CellRange Selection {
            get { return _sel; }
            set { Select(value.Row, value.Column, value.Row2, value.Column2, true); }
        }

        // selects the specified cell range.
        public void Select(int row, int col, int row2, int col2, bool scrollIntoView) {
            // save selection
            var oldSel = _sel;
            // new selection (optionally raise OnSelectionChanging)
            var sel = new CellRange(row, col, row2, col2);
            // Applied before the equality test, so in Row mode a request that differs only in Row2
            // collapses to the current selection and is treated as no change.
            sel = AdjustSelection(sel, false); // apply SelectionMode
            // are we changing the selection?
            if (sel == _sel) {
                if (scrollIntoView) {
                    _grid.ScrollIntoView(sel.Row, sel.Column);
                }
                return;
            }
            CellRangeEventArgs e = new CellRangeEventArgs(_grid.Cells, sel);
            _grid.OnSelectionChanging(e);
            if (e.Cancel) {
                return;
            }

            // no selections while we're editing
            if (_grid.ActiveEditor != null) {
                return;
            }

            // make sure new selection is valid
            sel.Row = Math.Min(sel.Row, _grid.Rows.Count - 1);
            sel.Row2 = Math.Min(sel.Row2, _grid.Rows.Count - 1);

            // update RowDetails
            if (_grid.ActualDetailsTemplate != null && _grid.ActualDetailsVisibility == DataGridRowDetailsVisibilityMode.VisibleWhenSelected) {
                // hide old
                if (oldSel.IsValid && oldSel.Row2 < _grid.Rows.Count) {
                    for (int r = oldSel.Row; r <= oldSel.Row2; r++) {
                        RowWithDetails rd = _grid.Rows[r] as RowWithDetails;
                        if (rd != null) {
                            rd.IsCollapsed = true;
                        }
                    }
                }
                // show new
                if (sel.TopRow >= 0) {
                    for (int r = sel.Row; r <= sel.Row2; r++) {
                        RowWithDetails rd = _grid.Rows[r] as RowWithDetails;
                        if (rd != null) {
                            rd.IsCollapsed = false;
                        }
                    }
                }
            }

            // update the selection and its appearance
            _sel = sel;
            if (_selMode == SelectionMode.ListBox) {
                var rows = _grid.Rows;
                for (int r = 0; r < rows.Count; r++) {
                    // Every row flag is rewritten, so rows outside the new range lose Selected as
                    // well as new rows gaining it.
                    rows[r].SetFlag(RowColFlags.Selected, sel.ContainsRow(r));
                }
            }
            _grid.UpdateSelectedItems(false);
            if (scrollIntoView) {
                _grid.ScrollIntoView(sel.Row, sel.Column);
            }

            // show or hide adorners
            _grid.UpdateAdornerLocation();
            // get the parent group
            GroupRow gr = _grid.FindParentGroup(sel, 0);

            // leave adorners alone when the grid is frozen; don't show them when the selection is on a collapsed group
            if (!_grid.HasFrozen) {
                // show adorners until drag completes
                if ((gr == null || !gr.IsCollapsed) && _grid.ApplyAdorner && (this.SelectionMode == SelectionMode.CellRange || this.SelectionMode == SelectionMode.RowRange)) {
                    _grid.ShowAdorners();
                } else {
                    _grid.HideAdorners();
                }
            }

            // update selected state across scrollable area
            var rangeDelta = GetRangeDelta(oldSel, sel).Keys;
            foreach (CellRange rng in rangeDelta) {
                UpdateRangeBrushes(rng);
            }

            // update selected state of headers
            if (_sel.Column >= 0 && _sel.Column2 < _grid.Columns.Count) {
                UpdateHeaderBackground(true);
            }
            if (_sel.Row >= 0 && _sel.Row2 < _grid.Rows.Count) {
                UpdateHeaderBackground(false);
            }
          
            _grid.UpdateMarquee();

            // fire selectionchanged event
            _grid.OnSelectionChanged(e);
        }
        // updates the gridPanel's IsSelected state to match Rows.IsSelected
        public void UpdateRowSelection() {
            // if we're in ListBox mode, select the rows in the selection
            if (_selMode == SelectionMode.ListBox) {
                // The loop stops at the first index outside 0..Count-1, so an empty or negative
                // selection sets nothing; rows are only set, never cleared here.
                for (int r = _sel.TopRow; r <= _sel.BottomRow && r > -1 && r < _grid.Rows.Count; r++) {
                    _grid.Rows[r].Selected = true;
                }
            }
        }
        // updates the Background and Foreground of the displayed cells within the range
        public void UpdateRangeBrushes(CellRange rng) {
            // make sure the range is valid
            if (!_grid.IsRangeValid(rng)) {
                return;
            }

            // iterate over all cells in the range
            foreach (CellRange rc in rng.Cells) {
                // Works on the merged range so a merged block is restyled as one element keyed by
                // its top-left cell.
                CellRange rg = _grid.GetMergedRange(_grid.Cells, rc);
                // Hidden single cells are skipped, but merged ranges are always processed since
                // part of them may be visible.
                if (_grid.Columns[rg.Column].IsVisible && _grid.Rows[rg.Row].IsVisible || !rg.IsSingleCell) {
                    // Frozen rows and columns stay on screen outside ViewRange, so they are
                    // restyled even when scrolled past.
                    if (_grid.ViewRange.Intersects(rg) || rg.Row < _grid.Rows.Frozen || rg.Column < _grid.Columns.Frozen) {
                        ICellFactory cf = _grid.GetCellFactory();
                        // A throwaway cell is built only to learn the brushes the factory would
                        // now give; it is disposed once they are copied.
                        var newCell = cf.CreateCell(_grid, CellType.Cell, rg) as Border;
                        if (newCell != null) {
                            // get GridPanel for the this range
                            var gp = _grid.GetGridPanel(rng);

                            // get corresponding element for this range
                            rg = gp.GetSpecialCellRange(rg);
                            var oldCell = gp.GetCellElement(rg) as Border;
                            if (oldCell != null) {
                                // copy brushes from newCell to oldCell
                                CopyBrushes(oldCell, newCell);
                            }
                            cf.DisposeCell(_grid, CellType.Cell, newCell);
                        }
                    }
                }
            }
        }
        // copies brush properties from src to dst, including child elements
        private void CopyBrushes(DependencyObject dst, DependencyObject src) {
            // Brushes are copied only between elements of the same type, so the static
            // DependencyProperty fields read by reflection apply to both.
            if (src != null && dst != null && src.GetType() == dst.GetType()) {
                // Only properties declared directly on the type are scanned, so inherited brush
                // properties such as Background are not visited.
                foreach (var pi in dst.GetType().GetTypeInfo().DeclaredProperties.Where(p => p.GetMethod != null && p.GetMethod.IsStatic)) {
                    DependencyProperty dp = pi.GetValue(null) as DependencyProperty;
                    if (dp != null) {
                        Brush brush = src.ReadLocalValue(dp) as Brush;
                        if (brush != null) {
                            dst.SetValue(dp, brush);
                        } else {
                            brush = dst.ReadLocalValue(dp) as Brush;
                            if (brush != null) {
                                dst.ClearValue(dp);
                            }
                        }
                    }
                }
                if (src is Border && dst is Border) {
                    CopyBrushes(((Border)dst).Child, ((Border)src).Child);
                } else if (src is Panel && dst is Panel) {
                    var srcElements = ((Panel)src).Children;
                    var dstElements = ((Panel)dst).Children;
                    // Children are matched by index, so panels with differing child counts are
                    // left unchanged.
                    if (srcElements.Count == dstElements.Count) {
                        for (int i = 0; i < srcElements.Count; i++) {
                            CopyBrushes(dstElements[i], srcElements[i]);
                        }
                    }
                }
            }
        }
        // updates the background of the row/column header panels
        // based on the header's row/col selection state
        private void UpdateHeaderBackground(bool columns) {
            // update selected style for the specified GridPanel
            var gp = columns ? _grid.ColumnHeaders : _grid.RowHeaders;
            var back = columns ? _grid.ActualColumnHeaderBackground : _grid.ActualRowHeaderBackground;
            var selBack = columns ? _grid.ActualColumnHeaderSelectedBackground : _grid.ActualRowHeaderSelectedBackground;
            if (selBack == null) {
                return;
            }
            // Forces layout so the header panel holds its current children before they are walked.
            gp.UpdateLayout();
            foreach (UIElement ui in gp.Children) {
                Border border = ui as Border;
                if (border != null) {
                    // update row/column header indicator
                    CellRange rg = new CellRange(border);
                    if (columns && rg.Row > gp.Rows.Count - 1 || !columns && rg.Column > gp.Columns.Count - 1) {
                        continue;
                    }
                    // A row header in column 0 showing a row error keeps its error look instead of
                    // the selection background.
                    if (!columns && rg.Column == 0 && _grid.ShowErrors && _grid.ErrorStyle != null
                        && _grid.IsRangeValid(rg) && !string.IsNullOrEmpty(_grid.Rows[rg.Row].GetErrors(null))) {
                        continue;
                    }
                    RowCol rc;
                    if (columns) {
                        // The header range is widened to its whole column or row, so any selected
                        // cell in that line lights the header.
                        rg.Row = -1;
                        rg.Row2 = _grid.Rows.Count - 1;
                        rc = _grid.Columns[rg.Column];
                    } else {
                        rg.Column = -1;
                        rg.Column2 = _grid.Columns.Count - 1;
                        rc = _grid.Rows[rg.Row];
                    }
                    border.Background = GetSelectedState(rg) != SelectedState.None ? selBack : rc.HeaderBackground ?? back;
                }
            }
        }
        // returns the SelectedState of the specified cell range
        public SelectedState GetSelectedState(CellRange rng) {
            var sel = _grid.Selection;
            // cursor
            if (rng.Contains(sel.Row, sel.Column)) {
                return SelectedState.Cursor;
            }

            // selectedrows/columns
            if (_grid.Rows.IsSelected(rng.Row) || _grid.Columns.IsSelected(rng.Column)) {
                return SelectedState.Selected;
            }

            // selected
            sel = AdjustSelection(sel, true); // get the displayed selection
            // A range with a negative row or column stands for a header, selected when the
            // displayed selection covers its column or row.
            if (rng.Row < 0 && sel.ContainsColumn(rng.Column) || rng.Column < 0 && sel.ContainsRow(rng.Row)) {
                return SelectedState.Selected;
            }

            // apply selection mode
            if (_selMode == SelectionMode.ListBox) {
                return SelectedState.None;
            }
            if (!rng.Intersects(sel)) {
                return SelectedState.None;
            }
            return SelectedState.Selected;
        }

        // ** move selection using keyboard
        // rowMove, colMove specifies SelMove direction
        // extend specifies that the selection should be extended
        public void MoveSelection(SelMove rowMove, SelMove colMove, bool extend, double pageSize) {
            var rows = _grid.Rows;
            var cols = _grid.Columns;

            // start from active (or last active) cell
            CellRange reference = GetReferenceCell(rowMove, colMove, extend);

            // handle Tab/Backtab special cases; support wrapping
            if (colMove == SelMove.NextCell) {
                int c = cols.FindVisibleCell(reference.Column, SelMove.Next, pageSize);
                int r = reference.Row;
                // FindVisibleCell returning the same column means no further column, so Tab wraps
                // to the next row's first visible column.
                if (c == reference.Column) { // need to wrap...
                    r = rows.FindVisibleCell(r, SelMove.Next, pageSize);
                    if (r > reference.Row) { // only if next row available
                        c = cols.FindVisibleCell(0, SelMove.Next, pageSize);
                        // Stepping forward then back lands on the first visible column even when
                        // column 0 is hidden.
                        c = cols.FindVisibleCell(c, SelMove.Previous, pageSize);
                    }
                }
                _grid.Select(r, c, true);
            } else if (colMove == SelMove.PreviousCell) {
                int c = cols.FindVisibleCell(reference.Column, SelMove.Previous, pageSize);
                int r = reference.Row;
                if (c == reference.Column) { // need to wrap...
                    r = rows.FindVisibleCell(r, SelMove.Previous, pageSize);
                    if (r < reference.Row) { // only if previous available
                        c = cols.FindVisibleCell(cols.Count - 1, SelMove.Previous, pageSize);
                        // Mirrors the Tab case: stepping back then forward lands on the last
                        // visible column.
                        c = cols.FindVisibleCell(c, SelMove.Next, pageSize);
                    }
                }
                _grid.Select(r, c, true);
            } else {
                // get new visible row/column relative to reference cell
                int rNew = rows.FindVisibleCell(reference.Row, rowMove, pageSize);
                int cNew = cols.FindVisibleCell(reference.Column, colMove, pageSize);

                // apply move to stored selection
                if (extend) { // extend existing selection
                    var sel = _grid.Selection;
                    // Extending moves only the active corner; Row2 and Column2 stay as the anchor.
                    _grid.Select(rNew, cNew, sel.Row2, sel.Column2, true);
                } else { // don't extend selection
                    _grid.Select(rNew, cNew, true);
                }
            }
            // we may have moved out of the top (or bottom) row,
            // focus on grid in that case(not when editing or on mouse down in grid)
            if (_grid.ActiveEditor == null) {
                C1.Util.Util.SetFocus(_grid);
            }
        }
        // ** implementation

        // adjusts selection based on selection mode/invalidation mode
        internal CellRange AdjustSelection(CellRange rng, bool invalidating) {
            switch (_selMode) {
                case SelectionMode.Cell:
                    // Cell mode keeps only the active cell, dropping any extended corner.
                    rng = new CellRange(rng.Row, rng.Column);
                    break;
                case SelectionMode.Row:
                    rng.Row2 = rng.Row;
                    // When invalidating, row modes widen to all columns so whole rows repaint; the
                    // stored selection keeps its own columns.
                    if (invalidating) {
                        rng.Column = 0;
                        rng.Column2 = _grid.Columns.Count - 1;
                    }
                    break;
                case SelectionMode.RowRange:
                case SelectionMode.ListBox:
                    if (invalidating) {
                        rng.Column = 0;
                        rng.Column2 = _grid.Columns.Count - 1;
                    }
                    break;
                case SelectionMode.Column:
                    rng.Column2 = rng.Column;
                    if (invalidating) {
                        rng.Row = 0;
                        rng.Row2 = _grid.Rows.Count - 1;
                    }
                    break;
                case SelectionMode.ColumnRange:
                    if (invalidating) {
                        rng.Row = 0;
                        rng.Row2 = _grid.Rows.Count - 1;
                    }
                    break;
                case SelectionMode.CellRange:
                    break;
            }
            // intersect with current view range: do not show partial rows/columns
            if (invalidating) {
                var viewRange = _grid.ViewRange;
                // Frozen parts render outside the scrolled view, so the view range is stretched to
                // index 0 to keep them in the intersection.
                if (_grid.Columns.Frozen > 0) { // by default frozen columns will
                    viewRange.Column = 0;      // be rendered in GridPanel.TopLeft
                }
                if (_grid.Rows.Frozen > 0) { // by default frozen rows will
                    viewRange.Row = 0;      // be rendered in GridPanel.TopLeft
                }
                rng = rng.Intersection(viewRange);
            }
            return rng;
        }

        // calculates the cells that differ between the two selections, used
        // for invalidating only selected cells
        private CellRangeDictionary GetRangeDelta(CellRange r1, CellRange r2) {
            // clear dictionary
            _invCells.Clear();

            // always invalidate individual cells of original and new ranges
            _invCells[new CellRange(r1.Row, r1.Column)] = null;
            _invCells[new CellRange(r2.Row, r2.Column)] = null;

            // adjust the ranges according to the selection mode
            // to expand the invalidation areas
            r1 = AdjustSelection(r1, true);
            r2 = AdjustSelection(r2, true);

            // add cells of the first range that are not in the second
            foreach (CellRange cell in r1.Cells) {
                if (!r2.Contains(cell)) {
                    _invCells[cell] = null;
                }
            }
            // add cells of the second range that are not in the first
            foreach (CellRange cell in r2.Cells) {
                if (!r1.Contains(cell)) {
                    _invCells[cell] = null;
                }
            }
            // Returns the shared member dictionary, cleared on every call; the result stays valid
            // only until the next call.
            return _invCells;
        }

        // gets active cell or reference cell if there's no active cell
        private CellRange GetReferenceCell(SelMove rowMove, SelMove colMove, bool extend) {
            CellRange sel = _grid.Selection;
            CellRange reference = new CellRange(sel.Row, sel.Column);
            // Starts from the merged range of the active cell, so moves step off the far edge of a
            // merged block.
            reference = _grid.GetMergedRange(_grid.Cells, reference);
            switch (rowMove) {
                case SelMove.None: // key extends to arrows
                    reference.Row = sel.Row;
                    break;
                case SelMove.NextCell: // tab extends to Home or End
                case SelMove.Next:     // end extends to Home or End (select down-left)
                    // Moving forward starts from the bottom row of a merged block so one keystroke
                    // leaves the block.
                    reference.Row = reference.BottomRow;
                    break;
            }
            switch (colMove) {
                case SelMove.None: // key extends to arrows
                    reference.Column = sel.Column;
                    break;
                case SelMove.NextCell: // tab extends to Home or End
                case SelMove.Next:     // end extends to Home or End (select down-right)
                    reference.Column = reference.RightColumn;
                    break;
            }
            // done
            return reference;
        }
    }
}
