using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.BrateTra;

internal class SelectionManager
{
    // fields
    internal Grid2 Owner;
    internal SelectionModeEnum CurrentSelectionMode;
    internal CellRange SelectedRange;
    internal RowCol FirstRow, LastRow;
    internal RowCol FirstCol, LastCol;
    internal CellRange PreviousRange, PendingRange;
    internal bool IsMultiSelecting, SelectionSuspended;
    private List<CellRange> ranges;
    // ctor
    internal SelectionManager(Grid2 g)
    {
        Owner = g;
        CurrentSelectionMode = SelectionModeEnum.Default;
        // -2 marks no selection; IsRangeOutOfBounds accepts it.
        SelectedRange = new CellRange(Owner, -2, -2);
        ranges = new List<CellRange>();
    }
    // object model
    internal IList<CellRange> GetSelectedRanges()
    {
        return ranges.AsReadOnly();
    }
    internal SelectionModeEnum SelectionMode
    {
        get
        {
            return CurrentSelectionMode;
        }
        set
        {
            if (CurrentSelectionMode != value)
            {
                // Leaving ListBox mode clears every row's Selected flag, since other modes read
                // rows through IsCellSelected too.
                if (CurrentSelectionMode == SelectionModeEnum.ListBox)
                {
                    RowCollection rows = Owner.Rows;
                    for (int r = 0; r < Owner.Rows.Count; r++)
                        rows[r].SetFlag(RowFlag.Selected, false);
                }
                CurrentSelectionMode = value;
                Owner._Change(GridChangedTypeEnum.RepaintGrid);
            }
        }
    }
    internal void SelectRanges(BrateTraBase e, IList<CellRange> rList, bool show, bool select)
    {
        if (SelectionMode != SelectionModeEnum.MultiRange)
            throw new InvalidOperationException(RuntimeStrings.Errors.SelectionModeIsNotMultiRange);
        // Editing must finish first; if the editor refuses, the selection stays as it was.
        if (e != null && !e.FinishEditing())
            return;
        foreach (var r in rList)
            if (IsRangeOutOfBounds(r))
                throw new IndexOutOfRangeException(RuntimeStrings.Errors.InvalidSelectParam);

        PreviousRange = SelectedRange;
        // PendingRange is the last range because it becomes the active selection and the one event
        // handlers see.
        PendingRange = rList.Last();
        Owner._Change(GridChangedTypeEnum.BeforeSelChange);
        // SelectionSuspended lets a BeforeSelChange handler veto the change unless select forces
        // it; nothing is cleared in that case.
        if (SelectionSuspended && !select)
            return;

        // erase current ranges
        ClearRanges();
        // add to list and repaint
        ranges.AddRange(rList);
        // The last range is left out here because ApplySelection repaints it as the new
        // SelectedRange.
        foreach (var rg in rList.Take(rList.Count - 1))
            Owner._Change(GridChangedTypeEnum.RepaintRange, rg);
        // set last range to selection
        IsMultiSelecting = true;
        ApplySelection(e, rList.Last(), show, select, true);
        IsMultiSelecting = false;
    }
    internal void SelectRange(BrateTraBase e, CellRange range, bool show, bool select)
    {
        IsMultiSelecting = true;
        ApplySelection(e, range, show, select, false);
        IsMultiSelecting = false;
    }
    internal void ApplySelection(BrateTraBase e, CellRange cr, bool show, bool select, bool bAll)
    {
        // check for proper selection
        if (cr.Equals(SelectedRange) && CurrentSelectionMode != SelectionModeEnum.ListBox)
            return;
        // check for proper parameters
        if (IsRangeOutOfBounds(cr))
            throw new IndexOutOfRangeException(RuntimeStrings.Errors.InvalidSelectParam);
        // end cell edit
        if (e != null && !e.FinishEditing())
            return;
        // normalize invalid cells to -1
        if (IsRangeOutOfBounds(cr))
            cr = new CellRange(Owner, -1, -1);

        // listbox mode
        if (CurrentSelectionMode == SelectionModeEnum.ListBox)
            Owner.Rows.aau = true;

        // store old and new for events
        PreviousRange = SelectedRange;
        PendingRange = cr;

        // raise BeforeSelChange event
        if (!bAll)
        {
            Owner._Change(GridChangedTypeEnum.BeforeSelChange);

            // selection suspended?
            if (SelectionSuspended && !select)
                return;
        }

        // mark selected rows and columns
        if (CurrentSelectionMode == SelectionModeEnum.ListBox && !select)
        {
            int first = -1;
            int lastrow = -1;
            int cnt = 0;
            RowCollection rows = Owner.Rows;
            for (int r = 0; r < rows.Count; r++)
            {
                bool bSel = cr.ContainsRow(r);
                // In these visibility modes hidden rows never keep the Selected flag even inside
                // the range.
                if (Owner.bb_.ao_ == VisibilityMode.Highlight
                    || Owner.bb_.ao_ == VisibilityMode.Both
                    || Owner.bb_.ao_ == VisibilityMode.Stretch)
                    bSel = bSel && Owner.Rows[r].IsVisible;
                // Only rows whose flag actually changed are counted, so untouched rows are not
                // repainted.
                if (rows[r].SetFlag(RowFlag.Selected, bSel))
                {
                    if (first < 0)
                        first = r;
                    lastrow = r;
                    cnt++;
                }
            }
            // One or two changed rows are repainted one at a time, so two far apart rows do not
            // repaint everything between them; three or more get one span from first to last.
            if (cnt > 0 && cnt <= 2)
            {
                Owner._Change(GridChangedTypeEnum.RowSelected, first, -1, first, -1);
                if (lastrow != first)
                    Owner._Change(GridChangedTypeEnum.RowSelected, lastrow, -1, lastrow, -1);
            }
            else
                Owner._Change(GridChangedTypeEnum.RowSelected, first, -1, lastrow, -1);
        }

        // normalize selection flags (using normalized copy of cellranges)
        CellRange r1 = SelectedRange, r2 = cr;
        switch (CurrentSelectionMode)
        {
            case SelectionModeEnum.ListBox:
                r1 = new CellRange(Owner, SelectedRange.r1, SelectedRange.c1);
                r2 = new CellRange(Owner, cr.r1, cr.c1);
                break;
            case SelectionModeEnum.Row:
            case SelectionModeEnum.RowRange:
                int fc = Owner.Cols.Fixed;
                int last_col = Owner.Cols.Count - 1;
                r1 = new CellRange(Owner, SelectedRange.r1, fc, SelectedRange.r2, last_col);
                r2 = new CellRange(Owner, cr.r1, fc, cr.r2, last_col);
                break;
            case SelectionModeEnum.Column:
            case SelectionModeEnum.ColumnRange:
                int fr = Owner.Rows.Fixed;
                int last_row = Owner.Rows.Count - 1;
                r1 = new CellRange(Owner, fr, SelectedRange.c1, last_row, SelectedRange.c2);
                r2 = new CellRange(Owner, fr, cr.c1, last_row, cr.c2);
                break;
            default:
                // Default modes repaint the span covering old and new when they overlap;
                // otherwise old and new are repainted separately below.
                CellRange rg = r1.Intersect(cr);
                if (rg.IsValid)
                    r1 = new CellRange(Owner,
                        Math.Min(Math.Min(r1.r1, r1.r2), Math.Min(cr.r1, cr.r2)),
                        Math.Min(Math.Min(r1.c1, r1.c2), Math.Min(cr.c1, cr.c2)),
                        Math.Max(Math.Max(r1.r1, r1.r2), Math.Max(cr.r1, cr.r2)),
                        Math.Max(Math.Max(r1.c1, r1.c2), Math.Max(cr.c1, cr.c2)));
                break;
        }

        SetSelectedRange(cr);

        // adjust crRange.r1 and col to be the anchor
        Owner.CurSel.ChangeRC(r2.r1, r2.c1);
        Owner._Change(GridChangedTypeEnum.AfterSelChange);

        // adjust marquee
        if (Owner.bb_.MarqueeStyle.BorderMode == MarqueeBorderMode.CellRange)
            r1.Inflate(5, 5); // include drawing the border on all sides in repaint range

        // clip the repaint range to the visible area
        Rectangle rv = new Rectangle();
        if (e != null)
            rv = e.ScrollableRectangle;

        // Clip only when both corners are off screen, so a large selection repaints only its
        // visible part; a partly visible range is repainted whole.
        if (e != null &&
            !e.IsCellVisible(r1.r1, r1.c1) &&
            !e.IsCellVisible(r1.r2, r1.c2) &&
            rv.Width > 0 && rv.Height > 0)
        {
            CellRange visSel = r1.Intersect(e.VisibleRange);
            if (visSel.IsValid)
                r1 = visSel;
        }

        Owner._Change(GridChangedTypeEnum.RepaintRange, r1);

        // redraw grid now and show the cell
        if (show && e != null)
        {
            // Update forces the pending repaint before ShowCell scrolls, so stale highlight is not
            // scrolled into view.
            Owner._Change(GridChangedTypeEnum.Update);
            e.ShowCell(SelectedRange.r2, SelectedRange.c2);
        }

        if (Owner.bb_.MarqueeStyle.BorderMode == MarqueeBorderMode.CellRange)
            r2.Inflate(5, 5); // include drawing the border on all sides in repaint range

        // repeat for the new range
        if (e != null &&
            !e.IsCellVisible(r2.r1, r2.c1) &&
            !e.IsCellVisible(r2.r2, r2.c2) &&
            rv.Width > 0 && rv.Height > 0)
        {
            CellRange vis = r2.Intersect(e.VisibleRange);
            if (vis.IsValid)
                r2 = vis;
        }

        Owner._Change(GridChangedTypeEnum.RepaintRange, r2);
    }

