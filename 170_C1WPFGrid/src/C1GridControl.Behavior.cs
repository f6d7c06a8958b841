/*
 * Handles the grid control's pointer and keyboard behavior: finishing column and row resizes,
 * drag-and-drop reordering of columns and rows with auto-scroll near the edges, detecting resize
 * borders under the pointer, routing cell taps, focus and keys, painting the hover highlight, and
 * splitting the grid into printed pages. During a drag, SwapColumnsIfPossible or
 * SwapRowsIfPossible turns the pointer position into a drop index using the ManipulationLayer's
 * displaced order. They clamp it to an index the Adapter accepts and move the preview.
 * OnAutoScrollTick repeats this on each render frame while the view scrolls. OnDragCompleted then
 * takes _draggingSemaphore, commits the move through the Adapter and, in its finally block, clears
 * _draggingColumn or _draggingRow and releases the semaphore; CancelDrag also clears these and
 * releases the semaphore, without committing. Printing runs GetZoom, then GetPageBreaks, then the
 * inner GetPageImages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using C1.WPF.Core;

namespace C1.WPF.Grid
{
    public partial class C1GridControl
    {
        /// <summary>
        /// Ends whatever pointer gesture is active. Each of the resize, column-drag, row-drag and
        /// adorner checks runs independently, so every flag that is set gets its own cleanup. The
        /// method is async void, so callers do not wait for the column or row move to finish.
        /// </summary>
        internal async void OnDragCompleted(object sender, C1.WPF.Core.C1DragCompletedEventArgs e)
        {
            if (_resizingColumn.HasValue)
            {
                // A row of -1 in the range marks a whole-column resize. The adapter is notified
                // before _resizingColumn is cleared.
                Adapter.OnResizedColumn(new GridControlRangeEventArgs(false, new GridControlRange(-1, _resizingColumn.Value)));
                _resizingColumn = null;
                // Selection adorners come back only when the gesture came from a mouse; for other
                // pointer types they stay hidden.
                SelectionLayer.ShowAdorners =
                    ((GaldaZoEventArgs)e).PointerDeviceType == C1PointerDeviceType.Mouse;
            }
            if (_resizingRow.HasValue)
            {
                Adapter.OnResizedRow(new GridControlRangeEventArgs(false, new GridControlRange(_resizingRow.Value, -1)));
                _resizingRow = null;
                SelectionLayer.ShowAdorners =
                    ((GaldaZoEventArgs)e).PointerDeviceType == C1PointerDeviceType.Mouse;
            }
            if (_draggingColumn.HasValue)
            {
                // Auto-scrolling stops first, so that no further tick can move the view or
                // _dropIndex after the release position is read.
                StopAutoScrolling();
                Point endPosition = ((GaldaZoEventArgs)e).GetPosition(this);
                // One last drop-index update from the release point makes _dropIndex match the
                // spot where the pointer was let go.
                SwapColumnsIfPossible(endPosition);

                try
                {
                    // The semaphore keeps drops in sequence. It is released in finally here, and
                    // also in CancelDrag.
                    await _draggingSemaphore.WaitAsync();

                    // The preview finishes its drop step before the adapter moves any data.
                    await ManipulationLayer.DropColumnAsync();

                    // Animations stay suspended while the adapter reorders columns. The finally
                    // block turns them back on whether the move succeeded or threw.
                    SuspendAnimations = true;
                    // Equal indices mean the column went back to its own slot, so no data move is
                    // requested.
                    if (_draggingColumn.Value != _dropIndex)
                    {
                        await Adapter.DropColumnAsync(_draggingColumn.Value, _dropIndex);
                    }
                }
                catch { }
                finally
                {
                    SuspendAnimations = false;

                    // Ending the preview and clearing _draggingColumn makes IsDragging false
                    // before the semaphore is released.
                    ManipulationLayer.StopDragging();
                    _draggingColumn = null;
                    _draggingSemaphore.Release();
                    SelectionLayer.ShowAdorners =
                        ((GaldaZoEventArgs)e).PointerDeviceType == C1PointerDeviceType.Mouse;
                    // The selection marquee comes back once the drag has ended.
                    SelectionLayer.ShowMarquee(true);
                }
            }
            if (_draggingRow.HasValue)
            {
                StopAutoScrolling();
                Point endPosition = ((GaldaZoEventArgs)e).GetPosition(this);
                SwapRowsIfPossible(endPosition);

                try
                {
                    await _draggingSemaphore.WaitAsync();

                    await ManipulationLayer.DropRowAsync();

                    // For rows, SuspendAnimations is set only when a move actually happens. The
                    // finally block resets it in either case.
                    if (_draggingRow.Value != _dropIndex)
                    {
                        SuspendAnimations = true;
                        await Adapter.DropRowAsync(_draggingRow.Value, _dropIndex);
                    }
                }
                catch { }
                finally
                {
                    SuspendAnimations = false;

                    ManipulationLayer.StopDragging();
                    _draggingRow = null;
                    _draggingSemaphore.Release();
                    SelectionLayer.ShowAdorners =
                        ((GaldaZoEventArgs)e).PointerDeviceType == C1PointerDeviceType.Mouse;
                    SelectionLayer.ShowMarquee(true);
                }
            }
            // Ending an adorner drag, or any gesture not made with a mouse, shows the selection
            // menu and passes whether the input was a mouse.
            if (_draggingSelectionAdorner != null || ((GaldaZoEventArgs)e).PointerDeviceType != C1PointerDeviceType.Mouse)
            {
                _draggingSelectionAdorner = null;
                SelectionLayer.ShowAdorners = ((GaldaZoEventArgs)e).PointerDeviceType == C1PointerDeviceType.Mouse;
                this.ShowGridSelectionMenu(((GaldaZoEventArgs)e).PointerDeviceType == C1PointerDeviceType.Mouse);
            }
        }

        /// <summary>
        /// Abandons a column or row drag without committing a move, and leaves _dropIndex as it is.
        /// It releases the semaphore without waiting on it and does nothing when no drag is active.
        /// </summary>
        internal void CancelDrag()
        {
            if (_draggingColumn.HasValue || _draggingRow.HasValue)
            {
                StopAutoScrolling();
                SuspendAnimations = false;
                ManipulationLayer.StopDragging();
                _draggingColumn = null;
                _draggingRow = null;
                _draggingSemaphore.Release();
            }
        }

        private bool IsDragging => _draggingColumn.HasValue || _draggingRow.HasValue;

        /// <summary>
        /// Walks the proposed drop index back toward the drag index one step at a time until the
        /// adapter accepts it. If none is accepted it returns dragIndex, which means no move.
        /// Example: drag 2, drop 5 gives a sign of -1, so 5, 4 and 3 are tried in turn; if all are
        /// refused, 2 is returned.
        /// </summary>
        private int GetValidColumnDropIndex(int dragIndex, int dropIndex)
        {
            while (dragIndex != dropIndex)
            {
                if (Adapter.CanDropColumn(dragIndex, dropIndex))
                    return dropIndex;

                int sign = Math.Sign(dragIndex - dropIndex);
                dropIndex += sign;
            }
            return dragIndex;
        }
        /// <summary>
        /// Row version of GetValidColumnDropIndex, with the same step-back search using
        /// Adapter.CanDropRow.
        /// </summary>
        private int GetValidRowDropIndex(int dragIndex, int dropIndex)
        {
            while (dragIndex != dropIndex)
            {
                if (Adapter.CanDropRow(dragIndex, dropIndex))
                    return dropIndex;

                int sign = Math.Sign(dragIndex - dropIndex);
                dropIndex += sign;
            }
            return dragIndex;
        }

        /// <summary>
        /// Starting from the current drop slot, finds the slot the dragged column's center has
        /// moved into. A neighbor counts as passed once the position goes beyond its midpoint.
        /// Example: slot 2 spans 200 to 300 and neighbors are 100 wide. A position of 360 gives
        /// sign +1 and an offset of 300; slot 3 has its midpoint at 350 and 360 is past it, so
        /// index becomes 3 and offset 400; slot 4 has its midpoint at 450 and 360 is short of it,
        /// so the result is 3.
        /// </summary>
        private int CalculateColumnDropIndex(double position, int currentDropIndex)
        {
            var offset = GetDisplacedColumnOffset(currentDropIndex);

            var shiftSign = Math.Sign(position - offset);
            // A position exactly on the slot's left edge keeps the current slot.
            if (shiftSign == 0)
                return currentDropIndex;
            // When moving right, measure from the slot's right edge; when moving left, the left
            // edge is already the boundary.
            if (shiftSign > 0)
                offset += GetDisplacedColumnRenderWidth(currentDropIndex);

            int index = currentDropIndex;
            int newIndex = index + shiftSign;
            // The bounds check keeps the result inside 0..ColumnsCount-1, provided
            // currentDropIndex starts in range.
            while (newIndex >= 0 && newIndex < Adapter.ColumnsCount)
            {
                var height = GetDisplacedColumnRenderWidth(newIndex);
                // offset + width/2 * sign is the neighbor's center on the side being moved toward.
                // Stop once the position no longer lies beyond it in that direction.
                if (Math.Sign(position - (offset + height / 2 * shiftSign)) != shiftSign)
                    break;

                index = newIndex;
                newIndex += shiftSign;
                // Moves the boundary past the neighbor just passed, in the direction of travel.
                offset += height * shiftSign;
            }
            return index;
        }

        /// <summary>
        /// Row version of CalculateColumnDropIndex: same midpoint walk, measured with displaced row
        /// heights and bounded by RowsCount.
        /// </summary>
        private int CalculateRowDropIndex(double position, int currentDropIndex)
        {
            var offset = GetDisplacedRowOffset(currentDropIndex);

            var shiftSign = Math.Sign(position - offset);
            if (shiftSign == 0)
                return currentDropIndex;
            if (shiftSign > 0)
                offset += GetDisplacedRowRenderHeight(currentDropIndex);

            int index = currentDropIndex;
            int newIndex = index + shiftSign;
            while (newIndex >= 0 && newIndex < Adapter.RowsCount)
            {
                var height = GetDisplacedRowRenderHeight(newIndex);
                if (Math.Sign(position - (offset + height / 2 * shiftSign)) != shiftSign)
                    break;

                index = newIndex;
                newIndex += shiftSign;
                offset += height * shiftSign;
            }
            return index;
        }

        /// <summary>
        /// index is a slot in the preview order. The ManipulationLayer maps it to the row now shown
        /// there, and that row's height is returned.
        /// </summary>
        private double GetDisplacedRowRenderHeight(int index)
        {
            return Adapter.GetRowRenderHeight(ManipulationLayer.GetDisplacedRowColumnAtIndex(index));
        }

        private double GetDisplacedColumnRenderWidth(int index)
        {
            // Column counterpart, using the same slot-to-item mapping on the ManipulationLayer.
            return Adapter.GetColumnRenderWidth(ManipulationLayer.GetDisplacedRowColumnAtIndex(index));
        }

        /// <summary>
        /// Order before the lowest displaced slot is unchanged, so the real offset of that slot is
        /// used as a base. Heights of the rows now shown in slots fromIndex..index-1 are then
        /// added. If index is not above fromIndex, the loop adds nothing and the offset of
        /// fromIndex is returned.
        /// </summary>
        private double GetDisplacedRowOffset(int index)
        {
            var fromIndex = ManipulationLayer.GetMinDisplacedRowColumn();
            var rowOffset = Adapter.GetRowOffset(fromIndex);
            for (int i = fromIndex; i < index; ++i)
            {
                var rowIndex = ManipulationLayer.GetDisplacedRowColumnAtIndex(i);
                rowOffset += Adapter.GetRowRenderHeight(rowIndex);
            }
            return rowOffset;
        }

        /// <summary>
        /// Column counterpart of GetDisplacedRowOffset: base offset of the lowest displaced slot
        /// plus widths in displaced order.
        /// </summary>
        private double GetDisplacedColumnOffset(int index)
        {
            var fromIndex = ManipulationLayer.GetMinDisplacedRowColumn();
            var colOffset = Adapter.GetColumnOffset(fromIndex);
            for (int i = fromIndex; i < index; ++i)
            {
                var colIndex = ManipulationLayer.GetDisplacedRowColumnAtIndex(i);
                colOffset += Adapter.GetColumnRenderWidth(colIndex);
            }
            return colOffset;
        }

        /// <summary>
        /// The pointer X minus _dragPointerStartOffset is where the dragged column's left edge
        /// would be on screen. Adding half its width, scaled by ZoomScale, gives its center; for
        /// example, a width of 80 at zoom 1.5 adds 60. That center is then converted to model
        /// coordinates.
        /// </summary>
        private void SwapColumnsIfPossible(Point pointerPosition)
        {
            double centerPositionOffset = Adapter.GetColumnRenderWidth(_draggingColumn.Value) / 2.0 * ZoomScale;

            var position = ConvertFromScreenOffsetX(
                pointerPosition.X - _dragPointerStartOffset + centerPositionOffset);

            var newDropIndex = CalculateColumnDropIndex(position, _dropIndex);

            // The preview swaps only when the clamped, valid index differs from the current
            // _dropIndex.
            if ((newDropIndex = GetValidColumnDropIndex(_draggingColumn.Value, newDropIndex)) != _dropIndex)
            {
                _dropIndex = newDropIndex;
                ManipulationLayer.SwapColumns(newDropIndex);
            }
        }

        /// <summary>
        /// Row version: uses the dragged row's scaled half-height and the Y axis, then clamps with
        /// GetValidRowDropIndex.
        /// </summary>
        private void SwapRowsIfPossible(Point pointerPosition)
        {
            double centerPositionOffset = Adapter.GetRowRenderHeight(_draggingRow.Value) / 2.0 * ZoomScale;
            var position = ConvertFromScreenOffsetY(
                pointerPosition.Y - _dragPointerStartOffset + centerPositionOffset);

            var newDropIndex = CalculateRowDropIndex(position, _dropIndex);
            if ((newDropIndex = GetValidRowDropIndex(_draggingRow.Value, newDropIndex)) != _dropIndex)
            {
                _dropIndex = newDropIndex;
                ManipulationLayer.SwapRows(newDropIndex);
            }
        }

        /// <summary>
        /// Each distance is 0 at the inner edge of an auto-scroll band and 1 at the frozen
        /// boundary; past that boundary it goes above 1. Example: FrozenLeft 100 and band 50.
        /// Pointer X 120 gives (150-120)/50 = 0.6, so the view scrolls left. Pointer X 90 gives
        /// 1.2, which is over the frozen columns.
        /// </summary>
        private void UpdateColumnAutoScroll(Point pointerPosition)
        {
            int frozenColumns = Adapter.GetFrozenColumns();
            int frozenRightColumns = Adapter.GetFrozenRightColumns();

            double leftDraggingDistance = (FrozenLeft + _autoScrollLenght - pointerPosition.X) / _autoScrollLenght;	// 0..1
            double rightDraggingDistance = (pointerPosition.X - (ViewportWidth - FrozenRight - _autoScrollLenght)) / _autoScrollLenght;	// 0..1
            double ease;

            // Over the frozen area, scrolling continues only when there are no frozen columns,
            // when every column is frozen, or when the adapter refuses a drop across the frozen
            // boundary. Otherwise scrolling stops so the column can be dropped among the frozen
            // ones.
            if (leftDraggingDistance > 0 && (leftDraggingDistance < 1 || frozenColumns == 0 || frozenColumns == Adapter.ColumnsCount || !Adapter.CanDropColumn(frozenColumns - 1, frozenColumns)))
            {
                // The distance is clamped to 0..1 before easing, so speed tops out at
                // MAX_AUTO_SCROLL_SPEED. A negative speed scrolls toward the start.
                ease = AUTO_SCROLL_EASING.Ease(MathEx.Between(0, 1, leftDraggingDistance));
                _autoScrollSpeed = -MAX_AUTO_SCROLL_SPEED * ease;
                StartOrContinueAutoScrolling(pointerPosition);
            }
            else if (rightDraggingDistance > 0 && (rightDraggingDistance < 1 || frozenRightColumns == 0 || frozenRightColumns == Adapter.ColumnsCount || !Adapter.CanDropColumn(Adapter.ColumnsCount - frozenRightColumns, Adapter.ColumnsCount - frozenRightColumns - 1)))
            {
                // Mirror of the left case for right-frozen columns; a positive speed scrolls
                // toward the end.
                ease = AUTO_SCROLL_EASING.Ease(MathEx.Between(0, 1, rightDraggingDistance));
                _autoScrollSpeed = MAX_AUTO_SCROLL_SPEED * ease;
                StartOrContinueAutoScrolling(pointerPosition);
            }
            else
            {
                // A pointer outside both bands, or held over droppable frozen columns, stops any
                // running auto-scroll.
                StopAutoScrolling();
            }
        }

        /// <summary>
        /// Same band logic on the Y axis, with frozen top and bottom rows. The bottom frozen extent
        /// is scaled by ScrollViewer.ZoomFactor here, while FrozenTop is used as is.
        /// </summary>
        private void UpdateRowAutoScroll(Point pointerPosition)
        {
            int frozenRows = Adapter.GetFrozenRows();
            int frozenBottomRows = Adapter.GetFrozenBottomRows();

            double topDraggingDistance = (FrozenTop + _autoScrollLenght - pointerPosition.Y) / _autoScrollLenght;
            double bottomDraggingDistance = (pointerPosition.Y - (ViewportHeight - FrozenBottom * ScrollViewer.ZoomFactor - _autoScrollLenght)) / _autoScrollLenght; // 0..1
            double ease;

            if (topDraggingDistance > 0 && (topDraggingDistance < 1 || frozenRows == 0 || frozenRows == Adapter.RowsCount || !Adapter.CanDropRow(frozenRows - 1, frozenRows)))
            {
                ease = AUTO_SCROLL_EASING.Ease(MathEx.Between(0, 1, topDraggingDistance));
                _autoScrollSpeed = -MAX_AUTO_SCROLL_SPEED * ease;
                StartOrContinueAutoScrolling(pointerPosition);
            }
            else if (bottomDraggingDistance > 0 && (bottomDraggingDistance < 1 || frozenBottomRows == 0 || frozenBottomRows == Adapter.RowsCount || !Adapter.CanDropRow(Adapter.RowsCount - frozenBottomRows, Adapter.RowsCount - frozenBottomRows - 1)))
            {
                ease = AUTO_SCROLL_EASING.Ease(MathEx.Between(0, 1, bottomDraggingDistance));
                _autoScrollSpeed = MAX_AUTO_SCROLL_SPEED * ease;
                StartOrContinueAutoScrolling(pointerPosition);
            }
            else
            {
                StopAutoScrolling();
            }
        }

        /// <summary>
        /// Subscribes to C1RenderThread.Rendering once per scroll run and resets the timestamp so
        /// the first tick measures from now. The pointer position is refreshed on every call so
        /// that ticks use the latest one.
        /// </summary>
        private void StartOrContinueAutoScrolling(Point pointerPosition)
        {
            if (!_isAutoScrolling)
            {
                _isAutoScrolling = true;
                _autoScrollTimeStamp = DateTime.Now;
                C1RenderThread.Rendering += OnAutoScrollTick;
            }
            _autoScrollPointerPosition = pointerPosition;
        }

        /// <summary>
        /// The flag check keeps the handler from being removed twice.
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
        /// Movement is speed times elapsed seconds, so scroll speed does not depend on the frame
        /// rate. Example: a speed of -0.6*MAX and a 0.016 s frame move the view -0.0096*MAX. Only
        /// the dragged axis gets a value; the other is passed as null to ChangeView.
        /// </summary>
        private void OnAutoScrollTick(object sender, EventArgs e)
        {
            double delta = (DateTime.Now - _autoScrollTimeStamp).TotalSeconds;
            _autoScrollTimeStamp = DateTime.Now;

            double? horizontalOffset = null;
            double? verticalOffset = null;
            double movement = _autoScrollSpeed * delta;
            if (_draggingColumn.HasValue)
            {
                // The offset is clamped at 0. A new offset approximately equal to the current one,
                // such as at the start edge or with near-zero speed, ends auto-scrolling.
                horizontalOffset = Math.Max(0, HorizontalOffset + movement);
                if (DoubleEx.ApproximateEquals(horizontalOffset.Value, HorizontalOffset))
                {
                    StopAutoScrolling();
                    return;
                }
            }
            else if (_draggingRow.HasValue)
            {
                verticalOffset = Math.Max(0, VerticalOffset + movement);
                if (DoubleEx.ApproximateEquals(verticalOffset.Value, VerticalOffset))
                {
                    StopAutoScrolling();
                    return;
                }
            }

            this.ChangeView(horizontalOffset, verticalOffset, null, true);

            // Scrolling moves content under a pointer that is not moving, so the drop index is
            // recomputed from the last known pointer position.
            if (_draggingColumn.HasValue)
                SwapColumnsIfPossible(_autoScrollPointerPosition);
            else if (_draggingRow.HasValue)
                SwapRowsIfPossible(_autoScrollPointerPosition);
        }

        /// <summary>
        /// Returns grid-line indices, not pixels: X is a column index and Y a row index. Each scan
        /// stops at the first item whose midpoint lies past the position, or at the count if none
        /// does. Example: rows 20 high starting at 0, 20 and 40 with Y = 25: row 0 gives 25 &lt;
        /// 10, false; row 1 gives 5 &lt; 10, true; so the row is 1.
        /// </summary>
        private Point GetClosestVortex(Point position)
        {
            // closest row
            int row;
            int col;
            row = 0;
            for (; row < Adapter.RowsCount; row++)
            {
                var offset = this.Adapter.GetRowOffset(row);
                var h = this.Adapter.GetRowRenderHeight(row);
                if (position.Y - offset < h / 2)
                    break;
            }

            // closest column
            col = 0;
            for (; col < Adapter.ColumnsCount; col++)
            {
                var offset = this.Adapter.GetColumnOffset(col);
                var w = this.Adapter.GetColumnRenderWidth(col);
                if (position.X - offset < w / 2)
                    break;
            }

            return new Point(col, row);
        }

        /// <summary>
        /// Returns the column whose right border lies within radius of the pointer and can be
        /// resized at the row under the pointer, or -1 if there is none. The scan starts one column
        /// left of the pointer because a point just right of a border falls in the next column.
        /// Hidden columns are skipped. Later matches overwrite earlier ones, and the scan stops
        /// once a border lies more than radius to the right.
        /// </summary>
        private int GetClosestColumnEdge(Point position, double radius, out int row)
        {
            int col = -1;

            var startCol = Math.Max(0, Adapter.GetColumnAtPosition(Adapter.FullRange, position.X, true) - 1);
            row = Adapter.GetRowAtPosition(Adapter.FullRange, position.Y, true);
            for (int i = startCol; i < Adapter.ColumnsCount; i++)
            {
                var info = this.Adapter.GetActualColumnInfo(i);
                if (!info.IsVisible)
                    continue;

                // A column's right border is the offset of the next column; v is its signed
                // distance from the pointer.
                var v = Adapter.GetColumnOffset(i + 1) - position.X;
                if (Math.Abs(v) <= radius && Adapter.CanSetColumnWidth(row, i))
                {
                    col = i;
                }
                else if (v > radius)
                {
                    break;
                }
            }

            return col;
        }

        /// <summary>
        /// Row version of GetClosestColumnEdge: checks bottom borders within radius that
        /// Adapter.CanSetRowHeight allows, and puts the column under the pointer in col.
        /// </summary>
        private int GetClosestRowEdge(Point position, double radius, out int col)
        {
            int row = -1;

            // as we check proximity for row bottom border, lets take row that is shortly above cursor position
            var startRow = Math.Max(0, Adapter.GetRowAtPosition(Adapter.FullRange, position.Y, true) - 1);
            col = Adapter.GetColumnAtPosition(Adapter.FullRange, position.X, true);
            for (int i = startRow; i < Adapter.RowsCount; i++)
            {
                var info = this.Adapter.GetActualRowInfo(i);
                if (!info.IsVisible)
                    continue;

                var v = Adapter.GetRowOffset(i + 1) - position.Y;
                if (Math.Abs(v) <= radius && Adapter.CanSetRowHeight(i, col))
                {
                    row = i;
                }
                else if (v > radius)
                {
                    break;
                }
            }

            return row;
        }

        #region Input Events

        private void OnPointerEntered(object sender, GaldaZoEventArgs e)
        {
        }

        /// <summary>
        /// Skipped while a resize is under way so that the resize cursor is left alone. Near a
        /// resizable border, the ScrollViewer's own interaction is turned off so a press there
        /// resizes instead of panning. The hit radius depends on the pointer device type.
        /// </summary>
        private void OnPointerMoved(object sender, GaldaZoEventArgs e)
        {
            if (_resizingColumn.HasValue || _resizingRow.HasValue)
            {
                return;
            }

            bool interactionEnabled = true;
            var cursor = CursorEx.None;

            var pointerPosition = GetPointerPositionInModelCoordinates(e);

            int col, row;
            if ((col = GetClosestColumnEdge(pointerPosition, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType), out row)) >= 0)
            {
                cursor = CursorEx.SizeWestEast;
                interactionEnabled = false;
            }

            // The row check runs second, so at a point where both borders meet the north-south
            // cursor wins.
            if ((row = GetClosestRowEdge(pointerPosition, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType), out col)) >= 0)
            {
                cursor = CursorEx.SizeNorthSouth;
                interactionEnabled = false;
            }

            ViewEx.SetUserInteractionEnabled(ScrollViewer, interactionEnabled);
            CursorEx.SetCursor(cursor);
        }

        /// <summary>
        /// Leaving the control restores scrolling interaction and the default cursor, and drops any
        /// hover highlight.
        /// </summary>
        private void OnPointerExited(object sender, GaldaZoEventArgs e)
        {
            ViewEx.SetUserInteractionEnabled(ScrollViewer, true);
            CursorEx.SetCursor(null);

            if (Adapter.IsMouseOverEnabled)
                ClearHoverRange();
        }

        /// <summary>
        /// The selection changes only when SetCursor accepts the range and the range is not null.
        /// The new range is CursorRange as set by SetCursor. With Ctrl held and multi-range
        /// selection on, it is appended to the existing ranges; otherwise it replaces them.
        /// </summary>
        protected internal virtual void OnCellTapped(GridControlTapEventArgs e)
        {
            if (SetCursor(e.CellRange, true) && e.CellRange != null)
            {
                List<GridControlRange> newSelection = new List<GridControlRange>();

                if (e.Event.IsCtrlPressed && Adapter.IsMultiRangeSelection)
                    newSelection.AddRange(SelectedRanges);

                newSelection.Add(CursorRange);

                Select(newSelection, true);
            }
        }

        /// <summary>
        /// A double tap starts editing at the tapped range.
        /// </summary>
        protected internal virtual void OnCellDoubleTapped(GridControlTapEventArgs e)
        {
            StartEditing(e.CellRange, false);
        }

        protected internal virtual void OnCellLongPressed(GridControlTapEventArgs e)
        {
        }

        #endregion Input Events

        #region KeyboardInput

        /// <summary>
        /// Typed text goes to the base handler first and then to the adapter.
        /// </summary>
        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);
            Adapter.OnTextInput(e);
        }

        /// <summary>
        /// Preview key events go to _keyboardHandler after the base class.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            _keyboardHandler.HandlePreviewKeyDown(e);
        }

        /// <summary>
        /// e.Handled takes the adapter's return value and replaces whatever the base handler set.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            e.Handled = Adapter.OnKeyDown(e);
        }

        internal bool HandleKeyDown(KeyEventArgs e)
        {
            return KeyboardHandler.HandleKeyDown(e);
        }

        internal void HandleInput(TextCompositionEventArgs e)
        {
            KeyboardHandler.HandleInput(e);
        }
        #endregion

        /// <summary>
        /// With no cursor yet, focus places it at the top-left cell (0, 0) and scrolls its merged
        /// range into view. A selection is made only when selection is enabled and SelectedRanges
        /// exists and is empty; a null SelectedRanges makes the ?.Count check false.
        /// </summary>
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            var cursorRange = CursorRange ?? new GridControlRange(0, 0);
            if (SetCursor(cursorRange, true))
            {
                var rng = Adapter.GetMergedRange(cursorRange);
                ScrollIntoView(rng, 8, true);
                if (Adapter.IsSelectionEnabled && SelectedRanges?.Count == 0)
                {
                    Select(rng);
                }
            }
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void UpdateVerticalScrollBarVisibility()
        {
        }

        private void UpdateHorizontalScrollBarVisibility()
        {
        }

        internal Brush ActualForeground => Foreground;
        /// <summary>
        /// Accepts only finite, non-negative widths; NaN, infinities and negatives are rejected.
        /// </summary>
        private static bool OnValidateGridLinesWidth(double value) => double.IsFinite(value) && value >= 0;
        /// <summary>
        /// A grid-line brush change also refreshes the frozen-line brushes before redrawing.
        /// </summary>
        private void UpdateGridLinesBrush()
        {
            UpdateFrozenLinesBrush();
            Refresh();
        }
        private void UpdateFrozenLinesBrush()
        {
            ManipulationLayer?.UpdateFreezingLinesBrushes();
        }
        private void UpdateBackground()
        {
        }

        /// <summary>
        /// Any GridZoomMode other than Enabled maps to a disabled zoom. Nothing happens while
        /// ScrollViewer is null.
        /// </summary>
        private void UpdateZoomMode()
        {
            if (ScrollViewer != null)
                ScrollViewer.ZoomMode = ZoomMode == GridZoomMode.Enabled ? C1.WPF.Core.ZoomMode.Enabled : C1.WPF.Core.ZoomMode.Disabled;
        }

        private void UpdateBorder()
        {
            Refresh();
        }

        /// <summary>
        /// Raises OnColumnsChanging and then OnColumnsChanged with the same dimension-change args,
        /// and then redraws.
        /// </summary>
        internal void InvalidateAllColumnsDimensions()
        {
            var args = GridControlAdapterNotifyChange.CreateDimensionChange(-1, 1);
            Adapter.OnColumnsChanging(args);
            Adapter.OnColumnsChanged(args);
            Refresh();
        }

        /// <summary>
        /// Row counterpart of InvalidateAllColumnsDimensions: changing, then changed, then refresh.
        /// </summary>
        internal void InvalidateAllRowsDimensions()
        {
            var args = GridControlAdapterNotifyChange.CreateDimensionChange(-1, 1);
            Adapter.OnRowsChanging(args);
            Adapter.OnRowsChanged(args);
            Refresh();
        }

        #region Drawing

        protected override void OnBackgroundChanged()
        {
            ManipulationLayer?.UpdateDragCoverViewColor();
        }
        /// <summary>
        /// Focus changes bring content into view only when the Tab key action is None. Nothing is
        /// set until IsUIInitialized is true.
        /// </summary>
        private void UpdateScrollViewerBringFocus()
        {
            if (IsUIInitialized)
                ScrollViewer.BringIntoViewOnFocusChange = KeyActionTab == GridTabAction.None;
        }

        #endregion

        #region Data Profiles

        protected virtual void LoadDesignTimeData() { }

        #endregion

        #region Mouse Over

        /// <summary>
        /// A range counts as hovered only when it contains both the hover row and the hover column.
        /// </summary>
        protected internal virtual bool IsMouseOverRange(GridControlRange range)
        {
            return range.ContainsRow(HoveringRow) && range.ContainsColumn(HoveringColumn);
        }

        /// <summary>
        /// The old hover cell is read before it is reset to -1, so its range can be repainted
        /// without the hover effect. Nothing is repainted when nothing was hovered.
        /// </summary>
        private void ClearHoverRange()
        {
            int row = HoveringRow;
            int column = HoveringColumn;
            HoveringRow = -1;
            HoveringColumn = -1;

            if (row != -1 || column != -1)
                UpdateMouseOver(Adapter.GetHoverRange(row, column));
        }
        /// <summary>
        /// The previous hover is cleared and repainted first; then the new cell is stored and its
        /// hover range is painted.
        /// </summary>
        internal void OnCellPointerEntered(GridControlInputEventArgs e)
        {
            if (Adapter.IsMouseOverEnabled)
            {
                ClearHoverRange();
                HoveringRow = e.CellRange.Row;
                HoveringColumn = e.CellRange.Column;
                UpdateMouseOver(Adapter.GetHoverRange(e.CellRange.Row, e.CellRange.Column));
            }
        }

        internal void OnCellPointerExited(GridControlInputEventArgs e)
        {
            if (Adapter.IsMouseOverEnabled)
            {
                ClearHoverRange();

                HoveringRow = -1;
                HoveringColumn = -1;
            }
        }

        /// <summary>
        /// Updates all panels to properly display MouseOver effect.
        /// </summary>
        public void UpdateMouseOver(GridControlRange range)
        {
            // A null range means the whole grid is repainted.
            range = range != null ? range : Adapter.FullRange;

            // Each of the nine panels gets only the part of the range inside its DisplayRange, and
            // panels with no overlap are skipped.
            if (ContentPanel != null)
            {
                var rng = range.Intersection(ContentPanel.DisplayRange);
                if (rng != null)
                    ContentPanel.UpdateMouseOver(rng);
            }
            if (TopLeftPanel != null)
            {
                var rng = range.Intersection(TopLeftPanel.DisplayRange);
                if (rng != null)
                    TopLeftPanel.UpdateMouseOver(rng);
            }
            if (TopPanel != null)
            {
                var rng = range.Intersection(TopPanel.DisplayRange);
                if (rng != null)
                    TopPanel.UpdateMouseOver(rng);
            }
            if (LeftPanel != null)
            {
                var rng = range.Intersection(LeftPanel.DisplayRange);
                if (rng != null)
                    LeftPanel.UpdateMouseOver(rng);
            }
            if (BottomPanel != null)
            {
                var rng = range.Intersection(BottomPanel.DisplayRange);
                if (rng != null)
                    BottomPanel.UpdateMouseOver(rng);
            }
            if (BottomLeftPanel != null)
            {
                var rng = range.Intersection(BottomLeftPanel.DisplayRange);
                if (rng != null)
                    BottomLeftPanel.UpdateMouseOver(rng);
            }
            if (TopRightPanel != null)
            {
                var rng = range.Intersection(TopRightPanel.DisplayRange);
                if (rng != null)
                    TopRightPanel.UpdateMouseOver(rng);
            }
            if (RightPanel != null)
            {
                var rng = range.Intersection(RightPanel.DisplayRange);
                if (rng != null)
                    RightPanel.UpdateMouseOver(rng);
            }
            if (BottomRightPanel != null)
            {
                var rng = range.Intersection(BottomRightPanel.DisplayRange);
                if (rng != null)
                    BottomRightPanel.UpdateMouseOver(rng);
            }
        }

        #endregion

        #region Page breaks

        /// <summary>
        /// Gets the print range for this C1GridControl, taking into account the given scale mode.
        /// </summary>
        /// <param name="scaleMode">The <see cref="GridScaleMode" /> used to print the C1GridControl.</param>
        /// <returns>The print <see cref="GridControlRange" />.</returns>
        internal GridControlRange GetPrintRange(GridScaleMode scaleMode)
        {
            // Selection mode prints the current selection, or a zero-sized range at (0, 0) when
            // there is none. Other modes start after the frozen rows and columns; the last two
            // arguments are counts, as in GetPageImages.
            if ((scaleMode == GridScaleMode.Selection))
            {
                return Selection ?? new GridControlRange(0, 0, 0, 0);
            }
            else
            {
                return new GridControlRange(Adapter.GetFrozenRows(), Adapter.GetFrozenColumns(), Adapter.RowsCount - Adapter.GetFrozenRows(), Adapter.ColumnsCount - Adapter.GetFrozenColumns());
            }
        }

        /// <summary>
        /// Gets the rows and columns at which to insert page breaks in this C1GridControl, with the given zoom value taken into
        /// account.
        /// </summary>
        /// <param name="printRange">The <see cref="GridControlRange" /> which needs to be printed.</param>
        /// <param name="scaleMode">The <see cref="GridScaleMode" /> used to print the C1GridControl.</param>
        /// <param name="pageSize">The size of each page.</param>
        /// <param name="zoom">The zoom value to take into account.</param>
        /// <param name="rowBreaks">The <see langword="List"/> into which to place the row page breaks.</param>
        /// <param name="colBreaks">The <see langword="List"/> into which to place the column page breaks.</param>
        internal void GetPageBreaks(GridControlRange printRange, GridScaleMode scaleMode, Size pageSize, double zoom, List<int> rowBreaks, List<int> colBreaks)
        {
            // scale page size
            var pageWidth = pageSize.Width * zoom;
            // Page size times zoom gives the model-space extent that fits on one page. Example: an
            // 800-wide page at zoom 1.5 holds 1200 units of grid.
            var pageHeight = pageSize.Height * zoom;

            // get pagination flags
            var wrapRows = scaleMode == GridScaleMode.ActualSize || scaleMode == GridScaleMode.PageWidth || scaleMode == GridScaleMode.Selection;
            // Rows are split across pages in ActualSize, PageWidth and Selection. Columns are
            // split only in ActualSize and Selection, because PageWidth's zoom already fits the
            // width.
            var wrapCols = scaleMode == GridScaleMode.ActualSize || scaleMode == GridScaleMode.Selection;

            // get frozen sizes
            var frzWidth = Adapter.GetColumnOffset(Adapter.GetFrozenColumns());
            // Frozen rows and columns repeat on every page, so each page starts with their extent
            // already used.
            var frzHeight = Adapter.GetRowOffset(Adapter.GetFrozenRows());

            // calculate row page breaks
            rowBreaks.Clear();
            var pageHeight2 = frzHeight;
            // Frozen rows are left out of the running total, since frzHeight already covers them,
            // except in Selection mode. A row that overflows closes the page after the row before
            // it, and the next page starts with the frozen extent plus that row. Example: page
            // 1000, frozen 100, rows 300 each: totals reach 400, 700 and 1000 (not over), then
            // 1300 triggers a break at r-1 and a reset to 400.
            for (int r = printRange.Row; r <= printRange.Row2 && wrapRows; r++)
            {
                if (r >= Adapter.GetFrozenRows() || scaleMode == GridScaleMode.Selection)
                {
                    var height = Adapter.GetRowRenderHeight(r);
                    pageHeight2 += height;
                    if (pageHeight2 > pageHeight)
                    {
                        rowBreaks.Add(r - 1);
                        pageHeight2 = frzHeight + height;
                    }
                }
            }
            // The last page is closed at printRange.Row2 unless the final break already sits on
            // the grid's last row. With wrapping off, this is the only break, so there is one page
            // row.
            if (rowBreaks.Count == 0 || rowBreaks[rowBreaks.Count - 1] != Adapter.RowsCount - 1)
            {
                rowBreaks.Add(printRange.Row2);
            }

            // calculate column page breaks
            colBreaks.Clear();
            var pageWidth2 = frzWidth;
            // Same running-total split for columns, using each column's RenderWidth and frzWidth
            // as the starting extent of every page.
            for (int c = printRange.Column; c <= printRange.Column2 && wrapCols; c++)
            {
                if (c >= Adapter.GetFrozenColumns() || scaleMode == GridScaleMode.Selection)
                {
                    var width = Adapter.GetActualColumnInfo(c).RenderWidth;
                    pageWidth2 += width;
                    if (pageWidth2 > pageWidth)
                    {
                        colBreaks.Add(c - 1);
                        pageWidth2 = frzWidth + width;
                    }
                }
            }
            if (colBreaks.Count == 0 || colBreaks[colBreaks.Count - 1] != Adapter.ColumnsCount - 1)
            {
                colBreaks.Add(printRange.Column2);
            }
        }

        /// <summary>
        /// Returns a scale-down factor of at least 1, and never enlarges content. SinglePage takes
        /// the larger of the width and height ratios so the whole grid fits; other fitting modes
        /// use only the width. Example: content 1600x900 on an 800x600 page gives 2 and 1.5, so the
        /// zoom is 2.
        /// </summary>
        protected double GetZoom(GridScaleMode scaleMode, Size pageSize)
        {
            // calculate zoom for no scaling and on pageSize empty
            if (scaleMode == GridScaleMode.ActualSize || scaleMode == GridScaleMode.Selection || pageSize.IsEmpty)
            {
                return 1;
            }
            else
            {
                // The extent range covers every row and column, with the counts passed as the last
                // two arguments.
                var contentSize = Adapter.GetDesiredExtentSize(new GridControlRange(0, 0, Adapter.RowsCount, Adapter.ColumnsCount));

                var zoom = 1.0;
                if (scaleMode == GridScaleMode.SinglePage)
                {
                    var zoomX = contentSize.Width / pageSize.Width;
                    var zoomY = contentSize.Height / pageSize.Height;
                    var maxZoom = Math.Max(zoomX, zoomY);
                    if (maxZoom > 1) zoom = maxZoom;
                }
                else
                {
                    var maxZoom = contentSize.Width / pageSize.Width;
                    if (maxZoom > 1) zoom = maxZoom;
                }

                return zoom;
            }
        }

        #endregion

        #region Page rendering
        /// <summary>
        /// Works out the zoom and the page breaks for contentSize as the page size, then renders
        /// the pages.
        /// </summary>
        public List<FrameworkElement> GetPageImages(GridControlRange range, GridScaleMode scaleMode, Size contentSize, int maxPages)
        {
            var zoom = GetZoom(scaleMode, contentSize);
            List<int> rowBreaks = new List<int>();
            List<int> colBreaks = new List<int>();

            GetPageBreaks(range, scaleMode, contentSize, zoom, rowBreaks, colBreaks);

            return GetPageImages(range, contentSize, maxPages, zoom, rowBreaks, colBreaks);
        }
        /// <summary>
        /// Renders pages row band by row band, taking the column bands in order inside each, and
        /// stops adding once maxPages is reached. The first band starts at rng.Row or rng.Column
        /// and each later one at the previous break + 1. Breaks are inclusive, so the count is
        /// break + 1 - start; for example, rowBreaks [9, 19] from row 0 gives rows 0..9 and 10..19.
        /// </summary>
        internal List<FrameworkElement> GetPageImages(GridControlRange rng, Size contentSize, int maxPages, double zoom, List<int> rowBreaks, List<int> colBreaks)
        {
            // get scaled size
            double height = contentSize.Height * zoom;
            // The page size is scaled by the same zoom that was used to compute the breaks.
            double width = contentSize.Width * zoom;

            var frozenRows = Adapter.GetFrozenRows();
            var frozenCols = Adapter.GetFrozenColumns();

            var list = new List<FrameworkElement>();
            for (int r = 0; r < rowBreaks.Count; r++)
                for (int c = 0; c < colBreaks.Count && list.Count < maxPages; c++)
                {
                    var r1 = r == 0 ? rng.Row : rowBreaks[r - 1] + 1;
                    var r2 = rowBreaks[r];
                    var c1 = c == 0 ? rng.Column : colBreaks[c - 1] + 1;
                    var c2 = colBreaks[c];

                    // Each page range is built as start row, start column, row count and column
                    // count.
                    var image = GetPageImage(new GridControlRange(r1, c1, r2 + 1 - r1, c2 + 1 - c1), width, height, zoom, frozenRows, frozenCols);
                    list.Add(image);
                }

            return list;
        }
        #endregion
    }
}
