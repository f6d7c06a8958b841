/*
 * A panel that shows one span of grid rows or columns (Index and Count) as a headers panel stacked
 * before a cells panel. InitializeUI must run first, because every other member goes through Grid
 * and the two child panels. SetData picks the axis and span, then UpdateDisplayRanges derives each
 * child's display and merging ranges from the grid's header and content panels. CrossOffset
 * scrolls the cells along the span's length and keeps their clip aligned with it. The range
 * operations (Freeze, Refresh, Rebind, UpdateSelection, MoveRows, MoveColumns) intersect the given
 * range with each child's display range and forward only the overlap.
 */
using System;
using C1.WPF.Core;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Linq;

namespace C1.WPF.Grid
{
    internal class GridRowColumnView : Panel
    {
        /// <summary>
        /// Backing value for CrossOffset; null is treated as 0 when translating and clipping.
        /// </summary>
        private double? _crossOffset;

        public void InitializeUI(GridBase grid)
        {
            Grid = grid;

            HeadersPanel = new GridCellsPanel(grid);
            CellsPanel = new GridCellsPanel(grid);
            HeadersPanel.IsReadOnly = true;
            CellsPanel.IsReadOnly = true;

            HeadersPanel.SaveCellsDesiredSize = false;
            CellsPanel.SaveCellsDesiredSize = false;

            // The clip rectangles depend on the view's actual size, so they are rebuilt whenever
            // it changes.
            SizeChanged += (s, e) => UpdateClipping();

            // The view and its cells panel get separate transforms, so the whole view and the
            // cells inside it can be shifted independently.
            RenderTransform = new TranslateTransform();
            CellsPanel.RenderTransform = new TranslateTransform();

            // Cells are added first so the headers come later in child order, which a WPF panel
            // draws on top of any scrolled cells.
            this.AddChild(CellsPanel);
            this.AddChild(HeadersPanel);
        }

        public void SetData(bool isColumn, int index, int count)
        {
            // All three values are assigned before UpdateDisplayRanges, which reads IsColumn to
            // choose the axis and Index and Count to build the ranges.
            Index = index;
            Count = count;
            IsColumn = isColumn;

            UpdateDisplayRanges();
        }

        public GridBase Grid { get; private set; }

        public GridCellsPanel HeadersPanel { get; private set; }

        public GridCellsPanel CellsPanel { get; private set; }

        public bool IsColumn { get; private set; }

        public double? CrossOffset
        {
            get
            {
                return _crossOffset;
            }
            // The cells panel moves against the offset while its clip starts at the offset. For a
            // column view with CrossOffset 30, cells shift by (0, -30) and the clip starts at y =
            // 30, so content from 30 onward appears just below the headers.
            set
            {
                _crossOffset = value;
                if (IsColumn)
                {
                    CellsPanel.SetRenderTranslate(0, -(value ?? 0));
                }
                else
                {
                    CellsPanel.SetRenderTranslate(-(value ?? 0), 0);
                }
                UpdateClipping();
            }
        }

        public int Index { get; private set; }
        public int Count { get; private set; }
        public bool IsRecycled { get; internal set; }

        /// <summary>
        /// With ClipToBounds off there is no layout clip; clipping is instead done per child in
        /// UpdateClipping.
        /// </summary>
        protected override Geometry GetLayoutClip(Size layoutSlotSize)
        {
            return ClipToBounds ? base.GetLayoutClip(layoutSlotSize) : null;
        }

        /// <summary>
        /// The desired size is capped at the available size. Example: available 200x300 and
        /// measured 250x100 gives 200x100.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            Size desiredSize = MeasureInternal(availableSize);

            return new Size(Math.Min(availableSize.Width, desiredSize.Width), Math.Min(availableSize.Height, desiredSize.Height));
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            ArrangeInternal(finalSize);

            return finalSize;
        }

        /// <summary>
        /// Headers are measured first with unlimited length along the stacking axis, and the cells
        /// get what remains. Example for a column view: available height 200 and headers 40 high
        /// leaves 160 for cells; Math.Max keeps this at 0 when the headers are taller.
        /// </summary>
        private Size MeasureInternal(Size availableSize)
        {
            if (IsColumn)
            {
                var headersSize = Measure(HeadersPanel, new Size(availableSize.Width, double.PositiveInfinity));
                var cellsSize = Measure(CellsPanel, new Size(availableSize.Width, Math.Max(0, availableSize.Height - headersSize.Height)));

                return new Size(
                    Math.Max(headersSize.Width, cellsSize.Width),
                    headersSize.Height + cellsSize.Height);
            }
            else
            {
                var headersSize = Measure(HeadersPanel, new Size(double.PositiveInfinity, availableSize.Height));
                var cellsSize = Measure(CellsPanel, new Size(Math.Max(0, availableSize.Width - headersSize.Width), availableSize.Height));

                return new Size(
                    headersSize.Width + cellsSize.Width,
                    Math.Max(headersSize.Height, cellsSize.Height));
            }
        }

