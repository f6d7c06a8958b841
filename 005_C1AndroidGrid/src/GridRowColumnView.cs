/*
 * Presents one grid column or row, or a run of Count of them starting at Index, as two cell
 * panels: a headers panel and a content panel, stacked top-to-bottom for a column and
 * left-to-right for a row. InitializeUI must run first to attach the grid and create both panels.
 * SetData then fixes orientation and position and derives each panel's display and merging ranges
 * from the grid's top-left header and content panels. Measuring gives the headers their natural
 * length and the cells the rest, while CrossOffset slides only the content panel and reclips it.
 * Freeze, Refresh, Rebind and the move methods pass each panel just the part of a range that
 * overlaps its display range.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using C1.Android.Core;
using System.Collections.Generic;
using System.Linq;

namespace C1.Android.Grid
{
    internal class GridRowColumnView : ViewGroup
    {
        /// <summary>
        /// Backing value of CrossOffset; null is treated as no shift.
        /// </summary>
        private double? _crossOffset;

        public GridRowColumnView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Both panels are read-only and do not keep cells' desired sizes. Cells are added before
        /// headers, so the headers panel is drawn over the content panel where they overlap.
        /// </summary>
        public void InitializeUI(GridBase grid)
        {
            Grid = grid;
            HeadersPanel = new GridCellsPanel(grid);
            CellsPanel = new GridCellsPanel(grid);
            HeadersPanel.IsReadOnly = true;
            CellsPanel.IsReadOnly = true;
            HeadersPanel.SaveCellsDesiredSize = false;
            CellsPanel.SaveCellsDesiredSize = false;
            this.AddChild(CellsPanel);
            this.AddChild(HeadersPanel);
        }

        /// <summary>
        /// IsColumn is assigned before UpdateDisplayRanges because that method branches on it and
        /// reads Index and Count.
        /// </summary>
        public void SetData(bool isColumn, int index, int count)
        {
            Index = index;
            Count = count;
            IsColumn = isColumn;
            UpdateDisplayRanges();
        }

        /// <summary>
        /// Properties are nulled after disposal; Freeze and Unfreeze check for null panels, while
        /// the other members dereference them directly.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            HeadersPanel?.Dispose();
            CellsPanel?.Dispose();
            HeadersPanel = null;
            CellsPanel = null;
            Grid = null;

            base.Dispose(disposing);
        }

        public GridBase Grid
        {
            get;
            private set;
        }

        public GridCellsPanel HeadersPanel
        {
            get;
            private set;
        }

        public GridCellsPanel CellsPanel
        {
            get;
            private set;
        }

        public bool IsColumn
        {
            get;
            private set;
        }

        /// <summary>
        /// The content panel is translated by the negated value across the stacking axis,
        /// vertically for a column and horizontally for a row, so an offset of 30 moves column
        /// cells up 30; null gives 0. Clipping is then recomputed so the content clip starts at the
        /// same offset.
        /// </summary>
        public double? CrossOffset
        {
            get
            {
                return _crossOffset;
            }

            set
            {
                _crossOffset = value;

                if (IsColumn)
                {
                    CellsPanel.SetRenderTranslate(0, -value ?? 0);
                }
                else
                {
                    CellsPanel.SetRenderTranslate(-value ?? 0, 0);
                }

                UpdateClipping();
            }
        }

        public int Index
        {
            get;
            private set;
        }

        public int Count
        {
            get;
            private set;
        }

        public bool IsRecycled
        {
            get;
            internal set;
        }

        /// <summary>
        /// Measure specs are converted to double sizes, and the result is truncated to whole pixels
        /// by the int casts.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var measureSize = MeasureInternal(new C1Size(widthMeasureSpec.DoubleFromMeasureSpec(), heightMeasureSpec.DoubleFromMeasureSpec()));
            base.SetMeasuredDimension((int)measureSize.Width, (int)measureSize.Height);
        }

        /// <summary>
        /// Clipping is updated after arranging because it reads the view's and the headers panel's
        /// actual sizes.
        /// </summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            ArrangeInternal(new C1Size(right - left, bottom - top));
            UpdateClipping();
        }

        /// <summary>
        /// The headers are measured first with an unbounded length along the stacking axis, so they
        /// take their natural size; the cells get what is left, clamped at zero. E.g. a column
        /// given 100 by 300 whose headers need 40 high measures its cells in 100 by 260, then
        /// reports the wider width and the summed height.
        /// </summary>
        private C1Size MeasureInternal(C1Size availableSize)
        {
            if (IsColumn)
            {
                C1Size headerSize = Measure(HeadersPanel, new C1Size(availableSize.Width, double.PositiveInfinity));
                C1Size cellsSize = Measure(CellsPanel, new C1Size(availableSize.Width, System.Math.Max(0, availableSize.Height - headerSize.Height)));
                return new C1Size(System.Math.Max(headerSize.Width, cellsSize.Width), headerSize.Height + cellsSize.Height);
            }
            else
            {
                C1Size headerSize = Measure(HeadersPanel, new C1Size(double.PositiveInfinity, availableSize.Height));
                C1Size cellsSize = Measure(CellsPanel, new C1Size(System.Math.Max(0, availableSize.Width - headerSize.Width), availableSize.Height));
                return new C1Size(headerSize.Width + cellsSize.Width, System.Math.Max(headerSize.Height, cellsSize.Height));
            }
        }

        /// <summary>
        /// Panel lengths along the stacking axis come from the cell factory's extent of each
        /// display range, not from the measured sizes, while the cross dimension fills finalSize;
        /// the cells start where the header extent ends.
        /// </summary>
        private void ArrangeInternal(C1Size finalSize)
        {
            C1Size headerSize = Grid.CellFactory.GetExtentSize(HeadersPanel.DisplayRange);
            C1Size cellSize = Grid.CellFactory.GetExtentSize(CellsPanel.DisplayRange);

            if (IsColumn)
            {
                var headerRect = new C1Rect(0, 0, finalSize.Width, headerSize.Height);
                var cellsRect = new C1Rect(0, headerSize.Height, finalSize.Width, cellSize.Height);
                Arrange(HeadersPanel, headerRect);
                Arrange(CellsPanel, cellsRect);
            }
            else
            {
                var headerRect = new C1Rect(0, 0, headerSize.Width, finalSize.Height);
                var cellsRect = new C1Rect(headerSize.Width, 0, cellSize.Width, finalSize.Height);
                HeadersPanel.Arrange(headerRect);
                Arrange(HeadersPanel, headerRect);
                Arrange(CellsPanel, cellsRect);
            }
        }

        private C1Size Measure(View view, C1Size availableSize)
        {
            return view.GetMeasureSize(availableSize);
        }

        private static void Arrange(View view, C1Rect rect)
        {
            view.Arrange(rect);
        }

        /// <summary>
        /// A view that is still zero by zero gets no clipping. Otherwise the headers clip to the
        /// whole view, and the cells clip to the view length minus the headers' actual length,
        /// starting at CrossOffset. E.g. a column 300 high with 40-high headers and CrossOffset 25
        /// clips its cells to a rect at y 25 that is 260 high.
        /// </summary>
        private void UpdateClipping()
        {
            double width = this.GetActualWidth();
            double height = this.GetActualHeight();
            if (DoubleEx.ApproximateEquals(width, 0) && DoubleEx.ApproximateEquals(height, 0))
            {
                HeadersPanel.SetClipToRect(null);
                CellsPanel.SetClipToRect(null);
            }
            else
            {
                if (IsColumn)
                {
                    var headersActualHeight = HeadersPanel.GetActualHeight();
                    HeadersPanel.SetClipToRect(new C1Rect(0, 0, width, height));
                    CellsPanel.SetClipToRect(new C1Rect(0,  CrossOffset ?? 0, width, System.Math.Max(0, height - headersActualHeight)));
                }
                else
                {
                    var headersActualWidth = HeadersPanel.GetActualWidth();
                    HeadersPanel.SetClipToRect(new C1Rect(0, 0, width, height));
                    CellsPanel.SetClipToRect(new C1Rect(CrossOffset ?? 0, 0, System.Math.Max(0, width - headersActualWidth), height));
                }
            }
        }

        /// <summary>
        /// Header cells come before content cells in the sequence.
        /// </summary>
        internal IEnumerable<View> GetAllCells()
        {
            return HeadersPanel.Children().Concat(CellsPanel.Children());
        }

        /// <summary>
        /// Each panel is frozen only over the part of range that intersects its display range; a
        /// null intersection means no overlap, and that panel is left alone.
        /// </summary>
        internal void Freeze(GridCellsPanelRange range)
        {
            if (HeadersPanel != null)
            {
                GridCellsPanelRange headerFreezeRange =  range.Intersection(HeadersPanel.DisplayRange);

                if (headerFreezeRange != null)
                {
                    HeadersPanel.Freeze(headerFreezeRange);
                }
            }

            if (CellsPanel != null)
            {
                GridCellsPanelRange contentFreezeRange = range.Intersection(CellsPanel.DisplayRange);

                if (contentFreezeRange != null)
                {
                    CellsPanel.Freeze(contentFreezeRange);
                }
            }
        }

        internal void Unfreeze()
        {
            HeadersPanel?.Unfreeze();
            CellsPanel?.Unfreeze();
        }

        /// <summary>
        /// Measure is invalidated first because the new ranges change the panels' content. For a
        /// column, the headers cover the top-left header panel's rows and the cells cover the
        /// content panel's rows below them, both across Count columns from Index; rows mirror this
        /// across columns.
        /// </summary>
        internal void UpdateDisplayRanges()
        {
            this.InvalidateMeasure();

            if (IsColumn)
            {
                // An index counts as frozen when it is below the frozen count plus the row header
                // columns; e.g. one row header column and two frozen columns make indices 0 to 2
                // frozen.
                var frozen = Index < Grid.FrozenColumns + Grid.CellFactory.RowHeaderColumnsCount;
                HeadersPanel.DisplayRange = new GridCellsPanelRange(0, Index, Grid.TopLeftHeaderPanel.DisplayRange.RowsCount, Count);
                CellsPanel.DisplayRange = new GridCellsPanelRange(Grid.TopLeftHeaderPanel.DisplayRange.RowsCount, Index, Grid.ContentPanel.DisplayRange.RowsCount, Count);

                // Frozen columns merge against the top-left and left header ranges; the rest merge
                // against the top header and content ranges.
                HeadersPanel.MergingRange = frozen ? Grid.TopLeftHeaderPanel.DisplayRange : Grid.TopHeaderPanel.DisplayRange;
                CellsPanel.MergingRange = frozen ? Grid.LeftHeaderPanel.DisplayRange : Grid.ContentPanel.DisplayRange;
            }
            else
            {
                var frozen = Index < Grid.FrozenRows + Grid.CellFactory.ColumnHeaderRowsCount;
                HeadersPanel.DisplayRange = new GridCellsPanelRange(Index, 0, Count, Grid.TopLeftHeaderPanel.DisplayRange.ColumnsCount);
                CellsPanel.DisplayRange = new GridCellsPanelRange(Index, Grid.TopLeftHeaderPanel.DisplayRange.ColumnsCount, Count, Grid.ContentPanel.DisplayRange.ColumnsCount);

                // Frozen rows merge against the top-left and top header ranges; the rest merge
                // against the left header and content ranges.
                HeadersPanel.MergingRange = frozen ? Grid.TopLeftHeaderPanel.DisplayRange : Grid.LeftHeaderPanel.DisplayRange;
                CellsPanel.MergingRange = frozen ? Grid.TopHeaderPanel.DisplayRange : Grid.ContentPanel.DisplayRange;
            }
        }

        /// <summary>
        /// Invalidates measure, then forwards only the overlapping part of range to each panel,
        /// content first; Rebind follows the same steps.
        /// </summary>
        internal void Refresh(GridCellsPanelRange range)
        {
            this.InvalidateMeasure();

            var cellsPanelRange = range.Intersection(CellsPanel.DisplayRange);

            if (cellsPanelRange != null)
            {
                CellsPanel.Refresh(cellsPanelRange);
            }

            var headersPanelRange = range.Intersection(HeadersPanel.DisplayRange);

            if (headersPanelRange != null)
            {
                HeadersPanel.Refresh(headersPanelRange);
            }
        }

        internal void Rebind(GridCellsPanelRange range)
        {
            this.InvalidateMeasure();

            var cellsPanelRange = range.Intersection(CellsPanel.DisplayRange);

            if (cellsPanelRange != null)
            {
                CellsPanel.Rebind(cellsPanelRange);
            }

            var headersPanelRange = range.Intersection(HeadersPanel.DisplayRange);

            if (headersPanelRange != null)
            {
                HeadersPanel.Rebind(headersPanelRange);
            }
        }

        /// <summary>
        /// Forwards count with each panel's overlapping part of range, content panel first; unlike
        /// Refresh and Rebind, no measure invalidation happens here. MoveColumns follows the same
        /// pattern.
        /// </summary>
        internal void MoveRows(GridCellsPanelRange range, int count)
        {
            var range1 = range.Intersection(CellsPanel.DisplayRange);

            if (range1 != null)
            {
                CellsPanel.MoveRows(range1, count);
            }

            var range2 = range.Intersection(HeadersPanel.DisplayRange);

            if (range2 != null)
            {
                HeadersPanel.MoveRows(range2, count);
            }
        }

        internal void MoveColumns(GridCellsPanelRange range, int count)
        {
            var range1 = range.Intersection(CellsPanel.DisplayRange);

            if (range1 != null)
            {
                CellsPanel.MoveColumns(range1, count);
            }

            var range2 = range.Intersection(HeadersPanel.DisplayRange);

            if (range2 != null)
            {
                HeadersPanel.MoveColumns(range2, count);
            }
        }
    }
}
