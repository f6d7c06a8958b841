/*
 * Lays out the column header row of a data grid view, creating and reusing header presenters for
 * only the columns that fit the width. Measuring reads the scroll manager's fill parameters to
 * find the visible column range and prunes presenters outside it. It then measures the indent
 * header, an optional freezing separator and the frozen and scrolling column headers, repeating
 * until the rows panel reports the width filled. Arranging places each header at the leading width
 * plus its column offset, stacks frozen headers above scrolling ones and parks collected
 * presenters past the right edge. The externally set View supplies the scroll manager, model and
 * visible-column list these steps share.
 */
using System; 

namespace C1.WPF.DataGrid
{
    // ReSharper disable RedundantNameQualifier

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using System.Windows.Media;
    using System.Windows.Markup;
    using System.Windows.Controls.Primitives;
    // ReSharper restore RedundantNameQualifier
    
    /// <summary>
    /// DataGridColumnsHeaderPanel is a parent container for all DataGridColumnHeaderPresenter objects.
    /// </summary>    
    public class DataGridColumnsHeaderPanel : RecyclingPanel
    {
        // ReSharper disable once InconsistentNaming
        private System.Windows.Automation.Peers.AutomationPeer _peer;

        /// <summary>
        /// Hooks SizeChanged so the clip rectangle follows the panel's size.
        /// </summary>
        public DataGridColumnsHeaderPanel()
        {
            SetCustomDefaultValues();
        }

        private void SetCustomDefaultValues()
        {
            SizeChanged += OnSizeChanged;
        }

        /// <summary>
        /// The peer comes from the grid's factory and is cached; if the factory yields null, the
        /// base peer is returned and the factory is tried again on the next call.
        /// </summary>
        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            if (_peer == null)
                _peer = C1DataGrid.AutomationPeerFactory.CreateAutomationPeer(this, typeof (DataGridColumnsHeaderPanel), "DataGridColumnsHeaderPanel");
            return _peer ?? base.OnCreateAutomationPeer();
        }

        /// <summary>
        /// Set from outside. Model and both layout overrides check it for null; the other members
        /// dereference it directly.
        /// </summary>
        internal DataGridView View { get; set; }

        /// <summary>
        /// Gets C1DataGrid which contains the panel.
        /// </summary>
        public C1DataGrid DataGrid
        {
            get
            {
                return View.DataGrid;
            }
        }

        internal DataGridModel Model
        {
            get
            {
                return View == null ? null : View.Model;
            }
        }


        internal DataGridVisibleItems<DataGridColumn> VisibleColumns
        {
            get
            {
                // ReSharper disable once JoinNullCheckWithUsage
                return View.Viewport.VisibleColumns;
            }
        }

        /// <summary>
        /// Gets DataGridRowsPanel that panel is bound to.
        /// </summary>
        public DataGridRowsPanel Panel
        {
            get { return View.RowsPanel; }
        }
        

        // ReSharper disable once InconsistentNaming
        private DataGridVerticalFreezingSeparatorPresenter _verticalFreezingSeparatorPresenter;
        /// <summary>
        /// Created lazily in MeasureOverride, kept across passes, and set back to null by Clear.
        /// </summary>
        private DataGridColumnHeaderPresenter _indentColumnHeaderPresenter;


        // ReSharper disable once InconsistentNaming
        public static readonly DependencyProperty ClipTopMarginProperty = DependencyProperty.Register(
            "ClipTopMargin", typeof(double), typeof(DataGridColumnsHeaderPanel), new PropertyMetadata(0.0));

        // ReSharper disable once InconsistentNaming
        public static readonly DependencyProperty ClipBottomMarginProperty = DependencyProperty.Register(
            "ClipBottomMargin", typeof(double), typeof(DataGridColumnsHeaderPanel), new PropertyMetadata(0.0));

        /// <summary>
        /// Supplies the anchor column index, its pixel offset and the fill direction that the
        /// measure pass starts from.
        /// </summary>
        private FillParameters ValidFillParameters { get {return View.ScrollManager.ValidFillParameters;} }

        /// <summary>
        /// Gets or sets top offset which should be clip out. Used internally for InflateContent mode for column headers animation.
        /// </summary>
        public double ClipTopMargin
        {
            get { return (double)GetValue(ClipTopMarginProperty); }
            set { SetValue(ClipTopMarginProperty, value); }
        }

