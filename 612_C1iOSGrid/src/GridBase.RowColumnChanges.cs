// The iOS form of the grid base, which no iOS part holds: the Android grid's GridBase (005_C1AndroidGrid/src/GridBase.RowColumnChanges.cs)
// carried over to UIKit (views, colours, fonts, the scroll view holding the root panel of the four cell panels), with
// what only the Android grid has left out (cell recycling and animations, frozen panels, drag-to-move and
// auto-scrolling, action-mode menus, scroll bar settings). Members only the iOS files call are in GridBase.iOS.cs.
using System;
using CoreGraphics;
using Foundation;
using UIKit;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using C1.iOS.Core;

namespace C1.iOS.Grid
{
    /// <summary>
    /// Grid control.
    /// </summary>
    public partial class GridBase : ViewGroup, IDependencyObject, System.ComponentModel.IComponent, IDisposable
    {
        /// <summary>
        /// Returns the row of the range and the column under the middle of its on-screen width,
        /// used as the anchor point for the range.
        /// </summary>
        internal GridCellsPanelRange GetTopCenterCellOfRange(GridCellRange range)
        {
            C1Rect rangeRect = SelectionLayer.GetRangePositionRect(range);
            GridCellsPanelRange cellsRange = CellFactory.ConvertToGlobalRange(GridCellType.Cell, range);
            int centerColumn = CellFactory.GetColumnAtPosition(cellsRange, rangeRect.Width / 2.0, true);
            return new GridCellsPanelRange(cellsRange.Row, centerColumn);
        }




        // factory notifications





        /// <summary>
        /// Any running animation is cancelled before the structure changes, because its cell
        /// indices would no longer match the new rows.
        /// </summary>
        internal void BeforeAddingRows(bool isHeader, int startingIndex, int count, bool isAnimated = false)
        {
            StopAnimations();

            int globalStartingIndex = CellFactory.ConvertToGlobalRow(isHeader, startingIndex);
            if (isAnimated)
            {
            }
        }

        internal void AfterAddingRows(bool isHeader, int startingIndex, int count)
        {
            UpdateDisplayRanges();
            int globalStartingIndex = CellFactory.ConvertToGlobalRow(isHeader, startingIndex);
            // All rows from the insertion point to the end are shifted down by count. For example,
            // with 10 rows after the add, a global start of 3 and a count of 2, the range covers
            // rows 3 to 9 and they move by 2.
            GridCellsPanelRange range = new GridCellsPanelRange(globalStartingIndex, 0, CellFactory.RowsCount - globalStartingIndex, CellFactory.ColumnsCount);
            MoveRows(range, count);

            // Cursor and selection are kept in local (non-header) indices, so they are compared
            // with startingIndex before it is converted to a global index; header changes never
            // move them.
            if (!isHeader && CursorRange != null)
            {
                if (CursorRange.Row >= startingIndex)
                {
                    MoveCursor(new GridCellRange(CursorRange.Row + count, CursorRange.Column));
                }
            }
            if (!isHeader && Selection != null)
            {
                // A selection lying wholly above the insertion point keeps its rows. The top edge
                // moves only when the insertion is at or above it, and the bottom edge always
                // moves, so inserting inside the selection makes it larger.
                if (startingIndex > Selection.Row2)
                    return;
                int selStartRow = Selection.Row + (startingIndex <= Selection.Row ? count : 0);
                int selEndRow = Selection.Row2 + count;
                MoveSelection(new GridCellRange(selStartRow, Selection.Column, selEndRow, Selection.Column2), false);
            }
        }

        internal void BeforeAddingColumns(bool isHeader, int startingIndex, int count, bool isAnimated = false)
        {
            StopAnimations();

            int globalStartingIndex = CellFactory.ConvertToGlobalColumn(isHeader, startingIndex);
            if (isAnimated)
            {
            }
        }

        internal void AfterAddingColumns(bool isHeader, int startingIndex, int count)
        {
            UpdateDisplayRanges();
            int globalStartingIndex = CellFactory.ConvertToGlobalColumn(isHeader, startingIndex);
            GridCellsPanelRange range = new GridCellsPanelRange(0, globalStartingIndex, CellFactory.RowsCount, CellFactory.ColumnsCount - globalStartingIndex);
            MoveColumns(range, count);

            if (!isHeader && CursorRange != null)
            {
                if (CursorRange.Column >= startingIndex)
                {
                    MoveCursor(new GridCellRange(CursorRange.Row, CursorRange.Column + count));
                }
            }
            if (!isHeader && Selection != null)
            {
                if (startingIndex > Selection.Column2)
                    return;
                int selStartColumn = Selection.Column + (startingIndex <= Selection.Column ? count : 0);
                int selEndColumn = Selection.Column2 + count;
                MoveSelection(new GridCellRange(Selection.Row, selStartColumn, Selection.Row2, selEndColumn), false);
            }
        }

