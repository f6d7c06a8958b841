// The iOS form of the grid base, which no iOS part holds: the Android grid's GridBase (005_C1AndroidGrid/src/GridBase.DragDropHitTestAndInput.cs)
// carried over to UIKit (views, colours, fonts, the scroll view holding the root panel of the four cell panels), with
// what only the Android grid has left out (cell recycling and animations, frozen panels, drag-to-move and
// auto-scrolling, action-mode menus, scroll bar settings). Members only the iOS files call are in GridBase.iOS.cs.
#pragma warning disable 1591
using System;
using CoreGraphics;
using Foundation;
using UIKit;
using System.ComponentModel;
using System.Linq;
using System.Text;
using C1.iOS.Core;

namespace C1.iOS.Grid
{
    /// <summary>
    /// Represents an abstract multi-column interactive grid control.
    /// </summary>
    public partial class GridBase : ViewGroup, IDependencyObject, IComponent, IDisposable
    {
        #region Manipulation methods


        #endregion

        #region Drag&drop methods

        private bool IsDragging
        {
            get { return _draggingColumn != null || _draggingRow != null; }
        }

        // get the nearest valid drop index suitable for drag index
        private int GetValidColumnDropIndex(int dragIndex, int dropIndex)
        {
            // Walks dropIndex one step at a time back toward dragIndex and stops at the first
            // index CellFactory accepts. If none is accepted before the two meet, the column stays
            // where it is. For example, drag 2 and drop 6 tries 6, then 5, 4 and 3, and returns 2
            // if all of them are refused.
            for (; dragIndex != dropIndex; dropIndex += Math.Sign(dragIndex - dropIndex))
            {
                if (CellFactory.CanDropColumn(dragIndex, dropIndex))
                {
                    // we have found the valid index
                    return dropIndex;
                }
            }
            return dragIndex;
        }

        // get the nearest valid drop index suitable for drag index
        private int GetValidRowDropIndex(int dragIndex, int dropIndex)
        {
            // Same search for rows: it steps from the proposed drop index back toward the dragged
            // row, and falls back to the dragged row itself when no index in between is accepted.
            for (; dragIndex != dropIndex; dropIndex += Math.Sign(dragIndex - dropIndex))
            {
                if (CellFactory.CanDropRow(dragIndex, dropIndex))
                {
                    // we have found the valid index
                    return dropIndex;
                }
            }
            return dragIndex;
        }
        
        // moves with column until the position falls into the column area with a new index 

        // moves with row until the position falls into the row area with a new index 

        // returns row info for row placed with a displacement at zero-based ordinal index

        // returns column info for column placed with a displacement at zero-based ordinal index

        // returns offset for row displaced with a displacement at zero-based ordinal index

        // returns offset for column displaced with a displacement at zero-based ordinal index




        





        #endregion

        #region Hit test methods

        private C1Point GetClosestVortex(C1Point position)
        {
            int row = 0, column = 0;

            for (row = 0; row < CellFactory.RowsCount; row++)
            {
                var offset = CellFactory.GetRowOffset(row);
                double height = CellFactory.GetRowInfo(row).GetRenderHeight();
                // A position before a row's midpoint snaps to that row's top edge. Past every row,
                // the result is RowsCount, which is the bottom edge of the last row.
                if (position.Y - offset < height / 2)
                {
                    break;
                }
            }

            for (column = 0; column < CellFactory.ColumnsCount; column++)
            {
                var offset = CellFactory.GetColumnOffset(column);
                double width = CellFactory.GetColumnInfo(column).GetRenderWidth();
                // Column edges snap the same way. The result can be ColumnsCount, meaning the
                // right edge.
                if (position.X - offset < width / 2)
                {
                    break;
                }
            }
            return new C1Point(column, row);
        }

        private void GetClosestHeaderEdges(C1Point position, double threshold, out int col, out int row)
        {
            // find column edges
            if (CellFactory.GetRowOffset(0) < position.Y && position.Y < CellFactory.GetRowOffset(CellFactory.ColumnHeaderRowsCount))
            {
                col = GetClosestColumnEdge(position, threshold);
            }
            else
            {
                col = -1;
            }

            // Row edges can only be grabbed when the X position is inside the row header columns.
            if (CellFactory.GetColumnOffset(0) < position.X && position.X < CellFactory.GetColumnOffset(CellFactory.RowHeaderColumnsCount))
            {
                row = GetClosestRowEdge(position, threshold);
            }
            else
            {
                row = -1;
            }
        }

