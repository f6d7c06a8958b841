/*
 * Renders one band of the grid, a run of Count columns or rows starting at Index, as a headers
 * panel followed by a cells panel along the band. InitializeUI must run before SetData. SetData
 * records the band and derives each panel's display and merging range from the grid's top-left,
 * top, left and content panels. CrossOffset scrolls the cells panel across the band by splitting
 * the amount between a layout offset and a render translation, and UpdateClipping keeps both
 * panels clipped to the view. Freeze, Refresh and the move methods pass a range on to whichever
 * panel it overlaps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using C1.WPF.Core;
using C1.WPF.Utilities;

namespace C1.WPF.Grid
{
    internal class GridRowColumnView : Panel, IDisposable
    {
        /// <summary>
        /// Step size for CrossOffset: whole multiples go to CellsPanel.Offset, and only the
        /// remainder goes to the render translation.
        /// </summary>
        static readonly double MAX_LAYOUT_SIZE = 1000*1000;

        private double? _crossOffset;
        private double _layoutOffset;

        public void InitializeUI(C1GridControl grid)
        {
            Grid = grid;

            HeadersPanel = new GridControlPanel(grid);
            CellsPanel = new GridControlPanel(grid);
            HeadersPanel.IsReadOnly = true;
            CellsPanel.IsReadOnly = true;
            HeadersPanel.SaveCellsDesiredSize = false;
            CellsPanel.SaveCellsDesiredSize = false;

            // Clipping depends on the actual size, so it is recomputed on every resize as well as
            // on each CrossOffset change.
            SizeChanged += (s, e) => UpdateClipping();
            RenderTransform = new TranslateTransform();
            // CellsPanel gets its own TranslateTransform to carry the remainder that CrossOffset
            // sets.
            CellsPanel.RenderTransform = new TranslateTransform();
            // Cells are added before headers, so headers draw on top wherever the two overlap.
            this.AddChild(CellsPanel);
            this.AddChild(HeadersPanel);
        }

        /// <summary>
        /// UpdateDisplayRanges reads IsColumn, Index and Count, and also needs the Grid set by
        /// InitializeUI, so these are assigned first.
        /// </summary>
        public void SetData(bool isColumn, int index, int count)
        {
            Index = index;
            Count = count;
            IsColumn = isColumn;
            UpdateDisplayRanges();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The panels are disposed only when disposing is true, but the panel references and Grid
        /// are cleared in both cases. Freeze and Unfreeze check for the cleared panels.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                HeadersPanel?.Dispose();
                CellsPanel?.Dispose();
            }

            HeadersPanel = null;
            CellsPanel = null;
            Grid = null;
        }

        public C1GridControl Grid { get; private set; }

        public GridControlPanel HeadersPanel { get; private set; }
        public GridControlPanel CellsPanel { get; private set; }

        public bool IsColumn { get; private set; }

        public double? CrossOffset
        {
            get { return _crossOffset; }
            // A null value counts as 0. For a column band with value 2,500,000, _layoutOffset
            // becomes 2,000,000 and the cells are translated by -500,000 on Y; for -1 it floors to
            // -1,000,000 and the translation is -999,999. Row bands apply the same split on X.
            set
            {
                _crossOffset = value;
                _layoutOffset = Math.Floor(value.GetValueOrDefault()/MAX_LAYOUT_SIZE)*MAX_LAYOUT_SIZE;
                if (IsColumn)
                {
                    CellsPanel.Offset = new Point(0, _layoutOffset);
                    CellsPanel.SetRenderTranslate(0, _layoutOffset - value.GetValueOrDefault());
                }
                else
                {
                    CellsPanel.Offset = new Point(_layoutOffset, 0);
                    CellsPanel.SetRenderTranslate(_layoutOffset - value.GetValueOrDefault(), 0);
                }

                UpdateClipping();
            }
        }

        public int Index { get; private set; }

        public int Count { get; private set; }

        public bool IsRecycled { get; internal set; }

        protected override Geometry GetLayoutClip(Size layoutSlotSize)
        {
            if (!ClipToBounds)
            {
                return null;
            }

            return base.GetLayoutClip(layoutSlotSize);
        }

        #region layout

        /// <summary>
        /// Reports at most the available size, even when the panels want more.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            var desired = MeasureInternal(availableSize);
            return new Size(Math.Min(availableSize.Width, desired.Width), Math.Min(availableSize.Height, desired.Height));
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            ArrangeInternal(finalSize);
            return finalSize;
        }

        /// <summary>
        /// For columns, the header is measured with unbounded height and the cells get whatever
        /// height remains, never below 0; rows do the same along the width. Sizes are added along
        /// the band, and the larger one is taken across it.
        /// </summary>
        private Size MeasureInternal(Size availableSize)
        {
            if (IsColumn)
            {
                var headerSize = Measure(HeadersPanel, new Size(availableSize.Width, double.PositiveInfinity));
                var cellsSize = Measure(CellsPanel,
                  new Size(availableSize.Width, Math.Max(0.0, availableSize.Height - headerSize.Height)));
                return new Size(Math.Max(headerSize.Width, cellsSize.Width), headerSize.Height + cellsSize.Height);
            }
            else
            {
                var headerSize = Measure(HeadersPanel, new Size(double.PositiveInfinity, availableSize.Height));
                var cellsSize = Measure(CellsPanel,
                  new Size(Math.Max(0.0, availableSize.Width - headerSize.Width), availableSize.Height));
                return new Size(headerSize.Width + cellsSize.Width, Math.Max(headerSize.Height, cellsSize.Height));
            }
        }

        private void ArrangeInternal(Size finalSize)
        {
            // Slots come from the adapter's extent for each panel's display range rather than from
            // the measured sizes, so the cells slot can be longer than finalSize along the band.
            Size headerSize = Grid.Adapter.GetExtentSize(HeadersPanel.DisplayRange);
            Size cellsSize = Grid.Adapter.GetExtentSize(CellsPanel.DisplayRange);

            if (IsColumn)
            {
                var headerRect = new Rect(0, 0, finalSize.Width, headerSize.Height);
                var cellsRect = new Rect(0, headerSize.Height, finalSize.Width, cellsSize.Height);
                Arrange(HeadersPanel, headerRect);
                Arrange(CellsPanel, cellsRect);
            }
            else
            {
                var headerRect = new Rect(0, 0, headerSize.Width, finalSize.Height);
                var cellsRect = new Rect(headerSize.Width, 0, cellsSize.Width, finalSize.Height);
                HeadersPanel.Arrange(headerRect);
                Arrange(HeadersPanel, headerRect);
                Arrange(CellsPanel, cellsRect);
            }
        }

        private Size Measure(FrameworkElement view, Size availableSize)
        {
            return view.GetMeasureSize(availableSize, true, true);
        }

        private static void Arrange(FrameworkElement view, Rect rect)
        {
            view.Arrange(rect);
        }

        private void UpdateClipping()
        {
            double actualWidth = this.GetActualWidth();
            double actualHeight = this.GetActualHeight();

            // Clips are removed only when both sides are about zero.
            if (DoubleEx.ApproximateEquals(actualWidth, 0.0) && DoubleEx.ApproximateEquals(actualHeight, 0.0))
            {
                HeadersPanel.SetClipToRect(null);
                CellsPanel.SetClipToRect(null);
                return;
            }

            // The headers clip covers the whole view. The cells clip starts at CrossOffset minus
            // _layoutOffset, so after the negative translation it lines up with the visible cells
            // slot, and its length is whatever the header leaves. For example, CrossOffset
            // 2,500,000 clips from y 500,000 in the panel's own space.
            if (IsColumn)
            {
                double headerHeight = HeadersPanel.GetActualHeight();
                HeadersPanel.SetClipToRect(new Rect(0, 0, actualWidth, actualHeight));
                CellsPanel.SetClipToRect(new Rect(0, CrossOffset.GetValueOrDefault() - _layoutOffset, actualWidth,
                  Math.Max(0, actualHeight - headerHeight)));
            }
            else
            {
                double headerWidth = HeadersPanel.GetActualWidth();
                HeadersPanel.SetClipToRect(new Rect(0, 0, actualWidth, actualHeight));
                CellsPanel.SetClipToRect(new Rect(CrossOffset.GetValueOrDefault() - _layoutOffset, 0,
                  Math.Max(0, actualWidth - headerWidth), actualHeight));
            }
        }

        #endregion

        /// <summary>
        /// Header cells come before body cells.
        /// </summary>
        internal IEnumerable<FrameworkElement> GetAllCells()
        {
            return HeadersPanel.Children().Concat(CellsPanel.Children());
        }

        /// <summary>
        /// Each panel freezes only the part of range that falls inside its own display range; a
        /// panel with no overlap is left alone.
        /// </summary>
        internal void Freeze(GridControlRange range)
        {
            if (HeadersPanel != null)
            {
                var headerIntersect = range.Intersection(HeadersPanel.DisplayRange);
                if (headerIntersect != null)
                {
                    HeadersPanel.Freeze(headerIntersect);
                }
            }

            if (CellsPanel != null)
            {
                var cellsIntersect = range.Intersection(CellsPanel.DisplayRange);
                if (cellsIntersect != null)
                {
                    CellsPanel.Freeze(cellsIntersect);
                }
            }
        }

        internal void Unfreeze()
        {
            HeadersPanel?.Unfreeze();
            CellsPanel?.Unfreeze();
        }

        /// <summary>
        /// For a column band, the headers span the top-left panel's rows and the cells span the
        /// content panel's rows directly below them, both over columns Index through Index+Count-1.
        /// A band that starts before the frozen column count merges against the top-left and left
        /// panels' ranges; otherwise it uses the top and content panels'. Row bands mirror this
        /// with columns.
        /// </summary>
        internal void UpdateDisplayRanges()
        {
            InvalidateMeasure();

            if (IsColumn)
            {
                bool isFrozen = Index < Grid.Adapter.GetFrozenColumns();
                HeadersPanel.DisplayRange = new GridControlRange(0, Index, Grid.TopLeftPanel.DisplayRange.RowsCount,
                  Count);
                CellsPanel.DisplayRange = new GridControlRange(Grid.TopLeftPanel.DisplayRange.RowsCount, Index,
                  Grid.ContentPanel.DisplayRange.RowsCount, Count);
                HeadersPanel.MergingRange = isFrozen ? Grid.TopLeftPanel.DisplayRange : Grid.TopPanel.DisplayRange;
                CellsPanel.MergingRange = isFrozen ? Grid.LeftPanel.DisplayRange : Grid.ContentPanel.DisplayRange;
            }
            else
            {
                bool isFrozen = Index < Grid.Adapter.GetFrozenRows();
                HeadersPanel.DisplayRange = new GridControlRange(Index, 0, Count,
                  Grid.TopLeftPanel.DisplayRange.ColumnsCount);
                CellsPanel.DisplayRange = new GridControlRange(Index, Grid.TopLeftPanel.DisplayRange.ColumnsCount, Count,
                  Grid.ContentPanel.DisplayRange.ColumnsCount);
                HeadersPanel.MergingRange = isFrozen ? Grid.TopLeftPanel.DisplayRange : Grid.LeftPanel.DisplayRange;
                CellsPanel.MergingRange = isFrozen ? Grid.TopPanel.DisplayRange : Grid.ContentPanel.DisplayRange;
            }
        }

        /// <summary>
        /// Measure is invalidated first, then each panel is refreshed with only its own overlap,
        /// cells before headers.
        /// </summary>
        internal void Refresh(GridControlRange range)
        {
            InvalidateMeasure();

            var intersection = range.Intersection(CellsPanel.DisplayRange);
            if (intersection != null)
            {
                CellsPanel.Refresh(intersection);
            }

            intersection = range.Intersection(HeadersPanel.DisplayRange);
            if (intersection != null)
            {
                HeadersPanel.Refresh(intersection);
            }
        }

        /// <summary>
        /// Shifts rows by count within each panel's overlap with range, leaving any panel outside
        /// range untouched.
        /// </summary>
        internal void MoveRows(GridControlRange range, int count)
        {
            var intersection = range.Intersection(CellsPanel.DisplayRange);
            if (intersection != null)
            {
                CellsPanel.MoveRows(intersection, count);
            }

            intersection = range.Intersection(HeadersPanel.DisplayRange);
            if (intersection != null)
            {
                HeadersPanel.MoveRows(intersection, count);
            }
        }

        /// <summary>
        /// Column counterpart of MoveRows, again handling the cells panel first.
        /// </summary>
        internal void MoveColumns(GridControlRange range, int count)
        {
            var intersection = range.Intersection(CellsPanel.DisplayRange);
            if (intersection != null)
            {
                CellsPanel.MoveColumns(intersection, count);
            }

            intersection = range.Intersection(HeadersPanel.DisplayRange);
            if (intersection != null)
            {
                HeadersPanel.MoveColumns(intersection, count);
            }
        }
    }
}
