using System;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Shapes;

namespace C1.UWP.Grid
{
    /// <summary>
    /// Represents a canvas fit exactly the size of content area of grid
    /// to layout freezing/splitter indicators.
    /// </summary>
    internal class GridFreezingLayer : Canvas
    {
        public GridBase Grid { get; private set; }
        /// <summary>
        /// Both separators are Rectangles created in InitializeUI; UpdateColors casts them and
        /// depends on that.
        /// </summary>
        internal FrameworkElement VerticalFreezingSeparator { get; set; }
        internal FrameworkElement HorizontalFreezingSeparator { get; set; }

        internal void InitializeUI(GridBase grid)
        {
            Grid = grid;
            // Lets pointer input pass through this overlay to the cells under it.
            IsHitTestVisible = false;

            VerticalFreezingSeparator = new Rectangle();
            HorizontalFreezingSeparator = new Rectangle();
            Children.Add(VerticalFreezingSeparator);
            Children.Add(HorizontalFreezingSeparator);

            // Must run after Grid is assigned and after both rectangles exist.
            UpdateColors();
        }

        /// <summary>
        /// Call again when the grid's line brush changes; nothing here refreshes the fill
        /// automatically.
        /// </summary>
        internal void UpdateColors()
        {
            (VerticalFreezingSeparator as Rectangle).Fill = Grid.ActualGridLinesBrush;
            (HorizontalFreezingSeparator as Rectangle).Fill = Grid.ActualGridLinesBrush;
        }

        /// <summary>
        /// Provides the behavior for the Arrange pass. Classes can override this method to define their own Arrange pass behavior.
        /// </summary>
        /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
        /// <returns>
        /// The actual size that is used after the element is arranged in layout.
        /// </returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            Layout(finalSize);
            return finalSize;
        }

        private void Layout(Size finalSize)
        {
            double size = 2.0;

            // Frozen counts are clamped to the number of cells actually present, so a line is only
            // drawn when some frozen cells exist.
            int frozenRows = Math.Min(Grid.CellFactory.CellsRowsCount, Grid.FrozenRows);
            int frozenColumns = Math.Min(Grid.CellFactory.CellsColumnsCount, Grid.FrozenColumns);
            // A zero size hides a separator without removing it from Children.
            SetSize(HorizontalFreezingSeparator, frozenRows > 0 ? finalSize.Width : 0.0, frozenRows > 0 ? size : 0.0);
            SetSize(VerticalFreezingSeparator, frozenColumns > 0 ? size : 0.0, frozenColumns > 0 ? finalSize.Height : 0.0);

            // Line positions come from the extent of the top-left header panel's display range,
            // scaled by zoom.
            Size rowHeaderSize = Grid.CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);
            // Each 2-pixel line is offset by half its thickness so it is centred on the boundary:
            // an extent of 100 at zoom 1 places it at 99.
            SetPosition(HorizontalFreezingSeparator, 0, rowHeaderSize.Height * Grid.ZoomScale - size / 2.0);
            SetPosition(VerticalFreezingSeparator, rowHeaderSize.Width * Grid.ZoomScale - size / 2.0, 0);
        }

        private void SetSize(FrameworkElement element, double width, double height)
        {
            element.Width = width;
            element.Height = height;
        }

        private void SetPosition(FrameworkElement element, double left, double top)
        {
            Canvas.SetTop(element, top);
            Canvas.SetLeft(element, left);
        }
    }
}