    internal void SelectRows(BrateTraBase e, int r1, int r2, bool select, RowCollection listCol)
    {
        Grid2 g = Owner;
        RowCollection rows = g.Rows;

        // check should edit cell
        if (!e.FinishEditing())
            return;
        // Set before the events and reset by CancelMulti when the change is vetoed.
        rows.aau = true;

        // normal
        if (listCol == null)
        {
            // renormalize selection to use our new row
            PendingRange = PreviousRange = SelectedRange;
            // Only the rows change; the columns of the current selection carry over.
            PendingRange.r1 = PendingRange.r2 = r1;

            // adjust crRange.r1 and col to be the anchor
            g._Change(GridChangedTypeEnum.BeforeSelChange);
            if (CancelMulti(rows))
                return;

            // repaint the current selection
            g._Change(GridChangedTypeEnum.RepaintRange, SelectedRange);

            // mark selected rows and columns
            SelectedRange.r1 = SelectedRange.r2 = r1;
            // Here r2 is used as a column index, applied only outside the fixed columns.
            if (r2 >= g.Cols.Fixed)
                SelectedRange.c1 = SelectedRange.c2 = r2;
            LastRow = FirstRow = rows[r1];
            rows[r1].SetFlag(RowFlag.Selected, select);

            // repaint the new selection
            g._Change(GridChangedTypeEnum.RowSelected, SelectedRange);
            g._Change(GridChangedTypeEnum.AfterSelChange, r1, -1);
        }
        // columns collection
        else
        {
            int r1off = -1, r2off = -1;

            PreviousRange = PendingRange = SelectedRange;
            PendingRange.r2 = r1;

            // adjust crRange.r1 and col to be the anchor
            g._Change(GridChangedTypeEnum.BeforeSelChange);
            if (CancelMulti(rows))
                return;

            // mark rows selected, stuff off to either side so we
            // can repaint appropriately and don't repaint unchanged rows
            for (int r = SelectedRange.TopRow; r <= SelectedRange.BottomRow; r++)
            {
                if (!PendingRange.ContainsRow(r))
                {
                    if (rows[r].SetFlag(RowFlag.Selected, listCol.Contains(rows[r])))
                    {
                        if (r1off < 0) r1off = r;  // first changed row outside current selection
                        r2off = r;                 // last changed row outside current selection
                    }
                }
            }
            SelectedRange = PendingRange;
            // Second pass marks every row of the new range with select; the span grows to include
            // those changes.
            for (int r = SelectedRange.TopRow; r <= SelectedRange.BottomRow; r++)
            {
                if (rows[r].SetFlag(RowFlag.Selected, select))
                {
                    if (r1off < 0) r1off = r;      // first changed row inside new selection
                    r2off = r;                     // last changed row inside new selection
                }
            }

            // repaint the current selection & marked rows
            g._Change(GridChangedTypeEnum.RowSelected, r1off, -1, r2off, -1);
            g._Change(GridChangedTypeEnum.AfterSelChange, r1off, -1, r2off, -1);

            e.bb(r1, r2, true, false);
        }
    }