        /// <summary>
        /// Arrangement uses the extent sizes CellFactory computes for each display range rather
        /// than the measured sizes. Headers sit at the origin and cells follow along the stacking
        /// axis, while both span the full cross size of finalSize.
        /// </summary>
        private void ArrangeInternal(Size finalSize)
        {
            var headersSize = Grid.CellFactory.GetExtentSize(HeadersPanel.DisplayRange);
            var cellsSize = Grid.CellFactory.GetExtentSize(CellsPanel.DisplayRange);

            if (IsColumn)
            {
                var headersRect = new Rect(0, 0, finalSize.Width, headersSize.Height);
                var cellsRect = new Rect(0, headersSize.Height, finalSize.Width, cellsSize.Height);

                Arrange(HeadersPanel, headersRect);
                Arrange(CellsPanel, cellsRect);
            }
            else
            {
                var headersRect = new Rect(0, 0, headersSize.Width, finalSize.Height);
                var cellsRect = new Rect(headersSize.Width, 0, cellsSize.Width, finalSize.Height);

                HeadersPanel.Arrange(headersRect);
                Arrange(HeadersPanel, headersRect);
                Arrange(CellsPanel, cellsRect);
            }
        }

        private Size Measure(FrameworkElement view, Size availableSize)
        {
            return view.GetMeasureSize(availableSize);
        }

        private static void Arrange(FrameworkElement view, Rect rect)
        {
            view.Arrange(rect);
        }

        /// <summary>
        /// At zero size, which is the state before the first layout, both clips are cleared.
        /// Otherwise headers clip to the whole view. The cells clip starts at CrossOffset, matching
        /// the translation set in CrossOffset, and its length is the view's length minus the
        /// headers' actual size, floored at 0.
        /// </summary>
        private void UpdateClipping()
        {
            var width = this.GetActualWidth();
            var height = this.GetActualHeight();
            if (DoubleEx.ApproximateEquals(width, 0) && DoubleEx.ApproximateEquals(height, 0))
            {
                HeadersPanel.SetClipToRect(null);
                CellsPanel.SetClipToRect(null);
            }
            else if (IsColumn)
            {
                var headersPanelHeight = HeadersPanel.GetActualHeight();

                HeadersPanel.SetClipToRect(new Rect(0, 0, width, height));
                CellsPanel.SetClipToRect(new Rect(0, CrossOffset ?? 0, width, Math.Max(0, height - headersPanelHeight)));
            }
            else
            {
                var headersPanelWidth = HeadersPanel.GetActualWidth();

                HeadersPanel.SetClipToRect(new Rect(0, 0, width, height));
                CellsPanel.SetClipToRect(new Rect(CrossOffset ?? 0, 0, Math.Max(0, width - headersPanelWidth), height));
            }
        }

        /// <summary>
        /// Header cells come first, then content cells.
        /// </summary>
        internal IEnumerable<FrameworkElement> GetAllCells()
        {
            return HeadersPanel.Children().Concat(CellsPanel.Children());
        }

        /// <summary>
        /// Each child is frozen only over its overlap with the range; a child with no overlap is
        /// left as it is.
        /// </summary>
        internal void Freeze(GridCellsPanelRange range)
        {
			if (HeadersPanel != null) {
                var intersection = range.Intersection(HeadersPanel.DisplayRange);
                if (intersection != null)
                {
                    HeadersPanel.Freeze(intersection);
                }
            }
            if (CellsPanel != null)
            {
                var intersection = range.Intersection(CellsPanel.DisplayRange);
                if (intersection != null)
                {
                    CellsPanel.Freeze(intersection);
                }
            }
        }

        internal void Unfreeze()
        {
            HeadersPanel?.Unfreeze();
            CellsPanel?.Unfreeze();
        }