        private int GetClosestColumnEdge(C1Point position, double radius)
        {
            // The search starts one column before the hit column, because the left edge of the hit
            // column is the right edge of the previous one.
            int startColumn = Math.Max(0, CellFactory.GetColumnAtPosition(CellFactory.FullRange, position.X, true) - 1);
            int index = -1;
            for (int i = startColumn; i < CellFactory.ColumnsCount; i++)
            {
                var info = CellFactory.GetColumnInfo(i);
                if (info.IsVisible)
                {
                    var offset = CellFactory.GetColumnOffset(i + 1);
                    var distance = offset - position.X;
                    // When several edges fall within the radius, the last one found wins. The
                    // search stops once edges lie beyond the radius to the right. Hidden columns
                    // are skipped.
                    if (Math.Abs(distance) < radius)
                    {
                        index = i;
                    }
                    else if (distance > radius)
                    {
                        break;
                    }
                }
            }
            return index;
        }

        private int GetClosestRowEdge(C1Point position, double radius)
        {
            int startRow = Math.Max(0, CellFactory.GetRowAtPosition(CellFactory.FullRange, position.Y, true) - 1);
            int index = -1;
            for (int i = startRow; i < CellFactory.RowsCount; i++)
            {
                var info = CellFactory.GetRowInfo(i);
                if (info.IsVisible)
                {
                    var offset = CellFactory.GetRowOffset(i + 1);
                    var distance = offset - position.Y;
                    // Same as for columns. The last matching visible row edge wins, and -1 is
                    // returned when none is near.
                    if (Math.Abs(distance) < radius)
                    {
                        index = i;
                    }
                    else if (distance > radius)
                    {
                        break;
                    }
                }
            }
            return index;
        }

        #endregion

        #region Input events
        /// <summary>
        /// Raises the CellTapped event in a cancellable manner.
        /// </summary>
        /// <param name="cellType">The cell type participating in the event.</param>
        /// <param name="range">The range of cells participating in the event.</param>
        /// <param name="te">C1TappedEventArgs instance containing the event data.</param>
        protected internal virtual void OnCellTapped(GridCellType cellType, GridCellRange range, C1TappedEventArgs te)
        {
            var e = new GridInputEventArgs(true, cellType, range, te);
            OnCellTapped(e);

            if (!e.Cancel)
            {
                if (e.CellType == GridCellType.TopLeft)
                {
                    // Tapping the top-left cell selects all only if pending editing finishes. That
                    // way uncommitted editing is never discarded silently.
                    if (FinishEditing(false, true))
                    {
                        SelectAll();
                        if (Selection != null)
                            SetCursor(Selection.Row, Selection.Column);
                    }
                }
                else if (e.CellType == GridCellType.RowHeader)
                {
                    if (CellFactory.CellsColumnsCount > 0)
                    {
                        var col = CursorRange != null ? CursorRange.Column : 0;
                        if (SetCursor(e.CellRange.Row, col))
                        {
                            var range2 = new GridCellRange(e.CellRange.Row, -1, e.CellRange.Row2, -1);
                            // The tapped rows are scrolled into view first. The selection then
                            // covers every data column in those rows.
                            ScrollIntoView(range2, 8, false);
                            range2 = new GridCellRange(e.CellRange.Row, 0, e.CellRange.Row2, CellFactory.CellsColumnsCount - 1);
                            if (SelectionMode == GridSelectionMode.CellRange || SelectionMode == GridSelectionMode.RowRange)
                            {
                                // Merged cells are expanded only in modes that select ranges. This
                                // stops a merge from cutting across the full-row selection.
                                range2 = ExpandToMergedRanges(GridCellType.Cell, range2).Item2;
                            }
                            Select(range2, false, false);
                        }
                    }
                }
                else if (e.CellType == GridCellType.Cell)
                {
                    if (SetCursor(e.CellRange.Row, e.CellRange.Column))
                    {
                        Select(e.CellRange, true, false);
                    }
                }
            }
        }