    private bool CancelMulti(RowCollection rows)
    {
        if (SelectionSuspended)
        {
            rows.aau = false;
            return true;
        }
        return false;
    }

    internal bool IsCellSelected(int r, int c)
    {
        // invalid cells can't be selected
        if (Owner.IsInvalid(r, c))
            return false;
        switch (CurrentSelectionMode)
        {
            case SelectionModeEnum.Cell:       // only the current cell is selected
                if (r == SelectedRange.r1 && c == SelectedRange.c1) return true;
                break;
            case SelectionModeEnum.CellRange:  // current range of cells selected
                if (SelectedRange.Contains(r, c)) return true;
                break;
            case SelectionModeEnum.Default:    // current range of cells selected
                if (SelectedRange.Contains(r, c)) return true;
                break;
            case SelectionModeEnum.Row:        // the current row is selected
                if (r == SelectedRange.r1) return true;
                break;
            case SelectionModeEnum.RowRange:   // only entire rows can be selected
                if (SelectedRange.ContainsRow(r)) return true;
                break;
            case SelectionModeEnum.Column:     // the current column is selected
                if (c == SelectedRange.c1) return true;
                break;
            case SelectionModeEnum.ColumnRange:// only entire columns can be selected
                if (SelectedRange.ContainsCol(c)) return true;
                break;
            // MultiRange checks the stored ranges and the active SelectedRange, which may not yet
            // be in the list.
            case SelectionModeEnum.MultiRange: // current range of cells selected
                foreach (var rg in ranges)
                {
                    if (rg.Contains(r, c)) return true;
                }
                if (SelectedRange.Contains(r, c)) return true;
                break;
        }
        // user selected
        Grid2 g = Owner;
        // Rows or columns flagged Selected count in every mode, on top of the mode's own range
        // test.
        if (r < g.Rows.Count && c < g.Cols.Count)
        {
            if (g.Rows[r].Selected || g.Cols[c].Selected)
                return true;
        }
        return false;
    }