        /// <summary>
        /// The refreshed range spans every row between the old and new position plus the moved
        /// block. For example, moving 2 rows from 5 to 1 refreshes 6 rows starting at row 1.
        /// </summary>
        internal void BeforeMovingRows(bool isHeader, int oldIndex, int newIndex, int count, bool isAnimated = false)
        {
            StopAnimations();

            int oldRow = CellFactory.ConvertToGlobalRow(isHeader, oldIndex);
            int newRow = CellFactory.ConvertToGlobalRow(isHeader, newIndex);
            int startRow = Math.Min(oldRow, newRow);
            int rowCount = Math.Abs(oldRow - newRow) + count;
            GridCellsPanelRange range = new GridCellsPanelRange(startRow, 0, rowCount, CellFactory.ColumnsCount);
            Refresh(range);

            if (isAnimated)
            {
            }
        }

        /// <summary>
        /// Where a row stands after count rows move from oldIndex to newIndex: a row inside the moved block moves with
        /// it; one between the two positions moves by count the opposite way (moving 2 rows from 5 to 1 puts row 3 on
        /// row 5); any other row, and -1 (none), stays.
        /// </summary>
        internal static int RowAfterMove(int row, int oldIndex, int newIndex, int count)
        {
            if (row >= oldIndex && row < oldIndex + count)
                return row + newIndex - oldIndex;
            if (row >= Math.Min(oldIndex, newIndex) && row < Math.Max(oldIndex, newIndex) + count)
                return row + count * Math.Sign(oldIndex - newIndex);
            return row;
        }

        internal void AfterMovingRows(bool isHeader, int oldIndex, int newIndex, int count)
        {

            // a cursor in the moved rows or between the two positions goes where the move puts it (set again, its
            // events raised, where that is its own row)
            if (!isHeader && CursorRange != null && CursorRange.Row >= Math.Min(oldIndex, newIndex) && CursorRange.Row < Math.Max(oldIndex, newIndex) + count)
                MoveCursor(new GridCellRange(RowAfterMove(CursorRange.Row, oldIndex, newIndex, count), CursorRange.Column));
            if (!isHeader && Selection != null)
            {
                int selRow = Selection.Row;
                int selCount = Selection.Row2 - Selection.Row + 1;
                // When exactly the moved block was selected, the selection follows it. Otherwise
                // each branch works out whether the block leaves, enters or passes over the
                // selection and shifts its start or changes its length by count.
                if (selRow == oldIndex && selCount == count)
                {
                    selRow = newIndex;
                }
                else
                {
                    if (newIndex > oldIndex)
                    {
                        if (oldIndex + count <= selRow)
                        {
                            if (newIndex >= selRow)
                            {
                                selRow -= count;
                                if (newIndex < selRow + selCount)
                                    selCount += count;
                            }
                        }
                        else if (oldIndex < selRow + selCount && newIndex >= selRow + selCount)
                        {
                            selCount -= count;
                        }
                    }
                    else
                    {
                        if (oldIndex >= selRow + selCount)
                        {
                            if (newIndex < selRow + selCount)
                            {
                                if (newIndex <= selRow)
                                    selRow += count;
                                if (newIndex > selRow)
                                    selCount += count;
                            }
                        }
                        else if (oldIndex + count > selRow)
                        {
                            if (newIndex < selRow)
                                selRow += count;
                            if (newIndex < selRow)
                                selCount -= count;
                        }
                    }
                }
                // A length of zero or less clears the selection instead of producing an inverted
                // range.
                MoveSelection(selCount > 0 ? new GridCellRange(selRow, Selection.Column, selRow + selCount - 1, Selection.Column2) : null, false);
            }
        }

