/*
 * Keeps a grid's nine display panels (a scrolling content area plus frozen top, bottom, left and
 * right strips and their four corners) and its selection and manipulation layers in step with
 * changes to rows, columns, sizes and the selection. The adapter's row and column notifications
 * arrive in pairs: the Changing handlers stop animations, refresh or freeze the affected cells and
 * schedule animations, then the Changed handlers shift cells, the hovered row or column, the
 * cursor and the selected ranges to their new indexes. MoveRows and MoveColumns compute each
 * panel's slice of the grid from the frozen counts and hand the shift to every present panel.
 * Selection reads and writes go through _selectionHandler. The style section exposes the Actual*
 * styles and virtual hooks that derived types can override.
 */
using C1.WPF.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace C1.WPF.Grid
{
    public partial class C1GridControl : C1View, INotifyPropertyChanged
    {
        /// <summary>
        /// Calls Unfreeze on each of the nine panels and then the manipulation layer, skipping any
        /// that is null.
        /// </summary>
        private void Unfreeze()
        {
            if (ContentPanel != null)
            {
                ContentPanel.Unfreeze();
            }
            if (TopLeftPanel != null)
            {
                TopLeftPanel.Unfreeze();
            }
            if (TopPanel != null)
            {
                TopPanel.Unfreeze();
            }
            if (LeftPanel != null)
            {
                LeftPanel.Unfreeze();
            }
            if (BottomPanel != null)
            {
                BottomPanel.Unfreeze();
            }
            if (BottomLeftPanel != null)
            {
                BottomLeftPanel.Unfreeze();
            }
            if (TopRightPanel != null)
            {
                TopRightPanel.Unfreeze();
            }
            if (RightPanel != null)
            {
                RightPanel.Unfreeze();
            }
            if (BottomRightPanel != null)
            {
                BottomRightPanel.Unfreeze();
            }
            if (ManipulationLayer != null)
            {
                ManipulationLayer.Unfreeze();
            }
        }

        /// <summary>
        /// Shifts cells inside range by count rows in every panel, giving each panel its own slice
        /// of the grid so it can tell which of the shifted cells it shows; a null range means the
        /// adapter's full range. The manipulation layer gets only the range and count.
        /// </summary>
        private void MoveRows(GridControlRange range, int count)
        {
            range = range ?? Adapter.FullRange;

            // Frozen counts come from the adapter and are bounded against the totals, with the
            // bottom rows bounded by the rows left after the top ones and the right columns by the
            // columns left after the left ones, so the slices below never overlap or run past the
            // grid.
            int countFrozenTopRows = MathEx.Between(0, Adapter.RowsCount, Adapter.GetFrozenRows(), true);
            int countFrozenBottomRows = MathEx.Between(0, Adapter.RowsCount - countFrozenTopRows, Adapter.GetFrozenBottomRows(), true);
            int countFrozenColumns = System.Math.Min(Adapter.GetFrozenColumns(), Adapter.ColumnsCount);
            int countFrozenRightColumns = MathEx.Between(0, Adapter.ColumnsCount - countFrozenColumns, Adapter.GetFrozenRightColumns(), true);
            if (ContentPanel != null)
            {
                // Slices are (first row, first column, row count, column count). With 100 rows, 2
                // frozen top, 1 frozen bottom, 10 columns, 1 frozen left and 2 frozen right, the
                // content slice starts at row 2, column 1 and spans 97 rows by 7 columns; the
                // bottom slices start at row 99 and the right slices at column 8.
                var panelRange = new GridControlRange(countFrozenTopRows, countFrozenColumns, Adapter.RowsCount - countFrozenTopRows - countFrozenBottomRows, Adapter.ColumnsCount - countFrozenColumns - countFrozenRightColumns);
                ContentPanel.MoveRows(range, count, panelRange, null);
            }
            if (TopLeftPanel != null)
            {
                var panelRange = new GridControlRange(0, 0, countFrozenTopRows, countFrozenColumns);
                TopLeftPanel.MoveRows(range, count, panelRange, null);
            }
            if (TopPanel != null)
            {
                var panelRange = new GridControlRange(0, countFrozenColumns, countFrozenTopRows, Adapter.ColumnsCount - countFrozenColumns - countFrozenRightColumns);
                TopPanel.MoveRows(range, count, panelRange, null);
            }
            if (LeftPanel != null)
            {
                var panelRange = new GridControlRange(countFrozenTopRows, 0, Adapter.RowsCount - countFrozenTopRows - countFrozenBottomRows, countFrozenColumns);
                LeftPanel.MoveRows(range, count, panelRange, null);
            }
            if (BottomLeftPanel != null)
            {
                var panelRange = new GridControlRange(Adapter.RowsCount - countFrozenBottomRows, 0, countFrozenBottomRows, countFrozenColumns);
                BottomLeftPanel.MoveRows(range, count, panelRange, null);
            }
            if (BottomPanel != null)
            {
                var panelRange = new GridControlRange(Adapter.RowsCount - countFrozenBottomRows, countFrozenColumns, countFrozenBottomRows, Adapter.ColumnsCount - countFrozenColumns - countFrozenRightColumns);
                BottomPanel.MoveRows(range, count, panelRange, null);
            }
            if (TopRightPanel != null)
            {
                var panelRange = new GridControlRange(0, Adapter.ColumnsCount - countFrozenRightColumns, countFrozenTopRows, countFrozenRightColumns);
                TopRightPanel.MoveRows(range, count, panelRange, null);
            }
            if (RightPanel != null)
            {
                var panelRange = new GridControlRange(countFrozenTopRows, Adapter.ColumnsCount - countFrozenRightColumns, Adapter.RowsCount - countFrozenTopRows - countFrozenBottomRows, countFrozenRightColumns);
                RightPanel.MoveRows(range, count, panelRange, null);
            }
            if (BottomRightPanel != null)
            {
                var panelRange = new GridControlRange(Adapter.RowsCount - countFrozenBottomRows, Adapter.ColumnsCount - countFrozenRightColumns, countFrozenBottomRows, countFrozenRightColumns);
                BottomRightPanel.MoveRows(range, count, panelRange, null);
            }

            // The manipulation layer is handled after all panels and takes no panel slice.
            if (ManipulationLayer != null)
            {
                ManipulationLayer.MoveRows(range, count);
            }
        }

        /// <summary>
        /// Column counterpart of MoveRows: the same nine slices are computed from the same frozen
        /// counts, and each present panel receives the range, the shift count and its slice.
        /// </summary>
        private void MoveColumns(GridControlRange range, int count)
        {
            range = range ?? Adapter.FullRange;

            int countFrozenTopRows = MathEx.Between(0, Adapter.RowsCount, Adapter.GetFrozenRows(), true);
            int countFrozenBottomRows = MathEx.Between(0, Adapter.RowsCount - countFrozenTopRows, Adapter.GetFrozenBottomRows(), true);
            int countFrozenColumns = System.Math.Min(Adapter.GetFrozenColumns(), Adapter.ColumnsCount);
            int countFrozenRightColumns = MathEx.Between(0, Adapter.ColumnsCount - countFrozenColumns, Adapter.GetFrozenRightColumns(), true);
            if (ContentPanel != null)
            {
                var panelRange = new GridControlRange(countFrozenTopRows, countFrozenColumns, Adapter.RowsCount - countFrozenTopRows - countFrozenBottomRows, Adapter.ColumnsCount - countFrozenColumns - countFrozenRightColumns);
                ContentPanel.MoveColumns(range, count, panelRange, null);
            }
            if (TopLeftPanel != null)
            {
                var panelRange = new GridControlRange(0, 0, countFrozenTopRows, countFrozenColumns);
                TopLeftPanel.MoveColumns(range, count, panelRange, null);
            }
            if (TopPanel != null)
            {
                var panelRange = new GridControlRange(0, countFrozenColumns, countFrozenTopRows, Adapter.ColumnsCount - countFrozenColumns - countFrozenRightColumns);
                TopPanel.MoveColumns(range, count, panelRange, null);
            }
            if (LeftPanel != null)
            {
                var panelRange = new GridControlRange(countFrozenTopRows, 0, Adapter.RowsCount - countFrozenTopRows - countFrozenBottomRows, countFrozenColumns);
                LeftPanel.MoveColumns(range, count, panelRange, null);
            }
            if (BottomLeftPanel != null)
            {
                var panelRange = new GridControlRange(Adapter.RowsCount - countFrozenBottomRows, 0, countFrozenBottomRows, countFrozenColumns);
                BottomLeftPanel.MoveColumns(range, count, panelRange, null);
            }
            if (BottomPanel != null)
            {
                var panelRange = new GridControlRange(Adapter.RowsCount - countFrozenBottomRows, countFrozenColumns, countFrozenBottomRows, Adapter.ColumnsCount - countFrozenColumns - countFrozenRightColumns);
                BottomPanel.MoveColumns(range, count, panelRange, null);
            }
            if (TopRightPanel != null)
            {
                var panelRange = new GridControlRange(0, Adapter.ColumnsCount - countFrozenRightColumns, countFrozenTopRows, countFrozenRightColumns);
                TopRightPanel.MoveColumns(range, count, panelRange, null);
            }
            if (RightPanel != null)
            {
                var panelRange = new GridControlRange(countFrozenTopRows, Adapter.ColumnsCount - countFrozenRightColumns, Adapter.RowsCount - countFrozenTopRows - countFrozenBottomRows, countFrozenRightColumns);
                RightPanel.MoveColumns(range, count, panelRange, null);
            }
            if (BottomRightPanel != null)
            {
                var panelRange = new GridControlRange(Adapter.RowsCount - countFrozenBottomRows, Adapter.ColumnsCount - countFrozenRightColumns, countFrozenBottomRows, countFrozenRightColumns);
                BottomRightPanel.MoveColumns(range, count, panelRange, null);
            }

            if (ManipulationLayer != null)
            {
                ManipulationLayer.MoveColumns(range, count);
            }
        }

        /// <summary>
        /// Called with the index of the first resized column and how many follow (one by default,
        /// as when the adapter reports a Dimension change). Only panels whose DisplayRange covers
        /// one of those columns are re-measured.
        /// </summary>
        internal void OnColumnWidthChanged(int startingIndex, int count = 1)
        {
            if (ContentPanel != null && ContentPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                ContentPanel.InvalidateMeasure();
            }
            if (TopPanel != null && TopPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                TopPanel.InvalidateMeasure();
            }
            if (LeftPanel != null && LeftPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                LeftPanel.InvalidateMeasure();
            }
            if (TopLeftPanel != null && TopLeftPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                TopLeftPanel.InvalidateMeasure();
            }
            if (BottomPanel != null && BottomPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                BottomPanel.InvalidateMeasure();
            }
            if (BottomLeftPanel != null && BottomLeftPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                BottomLeftPanel.InvalidateMeasure();
            }
            if (TopRightPanel != null && TopRightPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                TopRightPanel.InvalidateMeasure();
            }
            if (RightPanel != null && RightPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                RightPanel.InvalidateMeasure();
            }
            if (BottomRightPanel != null && BottomRightPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                BottomRightPanel.InvalidateMeasure();
            }

            // Selection and manipulation layers are always invalidated here, without the
            // intersection test the panels get.
            if (SelectionLayer != null)
            {
                SelectionLayer.InvalidateLayer();
            }
            if (ManipulationLayer != null)
            {
                ManipulationLayer.InvalidateLayer();
                ManipulationLayer.UpdateFreezingLinesPosition();
            }

            // The viewport is updated last, after every panel and layer has been marked for the
            // new width.
            UpdateViewport();
        }

        /// <summary>
        /// Row counterpart of OnColumnWidthChanged: panels showing any of the resized rows are
        /// re-measured, then the layers, then the viewport.
        /// </summary>
        internal void OnRowHeightChanged(int startingIndex, int count = 1)
        {
            if (ContentPanel != null && ContentPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                ContentPanel.InvalidateMeasure();
            }
            if (TopPanel != null && TopPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                TopPanel.InvalidateMeasure();
            }
            if (LeftPanel != null && LeftPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                LeftPanel.InvalidateMeasure();
            }
            if (TopLeftPanel != null && TopLeftPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                TopLeftPanel.InvalidateMeasure();
            }
            if (BottomPanel != null && BottomPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                BottomPanel.InvalidateMeasure();
            }
            if (BottomLeftPanel != null && BottomLeftPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                BottomLeftPanel.InvalidateMeasure();
            }
            if (TopRightPanel != null && TopRightPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                TopRightPanel.InvalidateMeasure();
            }
            if (RightPanel != null && RightPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                RightPanel.InvalidateMeasure();
            }
            if (BottomRightPanel != null && BottomRightPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                BottomRightPanel.InvalidateMeasure();
            }

            // The selection layer is redrawn only when at least one selected range ends at or
            // below the first resized row, the rows whose drawn position can change.
            if (SelectedRanges != null && SelectedRanges.Any(r => startingIndex <= r.Row2) && SelectionLayer != null)
            {
                SelectionLayer.InvalidateLayer();
            }
            if (ManipulationLayer != null)
            {
                ManipulationLayer.InvalidateLayer();
                ManipulationLayer.UpdateFreezingLinesPosition();
            }

            UpdateViewport();
        }

        /// <summary>
        /// Finds a cell view for range by clipping it to each panel's DisplayRange in a fixed order
        /// (content, top-left, top, left, bottom, bottom-left, top-right, right, bottom-right) and
        /// taking the first non-null view.
        /// </summary>
        public GridControlCellView GetCellView(GridControlRange range)
        {
            // A null range returns null before any panel is asked.
            if (range == null)
            {
                return null;
            }
            GridControlCellView view = null;
            if (ContentPanel != null)
            {
                GridControlRange r = range.Intersection(ContentPanel.DisplayRange);
                if (r != null)
                {
                    view = ContentPanel.GetCellView(r);
                }
            }
            // Each later panel is tried only while no view has been found, so a range crossing
            // panel borders yields the view from the first panel in the order that returns one.
            if (view == null && TopLeftPanel != null)
            {
                GridControlRange r = range.Intersection(TopLeftPanel.DisplayRange);
                if (r != null)
                {
                    view = TopLeftPanel.GetCellView(r);
                }
            }
            if (view == null && TopPanel != null)
            {
                GridControlRange r = range.Intersection(TopPanel.DisplayRange);
                if (r != null)
                {
                    view = TopPanel.GetCellView(r);
                }
            }
            if (view == null && LeftPanel != null)
            {
                GridControlRange r = range.Intersection(LeftPanel.DisplayRange);
                if (r != null)
                {
                    view = LeftPanel.GetCellView(r);
                }
            }
            if (view == null && BottomPanel != null)
            {
                GridControlRange r = range.Intersection(BottomPanel.DisplayRange);
                if (r != null)
                {
                    view = BottomPanel.GetCellView(r);
                }
            }
            if (view == null && BottomLeftPanel != null)
            {
                GridControlRange r = range.Intersection(BottomLeftPanel.DisplayRange);
                if (r != null)
                {
                    view = BottomLeftPanel.GetCellView(r);
                }
            }
            if (view == null && TopRightPanel != null)
            {
                GridControlRange r = range.Intersection(TopRightPanel.DisplayRange);
                if (r != null)
                {
                    view = TopRightPanel.GetCellView(r);
                }
            }
            if (view == null && RightPanel != null)
            {
                GridControlRange r = range.Intersection(RightPanel.DisplayRange);
                if (r != null)
                {
                    view = RightPanel.GetCellView(r);
                }
            }
            if (view == null && BottomRightPanel != null)
            {
                GridControlRange r = range.Intersection(BottomRightPanel.DisplayRange);
                if (r != null)
                {
                    view = BottomRightPanel.GetCellView(r);
                }
            }
            // Null when no panel shows any part of the range or every panel returned null.
            return view;
        }

        #region Properties

        #region Selection impementation

        /// <summary>
        /// The most recently added range of the selection: the last entry of SelectedRanges, or
        /// null when that list is null or empty.
        /// </summary>
        public GridControlRange Selection
        {
            get
            {
                IReadOnlyList<GridControlRange> selectedRanges = SelectedRanges;
                return selectedRanges?.Count > 0 ? selectedRanges[selectedRanges.Count - 1] : null;
            }
            set
            {
                // Setting replaces the whole selection with a one-element array, going through the
                // SelectedRanges setter.
                SelectedRanges = new GridControlRange[] { value };
            }
        }

        /// <summary>
        /// Backed by _selectionHandler: reads its SelectedRanges list, and assigning passes the new
        /// ranges to its Select without scrolling or hiding adorners.
        /// </summary>
        public IReadOnlyList<GridControlRange> SelectedRanges
        {
            get
            {
                return _selectionHandler.SelectedRanges;
            }
            set
            {
                _selectionHandler.Select(value);
            }
        }

        /// <summary>
        /// Selects the adapter's navigable range without scrolling and without hiding adorners;
        /// when that range is empty the current selection is left as it is.
        /// </summary>
        public void SelectAll()
        {
            if (!Adapter.NavigableRange.IsEmpty)
            {
                Select(Adapter.NavigableRange, false, false);
            }
        }

        /// <summary>
        /// Clears the selection by passing an empty array, again without scrolling or hiding
        /// adorners.
        /// </summary>
        public void UnselectAll()
        {
            Select(new GridControlRange[] { }, false, false);
        }

        /// <summary>
        /// Selected when the adapter reports the range selected at least once, otherwise None.
        /// </summary>
        public GridSelectedState GetSelectedState(GridControlRange range)
        {
            return GetSelectedTimes(range) > 0 ? GridSelectedState.Selected : GridSelectedState.None;
        }

        /// <summary>
        /// Passes straight through to the adapter, which counts how many selected ranges cover the
        /// given range.
        /// </summary>
        public int GetSelectedTimes(GridControlRange range)
        {
            return Adapter.GetSelectedTimes(range);
        }

        /// <summary>
        /// Selects the given range.
        /// </summary>
        /// <param name="range">Range to be selected.</param>
        /// <param name="scrollIntoView">Determines whether the control should scroll the selection into view.</param>
        /// <param name="hideSelectionAdorners">Determines whether the selection adorners should be hidden.</param>
        public void Select(GridControlRange range, bool scrollIntoView, bool hideSelectionAdorners = false)
        {
            // Wraps the single range in an array so both overloads share one path.
            Select(new GridControlRange[] { range }, scrollIntoView, hideSelectionAdorners);
        }

        /// <summary>
        /// Selects the given range.
        /// </summary>
        /// <param name="ranges">Ranges to be selected.</param>
        /// <param name="scrollIntoView">Determines whether the control should scroll the selection into view.</param>
        /// <param name="hideSelectionAdorners">Determines whether the selection adorners should be hidden.</param>
        public void Select(IEnumerable<GridControlRange> ranges, bool scrollIntoView, bool hideSelectionAdorners = false)
        {
            // Scrolling and adorner hiding happen before the handler changes the selection. Any,
            // Last and the handler each enumerate ranges, so a deferred sequence is run more than
            // once.
            if (scrollIntoView)
            {
                // Only the last range is scrolled into view; a null or empty sequence skips
                // scrolling.
                if (ranges != null && ranges.Any())
                {
                    GridControlRange lastSelectedRange = ranges.Last();
                    ScrollIntoView(lastSelectedRange, 8d, false);
                }
            }
            // Hiding turns off the selection layer's adorners and asks ShowGridSelectionMenu to
            // hide the menu.
            if (hideSelectionAdorners)
            {
                if (SelectionLayer != null)
                {
                    SelectionLayer.ShowAdorners = false;
                }
                ShowGridSelectionMenu(false);
            }
            // The handler receives the caller's sequence as given.
            _selectionHandler.Select(ranges);
        }

        /// <summary>
        /// Empty in this class; derived grids can override it to show or hide a menu next to the
        /// selection, optionally anchored to a cell view.
        /// </summary>
        internal virtual void ShowGridSelectionMenu(bool visible, GridControlCellView anchorCell = null)
        {
        }

        #endregion

        #region Styles implementation

        /// <summary>
        /// Gets the actual style for the cell elements.
        /// </summary>
        public Style ActualSellaRex
        {
            // Returns the Value of _actualSellaRex; InvalidateSellaRex below calls Invalidate on
            // the same field.
            get
            {
                return _actualSellaRex.Value;
            }
        }

        /// <summary>
        /// Gets the actual style for the selection elements.
        /// </summary>
        public Style ActualSelectionStyle
        {
            // Returns the Value of _actualSelectionStyle, the field InvalidateSelectionStyle
            // invalidates.
            get
            {
                return _actualSelectionStyle.Value;
            }
        }

        /// <summary>
        /// Gets the actual style for the cursor elements.
        /// </summary>
        public Style ActualCursorStyle
        {
            // Returns the Value of _actualCursorStyle, the field InvalidateCursorStyle
            // invalidates.
            get
            {
                return _actualCursorStyle.Value;
            }
        }

        /// <summary>
        /// Virtual hook returning the SellaRex property; derived types can return a different
        /// style.
        /// </summary>
        protected virtual Style GetSellaRex()
        {
            return SellaRex;
        }

        /// <summary>
        /// Virtual hook returning the SelectionStyle property.
        /// </summary>
        protected virtual Style GetSelectionStyle()
        {
            return SelectionStyle;
        }

        /// <summary>
        /// Virtual hook returning the CursorStyle property.
        /// </summary>
        protected virtual Style GetCursorStyle()
        {
            return CursorStyle;
        }

        /// <summary>
        /// Calls Invalidate on the holder that ActualSellaRex reads.
        /// </summary>
        protected void InvalidateSellaRex()
        {
            _actualSellaRex.Invalidate();
        }

        protected void InvalidateSelectionStyle()
        {
            _actualSelectionStyle.Invalidate();
        }

        protected void InvalidateCursorStyle()
        {
            _actualCursorStyle.Invalidate();
        }

        #endregion

        #endregion

        #region Notify adapter

        /// <summary>
        /// Adapter notification raised before rows change. It maps each action to its Before* step;
        /// Dimension and any other action do nothing here.
        /// </summary>
        private void OnAdapterRowsChanging(object sender, GridControlAdapterNotifyChange e)
        {
            // Notifications arriving after disposal are ignored here and in the three handlers
            // below.
            if (IsDisposed)
            {
                return;
            }
            switch (e.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    // Add and Visibility read the new indexes; Remove reads the old ones; Replace
                    // and Move use both.
                    BeforeAddingRows(e.NewStartingIndex, e.NewItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Remove:
                    BeforeRemovingRows(e.OldStartingIndex, e.OldItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Replace:
                    BeforeReplacingRows(e.OldStartingIndex, e.OldItemsCount, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Move:
                    BeforeMovingRows(e.OldStartingIndex, e.NewStartingIndex, e.NewItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Reset:
                    BeforeResetingRows();
                    break;
                case GridControlAdapterNotifyChangeAction.Visibility:
                    BeforeChangingRowsVisibility(e.NewStartingIndex, e.NewItemsCount, e.IsVisible, e.IsAnimated);
                    break;
            }
        }

        /// <summary>
        /// Adapter notification raised after rows change; each action goes to its After* step, and
        /// Dimension re-measures the one row at NewStartingIndex.
        /// </summary>
        private void OnAdapterRowsChanged(object sender, GridControlAdapterNotifyChange e)
        {
            if (IsDisposed)
            {
                return;
            }
            switch (e.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    AfterAddingRows(e.NewStartingIndex, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Remove:
                    AfterRemovingRows(e.OldStartingIndex, e.OldItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Replace:
                    AfterReplacingRows(e.OldStartingIndex, e.OldItemsCount, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Move:
                    AfterMovingRows(e.OldStartingIndex, e.NewStartingIndex, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Reset:
                    AfterResetingRows();
                    break;
                case GridControlAdapterNotifyChangeAction.Visibility:
                    AfterChangingRowsVisibility(e.NewStartingIndex, e.NewItemsCount, e.IsVisible);
                    break;
                case GridControlAdapterNotifyChangeAction.Dimension:
                    OnRowHeightChanged(e.NewStartingIndex);
                    break;
            }
        }

        /// <summary>
        /// Column counterpart of OnAdapterRowsChanging, with the same action mapping and the same
        /// Dimension omission.
        /// </summary>
        private void OnAdapterColumnsChanging(object sender, GridControlAdapterNotifyChange e)
        {
            if (IsDisposed)
            {
                return;
            }
            switch (e.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    BeforeAddingColumns(e.NewStartingIndex, e.NewItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Remove:
                    BeforeRemovingColumns(e.OldStartingIndex, e.OldItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Replace:
                    BeforeReplacingColumns(e.OldStartingIndex, e.OldItemsCount, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Move:
                    BeforeMovingColumns(e.OldStartingIndex, e.NewStartingIndex, e.NewItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Reset:
                    BeforeResetingColumns();
                    break;
                case GridControlAdapterNotifyChangeAction.Visibility:
                    BeforeChangingColumnsVisibility(e.NewStartingIndex, e.NewItemsCount, e.IsVisible, e.IsAnimated);
                    break;
            }
        }

        /// <summary>
        /// Column counterpart of OnAdapterRowsChanged; Dimension goes to OnColumnWidthChanged for
        /// the single column at NewStartingIndex.
        /// </summary>
        private void OnAdapterColumnsChanged(object sender, GridControlAdapterNotifyChange e)
        {
            if (IsDisposed)
            {
                return;
            }
            switch (e.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    AfterAddingColumns(e.NewStartingIndex, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Remove:
                    AfterRemovingColumns(e.OldStartingIndex, e.OldItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Replace:
                    AfterReplacingColumns(e.OldStartingIndex, e.OldItemsCount, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Move:
                    AfterMovingColumns(e.OldStartingIndex, e.NewStartingIndex, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Reset:
                    AfterResetingColumns();
                    break;
                case GridControlAdapterNotifyChangeAction.Visibility:
                    AfterChangingColumnsVisibility(e.NewStartingIndex, e.NewItemsCount, e.IsVisible);
                    break;
                case GridControlAdapterNotifyChangeAction.Dimension:
                    OnColumnWidthChanged(e.NewStartingIndex);
                    break;
            }
        }

        /// <summary>
        /// Runs before rows are inserted: running animations are stopped first so a new expand
        /// animation for the inserted rows starts from a settled layout.
        /// </summary>
        private void BeforeAddingRows(int startingIndex, int count, bool isAnimated)
        {
            StopAnimations();

            if (isAnimated)
            {
                ScheduleExpandAnimation(true, startingIndex, count);
            }
        }

        /// <summary>
        /// Runs after rows are inserted at startingIndex, shifting everything at or below that row
        /// down by count.
        /// </summary>
        private void AfterAddingRows(int startingIndex, int count)
        {
            // A hovered row at or after the insertion point moves with its content; -1 means no
            // row is hovered.
            if (HoveringRow != -1 && HoveringRow >= startingIndex)
            {
                HoveringRow += count;
            }
            // Covers every row from the insertion point to the end across all columns.
            GridControlRange range = new GridControlRange(startingIndex, 0, Adapter.RowsCount - startingIndex, Adapter.ColumnsCount);
            MoveRows(range, count);

            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();

            // The cursor moves down by count when it sits at or below the insertion point; its
            // column is kept.
            if (CursorRange != null && CursorRange.Row >= startingIndex)
            {
                MoveCursor(new GridControlRange(CursorRange.Row + count, CursorRange.Column));
            }

            // Ranges ending above the insertion point stay as they are. A range starting at or
            // after it shifts down; one that contains it grows. Example: rows 5–9 (Row 5,
            // RowsCount 5) with 3 rows inserted at 7 become rows 5–12; inserted at 3 they become
            // rows 8–12.
            if (SelectedRanges != null && SelectedRanges.Any(r => startingIndex <= r.Row2))
            {
                var ranges = SelectedRanges.Select(r =>
                {
                    if (startingIndex > r.Row2)
                    {
                        return r;
                    }
                    else
                    {
                        int startingRow = r.Row + (startingIndex <= r.Row ? count : 0);
                        int lastingRows = r.RowsCount + (startingIndex <= r.Row ? 0 : count);
                        return new GridControlRange(startingRow, r.Column, lastingRows, r.ColumnsCount);
                    }
                });
                // ToArray runs the projection now, before the handler receives the new ranges.
                _selectionHandler.MoveSelection(ranges.ToArray(), false, false);
            }
        }

        /// <summary>
        /// Column counterpart of BeforeAddingRows: stop animations, then schedule an expand
        /// animation for the inserted columns when requested.
        /// </summary>
        private void BeforeAddingColumns(int startingIndex, int count, bool isAnimated)
        {
            StopAnimations();

            if (isAnimated)
            {
                ScheduleExpandAnimation(false, startingIndex, count);
            }
        }

        /// <summary>
        /// Column counterpart of AfterAddingRows: hovered column, cells, freezing lines, cursor
        /// column and selected ranges at or right of startingIndex shift right by count.
        /// </summary>
        private void AfterAddingColumns(int startingIndex, int count)
        {
            if (HoveringColumn != -1 && HoveringColumn >= startingIndex)
            {
                HoveringColumn += count;
            }
            GridControlRange range = new GridControlRange(0, startingIndex, Adapter.RowsCount, Adapter.ColumnsCount - startingIndex);
            MoveColumns(range, count);

            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();

            if (CursorRange != null && CursorRange.Column >= startingIndex)
            {
                MoveCursor(new GridControlRange(CursorRange.Row, CursorRange.Column + count));
            }

            if (SelectedRanges != null && SelectedRanges.Any(r => startingIndex <= r.Column2))
            {
                var ranges = SelectedRanges.Select(r =>
                {
                    if (startingIndex > r.Column2)
                    {
                        return r;
                    }
                    else
                    {
                        // A range starting at or after the insertion column shifts right; a range
                        // containing it widens. Example: columns 2–4 with 2 columns inserted at 3
                        // become columns 2–6.
                        int startingColumn = r.Column + (startingIndex <= r.Column ? count : 0);
                        int lastingColumns = r.ColumnsCount + (startingIndex <= r.Column ? 0 : count);
                        return new GridControlRange(r.Row, startingColumn, r.RowsCount, lastingColumns);
                    }
                });
                _selectionHandler.MoveSelection(ranges.ToArray(), false, false);
            }
        }

        /// <summary>
        /// Refreshes every row between the source and destination of the move before it happens.
        /// Example: moving 3 rows from 2 to 6 refreshes from row 2 for |2−6|+3 = 7 rows, rows 2–8.
        /// </summary>
        private void BeforeMovingRows(int oldIndex, int newIndex, int count, bool isAnimated)
        {
            StopAnimations();

            int startingIndex = System.Math.Min(oldIndex, newIndex);
            int rowsCount = System.Math.Abs(oldIndex - newIndex) + count;
            GridControlRange range = new GridControlRange(startingIndex, 0, rowsCount, Adapter.ColumnsCount);
            Refresh(range, true);

            // The move animation is scheduled only after the refresh and only when the
            // notification asks for it.
            if (isAnimated)
            {
                ScheduleMoveAnimation(true, oldIndex, newIndex, count);
            }
        }

        /// <summary>
        /// Runs after count rows moved from oldIndex to newIndex; the cursor and selected ranges
        /// are carried to their new row indexes.
        /// </summary>
        private void AfterMovingRows(int oldIndex, int newIndex, int count)
        {
            ManipulationLayer?.UpdateFreezingLinesPosition();

            if (CursorRange != null)
            {
                // A cursor inside the moved block travels with it by newIndex − oldIndex.
                if (CursorRange.Row >= oldIndex && CursorRange.Row < oldIndex + count)
                {
                    MoveCursor(new GridControlRange(CursorRange.Row + (newIndex - oldIndex), CursorRange.Column));
                }
                else if (CursorRange.Row >= System.Math.Min(oldIndex, newIndex) && CursorRange.Row < System.Math.Max(oldIndex, newIndex) + count)
                {
                    // A cursor elsewhere in the span the move touched steps by count in the
                    // opposite direction to the move. Example: moving 3 rows from 2 to 6 with the
                    // cursor at row 7 gives 7 + 3·Sign(2−6) = 4.
                    MoveCursor(new GridControlRange(CursorRange.Row + count * System.Math.Sign(oldIndex - newIndex), CursorRange.Column));
                }
            }

            // Each range is rebuilt from its first row r1 and its row count rr; its columns are
            // kept.
            if (SelectedRanges?.Count > 0)
            {
                var ranges = SelectedRanges.Select(r =>
                {
                    int r1 = r.Row;
                    int rr = r.RowsCount;

                    // A range that is exactly the moved block moves to newIndex.
                    if (r1 == oldIndex && rr == count)
                    {
                        r1 = newIndex;
                    }
                    else if (newIndex > oldIndex)
                    {
                        // Moving down, for a range starting at or after the block's end: if the
                        // destination is at or past its start, the range moves up by count and
                        // grows by count when the destination falls inside it. Example: block rows
                        // 0–1 moved to 5 with the range at r1 4, rr 5 gives r1 2, rr 7.
                        if (oldIndex + count <= r1)
                        {
                            if (newIndex >= r1)
                            {
                                r1 -= count;
                                if (newIndex < r1 + rr)
                                {
                                    rr += count;
                                }
                            }
                        }
                        else if (oldIndex < r1 + rr)
                        {
                            // Moving down from a block that starts before the range's end: the
                            // range shrinks by count when the destination is past its end.
                            // Example: range r1 0, rr 5, block of 2 at row 1 moved to 8 gives rr
                            // 3.
                            if (newIndex >= r1 + rr)
                            {
                                rr -= count;
                            }
                        }
                    }
                    else
                    {
                        // Moving up from a block that starts after the range's end: when the
                        // destination lands before that end, a destination at or before r1 pushes
                        // the range down, and one inside it (checked against the updated r1) makes
                        // it grow. Example: range r1 3, rr 4, block of 2 at 10 moved to 5 gives rr
                        // 6.
                        if (oldIndex >= r1 + rr)
                        {
                            if (newIndex < r1 + rr)
                            {
                                if (newIndex <= r1)
                                {
                                    r1 += count;
                                }

                                // Compared against r1 as possibly updated just above, so a
                                // destination at or before the original start only moves the
                                // range.
                                if (newIndex > r1)
                                {
                                    rr += count;
                                }
                            }
                        }
                        else if (oldIndex + count > r1)
                        {
                            // Moving up from a block that reaches into the range: a destination
                            // above the range moves it down, and the second test, using the
                            // updated r1, then shrinks it. Example: range r1 3, rr 4, block of 1
                            // at 4 moved to 0 gives r1 4, rr 3.
                            if (newIndex < r1)
                            {
                                r1 += count;
                            }
                            if (newIndex < r1)
                            {
                                rr -= count;
                            }
                        }
                    }

                    // A range left with no rows becomes a null entry in the projected sequence.
                    return rr <= 0 ? null : new GridControlRange(r1, r.Column, rr, r.ColumnsCount);
                });
                // The sequence is passed without ToArray, so the projection runs when
                // MoveSelection enumerates it.
                _selectionHandler.MoveSelection(ranges, false, false);
            }
        }

        /// <summary>
        /// Column counterpart of BeforeMovingRows: refreshes all rows across the columns from
        /// min(oldIndex, newIndex) spanning |oldIndex − newIndex| + count, then schedules a move
        /// animation when requested.
        /// </summary>
        private void BeforeMovingColumns(int oldIndex, int newIndex, int count, bool isAnimated)
        {
            StopAnimations();

            int startingIndex = System.Math.Min(oldIndex, newIndex);
            int rowsCount = System.Math.Abs(oldIndex - newIndex) + count;
            GridControlRange range = new GridControlRange(0, startingIndex, Adapter.RowsCount, rowsCount);
            Refresh(range, true);

            if (isAnimated)
            {
                ScheduleMoveAnimation(false, oldIndex, newIndex, count);
            }
        }

        /// <summary>
        /// Column counterpart of AfterMovingRows, applying the same cursor rules and the same range
        /// rules to c1 (first column) and rc (column count), with rows kept.
        /// </summary>
        private void AfterMovingColumns(int oldIndex, int newIndex, int count)
        {
            ManipulationLayer?.UpdateFreezingLinesPosition();

            if (CursorRange != null)
            {
                if (CursorRange.Column >= oldIndex && CursorRange.Column < oldIndex + count)
                {
                    MoveCursor(new GridControlRange(CursorRange.Row, CursorRange.Column + (newIndex - oldIndex)));
                }
                else if (CursorRange.Column >= System.Math.Min(oldIndex, newIndex) && CursorRange.Column < System.Math.Max(oldIndex, newIndex) + count)
                {
                    MoveCursor(new GridControlRange(CursorRange.Row, CursorRange.Column + count * System.Math.Sign(oldIndex - newIndex)));
                }
            }

            if (SelectedRanges?.Count > 0)
            {
                var ranges = SelectedRanges.Select(r =>
                {
                    int c1 = r.Column;
                    int rc = r.ColumnsCount;
                    // Same case split as the row version: exact block, moving right, then moving
                    // left, with c1 updated before the later tests read it.
                    if (c1 == oldIndex && rc == count)
                    {
                        c1 = newIndex;
                    }
                    else if (newIndex > oldIndex)
                    {
                        if (oldIndex + count <= c1)
                        {
                            if (newIndex >= c1)
                            {
                                c1 -= count;
                                if (newIndex < c1 + rc)
                                {
                                    rc += count;
                                }
                            }
                        }
                        else if (oldIndex < c1 + rc)
                        {
                            if (newIndex >= c1 + rc)
                            {
                                rc -= count;
                            }
                        }
                    }
                    else
                    {
                        if (oldIndex >= c1 + rc)
                        {
                            if (newIndex < c1 + rc)
                            {
                                if (newIndex <= c1)
                                {
                                    c1 += count;
                                }
                                if (newIndex > c1)
                                {
                                    rc += count;
                                }
                            }
                        }
                        else if (oldIndex + count > c1)
                        {
                            if (newIndex < c1)
                            {
                                c1 += count;
                            }
                            if (newIndex < c1)
                            {
                                rc -= count;
                            }
                        }
                    }
                    // Ranges reduced to zero or fewer columns become null entries; the projection
                    // is again deferred until MoveSelection enumerates it.
                    return rc <= 0 ? null : new GridControlRange(r.Row, c1, r.RowsCount, rc);
                });
                _selectionHandler.MoveSelection(ranges, false, false);
            }
        }

        /// <summary>
        /// Runs before count rows at startingIndex are removed, while those rows still exist in the
        /// adapter.
        /// </summary>
        private void BeforeRemovingRows(int startingIndex, int count, bool isAnimated)
        {
            StopAnimations();
            // The rows about to go, across all columns.
            GridControlRange range = new GridControlRange(startingIndex, 0, count, Adapter.ColumnsCount);
            // The cells are frozen only when this notification, the control's IsAnimated setting
            // and its loaded state all allow animation; otherwise the rows are refreshed right
            // away.
            if (isAnimated && IsAnimated && IsLoaded)
            {
                Freeze(range);
            }
            else
            {
                Refresh(range, true);
            }

            // Editing is finished when the cursor sits in one of the removed rows.
            if (CursorRange != null && CursorRange.Row >= startingIndex && CursorRange.Row < startingIndex + count)
            {
                FinishEditing(true, false);
            }

            // The removed rows' offset is read now, before removal, because the adapter still
            // holds those rows; the collapse animation uses this size.
            double size = Adapter.GetRowOffset(startingIndex, startingIndex + count);
            if (isAnimated)
            {
                ScheduleCollapseAnimation(true, startingIndex, count, size);
            }
        }
        #endregion
    }
}
