// Written from their callers: the members of the grid base that only the iOS grid's files call.
using System;
using CoreGraphics;
using UIKit;
using C1.iOS.Core;

namespace C1.iOS.Grid
{
    public partial class GridBase
    {
        public GridBase(IntPtr handle)
            : base(handle)
        {
            this.Initialize();
        }

        #region sizes the cell factory and the row and column lists read

        internal GridLength ActualDefaultRowHeight { get; set; } = new GridLength(GridRow.DEFAULT_ROW_HEIGHT);

        internal double ActualMinColumnWidth { get; set; }

        internal double ActualMaxColumnWidth { get; set; } = double.PositiveInfinity;

        internal double ActualMinRowHeight { get; set; }

        internal double ActualMaxRowHeight { get; set; } = double.PositiveInfinity;

        internal GridAutoSizeMode ActualAutoSizeMode { get; set; } = GridAutoSizeMode.Both;

        /// <summary>
        /// Which cells (headers, cells, both or none) size their rows and columns to their content: as on the Android
        /// grid, it sets the mode the cell factory reads.
        /// </summary>
        public GridAutoSizeMode AutoSizeMode
        {
            get { return (GridAutoSizeMode)GetValue(AutoSizeModeProperty); }
            set { SetValue(AutoSizeModeProperty, value); }
        }

        public static readonly DependencyProperty AutoSizeModeProperty = DependencyPropertyEx.Register<GridBase, GridAutoSizeMode>(
            "AutoSizeMode", GridAutoSizeMode.Both, null, (grid, o, n) => grid.ActualAutoSizeMode = n);

        #endregion

        /// <summary>
        /// The header cells draw their vertical and horizontal lines as the column headers' grid lines are set.
        /// </summary>
        internal bool ShowHeadersVerticalGridLines => ShowColumnHeaderVerticalGridLines;

        internal bool ShowHeadersHorizontalGridLines => ShowColumnHeaderHorizontalGridLines;

        /// <summary>
        /// The font of the column headers' titles (null: the cells' default).
        /// </summary>
        public UIFont ColumnHeaderFont
        {
            get { return _columnHeaderFont; }
            set
            {
                _columnHeaderFont = value;
                Refresh();
            }
        }
        private UIFont _columnHeaderFont;

        /// <summary>
        /// A column's width or a row's height was set: the panels showing it measure again.
        /// </summary>
        internal void AfterChangingColumnWidth(bool isHeader, int index)
        {
            OnColumnWidthChanged(CellFactory.ConvertToGlobalColumn(isHeader, index));
        }

        internal void AfterChangingRowHeight(bool isHeader, int index)
        {
            OnRowHeightChanged(CellFactory.ConvertToGlobalRow(isHeader, index));
        }

        // A replacement keeps the count of rows or columns.
        internal void AfterReplacingRows(bool isHeader, int startingIndex, int count)
        {
            AfterReplacingRows(isHeader, startingIndex, count, count);
        }

        internal void AfterReplacingColumns(bool isHeader, int startingIndex, int count)
        {
            AfterReplacingColumns(isHeader, startingIndex, count, count);
        }

        /// <summary>
        /// Shows the edit menu (cut, copy, paste, select all) over the selection, or hides it.
        /// </summary>
        internal void ShowSelectionMenu(bool show)
        {
            var menu = UIMenuController.SharedMenuController;
            var range = (SelectionMode == GridSelectionMode.None) ? CursorRange : Selection;
            if (show && range != null && SelectionLayer != null)
            {
                this.BecomeFirstResponder();
                menu.SetTargetRect(SelectionLayer.GetRangePositionRect(range), SelectionLayer);
                menu.SetMenuVisible(true, true);
            }
            else if (menu.MenuVisible)
            {
                menu.SetMenuVisible(false, true);
            }
        }

        /// <summary>
        /// Whether the cells of the range are being edited, as the edit handler keeps it.
        /// </summary>
        internal virtual bool GetEditingState(GridCellRange range)
        {
            return _editHandler.GetEditingState(range);
        }
    }

    public partial class GridBase
    {
        /// <summary>
        /// Scrolls the content to the given offsets and zoom (each null keeps its current value); as on the Android
        /// grid, the zoom is at least 1, and at most the scroll view's maximum (4 when zooming is enabled, else 1).
        /// </summary>
        public void ChangeView(double? horizontalOffset, double? verticalOffset, double? zoomScale, bool disableAnimation)
        {
            if (ScrollViewer == null)
                return;
            if (zoomScale.HasValue)
                ScrollViewer.ZoomScale = (nfloat)Math.Min((double)ScrollViewer.MaximumZoomScale, Math.Max(1, zoomScale.Value));
            var offset = ScrollViewer.ContentOffset;
            ScrollViewer.SetContentOffset(new CGPoint(horizontalOffset ?? (double)offset.X, verticalOffset ?? (double)offset.Y), !disableAnimation);
        }
    }

    public partial class GridBase
    {
        // the cells prepared beyond the visible area, in points (100 dips on the Android grid)
        private static double _viewportGap = 100;

        /// <summary>
        /// Rows or columns of the range moved by count: the iOS panels hold no cells to shift, so the cells from the
        /// range's start to the end are bound again to what now stands there.
        /// </summary>
        private void MoveRows(GridCellsPanelRange range, int count)
        {
            range = range ?? CellFactory.FullRange;
            var start = Math.Max(0, Math.Min(range.Row, range.Row + count));
            Refresh(new GridCellsPanelRange(start, 0, Math.Max(0, CellFactory.RowsCount - start), CellFactory.ColumnsCount));
        }

        private void MoveColumns(GridCellsPanelRange range, int count)
        {
            range = range ?? CellFactory.FullRange;
            var start = Math.Max(0, Math.Min(range.Column, range.Column + count));
            Refresh(new GridCellsPanelRange(0, start, CellFactory.RowsCount, Math.Max(0, CellFactory.ColumnsCount - start)));
        }

        /// <summary>
        /// Moves the selection to the range (null clears it) after rows or columns were added or removed.
        /// </summary>
        private void MoveSelection(GridCellRange range, bool scrollIntoView)
        {
            _selectionHandler.Select(range);
        }

        private C1Rect AugmentViewport(C1Rect viewport)
        {
            return AugmentViewport(viewport, _viewportGap, _viewportGap);
        }

        /// <summary>
        /// Grows the viewport by the gap, half on each side, so cells just outside the visible area
        /// are already prepared. Left and top are clamped at 0 without shrinking the size.
        /// </summary>
        private static C1Rect AugmentViewport(C1Rect viewport, double augmentWidth, double augmentHeight)
        {
            var left = Math.Max(0, (double)viewport.Left - augmentWidth / 2);
            var top = Math.Max(0, (double)viewport.Top - augmentHeight / 2);
            var width = (double)viewport.Width + augmentWidth;
            var height = (double)viewport.Height + augmentHeight;
            return new C1Rect(left, top, width, height);
        }
    }

    internal static class GridColorEx
    {
        /// <summary>
        /// The callers' extension form of <see cref="ColorEx.IsDefaultColor(UIColor)"/>: null stands for the default.
        /// </summary>
        internal static bool IsDefaultColor(this UIColor color) => ColorEx.IsDefaultColor(color);
    }
}
