/*
 * Lays out tab items in a single row or column: pinned ranks first, then unpinned ranks from a
 * scroll offset, with neighbours overlapping and tabs that don't fit hidden. During measure,
 * MeasureItems decides which children are RootIsVisible by walking ranks and adding each tab's
 * size less the overlap, and MeasureOverride then sums the visible tabs. During arrange,
 * ArrangeOverride first resets _startRank to _measureStartRank. It then calls CalculatePlaces
 * repeatedly, stepping the start rank back while free space remains, arranges each tab, orders
 * their Z-index and passes the on-screen order back to the owning tab control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace C1.Silverlight
{
    public class C1TabPanel : Panel
    {
        /// <summary>
        /// The owning control, which supplies Ranking, PinnedItemsCount, SelectedIndex and Items;
        /// every layout method reads it directly, so it must be assigned before the first measure
        /// pass.
        /// </summary>
        internal C1TabControl TabControl;
        /// <summary>
        /// Start rank committed by the StartRank setter or by SyncMeasureStartRank; each arrange
        /// copies it back into _startRank, so a decrement made while filling free space lasts only
        /// until the next arrange unless it is synced.
        /// </summary>
        private int _measureStartRank;
        /// <summary>
        /// Count of unpinned ranks scrolled past: unpinned tabs are laid out from rank
        /// PinnedItemsCount + _startRank onward.
        /// </summary>
        private int _startRank;

        /// <summary>
        /// Aligns the panel to the top-left of its slot instead of stretching, so it occupies only
        /// the size returned by MeasureOverride.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            this.HorizontalAlignment = HorizontalAlignment.Left;
            this.VerticalAlignment = VerticalAlignment.Top;
        }

        #region Overloaded Methods
        /// <summary>
        /// Raised through OnVisibleItemsChanged when an arrange pass places a different number of
        /// ranks than VisibleItemsCount holds.
        /// </summary>
        internal event EventHandler VisibleItemsChanged;
        /// <summary>
        /// Updated by ArrangeOverride to the ArrangedItems count of the last arrangement, which
        /// includes pinned ranks and ranks with no child.
        /// </summary>
        internal int VisibleItemsCount { get; set; }
        internal List<object> VisibleItems { get; set; }

        /// <summary>
        /// Discards any step-back done in a previous arrange, so each arrange starts from the
        /// committed start rank.
        /// </summary>
        private void DefaultMeasureStartRank()
        {
            _startRank = _measureStartRank;
        }

        /// <summary>
        /// Commits the start rank reached during arrange, so the next arrange begins from it
        /// instead of reverting.
        /// </summary>
        internal void SyncMeasureStartRank()
        {
            _measureStartRank = _startRank;
        }

        /// <summary>
        /// The setter ignores unchanged, negative or too-large values; with 5 children, 5 is
        /// rejected and 4 accepted. An accepted value updates both fields and invalidates measure.
        /// </summary>
        internal int StartRank
        {
            get { return _startRank; }
            set
            {
                if (_startRank != value && value >= 0 && value < this.Children.Count)
                {
                    _startRank = value;
                    _measureStartRank = value;
                    this.InvalidateMeasure();
                }
            }
        }

        /// <summary>
        /// Marks which tabs get RootIsVisible and measures them, in three passes: pinned ranks,
        /// then unpinned ranks, then a backward pass over ranks scrolled off the front. A tab is
        /// shown only if its starting edge is still inside finalSize. With widths of 80, overlap 10
        /// and a width of 200, tabs start at 0, 70 and 140, and a fourth tab would start at 210 and
        /// be hidden.
        /// </summary>
        private void MeasureItems(Size finalSize,double safeOverlap)
        {
            // Running leading edge; only X is used when horizontal and only Y when vertical.
            Point nextLocation = new Point();

            // MEASURING THE PINNED TABS FROM LEFT TO RIGHT
            for (int i=0; i < this.TabControl.PinnedItemsCount; i++)
            {
                // A rank with no child (-1) is skipped and takes no room.
                int index = this.TabControl.Ranking.IndexFromRank(i);
                if (index != -1)
                {
                    C1TabItem tab = this.Children[index] as C1TabItem;

                    // Tests the tab's starting edge only, so a tab that starts inside the bounds
                    // is measured even if it runs past the far edge.
                    if ((this.Orientation == Orientation.Horizontal && nextLocation.X >= finalSize.Width) ||
                        (this.Orientation == Orientation.Vertical && nextLocation.Y >= finalSize.Height))
                    {
                        tab.RootIsVisible = false;
                    }
                    else
                    {
                        tab.RootIsVisible = true;
                        tab.Measure(finalSize);
                        // Collapsed tabs are still measured but don't advance the position.
                        if (tab.Visibility == Visibility.Visible)
                        {
                            if (this.Orientation == Orientation.Horizontal)
                            {
                                    nextLocation.X += tab.DesiredSize.Width - safeOverlap;
                            }
                            else
                            {
                                    nextLocation.Y += tab.DesiredSize.Height - safeOverlap;
                            }
                        }
                    }
                }
            }

            // MEASURING VISIBLE TABS FROM LEFT TO RIGHT. VOLVER A LA POSICION Y VERIFICAR SI HAY ESPACIO SUFICIENTE DE LO CONTRARIO OCULTAR.
            for (int i = this.TabControl.PinnedItemsCount; i < this.TabControl.Ranking.RankedCount; i++)
            {
                int index = this.TabControl.Ranking.IndexFromRank(i);
                if (index != -1)
                {
                    C1TabItem tab = this.Children[index] as C1TabItem;
                    if ((this.Orientation == Orientation.Horizontal && nextLocation.X >= finalSize.Width) ||
                         (this.Orientation == Orientation.Vertical && nextLocation.Y >= finalSize.Height))
                    {
                        tab.RootIsVisible = false;
                    }
                    else
                    {
                        tab.RootIsVisible = true;
                        tab.Measure(finalSize);
                        // Ranks before the start rank are measured and marked visible while space
                        // remains, but they don't advance the position, because in arrange they
                        // only come back through the step-back loop.
                        if (i >= this.StartRank + this.TabControl.PinnedItemsCount && tab.Visibility == Visibility.Visible)
                        {
                            if (this.Orientation == Orientation.Horizontal)
                            {
                                    nextLocation.X += tab.DesiredSize.Width - safeOverlap;
                            }
                            else
                            {
                                    nextLocation.Y += tab.DesiredSize.Height - safeOverlap;
                            }
                        }
                    }
                }
            }
            // Runs only when the leading edge is at most one overlap short of the far edge; with a
            // width of 300, overlap 10 and X at 200, it runs, since 200 <= 290.
            if ((this.Orientation == Orientation.Horizontal && nextLocation.X <= finalSize.Width - safeOverlap) ||
                            (this.Orientation == Orientation.Vertical && nextLocation.Y <= finalSize.Height - safeOverlap))
            {
                // MEASURING THE TABS WICH ARE NOT VISIBLE BUT HAVE PLACE TO MAKE THEM VISIBLE FROM RIGHT TO LEFT.
                for (int i = this.StartRank + this.TabControl.PinnedItemsCount - 1; i >= this.TabControl.PinnedItemsCount; i--)
                {
                    // Walks back from the rank just before the start rank down to the first
                    // unpinned rank, filling the free space with tabs that ArrangeOverride may
                    // scroll back into view.
                    int index = this.TabControl.Ranking.IndexFromRank(i);
                    if (index != -1)
                    {
                        C1TabItem tab = this.Children[index] as C1TabItem;
                        if ((this.Orientation == Orientation.Horizontal && nextLocation.X >= finalSize.Width) ||
                              (this.Orientation == Orientation.Vertical && nextLocation.Y >= finalSize.Height))
                        {
                            // Stops at the first tab that no longer fits; ranks further back keep
                            // whatever the second pass set.
                            break;
                        }
                        else
                        {
                            tab.RootIsVisible = true;

                            tab.Measure(finalSize);
                            if (tab.Visibility == Visibility.Visible)
                            {
                                if (this.Orientation == Orientation.Horizontal)
                                {
                                        nextLocation.X += tab.DesiredSize.Width - safeOverlap;
                                }
                                else
                                {
                                        nextLocation.Y += tab.DesiredSize.Height - safeOverlap;
                                }
                            }
                        }
                    }
                }
            }

            // Forces the selected tab visible and measured wherever it falls, so it keeps a
            // desired size even when scrolled out of the row.
            if (TabControl.SelectedIndex != -1)
            {
                if (this.Children[TabControl.SelectedIndex] is C1TabItem)
                {
                    (this.Children[this.TabControl.SelectedIndex] as C1TabItem).RootIsVisible = true;
                    (this.Children[TabControl.SelectedIndex] as C1TabItem).Measure(finalSize);
                }
            }
        }

        /// <summary>
        /// Sums the desired sizes of tabs that are both RootIsVisible and Visible along the
        /// orientation and takes the maximum across it. It then subtracts the safe overlap once per
        /// gap. Three tabs 80, 90 and 100 wide and 30 high, with a safe overlap of 10, give 270 -
        /// 20 = 250 by 30, clamped to availableSize.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            double usedWidth = 0;
            double usedHeight = 0;
            double safeOverlap = 0;
            int visibleItems = 0;

            // THE METHOD THAT MEASURES THE TABITEMS CONTROLTEMPLATES. IT CAN INVALIDATE MEASURING.
            MeasureItems(availableSize, Overlap);

            // MEASURING THE VISIBLE ITEMS. 
            for (var i = 0; i < this.Children.Count; i++)
            {
                var item = this.Children[i];
                // Every child is expected to be a C1TabItem here.
                if ((item as C1TabItem).RootIsVisible && item.Visibility == Visibility.Visible)
                {
                    if (this.Orientation == Orientation.Horizontal)
                    {
                        usedWidth += item.DesiredSize.Width;
                        usedHeight = Math.Max(usedHeight, item.DesiredSize.Height);
                    }
                    else
                    {
                        usedWidth = Math.Max(usedWidth, item.DesiredSize.Width);
                        usedHeight += item.DesiredSize.Height;
                    }
                    visibleItems++;
                }
            }

            // CALCULATING THE SAFE OVERLAP
            safeOverlap = visibleItems > 1 ? this.CalcSafeOverlap()* (visibleItems - 1) : 0;

            // CALCULATING THE FINAL SIZE OF THE C1TABPANEL
            if (this.Orientation == Orientation.Horizontal)
            {
                // Math.Max keeps the width non-negative when the overlap total exceeds the summed
                // widths.
                return new Size(Math.Min(availableSize.Width, Math.Max(0, usedWidth - safeOverlap)), Math.Min(availableSize.Height, usedHeight));
            }
            else
            {
                return new Size(Math.Min(availableSize.Width, usedWidth), Math.Min(availableSize.Height, Math.Max(0, usedHeight - safeOverlap)));
            }
        }

        /// <summary>
        /// Starts from Overlap clamped at 0 and lowers it to half the smallest along-axis size of
        /// any visible child, so two tabs never overlap by more than half a tab. With Overlap 20
        /// and widths 80 and 30, the result is min(20, 40, 15) = 15.
        /// </summary>
        private double CalcSafeOverlap()
        {
            double safeOverlap = Math.Max(0, this.Overlap);
            C1TabItem tab;
            foreach (var item in this.Children)
            {
                tab = item as C1TabItem;
                // Children that are not C1TabItem also limit the overlap, as long as they are
                // Visible.
                if ((tab == null) || (tab.RootIsVisible))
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

        /// <summary>
        /// Computes tab places, stepping the start rank back while the tail end is showing and room
        /// remains, then arranges the tabs, sets their Z-order and reports the visible items. It
        /// returns the size actually used, not finalSize.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            this.DefaultMeasureStartRank();
            // When finalSize has zero width or height, this empty arrangement is used as is, so
            // tabs get empty rects and the panel reports 0 by 0.
            var arrangement = new ArrangementInfo(this.Children.Count);

            if ((finalSize.Width > 0) && (finalSize.Height > 0))
            {
                double safeOverlap = CalcSafeOverlap();
                bool redo = true;
                while (redo)
                {
                    redo = false;
                    arrangement = this.CalculatePlaces(finalSize, safeOverlap);
                    // Tries to reveal one more tab only when some ranks didn't fit and the panel
                    // is scrolled forward.
                    if ((arrangement.ArrangedItems < this.TabControl.Ranking.RankedCount) && (this.StartRank > 0))
                    {
                        // Child of the unpinned rank just before the current start rank, the one
                        // that would come back into view.
                        int index = this.TabControl.Ranking.IndexFromRank(this.StartRank + this.TabControl.PinnedItemsCount - 1);
                        Size sizeUsed = new Size();
                        if (index != -1)
                            sizeUsed = this.Children[index].DesiredSize;
                        // True when the arrangement reached the last ranked item, so the free
                        // space is at the trailing end and scrolling back can use it.
                        bool ultimo = (_startRank + arrangement.ArrangedItems == this.TabControl.Ranking.RankedCount);
                        // The revealed tab must fit after the overlap: with a width of 400, used
                        // width 330, a previous tab 80 wide and an overlap of 10, 400 >= 400
                        // passes and the panel steps back.
                        if (ultimo && ((this.Orientation == Orientation.Horizontal && finalSize.Width >= (arrangement.UsedWidth + sizeUsed.Width - safeOverlap)) ||
                                           (this.Orientation == Orientation.Vertical && finalSize.Height >= (arrangement.UsedHeight + sizeUsed.Height - safeOverlap))))
                        {
                            // Only _startRank changes; _measureStartRank stays put, so the change
                            // is undone at the next arrange unless SyncMeasureStartRank commits
                            // it.
                            _startRank--;
                            if (_startRank != -1)
                            {
                                // Marks the newly revealed tab visible, because CalculatePlaces
                                // stops at the first tab whose RootIsVisible is false.
                                int index2 = this.TabControl.Ranking.IndexFromRank(_startRank + this.TabControl.PinnedItemsCount);
                                if (index2 != -1)
                                    (this.Children[index2] as C1TabItem).RootIsVisible = true;
                            }

                            // Each repeat lowers _startRank and requires StartRank > 0, so the
                            // loop ends when nothing more fits or the start rank reaches 0.
                            redo = true;
                        }
                    }
                }
            }

            // Keyed by each placed tab's leading coordinate, so sorting by key gives on-screen
            // order; when two tabs share a coordinate, the first one added is kept.
            Dictionary<double, object> itemsInOrdered = new Dictionary<double, object>();

            // Arrangement of each tabItem
            for (int i = 0; i < this.Children.Count; i++)
            {
                // A child with no rank gets -1 and is arranged into an empty rect.
                int visibleRank = this.TabControl.Ranking.RankFromIndex(i);
                C1TabItem tabItem = this.Children[i] as C1TabItem;
                // Tabs with RootIsVisible false are not arranged in this pass.
                if (tabItem.RootIsVisible)
                {
                    if (visibleRank == -1)
                        tabItem.Arrange(new Rect());
                    else
                    {
                        // Ranks that CalculatePlaces did not place still hold a default empty
                        // Rect, so those tabs are arranged at zero size.
                        tabItem.Arrange(arrangement.Places[visibleRank]);
                        // Zero-size places, whether collapsed tabs or unplaced ranks, are left out
                        // of the reported visible items.
                        if (arrangement.Places[visibleRank].Width > 0 && arrangement.Places[visibleRank].Height > 0)
                        {
                            if (this.Orientation == Orientation.Horizontal)
                            {
                                if (!itemsInOrdered.ContainsKey(arrangement.Places[visibleRank].Left))
                                    itemsInOrdered.Add(arrangement.Places[visibleRank].Left, this.TabControl.Items[i]);
                            }
                            else
                            {
                                if (!itemsInOrdered.ContainsKey(arrangement.Places[visibleRank].Top))
                                    itemsInOrdered.Add(arrangement.Places[visibleRank].Top, this.TabControl.Items[i]);

                            }
                        }
                    }
                }
            }

            // Z-order is set after every arrange, since the selected tab and the overlap direction
            // decide which neighbour draws on top.
            this.SetZIndex();

            // The event fires only when the placed count changes, not on every arrange.
            if (this.VisibleItemsCount != arrangement.ArrangedItems)
            {
                this.VisibleItemsCount = arrangement.ArrangedItems;
                this.OnVisibleItemsChanged();
            }

            // Hands the tab control its visible items sorted left-to-right or top-to-bottom.
            this.TabControl.ChangeVisibleItems(itemsInOrdered.OrderBy(x => x.Key).Select(x => x.Value).ToList());
            return new Size(Math.Max(0, arrangement.UsedWidth), Math.Max(0, arrangement.UsedHeight));
        }

        internal void OnVisibleItemsChanged()
        {
            if (this.VisibleItemsChanged != null)
            {
                this.VisibleItemsChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Measures the item's rects and returns an arrangement array of the 
        /// pinned and visible items.
        /// </summary>
        private ArrangementInfo CalculatePlaces(Size finalSize,double safeOverlap)
        {
            // Places is indexed by rank and sized to the child count; ranks that are not placed
            // keep an empty Rect.
            var arrangement = new ArrangementInfo(this.Children.Count);
            Point nextLocation = new Point();
            // Set when a pinned tab fails to fit, so the unpinned loop places nothing.
            bool forcedStop = false;

            // PINNED TABS FROM LEFT TO RIGHT.
            for (int i = 0; i < this.TabControl.PinnedItemsCount; i++)
            {
                int index = this.TabControl.Ranking.IndexFromRank(i);
                // Ranks with no child count as arranged without using space, so ArrangedItems
                // counts ranks consumed, not tabs drawn.
                if (index == -1)
                    arrangement.ArrangedItems++;
                else
                {
                    C1TabItem tab = this.Children[index] as C1TabItem;

                    // The rect is taken at the current position before the position advances past
                    // this tab.
                    Rect placement = GetRect(nextLocation, tab);
                    if (tab.Visibility == Visibility.Visible)
                    {
                        if (this.Orientation == Orientation.Horizontal)
                        {
                                nextLocation.X += tab.DesiredSize.Width - safeOverlap;
                        }
                        else
                        {
                                nextLocation.Y += tab.DesiredSize.Height - safeOverlap;
                        }
                    }

                    // After the advance, nextLocation plus safeOverlap is this tab's far edge, and
                    // it must not pass finalSize. With a width of 200, overlap 10 and widths of
                    // 80, the second tab ends at 150 and fits, while the third ends at 220 and
                    // stops placement.
                    if (!tab.RootIsVisible || (this.Orientation == Orientation.Horizontal && nextLocation.X + safeOverlap > finalSize.Width) ||
                         (this.Orientation == Orientation.Vertical && nextLocation.Y + safeOverlap > finalSize.Height))
                    {
                        forcedStop = true;
                        break;
                    }

                    arrangement.Places[i] = placement;

                    arrangement.ArrangedItems++;
                    if (tab.Visibility == Visibility.Visible)
                    {
                        if (this.Orientation == Orientation.Horizontal)
                        {
                            // UsedWidth becomes the far edge of the last placed tab, not a sum of
                            // widths.
                            arrangement.UsedWidth = nextLocation.X + safeOverlap;
                            arrangement.UsedHeight = Math.Max(arrangement.UsedHeight, tab.DesiredSize.Height);
                        }
                        else
                        {
                            arrangement.UsedWidth = Math.Max(arrangement.UsedWidth, tab.DesiredSize.Width);
                            arrangement.UsedHeight = nextLocation.Y + safeOverlap;
                        }
                    }
                }
            }
            // Unpinned placement starts at the first rank after the scroll offset; ranks between
            // the pinned ones and the start rank get no place.
            for (int i = this.StartRank + this.TabControl.PinnedItemsCount; i < this.TabControl.Ranking.RankedCount; i++)
            {
                if (forcedStop)
                {
                    forcedStop = false;
                    break;
                }

                int index = this.TabControl.Ranking.IndexFromRank(i);
                if (index == -1)
                    arrangement.ArrangedItems++;
                else
                {
                    C1TabItem tab = this.Children[index] as C1TabItem;

                    Rect placement = GetRect(nextLocation, tab);

                    if (tab.Visibility == Visibility.Visible)
                    {
                        if (this.Orientation == Orientation.Horizontal)
                        {
                                nextLocation.X += tab.DesiredSize.Width - safeOverlap;
                        }
                        else
                        {
                                nextLocation.Y += tab.DesiredSize.Height - safeOverlap;
                        }
                    }

                    if (!tab.RootIsVisible || (this.Orientation == Orientation.Horizontal && nextLocation.X + safeOverlap > finalSize.Width) ||
                         (this.Orientation == Orientation.Vertical && nextLocation.Y + safeOverlap > finalSize.Height))
                    {
                        // The first tab that doesn't fit ends placement, so later ranks are never
                        // placed even if they are smaller, which keeps the row contiguous.
                        break;
                    }

                    arrangement.Places[i] = placement;

                    arrangement.ArrangedItems++;
                    if (tab.Visibility == Visibility.Visible)
                    {
                        if (this.Orientation == Orientation.Horizontal)
                        {
                            arrangement.UsedWidth = nextLocation.X + safeOverlap;
                            arrangement.UsedHeight = Math.Max(arrangement.UsedHeight, tab.DesiredSize.Height);
                        }
                        else
                        {
                            arrangement.UsedWidth = Math.Max(arrangement.UsedWidth, tab.DesiredSize.Width);
                            arrangement.UsedHeight = nextLocation.Y + safeOverlap;
                        }
                    }
                }
            }
            // Keeps the reported size non-negative.
            if (arrangement.UsedWidth < 0 || arrangement.UsedHeight < 0)
            {
                arrangement.UsedWidth = Math.Max(0, arrangement.UsedWidth);
                arrangement.UsedHeight = Math.Max(0, arrangement.UsedHeight);
            }

            return arrangement;
        }

        /// <summary>
        /// Sets Z-order by rank according to OverlapDirection, then lifts the selected tab to
        /// Children.Count. Right gives earlier ranks higher values and Left gives later ranks
        /// higher values. RightLeftFromSelected peaks at the selected rank: with 5 children and the
        /// selected tab at rank 2, ranks 0 to 4 get 3, 4, 5, 4, 3.
        /// </summary>
        private void SetZIndex()
        {
            if (this.Children.Count == 0)
                return;

            int selectedIndex = this.TabControl.SelectedIndex;
            // With nothing selected, the first child is treated as selected and raised to the top.
            if (selectedIndex == -1)
                selectedIndex = 0;
            // An unranked selected child gives -1, which is clamped to rank 0.
            int currentZIndex = Math.Max(0, this.TabControl.Ranking.RankFromIndex(selectedIndex));
            switch (this.OverlapDirection)
            {
                case C1TabPanelOverlapDirection.Right:
                    for (int i = 0; i < this.TabControl.Ranking.RankedCount; i++)
                    {
                        int itemIndex = this.TabControl.Ranking.IndexFromRank(i);
                        Canvas.SetZIndex(this.Children[itemIndex], this.Children.Count - i);
                    }
                    break;
                case C1TabPanelOverlapDirection.Left:
                    for (int i = 0; i < this.TabControl.Ranking.RankedCount; i++)
                    {
                        int itemIndex = this.TabControl.Ranking.IndexFromRank(i);
                        Canvas.SetZIndex(this.Children[itemIndex], i);
                    }
                    break;
                case C1TabPanelOverlapDirection.RightLeftFromSelected:
                    for (int i = 0; i < currentZIndex; i++)
                    {
                        int itemIndex = this.TabControl.Ranking.IndexFromRank(i);
                        Canvas.SetZIndex(this.Children[itemIndex], this.Children.Count - currentZIndex + i);
                    }
                    for (int i = currentZIndex; i < this.TabControl.Ranking.RankedCount; i++)
                    {
                        int itemIndex = this.TabControl.Ranking.IndexFromRank(i);
                        Canvas.SetZIndex(this.Children[itemIndex], this.Children.Count - i + currentZIndex);
                    }
                    break;
            }

            // Applied last so it overrides the value the loops gave the selected tab.
            Canvas.SetZIndex(this.Children[selectedIndex], this.Children.Count);
        }
        /// <summary>
        /// Places an item at nextLocation with its desired size, aligned across the layout axis
        /// against the panel's DesiredSize from measure. Horizontally, with a panel 40 high and a
        /// tab 30 high, Bottom adds 10 to top, Center adds 5 and Stretch uses a height of 40. Left
        /// and top are rounded up with Math.Ceiling, while width and height are not.
        /// </summary>
        private Rect GetRect(Point nextLocation,UIElement item)
        {
            FrameworkElement element = item as FrameworkElement;

            double height = item.DesiredSize.Height,
            top = nextLocation.Y,
            width = item.DesiredSize.Width,
            left = nextLocation.X;
            if (element != null)
            {
                if (this.Orientation == Orientation.Horizontal)
                {
                    switch (element.VerticalAlignment)
                    {
                        case System.Windows.VerticalAlignment.Top:
                            break;
                        case System.Windows.VerticalAlignment.Bottom:
                            top += this.DesiredSize.Height - item.DesiredSize.Height;
                            break;
                        case System.Windows.VerticalAlignment.Center:
                            top += (this.DesiredSize.Height - item.DesiredSize.Height) / 2;
                            break;
                        case System.Windows.VerticalAlignment.Stretch:
                            height = this.DesiredSize.Height;
                            break;
                    }
                }

                if (this.Orientation == Orientation.Vertical)
                {
                    switch (element.HorizontalAlignment)
                    {
                        case System.Windows.HorizontalAlignment.Left:
                            break;
                        case System.Windows.HorizontalAlignment.Center:
                            left += (this.DesiredSize.Width - item.DesiredSize.Width) / 2;
                            break;
                        case System.Windows.HorizontalAlignment.Right:
                            left += this.DesiredSize.Width - item.DesiredSize.Width;
                            break;
                        case System.Windows.HorizontalAlignment.Stretch:
                            width = this.DesiredSize.Width;
                            break;
                    }
                }
            }

            // Rounding up only the position keeps the edges on whole pixels; accumulated overlaps
            // can otherwise leave fractions.
            return new Rect(Math.Ceiling(left), Math.Ceiling(top), width, height);
        }
        #endregion Overloaded Methods

        #region Public Properties
        /// <summary>
        /// Axis the tabs run along; defaults to Horizontal, and a change invalidates measure.
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Any change of orientation redoes measure and arrange, because every along-axis
        /// calculation switches between X/Width and Y/Height.
        /// </summary>
        private static void OnOrientationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var panel = d as C1TabPanel;
            Orientation oldValue = (Orientation)e.OldValue;
            Orientation newValue = (Orientation)e.NewValue;

            if (newValue != oldValue)
            {
                panel.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Requested overlap between adjacent tabs. MeasureItems uses it directly, while
        /// MeasureOverride and arrange use the reduced value from CalcSafeOverlap.
        /// </summary>
        internal int Overlap
        {
            get { return (int)GetValue(OverlapProperty); }
            set { SetValue(OverlapProperty, value); }
        }

        /// <summary>
        /// A new overlap value changes every tab's position, so measure is invalidated.
        /// </summary>
        private static void OnOverlapPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var panel = d as C1TabPanel;
            int oldValue = (int)e.OldValue;
            int newValue = (int)e.NewValue;

            if (newValue != oldValue)
            {
                panel.InvalidateMeasure();
            }
        }
        
        /// <summary>
        /// Decides only the Z-order in SetZIndex; defaults to Left.
        /// </summary>
        internal C1TabPanelOverlapDirection OverlapDirection
        {
            get { return (C1TabPanelOverlapDirection)GetValue(OverlapDirectionProperty); }
            set { SetValue(OverlapDirectionProperty, value); }
        }

        /// <summary>
        /// Invalidating measure also causes a new arrange, which is where SetZIndex runs.
        /// </summary>
        private static void OnOverlapDirectionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var panel = d as C1TabPanel;
            C1TabPanelOverlapDirection oldValue = (C1TabPanelOverlapDirection)e.OldValue;
            C1TabPanelOverlapDirection newValue = (C1TabPanelOverlapDirection)e.NewValue;

            if (newValue != oldValue)
            {
                panel.InvalidateMeasure();
            }
        }
        #endregion Public Properties

        #region Dependency Properties
        /// <summary>
        /// Registered with Horizontal as its default and OnOrientationPropertyChanged as its
        /// callback.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(C1TabPanel), new PropertyMetadata(Orientation.Horizontal, new PropertyChangedCallback(OnOrientationPropertyChanged)));
        #endregion

        #region Internal Dependency Properties
        internal static readonly DependencyProperty OverlapProperty =
            DependencyProperty.Register("Overlap", typeof(int), typeof(C1TabPanel), new PropertyMetadata(new PropertyChangedCallback(OnOverlapPropertyChanged)));
        /// <summary>
        /// Registered with Left as its default, matching the Left case in SetZIndex.
        /// </summary>
        internal static readonly DependencyProperty OverlapDirectionProperty =
            DependencyProperty.Register("OverlapDirection", typeof(C1TabPanelOverlapDirection), typeof(C1TabPanel), 
                new PropertyMetadata(C1TabPanelOverlapDirection.Left, new PropertyChangedCallback(OnOverlapDirectionPropertyChanged)));
        #endregion
    
        /// <summary>
        /// Applies the top-left alignment defaults; TabControl is assigned separately and must be
        /// set before layout.
        /// </summary>
        public C1TabPanel() : base()
        {
            SetCustomDefaultValues();
        }

        /// <summary>
        /// Class used to measure the items.
        /// </summary>
        private class ArrangementInfo
        {
            /// <summary>
            /// Places gets one slot per child; CalculatePlaces indexes it by rank.
            /// </summary>
            public ArrangementInfo(int qty)
            {
                this.Places = new Rect[qty];
            }
            
            public Rect[] Places { get; private set; }
            
            /// <summary>
            /// Counts ranks consumed in order, including pinned ranks and ranks with no child;
            /// ArrangeOverride compares it with RankedCount to see whether everything fit.
            /// </summary>
            public int ArrangedItems { get; set; }
            
            /// <summary>
            /// Far edge of the last placed tab along the axis, or the tallest or widest tab across
            /// it, depending on orientation.
            /// </summary>
            public double UsedWidth { get; set; }
            
            public double UsedHeight { get; set; }
        }
    }
}
