/*
 * Lays out a scrolling region made of a frozen top-left corner, a top header, a left header, the
 * main content, two scroll bars and a bottom-right corner border. Measure sizes the headers and
 * bars without limits and takes the frozen band from the larger header extents. Content gets
 * unlimited room on any axis whose scroll bar visibility is Visible or Auto. Arrange repeats the
 * frozen-band logic from the desired sizes, widens the content to fill the remaining space, and
 * writes the frozen and scrolling extents back to ScrollViewer. The bars are placed along the
 * bottom and right edges.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace C1.WPF.Core
{
    /// <summary>
    /// C1ScrollViewer panel.
    /// </summary>
    public class ScrollViewerPanel : Panel
    {
        /// <summary>
        /// Its scroll bar visibility settings decide how content is sized, and ArrangeOverride
        /// writes the computed frozen and scrolling extents back to it.
        /// </summary>
        internal C1ScrollViewer ScrollViewer;

        /// <summary>
        /// Both overrides use every one of these fields without null checks, so all must be
        /// assigned before the first layout pass.
        /// </summary>
        internal ContentPresenter ContentPresenter;
        internal ContentPresenter TopLeftPresenter;
        internal ContentPresenter TopPresenter;
        internal ContentPresenter LeftPresenter;

        internal ScrollViewerScrollBar HorizontalScrollbar;
        internal ScrollViewerScrollBar VerticalScrollBar;
        internal Border BottomRightPresenter;


        /// <summary>
        /// The measurement override.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            // Infinite space lets each header, bar and corner report its natural size, which later
            // sets the frozen band and the scroll bar strips.
            TopLeftPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            TopPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            LeftPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

            HorizontalScrollbar.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            VerticalScrollBar.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            BottomRightPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

            // The frozen band takes the larger piece on each axis. For example, a TopLeft 40 wide
            // and a Left 60 wide give a frozen width of 60.
            var frozenWidth = Math.Max(TopLeftPresenter.DesiredSize.Width, LeftPresenter.DesiredSize.Width);
            var frozenHeight = Math.Max(TopLeftPresenter.DesiredSize.Height, TopPresenter.DesiredSize.Height);

            // When the bar is Visible or Auto, content may grow without bound along that axis.
            // Otherwise it gets the constraint minus the frozen band, floored at 0; for example
            // 300 − 60 gives 240.
            var contentWidth = Math.Max(0, ScrollViewer.HorizontalScrollBarVisibility == ScrollBarVisibility.Visible || ScrollViewer.HorizontalScrollBarVisibility == ScrollBarVisibility.Auto ? double.PositiveInfinity: constraint.Width - frozenWidth);
            var contentHeight = Math.Max(0, ScrollViewer.VerticalScrollBarVisibility == ScrollBarVisibility.Visible || ScrollViewer.VerticalScrollBarVisibility == ScrollBarVisibility.Auto ? double.PositiveInfinity: constraint.Height - frozenHeight);

            ContentPresenter.Measure(new Size(contentWidth, contentHeight));

            // The header row and column are counted too, so a header larger than the content still
            // sets the scrolling extent.
            var scrollingWidth = Math.Max(TopPresenter.DesiredSize.Width, ContentPresenter.DesiredSize.Width);
            var scrollingHeight = Math.Max(LeftPresenter.DesiredSize.Height, ContentPresenter.DesiredSize.Height);
            var requiredWidth = frozenWidth + scrollingWidth;
            var requiredHeight = frozenHeight + scrollingHeight;

            // The result is capped at the constraint. Under an infinite constraint the full
            // required size is returned.
            return new Size(Math.Min(requiredWidth, constraint.Width), Math.Min(requiredHeight, constraint.Height));
        }

        /// <summary>
        /// The arrange override
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // These values are recomputed from the last measure's DesiredSize, so this formula
            // must stay in step with MeasureOverride.
            var frozenWidth = Math.Max(TopLeftPresenter.DesiredSize.Width, LeftPresenter.DesiredSize.Width);
            var frozenHeight = Math.Max(TopLeftPresenter.DesiredSize.Height, TopPresenter.DesiredSize.Height);

            var availableWidth = Math.Max(0, arrangeBounds.Width - frozenWidth);
            var availableHeight = Math.Max(0, arrangeBounds.Height - frozenHeight);


            var width = Math.Max(TopPresenter.DesiredSize.Width, ContentPresenter.DesiredSize.Width);
            var height = Math.Max(LeftPresenter.DesiredSize.Height, ContentPresenter.DesiredSize.Height);

            // Content is at least as large as the space left beside the frozen band. On a
            // scrollable axis it grows to its natural extent: with 240 available, natural 500
            // gives 500 and natural 100 gives 240.
            var contentWidth = Math.Max(availableWidth, (ScrollViewer.HorizontalScrollBarVisibility == ScrollBarVisibility.Visible || ScrollViewer.HorizontalScrollBarVisibility == ScrollBarVisibility.Auto ? width : 0));
            var contentHeight = Math.Max(availableHeight, (ScrollViewer.VerticalScrollBarVisibility == ScrollBarVisibility.Visible || ScrollViewer.VerticalScrollBarVisibility == ScrollBarVisibility.Auto ? height : 0));

            TopLeftPresenter.Arrange(new Rect(0, 0, frozenWidth, frozenHeight));
            TopPresenter.Arrange(new Rect(0, 0, contentWidth, frozenHeight));
            LeftPresenter.Arrange(new Rect(0, 0, frozenWidth, contentHeight));
            ContentPresenter.Arrange(new Rect(0, 0, contentWidth, contentHeight));

            // RenderSize is read after Arrange, so these extents reflect the sizes actually
            // arranged rather than the sizes requested.
            var scrollingWidth = Math.Max(TopPresenter.RenderSize.Width, ContentPresenter.RenderSize.Width);
            var scrollingHeight = Math.Max(LeftPresenter.RenderSize.Height, ContentPresenter.RenderSize.Height);

            ScrollViewer.FrozenWidth = frozenWidth;
            ScrollViewer.FrozenHeight = frozenHeight;
            ScrollViewer.ScrollingWidth = scrollingWidth;
            ScrollViewer.ScrollingHeight = scrollingHeight;

            // The horizontal bar is shortened by the vertical bar's width, and the vertical bar by
            // the horizontal bar's height, so the two never overlap. The corner border fills the
            // square where they meet.
            HorizontalScrollbar.Arrange(new Rect(0, arrangeBounds.Height - HorizontalScrollbar.DesiredSize.Height, Math.Max(0,arrangeBounds.Width - VerticalScrollBar.DesiredSize.Width), HorizontalScrollbar.DesiredSize.Height));
            VerticalScrollBar.Arrange(new Rect(arrangeBounds.Width - VerticalScrollBar.DesiredSize.Width, 0, VerticalScrollBar.DesiredSize.Width, Math.Max(0, arrangeBounds.Height - HorizontalScrollbar.DesiredSize.Height)));
            BottomRightPresenter.Arrange(new Rect(arrangeBounds.Width - VerticalScrollBar.DesiredSize.Width, arrangeBounds.Height - HorizontalScrollbar.DesiredSize.Height, VerticalScrollBar.DesiredSize.Width, HorizontalScrollbar.DesiredSize.Height));

            // The panel claims the whole arrange area, whatever the content size.
            return arrangeBounds;

        }
    }
}
