/*
 * Handles drag gestures, hit testing, tap, focus and key input, and clipboard text for the grid. A
 * drag delta is routed by whichever state field is set: a column or row being resized, a column or
 * row being moved, or a selection being changed by an adorner handle or a non-mouse pointer. Drag
 * completion raises the resized events, commits moves under a semaphore and clears that state.
 * Moves find a target slot from offsets in the manipulation layer's displaced order and check it
 * with the cell factory. Auto-scrolling hooks the render-thread Rendering event and re-runs the
 * swap on each tick. Copy, cut and paste turn ranges into tab- and line-separated text.
 */
#pragma warning disable 1591
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Android.Runtime;
using Android.Views;
using C1.Android.Core;
using Color = Android.Graphics.Color;

namespace C1.Android.Grid
{
    /// <summary>
    /// Represents an abstract multi-column interactive grid control.
    /// </summary>
    public partial class GridBase : ViewGroup, IDependencyObject, IComponent, IDisposable
    {
        #region Manipulation methods

        /// <summary>
        /// Dispatches on the first drag state that is not null, checked in this order: resize
        /// column, resize row, move column, move row, selection. Only one branch runs per delta.
        /// Resizes use the cumulative translation since the drag began, so the new size is the
        /// starting size plus the total movement, not an increment added on each event.
        /// </summary>
        internal void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            // column resizing
            if (_resizingColumn != null)
            {
                // The returned pair gives header-versus-cell in Item1 and the panel-local index in
                // Item2. The event range uses -1 rows to stand for the whole column.
                var column = CellFactory.ConvertToPanelColumnIndex(_resizingColumn.Value);
                var te = new GridCellRangeEventArgs(true, column.Item1 ? GridCellType.ColumnHeader : GridCellType.Cell,
                    new GridCellRange(-1, column.Item2));
                // A handler can cancel this one delta, which leaves the width unchanged; the next
                // delta asks again.
                OnResizingColumn(te);
                if (!te.Cancel)
                {
                    // Translation is in screen pixels, so it is divided by ZoomScale. For example,
                    // a starting width of 100 and a 60 px drag at zoom 2 give 130. Math.Max stops
                    // the width going below 0 when the pointer is dragged past the column's left
                    // edge.
                    CellFactory.SetColumnWidth(_resizingColumn.Value,
                        Math.Max(0, _resizingColumnWidth + e.CumulativeTranslation.X/ZoomScale));
                }
            }
            // row resizing
            else if (_resizingRow != null)
            {
                var row = CellFactory.ConvertToPanelRowIndex(_resizingRow.Value);
                var te = new GridCellRangeEventArgs(true, row.Item1 ? GridCellType.RowHeader : GridCellType.Cell,
                    new GridCellRange(row.Item2, -1));
                OnResizingRow(te);
                if (!te.Cancel)
                {
                    // Same computation as for columns, on the Y translation. For example, a
                    // starting height of 30 and a -40 px drag at zoom 1 clamp to 0.
                    CellFactory.SetRowHeight(_resizingRow.Value,
                        Math.Max(0, _resizingRowHeight + e.CumulativeTranslation.Y/ZoomScale));
                }
            }
            // column dragging
            else if (_draggingColumn != null)
            {
                // Auto-scroll is updated before the swap so the scroll state reflects this pointer
                // position. The drag visual is placed at the pointer minus the offset at which the
                // pointer grabbed the column.
                var point = e.GetPosition(this);
                UpdateColumnAutoScroll(point);
                SwapColumnsIfPossible(point);
                ManipulationLayer.UpdateColumnDraggingOffset(point.X - _dragPointerStartOffset);
            }
            // row dragging
            else if (_draggingRow != null)
            {
                var point = e.GetPosition(this);
                UpdateRowAutoScroll(point);
                SwapRowsIfPossible(point);
                ManipulationLayer.UpdateRowDraggingOffset(point.Y - _dragPointerStartOffset);
            }
            // selection
            else if (_draggingSelectionAdorner != null || e.PointerDeviceType != C1PointerDeviceType.Mouse)
            {
                // Runs for adorner-handle drags and for any non-mouse drag. top and bottom tell
                // which handle is held. When neither is held, the pointer extends the starting
                // selection by hit-testing instead.
                bool top = _draggingSelectionAdorner == SelectionLayer.TopAdorner;
                bool bottom = _draggingSelectionAdorner == SelectionLayer.BottomAdorner;

                // Each delta rebuilds the selection from the one captured at drag start, so
                // changes do not compound across events.
                var selection = _startingSelection;
                if (top || bottom)
                {
                    // The pointer is mapped out of adorner-layer coordinates and snapped to the
                    // nearest grid lines. X holds a column boundary index and Y a row boundary
                    // index.
                    var pos = GetClosestVortex(SelectionLayer.ConvertFromAdornerLayerPoint(e.GetPosition(this)));
                    if (top)
                    {
                        // The top handle moves the start edge, and the cap of RowsCount - 1 keeps
                        // at least one row. For example, Row 5 with RowsCount 3 and vertex 9 gives
                        // delta 4, capped to 2, which yields Row 7 with 1 row.
                        var delta = (int)pos.Y - selection.Row;
                        delta = Math.Min(delta, selection.RowsCount - 1);
                        if (delta != 0)
                        {
                            selection = new GridCellsPanelRange(selection.Row + delta, selection.Column,
                                selection.RowsCount - delta, selection.ColumnsCount);
                        }
                        delta = (int)pos.X - selection.Column;
                        delta = Math.Min(delta, selection.ColumnsCount - 1);
                        // Columns change only in CellRange mode; every other mode keeps the
                        // selection's column span.
                        if (delta != 0 && SelectionMode == GridSelectionMode.CellRange)
                        {
                            selection = new GridCellsPanelRange(selection.Row, selection.Column + delta,
                                selection.RowsCount, selection.ColumnsCount - delta);
                        }
                    }
                    else if (bottom)
                    {
                        // The bottom handle moves the end edge, measured from Row + RowsCount. Max
                        // with -RowsCount + 1 keeps at least one row. For example, Row 5 with
                        // RowsCount 3 and vertex 2 gives delta -6, raised to -2, which leaves 1
                        // row.
                        var delta = (int)pos.Y - (selection.Row + selection.RowsCount);
                        delta = Math.Max(delta, -selection.RowsCount + 1);
                        if (delta != 0)
                        {
                            selection = new GridCellsPanelRange(selection.Row,
                                selection.Column, selection.RowsCount + delta, selection.ColumnsCount);
                        }
                        delta = (int)pos.X - (selection.Column + selection.ColumnsCount);
                        delta = Math.Max(delta, -selection.ColumnsCount + 1);
                        if (delta != 0 && SelectionMode == GridSelectionMode.CellRange)
                        {
                            selection = new GridCellsPanelRange(selection.Row, selection.Column, selection.RowsCount,
                                selection.ColumnsCount + delta);
                        }
                    }
                }
                else
                {
                    // Without a starting selection there is nothing to extend, so this delta is
                    // ignored.
                    if(selection == null)
                    {
                        return;
                    }
                    GridCellsPanelRange hit;
                    // A pointer over no cell leaves the selection as it was for this delta.
                    if (!TryHitCell(e, out hit))
                    {
                        return;
                    }
                    // The union spans the start selection and the hit cell as one rectangle.
                    selection = selection.Union(hit);
                }
                // Merged blocks are added first. The result is then clipped to the data-cell area
                // beyond the header rows and columns, so headers never enter the selection.
                selection = ExpandToMergedRanges(selection);
                selection =
                    selection.Intersection(new GridCellsPanelRange(CellFactory.ColumnHeaderRowsCount,
                        CellFactory.RowHeaderColumnsCount, CellFactory.CellsRowsCount, CellFactory.CellsColumnsCount));

                // Item2 is the panel-local range that SetCursor and Select expect.
                var sel = CellFactory.ConvertToPanelRange(selection).Item2;
                if (top || bottom)
                {
                    // For handle drags the cursor follows the new top-left cell; outside CellRange
                    // mode it keeps its current column, or 0 if there is no cursor. If SetCursor
                    // refuses, the selection is not changed.
                    if (!SetCursor(sel.Row, SelectionMode == GridSelectionMode.CellRange ? sel.Column : CursorRange?.Column ?? 0))
                    {
                        return;
                    }
                }

                Select(sel, false, false);
            }
        }

