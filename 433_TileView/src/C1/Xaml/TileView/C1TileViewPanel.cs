/*
 * Lays out the tiles of the owning C1TileView in one of two modes. With no maximized item, tiles
 * fill a grid of computed rows and columns. With a maximized item, the other tiles form a strip
 * along one edge beside the MaxItemBorder that holds the maximized item. MeasureOverride realizes
 * containers only for the visible range of ranks and drops every other child. It also sets
 * CalculatedDock, ComputedRows, ComputedColumns and _firstVisibleItemRank, which ArrangeOverride
 * reads, so arrange depends on a completed measure. Header-drag handlers reorder tiles through
 * Ranking.VirtualMove and force a new measure, and ArrangeOverride then animates each moved tile
 * from its LastFinalRect to its new rect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Data;

namespace C1.Xaml.TileView
{
    /// <summary>
    /// The panel keeps a ScrollBar as its first child and reports scroll position as a rank, not
    /// pixels. Scroll events only update Offset and invalidate measure; all placement happens in
    /// the layout overrides.
    /// </summary>
    public sealed class C1TileViewPanel : C1ListViewerPanel
    {
        /// <summary>
        /// Grid column count. It comes from the owner's Columns or is derived in MeasureOverride,
        /// and stays zero until a measure runs with at least one item. ArrangeOverride divides by
        /// it in grid mode.
        /// </summary>
        private int ComputedColumns;

        /// <summary>
        /// Grid row count, derived like ComputedColumns. It is used to snap the first rank to a
        /// column start in horizontal layouts and to size cells.
        /// </summary>
        private int ComputedRows;

        /// <summary>
        /// The owner's MinimizedItemsPosition for the current measure. When no item is maximized,
        /// Left becomes Top and Right becomes Bottom. ArrangeOverride reads it for the layout axis
        /// and for which side the scroll bar and strip go on.
        /// </summary>
        Dock CalculatedDock;

        /// <summary>
        /// First rank requested through SetOffset. MeasureOverride clamps it to the last item index
        /// and, in grid mode, rounds it down to the start of a row or column.
        /// </summary>
        private int Offset;

        /// <summary>
        /// Identifies the Orientation dependency property.
        /// </summary>
        /// <returns>
        /// The identifier for the <see cref="P:C1.Xaml.TileView.C1TileViewPanel.Orientation" /> dependency property.
        /// </returns>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(C1TileViewPanel), new PropertyMetadata(Orientation.Horizontal));

        public Orientation Orientation
        {
            get
            {
                return (Orientation)this.GetValue(OrientationProperty);
            }
            set
            {
                this.SetValue(OrientationProperty, value);
            }
        }

        /// <summary>
        /// Number of rank slots the viewport holds. In grid mode this is Rows times Columns. In
        /// maximized mode it is the number of visible strip tiles, not counting the maximized one.
        /// It feeds the scroll bar's ViewportSize and LargeChange, and lets SetOffset reset to zero
        /// when everything fits.
        /// </summary>
        private int ViewportSize;

        /// <summary>
        /// Rank of the first realized tile. It becomes the scroll bar Value and is the base that
        /// OnScroll steps from. ArrangeOverride subtracts it to get each tile's grid row and
        /// column.
        /// </summary>
        private int _firstVisibleItemRank = 0;

        /// <summary>
        /// Inserted at child index 0 during measure. ArrangeOverride starts its tile loop at index
        /// 1 because of that.
        /// </summary>
        ScrollBar scrollBar;

        /// <summary>
        /// True between the Loaded and Unloaded events. ArrangeOverride re-triggers measure on a
        /// viewport change only while this is set.
        /// </summary>
        bool _winRtLoaded;

        /// <summary>
        /// When set, the next measure raises the snap-point change events once and then clears it.
        /// </summary>
        bool _firstMeasure;

        /// <summary>
        /// Viewport extent along the layout axis, recorded by MeasureOverride. ArrangeOverride
        /// compares it with the current extent to detect that the measure is stale.
        /// </summary>
        double _lastVPH;

        /// <summary>
        /// Both axes report false, so snap positions are described only by GetIrregularSnapPoints.
        /// </summary>
        public bool AreHorizontalSnapPointsRegular
        {
            get { return false; }
        }

        public bool AreVerticalSnapPointsRegular
        {
            get { return false; }
        }

        /// <summary>
        /// Only the vertical orientation yields points; a horizontal request gets an empty array.
        /// One point is produced per child beyond the first, so a panel with one or no children
        /// also gets an empty array.
        /// </summary>
        public IReadOnlyList<float> GetIrregularSnapPoints(Orientation orientation, SnapPointsAlignment alignment)
        {
            if (orientation == Orientation.Horizontal) return new float[0];
            int c = Children.Count - 1;
            if (c <= 0) return new float[0];

            float[] nearSnapPoints = new float[c];
            float[] farSnapPoints = new float[c];
            float[] centerSnapPoints = new float[c];

            // Fixed spacing of 50 units between successive points.
            float multiplier = 50f;

            var tileview = (C1TileView)C1ItemsControl.GetItemsOwner(this);

            // Example with 4 children: c = 3, near = [-h, 50, 100], where h is the owner's
            // ScrollViewer HorizontalOffset. Far adds 50 to each near point, giving [50 - h, 100,
            // 150], and center adds another 50, giving [100 - h, 150, 200].
            for (int i = 0; i < c; i++)
            {
                if (i == 0)
                    nearSnapPoints[i] = -(float)tileview.ScrollViewer.HorizontalOffset;
                else
                    nearSnapPoints[i] = i * multiplier;
                farSnapPoints[i] = nearSnapPoints[i] + multiplier;
                centerSnapPoints[i] = farSnapPoints[i] + multiplier;
            }

            // Near returns the near array, Center returns the far array, and any other alignment
            // returns the center array.
            switch (alignment)
            {
                case SnapPointsAlignment.Near:
                    return nearSnapPoints;
                case SnapPointsAlignment.Center:
                    return farSnapPoints;
                default:
                    return centerSnapPoints;
            }
        }

        /// <summary>
        /// Returns an interval of 1 with zero offset, whatever orientation and alignment are asked
        /// for.
        /// </summary>
        public float GetRegularSnapPoints(Orientation orientation, SnapPointsAlignment alignment, out float offset)
        {
            offset = 0.0f;
            return 1.0f;
        }

        public event EventHandler<object> HorizontalSnapPointsChanged;

        public event EventHandler<object> VerticalSnapPointsChanged;

        /// <summary>
        /// Vector-changed handler with the IObservableVector signature; any change to the vector
        /// re-raises both snap-point events.
        /// </summary>
        void items_changed(IObservableVector<object> sender, IVectorChangedEventArgs @event)
        {
            OnItemsChanged();
        }

        void OnItemsChanged()
        {
            OnSnapPointsChanged();
        }

        /// <summary>
        /// Raises the vertical event first, then the horizontal one, each with a fresh
        /// RoutedEventArgs. An event with no subscribers is skipped by the null check.
        /// </summary>
        void OnSnapPointsChanged()
        {
            if (VerticalSnapPointsChanged != null)
                VerticalSnapPointsChanged(this, new RoutedEventArgs());

            if (HorizontalSnapPointsChanged != null)
                HorizontalSnapPointsChanged(this, new RoutedEventArgs());
        }

        /// <summary>
        /// Follows the dock set by the last measure, including the Left/Right to Top/Bottom remap
        /// in grid mode.
        /// </summary>
        internal Orientation GetOrientation()
        {
            return CalculatedDock.GetOrientation();
        }
        /// <summary>
        /// Re-exposes the base removal as internal so other types in this assembly can remove
        /// realized children.
        /// </summary>
        internal new void RemoveInternalChildRange(int index, int range)
        {
            base.RemoveInternalChildRange(index, range);
        }
        /// <summary>
        /// Realizes one container for an item index. The generator is positioned at the index, and
        /// one container is generated and cast to C1TileViewItem. The container is added as a child
        /// when it is new or not already present, which keeps repeated calls for the same index
        /// during one measure from adding duplicates. It is prepared only while its isPrepared flag
        /// is false.
        /// </summary>
        C1TileViewItem Generate(int index)
        {
            GeneratorPosition position = ItemContainerGenerator.GeneratorPositionFromIndex(index);
            ItemContainerGenerator.StartAt(position, GeneratorDirection.Forward, true);
            C1TileViewItem container;
            bool flag;
            container = (C1TileViewItem)ItemContainerGenerator.GenerateNext(out flag);
            if (flag || !Children.Contains(container))
                AddInternalChild(container);
            if (!container.isPrepared)
                ItemContainerGenerator.PrepareItemContainer(container);
            return container;
        }

        /// <summary>
        /// Measures in four stages: resolve the dock and viewport size, set up the scroll bar, pick
        /// the visible rank range for grid or strip mode and measure those tiles, then prune
        /// children and set the scroll range. The returned size is the whole scrollable extent, so
        /// the owner's ScrollViewer can scroll over it.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            var _tileView = GetItemsOwner();
            // Registers this panel on the owner so owner code and the drag handlers can reach it
            // through Panel.
            _tileView.Panel = this;
            ScrollViewer sv = _tileView.ScrollViewer;
            CalculatedDock = _tileView.MinimizedItemsPosition;
            // Taken before the Left/Right remap below. Later code that uses this local follows the
            // original dock, while code that calls CalculatedDock.GetOrientation() follows the
            // remapped one.
            Orientation orientation = CalculatedDock.GetOrientation();

            // Raises the snap-point change events on the first measure only.
            if (_firstMeasure)
            {
                _firstMeasure = false;
                this.OnItemsChanged();
            }
            if (_tileView.MaximizedItem == null)
            {
                if (CalculatedDock == Dock.Left)
                    CalculatedDock = Dock.Top;
                else if (CalculatedDock == Dock.Right)
                    CalculatedDock = Dock.Bottom;
            }

            // Stored so ArrangeOverride can tell whether the viewport has resized since this
            // measure.
            _lastVPH = CalculatedDock.GetOrientation() == Orientation.Vertical ? _tileView.ScrollViewer.ViewportHeight : _tileView.ScrollViewer.ViewportWidth;

            // The size offered by the parent is replaced by the ScrollViewer's viewport, so tiles
            // are sized to the visible area rather than to the scrollable extent.
            if (CalculatedDock.GetOrientation() == Orientation.Vertical)
            {
                availableSize.Height = _lastVPH;
                availableSize.Width = _tileView.ScrollViewer.ViewportWidth;
            }
            else
            {
                availableSize.Width = _lastVPH;
                availableSize.Height = _tileView.ScrollViewer.ViewportHeight;
            }

            // The scroll bar's style and brushes are bound to the owner's matching properties on
            // every measure.
            scrollBar.SetBinding(ScrollBar.StyleProperty,
                new Binding().From(_tileView, x => x.ScrollBarStyle));

            scrollBar.SetBinding(ScrollBar.BackgroundProperty,
                new Binding().From(_tileView, x => x.Background));

            scrollBar.SetBinding(ScrollBar.ForegroundProperty,
                new Binding().From(_tileView, x => x.Foreground));

            scrollBar.SetBinding(ScrollBar.BorderBrushProperty,
                new Binding().From(_tileView, x => x.BorderBrush));

            scrollBar.SetBinding(ClearStyleExtensions.MouseOverBrushProperty,
                new Binding().From(_tileView, x => x.MouseOverBrush));

            scrollBar.SetBinding(ClearStyleExtensions.PressedBrushProperty,
                new Binding().From(_tileView, x => x.PressedBrush));



            // The scroll bar is added once, collapsed, at index 0. The pruning loop and
            // ArrangeOverride both depend on that position.
            if (!Children.Contains(scrollBar))
            {
                scrollBar.Visibility = Visibility.Collapsed;
                Children.Insert(0, scrollBar);
            }
            // The scroll bar runs across the layout axis, opposite to CalculatedDock's
            // orientation.
            scrollBar.Orientation = CalculatedDock.GetOrientation().Opposite();

            bool visible = false;

            if (_tileView.ScrollBarVisibility == ScrollBarVisibility.Visible) visible = true;
            if (_tileView.ScrollBarVisibility == ScrollBarVisibility.Auto && Offset > 0) visible = true;

            // With no items, the first rank is reset and ViewportSize becomes zero further down.
            if (_tileView.Items.Count == 0)
            {
                if (_tileView.ScrollBarVisibility == ScrollBarVisibility.Auto) visible = false;
                _firstVisibleItemRank = 0;
            }
            else
            {
                ComputedColumns = _tileView.Columns;
                ComputedRows = _tileView.Rows;

                // With neither Rows nor Columns set, the grid is made near-square. For 10 items:
                // floor(sqrt 10) = 3 gives 3x3; 9 < 10, so rows become 4; 12 >= 10, so columns
                // stay 3, giving 4 rows by 3 columns. For 7 items: 2x2, then rows 3, then 6 < 7,
                // so columns 3.
                if ((ComputedRows <= 0) && (ComputedColumns <= 0))
                {
                    ComputedRows = (int)(Math.Sqrt(_tileView.Items.Count));
                    ComputedColumns = ComputedRows;
                    if (ComputedRows * ComputedColumns < _tileView.Items.Count)
                        ComputedRows++;
                    if (ComputedRows * ComputedColumns < _tileView.Items.Count)
                        ComputedColumns++;
                }
                else if ((ComputedRows <= 0) && (0 < ComputedColumns))
                    ComputedRows = (_tileView.Items.Count + (ComputedColumns - 1)) / ComputedColumns;
                else if ((0 < ComputedRows) && (ComputedColumns <= 0))
                    ComputedColumns = (_tileView.Items.Count + (ComputedRows - 1)) / ComputedRows;


                // The requested offset is clamped to the last item index. For example, Offset 12
                // with 10 items becomes 9.
                _firstVisibleItemRank = Offset;
                if (_firstVisibleItemRank >= _tileView.Items.Count)
                    _firstVisibleItemRank = _tileView.Items.Count - 1;
                 // rounding to correct position in scrollviewer
                if (_tileView.MaximizedItem == null)
                {
                    // Rounds down to the start of a row (vertical) or column (horizontal). With 3
                    // columns, rank 7 becomes 6.
                    if (orientation == Orientation.Vertical)
                        _firstVisibleItemRank = (_firstVisibleItemRank / ComputedColumns) * ComputedColumns;
                    else
                        _firstVisibleItemRank = (_firstVisibleItemRank / ComputedRows) * ComputedRows;
                }
                  
            }

            var maximumChildCanvasSize = new Size();

            double maximumChildSizeInLayoutDirection = 0;

            int lastVisibleItemRank = 0;

            double totalScrollableLength = 0;

            if (_tileView.Items.Count == 0)
            {
                ViewportSize = 0;
            }
            else if (_tileView.MaximizedItem == null)
            {
                // In grid mode one viewport holds every cell. The first rank is recomputed just
                // below from the ScrollViewer offset, replacing the value derived from Offset.
                ViewportSize = ComputedRows * ComputedColumns;

                if (orientation == Orientation.Vertical)
                {
                    // The scroll offset as a fraction of one viewport, times the cells per
                    // viewport, then snapped to a row start. Example: viewport height 400, offset
                    // 200, 4x3 grid: 200 / 400 * 12 = 6, and 6 / 3 * 3 = 6. A zero viewport gives
                    // rank 0.
                    _firstVisibleItemRank = sv.ViewportHeight == 0 ? 0 : (int)Math.Round(sv.VerticalOffset / sv.ViewportHeight * ViewportSize);
                    _firstVisibleItemRank = (_firstVisibleItemRank / ComputedColumns) * ComputedColumns;
                }
                else
                {
                    _firstVisibleItemRank = sv.ViewportWidth == 0 ? 0 : (int)Math.Round(sv.HorizontalOffset / sv.ViewportWidth * ViewportSize);
                    _firstVisibleItemRank = (_firstVisibleItemRank / ComputedRows) * ComputedRows;
                }

                if (_firstVisibleItemRank < 0) _firstVisibleItemRank = 0;

                // The last rank is at most one viewport past the first, and never past the last
                // item.
                lastVisibleItemRank = _firstVisibleItemRank + ViewportSize - 1;
                if (lastVisibleItemRank >= _tileView.Items.Count)
                    lastVisibleItemRank = _tileView.Items.Count - 1;

                visible = false;

                // In Auto mode the scroll bar is wanted only when there are more items than cells.
                if (_tileView.ScrollBarVisibility == ScrollBarVisibility.Auto)
                {
                    visible = _tileView.Items.Count > ViewportSize;
                }

                // Measuring with an empty size gives the scroll bar a zero DesiredSize, so the
                // tile cells below subtract nothing for it.
                if (visible)
                {
                    scrollBar.Measure(availableSize);
                }
                else
                {
                    scrollBar.Measure(new Size());
                }

                // Each visible rank is converted to an item index through Ranking, realized, and
                // measured at one floored cell. Example: width 600, scroll bar 20, 3 columns gives
                // floor(580 / 3) = 193 per cell.
                for (int i = _firstVisibleItemRank; i <= lastVisibleItemRank; i++)
                {
                    C1TileViewItem item = Generate(_tileView.Ranking.IndexFromRank(i));
                    if (orientation == Orientation.Vertical)
                        item.Measure(new Size(Math.Floor((availableSize.Width - scrollBar.DesiredSize.Width) / ComputedColumns), Math.Floor(availableSize.Height / ComputedRows)));
                    else
                        item.Measure(new Size((Math.Floor(availableSize.Width / ComputedColumns)), Math.Floor((availableSize.Height - scrollBar.DesiredSize.Height) / ComputedRows)));
                }
            }
            else
            {
                // Strip mode. tooLong records that the forward pass reached the end of the list,
                // so the backward pass below must fill space with tiles before the first rank.
                bool tooLong = false;
                int maxItemRank = _tileView.Ranking.RankFromIndex(_tileView.MaximizedIndex);

                // When the maximized item ranks before the first visible rank, the first rank
                // moves up by one, unless it is already the last index.
                if (maxItemRank < _firstVisibleItemRank && _firstVisibleItemRank != _tileView.Items.Count - 1)
                    _firstVisibleItemRank++;

                // Forward pass: each strip tile is measured unconstrained, and its length along
                // the axis is added to a running total. The maximized rank is skipped.
                for (int i = _firstVisibleItemRank; i < _tileView.Items.Count; i++)
                {
                    if (i == maxItemRank)
                    {
                        // If the maximized item is the last rank, the strip ends at the rank
                        // before it and the backward fill is requested.
                        if (i == _tileView.Items.Count - 1)
                        {
                            lastVisibleItemRank = i - 1;
                            tooLong = true;
                        }
                    }
                    else
                    {
                        C1TileViewItem item = Generate(_tileView.Ranking.IndexFromRank(i));

                        item.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

                        if (orientation == Orientation.Vertical)
                            totalScrollableLength += item.DesiredSize.Height;

                        else
                            totalScrollableLength += item.DesiredSize.Width;

                        // The owner's _maxLength is filled from the available extent only while it
                        // is zero, so the first strip measure fixes the limit used by later ones.
                        if (_tileView._maxLength == 0.0)
                        {
                            if (orientation == Orientation.Vertical)
                                _tileView._maxLength = availableSize.Height;
                            else
                                _tileView._maxLength = availableSize.Width;
                        }

                        // The tile whose length pushes the total past the limit is still included
                        // as the last visible one, so a partly shown tile is realized.
                        if (totalScrollableLength > _tileView._maxLength)
                        {
                            if (lastVisibleItemRank == maxItemRank)
                                lastVisibleItemRank = maxItemRank - 1;

                            lastVisibleItemRank = i;

                            if (lastVisibleItemRank < 0)
                                lastVisibleItemRank = 0;
                            break;
                        }

                        // Reaching the final rank, or the second-to-last when the maximized item
                        // is last, means everything from the first rank fits, so the pass stops
                        // and asks for a backward fill.
                        if (i == _tileView.Items.Count - 1
                            || (maxItemRank == _tileView.Items.Count - 1 && i == _tileView.Items.Count - 2))
                        {
                            lastVisibleItemRank = i;
                            tooLong = true;
                            break;
                        }
                    }
                }

                // Estimates the full strip length as the average tile length times the count of
                // non-maximized items. Example: 3 visible tiles totalling 300 with the maximized
                // item out of range gives a divisor of 3, so 100 each; with 10 items the estimate
                // is 100 * 9 = 900. A zero divisor can give NaN, which the vertical branch below
                // checks for.
                maximumChildSizeInLayoutDirection = _tileView.Items.Count < 2
                    ? 0
                    : (totalScrollableLength
                        / (lastVisibleItemRank - _firstVisibleItemRank + (maxItemRank >= _firstVisibleItemRank && maxItemRank <= lastVisibleItemRank ? 0 : 1)))
                        * (_tileView.Items.Count - 1);

                // Backward fill: tiles before the first rank are added while the total stays
                // within the available extent. The first rank becomes the rank after the tile that
                // overflows, or 0 if all of them fit.
                if (tooLong)
                {
                    for (int i = _firstVisibleItemRank - 1; i > -1; i--)
                    {
                        if (i == maxItemRank) continue;

                        C1TileViewItem item = Generate(_tileView.Ranking.IndexFromRank(i));

                        item.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

                        if (orientation == Orientation.Vertical)
                            totalScrollableLength += item.DesiredSize.Height;
                        else
                            totalScrollableLength += item.DesiredSize.Width;

                        if ((orientation == Orientation.Vertical) && (totalScrollableLength > availableSize.Height) ||
                            (orientation == Orientation.Horizontal) && (totalScrollableLength > availableSize.Width))
                        {
                            _firstVisibleItemRank = i + 1;
                            if (lastVisibleItemRank == maxItemRank)
                            {
                                lastVisibleItemRank = maxItemRank + 1;
                            }
                            break;
                        }

                        if (i == 0)
                        {
                            _firstVisibleItemRank = 0;
                            break;
                        }
                    }
                }

                double heightSum = 0;

                // MaxItemLength becomes the largest cross-axis size of the realized tiles: widths
                // for a vertical strip, heights for a horizontal one. Children whose parent is a
                // Border are skipped. Panel.Children here is this panel's collection, set at the
                // top of the method.
                _tileView.MaxItemLength = 0;

                if (_tileView.MaximizedItem != null)
                {
                    for (int i = 0; i < Children.Count; i++)
                    {
                        var item = Children[i] as C1TileViewItem;
                        if (item != null && !(item.Parent is Border))
                        {
                            Size size = (_tileView.Panel.Children[i] as C1TileViewItem).DesiredSize;
                            if (orientation == Orientation.Vertical)
                            {
                                if (size.Width > _tileView.MaxItemLength)
                                    _tileView.MaxItemLength = size.Width;
                            }
                            else
                                if (size.Height > _tileView.MaxItemLength)
                                _tileView.MaxItemLength = size.Height;
                        }
                    }
                }

                // Gives each visible strip tile its Offset as the running length of the tiles
                // before it; ArrangeOverride places the tile there. Example: heights 80 and 120
                // give offsets 0 and 80. The largest tile size is also tracked.
                for (int i = _firstVisibleItemRank; i <= lastVisibleItemRank; i++)
                {
                    if (i != maxItemRank)
                    {
                        C1TileViewItem item = Generate(_tileView.Ranking.IndexFromRank(i));
                        item.Offset = heightSum;
                        if (CalculatedDock.GetOrientation() == Orientation.Vertical)
                            heightSum += item.DesiredSize.Height;
                        else
                            heightSum += item.DesiredSize.Width;

                        if (maximumChildCanvasSize.Width < item.DesiredSize.Width)
                            maximumChildCanvasSize.Width = item.DesiredSize.Width;
                        if (maximumChildCanvasSize.Height < item.DesiredSize.Height)
                            maximumChildCanvasSize.Height = item.DesiredSize.Height;
                    }
                }

                // The maximized item is not counted in ViewportSize when it falls inside the
                // visible range.
                if (_firstVisibleItemRank <= maxItemRank && maxItemRank <= lastVisibleItemRank)
                    ViewportSize = lastVisibleItemRank - _firstVisibleItemRank;
                else
                    ViewportSize = lastVisibleItemRank - _firstVisibleItemRank + 1;

                if (_tileView.ScrollBarVisibility == ScrollBarVisibility.Auto)
                    visible = ViewportSize < _tileView.Items.Count - 1;
            }

            // The largest tile size is rounded up and capped at the owner's actual size.
            maximumChildCanvasSize.Width = Math.Min(_tileView.ActualWidth, Math.Ceiling(maximumChildCanvasSize.Width));
            maximumChildCanvasSize.Height = Math.Min(_tileView.ActualHeight, Math.Ceiling(maximumChildCanvasSize.Height));
           
            var maxItemSize = new Size();

            visible = false;

            if (_tileView.MaximizedItem != null)
            {
                if (visible)
                {
                    if (orientation == Orientation.Vertical)
                        scrollBar.Measure(new Size(availableSize.Width - maximumChildCanvasSize.Width, availableSize.Height));
                    else
                        scrollBar.Measure(new Size(availableSize.Width, availableSize.Height - maximumChildCanvasSize.Height));
                }
                else
                {
                    scrollBar.Measure(new Size());
                }

                // Makes sure the maximized item has a container. When the owner returns none, or
                // one with no TileView, a container is generated and marked Maximized.
                if (_tileView.MaximizedIndex != -1 && _tileView.MaximizedIndex < _tileView.Items.Count)
                {
                    var maximizedInternalChild = _tileView.TileViewItemFromIndex(_tileView.MaximizedIndex);
                    if (maximizedInternalChild == null || maximizedInternalChild.TileView == null)
                    {
                        maximizedInternalChild = Generate(_tileView.MaximizedIndex);
                        maximizedInternalChild.TiledState = TiledState.Maximized;
                    }
                }
            }

            // Removes every child other than the scroll bar, the maximized item, and tiles whose
            // rank lies in the visible range. Children with no item index are removed too. The
            // loop runs backwards so a removal never shifts an index not yet visited.
            for (int i = Children.Count - 1; i >= 0; i--)
            {
                UIElement child = Children[i];
                if (child != scrollBar)
                {
                    int childIndex = _tileView.IndexFromTileViewItem((C1TileViewItem)child);
                    if (childIndex != -1)
                    {
                        if (childIndex == _tileView.MaximizedIndex) continue;
                        int childRank = _tileView.Ranking.RankFromIndex(childIndex);
                        if (_firstVisibleItemRank <= childRank && childRank <= lastVisibleItemRank)
                            continue;
                    }
                    RemoveInternalChildRange(i, 1);
                }
            }

            // Sets the scroll range in ranks. For a vertical grid with Rows = 2, Columns = 3 and
            // 10 items: 4 rows in total, 12 slots, ViewportSize 6, so Maximum = 6. In strip mode
            // the maximized item is left out: count - ViewportSize - 1.
            if (ComputedColumns == 0)
                scrollBar.Maximum = 0;
            else
            if (_tileView.MaximizedItem == null)
            {
                if (orientation == Orientation.Vertical)
                {
                    int rows = (_tileView.Items.Count - 1) / ComputedColumns + 1;
                    scrollBar.Maximum = rows * ComputedColumns - ViewportSize;
                }
                else
                {
                    int columns = (_tileView.Items.Count - 1) / ComputedRows + 1;
                    scrollBar.Maximum = columns * ComputedRows - ViewportSize;
                }
            }
            else
                scrollBar.Maximum = _tileView.Items.Count - ViewportSize - 1;

            // The value is the first rank and a page step is one viewport, so LargeChange scrolls
            // by exactly the cells on screen.
            scrollBar.ViewportSize = ViewportSize;
            scrollBar.Value = _firstVisibleItemRank;
            scrollBar.LargeChange = ViewportSize;

            // Grid extent: the cross axis is the widest tile times the columns, and the layout
            // axis is one cell length times the number of full rows or columns. Example: height
            // 400, 2 rows, 10 items, 3 columns gives 200 * ceil(10 / 3) = 800, which is two
            // viewports of scrolling.
            if (_tileView.MaximizedItem == null)
            {
                if (CalculatedDock.GetOrientation() == Orientation.Vertical)
                    maxItemSize = new Size(maximumChildCanvasSize.Width * ComputedColumns, ComputedColumns == 0 || ComputedRows == 0 ? 0 : availableSize.Height / ComputedRows * Math.Ceiling(((double)_tileView.Items.Count / ComputedColumns)));
                else
                    maxItemSize = new Size(ComputedColumns == 0 || ComputedRows == 0 ? 0 : availableSize.Width / ComputedColumns * Math.Ceiling(((double)_tileView.Items.Count / ComputedRows)), maximumChildCanvasSize.Height * ComputedRows);
            }
            else
            {
                // Vertical strip: the horizontal scroll bar is hidden. MaxItemBorder gets the
                // owner size minus padding and minus the strip width, and becomes 0 when the strip
                // is at least as wide as the owner. The scroll bar width is then subtracted when
                // it is a number smaller than the border width.
                if (orientation == Orientation.Vertical)
                {
                    _tileView.ScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
                    _tileView.MaxItemBorder.Height = _tileView.ActualHeight;
                    if (_tileView.ActualWidth > _tileView.MaxItemLength)
                        _tileView.MaxItemBorder.Width = _tileView.ActualWidth - _tileView.Padding.Left - _tileView.Padding.Right - _tileView.MaxItemLength;
                    else
                        _tileView.MaxItemBorder.Width = 0;
                    if (_tileView.ActualHeight - _tileView.Padding.Top - _tileView.Padding.Bottom <= 0)
                        _tileView.MaxItemBorder.Height = 0;
                    else
                        _tileView.MaxItemBorder.Height = _tileView.ActualHeight - _tileView.Padding.Top - _tileView.Padding.Bottom;
                    if (!double.IsNaN(scrollBar.Width) && _tileView.MaxItemBorder.Width > scrollBar.Width)
                        _tileView.MaxItemBorder.Width -= scrollBar.Width;
                    double heightMaxSize = 0;
                    // The desired height is the larger of the estimated strip length and the
                    // border's own desired height. A NaN estimate is ignored.
                    if (!double.IsNaN(maximumChildSizeInLayoutDirection))
                        heightMaxSize = Math.Max(maximumChildSizeInLayoutDirection, _tileView.MaxItemBorder.DesiredSize.Height);
                    else
                        heightMaxSize = _tileView.MaxItemBorder.DesiredSize.Height;

                    maxItemSize = new Size(_tileView.MaxItemLength, heightMaxSize);
                }
                else
                {
                    // Horizontal strip, mirroring the vertical case: the border keeps the full
                    // inner width and loses the strip height and scroll bar height from its
                    // height.
                    _tileView.ScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
                    if (_tileView.ActualWidth - _tileView.Padding.Left - _tileView.Padding.Right <= 0)
                        _tileView.MaxItemBorder.Width = 0;
                    else
                        _tileView.MaxItemBorder.Width = _tileView.ActualWidth - _tileView.Padding.Left - _tileView.Padding.Right;
                    if (_tileView.ActualHeight > _tileView.MaxItemLength)
                        _tileView.MaxItemBorder.Height = _tileView.ActualHeight - _tileView.Padding.Top - _tileView.Padding.Bottom - _tileView.MaxItemLength;
                    else
                        _tileView.MaxItemBorder.Height = 0;
                    if (!double.IsNaN(scrollBar.Height) && _tileView.MaxItemBorder.Height > scrollBar.Height)
                        _tileView.MaxItemBorder.Height -= scrollBar.Height;
                    maxItemSize = new Size(Math.Max(maximumChildSizeInLayoutDirection, _tileView.MaxItemBorder.DesiredSize.Width), _tileView.MaxItemLength);
                }
            }
            // The scroll bar's desired size is added across the layout axis, and along the axis
            // the larger of the two is taken.
            if (orientation == Orientation.Vertical)
                return new Size(scrollBar.DesiredSize.Width + maxItemSize.Width, Math.Max(scrollBar.DesiredSize.Height, maxItemSize.Height));
            else
                return new Size(Math.Max(scrollBar.DesiredSize.Width, maxItemSize.Width), scrollBar.DesiredSize.Height + maxItemSize.Height);
        }

        /// <summary>
        /// Uses the dock, grid counts, first rank and tile offsets left by the last
        /// MeasureOverride. The clip keeps tiles outside the final size from being drawn.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            this.SetValue(ClipProperty, new RectangleGeometry
            {
                Rect = new Rect(new Point(), finalSize)
            });
            Rect Rect = default(Rect);

            var _tileView = GetItemsOwner();

            // In grid mode, a viewport resize after measure means the cell sizes are stale. While
            // loaded, the arrange is abandoned and a new measure is queued instead, so children
            // keep their earlier placement until that pass.
            if (_tileView.MaximizedItem == null)
            {

                double _newVPH = CalculatedDock.GetOrientation() == Orientation.Vertical ? _tileView.ScrollViewer.ViewportHeight : _tileView.ScrollViewer.ViewportWidth;
                if (_winRtLoaded && _lastVPH != _newVPH)
                {
                    this.InvalidateMeasure();
                    return finalSize;
                }
            }

            double verticalOffset = 0;

            double horizontalOffset = 0;

            // Strip and maximized rects are shifted by the scroll offset along the layout axis, so
            // they land in the currently visible part of the scrolled panel.
            if (CalculatedDock.GetOrientation() == Orientation.Vertical)
                verticalOffset = _tileView.ScrollViewer.VerticalOffset;
            else
                horizontalOffset = _tileView.ScrollViewer.HorizontalOffset;

            var maximumChildCanvasSize = new Size();
            // Largest desired size among children other than the maximized item.
            for (int i = 0; i < Children.Count; i++)
            {
                UIElement child = Children[i];
                if (_tileView.IndexFromTileViewItem(child as C1TileViewItem) != _tileView.MaximizedIndex)
                {
                    if (maximumChildCanvasSize.Width < child.DesiredSize.Width)
                        maximumChildCanvasSize.Width = child.DesiredSize.Width;
                    if (maximumChildCanvasSize.Height < child.DesiredSize.Height)
                        maximumChildCanvasSize.Height = child.DesiredSize.Height;
                }
            }
            // In strip mode the cross-axis size is replaced by MaxItemLength from measure, so
            // every strip tile has the same width (or height).
            if (_tileView.MaximizedItem != null)
            {
                if (CalculatedDock.GetOrientation() == Orientation.Vertical)
                    maximumChildCanvasSize.Width = _tileView.MaxItemLength;
                else
                    maximumChildCanvasSize.Height = _tileView.MaxItemLength;
            }
            maximumChildCanvasSize.Width = Math.Min(finalSize.Width, Math.Ceiling(maximumChildCanvasSize.Width));
            maximumChildCanvasSize.Height = Math.Min(finalSize.Height, Math.Ceiling(maximumChildCanvasSize.Height));

            // Only possible in strip mode, because grid mode remaps Left and Right. The strip then
            // sits at the start, with the scroll bar right after it; otherwise the scroll bar is
            // at the far edge.
            bool scrollIsBeginning = CalculatedDock == Dock.Left || CalculatedDock == Dock.Right;

            if (CalculatedDock.GetOrientation() == Orientation.Vertical)
            {
                maximumChildCanvasSize.Width = Math.Ceiling(maximumChildCanvasSize.Width);
                scrollBar.Arrange(new Rect(scrollIsBeginning ? maximumChildCanvasSize.Width : finalSize.Width - scrollBar.DesiredSize.Width, 0, scrollBar.DesiredSize.Width, finalSize.Height));
            }
            else
            {
                maximumChildCanvasSize.Height = Math.Ceiling(maximumChildCanvasSize.Height);
                scrollBar.Arrange(new Rect(0, scrollIsBeginning ? maximumChildCanvasSize.Height : finalSize.Height - scrollBar.DesiredSize.Height, finalSize.Width, scrollBar.DesiredSize.Height));
            }

            // Starts at 1 to skip the scroll bar that measure keeps at index 0. Every other child
            // is cast to a tile.
            for (int i = 1; i < Children.Count; i++)
            {
                var child = (C1TileViewItem)Children[i];
                int childIndex = _tileView.IndexFromTileViewItem(child);
                int childRank = _tileView.Ranking.RankFromIndex(childIndex);

                if (_tileView.MaximizedItem == null)
                {
                    // The tile being dragged is raised above the other tiles and above the
                    // maximized item, which gets ZIndex 1.
                    if (childIndex == _tileView.GrabbedIndex)
                        Canvas.SetZIndex(child, 2);
                    else
                        child.ClearValue(Canvas.ZIndexProperty);

                    // Grid cell relative to the first rank. Example: first rank 6, rank 10, 3
                    // columns gives row 1, column 1. With width 600 and scroll bar 20, left =
                    // floor(580 / 3) = 193 and right = floor(1160 / 3) = 386.
                    int rowCalc = (childRank - _firstVisibleItemRank) / ComputedColumns;

                    int columnCalc = (childRank - _firstVisibleItemRank) % ComputedColumns;

                    double actualLeft = Math.Floor(columnCalc * (finalSize.Width - scrollBar.DesiredSize.Width) / ComputedColumns);

                    double actualRight = Math.Floor((columnCalc + 1) * (finalSize.Width - scrollBar.DesiredSize.Width) / ComputedColumns);

                    // The row height divides the full arranged height, which is the scroll extent
                    // from measure, by the total row count. Example: height 800, 10 items, 3
                    // columns gives 4 rows of 200, so row 1 spans 200 to 400 plus the vertical
                    // offset.
                    double totalRows = Math.Ceiling((double)_tileView.Items.Count / ComputedColumns);

                    double totalHeight = finalSize.Height / totalRows;

                    double actualTop = Math.Floor(rowCalc * totalHeight) + _tileView.ScrollViewer.VerticalOffset;

                    double actualBottom = Math.Floor((rowCalc + 1) * totalHeight) + _tileView.ScrollViewer.VerticalOffset;

                    Rect = new Rect(actualLeft, actualTop, actualRight - actualLeft, actualBottom - actualTop);
                }
                else
                {
                    // The maximized item is placed through MaxItemBorder below, not here.
                    if (childIndex == _tileView.MaximizedIndex)
                        continue;

                    if (childIndex == _tileView.GrabbedIndex)
                        Canvas.SetZIndex(child, 2);
                    else
                        child.ClearValue(Canvas.ZIndexProperty);

                    // A strip tile goes at its measured Offset along the axis. Across the axis it
                    // sits at 0 or at the far edge minus the scroll bar and strip size.
                    if (CalculatedDock.GetOrientation() == Orientation.Vertical)
                        Rect = new Rect(scrollIsBeginning ? 0 : finalSize.Width - scrollBar.DesiredSize.Width - maximumChildCanvasSize.Width,
                            child.Offset,
                            maximumChildCanvasSize.Width,
                            child.DesiredSize.Height);
                    else
                        Rect = new Rect(child.Offset,
                            scrollIsBeginning ? 0 : finalSize.Height - scrollBar.DesiredSize.Height - maximumChildCanvasSize.Height,
                            child.DesiredSize.Width,
                            maximumChildCanvasSize.Height);
                    Rect.Y += verticalOffset;
                    Rect.X += horizontalOffset;
                }
                // Animate must run before LastFinalRect is overwritten, because it starts the
                // slide from the previous rect.
                Animate(_tileView, child, Rect);
                child.LastFinalRect = Rect;
                child.Arrange(Rect);
            }

            // The maximized item's rect uses the MaxItemBorder size. It is placed after the scroll
            // bar and strip when the strip is at the start, otherwise at the origin.
            if (_tileView.MaximizedItem != null)
            {
                Rect rect;
                rect = new Rect();

                if (CalculatedDock.GetOrientation() == Orientation.Vertical)
                    rect = new Rect(scrollIsBeginning ? scrollBar.DesiredSize.Width + _tileView.MaxItemLength : 0,
                        0,
                        _tileView.MaxItemBorder.Width,
                        _tileView.MaxItemBorder.Height);
                else
                    rect = new Rect(0,
                        scrollIsBeginning ? scrollBar.DesiredSize.Height + _tileView.MaxItemLength : 0,
                        _tileView.MaxItemBorder.Width,
                        _tileView.MaxItemBorder.Height);
                rect.Y += verticalOffset;
                rect.X += horizontalOffset;

                // The border's child is raised to ZIndex 1. This method does not call Arrange on
                // it; it only animates and records the rect.
                var item = _tileView.MaxItemBorder.Child as C1TileViewItem;
                if (item != null)
                {
                    Canvas.SetZIndex(item, 1);
                    if (item.LastFinalRect.HasValue)
                    {
                        // For Top and Bottom docks with a changed rect, the previous rect is moved
                        // by the border's width or height before animating, so the slide starts
                        // from that shifted spot.
                        switch (CalculatedDock)
                        {
                            case Dock.Top:
                                if (item.LastFinalRect.Value.X != rect.X || item.LastFinalRect.Value.Y != rect.Y || item.LastFinalRect.Value.Width != rect.Width || item.LastFinalRect.Value.Height != rect.Height)
                                {
                                    item.LastFinalRect = new Rect(item.LastFinalRect.Value.X + _tileView.MaxItemBorder.Width,
                                    item.LastFinalRect.Value.Y,
                                    item.LastFinalRect.Value.Width,
                                    item.LastFinalRect.Value.Height);
                                }
                                break;
                            case Dock.Bottom:
                                if (item.LastFinalRect.Value.X != rect.X || item.LastFinalRect.Value.Y != rect.Y || item.LastFinalRect.Value.Width != rect.Width || item.LastFinalRect.Value.Height != rect.Height)
                                {
                                    item.LastFinalRect = new Rect(item.LastFinalRect.Value.X,
                                    item.LastFinalRect.Value.Y + _tileView.MaxItemBorder.Height,
                                    item.LastFinalRect.Value.Width,
                                    item.LastFinalRect.Value.Height);
                                }
                                break;
                            default: break;
                        }
                    }
                    Animate(_tileView, item, rect);
                    item.LastFinalRect = rect;
                }

            }
            // Cleared after every arrange, so later layouts snap into place until a drag reorder
            // sets it again.
            _tileView.ShouldAnimate = false;
            return finalSize;
        }
        /// <summary>
        /// The owner is always cast to C1TileView, so an owner of another type throws.
        /// </summary>
        private C1TileView GetItemsOwner()
        {
            return (C1TileView)C1ItemsControl.GetItemsOwner(this);
        }

        /// <summary>
        /// Set in OnDragStarted when the drag began on a tile header; OnDragDelta and
        /// OnDragCompleted act only while it is set.
        /// </summary>
        bool dragHeader;

        /// <summary>
        /// The tile found under the pointer when the drag started.
        /// </summary>
        C1TileViewItem tileviewItem;

        /// <summary>
        /// Owner cached at drag start; the delta and completion handlers use it.
        /// </summary>
        C1TileView tileview;

        C1DragHelper _dragHelper;

        /// <summary>
        /// Lazily yields the hit element under the pointer and then each visual ancestor up to the
        /// root. The pointer position is taken relative to the visual root, found by walking
        /// parents from the owner, and hit-tested against the owner. Nothing is yielded when the
        /// hit test finds no element. Callers call ToList so the walk runs once.
        /// </summary>
        private IEnumerable<UIElement> UnderMouse(C1DragEventArgs e)
        {
            UIElement element = null;
            var tileView = GetItemsOwner();

            if (element == null)
            {
                var root = (DependencyObject)tileView;
                var parent = root;
                while (parent != null)
                {
                    root = parent;
                    parent = VisualTreeHelper.GetParent(parent);
                }

                element = root as UIElement;
            }

            var position = e.GetPosition(element);

            var child = UIElementEx.HitTestProjectionWorkaround(tileView, position).FirstOrDefault();

            if (child == null)
                yield break;

            element = child;

            while (true)
            {
                yield return element;
                element = VisualTreeHelper.GetParent(element) as UIElement;
                if (element == null)
                    break;
            }
        }

        private void OnDragStarting(object s, C1DragStartingEventArgs e)
        {
            var visualHits = UnderMouse(e).ToList();

            C1TileViewItem hitItem = null;

            foreach (var item in visualHits)
            {
                if (item is C1TileViewItem)
                {
                    hitItem = item as C1TileViewItem;
                    break;
                }
            }

            // Nothing changes when no tile is under the pointer.
            if (hitItem == null) return;

            foreach (var item in visualHits)
            {
                if (hitItem._elementHeader == item)
                {
                    dragHeader = false;
                    break;
                }
            }
            if (dragHeader)
                this.ManipulationMode = ManipulationModes.TranslateX | ManipulationModes.TranslateY | ManipulationModes.TranslateInertia;
        }

        /// <summary>
        /// Caches the owner and the innermost tile under the pointer. The drag counts as a header
        /// drag only when that tile's header is among the hit elements. GrabbedIndex is then set,
        /// and ArrangeOverride uses it to raise the tile.
        /// </summary>
        private void OnDragStarted(object s, C1DragStartedEventArgs e)
        {
            tileview = GetItemsOwner();

            if (tileview == null) return;

            var visualHits = UnderMouse(e).ToList();

            foreach (var item in visualHits)
            {
                if (item is C1TileViewItem)
                {
                    tileviewItem = item as C1TileViewItem;
                    break;
                }
            }

            if (tileviewItem == null) return;

            foreach (var item in visualHits)
            {
                if (tileviewItem._elementHeader == item)
                {
                    dragHeader = true;
                    break;
                }
            }

            if (!dragHeader) return;

            int childIndex = tileview.IndexFromTileViewItem(tileviewItem);

            tileview.GrabbedIndex = childIndex;
        }

        private void OnDragCompleted(object d, C1DragCompletedEventArgs e)
        {
            if (!dragHeader) return;

            dragHeader = false;

            var _tileView = tileview;

            if (tileviewItem != null && tileviewItem.TileView.UpdateSourceCollection
                 && tileviewItem.TileView.GrabbedIndex >= 0 && tileviewItem._finalDragIdx >= 0
                && tileviewItem.TileView.GrabbedIndex != tileviewItem._finalDragIdx)
            {
                var sourceListIdx = tileviewItem.TileView.GrabbedIndex;

                var sourceItem = _tileView.Items[sourceListIdx];

                var _sourceList = GetListForUpdate();
            }
            // Resets the per-drag markers so the next drag starts clean and the tile loses its
            // raised ZIndex on the next arrange.
            tileviewItem._finalDragIdx = -1;
            _tileView.GrabbedIndex = -1;
        }
        /// <summary>
        /// Picks the list that could be edited to reorder the source. It returns null when
        /// UpdateSourceCollection is off, and Items when there is no ItemsSource. An ItemsSource is
        /// used only if it is an IList&lt;object&gt; that raises collection-change notifications
        /// and is not read-only; otherwise the result is null.
        /// </summary>
        private IList<object> GetListForUpdate()
        {
            IList<object> _sourceList = null;
            if (!tileview.UpdateSourceCollection)
            {
                _sourceList = null;
            }
            else if (tileview.ItemsSource == null)
            {
                _sourceList = tileview.Items;
            }
            else
            {
                _sourceList = tileview.ItemsSource as IList<object>;
                if (_sourceList != null)
                {
                    if (!(_sourceList is INotifyCollectionChanged))
                        _sourceList = null;
                    else if (_sourceList.IsReadOnly)
                        _sourceList = null;
                }
            }

            return _sourceList;
        }
        /// <summary>
        /// Reorders during a header drag. The pointer must be over this panel, and the dragged tile
        /// must not be the maximized one. The pointer is converted to panel coordinates and tested
        /// against each other tile's last arranged rect.
        /// </summary>
        private void OnDragDelta(object s, C1DragDeltaEventArgs e)
        {
            if (!dragHeader)
                return;

            if (tileview == null) return;
            
            if (!tileview.CanUserReorder) return;

            if (tileviewItem.TileView == null) return;

            int gi = tileview.IndexFromTileViewItem(tileviewItem);

            if (gi == tileview.MaximizedIndex) return;

            // Root coordinates for the hit test that confirms the pointer is still over this
            // panel.
            Point position = tileviewItem._elementHeader.TransformToVisual(null)
                    .TransformPoint(e.GetPosition(tileviewItem));

            System.Collections.IList updateCollection = null;

            bool onCanvas = false;

            var list = UIElementEx.HitTestProjectionWorkaround(tileview, position).ToList();

            foreach (UIElement item in list)
            {
                if (item == tileview.Panel)
                {
                    onCanvas = true;
                    break;
                }
            }

            if (!onCanvas) return;

            // Panel coordinates, the same space as LastFinalRect, for finding which tile the
            // pointer is over.
            Point position2 = tileviewItem._elementHeader.TransformToVisual(this)
                    .TransformPoint(e.GetPosition(tileviewItem));

            foreach (UIElement child in this.Children)
            {
                var item = child as C1TileViewItem;
                if (item != null && item != tileviewItem && item.LastFinalRect != null)
                {
                    if (item.LastFinalRect.Value.Contains(position2))
                    {
                        int secondTileIdx = tileview.IndexFromTileViewItem(item);
                        if (secondTileIdx != tileview.MaximizedIndex)
                        {
                            tileview.ShouldAnimate = true;

                            if (updateCollection == null)
                            {
                                // Only the Ranking order changes here; the items collection is
                                // left as is. _finalDragIdx records the target, and the new
                                // measure re-lays tiles with ShouldAnimate set so they slide.
                                tileview.Ranking.VirtualMove(gi, secondTileIdx);

                                tileviewItem._finalDragIdx = secondTileIdx;
                                tileview.Panel.InvalidateMeasure();

                            }
                            else
                            {
                                var temp = tileview.Items[gi];
                                updateCollection.RemoveAt(gi);
                                updateCollection.Insert(secondTileIdx, temp);

                                tileview.GrabbedIndex = secondTileIdx;
                                tileview.GrabbedLastRect = tileviewItem.LastFinalRect;
                            }
                            // At most one move per delta event.
                            return;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Steps the rank offset. A small step moves one rank when there is no owner, an item is
        /// maximized, or Columns is not positive; otherwise it moves by Columns (vertical) or Rows
        /// (horizontal), one grid line. Example: 3 columns, first rank 6, SmallIncrement gives
        /// SetOffset(9). Other scroll types jump to the bar's NewValue.
        /// </summary>
        private void OnScroll(object s, ScrollEventArgs e)
        {
            if (e.ScrollEventType == ScrollEventType.SmallDecrement)
            {
                var tileView = GetItemsOwner();
                if (tileView == null || tileView.MaximizedItem != null || tileView.Columns <= 0)
                    this.SetOffset(_firstVisibleItemRank - 1);
                else
                {
                    if (CalculatedDock.GetOrientation() == Orientation.Vertical)
                        this.SetOffset(_firstVisibleItemRank - tileView.Columns);
                    else
                        this.SetOffset(_firstVisibleItemRank - tileView.Rows);
                }
            }
            else if (e.ScrollEventType == ScrollEventType.SmallIncrement)
            {
                var tileView = GetItemsOwner();
                if (tileView == null || tileView.MaximizedItem != null || tileView.Columns <= 0)
                    this.SetOffset(_firstVisibleItemRank + 1);
                else
                {
                    if (CalculatedDock.GetOrientation() == Orientation.Vertical)
                        this.SetOffset(_firstVisibleItemRank + tileView.Columns);
                    else
                        this.SetOffset(_firstVisibleItemRank + tileView.Rows);
                }
            }
            else
                SetOffset((int)e.NewValue);
        }

        /// <summary>
        /// Marks the panel loaded and re-measures, so ArrangeOverride's viewport check applies from
        /// then on.
        /// </summary>
        private void Panel_Loaded(object sender, RoutedEventArgs e)
        {
            _winRtLoaded = true;
            this.InvalidateMeasure();
        }

        private void Panel_Unloaded(object sender, RoutedEventArgs e)
        {
            _winRtLoaded = false;
        }

        /// <summary>
        /// A negative offset, or one where all items fit in a viewport, becomes 0. Other values are
        /// stored unclamped; MeasureOverride limits them to the last item. The invalidation makes
        /// the new rank take effect on the next layout pass.
        /// </summary>
        internal void SetOffset(int offset)
        {
            var _tileView = GetItemsOwner();

            if (offset < 0 || ViewportSize >= _tileView.Items.Count)
                offset = 0;
            else
            {
                int end = offset + ViewportSize;
                int count = _tileView.Items.Count;
            }
            this.Offset = offset;
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Slides a tile from its previous rect to the new one. This runs only when a previous rect
        /// exists, it differs from the new rect, and the owner's ShouldAnimate is set. The
        /// RenderTransform is replaced by a group of [scale, translate], and the property paths
        /// target Children[1], so that order must stay. Each DoubleAnimation has From and no To, so
        /// it runs from the old-minus-new offset back to the new transform's base of 0. Example:
        /// old X 200, new X 0 starts the tile 200 to the right.
        /// </summary>
        private static void Animate(C1TileView tileView, C1TileViewItem child, Rect rect)
        {
            if (!child.LastFinalRect.HasValue || !(child.LastFinalRect != rect && tileView.ShouldAnimate))
                return;

            TransformGroup transformGroup;
            transformGroup = new TransformGroup();
            child.RenderTransform = transformGroup;

            var scaleTransform = new ScaleTransform();
            transformGroup.Children.Add(scaleTransform);
            scaleTransform.CenterX = 0;
            scaleTransform.CenterY = 0;

            var translateTransform = new TranslateTransform();
            transformGroup.Children.Add(translateTransform);

            // Both the outer and inner storyboards share the owner's AnimationDuration.
            Duration duration = new Duration(tileView.AnimationDuration);

            Storyboard effectStoryBoard = new Storyboard();
            effectStoryBoard.Duration = duration;
            Storyboard.SetTarget(effectStoryBoard, child);

            Storyboard moveBoard = new Storyboard();
            effectStoryBoard.Children.Add(moveBoard);
            Storyboard.SetTarget(moveBoard, child);
            moveBoard.Duration = duration;

            DoubleAnimation animation;
            animation = new DoubleAnimation()
            {
                From = child.LastFinalRect.Value.X - rect.X,
            };
            Storyboard.SetTargetProperty(animation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.X)").Path); moveBoard.Children.Add(animation);
            animation.Duration = duration;
            SetEasing(tileView, animation);

            DoubleAnimation animation2;
            animation2 = new DoubleAnimation()
            {
                From = child.LastFinalRect.Value.Y - rect.Y
            };
            Storyboard.SetTargetProperty(animation2, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.Y)").Path); moveBoard.Children.Add(animation2);
            animation2.Duration = duration;
            SetEasing(tileView, animation2);
            effectStoryBoard.Begin();

        }

        /// <summary>
        /// Copies the owner's easing function; a null value leaves the animation linear.
        /// </summary>
        private static void SetEasing(C1TileView tileView, DoubleAnimation animation)
        {
            animation.EasingFunction = tileView.AnimationEasingFunction;
        }
    }
}