    // true if cross-cell stuff allowed
    internal bool IsRangeMode()
    {
        switch (CurrentSelectionMode)
        {
            case SelectionModeEnum.Cell:
            case SelectionModeEnum.Row:
            case SelectionModeEnum.Column:
                return false;
        }
        return true;
    }

    // true if specified cell is the ActiveCell
    internal bool IsFocusCell(int r, int c)
    {
        return (r == SelectedRange.r1 && c == SelectedRange.c1);
    }

    internal bool IsFocusHidden()
    {
        return !Owner.IsCellEditable(SelectedRange.r1, SelectedRange.c1);
    }

    internal CellRange GetSelectedRange()
    {
        return SelectedRange;
    }

    internal CellRange GetExpandedRange()
    {
        // normalize the selection to just rows or columns if the range
        // is selected as such
        CellRange cr = GetSelectedRange();
        switch (CurrentSelectionMode)
        {
            case SelectionModeEnum.Column:
            case SelectionModeEnum.ColumnRange:
                cr.r1 = Owner.Rows.Fixed;
                cr.r2 = Owner.Rows.Count - 1;
                break;

            case SelectionModeEnum.Row:
            case SelectionModeEnum.RowRange:
            case SelectionModeEnum.ListBox:
                cr.c1 = Owner.Cols.Fixed;
                cr.c2 = Owner.Cols.Count - 1;
                break;
        }

        return cr;
    }

    internal Point GetFocusPoint()
    {
        return new Point(SelectedRange.c1, SelectedRange.r1);
    }

    internal bool IsRangeOutOfBounds(CellRange r)
    {
        // -2 is allowed as the empty value used at construction; anything lower, or beyond the
        // last row or column, is out of bounds.
        if (r.r1 < -2 || r.c1 < -2 || r.r2 < -2 || r.c2 < -2)
            return true;
        Grid2 g = Owner;
        int count = g.Rows.Count - 1;
        if (r.r1 > count || r.r2 > count)
            return true;
        count = g.Cols.Count - 1;
        if (r.c1 > count || r.c2 > count)
            return true;
        return false;
    }

    internal void SyncSelectionWithGrid(GridChangedTypeEnum chg)
    {
        PendingRange = PreviousRange = SelectedRange;

        Grid2 g = Owner;

        // at this time, we can't be sure if selected rows and columns are valid.
        // we check if they are inside the current range of cells; otherwise use current cell.
        int r1 = PendingRange.r1;
        // Clamp each corner separately; each RowCol field remembers the row or column object so
        // the selection follows it when indexes shift after inserts, deletes or moves.
        ClampIndex(g.Rows, ref r1, ref FirstRow);
        PendingRange.r1 = r1;

        int r2 = PendingRange.r2;
        ClampIndex(g.Rows, ref r2, ref LastRow);
        PendingRange.r2 = r2;

        int c1 = PendingRange.c1;
        ClampIndex(g.Cols, ref c1, ref FirstCol);
        PendingRange.c1 = c1;

        int c2 = PendingRange.c2;
        ClampIndex(g.Cols, ref c2, ref LastCol);
        PendingRange.c2 = c2;

        // assign range
        if (!PendingRange.Equals(PreviousRange))
        {
            // SelectRange passes a null grid, so no editing is finished, nothing scrolls and no
            // visibility clipping is done.
            SelectRange(null, PendingRange, false, true);
            SelectedRange = PendingRange;
        }
    }

