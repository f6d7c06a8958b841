// The iOS form of the grid base, which no iOS part holds: the Android grid's GridBase (005_C1AndroidGrid/src/GridBase.PropertyChanges.cs)
// carried over to UIKit (views, colours, fonts, the scroll view holding the root panel of the four cell panels), with
// what only the Android grid has left out (cell recycling and animations, frozen panels, drag-to-move and
// auto-scrolling, action-mode menus, scroll bar settings). Members only the iOS files call are in GridBase.iOS.cs.
using System;
using CoreGraphics;
using Foundation;
using UIKit;
using C1.iOS.Core;

namespace C1.iOS.Grid
{
    public partial class GridBase : ViewGroup, IDependencyObject, System.ComponentModel.IComponent
    {
        #region DependencyProperty

        #region ** HeadersVisibility
        private void OnHeadersVisibilityChanging(GridHeadersVisibility value)
        {
        }

        #endregion  // HeadersVisibility

        #region ** HeadersGridLinesVisibility [Obsolete]
        [Obsolete("HeadersGridLinesVisibility is no longer supported, use ColumnHeaderGridLinesVisibility, RowHeaderGridLinesVisibility or TopLeftHeaderGridLinesVisibility instead.")]
        public GridLinesVisibility HeadersGridLinesVisibility
        {
            // The getter always returns None and the setter ignores its value.
            get { return GridLinesVisibility.None;}
            set { }
        }
        #endregion  // HeadersGridLinesVisibility

        #endregion  // DependencyProperty

        #region ** ActualCursorBackground
        internal Color ActualCursorBackground { get; private set; }

        private void UpdateActualCursorBackground()
        {
            // CursorBackgroundColor is the first source. The second applies the theme cursor
            // colour only when the selection colour equals the theme default. Otherwise it takes
            // the selection colour at alpha 0xcf, which is 207 of 255, about 81% opaque.
            ActualCursorBackground = CursorBackgroundColor
                ?? (SelectionBackgroundColor == ColorEx.AccentBackground || SelectionBackgroundColor == null
                    ? ColorEx.AccentBackground
                    : SelectionBackgroundColor.ColorWithAlpha(0xcf / 255f));
        }
        #endregion  // ActualCursorBackground

        #region ** Grid Lines
        internal double ActualGridLinesWidth { get; private set; }

        internal bool ShowVerticalGridLines { get; private set; }
        internal bool ShowHorizontalGridLines { get; private set; }
        internal bool ShowColumnHeaderVerticalGridLines { get; private set; }
        internal bool ShowColumnHeaderHorizontalGridLines { get; private set; }
        internal bool ShowRowHeaderVerticalGridLines { get; private set; }
        internal bool ShowRowHeaderHorizontalGridLines { get; private set; }
        internal bool ShowTopLeftHeaderVerticalGridLines { get; private set; }
        internal bool ShowTopLeftHeaderHorizontalGridLines { get; private set; }

        private void UpdateHeadersGridLinesVisibility()
        {
            // Each test needs the whole flag, so a value holding both Vertical and Horizontal
            // turns on both lines of a header area.
            ShowColumnHeaderVerticalGridLines = (ColumnHeaderGridLinesVisibility & GridLinesVisibility.Vertical) == GridLinesVisibility.Vertical;
            ShowColumnHeaderHorizontalGridLines = (ColumnHeaderGridLinesVisibility & GridLinesVisibility.Horizontal) == GridLinesVisibility.Horizontal;
            ShowRowHeaderVerticalGridLines = (RowHeaderGridLinesVisibility & GridLinesVisibility.Vertical) == GridLinesVisibility.Vertical;
            ShowRowHeaderHorizontalGridLines = (RowHeaderGridLinesVisibility & GridLinesVisibility.Horizontal) == GridLinesVisibility.Horizontal;
            ShowTopLeftHeaderVerticalGridLines = (TopLeftHeaderGridLinesVisibility & GridLinesVisibility.Vertical) == GridLinesVisibility.Vertical;
            ShowTopLeftHeaderHorizontalGridLines = (TopLeftHeaderGridLinesVisibility & GridLinesVisibility.Horizontal) == GridLinesVisibility.Horizontal;

            // Header line flags affect only the three header areas, so the data cells are not
            // refreshed.
            Refresh(GridCellType.ColumnHeader);
            Refresh(GridCellType.RowHeader);
            Refresh(GridCellType.TopLeft);
        }