        /// <summary>
        /// async void because it is an event handler. Unlike OnDragDelta, each block is a separate
        /// if, so every active state is finalized. After each finished operation, adorners are
        /// shown only when the pointer is a mouse.
        /// </summary>
        internal async void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            // column resizing
            if (_resizingColumn != null)
            {
                var column = CellFactory.ConvertToPanelColumnIndex(_resizingColumn.Value);
                var te = new GridCellRangeEventArgs(false, column.Item1 ? GridCellType.ColumnHeader : GridCellType.Cell,
                    new GridCellRange(-1, column.Item2));
                // The resized event reuses the range shape of the resizing event with false as the
                // first argument. Clearing the field ends the resize so that later deltas no
                // longer enter this branch.
                OnResizedColumn(te);
                _resizingColumn = null;

                SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Mouse;
            }
            // row resizing
            if (_resizingRow != null)
            {
                var row = CellFactory.ConvertToPanelRowIndex(_resizingRow.Value);
                var te = new GridCellRangeEventArgs(false, row.Item1 ? GridCellType.RowHeader : GridCellType.Cell,
                    new GridCellRange(row.Item2, -1));
                OnResizedRow(te);
                _resizingRow = null;

                SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Mouse;
            }
            // column dragging
            if (_draggingColumn != null)
            {
                // Auto-scroll stops before the final swap, so no tick moves things again. The last
                // swap uses the release point.
                StopAutoScrolling();
                var point = e.GetPosition(this);
                SwapColumnsIfPossible(point);

                try
                {
                    // The semaphore makes a second drop wait for the first. Exceptions from the
                    // drop are caught and ignored, and the finally block restores the state either
                    // way.
                    await _draggingSemaphore.WaitAsync();

                    // The layer animates the drop first. The data move happens only when the slot
                    // actually changed, and animations are suspended during it.
                    await ManipulationLayer.DropColumnAsync();
                    SuspendAnimations = true;
                    if (_draggingColumn.Value != _dropIndex)
                    {
                        await CellFactory.DropColumnAsync(_draggingColumn.Value, _dropIndex);
                    }
                }
                catch
                {
                }
                finally
                {
                    SuspendAnimations = false;
                    // The cleanup order is: the layer leaves drag mode, the drag state is cleared,
                    // the semaphore is released, then adorners and the marquee return.
                    ManipulationLayer.StopDragging();
                    _draggingColumn = null;
                    _draggingSemaphore.Release();

                    SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Mouse;
                    SelectionLayer.ShowMarquee(true);
                }
            }
            // row dragging
            if (_draggingRow != null)
            {
                StopAutoScrolling();
                var point = e.GetPosition(this);
                SwapRowsIfPossible(point);

                try
                {
                    await _draggingSemaphore.WaitAsync();

                    // Same sequence as for columns, except that animations are suspended only when
                    // a data move will occur.
                    await ManipulationLayer.DropRowAsync();
                    if (_draggingRow.Value != _dropIndex)
                    {
                        SuspendAnimations = true;
                        await CellFactory.DropRowAsync(_draggingRow.Value, _dropIndex);
                    }
                }
                catch
                {
                }
                finally
                {
                    SuspendAnimations = false;
                    ManipulationLayer.StopDragging();
                    _draggingRow = null;
                    _draggingSemaphore.Release();

                    SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Mouse;
                    SelectionLayer.ShowMarquee(true);
                }
            }
            // selection
            if (_draggingSelectionAdorner != null || e.PointerDeviceType != C1PointerDeviceType.Mouse)
            {
                // Ends any adorner drag. The selection menu call receives true for mouse pointers
                // and false otherwise.
                _draggingSelectionAdorner = null;
                SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Mouse;

                ShowGridSelectionMenu(e.PointerDeviceType == C1PointerDeviceType.Mouse);
            }
        }
        #endregion

        #region Drag&drop methods

        /// <summary>
        /// True only while a column or row is being moved; resizes and selection drags do not
        /// count.
        /// </summary>
        private bool IsDragging
        {
            get { return _draggingColumn != null || _draggingRow != null; }
        }

        // get the nearest valid drop index suitable for drag index
        private int GetValidColumnDropIndex(int dragIndex, int dropIndex)
        {
            // Steps dropIndex one slot at a time back toward dragIndex and returns the first slot
            // CanDropColumn accepts. If none is accepted, it returns dragIndex, which means no
            // move. For example, drag 2 and drop 6 try 6, 5, 4 and 3, then fall back to 2.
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
            // Same backward walk for rows, using CanDropRow.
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
        private int CalculateColumnDropIndex(double position, int currentDropIndex)
        {
            // get the column offset
            var offset = GetDisplacedColumnOffset(currentDropIndex);

            // calculate the moving direction
            int sign = Math.Sign(position - offset);
            // offset is the left edge of the current drop slot in displaced order. sign gives the
            // direction of travel, -1 left or +1 right, and a position exactly on the edge keeps
            // the slot.
            if (sign == 0)
            {
                // position is in the same column
                return currentDropIndex;
            }
            if (sign == 1)
            {
                // offset is the left bound of the column. we need right bound for detection
                // so we add width to the offset
                offset += GetDisplacedColumnInfo(currentDropIndex).GetRenderWidth();
            }

            int index = currentDropIndex;
            // Steps through neighbours in the direction of travel and takes each one whose
            // midpoint the position has passed. For example, with widths of 100 and current slot 1
            // (edges 100 to 200), position 260 passes slot 2's midpoint at 250 but not slot 3's at
            // 350, so the result is 2.
            int check = index + sign;
            while (check >= 0 && check < CellFactory.ColumnsCount)
            {
                GridCellFactoryBase.ColumnInfo ci = GetDisplacedColumnInfo(check);

                // check if the position falls into the move area
                if (Math.Sign(position - (offset + (ci.GetRenderWidth() / 2) * sign)) != sign)
                {
                    // position didn't fall into column after - return the last column
                    break;
                }

                // position is within the bounds - save the check index
                index = check;
                check += sign;
                // offset now tracks the far edge of the last accepted slot, ready for the next
                // neighbour's midpoint test.
                offset += ci.GetRenderWidth() * sign;
            }

            return index;
        }

        // moves with row until the position falls into the row area with a new index 
        private int CalculateRowDropIndex(double position, int currentDropIndex)
        {
            // get the row offset
            var offset = GetDisplacedRowOffset(currentDropIndex);

            // calculate the moving direction
            int sign = Math.Sign(position - offset);
            if (sign == 0)
            {
                // position is in the same row
                return currentDropIndex;
            }
            if (sign == 1)
            {
                // offset is the top bound of the row. we need bottom bound for detection
                // so we add height to the offset
                offset += GetDisplacedRowInfo(currentDropIndex).GetRenderHeight();
            }

            // Same midpoint walk as for columns, using row heights.
            int index = currentDropIndex;
            int check = index + sign;
            while (check >= 0 && check < CellFactory.RowsCount)
            {
                GridCellFactoryBase.RowInfo ri = GetDisplacedRowInfo(check);

                // check if the position falls into the move area
                if (Math.Sign(position - (offset + (ri.GetRenderHeight() / 2) * sign)) != sign)
                {
                    // position didn't fall into row after - return the last row
                    break;
                }

                // position is within the bounds - save the check index
                index = check;
                check += sign;
                offset += ri.GetRenderHeight() * sign;
            }

            return index;
        }

        // returns row info for row placed with a displacement at zero-based ordinal index
        private GridCellFactoryBase.RowInfo GetDisplacedRowInfo(int index)
        {
            // Maps an ordinal slot in the manipulation layer's current shuffled order to the real
            // row, so sizes reflect the rows as displaced during the drag. The same layer method
            // serves rows and columns.
            var colAtIndex = ManipulationLayer.GetDisplacedRowColumnAtIndex(index);
            return CellFactory.GetRowInfo(colAtIndex);
        }

        // returns column info for column placed with a displacement at zero-based ordinal index
        private GridCellFactoryBase.ColumnInfo GetDisplacedColumnInfo(int index)
        {
            // Column counterpart of the slot-to-index lookup above.
            var colAtIndex = ManipulationLayer.GetDisplacedRowColumnAtIndex(index);
            return CellFactory.GetColumnInfo(colAtIndex);
        }

        // returns offset for row displaced with a displacement at zero-based ordinal index
        private double GetDisplacedRowOffset(int index)
        {
            // Sums the heights of the slots before index in displaced order, starting from 0. For
            // example, slots of height 20 and 30 give 50 for index 2. The cost grows linearly with
            // index.
            double offset = 0;
            for (int i = 0; i < index; i++)
            {
                var colAtIndex = ManipulationLayer.GetDisplacedRowColumnAtIndex(i);
                offset += CellFactory.GetRowInfo(colAtIndex).GetRenderHeight();
            }

            return offset;
        }

        // returns offset for column displaced with a displacement at zero-based ordinal index
        private double GetDisplacedColumnOffset(int index)
        {
            // Sums the widths of the preceding slots in displaced order. Index 0 gives 0.
            double offset = 0;
            for (int i = 0; i < index; i++)
            {
                var colAtIndex = ManipulationLayer.GetDisplacedRowColumnAtIndex(i);
                offset += CellFactory.GetColumnInfo(colAtIndex).GetRenderWidth();
            }

            return offset;
        }

        /// <summary>
        /// Converts the pointer into a content offset at the dragged column's centre and finds the
        /// slot that centre falls in. It validates that slot and tells the layer to swap only when
        /// the slot changes. _dropIndex keeps the slot across deltas and is the target
        /// OnDragCompleted drops to. The half-width is multiplied by ZoomScale because the pointer
        /// is in screen pixels.
        /// </summary>
        private void SwapColumnsIfPossible(C1Point pointerPosition)
        {
            // calculate the middle of the column
            double halfWidth = CellFactory.GetColumnInfo(_draggingColumn.Value).GetRenderWidth()/2*ZoomScale;

            // get real offset of a current position
            double offset = GetOffsetFromScreenX(pointerPosition.X - _dragPointerStartOffset + halfWidth, _draggingColumn.Value);

            // calculate the target index
            int index = CalculateColumnDropIndex(offset, _dropIndex);

            // validate it
            index = GetValidColumnDropIndex(_draggingColumn.Value, index);

            // swap columns
            if (index != _dropIndex)
            {
                _dropIndex = index;
                ManipulationLayer.SwapColumns(index);
            }
        }

        /// <summary>
        /// Row counterpart: it uses the dragged row's centre, then the midpoint walk, then
        /// validation, and swaps only when _dropIndex changes.
        /// </summary>
        private void SwapRowsIfPossible(C1Point pointerPosition)
        {
            // calculate the middle of the row
            double halfHeight = CellFactory.GetRowInfo(_draggingRow.Value).GetRenderHeight() / 2 * ZoomScale;

            // get real offset of a current position
            double offset = GetOffsetFromScreenY(pointerPosition.Y - _dragPointerStartOffset + halfHeight, _draggingRow.Value);

            // calculate the target index
            int index = CalculateRowDropIndex(offset, _dropIndex);

            // validate it
            index = GetValidRowDropIndex(_draggingRow.Value, index);

            // swap rows
            if (index != _dropIndex)
            {
                _dropIndex = index;
                ManipulationLayer.SwapRows(index);
            }
        }

        /// <summary>
        /// Converts a screen X to unzoomed content X and adds HorizontalOffset only for positions
        /// in the scrolling area. A frozen column stays in screen terms unless it may leave the
        /// frozen area and the point is past ScrollingLeft. A scrolling column switches to screen
        /// terms only if it may enter the last frozen slot and the point lies left of the
        /// auto-scroll band.
        /// </summary>
        private double GetOffsetFromScreenX(double screenX, int draggingColumn)
        {
            int frozenColumns = CellFactory.GetFrozenColumns();
            if (draggingColumn < frozenColumns)
            {
                // we are dragging column in frozen area - check if it is possible to move it right to it
                if (CellFactory.CanDropColumn(draggingColumn, frozenColumns))
                {
                    if (screenX > ScrollingLeft)
                    {
                        // at left side rows and columns headers are sticky - skip them when calculating offset
                        return (screenX + HorizontalOffset) / ZoomScale;
                    }
                }

                // just move at frozen area
                return screenX / ZoomScale;
            }
            else
            {
                if (frozenColumns != 0)
                {
                    // we are dragging column right of frozen area - check if it is possible to move it into it
                    if (CellFactory.CanDropColumn(draggingColumn, frozenColumns - 1))
                    {
                        // The band _autoScrollLenght wide lets the pointer scroll first; only
                        // beyond the band is the pointer treated as over the frozen area.
                        if (screenX <= (ScrollingLeft - _autoScrollLenght))
                        {
                            // just move at frozen area
                            return screenX / ZoomScale;
                        }
                    }
                }
                return (screenX + HorizontalOffset) / ZoomScale;
            }
        }

        /// <summary>
        /// Same frozen-area rules as GetOffsetFromScreenX, applied to rows with ScrollingTop and
        /// VerticalOffset.
        /// </summary>
        private double GetOffsetFromScreenY(double screenY, int draggingRow)
        {
            int frozenRows = CellFactory.GetFrozenRows();
            if (draggingRow < frozenRows)
            {
                // we are dragging row in frozen area - check if it is possible to move it below it
                if (CellFactory.CanDropRow(draggingRow, frozenRows))
                {
                    if (screenY > ScrollingTop)
                    {
                        return (screenY + VerticalOffset) / ZoomScale;
                    }
                }

                // just move at frozen area
                return screenY / ZoomScale;
            }
            else
            {
                if (frozenRows != 0)
                {
                    // we are dragging row below frozen area - check if it is possible to move it into it
                    if (CellFactory.CanDropRow(draggingRow, frozenRows - 1))
                    {
                        if (screenY <= (ScrollingTop - _autoScrollLenght))
                        {
                            // just move at frozen area
                            return screenY / ZoomScale;
                        }
                    }
                }
                return (screenY + VerticalOffset) / ZoomScale;
            }
        }
        
        /// <summary>
        /// Each factor is 0 at the inner edge of a band _autoScrollLenght wide and 1 at the outer
        /// edge. Speed is MAX_AUTO_SCROLL_SPEED times the factor clamped to 0..1, negative for
        /// leftward. For example, with a band of 50, ScrollingLeft 40 and pointer 65, the left
        /// factor is 0.5, so half speed to the left.
        /// </summary>
        private void UpdateColumnAutoScroll(C1Point pointerPosition)
        {
            int frozenColumns = CellFactory.GetFrozenColumns();

            double leftScrollFactor = (ScrollingLeft + _autoScrollLenght - pointerPosition.X) / _autoScrollLenght;
            double rightScrollFactor = (pointerPosition.X - (ViewportWidth - _autoScrollLenght)) / _autoScrollLenght;

            if (leftScrollFactor > 0)
            {
                // A factor of 1 or more means the pointer is over the frozen area. Scrolling
                // continues there only if there are no frozen columns or the frozen boundary
                // rejects drops. Otherwise the pointer is left free to move the column into the
                // frozen area.
                if (leftScrollFactor < 1 || frozenColumns == 0 || !CellFactory.CanDropColumn(frozenColumns - 1, frozenColumns))
                {
                    _autoScrollSpeed = -MAX_AUTO_SCROLL_SPEED * MathEx.Between(0, 1, leftScrollFactor, true);
                    StartOrContinueAutoScrolling(pointerPosition);
                    return;
                }
            }

            if (rightScrollFactor > 0)
            {
                _autoScrollSpeed = MAX_AUTO_SCROLL_SPEED * MathEx.Between(0, 1, rightScrollFactor, true);
                StartOrContinueAutoScrolling(pointerPosition);
                return;
            }

            // Outside both bands any running auto-scroll ends.
            StopAutoScrolling();
        }

        /// <summary>
        /// Same band rules as for columns, using ScrollingTop, ViewportHeight and the frozen rows.
        /// </summary>
        private void UpdateRowAutoScroll(C1Point pointerPosition)
        {
            int frozenRows = CellFactory.GetFrozenRows();

            double topScrollFactor = (ScrollingTop + _autoScrollLenght - pointerPosition.Y) / _autoScrollLenght;
            double bottomScrollFactor = (pointerPosition.Y - (ViewportHeight - _autoScrollLenght)) / _autoScrollLenght;

            if (topScrollFactor > 0)
            {
                if (topScrollFactor < 1 || frozenRows == 0 || !CellFactory.CanDropRow(frozenRows - 1, frozenRows))
                {
                    _autoScrollSpeed = -MAX_AUTO_SCROLL_SPEED * MathEx.Between(0, 1, topScrollFactor, true);
                    StartOrContinueAutoScrolling(pointerPosition);
                    return;
                }
            }

            if (bottomScrollFactor > 0)
            {
                _autoScrollSpeed = MAX_AUTO_SCROLL_SPEED * MathEx.Between(0, 1, bottomScrollFactor, true);
                StartOrContinueAutoScrolling(pointerPosition);
                return;
            }

            StopAutoScrolling();
        }

        /// <summary>
        /// Subscribes to Rendering and stamps the start time once, guarded by _isAutoScrolling so
        /// repeated calls add no extra handlers. Later calls only refresh the pointer position that
        /// the ticks swap with.
        /// </summary>
        private void StartOrContinueAutoScrolling(C1Point pointerPosition)
        {
            if (!_isAutoScrolling)
            {
                // first tick
                _isAutoScrolling = true;
                _autoScrollTimeStamp = DateTime.Now;
                C1RenderThread.Rendering += OnAutoScrollTick;
            }

            _autoScrollPointerPosition = pointerPosition;
        }

        /// <summary>
        /// Unsubscribes only when subscribed, so repeated calls from the drag and tick code do
        /// nothing extra.
        /// </summary>
        private void StopAutoScrolling()
        {
            if (_isAutoScrolling)
            {
                _isAutoScrolling = false;
                C1RenderThread.Rendering -= OnAutoScrollTick;
            }
        }

        /// <summary>
        /// Distance is speed times the real seconds since the previous tick, so the scroll rate
        /// does not depend on frame rate. For example, a speed of -300 over a 0.05 s tick moves 15
        /// left. Offsets are clamped at 0. When the new offset approximately equals the current
        /// one, as at 0, auto-scroll stops.
        /// </summary>
        private void OnAutoScrollTick(object sender, EventArgs e)
        {
            double seconds = (DateTime.Now - _autoScrollTimeStamp).TotalSeconds;
            _autoScrollTimeStamp = DateTime.Now;

            double? h = null;
            double? v = null;

            var distance = _autoScrollSpeed * seconds;
            if (_draggingColumn != null)
            {
                h = Math.Max(0, HorizontalOffset + distance);
                if (h.Value.ApproximateEquals(HorizontalOffset))
                {
                    // end of scroll
                    StopAutoScrolling();
                    return;
                }
            }
            else if (_draggingRow != null)
            {
                v = Math.Max(0, VerticalOffset + distance);
                if (v.Value.ApproximateEquals(VerticalOffset))
                {
                    // end of scroll
                    StopAutoScrolling();
                    return;
                }
            }
            
            // Only the dragged axis gets a value; the other stays null. Scrolling moves content
            // under a still pointer, so the swap is recomputed from the last stored pointer
            // position.
            ChangeView(h, v, null, true);

            if (_draggingColumn != null)
            {
                SwapColumnsIfPossible(_autoScrollPointerPosition);
            }
            else if (_draggingRow != null)
            {
                SwapRowsIfPossible(_autoScrollPointerPosition);
            }
        }

        #endregion

        #region Hit test methods

        /// <summary>
        /// Returns grid-line indexes, not pixels. Each loop stops at the first track whose midpoint
        /// lies beyond the position. A point in the upper half of row 3 gives boundary 3, one in
        /// the lower half gives 4, and a point past the last track gives the count.
        /// </summary>
        private C1Point GetClosestVortex(C1Point position)
        {
            int row = 0, column = 0;

            for (row = 0; row < CellFactory.RowsCount; row++)
            {
                var offset = CellFactory.GetRowOffset(row);
                double height = CellFactory.GetRowInfo(row).GetRenderHeight();
                if (position.Y - offset < height / 2)
                {
                    break;
                }
            }

            for (column = 0; column < CellFactory.ColumnsCount; column++)
            {
                var offset = CellFactory.GetColumnOffset(column);
                double width = CellFactory.GetColumnInfo(column).GetRenderWidth();
                if (position.X - offset < width / 2)
                {
                    break;
                }
            }
            return new C1Point(column, row);
        }

        /// <summary>
        /// Column edges are searched only when Y lies within the column header rows, and row edges
        /// only when X lies within the row header columns; otherwise the result is -1. The
        /// comparisons are strict, so points exactly on a header border give -1.
        /// </summary>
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

            if (CellFactory.GetColumnOffset(0) < position.X && position.X < CellFactory.GetColumnOffset(CellFactory.RowHeaderColumnsCount))
            {
                row = GetClosestRowEdge(position, threshold);
            }
            else
            {
                row = -1;
            }
        }

        /// <summary>
        /// Starts one column left of the hit column and checks each visible column's right edge,
        /// which is the offset of i + 1. The last edge within the radius wins, and the scan stops
        /// at the first edge beyond it to the right. Returns -1 when no edge is near. For example,
        /// with radius 10 and edges at 100 and 200, X 195 returns the column ending at 200.
        /// </summary>
        private int GetClosestColumnEdge(C1Point position, double radius)
        {
            int startColumn = Math.Max(0, CellFactory.GetColumnAtPosition(CellFactory.FullRange, position.X, true) - 1);
            int index = -1;
            for (int i = startColumn; i < CellFactory.ColumnsCount; i++)
            {
                var info = CellFactory.GetColumnInfo(i);
                if (info.IsVisible)
                {
                    var offset = CellFactory.GetColumnOffset(i + 1);
                    var distance = offset - position.X;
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

        /// <summary>
        /// Same scan over visible rows' bottom edges, returning -1 when none is within the radius.
        /// </summary>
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
            // The cancellable event is raised first, and every action below is skipped if a
            // handler cancels.
            var e = new GridInputEventArgs(true, cellType, range, te);
            OnCellTapped(e);

            if (!e.Cancel)
            {
                if (e.CellType == GridCellType.TopLeft)
                {
                    // Select-all happens only when editing can be finished; afterwards the cursor
                    // moves to the selection's first cell.
                    if (FinishEditing(false, true))
                    {
                        SelectAll();
                        if (Selection != null)
                            SetCursor(Selection.Row, Selection.Column);
                    }
                }
                else if (e.CellType == GridCellType.RowHeader)
                {
                    // A row-header tap keeps the current cursor column, or column 0, and needs at
                    // least one data column.
                    if (CellFactory.CellsColumnsCount > 0)
                    {
                        var col = CursorRange != null ? CursorRange.Column : 0;
                        if (SetCursor(e.CellRange.Row, col))
                        {
                            // Column -1 limits the scroll to rows. The range is then rebuilt to
                            // span columns 0 to CellsColumnsCount - 1 and widened by merges in
                            // CellRange and RowRange modes.
                            var range2 = new GridCellRange(e.CellRange.Row, -1, e.CellRange.Row2, -1);
                            ScrollIntoView(range2, 8, false);
                            range2 = new GridCellRange(e.CellRange.Row, 0, e.CellRange.Row2, CellFactory.CellsColumnsCount - 1);
                            if (SelectionMode == GridSelectionMode.CellRange || SelectionMode == GridSelectionMode.RowRange)
                            {
                                range2 = ExpandToMergedRanges(GridCellType.Cell, range2).Item2;
                            }
                            Select(range2, false, false);
                            ShowGridSelectionMenu(true);
                        }
                    }
                }
                else if (e.CellType == GridCellType.Cell)
                {
                    // The cell is selected only if the cursor could move to it.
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
            // Editing starts only for data cells, and only when no handler cancelled.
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
            // A long press on an unselected cell moves the cursor and selection there. On an
            // already selected cell the current selection is kept, so a multi-cell selection stays
            // intact.
            var e = new GridInputEventArgs(true, cellType, range, te);
            OnCellLongPressed(e);

            if (!e.Cancel && !e.Cancel)
            {
                if (e.CellType == GridCellType.Cell)
                {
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

        /// <summary>
        /// Round-trips through global coordinates for the merge expansion. The tuple's Item1 is the
        /// cell type and Item2 the panel range.
        /// </summary>
        internal Tuple<GridCellType?, GridCellRange> ExpandToMergedRanges(GridCellType cellType, GridCellRange range)
        {
            var r = CellFactory.ConvertToGlobalRange(cellType, range);
            // expand selection with merged ranges 
            r = ExpandToMergedRanges(r);
            return CellFactory.ConvertToPanelRange(r);
        }

        /// <summary>
        /// Repeats until the range stops growing, because adding one merged block can touch further
        /// blocks. For example, rows 0-1 by columns 0-1 touching a merge at rows 1-2 of column 1
        /// grow to rows 0-2, and the next pass finds nothing new.
        /// </summary>
        internal GridCellsPanelRange ExpandToMergedRanges(GridCellsPanelRange range)
        {
            var rng = range;
            var res = rng;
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
        /// <summary>
        /// Delegates to the keyboard handler and returns whether it handled the key.
        /// </summary>
        internal bool HandleKeyDown(View.KeyEventArgs e)
        {
            return _keyboardHandler.HandleKeyDown(e);
        }

        /// <summary>
        /// Ignores focus loss. Focus caused by a tap is skipped once and the flag is cleared. Other
        /// focus places the cursor at the existing cursor or the first cell, scrolls its merged
        /// range into view, and selects it unless SelectionMode is None.
        /// </summary>
        private void OnGotFocus(object sender, View.FocusChangeEventArgs e)
        {
            if (!e.HasFocus)
            {
                return;
            }

            if (_focusedByTap)
            {
                _focusedByTap = false;
                return;
            }

            var rng = CursorRange ?? new GridCellRange(0, 0);
            if (SetCursor(rng.Row, rng.Column))
            {
                var newrng = MergeManager.GetMergedRange(GridCellType.Cell, rng);
                ScrollIntoView(newrng, 8, true);
                if (SelectionMode != GridSelectionMode.None)
                {
                    Select(newrng, false, false);
                }
            }
        }
        #endregion

        // Key handling

        /// <summary>Called when a key was pressed down and not handled by a child view.</summary>
        /// <param name="keyCode">The value in event.getKeyCode().</param>
        /// <param name="e">Description of the key event.</param>
        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            // The grid's handler runs only when the base returns false, and the result is true
            // only when the grid's handler handled the key.
            return !base.OnKeyDown(keyCode, e)
                && HandleKeyDown(new View.KeyEventArgs(false, keyCode, e));
        }
        // Copy / Paste

        /// <summary>Copies the selected cells to the clipboard, removing the old content.</summary>
        public virtual void Cut()
        {
            // Without a selection mode the cursor cell is used. Text goes to the clipboard before
            // the values are cleared.
            var rngLocal = (SelectionMode == GridSelectionMode.None) ? CursorRange : Selection;
            var range = CellFactory.ConvertToGlobalRange(GridCellType.Cell, rngLocal);
            if (range == null || range.IsEmpty)
            {
                return;
            }

            ClipboardEx.SetText(GetClipString(range));
            CutGridContent(range);
        }

        /// <summary>Copies the selected cells to the clipboard.</summary>
        public virtual void Copy()
        {
            // Uses the cursor cell when SelectionMode is None; with nothing to copy it returns
            // before touching the clipboard.
            var rngLocal = (SelectionMode == GridSelectionMode.None) ? CursorRange : Selection;
            if (rngLocal == null)
                return;
            var range = CellFactory.ConvertToGlobalRange(GridCellType.Cell, rngLocal);
            ClipboardEx.SetText(GetClipString(range));
        }

        internal bool CanPaste(GridCellRange range)
        {
            // True if any cell in the range is editable; an empty range gives false.
            return range.Cells.Any(r => CellFactory.AllowEditing(r));
        }

        /// <summary>Pastes the current content of the clipboard into the selected cells.</summary>
        public virtual void Paste()
        {
            try
            {
                // Clipboard text is written starting at the selection or cursor. Exceptions from
                // reading or writing are swallowed, so Paste does not throw.
                var rngLocal = (SelectionMode == GridSelectionMode.None) ? CursorRange : Selection;
                if (rngLocal == null)
                    return;
                var clip = ClipboardEx.GetText();
                SetClipString(clip, CellFactory.ConvertToGlobalRange(GridCellType.Cell, rngLocal));
            }
            catch
            {
                // swallow exceptions
            }
        }

        /// <summary>
        /// Rows are joined with AppendLine and cells with tabs. Tabs inside cell text become spaces
        /// so the layout survives a paste. For example, a 2x2 range gives a tab b, a newline, then
        /// c tab d.
        /// </summary>
        private string GetClipString(GridCellsPanelRange rng)
        {
            var sb = new StringBuilder();

            // if rng is multicell and equal to merged range => single cell
            if (!rng.IsSingleCell)
            {
                // A range that is exactly one merged block is copied as its top-left cell only,
                // instead of repeating the text for each covered cell.
                var singleCell = new GridCellsPanelRange(rng.Row, rng.Column);
                if (MergeManager.GetMergedRange(singleCell) == rng)
                {
                    rng = singleCell;
                }
            }

            var moreRows = false;
            // The enumerators yield tuples whose Item1 is the index used to address the cell.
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
            // A single-cell target takes the whole clip from that cell, with int.MaxValue as the
            // limit. A multi-cell target clips the text to its size. For example, 3x3 text into a
            // 2x2 selection fills 2x2, and into one cell fills 3x3.
            foreach (var i in CellFactory.EnumerateRows(rng.Row, Math.Min(rows.Length, rng.IsSingleCell ? int.MaxValue : rng.RowsCount)))
            {
                var cols = rows[r].Split('\t');
                var c = 0;
                foreach (var j in CellFactory.EnumerateColumns(rng.Column, Math.Min(cols.Length, rng.IsSingleCell ? int.MaxValue : rng.ColumnsCount)))
                {
                    // read value from clip text
                    var value = cols[c];

                    var r1 = new GridCellsPanelRange(i.Item1, j.Item1);
                    // Non-editable cells are skipped but still advance c, so text columns stay
                    // aligned. Writes go to the whole merged block, and a failure in one cell does
                    // not stop the others.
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
                // Only cells actually written are selected, widened to whole merged blocks.
                Select(CellFactory.ConvertToPanelRange(ExpandToMergedRanges(pasted)).Item2, false, false);
            }
        }


        /// <summary>
        /// Clears each editable cell by writing null to its merged block. A failure in one cell is
        /// ignored and the loop continues.
        /// </summary>
        private void CutGridContent(GridCellsPanelRange rng)
        {
            foreach (var i in CellFactory.EnumerateRows(rng.Row, rng.RowsCount))
            {
                foreach (var j in CellFactory.EnumerateColumns(rng.Column, rng.ColumnsCount))
                {
                    var r1 = new GridCellsPanelRange(i.Item1, j.Item1);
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

        /// <summary>
        /// Applies the grid's setting only once the scroll viewer exists.
        /// </summary>
        private void UpdateVerticalScrollBarVisibility()
        {
            if (ScrollViewer != null)
            {
                ScrollViewer.VerticalScrollBarVisibility = VerticalScrollBarVisibility;
            }
        }

        /// <summary>
        /// Horizontal counterpart; does nothing while ScrollViewer is null.
        /// </summary>
        private void UpdateHorizontalScrollBarVisibility()
        {
            if (ScrollViewer != null)
            {
                ScrollViewer.HorizontalScrollBarVisibility = HorizontalScrollBarVisibility;
            }
        }

        /// <summary>
        /// Returns TextColor under this name.
        /// </summary>
        internal Color? ActualForeground
        {
            get { return TextColor; }
        }
    }
}
