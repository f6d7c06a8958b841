/*
 * Draws two thin borders over the grid: one where the frozen rows end and one where the frozen
 * columns end. InitializeUI must run before the first measure pass, because it sets Grid and
 * creates the borders that Layout reads. Each measure pass places the borders from the frozen
 * extent and the zoom. InvalidateLayer forces a new pass, and UpdateColors re-applies the line
 * color.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using C1.Android.Core;

namespace C1.Android.Grid
{
    internal class GridFreezingLayer : FrameLayout
    {
        public GridFreezingLayer(Context context) : base(context)
        {
        }

        public GridBase Grid { get; private set; }

        internal Core.C1Border VerticalFreezingSeparator { get; set; }
        internal Core.C1Border HorizontalFreezingSeparator { get; set; }


        internal void InitializeUI(GridBase grid)
        {
            Grid = grid;

            HorizontalFreezingSeparator = new Core.C1Border(Context);
            VerticalFreezingSeparator = new Core.C1Border(Context);

            VerticalFreezingSeparator.LayoutParameters = new FrameLayout.LayoutParams(0, 0);
            HorizontalFreezingSeparator.LayoutParameters = new FrameLayout.LayoutParams(0, 0);

            // Touches pass through this overlay to the cells beneath it.
            this.SetUserInteractionEnabled(false);

            this.AddChild(VerticalFreezingSeparator);
            this.AddChild(HorizontalFreezingSeparator);

            UpdateColors();
        }

        internal void UpdateColors()
        {
            // FrozenLinesColor is used when it is set; otherwise both separators use the normal
            // grid line color.
            VerticalFreezingSeparator.SetBackground(Grid.FrozenLinesColor ?? Grid.GridLinesColor);
            HorizontalFreezingSeparator.SetBackground(Grid.FrozenLinesColor ?? Grid.GridLinesColor);
        }

        #region Layout

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int widthSize = MeasureSpec.GetSize(widthMeasureSpec);
            int heightSize = MeasureSpec.GetSize(heightMeasureSpec);

            // The separators are placed using the size the parent offers, before the base measure
            // runs.
            Layout(new C1Size(widthSize, heightSize));

            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        private void Layout(C1Size finalSize)
        {
            // Clamping to the cell count means the separator only gets a size when a frozen row
            // actually exists.
            int rowsCount = Math.Min(Grid.CellFactory.CellsRowsCount, Grid.FrozenRows);
            int columnsCount = Math.Min(Grid.CellFactory.CellsColumnsCount, Grid.FrozenColumns);

            var frozenSize = Grid.CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);

            double lineWidth = Grid.GridLinesWidth * Grid.ZoomScale;
            double frozenRowHeight = frozenSize.Height * Grid.ZoomScale - lineWidth / 2;
            double frozenColumnWidth = frozenSize.Width * Grid.ZoomScale - lineWidth / 2;

            // With a count of zero, the separator stays in the layer but is arranged with zero
            // size.
            HorizontalFreezingSeparator.ArrangeInCanvas(new C1Rect(0, frozenRowHeight, rowsCount > 0 ? finalSize.Width : 0, rowsCount > 0 ? lineWidth : 0));
            VerticalFreezingSeparator.ArrangeInCanvas(new C1Rect(frozenColumnWidth, 0, columnsCount > 0 ? lineWidth : 0, columnsCount > 0 ? finalSize.Height : 0));
        }

        #endregion

        internal void InvalidateLayer()
        {
            this.InvalidateMeasure();
        }
    }
}
