/*
 * Draws two separator lines that mark where the frozen rows and frozen columns end. InitializeUI
 * must run first, because it sets Grid and creates both views. UpdateColors paints them with the
 * grid-line brush. LayoutSubviews sizes each line and places it at the top-left header's extent,
 * scaled by the grid's zoom.
 */
using System;
using UIKit;
using CoreGraphics;

using C1.iOS.Core;

namespace C1.iOS.Grid
{
    internal class GridFreezingLayer : C1TransparentView
    {
        public GridBase Grid { get; private set; }

        internal UIView VerticalFreezingSeparator { get; set; }
        internal UIView HorizontalFreezingSeparator { get; set; }

        internal void InitializeUI(GridBase grid)
        {
            Grid = grid;

            VerticalFreezingSeparator = new UIView();
            HorizontalFreezingSeparator = new UIView();

            AddSubviews(VerticalFreezingSeparator, HorizontalFreezingSeparator);

            UpdateColors();
        }

        internal void UpdateColors()
        {
            VerticalFreezingSeparator.SetBackgroundColor(Grid.ActualGridLinesBrush);
            HorizontalFreezingSeparator.SetBackgroundColor(Grid.ActualGridLinesBrush);
        }

        public override void LayoutSubviews()
        {
            UIView.AnimationsEnabled = false;
            Layout(Frame.Size);
            UIView.AnimationsEnabled = true;
        }

        /// <summary>
        /// Line thickness in points, shared by both separators.
        /// </summary>
        private static double Thickness = 2.0f;

        // Measure & arrange.

        private void Layout(CGSize finalSize)
        {
            var t = Thickness;
            // Frozen counts are capped at the factory's cell row and column counts, so freezing
            // more rows than exist still yields a valid count.
            var frozenRows = Math.Min(Grid.CellFactory.CellsRowsCount, Grid.FrozenRows);
            var frozenColumns = Math.Min(Grid.CellFactory.CellsColumnsCount, Grid.FrozenColumns);

            // With nothing frozen on an axis, that separator is given zero size and so is not
            // visible; otherwise it spans the full layer.
            SetSize(HorizontalFreezingSeparator, frozenRows > 0 ? finalSize.Width : 0, frozenRows > 0 ? t : 0);
            SetSize(VerticalFreezingSeparator, frozenColumns > 0 ? t : 0, frozenColumns > 0 ? finalSize.Height : 0);

            CGSize headerSize = Grid.CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);
            // Subtracting half the thickness centres the line on the header edge: a header 40 high
            // at zoom 1.5 puts the 2-point line from 59 to 61.
            SetPosition(HorizontalFreezingSeparator, 0, headerSize.Height * Grid.ZoomScale - t / 2);
            SetPosition(VerticalFreezingSeparator, headerSize.Width * Grid.ZoomScale - t / 2, 0);
        }

        private void SetSize(UIView element, double width, double height)
        {
            element.Frame = new CGRect(element.Frame.Location, new CGSize(width, height));
        }

        private void SetPosition(UIView element, double left, double top)
        {
            element.Frame = new CGRect(new CGPoint(left, top), element.Frame.Size);
        }
    }
}
