/*
 * Lays out the tab headers of its owning C1TabControl in one row or column, lets neighbouring
 * headers overlap by Overlap pixels, and scrolls the non-pinned headers from StartRank. Every pass
 * walks headers in rank order through TabControl.Ranking: the first PinnedItemsCount ranks come
 * first, then the ordinary ranks from StartRank on. Measure decides which headers fit and marks
 * the others through RootIsVisible. Arrange reads those flags, computes positions in an
 * ArrangementInfo, may pull StartRank back to fill space left at the end, then sets z-order and
 * reports the headers now shown to the tab control. TabControl must be assigned before layout
 * runs, because every pass reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;

namespace C1.Xaml
{
    /// <summary>
    /// Represents a panel that arranges the tab items of a tab control in a row or a column.
    /// </summary>
    public class C1TabPanel : Panel
    {
        /// <summary>
        /// Owning tab control. It supplies Items, SelectedIndex, PinnedItemsCount and the Ranking
        /// that maps ranks to child indexes.
        /// </summary>
        internal C1TabControl TabControl;

        /// <summary>
        /// Set the default values which have any differences in base classes.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            // With Left/Top alignment a parent positions the panel at its measured size instead of
            // stretching it across the space it offers.
            this.HorizontalAlignment = HorizontalAlignment.Left;
            this.VerticalAlignment = VerticalAlignment.Top;
        }

        /// <summary>
        /// Raised through OnVisibleItemsChanged when an arrange pass changes how many ranks were
        /// placed.
        /// </summary>
        internal event EventHandler VisibleItemsChanged;

        internal int VisibleItemsCount { get; set; }

        internal List<object> VisibleItems { get; set; }

        /// <summary>
        /// Resets the arrange-time start rank to the value measure used. This discards any
        /// scroll-back that an earlier arrange did and that SyncMeasureStartRank has not committed.
        /// </summary>
        private void DefaultMeasureStartRank()
        {
            _startRank = _measureStartRank;
        }

        /// <summary>
        /// Commits a start rank that arrange may have lowered, so later arrange passes start from
        /// it instead of reverting to the old value.
        /// </summary>
        internal void SyncMeasureStartRank()
        {
            _measureStartRank = _startRank;
        }

        /// <summary>
        /// Two copies of the start rank: _startRank is the one layout reads and ArrangeOverride may
        /// decrement in place; _measureStartRank is the value each arrange resets it to.
        /// </summary>
        private int _measureStartRank;
        private int _startRank;
        /// <summary>
        /// Rank offset, counted after the pinned tabs, of the first scrolled tab. Values that are
        /// negative, out of range or unchanged are ignored, so a set never throws and never
        /// triggers a redundant measure.
        /// </summary>
        internal int StartRank
        {
            get
            {
                return _startRank;
            }
            set
            {
                if (_startRank != value && value >= 0 && value < this.TabControl.Items.Count)
                {
                    _startRank = value;
                    _measureStartRank = value;
                    // The setter updates both copies, so the next arrange does not reset the
                    // change.
                    InvalidateMeasure();
                }
            }
        }

        /// <summary>
        /// Measures headers in rank order and sets RootIsVisible on each one. It keeps a running
        /// offset along the orientation that grows by each visible header's size minus safeOverlap.
        /// A header whose start offset is already at or past the available length is hidden and not
        /// measured. Example, horizontal, width 300, no pinned tabs, no overlap, four 100-wide
        /// tabs, StartRank 2: ranks 2 and 3 reach 200, the back-fill pass adds rank 1 to reach 300,
        /// and rank 0 then stops the walk.
        /// </summary>
        private void MeasureItems(Size finalSize, double safeOverlap)
        {
            Point nextLocation = new Point();

            // Measure of nevigated items
            for (int rankIndex = 0; rankIndex < this.TabControl.PinnedItemsCount; rankIndex++)
            {
                int index = this.TabControl.Ranking.IndexFromRank(rankIndex);
                if (index != -1)
                {
                    var item = this.Children[index] as C1TabItem;
                    // Only the start of the header is tested, so a header that starts inside the
                    // length but ends past it is still marked visible and measured here.
                    if (((this.Orientation == Orientation.Horizontal && nextLocation.X >= finalSize.Width)
                        || (this.Orientation == Orientation.Vertical && nextLocation.Y >= finalSize.Height)))
                    {
                        item.RootIsVisible = false;
                        continue;
                    }

                    item.RootIsVisible = true;
                    // Each header is measured against the full available size. Only Visible
                    // headers move the offset forward, so collapsed headers take no room.
                    item.Measure(finalSize);
                    if (item.Visibility == Visibility.Visible)
                    {
                        if (this.Orientation == Orientation.Horizontal)
                        {
                            nextLocation.X += item.DesiredSize.Width - safeOverlap;
                        }
                        else
                        {
                            nextLocation.Y += item.DesiredSize.Height - safeOverlap;
                        }
                    }
                }
            }

            // Measure Items will be arranged
            for (int rankIndex = this.TabControl.PinnedItemsCount; rankIndex < this.TabControl.Ranking.RankedCount; rankIndex++)
            {
                int index = this.TabControl.Ranking.IndexFromRank(rankIndex);
                if (index != -1)
                {
                    var item = this.Children[index] as C1TabItem;
                    if (item == null)
                    {
                        continue;
                    }

                    if (((this.Orientation == Orientation.Horizontal && nextLocation.X >= finalSize.Width)
                        || (this.Orientation == Orientation.Vertical && nextLocation.Y >= finalSize.Height)))
                    {
                        item.RootIsVisible = false;
                        continue;
                    }

                    item.RootIsVisible = true;
                    item.Measure(finalSize);
                    // Ranks below StartRank plus PinnedItemsCount are measured but add no length,
                    // so the offset covers only the pinned run and the scrolled run.
                    if (rankIndex >= this.StartRank + this.TabControl.PinnedItemsCount && item.Visibility == Visibility.Visible)
                    {
                        if (this.Orientation == Orientation.Horizontal)
                        {
                            nextLocation.X += item.DesiredSize.Width - safeOverlap;
                        }
                        else
                        {
                            nextLocation.Y += item.DesiredSize.Height - safeOverlap;
                        }
                    }
                }
            }

            // One more check if some space has appeared 
            if ((this.Orientation == Orientation.Horizontal && nextLocation.X <= finalSize.Width - safeOverlap) ||
                (this.Orientation == Orientation.Vertical && nextLocation.Y <= finalSize.Height - safeOverlap))
            {
                // Ranks walked here are the ordinary ranks below StartRank plus PinnedItemsCount,
                // so the pinned ranks are not revisited.
                for (int rankIndex = this.StartRank + this.TabControl.PinnedItemsCount - 1; rankIndex >= this.TabControl.PinnedItemsCount; rankIndex--)
                {
                    int index = this.TabControl.Ranking.IndexFromRank(rankIndex);
                    if (index != -1)
                    {
                        var item = this.Children[index] as C1TabItem;

                        // Unlike the forward loops, the back-fill ends at the first header that
                        // would start at or past the edge. Earlier ranks keep the flag the second
                        // loop gave them.
                        if (((this.Orientation == Orientation.Horizontal && nextLocation.X >= finalSize.Width)
                            || (this.Orientation == Orientation.Vertical && nextLocation.Y >= finalSize.Height)))
                        {
                            break;
                        }

                        item.RootIsVisible = true;
                        item.Measure(finalSize);
                        if (item.Visibility == Visibility.Visible)
                        {
                            if (this.Orientation == Orientation.Horizontal)
                            {
                                nextLocation.X += item.DesiredSize.Width - safeOverlap;
                            }
                            else
                            {
                                nextLocation.Y += item.DesiredSize.Height - safeOverlap;
                            }
                        }
                    }
                }
            }

            // The selected header is always marked visible and measured last, even when it lies
            // outside the run that fits. The type check skips a child that is not a C1TabItem.
            if (this.TabControl.SelectedIndex != -1 && this.Children[this.TabControl.SelectedIndex] is C1TabItem)
            {
                (this.Children[this.TabControl.SelectedIndex] as C1TabItem).RootIsVisible = true;
                (this.Children[this.TabControl.SelectedIndex] as C1TabItem).Measure(finalSize);
            }
        }

        // Optimization of measure, only checking visible items.
        protected override Size MeasureOverride(Size availableSize)
        {
            // The desired length is the sum of the counted headers' lengths minus one safe overlap
            // per gap, limited to at least 0 and at most the available size. The cross size is the
            // largest header. Only children that are ranked, marked visible and Visible are
            // counted. Example: three 100-wide tabs with a safe overlap of 10 give 300 - 2 × 10 =
            // 280.
            double usedLength = 0;
            double measureLength = 0;
            double usedSpace = 0;
            int visibleItemsCount = 0;

            // Passes the raw Overlap, not CalcSafeOverlap, so the offsets in MeasureItems use the
            // unclamped value. This call sets the RootIsVisible flags that the loop below filters
            // on.
            this.MeasureItems(availableSize, this.Overlap);

            for (int index = 0; index < this.Children.Count; index++)
            {
                UIElement item = this.Children[index];
                // Rank -1 marks a child the ranking leaves out, and such a child is never counted.
                if (this.TabControl.Ranking.RankFromIndex(index) != -1 && (item as C1TabItem).RootIsVisible && item.Visibility == Visibility.Visible)
                {
                    if (this.Orientation == Orientation.Horizontal)
                    {
                        usedLength += item.DesiredSize.Width;
                        measureLength = Math.Max(measureLength, item.DesiredSize.Height);
                    }
                    else
                    {
                        measureLength = Math.Max(measureLength, item.DesiredSize.Width);
                        usedLength += item.DesiredSize.Height;
                    }
                    visibleItemsCount++;
                }
            }

            // With zero or one counted header there is no gap, so nothing is subtracted.
            usedSpace = visibleItemsCount > 1 ? this.CalcSafeOverlap() * (visibleItemsCount - 1) : 0;

            if (this.Orientation == Orientation.Horizontal)
            {
                return
                    new Size(Math.Min(availableSize.Width, Math.Max(0, usedLength - usedSpace)),
                    Math.Min(availableSize.Height, measureLength));
            }
            else
            {
                return
                    new Size(Math.Min(availableSize.Width, measureLength),
                    Math.Min(availableSize.Height, Math.Max(0, usedLength - usedSpace)));
            }
        }

        /// <summary>
        /// Calculate overlap which does not exceed the inner size of tabitem.
        /// </summary>
        /// <returns></returns>
        private double CalcSafeOverlap()
        {
            // Limits Overlap to at least 0 and to at most half the length of the smallest visible
            // header along the orientation. Each step of size minus overlap is then at least half
            // that header's size, so positions only move forward. Example: Overlap 30 with a
            // narrowest tab 40 wide gives 20. The method reads DesiredSize, so it needs children
            // that were already measured. Non-tab children count whenever they are Visible; tab
            // children count only when RootIsVisible is set.
            double safeOverlap = Math.Max(0, this.Overlap);
            foreach (UIElement item in this.Children)
            {
                C1TabItem tabItem = item as C1TabItem;
                if (tabItem == null || ((C1TabItem)item).RootIsVisible)
                {
                    if (item.Visibility == Visibility.Visible)
                    {
                        if (this.Orientation == Orientation.Horizontal)
                        {
                            safeOverlap = Math.Min(safeOverlap, item.DesiredSize.Width / 2);
                        }
                        else
                        {
                            safeOverlap = Math.Min(safeOverlap, item.DesiredSize.Height / 2);
                        }
                    }
                }
            }
            return safeOverlap;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Starts from the start rank that measure used. The loop below may lower _startRank
            // for this pass only, until SyncMeasureStartRank commits it.
            DefaultMeasureStartRank();

            ArrangementInfo info = new ArrangementInfo(this.Children.Count);
            // If either size is zero or negative, nothing is placed: info keeps empty places and
            // zero used size, so each marked ranked header is arranged into an empty rect.
            if (finalSize.Width > 0 && finalSize.Height > 0)
            {
                double safeOverlap = this.CalcSafeOverlap();
                // Check the space. Habe to be done until StartRank reach to REAL 0 rank.
                bool repeat = true;
                // Scrolls back one rank per pass while the whole run from StartRank to the last
                // rank fits and the header just before it would also fit. ArrangedItems includes
                // the pinned ranks, so StartRank + ArrangedItems equals RankedCount exactly when
                // that run reached the last rank. Example: width 300, five 100-wide tabs, no
                // pinned tabs, no overlap, StartRank 3. Ranks 3–4 use 200, and 300 ≥ 200 + 100, so
                // StartRank becomes 2. Ranks 2–4 then use 300, 300 < 400, and the loop ends.
                while (repeat)
                {
                    repeat = false;
                    info = this.CalculatePlaces(finalSize, safeOverlap);
                    if (info.ArrangedItems < this.TabControl.Ranking.RankedCount && this.StartRank > 0)
                    {
                        int index = this.TabControl.Ranking.IndexFromRank(this.StartRank + this.TabControl.PinnedItemsCount - 1);
                        Size lastItemSize = new Size();
                        if (index != -1)
                        {
                            lastItemSize = this.Children[index].DesiredSize;
                        }
                        if (this._startRank + info.ArrangedItems == this.TabControl.Ranking.RankedCount)
                        {
                            if ((this.Orientation == Orientation.Horizontal && (finalSize.Width >= info.UsedWidth + lastItemSize.Width - safeOverlap)) ||
                                (this.Orientation == Orientation.Vertical && (finalSize.Height >= info.UsedHeight + lastItemSize.Height - safeOverlap)))
                            {
                                // Writes the field directly and skips the StartRank setter, so no
                                // new measure is requested. The newly shown header is marked
                                // visible because CalculatePlaces stops at the first unmarked
                                // header.
                                this._startRank--;
                                if (this._startRank != -1)
                                {
                                    var tempIndex = this.TabControl.Ranking.IndexFromRank(this._startRank + this.TabControl.PinnedItemsCount);
                                    if (tempIndex != -1)
                                    {
                                        var item = this.Children[tempIndex] as C1TabItem;
                                        item.RootIsVisible = true;
                                    }
                                }
                                repeat = true;
                            }
                        }
                    }
                }
            }

            // Maps each placed header's leading edge to its item, so the visible items can be
            // reported in on-screen order. When two headers share an edge, only the first child
            // index seen is kept.
            Dictionary<double, object> keyValues = new Dictionary<double, object>();

            for (int index = 0; index < this.Children.Count; index++)
            {
                int tiRank = this.TabControl.Ranking.RankFromIndex(index);
                C1TabItem tabItem = this.Children[index] as C1TabItem;
                // Children not marked visible are not arranged in this pass at all. Ranked headers
                // that CalculatePlaces did not reach keep an empty Rect in Places. They are
                // arranged with no size, and the size check leaves them out of the visible list.
                if (tabItem.RootIsVisible)
                {
                    if (tiRank == -1)
                    {
                        tabItem.Arrange(new Rect());
                    }
                    else
                    {
                        tabItem.Arrange(info.Places[tiRank]);
                        if (info.Places[tiRank].Width > 0 && info.Places[tiRank].Height > 0)
                        {
                            if (this.Orientation == Orientation.Horizontal)
                            {
                                if (!keyValues.ContainsKey(info.Places[tiRank].Left))
                                {
                                    keyValues.Add(info.Places[tiRank].Left, this.TabControl.Items[index]);
                                }
                            }
                            else
                            {
                                if (!keyValues.ContainsKey(info.Places[tiRank].Top))
                                {
                                    keyValues.Add(info.Places[tiRank].Top, this.TabControl.Items[index]);
                                }
                            }
                        }
                    }
                }
            }
            this.SetZIndex();

            // The event fires only when the number of placed ranks changes, while
            // ChangeVisibleItems is called on every arrange.
            if (VisibleItemsCount != info.ArrangedItems)
            {
                VisibleItemsCount = info.ArrangedItems;
                OnVisibleItemsChanged();
            }
            this.TabControl.ChangeVisibleItems(keyValues.OrderBy(x => x.Key).Select(x => x.Value).ToList());
            // Returns the area actually covered by placed headers, which can be smaller than
            // finalSize.
            return new Size(Math.Max(0, info.UsedWidth), Math.Max(0, info.UsedHeight));
        }

        internal void OnVisibleItemsChanged()
        {
            this.VisibleItemsChanged?.Invoke(this, EventArgs.Empty);
        }

        private ArrangementInfo CalculatePlaces(Size finalSize, double safeOverlap)
        {
            // Assigns rects in rank order: all pinned ranks first, then the ordinary ranks from
            // StartRank plus PinnedItemsCount. Each rect sits at the running offset, which grows
            // by the header's size minus safeOverlap. A header is placed only if it is marked
            // visible and its far edge does not pass the final length. The first header that fails
            // ends the walk, and a failure among the pinned ranks ends it before any ordinary
            // rank. Example: two 100-wide tabs with safeOverlap 10 sit at 0 and 90, and UsedWidth
            // ends at 190.
            ArrangementInfo info = new ArrangementInfo(this.Children.Count);
            Point nextLocation = new Point();
            // Set when the pinned loop stops early, so the ordinary loop exits on its first pass.
            bool location = false;

            // Place Itams which navigated by index
            for (int rankIndex = 0; rankIndex < this.TabControl.PinnedItemsCount; rankIndex++)
            {
                // A rank whose index is -1 is counted as arranged but gets no place.
                int index = this.TabControl.Ranking.IndexFromRank(rankIndex);
                if (index == -1)
                {
                    info.ArrangedItems++;
                    continue;
                }
                var item = this.Children[index] as C1TabItem;
                Rect nextPlace = GetRect(nextLocation, item);

                if (item.Visibility == Visibility.Visible)
                {
                    if (this.Orientation == Orientation.Horizontal)
                    {
                        nextLocation.X += item.DesiredSize.Width - safeOverlap;
                    }
                    else
                    {
                        nextLocation.Y += item.DesiredSize.Height - safeOverlap;
                    }
                }

                // The comparison is strict, so a header that ends exactly at the edge is still
                // placed.
                if (!item.RootIsVisible || ((this.Orientation == Orientation.Horizontal && nextLocation.X > finalSize.Width) ||
                    (this.Orientation == Orientation.Vertical && nextLocation.Y > finalSize.Height)))
                {
                    location = true;
                    break;
                }

                info.Places[rankIndex] = nextPlace;
                info.ArrangedItems++;

                if (item.Visibility == Visibility.Visible)
                {
                    if (this.Orientation == Orientation.Horizontal)
                    {
                        // The far edge of this header is the new offset plus the overlap it was
                        // shortened by.
                        info.UsedWidth = nextLocation.X + safeOverlap;
                        info.UsedHeight = Math.Max(info.UsedHeight, item.DesiredSize.Height);
                    }
                    else
                    {
                        info.UsedWidth = Math.Max(info.UsedWidth, item.DesiredSize.Width);
                        info.UsedHeight = nextLocation.Y + safeOverlap;
                    }
                }
            }

            // Place arranged items.
            for (int rankIndex = this.StartRank + this.TabControl.PinnedItemsCount; rankIndex < this.TabControl.Ranking.RankedCount; rankIndex++)
            {
                if (location)
                {
                    location = false;
                    break;
                }
                int index = this.TabControl.Ranking.IndexFromRank(rankIndex);
                if (index == -1)
                {
                    info.ArrangedItems++;
                    continue;
                }

                var item = this.Children[index] as C1TabItem;
                Rect nextPlace = GetRect(nextLocation, item);

                if (item.Visibility == Visibility.Visible)
                {
                    if (this.Orientation == Orientation.Horizontal)
                    {
                        nextLocation.X += item.DesiredSize.Width - safeOverlap;
                    }
                    else
                    {
                        nextLocation.Y += item.DesiredSize.Height - safeOverlap;
                    }
                }
                if (!item.RootIsVisible || (this.Orientation == Orientation.Horizontal && nextLocation.X > finalSize.Width) ||
                    (this.Orientation == Orientation.Vertical && nextLocation.Y > finalSize.Height))
                {
                    break;
                }

                info.Places[rankIndex] = nextPlace;
                info.ArrangedItems++;

                if (item.Visibility == Visibility.Visible)
                {
                    if (this.Orientation == Orientation.Horizontal)
                    {
                        info.UsedWidth = nextLocation.X + safeOverlap;
                        info.UsedHeight = Math.Max(info.UsedHeight, item.DesiredSize.Height);
                    }
                    else
                    {
                        info.UsedWidth = Math.Max(info.UsedWidth, item.DesiredSize.Width);
                        info.UsedHeight = nextLocation.Y + safeOverlap;
                    }
                }
            }

            if (info.UsedWidth < 0 || info.UsedHeight < 0)
            {
                info.UsedWidth = Math.Max(0, info.UsedWidth);
                info.UsedHeight = Math.Max(0, info.UsedHeight);
            }
            return info;
        }

        private void SetZIndex()
        {
            // Orders overlapping headers by z-index based on their ranks. Right puts lower ranks
            // on top (Children.Count minus rank), Left puts higher ranks on top (the rank itself),
            // and RightLeftFromSelected raises the values toward the selected header from both
            // sides. Example for RightLeftFromSelected with five children and the selected header
            // at rank 2: ranks 0 to 4 get 3, 4, 5, 4, 3. The early return also avoids indexing
            // child 0 below when there are no children.
            if (this.Children.Count == 0)
            {
                return;
            }
            // With no selection, child 0 is treated as the selected one.
            int selectedIndex = this.TabControl.SelectedIndex;
            if (selectedIndex == -1)
            {
                selectedIndex = 0;
            }
            // With RightLeftFromSelected, an unranked selected tab is treated as rank 0 here, which
            // skips the first loop.
            int selectedIndexRank = Math.Max(0, this.TabControl.Ranking.RankFromIndex(selectedIndex));
            switch (this.OverlapDirection)
            {
                case C1TabPanelOverlapDirection.Right:
                    for (int rankIndex = 0; rankIndex < this.TabControl.Ranking.RankedCount; rankIndex++)
                    {
                        int index = this.TabControl.Ranking.IndexFromRank(rankIndex);
                        Canvas.SetZIndex(this.Children[index], this.Children.Count - rankIndex);
                    }
                    break;
                case C1TabPanelOverlapDirection.Left:
                    for (int rankIndex = 0; rankIndex < this.TabControl.Ranking.RankedCount; rankIndex++)
                    {
                        int index = this.TabControl.Ranking.IndexFromRank(rankIndex);
                        Canvas.SetZIndex(this.Children[index], rankIndex);
                    }
                    break;
                case C1TabPanelOverlapDirection.RightLeftFromSelected:
                    for (int rankIndex = 0; rankIndex < selectedIndexRank; rankIndex++)
                    {
                        int index = this.TabControl.Ranking.IndexFromRank(rankIndex);
                        Canvas.SetZIndex(this.Children[index], (this.Children.Count - selectedIndexRank) + rankIndex);
                    }
                    for (int rankIndex = selectedIndexRank; rankIndex < this.TabControl.Ranking.RankedCount; rankIndex++)
                    {
                        int index = this.TabControl.Ranking.IndexFromRank(rankIndex);
                        Canvas.SetZIndex(this.Children[index], (this.Children.Count - rankIndex) + selectedIndexRank);
                    }
                    break;
            }
            // The selected child gets Children.Count, and no loop above assigns a higher value.
            Canvas.SetZIndex(this.Children[selectedIndex], this.Children.Count);
        }

        private Rect GetRect(Point nextLocation, UIElement item)
        {
            // Places the header at the running offset with its desired size, then aligns it on the
            // cross axis inside the panel's own DesiredSize. Horizontal panels use the header's
            // VerticalAlignment; vertical panels use its HorizontalAlignment. Example: a
            // horizontal panel 40 high and a header 30 high with Center gives top = offset Y + 5;
            // Stretch gives height 40. Left and top are rounded up to whole units; width and
            // height are not.
            FrameworkElement element = item as FrameworkElement;
            double height = item.DesiredSize.Height;
            double top = nextLocation.Y;
            double width = item.DesiredSize.Width;
            double left = nextLocation.X;

            if (element != null)
            {
                if (this.Orientation == Orientation.Horizontal)
                {
                    switch (element.VerticalAlignment)
                    {
                        case VerticalAlignment.Top:
                            break;
                        case VerticalAlignment.Bottom:
                            top += this.DesiredSize.Height - item.DesiredSize.Height;
                            break;
                        case VerticalAlignment.Center:
                            top += (this.DesiredSize.Height - item.DesiredSize.Height) / 2;
                            break;
                        case VerticalAlignment.Stretch:
                            height = this.DesiredSize.Height;
                            break;
                    }
                }

                if (this.Orientation == Orientation.Vertical)
                {
                    switch (element.HorizontalAlignment)
                    {
                        case HorizontalAlignment.Left:
                            break;
                        case HorizontalAlignment.Center:
                            left += (this.DesiredSize.Width - item.DesiredSize.Width) / 2;
                            break;
                        case HorizontalAlignment.Right:
                            left += this.DesiredSize.Width - item.DesiredSize.Width;
                            break;
                        case HorizontalAlignment.Stretch:
                            width = this.DesiredSize.Width;
                            break;
                    }
                }
            }

            return new Rect(Math.Ceiling(left), Math.Ceiling(top), width, height);
        }

        /// <summary>Identifies the <see cref="Orientation" /> dependency property.</summary>
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation",
                typeof(Orientation), typeof(C1TabPanel), new PropertyMetadata(Orientation.Horizontal, OnOrientationPropertyChanged));

        /// <summary>
        /// Gets or sets a value indicating whether stacking should occur horizontally or vertically.
        /// </summary>
        /// <value>
        /// Default is <see cref="Orientation.Horizontal" />.
        /// </value>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        private static void OnOrientationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var me = d as C1TabPanel;
            var oldValue = (Orientation)e.OldValue;
            var newValue = (Orientation)e.NewValue;
            // A change of orientation, overlap or overlap direction each calls InvalidateMeasure,
            // which queues a new measure pass.
            if (newValue != oldValue)
            {
                me.InvalidateMeasure();
            }
        }

        internal static readonly DependencyProperty OverlapProperty = DependencyProperty.Register("Overlap",
                typeof(Int32), typeof(C1TabPanel), new PropertyMetadata(0, OnOverlapPropertyChanged));

        /// <summary>
        /// The property is registered with a default of 0, so reading it before a value is set
        /// yields no overlap.
        /// </summary>
        internal int Overlap
        {
            get { return (Int32)GetValue(OverlapProperty); }
            set { SetValue(OverlapProperty, value); }
        }

        private static void OnOverlapPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var me = d as C1TabPanel;
            var oldValue = (Int32)e.OldValue;
            var newValue = (Int32)e.NewValue;
            if (newValue != oldValue)
            {
                me.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Defaults to Left, so unless it is set, later ranks are drawn above earlier ones.
        /// </summary>
        internal static readonly DependencyProperty OverlapDirectionProperty = DependencyProperty.Register("OverlapDirection",
                typeof(C1TabPanelOverlapDirection), typeof(C1TabPanel), new PropertyMetadata(C1TabPanelOverlapDirection.Left, OnOverlapDirectionPropertyChanged));

        internal C1TabPanelOverlapDirection OverlapDirection
        {
            get { return (C1TabPanelOverlapDirection)GetValue(OverlapDirectionProperty); }
            set { SetValue(OverlapDirectionProperty, value); }
        }

        private static void OnOverlapDirectionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var me = d as C1TabPanel;
            var oldValue = (C1TabPanelOverlapDirection)e.OldValue;
            var newValue = (C1TabPanelOverlapDirection)e.NewValue;
            if (newValue != oldValue)
            {
                me.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Result of one CalculatePlaces pass. Places is indexed by rank and sized by the child
        /// count, so every rank must be below Children.Count. Ranks that are not placed keep the
        /// default empty Rect. ArrangedItems counts placed ranks plus ranks with no child index;
        /// UsedWidth and UsedHeight give the area covered.
        /// </summary>
        private class ArrangementInfo
        {
            /// <summary>
            /// Initializes a new instance of the ArrangementInfo class.
            /// </summary>
            /// <param name="qty">The quantity.</param>
            public ArrangementInfo(int qty)
            {
                this.Places = new Rect[qty];
            }

            public Rect[] Places { get; private set; }

            public int ArrangedItems { get; set; }

            public double UsedWidth { get; set; }

            public double UsedHeight { get; set; }
        }

        public C1TabPanel()
        {
            SetCustomDefaultValues();
        }
    }
}
