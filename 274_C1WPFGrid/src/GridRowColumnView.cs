/*
 * A panel that shows one slice of the grid, a run of Count rows or columns starting at Index,
 * split into three GridControlPanels for headers, cells and footers. InitializeUI must run first,
 * and SetData then fixes the orientation and calls UpdateDisplayRanges to map each sub-panel onto
 * the grid's header, content and footer ranges. A column view stacks its sub-panels top to bottom;
 * a row view lays them out left to right. CrossOffset scrolls the cells panel by combining a
 * coarse layout offset with a fine render translation, and UpdateClipping keeps each sub-panel
 * clipped to the visible area. Refresh, MoveRows, MoveColumns and Freeze pass each sub-panel only
 * the part of a range that overlaps it.
 */
using System;
using System.Collections.Generic;
using C1.WPF.Core;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF.Grid
{
    internal class GridRowColumnView : Panel, IDisposable
    {
        /// <summary>
        /// Step size for the coarse part of CrossOffset. The cells panel's layout offset moves in
        /// multiples of this value, and only the remainder is applied as a render translation.
        /// </summary>
        private static double MAX_LAYOUT_SIZE = 1e6;

        /// <summary>
        /// _crossOffset holds the requested scroll value. _layoutOffset holds that value rounded
        /// down to a multiple of MAX_LAYOUT_SIZE.
        /// </summary>
        private double? _crossOffset;
        private double _layoutOffset;

        /// <summary>
        /// Must run before SetData, CrossOffset or layout, since all of them dereference Grid and
        /// the sub-panels.
        /// </summary>
        public void InitializeUI(C1GridControl grid)
        {
            Grid = grid;
            HeadersPanel = new GridControlPanel(grid);
            FootersPanel = new GridControlPanel(grid);
            CellsPanel = new GridControlPanel(grid);

            HeadersPanel.IsReadOnly = true;
            FootersPanel.IsReadOnly = true;
            CellsPanel.IsReadOnly = true;

            HeadersPanel.SaveCellsDesiredSize = false;
            FootersPanel.SaveCellsDesiredSize = false;
            CellsPanel.SaveCellsDesiredSize = false;

            // Clip rectangles are built from ActualWidth and ActualHeight, so they must be rebuilt
            // after every resize.
            SizeChanged += (s, e) => UpdateClipping();

            // Both the view and the cells panel get a TranslateTransform, so the render-translate
            // helpers have a transform to set.
            RenderTransform = new TranslateTransform();
            CellsPanel.RenderTransform = new TranslateTransform();
            // Cells are added first so that headers and footers, added later, render above them.
            this.AddChild(CellsPanel);
            this.AddChild(HeadersPanel);
            this.AddChild(FootersPanel);
        }

        /// <summary>
        /// IsColumn is set before UpdateDisplayRanges because that method branches on it.
        /// </summary>
        public void SetData(bool isColumn, int index, int count)
        {
            Index = index;
            Count = count;
            IsColumn = isColumn;
            UpdateDisplayRanges();
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The panels are disposed only when disposing is true, but all references are cleared in
        /// either case. Freeze and Unfreeze check the panels for null; the other members do not.
        /// </summary>
        protected void Dispose(bool disposing)
        {             
            if (disposing)
            {
                if (HeadersPanel != null)
                {
                    HeadersPanel.Dispose();
                }

                if (FootersPanel != null)
                {
                    FootersPanel.Dispose();
                }
                
                if (CellsPanel != null)
                {
                    CellsPanel.Dispose();
                }
            }
            HeadersPanel = null;
            FootersPanel = null;
            CellsPanel = null;
            Grid = null;
        }


        #endregion

        #region Properties

        public C1GridControl Grid { get; private set; }

        public GridControlPanel HeadersPanel { get; private set; }

        public GridControlPanel FootersPanel { get; private set; }

        public GridControlPanel CellsPanel { get; private set; }

        public bool IsColumn { get; private set; }

        public double? CrossOffset 
        {
            get { return _crossOffset; }
            // Example: a value of 2,500,000 gives _layoutOffset = floor(2.5) × 1e6 = 2,000,000.
            // The panel's Offset is then 2,000,000 and its render translation is -500,000. A null
            // value is treated as 0. The offset is applied on Y for a column view and on X for a
            // row view.
            set
            {
                _crossOffset = value;
                _layoutOffset = Math.Floor(value.GetValueOrDefault() / MAX_LAYOUT_SIZE) * MAX_LAYOUT_SIZE;

                if (IsColumn)
                {
                    CellsPanel.Offset = new Point(0d, _layoutOffset);
                    ViewEx.SetRenderTranslate(CellsPanel, 0d, _layoutOffset - value.GetValueOrDefault());
                }
                else
                {
                    CellsPanel.Offset = new Point(_layoutOffset, 0d);
                    ViewEx.SetRenderTranslate(CellsPanel, _layoutOffset - value.GetValueOrDefault(), 0d);
                }
                // The cells clip origin depends on CrossOffset minus _layoutOffset, so the clip
                // must be refreshed after every change.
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

        #endregion

        #region Measure/Layout

        /// <summary>
        /// Clamps the desired size to the available size, so long content never reports more space
        /// than it was offered.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            var size = MeasureInternal(availableSize);
            return new Size(Math.Min(availableSize.Width, size.Width), Math.Min(availableSize.Height, size.Height));
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            ArrangeInternal(finalSize);
            return finalSize;
        }

        /// <summary>
        /// For a column view, headers and footers are measured with unbounded height, and the cells
        /// get what remains, floored at 0. For example, height 300 with 40 for headers and 20 for
        /// footers leaves 240 for the cells. The width is the largest of the three and the height
        /// is their sum. The row case mirrors this on the other axis.
        /// </summary>
        private Size MeasureInternal(Size availableSize)
        {
            if (IsColumn)
            {
                var topSize = Measure(HeadersPanel, new Size(availableSize.Width, double.PositiveInfinity));
                var bottomSize = Measure(FootersPanel, new Size(availableSize.Width, double.PositiveInfinity));
                var centerSize = Measure(CellsPanel, new Size(availableSize.Width, Math.Max(0d, availableSize.Height - topSize.Height - bottomSize.Height)));                
                
                return new Size(MathEx.Max(topSize.Width, bottomSize.Width, centerSize.Width), topSize.Height + centerSize.Height + bottomSize.Height);
            }
            else
            {
                var leftSize = Measure(HeadersPanel, new Size(double.PositiveInfinity, availableSize.Height));
                var rightSize = Measure(FootersPanel, new Size(double.PositiveInfinity, availableSize.Height));
                var centerSize = Measure(CellsPanel, new Size(Math.Max(0d, availableSize.Width - leftSize.Width - rightSize.Width), availableSize.Height));                
                
                return new Size(leftSize.Width + centerSize.Width + rightSize.Width, MathEx.Max(leftSize.Height, rightSize.Height, centerSize.Height));
            }
        }

        /// <summary>
        /// Sizes come from the adapter's extent for each DisplayRange, not from the measured sizes.
        /// Headers start at 0, footers sit flush with the far edge of finalSize, and cells follow
        /// the headers at their full extent. That extent can exceed the slot, which is trimmed by
        /// the cells clip.
        /// </summary>
        private void ArrangeInternal(Size finalSize)
        {
            var headersExtent = Grid.Adapter.GetExtentSize(HeadersPanel.DisplayRange);
            var footersExtent = Grid.Adapter.GetExtentSize(FootersPanel.DisplayRange);
            var cellsExtent = Grid.Adapter.GetExtentSize(CellsPanel.DisplayRange);

            if (IsColumn)
            {
                var headersRect = new Rect(0, 0, finalSize.Width, headersExtent.Height);
                var footersRect = new Rect(0, finalSize.Height - footersExtent.Height, finalSize.Width, footersExtent.Height);
                var cellsRect = new Rect(0, headersExtent.Height, finalSize.Width, cellsExtent.Height);

                Arrange(HeadersPanel, headersRect);
                Arrange(CellsPanel, cellsRect);
                Arrange(FootersPanel, footersRect);
            }
            else
            {
                var headersRect = new Rect(0, 0, headersExtent.Width, finalSize.Height);
                var footersRect = new Rect(finalSize.Width - footersExtent.Width, 0, footersExtent.Width, finalSize.Height);
                var cellsRect = new Rect(headersExtent.Width, 0, cellsExtent.Width, finalSize.Height);

                Arrange(HeadersPanel, headersRect);
                Arrange(CellsPanel, cellsRect);
                Arrange(FootersPanel, footersRect);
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
        /// Clips are applied when either dimension is nonzero and cleared only when both are about
        /// 0. Headers are clipped to the whole view and footers to their own size. Cells are
        /// clipped to the space left between headers and footers, shifted by CrossOffset minus
        /// _layoutOffset so the clip follows the render translation.
        /// </summary>
        private void UpdateClipping()
        {
            if (!ViewEx.GetActualWidth(this).ApproximateEquals(0d) || !ViewEx.GetActualHeight(this).ApproximateEquals(0d))
            {
                var width = ViewEx.GetActualWidth(this);
                var height = ViewEx.GetActualHeight(this);

                if (IsColumn)
                {
                    var leftHeight = ViewEx.GetActualHeight(HeadersPanel);
                    var rightHeight = ViewEx.GetActualHeight(FootersPanel);

                    ViewEx.SetClipToRect(HeadersPanel, new Rect(0, 0, width, height));
                    ViewEx.SetClipToRect(FootersPanel, new Rect(0, 0, width, rightHeight));
                    ViewEx.SetClipToRect(CellsPanel, new Rect(0, CrossOffset.GetValueOrDefault() - _layoutOffset, width, Math.Max(0, height - leftHeight - rightHeight)));
                }
                else
                {
                    var topWidth = ViewEx.GetActualWidth(HeadersPanel);
                    var bottomWidth = ViewEx.GetActualWidth(FootersPanel);

                    ViewEx.SetClipToRect(HeadersPanel, new Rect(0, 0, width, height));
                    ViewEx.SetClipToRect(FootersPanel, new Rect(0, 0, bottomWidth, height));
                    ViewEx.SetClipToRect(CellsPanel, new Rect(CrossOffset.GetValueOrDefault() - _layoutOffset, 0, Math.Max(0, width - topWidth - bottomWidth), height));
                }
            }
            else
            {
                ViewEx.SetClipToRect(HeadersPanel, null);
                ViewEx.SetClipToRect(FootersPanel, null);
                ViewEx.SetClipToRect(CellsPanel, null);
            }
        }
        #endregion

        #region Stuff

        /// <summary>
        /// Returns header children, then footer children, then cell children, concatenated lazily.
        /// </summary>
        internal IEnumerable<FrameworkElement> GetAllCells()
        {
            return ViewEx.Children(HeadersPanel).Concat(ViewEx.Children(FootersPanel)).Concat(ViewEx.Children(CellsPanel));
        }

        /// <summary>
        /// A sub-panel is frozen only when the range intersects its DisplayRange; a null
        /// intersection leaves that panel untouched.
        /// </summary>
        internal void Freeze(GridControlRange range)
        {
            if (HeadersPanel != null)
            {
                var headersRange = range.Intersection(HeadersPanel.DisplayRange);
                if (headersRange != null)
                {
                    HeadersPanel.Freeze(headersRange);
                }
            }

            if (FootersPanel != null)
            {
                var footersRange = range.Intersection(FootersPanel.DisplayRange);
                if (footersRange != null)
                {
                    FootersPanel.Freeze(footersRange);
                }
            }

            if (CellsPanel != null)
            {
                var topLeftRange = range.Intersection(CellsPanel.DisplayRange);
                if (topLeftRange != null)
                {
                    CellsPanel.Freeze(topLeftRange);
                }
            }
        }

        internal void Unfreeze()
        {
            if (HeadersPanel != null)
            {
                HeadersPanel.Unfreeze();
            }

            if (FootersPanel != null)
            {
                FootersPanel.Unfreeze();
            }

            if (CellsPanel != null)
            {
                CellsPanel.Unfreeze();
            }
        }

        /// <summary>
        /// Column example: with Index 2, Count 1 and one header row in the top-left panel, headers
        /// cover row 0 in column 2, cells start at row 1 and span the content row count, and
        /// footers start at the bottom-left panel's first row. The merging range depends on whether
        /// Index falls in the frozen columns.
        /// </summary>
        internal void UpdateDisplayRanges()
        {            
            InvalidateMeasure();

            if (IsColumn) // split tables by columns          
            {
                var frozen = Index < Grid.Adapter.GetFrozenColumns();

                HeadersPanel.DisplayRange = new GridControlRange(0, Index, Grid.TopLeftPanel.DisplayRange.RowsCount, Count);
                FootersPanel.DisplayRange = new GridControlRange(Grid.BottomLeftPanel.DisplayRange.Row, Index, Grid.BottomLeftPanel.DisplayRange.RowsCount, Count);
                CellsPanel.DisplayRange = new GridControlRange(Grid.TopLeftPanel.DisplayRange.RowsCount, Index, Grid.ContentPanel.DisplayRange.RowsCount, Count);
                HeadersPanel.MergingRange = frozen ? Grid.TopLeftPanel.DisplayRange : Grid.TopPanel.DisplayRange;
                FootersPanel.MergingRange = frozen ? Grid.BottomLeftPanel.DisplayRange : Grid.BottomPanel.DisplayRange;
                CellsPanel.MergingRange = frozen ? Grid.LeftPanel.DisplayRange : Grid.ContentPanel.DisplayRange;
            }
            else // split tables by rows
            {
                // Row view example: with 100 rows and 2 frozen bottom rows, frozenBottom is true
                // for Index ≥ 98. The footers range has zero columns and no merging range. The
                // merging ranges are picked from the top frozen, bottom frozen or content panels.
                var frozen = Index < Grid.Adapter.GetFrozenRows();
                var frozenBottom = Index >= Grid.Adapter.RowsCount - Grid.Adapter.GetFrozenBottomRows();

                HeadersPanel.DisplayRange = new GridControlRange(Index, 0, Count, Grid.TopLeftPanel.DisplayRange.ColumnsCount);
                FootersPanel.DisplayRange = new GridControlRange(Index, 0, Count, 0);
                CellsPanel.DisplayRange = new GridControlRange(Index, Grid.TopLeftPanel.DisplayRange.ColumnsCount, Count, Grid.ContentPanel.DisplayRange.ColumnsCount);
                HeadersPanel.MergingRange = frozen ? Grid.TopLeftPanel.DisplayRange : (frozenBottom ? Grid.BottomLeftPanel.DisplayRange : Grid.LeftPanel.DisplayRange);
                FootersPanel.MergingRange = null;
                CellsPanel.MergingRange = frozen ? Grid.TopPanel.DisplayRange : (frozenBottom ? Grid.BottomPanel.DisplayRange : Grid.ContentPanel.DisplayRange);
            }            
        }
        
        /// <summary>
        /// Measure is invalidated first, then cells, headers and footers each refresh only their
        /// overlapping part. recycleCells is passed through unchanged.
        /// </summary>
        internal void Refresh(GridControlRange range, bool recycleCells = true)
        {
            InvalidateMeasure();          

            var r = range.Intersection(CellsPanel.DisplayRange);
            if (r != null) CellsPanel.Refresh(r, recycleCells);

            r = range.Intersection(HeadersPanel.DisplayRange);
            if (r != null) HeadersPanel.Refresh(r, recycleCells);

            r = range.Intersection(FootersPanel.DisplayRange);
            if (r != null) FootersPanel.Refresh(r, recycleCells);
        }      
        
        /// <summary>
        /// Each sub-panel receives only the rows of the range that fall inside its DisplayRange.
        /// </summary>
        internal void MoveRows(GridControlRange range, int count)
        {
            var r = range.Intersection(CellsPanel.DisplayRange);
            if (r != null) CellsPanel.MoveRows(r, count);

            r = range.Intersection(HeadersPanel.DisplayRange);
            if (r != null) HeadersPanel.MoveRows(r, count); 

            r = range.Intersection(FootersPanel.DisplayRange);
            if (r != null) FootersPanel.MoveRows(r, count); 
        }

        /// <summary>
        /// Each sub-panel receives only the columns of the range that fall inside its DisplayRange.
        /// </summary>
        internal void MoveColumns(GridControlRange range, int count)
        {
            var r = range.Intersection(CellsPanel.DisplayRange);
            if (r != null) CellsPanel.MoveColumns(r, count);

            r = range.Intersection(HeadersPanel.DisplayRange);
            if (r != null) HeadersPanel.MoveColumns(r, count);

            r = range.Intersection(FootersPanel.DisplayRange);
            if (r != null) FootersPanel.MoveColumns(r, count);
        }

        #endregion
    }
}