        private void UpdateGridLinesVisibility()
        {
            ShowVerticalGridLines = (GridLinesVisibility & GridLinesVisibility.Vertical) == GridLinesVisibility.Vertical;
            ShowHorizontalGridLines = (GridLinesVisibility & GridLinesVisibility.Horizontal) == GridLinesVisibility.Horizontal;
            Refresh(GridCellType.Cell);
        }
        #endregion  // Grid Lines

        internal bool ShowColumnHeaders { get; private set; }
        internal bool ShowRowHeaders { get; private set; }

        private void UpdateHeadersVisibility()
        {
            int initialColumn = 0;
            // The Changing calls are built from the header flags before they are recomputed, and
            // the Changed calls further down from the new ones, so this order lets the cell
            // factory see both states. Moving the recalculation above these calls would report the
            // new flags twice.
            
            ShowColumnHeaders = (HeadersVisibility & GridHeadersVisibility.Column) == GridHeadersVisibility.Column;
            ShowRowHeaders = (HeadersVisibility & GridHeadersVisibility.Row) == GridHeadersVisibility.Row;
            
            // Runs after the cell factory has been told about both rows and columns, so the
            // viewport is rebuilt with the final header flags.
            UpdateViewport();
        }

        internal GridAllowMerging ActualAllowMerging { get; private set; }

        #region ** HeaderGridLinesBrush
        private void UpdateHeaderGridLinesBrush()
        {
            ActualHeaderGridLinesBrush = HeaderGridLinesColor;

            Refresh(GridCellType.TopLeft);
            Refresh(GridCellType.ColumnHeader);
            Refresh(GridCellType.RowHeader);
        }
        #endregion  // HeaderGridLinesBrush

        #region ** GridLinesBrush
        private void UpdateGridLinesBrush()
        {
            ActualGridLinesBrush = GridLinesColor;
            // The freezing lines follow the grid line colour. While ManipulationLayer is null this
            // step does nothing.
            UpdateFrozenLinesBrush();
            Refresh(GridCellType.Cell);
        }
        #endregion

        #region ** Freezing Line Brush
        private void UpdateFrozenLinesBrush()
        {
        }
        #endregion

        #region ** Background

        private void UpdateBackground()
        {
            // A null BackgroundColor leaves the current view background in place rather than
            // clearing it.
            if (BackgroundColor != null)
            {
                this.SetBackgroundColor(BackgroundColor);
            }
        }
        #endregion  // Background

        #region ** ZoomMode
        private void UpdateZoomMode()
        {
            if(ScrollViewer != null)
            {
                // Every value other than Enabled maps to Disabled. While ScrollViewer is null the
                // mode is not applied here.
                ScrollViewer.MaximumZoomScale = (ZoomMode == GridZoomMode.Enabled) ? 4 : 1;
            }
        }
        #endregion

        #region ** IsReadOnly
        protected virtual void OnIsReadOnlyChanged()
        {

        }
        #endregion  // IsReadOnly

        #region ** SelectionMode
        private void OnSelectionModeChanged()
        {
            Select(null, false, false);
        }
        #endregion  // SelectionMode

        #region ** BorderColor and BorderWidth
        private void UpdateBorder()
        {
            // The border settings are skipped while _border is null, but the refresh runs either
            // way.
            if (_border != null)
            {
                _border.BorderColor = BorderColor;
                _border.BorderThickness = ThicknessEx.Create(BorderWidth);
            }
            Refresh();
        }
        #endregion  // BorderColor and BorderWidth



        /// <summary>
        /// Required by IComponent.
        /// </summary>
        public System.ComponentModel.ISite Site { get; set; }

        /// <summary>
        /// Occurs when the GridBase is disposed.
        /// </summary>
        public event System.EventHandler Disposed;

        private bool IsDisposed { get; set; }

        protected override void Dispose(bool disposing)
        {
            // The flag is set before FinalizeUI and the base disposal run.
            IsDisposed = true;
            FinalizeUI();
            base.Dispose(disposing);
            // Raised after base.Dispose, so handlers receive a sender that is already disposed.
            Disposed?.Invoke(this, new System.EventArgs());
        }

        protected virtual void LoadDesignTimeData()
        {

        }

        [Obsolete("Renamed to DefaultColumnHeaderRowHeight")]
        public GridLength DefaultColumnHeadersRowHeight { get; set; }

    }
}
