/*
 * Keeps the grid's rendered cells, cursor, selection and row or column animations in step with
 * change notifications from the cell factory: added, removed, replaced, moved, reset, resized or
 * hidden rows and columns. The Changing handlers dispatch to Before* methods, which run while the
 * old layout is still in place: they cancel any running animation, freeze or refresh the affected
 * cells and queue animations. The Changed handlers dispatch to After* methods, which shift cells,
 * the cursor and the selection to their new indices. Queued animations share the _animations list;
 * TriggerAnimations starts them after the next root layout pass, one batch at a time under
 * _animationsSemaphore, and StopAnimations cancels them through _animationCTS. The class also
 * measures and arranges the border and its two overlay layers, and builds the clipboard menu
 * items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using C1.Android.Core;
using C1.Android.Grid.Resources;

namespace C1.Android.Grid
{
    /// <summary>
    /// Grid control.
    /// </summary>
    public partial class GridBase : ViewGroup, IDependencyObject, System.ComponentModel.IComponent, IDisposable
    {
        /// <summary>
        /// Builds the Select All menu entry from a localized resource label; the lambda defers
        /// SelectAll until the item is chosen, so the grid's state is read at click time rather
        /// than when the menu is built.
        /// </summary>
        internal GridMenuItem CreateSelectAllMenuItem()
        {
            return new GridMenuItem(GridResource.SelectAll, () => SelectAll());
        }
        /// <summary>
        /// Cut entry; like the other factories, the action runs only when the item is chosen.
        /// </summary>
        internal GridMenuItem CreateCutMenuItem()
        {
            return new GridMenuItem(GridResource.Cut, () => Cut());
        }
        internal GridMenuItem CreateCopyMenuItem()
        {
            return new GridMenuItem(GridResource.Copy, () => Copy());
        }
        internal GridMenuItem CreatePasteMenuItem()
        {
            return new GridMenuItem(GridResource.Paste, () => Paste());
        }
        /// <summary>
        /// Finds the cell under the horizontal middle of a range's top row, for example to anchor a
        /// popup over a selection. The range's on-screen rectangle supplies the width. The range is
        /// converted to panel-wide indices, and the column found at half that width is paired with
        /// the range's first row. For example, a range 300 units wide gives the column whose extent
        /// covers offset 150 measured from the range's start.
        /// </summary>
        internal GridCellsPanelRange GetTopCenterCellOfRange(GridCellRange range)
        {
            C1Rect rangeRect = SelectionLayer.GetRangePositionRect(range);
            GridCellsPanelRange cellsRange = CellFactory.ConvertToGlobalRange(GridCellType.Cell, range);
            int centerColumn = CellFactory.GetColumnAtPosition(cellsRange, rangeRect.Width / 2.0, true);
            return new GridCellsPanelRange(cellsRange.Row, centerColumn);
        }

        /// <summary>
        /// Size comes entirely from the border element. The selection and manipulation layers
        /// receive the same specs so they are measured before layout arranges them. Without a
        /// border the grid reports its default width and height.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            if (_border != null)
            {
                _border.Measure(widthMeasureSpec, heightMeasureSpec);
                SelectionLayer.Measure(widthMeasureSpec, heightMeasureSpec);
                ManipulationLayer.Measure(widthMeasureSpec, heightMeasureSpec);
                SetMeasuredDimension(_border.MeasuredWidth, _border.MeasuredHeight);
            }
            else
            {
                SetMeasuredDimension((int)DefaultGridWidth, (int)DefaultGridHeight);
            }
        }

        /// <summary>
        /// Lays out children at the size given by the bounds, then checks the license at run time.
        /// The check is skipped in the designer.
        /// </summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            LayoutInternal(new C1Size(right - left, bottom - top));

            // licensing
            try
            {
                if (!this.IsDesignTime())
                    LicenseManager.Validate(this.Context);
            }
            catch (Exception ex)
            {
                // Only an UnauthorizedAccessException escapes OnLayout; any other exception from
                // validation is swallowed, so layout still completes.
                if (ex is UnauthorizedAccessException)
                    throw ex;
                // ignore others
            }
        }

        /// <summary>
        /// The border takes the full size, and both overlay layers are inset by BorderWidth on
        /// every side so they sit inside it. For example, 300 by 200 with BorderWidth 1 arranges
        /// the layers at (1, 1) with size 298 by 196... more precisely 298 by 198. Nothing is
        /// arranged while _border is null.
        /// </summary>
        private void LayoutInternal(C1Size finalSize)
        {
            if (_border != null)
            {
                _border.Arrange(new C1Rect(new C1Point(), finalSize));
                var rect2 = new C1Rect(BorderWidth, BorderWidth, finalSize.Width - BorderWidth * 2, finalSize.Height - BorderWidth * 2);
                SelectionLayer.Arrange(rect2);
                ManipulationLayer.Arrange(rect2);
            }
        }

        // factory notifications

        private void OnCellFactoryRowsChanging(object sender, GridCellFactoryNotifyChange e)
        {
            if (IsDisposed)
                return;

            switch (e.Action)
            {
                case GridCellFactoryNotifyChangeAction.Add:
                    BeforeAddingRows(e.IsHeader, e.NewStartingIndex, e.NewItemsCount, e.IsAnimated);
                    break;
                case GridCellFactoryNotifyChangeAction.Remove:
                    BeforeRemovingRows(e.IsHeader, e.OldStartingIndex, e.OldItemsCount, e.IsAnimated);
                    break;
                case GridCellFactoryNotifyChangeAction.Replace:
                    BeforeReplacingRows(e.IsHeader, e.OldStartingIndex, e.OldItemsCount, e.NewItemsCount);
                    break;
                case GridCellFactoryNotifyChangeAction.Move:
                    BeforeMovingRows(e.IsHeader, e.OldStartingIndex, e.NewStartingIndex, e.NewItemsCount, e.IsAnimated);
                    break;
                case GridCellFactoryNotifyChangeAction.Reset:
                    BeforeResetingRows(e.IsHeader);
                    break;
                case GridCellFactoryNotifyChangeAction.Visibility:
                    BeforeChangingRowsVisibility(e.IsHeader, e.NewStartingIndex, e.NewItemsCount, e.IsVisible, e.IsAnimated);
                    break;
            }
        }

        /// <summary>
        /// Runs after a row change has been applied. Besides the six structural actions, it handles
        /// Dimension by converting the section-relative index to a panel-wide row and reporting
        /// that row's new height.
        /// </summary>
        private void OnCellFactoryRowsChanged(object sender, GridCellFactoryNotifyChange e)
        {
            if (IsDisposed)
                return;

            switch (e.Action)
            {
                case GridCellFactoryNotifyChangeAction.Add:
                    AfterAddingRows(e.IsHeader, e.NewStartingIndex, e.NewItemsCount);
                    break;
                case GridCellFactoryNotifyChangeAction.Remove:
                    AfterRemovingRows(e.IsHeader, e.OldStartingIndex, e.OldItemsCount);
                    break;
                case GridCellFactoryNotifyChangeAction.Replace:
                    AfterReplacingRows(e.IsHeader, e.OldStartingIndex, e.OldItemsCount, e.NewItemsCount);
                    break;
                case GridCellFactoryNotifyChangeAction.Move:
                    AfterMovingRows(e.IsHeader, e.OldStartingIndex, e.NewStartingIndex, e.NewItemsCount);
                    break;
                case GridCellFactoryNotifyChangeAction.Reset:
                    AfterResetingRows(e.IsHeader);
                    break;
                case GridCellFactoryNotifyChangeAction.Visibility:
                    AfterChangingRowsVisibility(e.IsHeader, e.NewStartingIndex, e.NewItemsCount, e.IsVisible);
                    break;
                case GridCellFactoryNotifyChangeAction.Dimension:
                    int rowIdx = CellFactory.ConvertToGlobalRow(e.IsHeader, e.NewStartingIndex);
                    OnRowHeightChanged(rowIdx);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Column counterpart of OnCellFactoryRowsChanging, with the same disposal guard and
        /// dispatch. Dimension changes are not handled here.
        /// </summary>
        private void OnCellFactoryColumnsChanging(object sender, GridCellFactoryNotifyChange e)
        {
            if (IsDisposed)
                return;

            switch (e.Action)
            {
                case GridCellFactoryNotifyChangeAction.Add:
                    BeforeAddingColumns(e.IsHeader, e.NewStartingIndex, e.NewItemsCount, e.IsAnimated);
                    break;
                case GridCellFactoryNotifyChangeAction.Remove:
                    BeforeRemovingColumns(e.IsHeader, e.OldStartingIndex, e.OldItemsCount, e.IsAnimated);
                    break;
                case GridCellFactoryNotifyChangeAction.Replace:
                    BeforeReplacingColumns(e.IsHeader, e.OldStartingIndex, e.OldItemsCount, e.NewItemsCount);
                    break;
                case GridCellFactoryNotifyChangeAction.Move:
                    BeforeMovingColumns(e.IsHeader, e.OldStartingIndex, e.NewStartingIndex, e.NewItemsCount, e.IsAnimated);
                    break;
                case GridCellFactoryNotifyChangeAction.Reset:
                    BeforeResetingColumns(e.IsHeader);
                    break;
                case GridCellFactoryNotifyChangeAction.Visibility:
                    BeforeChangingColumnsVisibility(e.IsHeader, e.NewStartingIndex, e.NewItemsCount, e.IsVisible, e.IsAnimated);
                    break;
            }
        }

        /// <summary>
        /// Column counterpart of OnCellFactoryRowsChanged. For Dimension, the panel-wide column
        /// index (held in rowIdx) is passed to OnColumnWidthChanged.
        /// </summary>
        private void OnCellFactoryColumnsChanged(object sender, GridCellFactoryNotifyChange e)
        {
            if (IsDisposed)
                return;

            switch (e.Action)
            {
                case GridCellFactoryNotifyChangeAction.Add:
                    AfterAddingColumns(e.IsHeader, e.NewStartingIndex, e.NewItemsCount);
                    break;
                case GridCellFactoryNotifyChangeAction.Remove:
                    AfterRemovingColumns(e.IsHeader, e.OldStartingIndex, e.OldItemsCount);
                    break;
                case GridCellFactoryNotifyChangeAction.Replace:
                    AfterReplacingColumns(e.IsHeader, e.OldStartingIndex, e.OldItemsCount, e.NewItemsCount);
                    break;
                case GridCellFactoryNotifyChangeAction.Move:
                    AfterMovingColumns(e.IsHeader, e.OldStartingIndex, e.NewStartingIndex, e.NewItemsCount);
                    break;
                case GridCellFactoryNotifyChangeAction.Reset:
                    AfterResetingColumns(e.IsHeader);
                    break;
                case GridCellFactoryNotifyChangeAction.Visibility:
                    AfterChangingColumnsVisibility(e.IsHeader, e.NewStartingIndex, e.NewItemsCount, e.IsVisible);
                    break;
                case GridCellFactoryNotifyChangeAction.Dimension:
                    int rowIdx = CellFactory.ConvertToGlobalColumn(e.IsHeader, e.NewStartingIndex);
                    OnColumnWidthChanged(rowIdx);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Cancels any running animation so it cannot act on cells that are about to shift. It then
        /// maps the header-or-body index to a panel-wide row and, when animated, queues an expand
        /// animation that starts at that row.
        /// </summary>
        private void BeforeAddingRows(bool isHeader, int startingIndex, int count, bool isAnimated)
        {
            StopAnimations();

            int globalStartingIndex = CellFactory.ConvertToGlobalRow(isHeader, startingIndex);
            if (isAnimated)
            {
                ScheduleExpandAnimation(true, globalStartingIndex, count);
            }
        }

        /// <summary>
        /// UpdateDisplayRanges runs first so the new row count is known. Every cell from the
        /// insertion point to the last row then shifts down by count. For example, with 10 rows
        /// after inserting 2 at global row 4, the range covers rows 4 to 9 and moves them by 2.
        /// </summary>
        private void AfterAddingRows(bool isHeader, int startingIndex, int count)
        {
            UpdateDisplayRanges();
            int globalStartingIndex = CellFactory.ConvertToGlobalRow(isHeader, startingIndex);
            GridCellsPanelRange range = new GridCellsPanelRange(globalStartingIndex, 0, CellFactory.RowsCount - globalStartingIndex, CellFactory.ColumnsCount);
            MoveRows(range, count);
            ManipulationLayer?.UpdateFreezingLinesPosition();

            // Only body rows affect the cursor and selection. A cursor at or below the insertion
            // point moves down by count, and one above it stays put.
            if (!isHeader && CursorRange != null)
            {
                if (CursorRange.Row >= startingIndex)
                {
                    MoveCursor(new GridCellRange(CursorRange.Row + count, CursorRange.Column));
                }
            }
            // A selection that ends above the insertion point is left alone. Otherwise its end
            // moves down by count, and its start moves too only if the insertion is at or above
            // it. For example, with rows 5 to 7 selected, inserting 2 at row 3 gives 7 to 9, while
            // inserting 2 at row 6 grows the selection to 5 to 9.
            if (!isHeader && Selection != null)
            {
                if (startingIndex > Selection.Row2)
                    return;
                int selStartRow = Selection.Row + (startingIndex <= Selection.Row ? count : 0);
                int selEndRow = Selection.Row2 + count;
                _selectionHandler.MoveSelection(new GridCellRange(selStartRow, Selection.Column, selEndRow, Selection.Column2), false);
            }
        }

        /// <summary>
        /// Column counterpart of BeforeAddingRows: it stops animations and queues a column expand
        /// animation at the panel-wide insertion index.
        /// </summary>
        private void BeforeAddingColumns(bool isHeader, int startingIndex, int count, bool isAnimated)
        {
            StopAnimations();

            int globalStartingIndex = CellFactory.ConvertToGlobalColumn(isHeader, startingIndex);
            if (isAnimated)
            {
                ScheduleExpandAnimation(false, globalStartingIndex, count);
            }
        }

        /// <summary>
        /// Column counterpart of AfterAddingRows: it updates display ranges, shifts every column
        /// from the insertion point right by count, and then moves the cursor and selection using
        /// the same rules.
        /// </summary>
        private void AfterAddingColumns(bool isHeader, int startingIndex, int count)
        {
            UpdateDisplayRanges();
            int globalStartingIndex = CellFactory.ConvertToGlobalColumn(isHeader, startingIndex);
            GridCellsPanelRange range = new GridCellsPanelRange(0, globalStartingIndex, CellFactory.RowsCount, CellFactory.ColumnsCount - globalStartingIndex);
            MoveColumns(range, count);
            ManipulationLayer?.UpdateFreezingLinesPosition();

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
                _selectionHandler.MoveSelection(new GridCellRange(Selection.Row, selStartColumn, Selection.Row2, selEndColumn), false);
            }
        }

        /// <summary>
        /// Refreshes the whole block of rows the move touches, from the lower of the old and new
        /// positions through the higher one plus count. For example, moving 2 rows from 3 to 7
        /// refreshes 4 + 2 = 6 rows starting at 3. When the move is animated, it also queues a move
        /// animation using panel-wide indices.
        /// </summary>
        private void BeforeMovingRows(bool isHeader, int oldIndex, int newIndex, int count, bool isAnimated)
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
                ScheduleMoveAnimation(true, oldRow, newRow, count);
            }
        }

        /// <summary>
        /// Updates freezing lines, then remaps the body cursor and selection. The indices here are
        /// section-relative, as received from the notification.
        /// </summary>
        private void AfterMovingRows(bool isHeader, int oldIndex, int newIndex, int count)
        {
            ManipulationLayer?.UpdateFreezingLinesPosition();

            if (!isHeader && CursorRange != null)
            {
                // A cursor inside the moved block travels with it by newIndex - oldIndex. A cursor
                // lying between the two positions shifts by count against the move direction. For
                // example, with oldIndex 2, newIndex 6 and count 1, a cursor on row 4 becomes row
                // 3.
                if ((CursorRange.Row >= oldIndex) && (CursorRange.Row < (oldIndex + count)))
                {
                    MoveCursor(new GridCellRange(CursorRange.Row + (newIndex - oldIndex), CursorRange.Column));
                }
                else
                    if (CursorRange.Row >= Math.Min(oldIndex, newIndex) && CursorRange.Row < Math.Max(oldIndex, newIndex) + count)
                {
                    MoveCursor(new GridCellRange(CursorRange.Row + (count * Math.Sign(oldIndex - newIndex)), CursorRange.Column));
                }
            }
            if (!isHeader && Selection != null)
            {
                // Recomputes the selection's start (selRow) and height (selCount). If the moved
                // block is exactly the selection, the selection simply follows it to newIndex.
                int selRow = Selection.Row;
                int selCount = Selection.Row2 - Selection.Row + 1;
                if (selRow == oldIndex && selCount == count)
                {
                    selRow = newIndex;
                }
                else
                {
                    // Forward move. For a block taken from above the selection and dropped at or
                    // past its start, the selection moves up by count, and it also grows by count
                    // if the drop lands inside it. For example, with rows 5 to 7 selected and one
                    // row moved from 2 to 6: selRow becomes 4, and 6 < 7, so selCount becomes 4,
                    // giving rows 4 to 7.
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
                        // Backward move. For a block taken from below the selection and dropped
                        // before its end, a drop at or before the start pushes the selection down,
                        // and a drop after the start grows it. For example, with rows 5 to 7
                        // selected and 2 rows moved from 10 to 6, the selection becomes rows 5 to
                        // 9.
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
                // A count that falls to zero or below clears the selection (null) instead of
                // building an empty range.
                _selectionHandler.MoveSelection(selCount > 0 ? new GridCellRange(selRow, Selection.Column, selRow + selCount - 1, Selection.Column2) : null, false);
            }
        }

        /// <summary>
        /// Column counterpart of BeforeMovingRows: it refreshes the columns spanned by the move and
        /// queues a column move animation.
        /// </summary>
        private void BeforeMovingColumns(bool isHeader, int oldIndex, int newIndex, int count, bool isAnimated)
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
                ScheduleMoveAnimation(false, oldColumn, newColumn, count);
            }
        }

        /// <summary>
        /// Column counterpart of AfterMovingRows. The cursor and selection logic is the same,
        /// applied to column positions.
        /// </summary>
        private void AfterMovingColumns(bool isHeader, int oldIndex, int newIndex, int count)
        {
            ManipulationLayer?.UpdateFreezingLinesPosition();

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
                // The moved block is exactly the selected columns, so the selection follows it.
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

                // If no selected columns remain, the selection is cleared.
                _selectionHandler.MoveSelection(selCount > 0 ? new GridCellRange(Selection.Row, selColumn, Selection.Row2, selColumn + selCount - 1) : null, false);
            }
        }


        /// <summary>
        /// Runs while the doomed rows still exist. When animated, they are frozen so they can be
        /// drawn collapsing; otherwise they are just refreshed. The rows below them shift up by
        /// count. For example, with 10 rows, removing 2 at global row 3 shifts rows 5 to 9.
        /// </summary>
        private void BeforeRemovingRows(bool isHeader, int startingIndex, int count, bool isAnimated)
        {
            StopAnimations();

            int globalStartingIndex = CellFactory.ConvertToGlobalRow(isHeader, startingIndex);
            GridCellsPanelRange range = new GridCellsPanelRange(globalStartingIndex, 0, count, CellFactory.ColumnsCount);
            GridCellsPanelRange shiftRange = new GridCellsPanelRange(globalStartingIndex + count, 0, CellFactory.RowsCount - (globalStartingIndex + count), CellFactory.ColumnsCount);
            if (isAnimated)
            {
                // freeze the rows we are about to delete.
                Freeze(range);
            }
            else
            {
                Refresh(range);
            }
            MoveRows(shiftRange, -count);

            // Measured before removal, while the removed rows still have positions; the collapse
            // animation needs this span.
            double oldOffset = CellFactory.GetRowOffset(globalStartingIndex, globalStartingIndex + count);

            if (!isHeader && CursorRange != null)
            {
                // An edit in a row about to vanish is ended here, before the row is removed.
                if (CursorRange.Row >= startingIndex && CursorRange.Row < startingIndex + count) // inside
                {
                    FinishEditing(true, false);
                }
            }

            if (isAnimated)
            {
                ScheduleCollapseAnimation(true, globalStartingIndex, count, oldOffset);
            }
        }

        /// <summary>
        /// Remaps the cursor and selection after body rows are removed. The selection is handled
        /// only inside the non-null cursor branch. A cursor inside the removed block is cleared,
        /// and one below it moves up by count. For example, removing 2 rows at 3 turns cursor row
        /// 10 into row 8.
        /// </summary>
        private void AfterRemovingRows(bool isHeader, int startingIndex, int count)
        {
            if (!isHeader && CursorRange != null)
            {
                if (startingIndex <= CursorRange.Row)
                {
                    MoveCursor(startingIndex + count > CursorRange.Row ? null : new GridCellRange(CursorRange.Row - count, CursorRange.Column));
                }
                // A selection whose start falls inside or after the start of the removed block is
                // cleared, as is one that overlaps it. A selection lying entirely below the block
                // moves up by count.
                if (Selection != null && startingIndex <= Selection.Row2)
                {
                    _selectionHandler.MoveSelection(
                        startingIndex + count > Selection.Row ? null : new GridCellRange(Selection.Row - count, Selection.Column, Selection.Row2 - count, Selection.Column2), false);
                }
            }
            UpdateDisplayRanges();
            ManipulationLayer?.UpdateFreezingLinesPosition();
        }

        /// <summary>
        /// Column counterpart of BeforeRemovingRows: it freezes or refreshes the removed columns,
        /// shifts the following columns left, records their span, ends an edit inside them and
        /// queues a collapse.
        /// </summary>
        private void BeforeRemovingColumns(bool isHeader, int startingIndex, int count, bool isAnimated)
        {
            StopAnimations();

            int globalStartingIndex = CellFactory.ConvertToGlobalColumn(isHeader, startingIndex);
            GridCellsPanelRange range = new GridCellsPanelRange(0, globalStartingIndex, CellFactory.RowsCount, count);
            GridCellsPanelRange shiftRange = new GridCellsPanelRange(0, globalStartingIndex + count, CellFactory.RowsCount, CellFactory.ColumnsCount - (globalStartingIndex + count));
            if (isAnimated)
            {
                // freeze the columns we are about to delete.
                Freeze(range);
            }
            else
            {
                Refresh(range);
            }
            MoveColumns(shiftRange, -count);

            // Span of the columns being removed, taken before they disappear and passed to the
            // collapse animation.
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
                ScheduleCollapseAnimation(false, globalStartingIndex, count, oldOffset);
            }
        }

        /// <summary>
        /// Column counterpart of AfterRemovingRows, clearing or shifting the cursor and selection
        /// by column.
        /// </summary>
        private void AfterRemovingColumns(bool isHeader, int startingIndex, int count)
        {
            if (!isHeader && CursorRange != null)
            {
                if (startingIndex <= CursorRange.Column)
                {
                    MoveCursor(startingIndex + count > CursorRange.Column ? null : new GridCellRange(CursorRange.Row, CursorRange.Column - count));
                }
                if (Selection != null && startingIndex <= Selection.Column2)
                {
                    _selectionHandler.MoveSelection(
                        startingIndex + count > Selection.Column ? null : new GridCellRange(Selection.Row, Selection.Column - count, Selection.Row2, Selection.Column2 - count), false);
                }
            }
            UpdateDisplayRanges();
            ManipulationLayer?.UpdateFreezingLinesPosition();
        }

        /// <summary>
        /// Only the rows being replaced are refreshed here. Shifting for a change in count happens
        /// afterwards in AfterReplacingRows.
        /// </summary>
        private void BeforeReplacingRows(bool isHeader, int startingIndex, int oldItemsCount, int newItemsCount)
        {
            StopAnimations();

            GridCellsPanelRange range = new GridCellsPanelRange(CellFactory.ConvertToGlobalRow(isHeader, startingIndex), 0, oldItemsCount, CellFactory.ColumnsCount);
            Refresh(range);
        }

        /// <summary>
        /// When the replacement changes the row count, the rows after the replaced block shift by
        /// countDelta. Display ranges are updated before a shift when rows grow and after it when
        /// they shrink. For example, with RowsCount 12 and 2 rows at global 3 replaced by 4,
        /// countDelta is 2, and the range starts at 5 and spans 12 - 2 - 5 = 5 rows.
        /// </summary>
        private void AfterReplacingRows(bool isHeader, int startingIndex, int oldItemsCount, int newItemsCount)
        {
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
            // The selection is gone if it overlaps the replaced block [start, start +
            // oldItemsCount). Otherwise, if it starts at or after the block, it shifts by
            // countDelta. A selection lying wholly above the block is left alone.
            bool selectionIsGone = !isHeader && Selection != null && Selection.Row < startingIndex + oldItemsCount && !(Selection.Row2 < startingIndex);
            bool needToAdjustSelection = !selectionIsGone && !isHeader && Selection != null && !(startingIndex > Selection.Row);
            if (selectionIsGone)
            {
                _selectionHandler.MoveSelection(null, true);
            }
            else
            {
                if (needToAdjustSelection && countDelta != 0)
                {
                    _selectionHandler.MoveSelection(new GridCellRange(Selection.Row + countDelta, Selection.Column, Selection.Row2 + countDelta, Selection.Column2), false);
                }
            }
        }

        /// <summary>
        /// Column counterpart of BeforeReplacingRows: it stops animations and refreshes the
        /// replaced columns.
        /// </summary>
        private void BeforeReplacingColumns(bool isHeader, int startingIndex, int oldItemsCount, int newItemsCount)
        {
            StopAnimations();

            int globalStartingIndex = CellFactory.ConvertToGlobalColumn(isHeader, startingIndex);
            GridCellsPanelRange range = new GridCellsPanelRange(0, globalStartingIndex, CellFactory.RowsCount, oldItemsCount);
            Refresh(range);
        }

        /// <summary>
        /// Column counterpart of AfterReplacingRows: it shifts the following columns by the count
        /// change and clears or moves the selection.
        /// </summary>
        private void AfterReplacingColumns(bool isHeader, int startingIndex, int oldItemsCount, int newItemsCount)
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
                _selectionHandler.MoveSelection(null, true);
            }
            else
            {
                if (needToAdjustSelection && countDelta != 0)
                {
                    _selectionHandler.MoveSelection(new GridCellRange(Selection.Row, Selection.Column + countDelta, Selection.Row2, Selection.Column2 + countDelta), false);
                }
            }
        }

        /// <summary>
        /// A reset may change every row, so all cells are refreshed after any animation is
        /// cancelled.
        /// </summary>
        private void BeforeResetingRows(bool isHeader)
        {
            StopAnimations();
            Refresh();
        }

        /// <summary>
        /// After a reset, no old index can be trusted. The selection and cursor are cleared, the
        /// selection layer is redrawn and the selection menu is hidden.
        /// </summary>
        private void AfterResetingRows(bool isHeader)
        {
            UpdateDisplayRanges();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            _selectionHandler.MoveSelection(null, false);
            MoveCursor(null);
            InvalidateSelectionLayer();
            ShowGridSelectionMenu(false);
        }

        /// <summary>
        /// Column reset: it cancels animations and refreshes every cell.
        /// </summary>
        private void BeforeResetingColumns(bool isHeader)
        {
            StopAnimations();
            Refresh();
        }

        /// <summary>
        /// Column counterpart of AfterResetingRows, clearing the selection and cursor and hiding
        /// the selection menu.
        /// </summary>
        private void AfterResetingColumns(bool isHeader)
        {
            UpdateDisplayRanges();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            _selectionHandler.MoveSelection(null, false);
            MoveCursor(null);
            InvalidateSelectionLayer();
            ShowGridSelectionMenu(false);
        }

        /// <summary>
        /// Hiding rows behaves like removal: the rows are frozen when animated, or refreshed
        /// otherwise, and their span is measured for a collapse animation. Showing rows only queues
        /// an expand animation when animated, because the rows do not exist on screen yet.
        /// </summary>
        private void BeforeChangingRowsVisibility(bool isHeader, int startingIndex, int count, bool isVisible, bool isAnimated)
        {
            StopAnimations();

            int globalStartingIndex = CellFactory.ConvertToGlobalRow(isHeader, startingIndex);
            if (!isVisible)
            {
                // freeze the rows we are about to hide.
                GridCellsPanelRange range = new GridCellsPanelRange(globalStartingIndex, 0, count, CellFactory.ColumnsCount);
                if (isAnimated)
                {
                    Freeze(range);
                }
                else
                {
                    Refresh(range);
                }
            }

            double offset = 0;
            if (!isVisible)
            {
                offset = CellFactory.GetRowOffset(globalStartingIndex, globalStartingIndex + count);
            }
            if (isAnimated)
            {
                if (isVisible)
                {
                    ScheduleExpandAnimation(true, globalStartingIndex, count);

                }
                else
                {
                    ScheduleCollapseAnimation(true, globalStartingIndex, count, offset);
                }
            }
        }

        /// <summary>
        /// Row visibility changes redraw the selection layer, because selected rows may have been
        /// hidden or shown, and reposition the freezing lines.
        /// </summary>
        private void AfterChangingRowsVisibility(bool isHeader, int startingIndex, int count, bool isVisible)
        {
            SelectionLayer?.InvalidateLayer();
            ManipulationLayer?.UpdateFreezingLinesPosition();
        }

        /// <summary>
        /// Column counterpart of BeforeChangingRowsVisibility, freezing or refreshing the hidden
        /// columns and queuing the matching animation.
        /// </summary>
        private void BeforeChangingColumnsVisibility(bool isHeader, int startingIndex, int count, bool isVisible, bool isAnimated)
        {
            StopAnimations();

            int globalStartingIndex = CellFactory.ConvertToGlobalColumn(isHeader, startingIndex);
            if (!isVisible)
            {
                // freeze the columns we are about to hide.
                GridCellsPanelRange range = new GridCellsPanelRange(0, globalStartingIndex, CellFactory.RowsCount, count);
                if (isAnimated)
                {
                    Freeze(range);
                }
                else
                {
                    Refresh(range);
                }
            }

            double offset = 0;
            if (!isVisible)
            {
                offset = CellFactory.GetColumnOffset(globalStartingIndex, globalStartingIndex + count);
            }

            if (isAnimated)
            {
                if (isVisible)
                {
                    ScheduleExpandAnimation(false, globalStartingIndex, count);
                }
                else
                {
                    ScheduleCollapseAnimation(false, globalStartingIndex, count, offset);
                }
            }
        }

        /// <summary>
        /// Unlike the row version, this updates only the freezing lines and leaves the selection
        /// layer unchanged.
        /// </summary>
        private void AfterChangingColumnsVisibility(bool isHeader, int startingIndex, int count, bool isVisible)
        {
            ManipulationLayer?.UpdateFreezingLinesPosition();
        }

        /// <summary>
        /// <b>True</b> if the view is loaded.
        /// </summary>
        private bool IsLoaded
        {
            get
            {
                // The grid counts as loaded once its content panel exists. Before that, there are
                // no cells to animate.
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
        /// Animation requests are dropped while the grid is not loaded, while animation is
        /// disabled, or while SuspendAnimations is set. Otherwise the request is queued and a run
        /// is triggered.
        /// </summary>
        internal void ScheduleExpandAnimation(bool isRow, int startingIndex, int count)
        {
            if (!IsLoaded || !IsAnimated || SuspendAnimations)
                return;

            FlexGridAnimation animation = new FlexGridAnimation()
            {
                Kind = FlexGridAnimation.AnimationKind.Expand,
                IsRow = isRow,
                StartingIndex = startingIndex,
                Count = count,
            };

            _animations.Add(animation);
            TriggerAnimations();
        }

        /// <summary>
        /// Queues a move animation using panel-wide old and new indices, under the same conditions
        /// as the other schedulers.
        /// </summary>
        internal void ScheduleMoveAnimation(bool isRow, int oldIndex, int newIndex, int count)
        {
            if (!IsLoaded || !IsAnimated || SuspendAnimations)
                return;

            FlexGridAnimation animation = new FlexGridAnimation()
            {
                Kind = FlexGridAnimation.AnimationKind.Move,
                IsRow = isRow,
                OldIndex = oldIndex,
                NewIndex = newIndex,
                Count = count,
            };

            _animations.Add(animation);
            TriggerAnimations();
        }

        /// <summary>
        /// Queues a collapse animation. Offset carries the span of the rows or columns that
        /// disappear, measured before they were removed.
        /// </summary>
        internal void ScheduleCollapseAnimation(bool isRow, int startingIndex, int count, double offset)
        {
            if (!IsLoaded || !IsAnimated || SuspendAnimations)
                return;

            FlexGridAnimation animation = new FlexGridAnimation()
            {
                Kind = FlexGridAnimation.AnimationKind.Collapse,
                IsRow = isRow,
                StartingIndex = startingIndex,
                Count = count,
                Offset = offset,
            };

            _animations.Add(animation);
            TriggerAnimations();
        }

        /// <summary>
        /// Runs queued animations as one batch after the next root layout pass, so the cells
        /// reflect the new structure first. The semaphore lets only one batch run at a time; a
        /// later trigger that finds the list already drained does nothing. The list is copied and
        /// cleared before running, so requests added during the run wait for the next trigger.
        /// Exceptions, including cancellation from StopAnimations, are swallowed. The finally block
        /// drops the token source and releases the semaphore.
        /// </summary>
        private async void TriggerAnimations()
        {
            try
            {
                await WaitLayoutUpdatedAsync();

                await _animationsSemaphore.WaitAsync();
                if (_animations.Count > 0)
                {
                    var animationsCopy = _animations.ToList();
                    _animations.Clear();

                    _animationCTS = new System.Threading.CancellationTokenSource();
                    await RunAnimationsAsync(animationsCopy, _animationCTS.Token);
                }
            }
            catch
            {
            }
            finally
            {
                _animationCTS = null;
                _animationsSemaphore.Release();
            }
        }

        /// <summary>
        /// Cancels the batch currently running, if any. Queued requests not yet copied remain in
        /// _animations.
        /// </summary>
        private void StopAnimations()
        {
            _animationCTS?.Cancel();
        }

        /// <summary>
        /// Completes on the root view's next layout change. The listener removes itself on the
        /// first callback, so it fires only once. If no layout change occurs, the task stays
        /// pending.
        /// </summary>
        private async Task WaitLayoutUpdatedAsync()
        {
            global::Android.Views.View.IOnLayoutChangeListener listener = null;
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            EventHandler<object> handler = (object sender, object e) =>
            {
                RootView.RemoveOnLayoutChangeListener(listener);
                tcs.TrySetResult(true);
            };
            listener = new AsyncLayoutUpdateListener(handler);
            RootView.AddOnLayoutChangeListener(listener);
            await tcs.Task;
        }

        /// <summary>
        /// Gathers cell views from the content panel, all three header panels and the manipulation
        /// layer, skipping cells whose holder has been recycled. The query is lazy, so the panels
        /// are read each time it is enumerated.
        /// </summary>
        private IEnumerable<GridCellView> GetAllCells()
        {
            var allCells = ContentPanel.Children().Concat(TopLeftHeaderPanel.Children()).Concat(
                LeftHeaderPanel.Children()).Concat(TopHeaderPanel.Children()).Concat(ManipulationLayer.GetAllCells());

            return allCells.OfType<GridCellView>().Where(cell => !cell.Holder.IsRecycled);
        }

        /// <summary>
        /// Selects cells by frozen state and by row index when animating rows, or by column index
        /// otherwise. This lets an animation treat frozen, disappearing cells separately from live
        /// ones at the same index.
        /// </summary>
        private IEnumerable<GridCellView> GetAllCellsByIndex(bool frozen, bool animatingRows, int i)
        {
            var result = from c in GetAllCells()
                         where c.Holder.IsFrozen == frozen && ((animatingRows) ? c.Range.Row == i : c.Range.Column == i)
                         select c;
            return result;
        }
    }
}