        /// <summary>
        /// Gets or sets bottom offset which should be clip out. Used internally for InflateContent mode for column headers animation.
        /// </summary>
        public double ClipBottomMargin
        {
            get { return (double)GetValue(ClipBottomMarginProperty); }
            set { SetValue(ClipBottomMarginProperty, value); }
        }

        /// <summary>
        /// Example: height 30 with top margin 5 and bottom margin 3 gives a clip at y 5 with height
        /// 22. Math.Max keeps the height at zero when the margins exceed the panel height. The clip
        /// is rebuilt from the margins' current values only here.
        /// </summary>
        void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var size = e.NewSize;
            // The clip cuts the clip margins off the top and bottom of the panel, so content
            // within those margins is hidden.
            Clip = new RectangleGeometry { Rect = new Rect(0, ClipTopMargin, size.Width, Math.Max(0, size.Height - ClipTopMargin - ClipBottomMargin)) };
        }

        /// <summary>
        /// Dropping these references makes the next measure pass create both presenters again and
        /// add them to Children.
        /// </summary>
        internal override void Clear()
        {
            base.Clear();
            _verticalFreezingSeparatorPresenter = null;
            _indentColumnHeaderPresenter = null;
        }

        /// <summary>
        /// Re-measures only headers bound to the given column, then the panel itself so the row's
        /// total width is recomputed.
        /// </summary>
        internal void InvalidateColumnMeasure(ViewColumn viewColumn)
        {
            foreach (var presenter in Children.OfType<DataGridColumnHeaderPresenter>())
            {
                if( presenter.ViewColumn == viewColumn)
                {
                    presenter.InvalidateMeasure();
                }
            }

            InvalidateMeasure();
        }

        /// <summary>
        /// Unlike InvalidateColumnMeasure, the panel itself is not invalidated, because widths are
        /// unchanged.
        /// </summary>
        internal void InvalidateColumnArrange(ViewColumn viewColumn)
        {
            foreach (var presenter in Children.OfType<DataGridColumnHeaderPresenter>())
            {
                if (presenter.ViewColumn == viewColumn)
                {
                    presenter.InvalidateArrange();
                }
            }
        }


        protected override Size MeasureOverride(Size availableSize)
        {
            if (View == null)
            {
                return new Size();
            }
            // Only the width is taken from the constraint; the scroll manager keeps its stored
            // height.
            View.ScrollManager.AvailableSize = new Size(availableSize.Width, View.ScrollManager.AvailableSize.Height);

            double constraintHeight;
            double totalContentWidth;
            double left;
            double right;

            // Each pass resets the running width and re-reads the fill parameters. The loop ends
            // once the rows panel accepts the accumulated width as filling its viewport.
            do
            {

            constraintHeight = availableSize.Height;
            totalContentWidth = 0;

            var fp = ValidFillParameters;
            // The running x starts at the anchor column's offset, so a partly scrolled anchor
            // column counts from its visible edge.
            left = fp.ColumnOffset;

            // With infinite width there is no range to compute, so no early pruning happens.
            if (!double.IsInfinity(availableSize.Width))
            {
                // Only the width not taken by frozen columns scrolls; it is clamped at zero for
                // very narrow panels.
                var availableScrollWidth = Math.Max(0, availableSize.Width - View.GetMinFrozenWidth());

                var filledParameters = ValidFillParameters;

                int firstVisibleColumnIndex;
                int lastVisibleColumnIndex;

                // Filling rightward, the anchor is the first visible column. Example: anchor at
                // scroll position 300 with offset 20 and 500 px of scroll width puts the left edge
                // at 280, and the last visible column is the one at 780.
                if (filledParameters.HorizontalDirection == FillDirection.Left)
                {
                    var leftScrollPosition = View.ScrollManager.GetScrollPositionFromColumnDisplayIndex(filledParameters.ColumnIndex) - filledParameters.ColumnOffset;
                    firstVisibleColumnIndex = filledParameters.ColumnIndex;
                    lastVisibleColumnIndex = View.ScrollManager.GetColumnDisplayIndexFromScrollPosition(leftScrollPosition + availableScrollWidth, out right);
                }
                else
                {
                    // Filling leftward, the anchor is the last visible column. The right edge is
                    // the next column's start plus the offset, and the first visible column is
                    // found one scroll width before it.
                    var rightScrollPosition = View.ScrollManager.GetScrollPositionFromColumnDisplayIndex(filledParameters.ColumnIndex + 1) + filledParameters.ColumnOffset;
                    lastVisibleColumnIndex = filledParameters.ColumnIndex;
                    firstVisibleColumnIndex = View.ScrollManager.GetColumnDisplayIndexFromScrollPosition(rightScrollPosition - availableScrollWidth, out right);
                }

                // Presenters outside the range are recycled before new ones are materialized.
                // Collected presenters are not measured yet.
                RemoveUnusedChildren(firstVisibleColumnIndex, lastVisibleColumnIndex, false);
            }

            // The visible-column list is rebuilt from scratch on every pass.
            VisibleColumns.ClearVisibleItems();

            if (_indentColumnHeaderPresenter == null)
            {
                _indentColumnHeaderPresenter = ViewColumn.CreateIndentColumnHeaderPresenter(DataGrid);
                Children.Add(_indentColumnHeaderPresenter);
            }
            // The indent header is shown on every pass and measured at the leading column's width.
            Show(_indentColumnHeaderPresenter);

            var leadingColumnWidth = View.GetRenderLeadingColumnWidth();
            _indentColumnHeaderPresenter.Measure(new Size(leadingColumnWidth, double.PositiveInfinity));

            left += leadingColumnWidth;

            //Note: Measure separators and frozen columns
            if (View.DataGrid.ShowLeftFreezingSeparator)
            {
                // The separator is created once, shown and measured at the model's width, which
                // also moves the running x. When turned off it is hidden, not removed, so it can
                // be reused.
                if (_verticalFreezingSeparatorPresenter == null)
                {
                    _verticalFreezingSeparatorPresenter = View.CreateVerticalFreezingSeparatorPresenter();
                    Children.Add(_verticalFreezingSeparatorPresenter);
                }
                Show(_verticalFreezingSeparatorPresenter);
                _verticalFreezingSeparatorPresenter.Measure(new Size(View.Model.VerticalFreezingSeparatorWidth, double.PositiveInfinity));
                left += View.Model.VerticalFreezingSeparatorWidth;
            }
            else if (_verticalFreezingSeparatorPresenter != null)
            {
                Hide(_verticalFreezingSeparatorPresenter);
            }

           
            // Frozen columns and scrolling columns from the anchor in the fill direction are each
            // recorded as visible before being measured.
            foreach (var viewColumn in View.GetFrozenAndScrollingColumns(ValidFillParameters.ColumnIndex, ValidFillParameters.HorizontalDirection))
            {
                VisibleColumns.AddVisibleItem(viewColumn.Column);

                //this call materialize presenter:

                var presenter = viewColumn.GetHeaderPresenter(true);
                if( presenter != null)
                {
                    // Measured at the column's measure width. DesiredWidth only ever grows, so it
                    // keeps the widest header seen.
                    presenter.Measure( new Size(viewColumn.MeasureWidth, availableSize.Height));
                    viewColumn.DesiredWidth = Math.Max(viewColumn.DesiredWidth, presenter.DesiredSize.Width);
                }

                // Advancing by the minimum render width stops the loop as soon as the available
                // width is reached.
                left += viewColumn.MinRenderWidth;

                if (left >= availableSize.Width)
                {
                    break;
                }
            }

            } while (!Panel.CheckViewPortIsFullHorizontally(left));

            // A final prune uses the range actually filled. This time collected presenters are
            // measured to zero size.
            RemoveUnusedChildren(VisibleColumns.FirstVisibleItem, VisibleColumns.LastVisibleItem, true);
            // Example: with 800 available, a running x of 950 reports 800, while 600 reports 600.
            // The height reported is the full constraint height.
            totalContentWidth = Math.Min(availableSize.Width , left);  

            return new Size(totalContentWidth, constraintHeight);
        }

        private void RemoveUnusedChildren(int firstVisibleColumnIndex, int lastVisibleColumnIndex, bool measureCollectedChildren)
        {
            // Walks a snapshot of the children, so the children collection can change during the
            // loop.
            foreach (var child in new List<UIElement>(Children.GetTypedUIElementCollectionWrapper()))
            {
                var presenter = child as DataGridColumnHeaderPresenter;

                if (presenter == null)
                {
                    continue;
                }

                if (!presenter.IsCollected)
                {
                    var remove = false;

                    var column = presenter.ViewColumn;
                    if (column != null)
                    {
                        var vc = column;
                        var i = vc.ColumnDisplayIndex;

                        // Example: with visible range 4 to 9, a non-frozen column at index 2 is
                        // removed and a frozen one is kept. A collapsed column is removed even
                        // inside the range. Presenters with no view column, such as the indent
                        // header, are never removed.
                        if (((i < firstVisibleColumnIndex || i > lastVisibleColumnIndex) && !vc.Column.IsFrozen)
                            || vc.Column.Visibility == Visibility.Collapsed)
                        {
                            remove = true;
                        }
                    }

                    if (remove)
                    {
                        RemoveChild(presenter);
                    }
                }
                else if (measureCollectedChildren)
                {
                    presenter.Measure(new Size(0, 0));
                }
            }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (View == null)
            {
                return finalSize;
            }

            // Only the width is updated; the stored viewport height is kept.
            View.ScrollManager.Viewport = new Size(finalSize.Width, View.ScrollManager.Viewport.Height);

            // Column widths and the horizontal offset are recalculated before the scroll manager's
            // widths and extent are read below.
            Panel.RecalculateColumnsWidths();

            Panel.UpdateHorizontalOffset();

            var leadingColumnWidth = View.GetRenderLeadingColumnWidth();

            // render width of content model of all columns
            var totalColumnContentWidth = leadingColumnWidth + View.ScrollManager.FrozenLeftWidth +
                                          View.ScrollManager.FrozenRightWidth +
                                          View.Model.VerticalFreezingSeparatorWidth + View.ScrollManager.ExtentWidth;

            // Capping at the final width keeps the right frozen area inside the panel when content
            // is wider.
            totalColumnContentWidth = Math.Min(finalSize.Width, totalColumnContentWidth);

            // Example: leading 20, frozen-left 100 and separator 2 put the separator at x 120 and
            // the scrolling range from 122. With 800 total and 50 frozen-right, the range ends at
            // 750.
            var fixedColumnsLeft = View.ScrollManager.FrozenLeftWidth + leadingColumnWidth;
            var visibleRangeLeftX = fixedColumnsLeft + View.Model.VerticalFreezingSeparatorWidth;
            var visibleRangeRightX = totalColumnContentWidth - View.ScrollManager.FrozenRightWidth;

            foreach (var child in Children)
            {
                var hp = child as DataGridColumnHeaderPresenter;
                if (hp != null)
                {
                    if (!hp.IsCollected)
                    {
                        var viewColumn = hp.ViewColumn;
                        if (viewColumn != null)
                        {
                            // X positions are column offsets measured after the leading indent
                            // area.
                            var left = leadingColumnWidth + viewColumn.Offset;
                            var width = viewColumn.RenderWidth;
                            if (viewColumn.Column.IsFrozen)
                            {
                                // Frozen headers stay unclipped and on top of every scrolling
                                // header.
                                System.Windows.Controls.Panel.SetZIndex(hp, 1000);

                                hp.Clip = null;
                            }
                            else
                            {
                                // Z-order falls with distance from the first visible column,
                                // giving 999, then 998, and so on, so earlier headers draw over
                                // later ones. Scrolling headers are clipped against the range
                                // between the frozen areas.
                                System.Windows.Controls.Panel.SetZIndex(hp, 999 - (viewColumn.Column.DisplayIndex - VisibleColumns.FirstVisibleItem));
                                ClipPresenterVertically(hp, width, finalSize.Height, visibleRangeLeftX, visibleRangeRightX, left);
                            }
                            hp.Arrange(new Rect(left, 0, width, finalSize.Height));
                        }
                        else
                        {
                            // A header presenter with no view column, such as the indent header,
                            // fills the leading area at x 0.
                            hp.Arrange(new Rect(0, 0, leadingColumnWidth, finalSize.Height));
                        }
                    }
                    else
                    {
                        // Collected presenters are arranged starting at the panel's right edge,
                        // outside its clip, with width 100, so they stay out of view.
                        hp.Arrange(new Rect(finalSize.Width, 0, 100, finalSize.Height));
                    }
                }

                var separator = child as DataGridVerticalFreezingSeparatorPresenter;

                if (separator != null)
                {
                    // The separator sits right after the leading area and the left frozen columns.
                    separator.Arrange(new Rect(fixedColumnsLeft, 0, View.Model.VerticalFreezingSeparatorWidth,
                                               finalSize.Height));
                }
            }
            return finalSize;
        }
    }
}