        /// <summary>
        /// Measure is invalidated first because new ranges change the child sizes. For a column
        /// view, headers cover rows 0 to the top-left header's row count and cells cover the
        /// content rows after them, both over columns Index to Index+Count; the row view mirrors
        /// this.
        /// </summary>
        internal void UpdateDisplayRanges()
        {
            InvalidateMeasure();

            if (IsColumn)
            {
                // Frozen columns count after the row-header columns. Example: FrozenColumns 2 and
                // one row-header column makes indices 0 to 2 frozen, so index 3 is not.
                var isFrozen = Index < Grid.FrozenColumns + Grid.CellFactory.RowHeaderColumnsCount;

                HeadersPanel.DisplayRange = new GridCellsPanelRange(0, Index, Grid.TopLeftHeaderPanel.DisplayRange.RowsCount, Count);
                CellsPanel.DisplayRange = new GridCellsPanelRange(Grid.TopLeftHeaderPanel.DisplayRange.RowsCount, Index, Grid.ContentPanel.DisplayRange.RowsCount, Count);

                // A frozen span takes its merging ranges from the top-left and left header panels
                // instead of the top header and content panels.
                HeadersPanel.MergingRange = isFrozen ? Grid.TopLeftHeaderPanel.DisplayRange : Grid.TopHeaderPanel.DisplayRange;
                CellsPanel.MergingRange = isFrozen ? Grid.LeftHeaderPanel.DisplayRange : Grid.ContentPanel.DisplayRange;
            }
            else
            {
                // Same rule as for columns, with the frozen rows counted after the column-header
                // rows.
                var isFrozen = Index < Grid.FrozenRows + Grid.CellFactory.ColumnHeaderRowsCount;

                HeadersPanel.DisplayRange = new GridCellsPanelRange(Index, 0, Count, Grid.TopLeftHeaderPanel.DisplayRange.ColumnsCount);
                CellsPanel.DisplayRange = new GridCellsPanelRange(Index, Grid.TopLeftHeaderPanel.DisplayRange.ColumnsCount, Count, Grid.ContentPanel.DisplayRange.ColumnsCount);

                HeadersPanel.MergingRange = isFrozen ? Grid.TopLeftHeaderPanel.DisplayRange : Grid.LeftHeaderPanel.DisplayRange;
                CellsPanel.MergingRange = isFrozen ? Grid.TopHeaderPanel.DisplayRange : Grid.ContentPanel.DisplayRange;
            }
        }

        /// <summary>
        /// Measure is invalidated because refreshed cells may change size; the cells panel is
        /// handled before the headers panel.
        /// </summary>
        internal void Refresh(GridCellsPanelRange range)
        {
            InvalidateMeasure();

            var cellsIntersection = range.Intersection(CellsPanel.DisplayRange);
            if (cellsIntersection != null)
            {
                CellsPanel.Refresh(cellsIntersection);
            }

            var headersIntersection = range.Intersection(HeadersPanel.DisplayRange);
            if (headersIntersection != null)
            {
                HeadersPanel.Refresh(headersIntersection);
            }
        }
        /// <summary>
        /// Same pattern as Refresh, forwarding only each child's overlap with the range.
        /// </summary>
        internal void Rebind(GridCellsPanelRange range)
        {
            InvalidateMeasure();

            var cellsIntersection = range.Intersection(CellsPanel.DisplayRange);
            if (cellsIntersection != null)
            {
                CellsPanel.Rebind(cellsIntersection);
            }

            var headersIntersection = range.Intersection(HeadersPanel.DisplayRange);
            if (headersIntersection != null)
            {
                HeadersPanel.Rebind(headersIntersection);
            }
        }
        /// <summary>
        /// Unlike Refresh and Rebind, this does not invalidate measure.
        /// </summary>
        internal void UpdateSelection(GridCellsPanelRange range)
        {
            var cellsIntersection = range.Intersection(CellsPanel.DisplayRange);
            if (cellsIntersection != null)
            {
                CellsPanel.UpdateSelection(cellsIntersection);
            }

            var headersIntersection = range.Intersection(HeadersPanel.DisplayRange);
            if (headersIntersection != null)
            {
                HeadersPanel.UpdateSelection(headersIntersection);
            }
        }

        /// <summary>
        /// count is passed through unchanged; only the part of the range that overlaps each child
        /// is moved.
        /// </summary>
        internal void MoveRows(GridCellsPanelRange range, int count)
        {
            var cellsIntersection = range.Intersection(CellsPanel.DisplayRange);
            if (cellsIntersection != null)
            {
                CellsPanel.MoveRows(cellsIntersection, count);
            }

            var headersIntersection = range.Intersection(HeadersPanel.DisplayRange);
            if (headersIntersection != null)
            {
                HeadersPanel.MoveRows(headersIntersection, count);
            }
        }

        internal void MoveColumns(GridCellsPanelRange range, int count)
        {
            var cellsIntersection = range.Intersection(CellsPanel.DisplayRange);
            if (cellsIntersection != null)
            {
                CellsPanel.MoveColumns(cellsIntersection, count);
            }

            var headersIntersection = range.Intersection(HeadersPanel.DisplayRange);
            if (headersIntersection != null)
            {
                HeadersPanel.MoveColumns(headersIntersection, count);
            }
        }
    }
}