        /// <summary>
        /// Raises the CellDoubleTapped event in a cancellable manner. Starts editing and selecting the current cell.
        /// </summary>
        /// <param name="cellType">The cell type participating in the event.</param>
        /// <param name="range">The range of cells participating in the event.</param>
        /// <param name="te">C1TappedEventArgs instance containing the event data.</param>
        protected internal virtual void OnCellDoubleTapped(GridCellType cellType, GridCellRange range, C1TappedEventArgs te)
        {
            var e = new GridInputEventArgs(true, cellType, range, te);
            OnCellDoubleTapped(e);
            if (!e.Cancel && e.CellType == GridCellType.Cell)
            {
                StartEditing(e.CellRange.Row, e.CellRange.Column, false);
            }
        }

        /// <summary>
        /// Raises the CellLongPressed event in a cancellable manner.
        /// </summary>
        /// <param name="cellType">The cell type participating in the event.</param>
        /// <param name="range">The range of cells participating in the event.</param>
        /// <param name="te">C1TappedEventArgs instance containing the event data.</param>
        protected internal virtual void OnCellLongPressed(GridCellType cellType, GridCellRange range, C1TappedEventArgs te)
        {
            var e = new GridInputEventArgs(true, cellType, range, te);
            OnCellLongPressed(e);

            if (!e.Cancel && !e.Cancel)
            {
                if (e.CellType == GridCellType.Cell)
                {
                    // A long press on an already selected cell keeps the existing selection, so a
                    // context action can apply to all of it.
                    if (GetSelectedState(e.CellRange) != GridSelectedState.Selected)
                    {
                        if (SetCursor(e.CellRange.Row, e.CellRange.Column))
                        {
                            Select(e.CellRange, false, false);
                        }
                    }
                }
            }
        }

        internal Tuple<GridCellType?, GridCellRange> ExpandToMergedRanges(GridCellType cellType, GridCellRange range)
        {
            var r = CellFactory.ConvertToGlobalRange(cellType, range);
            // expand selection with merged ranges 
            r = ExpandToMergedRanges(r);
            return CellFactory.ConvertToPanelRange(r);
        }

        internal GridCellsPanelRange ExpandToMergedRanges(GridCellsPanelRange range)
        {
            var rng = range;
            var res = rng;
            // Repeats until the range stops growing, because adding one merged range can bring in
            // cells that belong to other merged ranges.
            while (true)
            {
                foreach (var i in rng.Cells)
                {
                    var mmr = MergeManager.GetMergedRange(i);
                    res = res.Union(mmr);
                }
                if (res != rng)
                {
                    rng = res;
                    continue;
                }
                break;
            }
            return rng;
        }
        #endregion

        #region Keyboard
        internal bool HandleKeyDown(UIKeyCommand e)
        {
            return _keyboardHandler.HandleKeyDown(e);
        }

        #endregion

        // Key handling

        // Copy / Paste

        /// <summary>Copies the selected cells to the clipboard, removing the old content.</summary>
        public virtual void Cut()
        {
            var rngLocal = (SelectionMode == GridSelectionMode.None) ? CursorRange : Selection;
            var range = CellFactory.ConvertToGlobalRange(GridCellType.Cell, rngLocal);
            // Nothing is placed on the clipboard and nothing is cleared when there is no range.
            if (range == null || range.ColumnsCount == 0 || range.RowsCount == 0)
            {
                return;
            }

            UIPasteboard.General.String = GetClipString(range);
            CutGridContent(range);
        }

        /// <summary>Copies the selected cells to the clipboard.</summary>
        public virtual void Copy()
        {
            var rngLocal = (SelectionMode == GridSelectionMode.None) ? CursorRange : Selection;
            if (rngLocal == null)
                return;
            var range = CellFactory.ConvertToGlobalRange(GridCellType.Cell, rngLocal);
            UIPasteboard.General.String = GetClipString(range);
        }

        internal bool CanPaste(GridCellRange range)
        {
            return range.Cells.Any(r => CellFactory.AllowEditing(r));
        }

        /// <summary>Pastes the current content of the clipboard into the selected cells.</summary>
        public virtual void Paste()
        {
            try
            {
                var rngLocal = (SelectionMode == GridSelectionMode.None) ? CursorRange : Selection;
                if (rngLocal == null)
                    return;
                var clip = UIPasteboard.General.String;
                SetClipString(clip, CellFactory.ConvertToGlobalRange(GridCellType.Cell, rngLocal));
            }
            catch
            {
                // swallow exceptions
            }
        }