        internal void BeforeMovingColumns(bool isHeader, int oldIndex, int newIndex, int count, bool isAnimated = false)
        {
            StopAnimations();

            int oldColumn = CellFactory.ConvertToGlobalColumn(isHeader, oldIndex);
            int newColumn = CellFactory.ConvertToGlobalColumn(isHeader, newIndex);
            int startColumn = Math.Min(oldColumn, newColumn);
            int columnsCount = Math.Abs(oldColumn - newColumn) + count;
            GridCellsPanelRange range = new GridCellsPanelRange(0, startColumn, CellFactory.RowsCount, columnsCount);
            Refresh(range);

            if (isAnimated)
            {
            }
        }

        internal void AfterMovingColumns(bool isHeader, int oldIndex, int newIndex, int count)
        {

            if (!isHeader && CursorRange != null)
            {
                if ((CursorRange.Column >= oldIndex) && (CursorRange.Column < (oldIndex + count)))
                {
                    MoveCursor(new GridCellRange(CursorRange.Row, CursorRange.Column + (newIndex - oldIndex)));
                }
                else
                    if (CursorRange.Column >= Math.Min(oldIndex, newIndex) && CursorRange.Column < Math.Max(oldIndex, newIndex) + count)
                {
                    MoveCursor(new GridCellRange(CursorRange.Row, CursorRange.Column + (count * Math.Sign(oldIndex - newIndex))));
                }
            }
            if (!isHeader && Selection != null)
            {
                int selColumn = Selection.Column;
                int selCount = Selection.Column2 - Selection.Column + 1;
                // Same rules as the row move, applied to columns.
                if (selColumn == oldIndex && selCount == count)
                {
                    selColumn = newIndex;
                }
                else
                {
                    if (newIndex > oldIndex)
                    {
                        if (oldIndex + count <= selColumn)
                        {
                            if (newIndex >= selColumn)
                            {
                                selColumn -= count;
                                if (newIndex < selColumn + selCount)
                                    selCount += count;
                            }
                        }
                        else if (oldIndex < selColumn + selCount && newIndex >= selColumn + selCount)
                        {
                            selCount -= count;
                        }
                    }
                    else
                    {
                        if (oldIndex >= selColumn + selCount)
                        {
                            if (newIndex < selColumn + selCount)
                            {
                                if (newIndex <= selColumn)
                                    selColumn += count;
                                if (newIndex > selColumn)
                                    selCount += count;
                            }
                        }
                        else if (oldIndex + count > selColumn)
                        {
                            if (newIndex < selColumn)
                                selColumn += count;
                            if (newIndex < selColumn)
                                selCount -= count;
                        }
                    }
                }

                MoveSelection(selCount > 0 ? new GridCellRange(Selection.Row, selColumn, Selection.Row2, selColumn + selCount - 1) : null, false);
            }
        }


        /// <summary>
        /// The deleted rows are frozen when animated so their views stay on screen for the
        /// collapse, and refreshed otherwise. The rows below are shifted up before the offsets are
        /// read.
        /// </summary>
        internal void BeforeRemovingRows(bool isHeader, int startingIndex, int count, bool isAnimated = false)
        {
            StopAnimations();

            int globalStartingIndex = CellFactory.ConvertToGlobalRow(isHeader, startingIndex);
            GridCellsPanelRange range = new GridCellsPanelRange(globalStartingIndex, 0, count, CellFactory.ColumnsCount);
            GridCellsPanelRange shiftRange = new GridCellsPanelRange(globalStartingIndex + count, 0, CellFactory.RowsCount - (globalStartingIndex + count), CellFactory.ColumnsCount);
            if (isAnimated)
            {
                // freeze the rows we are about to delete.
            }
            else
            {
                Refresh(range);
            }

            // This is the total extent of the removed rows, read before they are gone; the
            // collapse animation needs it to slide the following rows.
            double oldOffset = CellFactory.GetRowOffset(globalStartingIndex, globalStartingIndex + count);

            if (!isHeader && CursorRange != null)
            {
                // Editing ends only when the cursor lies in a removed row, so the editor is not
                // left bound to a row that no longer exists.
                if (CursorRange.Row >= startingIndex && CursorRange.Row < startingIndex + count) // inside
                {
                    FinishEditing(true, false);
                }
            }

            if (isAnimated)
            {
            }
        }