    /// <summary>
    /// Rules: -1 stays -1 and clears the remembered object; an index in the fixed area moves to the
    /// first scrollable one; a remembered object still in the collection wins over the raw index;
    /// past the end clamps to Count - 1, or -2 when nothing scrollable remains.
    /// </summary>
    internal void ClampIndex(RowColCollection rowCol, ref int item, ref RowCol rowNewOrColNew)
    {
        if (item == -1) // null selection, return
        {
            rowNewOrColNew = null;
            return;
        }

        // the selection should not be in the fixed area
        if (item < rowCol.Fixed && rowCol.Count > rowCol.Fixed)
        {
            item = rowCol.Fixed;
            rowNewOrColNew = rowCol[item];
            return;
        }

        // always refer to the column if it's OK
        if (item >= 0 && item < rowCol.Count && rowCol[item] == rowNewOrColNew)
            return;

        // maintain selection on index change
        if (rowNewOrColNew != null && rowCol.Count >= rowCol.Fixed)
        {
            // Looks the remembered object up by identity, so a row moved from index 5 to 2 keeps
            // the selection on index 2.
            int i = rowCol.m.IndexOf(rowNewOrColNew);
            if (i > -1 && (i >= rowCol.Fixed))
            {
                item = i;
                return;
            }
        }

        // user changed row or column index, update item value
        if (item >= rowCol.Count)
        {
            item = rowCol.Count - 1;
            if (item < rowCol.Fixed)
                item = -2;  // grids with a one-row scrollable area...
        }
        rowNewOrColNew = (item > -1) ? rowCol[item] : null;
    }

    internal void ClearAnchors()
    {
        FirstRow = LastRow = null;
    }

    internal void SwapListBoxSelection(int r, int c)
    {
        if (CurrentSelectionMode == SelectionModeEnum.ListBox && r != c)
        {
            Owner.Rows[r].SetFlag(RowFlag.Selected, false);
            Owner.Rows[c].SetFlag(RowFlag.Selected, true);
        }
    }

    internal void SetSelectedRange(CellRange cr)
    {
        Grid2 g = Owner;
        // assign selection range
        SelectedRange = cr;
        // set internal RowCols
        FirstRow = g.IsValidRow(cr.r1) ? g.Rows[cr.r1] : null;
        LastRow = g.IsValidRow(cr.r2) ? g.Rows[cr.r2] : null;
        FirstCol = g.IsValidCol(cr.c1) ? g.Cols[cr.c1] : null;
        LastCol = g.IsValidCol(cr.c2) ? g.Cols[cr.c2] : null;
    }

    internal void AddCurrentRange()
    {
        if (SelectionMode != SelectionModeEnum.MultiRange)
            throw new InvalidOperationException(RuntimeStrings.Errors.SelectionModeIsNotMultiRange);
        // Stops the same active range being stored twice in a row.
        if (ranges.Count > 0 && ranges.Last() == SelectedRange)
            return;
        ranges.Add(SelectedRange);
    }

    internal void CommitCurrentRange()
    {
        ReplaceOrAddRange(SelectedRange);
    }
    /// <summary>
    /// The last list entry holds the range still being dragged; it is overwritten until
    /// AddCurrentRange starts a new one.
    /// </summary>
    internal void ReplaceOrAddRange(CellRange range)
    {
        if (ranges.Count > 0)
            ranges[ranges.Count - 1] = range;
        else
            ranges.Add(range);
    }
    internal void ExtendRangeTo(int r, int c)
    {
        // Keeps the anchor corner of the active selection and moves the opposite corner to (r, c).
        var cr = new C1.Win.BrateTra.CellRange(Owner, SelectedRange.r1, SelectedRange.c1, r, c);
        ReplaceOrAddRange(cr);
    }
    #region Clear Selection
    internal void ClearRanges()
    {
        // Each old range is repainted before the list is emptied so its highlight is removed on
        // screen.
        foreach (var rg in ranges)
            Owner._Change(GridChangedTypeEnum.RepaintRange, rg);
        ranges.Clear();
    }
    #endregion
}