        private string GetClipString(GridCellsPanelRange rng)
        {
            var sb = new StringBuilder();

            // if rng is multicell and equal to merged range => single cell
            if (!rng.IsSingleCell)
            {
                // A selection that is exactly one merged range is copied as a single cell. This
                // avoids repeating its text for each covered cell.
                var singleCell = new GridCellsPanelRange(rng.Row, rng.Column);
                if (MergeManager.GetMergedRange(singleCell) == rng)
                {
                    rng = singleCell;
                }
            }

            var moreRows = false;
            foreach (var r in CellFactory.EnumerateRows(rng.Row, rng.RowsCount))
            {
                if (moreRows)
                    sb.AppendLine();
                moreRows = true;

                var moreCols = false;
                foreach (var c in CellFactory.EnumerateColumns(rng.Column, rng.ColumnsCount))
                {
                    if (moreCols)
                        sb.Append('\t');
                    moreCols = true;

                    var r1 = new GridCellsPanelRange(r.Item1, c.Item1);

                    var text = CellFactory.GetCellText(r1);
                    // Tabs inside cell text are replaced by spaces, because tabs separate columns
                    // in the clip format.
                    text = text.Replace('\t', ' ');
                    sb.Append(text);
                }
            }
            return sb.ToString();
        }

        private void SetClipString(string text, GridCellsPanelRange rng)
        {
            // prepare
            text = text.Replace("\r\n", "\r");
            if (text.EndsWith("\r"))
            {
                text = text.Substring(0, text.Length - 1);
            }

            // loop over clip text
            var rows = text.Split('\r', '\n');
            var r = 0;
            GridCellsPanelRange pasted = null;
            // Pasting into a single cell spreads out to the full size of the clip. Pasting into a
            // range is limited to the smaller of the clip and the range.
            foreach (var i in CellFactory.EnumerateRows(rng.Row, Math.Min(rows.Length, rng.IsSingleCell ? int.MaxValue : rng.RowsCount)))
            {
                var cols = rows[r].Split('\t');
                var c = 0;
                foreach (var j in CellFactory.EnumerateColumns(rng.Column, Math.Min(cols.Length, rng.IsSingleCell ? int.MaxValue : rng.ColumnsCount)))
                {
                    // read value from clip text
                    var value = cols[c];

                    var r1 = new GridCellsPanelRange(i.Item1, j.Item1);
                    // Cells that cannot be edited are skipped but still counted, so the clip
                    // columns stay aligned with the grid columns.
                    if (CellFactory.AllowEditing(r1))
                    {
                        try
                        {
                            // get merged range
                            r1 = MergeManager.GetMergedRange(r1);

                            // set value to cell
                            CellFactory.SetCellValue(r1, value);

                            // collect the pasted cells
                            pasted = pasted != null ? pasted.Union(r1) : r1;
                        }
                        catch
                        {
                            // swallow exceptions
                        }
                    }

                    c++;
                }
                r++;
            }

            // select the pasted cells
            if (pasted != null)
            {
                // Only cells that were actually written get selected, grown to their merged
                // ranges.
                Select(CellFactory.ConvertToPanelRange(ExpandToMergedRanges(pasted)).Item2, false, false);
            }
        }


        private void CutGridContent(GridCellsPanelRange rng)
        {
            foreach (var i in CellFactory.EnumerateRows(rng.Row, rng.RowsCount))
            {
                foreach (var j in CellFactory.EnumerateColumns(rng.Column, rng.ColumnsCount))
                {
                    var r1 = new GridCellsPanelRange(i.Item1, j.Item1);
                    // Cutting clears only cells that can be edited. Any failures on individual
                    // cells are swallowed so that the rest still get cleared.
                    if (CellFactory.AllowEditing(r1))
                    {
                        try
                        {
                            // get merged range
                            r1 = MergeManager.GetMergedRange(r1);

                            // reset value
                            CellFactory.SetCellValue(r1, null);
                        }
                        catch
                        {
                            // swallow exceptions
                        }
                    }
                }
            }
        }



        internal Color ActualForeground
        {
            get { return TextColor; }
        }
    }
}