        internal void AfterRemovingRows(bool isHeader, int startingIndex, int count)
        {
            if (!isHeader && CursorRange != null)
            {
                if (startingIndex <= CursorRange.Row)
                {
                    // A cursor inside the removed block is cleared; one below it moves up by
                    // count.
                    MoveCursor(startingIndex + count > CursorRange.Row ? null : new GridCellRange(CursorRange.Row - count, CursorRange.Column));
                }
                // The selection is cleared when the removed block reaches its first row. A removal
                // starting inside the selection, after its first row, also clears it, because
                // startingIndex + count is greater than Selection.Row whenever startingIndex is at
                // or after it.
                if (Selection != null && startingIndex <= Selection.Row2)
                {
                    MoveSelection(
                        startingIndex + count > Selection.Row ? null : new GridCellRange(Selection.Row - count, Selection.Column, Selection.Row2 - count, Selection.Column2), false);
                }
            }
            UpdateDisplayRanges();
        }

        /// <summary>
        /// Same as row removal, applied to columns.
        /// </summary>
        internal void BeforeRemovingColumns(bool isHeader, int startingIndex, int count, bool isAnimated = false)
        {
            StopAnimations();

            int globalStartingIndex = CellFactory.ConvertToGlobalColumn(isHeader, startingIndex);
            GridCellsPanelRange range = new GridCellsPanelRange(0, globalStartingIndex, CellFactory.RowsCount, count);
            GridCellsPanelRange shiftRange = new GridCellsPanelRange(0, globalStartingIndex + count, CellFactory.RowsCount, CellFactory.ColumnsCount - (globalStartingIndex + count));
            if (isAnimated)
            {
                // freeze the columns we are about to delete.
            }
            else
            {
                Refresh(range);
            }

            double oldOffset = CellFactory.GetColumnOffset(globalStartingIndex, globalStartingIndex + count);

            if (!isHeader && CursorRange != null)
            {
                if (CursorRange.Column >= startingIndex && CursorRange.Column < startingIndex + count) // inside
                {
                    FinishEditing(true, false);
                }
            }

            if (isAnimated)
            {
            }
        }

        internal void AfterRemovingColumns(bool isHeader, int startingIndex, int count)
        {
            if (!isHeader && CursorRange != null)
            {
                if (startingIndex <= CursorRange.Column)
                {
                    MoveCursor(startingIndex + count > CursorRange.Column ? null : new GridCellRange(CursorRange.Row, CursorRange.Column - count));
                }
                if (Selection != null && startingIndex <= Selection.Column2)
                {
                    MoveSelection(
                        startingIndex + count > Selection.Column ? null : new GridCellRange(Selection.Row, Selection.Column - count, Selection.Row2, Selection.Column2 - count), false);
                }
            }
            UpdateDisplayRanges();
        }

        /// <summary>
        /// Only the replaced rows are redrawn; the following rows are shifted afterwards, once the
        /// new count is known.
        /// </summary>
        internal void BeforeReplacingRows(bool isHeader, int startingIndex, int oldItemsCount, int newItemsCount)
        {
            StopAnimations();

            GridCellsPanelRange range = new GridCellsPanelRange(CellFactory.ConvertToGlobalRow(isHeader, startingIndex), 0, oldItemsCount, CellFactory.ColumnsCount);
            Refresh(range);
        }

        internal void AfterReplacingRows(bool isHeader, int startingIndex, int oldItemsCount, int newItemsCount)
        {
            // When the count grows, the display ranges are updated before the shift; when it
            // shrinks, they are updated after the shift. The following rows are moved by the
            // difference. CellFactory.RowsCount already holds the new count, so countDelta is
            // subtracted to size the range by the old count.
            int countDelta = newItemsCount - oldItemsCount;
            if (countDelta != 0)
            {
                if (countDelta > 0)
                {
                    UpdateDisplayRanges();
                }
                int globalStartingIndex = CellFactory.ConvertToGlobalRow(isHeader, startingIndex);
                GridCellsPanelRange range = new GridCellsPanelRange(globalStartingIndex + oldItemsCount, 0, CellFactory.RowsCount - countDelta - (globalStartingIndex + oldItemsCount), CellFactory.ColumnsCount);
                MoveRows(range, countDelta);
                if (countDelta < 0)
                {
                    UpdateDisplayRanges();
                }
                UpdateViewport();
            }
            // The selection is dropped when it overlaps the replaced block. A selection lying
            // wholly below the block is shifted by the change in count.
            bool selectionIsGone = !isHeader && Selection != null && Selection.Row < startingIndex + oldItemsCount && !(Selection.Row2 < startingIndex);
            bool needToAdjustSelection = !selectionIsGone && !isHeader && Selection != null && !(startingIndex > Selection.Row);
            if (selectionIsGone)
            {
                MoveSelection(null, true);
            }
            else
            {
                if (needToAdjustSelection && countDelta != 0)
                {
                    MoveSelection(new GridCellRange(Selection.Row + countDelta, Selection.Column, Selection.Row2 + countDelta, Selection.Column2), false);
                }
            }
        }

        internal void BeforeReplacingColumns(bool isHeader, int startingIndex, int oldItemsCount, int newItemsCount)
        {
            StopAnimations();

            int globalStartingIndex = CellFactory.ConvertToGlobalColumn(isHeader, startingIndex);
            GridCellsPanelRange range = new GridCellsPanelRange(0, globalStartingIndex, CellFactory.RowsCount, oldItemsCount);
            Refresh(range);
        }

        /// <summary>
        /// Same as row replacement, applied to columns.
        /// </summary>
        internal void AfterReplacingColumns(bool isHeader, int startingIndex, int oldItemsCount, int newItemsCount)
        {
            int countDelta = newItemsCount - oldItemsCount;
            if (countDelta != 0)
            {
                if (countDelta > 0)
                {
                    UpdateDisplayRanges();
                }
                int globalStartingIndex = CellFactory.ConvertToGlobalColumn(isHeader, startingIndex);
                GridCellsPanelRange range = new GridCellsPanelRange(0, globalStartingIndex + oldItemsCount, CellFactory.RowsCount, CellFactory.ColumnsCount - countDelta - (globalStartingIndex + oldItemsCount));
                MoveColumns(range, newItemsCount - oldItemsCount);
                if (countDelta < 0)
                {
                    UpdateDisplayRanges();
                }
                UpdateViewport();
            }
            bool selectionIsGone = !isHeader && Selection != null && Selection.Column < startingIndex + oldItemsCount && !(Selection.Column2 < startingIndex);
            bool needToAdjustSelection = !selectionIsGone && !isHeader && Selection != null && !(startingIndex > Selection.Column);
            if (selectionIsGone)
            {
                MoveSelection(null, true);
            }
            else
            {
                if (needToAdjustSelection && countDelta != 0)
                {
                    MoveSelection(new GridCellRange(Selection.Row, Selection.Column + countDelta, Selection.Row2, Selection.Column2 + countDelta), false);
                }
            }
        }

        internal void BeforeResetingRows(bool isHeader)
        {
            StopAnimations();
            Refresh();
        }

        /// <summary>
        /// A reset makes every index meaningless, so selection, cursor and the selection menu are
        /// all cleared rather than remapped.
        /// </summary>
        internal void AfterResetingRows(bool isHeader)
        {
            UpdateDisplayRanges();
            MoveSelection(null, false);
            MoveCursor(null);
            InvalidateSelectionLayer();
        }

        internal void BeforeResetingColumns(bool isHeader)
        {
            StopAnimations();
            Refresh();
        }

        internal void AfterResetingColumns(bool isHeader)
        {
            UpdateDisplayRanges();
            MoveSelection(null, false);
            MoveCursor(null);
            InvalidateSelectionLayer();
        }


        internal void AfterChangingRowsVisibility(bool isHeader, int startingIndex, int count, bool isVisible)
        {
            SelectionLayer?.InvalidateLayer();
        }


        internal void AfterChangingColumnsVisibility(bool isHeader, int startingIndex, int count, bool isVisible)
        {
        }

        /// <summary>
        /// <b>True</b> if the view is loaded.
        /// </summary>
        private bool IsLoaded
        {
            get
            {
                return ContentPanel != null;
            }
        }

        /// <summary>
        /// Suspends automatic trigger of animations.
        /// </summary>
        private bool SuspendAnimations
        {
            get;
            set;
        }





        /// <summary>
        /// Cancels only the batch currently running; queued animations that have not started yet
        /// stay in the list.
        /// </summary>
        private void StopAnimations()
        {
            _animationCTS?.Cancel();
        }

        /// <summary>
        /// Completes on the first layout change of the root view. The listener removes itself from
        /// inside the callback so it fires at most once and is not left attached.
        /// </summary>
        private async Task WaitLayoutUpdatedAsync()
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            EventHandler<object> handler = null;
            handler = (object sender, object e) =>
            {
                RootPanel.LayoutUpdated -= handler;
                tcs.TrySetResult(true);
            };
            RootPanel.LayoutUpdated += handler;
            await tcs.Task;
        }
    }
}
