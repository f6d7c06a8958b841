/*
 * Lays out a tab strip in one row (Horizontal) or one column (Vertical), letting neighbouring tabs
 * overlap by a clamped amount and scrolling the non-pinned tabs from a start rank. Order comes
 * from the owning tab control's Ranking, which maps ranks to child indexes; pinned tabs take ranks
 * 0 to PinnedItemsCount - 1 and are laid out first. The measure pass decides which tabs fit and
 * records this in each item's RootIsVisible. The arrange pass reads those flags, computes one
 * rectangle per rank, may pull earlier tabs into view when the last tab already fits, then sets
 * z-order and reports the on-screen items back to the tab control. TabControl must be assigned
 * before layout runs, since both passes read it.
 */
namespace C1.Xaml
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Windows.Foundation;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;

    /// <summary>
    /// Both layout passes cast children to C1TabItem and read or set their RootIsVisible flag,
    /// which carries the measure pass's fit decision into the arrange pass.
    /// </summary>
    public class C1TabPanel : Panel
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="C1TabPanel"/> class.
        /// </summary>
        public C1TabPanel()
        {
            // set default values
            this.SetCustomDefaultValues();
        }
        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets the orientation in which the tabs are placed.
        /// </summary>
        /// <value>
        /// One of the <see cref="Orientation"/> values.
        /// The default value is Horizontal.
        /// </value>
        public Orientation Orientation
        {
            get { return (Orientation)this.GetValue(OrientationProperty); }
            set { this.SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Orientation"/> dependency property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="Orientation"/> dependency property.
        /// </value>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register(
            "Orientation",
            typeof(Orientation),
            typeof(C1TabPanel),
            new PropertyMetadata(
                Orientation.Horizontal,
                new PropertyChangedCallback(OnOrientationPropertyChanged)));

        /// <summary>
        /// OrientationProperty property changed handler.
        /// </summary>
        /// <param name="d">C1TabPanel that changed its Orientation.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnOrientationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TabPanel panel = d as C1TabPanel;

            Orientation oldOrientation = (Orientation)e.OldValue;

            Orientation newOrientation = (Orientation)e.NewValue;

            // Measure is invalidated only on a real change; both layout passes branch on
            // Orientation for every tab.
            if (newOrientation != oldOrientation)
            {
                panel.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating by how much pixels each tab will
        /// overlap next tab's left edge (when orientation is horizontal)
        /// or next tab's top edge (when orientation is vertical).
        /// </summary>
        internal int Overlap
        {
            // Value in pixels; CalcSafeOverlap turns negative values into 0 and cuts large ones to
            // half the smallest visible tab extent, but MeasureItems receives the value as set.
            get { return (int)this.GetValue(OverlapProperty); }
            set { this.SetValue(OverlapProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Overlap"/> dependency property.
        /// </summary>
        internal static readonly DependencyProperty OverlapProperty =
            DependencyProperty.Register(
            "Overlap",
            typeof(int),
            typeof(C1TabPanel),
            new PropertyMetadata(0, new PropertyChangedCallback(OnOverlapPropertyChanged)));

        /// <summary>
        /// OverlapProperty property changed handler.
        /// </summary>
        /// <param name="d">C1TabPanel that changed its Overlap.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnOverlapPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TabPanel panel = d as C1TabPanel;

            int oldOverlap = (int)e.OldValue;

            int newOverlap = (int)e.NewValue;

            // As with Orientation, only a changed value requests a new measure, and the arrange
            // that follows uses the new spacing.
            if (newOverlap != oldOverlap)
            {
                panel.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating how tabs will overlap.
        /// </summary>
        internal C1TabPanelOverlapDirection OverlapDirection
        {
            get { return (C1TabPanelOverlapDirection)this.GetValue(OverlapDirectionProperty); }
            set { this.SetValue(OverlapDirectionProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="OverlapDirection"/> dependency property.
        /// </summary>
        internal static readonly DependencyProperty OverlapDirectionProperty =
            DependencyProperty.Register(
            "OverlapDirection",
            typeof(C1TabPanelOverlapDirection),
            typeof(C1TabPanel),
            new PropertyMetadata(C1TabPanelOverlapDirection.Left, new PropertyChangedCallback(OnOverlapDirectionPropertyChanged)));

        /// <summary>
        /// OverlapDirectionProperty property changed handler.
        /// </summary>
        /// <param name="d">C1TabPanel that changed its OverlapDirection.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnOverlapDirectionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TabPanel panel = d as C1TabPanel;

            C1TabPanelOverlapDirection oldOverlapDirection = (C1TabPanelOverlapDirection)e.OldValue;

            C1TabPanelOverlapDirection newOverlapDirection = (C1TabPanelOverlapDirection)e.NewValue;

            // OverlapDirection is read only by SetZIndex, which runs at the end of every arrange,
            // so invalidating measure is enough to reapply it.
            if (newOverlapDirection != oldOverlapDirection)
            {
                panel.InvalidateMeasure();
            }
        }
        #endregion

        #region events
        /// <summary>
        /// Occurs when visible items changed.
        /// </summary>
        EventHandler visibleItemsChanged;
        /// <summary>
        /// Occurs when visible items changed.
        /// </summary>
        internal event EventHandler VisibleItemsChanged
        {
            add
            {
                // Lock-free add: read the current delegate, build the combined one, and publish it
                // with CompareExchange only if the field still holds what was read; if another
                // thread swapped it meanwhile, wasHandler differs from previousHandler and the
                // loop retries with the newer value.
                EventHandler wasHandler = this.visibleItemsChanged;
                EventHandler previousHandler;

                do
                {
                    previousHandler = wasHandler;
                    EventHandler newHandler = (EventHandler)Delegate.Combine(previousHandler, value);
                    wasHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.visibleItemsChanged, newHandler, previousHandler);
                }
                while (wasHandler != previousHandler);
            }
            remove
            {
                // Same retry loop as add, using Delegate.Remove, so concurrent subscribe and
                // unsubscribe calls are not lost.
                EventHandler wasHandler = this.visibleItemsChanged;
                EventHandler previousHandler;

                do
                {
                    previousHandler = wasHandler;

                    EventHandler newHandler = (EventHandler)Delegate.Remove(previousHandler, value);

                    wasHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.visibleItemsChanged, newHandler, previousHandler);
                }
                while (wasHandler != previousHandler);
            }
        }
        #endregion

        #region public members

        /// <summary>
        /// The tab control that owns this panel.
        /// </summary>
        internal C1TabControl TabControl;

        /// <summary>
        /// Gets or sets a value indicating the amount of tabs that are visible.
        /// </summary>
        internal int VisibleItemsCount { get; set; }

        /// <summary>
        /// Gets or sets a copy of this TabControl's Items visible.
        /// </summary>
        internal List<object> VisibleItems { get; set; }
        #endregion

        #region private properties

        /// <summary>
        /// Gets or sets a value indicating the index of the tab that should be
        /// rendered in the far left (or top, when vertical) portion of the panel.
        /// </summary>
        private int _measureStartRank;

        /// <summary>
        /// The real value of <see cref="_measureStartRank"/> that is used in MeasureOverride.
        /// </summary>
        private int _startRank;

        #endregion

        #region private methods
        /// <summary>
        /// Sets the custom default values for this class. This is a place when no overriding done in XAML.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            // Left and Top alignment keep the panel at the size MeasureOverride returns inside its
            // layout slot instead of stretching it; values set in XAML still take precedence.
            this.HorizontalAlignment = Windows.UI.Xaml.HorizontalAlignment.Left;
            this.VerticalAlignment = Windows.UI.Xaml.VerticalAlignment.Top;
        }

        /// <summary>
        /// Fix the StartRank value after Measure pass to avoid non rendering criticals tabs.
        /// </summary>
        private void DefaultMeasureStartRank()
        {
            // Each arrange starts from the rank last set through StartRank or
            // SyncMeasureStartRank, discarding decrements an earlier arrange made to _startRank,
            // so repeated arranges do not keep shifting the strip.
            _startRank = _measureStartRank;
        }

        /// <summary>
        /// Sync the value of _measureStartRank with the current value of _startRank.
        /// </summary>
        internal void SyncMeasureStartRank()
        {
            // Makes the start rank chosen by the last arrange, including its decrements, the
            // baseline that the next arrange resets to.
            _measureStartRank = _startRank;
        }

        /// <summary>
        /// Gets or sets a value indicating the index of the tab that should be
        /// rendered in the far left (top) portion of the panel.
        /// </summary>
        internal int StartRank
        {
            get { return this._startRank; }
            set
            {
                // Unchanged values and values outside 0 to Children.Count - 1 are ignored; an
                // accepted value updates both the working and the baseline rank and requests a new
                // measure.
                if (this._startRank != value &&
                    value >= 0 &&
                    value < this.Children.Count)
                {
                    this._startRank = value;
                    this._measureStartRank = value;
                    this.InvalidateMeasure();
                }
            }
        }

        /// <summary>
        /// Measures tabs in rank order and sets each one's RootIsVisible, which MeasureOverride and
        /// CalculatePlaces read later. A running location advances by each visible tab's desired
        /// extent minus safeOverlap, and a tab whose start lies at or beyond the available extent
        /// is hidden. Ranks between the pinned tabs and StartRank are measured but do not advance
        /// the location in the second loop; the third loop then walks back from the rank before the
        /// start while space remains. Example: width 300, 100-wide tabs, overlap 0: starts 0, 100,
        /// 200, and a fourth tab starting at 300 is hidden.
        /// </summary>
        private void MeasureItems(Size finalSize, double safeOverlap)
        {
            Point nextLocation = new Point();

            int pinnedItemsId, pinnedItemIndex;
            C1TabItem pinnedItem;

            int restedItemId, orderedItemIndex;
            C1TabItem orderedItem;

            int startItemId, startItemIndex;
            C1TabItem startItem;

            // Pinned Tabs
            for (pinnedItemsId = 0; pinnedItemsId < this.TabControl.PinnedItemsCount; pinnedItemsId++)
            {
                pinnedItemIndex = this.TabControl.Ranking.IndexFromRank(pinnedItemsId);

                if (pinnedItemIndex != -1)
                {
                    pinnedItem = this.Children[pinnedItemIndex] as C1TabItem;

                    // A tab starting exactly at the edge, X equal to Width, already counts as
                    // outside and is hidden without being measured.
                    if (((Orientation == Orientation.Horizontal) && (nextLocation.X >= finalSize.Width))
                        || ((Orientation == Orientation.Vertical) && (nextLocation.Y >= finalSize.Height)))
                    {
                        pinnedItem.RootIsVisible = false;
                        continue;
                    }

                    pinnedItem.RootIsVisible = true;
                    // Only tabs that still start inside the panel are measured here.
                    pinnedItem.Measure(finalSize);

                    // A collapsed tab is measured but takes no space, so the next tab starts at
                    // the same location.
                    if (pinnedItem.Visibility == Visibility.Visible)
                    {
                        if (this.Orientation == Orientation.Horizontal)
                        {
                            nextLocation.X += (pinnedItem.DesiredSize.Width - safeOverlap);
                        }
                        else
                        {
                            nextLocation.Y += (pinnedItem.DesiredSize.Height - safeOverlap);
                        }
                    }
                }
            }

            // Ordinal Tabs from Start
            for (restedItemId = this.TabControl.PinnedItemsCount; restedItemId < this.TabControl.Ranking.RankedCount; restedItemId++)
            {
                orderedItemIndex = this.TabControl.Ranking.IndexFromRank(restedItemId);

                if (orderedItemIndex != -1)
                {
                    orderedItem = this.Children[orderedItemIndex] as C1TabItem;

                    if (orderedItem != null)
                    {
                        if (((Orientation == Orientation.Horizontal) && (nextLocation.X >= finalSize.Width))
                            || ((Orientation == Orientation.Vertical) && (nextLocation.Y >= finalSize.Height)))
                        {
                            orderedItem.RootIsVisible = false;
                            continue;
                        }

                        orderedItem.RootIsVisible = true;

                        orderedItem.Measure(finalSize);

                        // Ranks before StartRank + PinnedItemsCount are scrolled off the start and
                        // do not consume space; only ranks from the start rank on push the
                        // location forward.
                        if ((restedItemId >= this.StartRank + this.TabControl.PinnedItemsCount) && (orderedItem.Visibility == Visibility.Visible))
                        {
                            if (this.Orientation == Orientation.Horizontal)
                            {
                                nextLocation.X += (orderedItem.DesiredSize.Width - safeOverlap);
                            }
                            else
                            {
                                nextLocation.Y += (orderedItem.DesiredSize.Height - safeOverlap);
                            }
                        }
                    }
                }
            }

            // Ordinal Tabs before Start, while space remains
            if (((this.Orientation == Orientation.Horizontal) && (nextLocation.X <= (finalSize.Width - safeOverlap)))
                || ((this.Orientation == Orientation.Vertical) && (nextLocation.Y <= (finalSize.Height - safeOverlap))))
            {
                // Walks backward from the rank just before the start, so tabs nearest the start
                // are added first; the enclosing check enters only when at least safeOverlap of
                // room remains, and the break stops at the first tab that would start at or past
                // the edge.
                for (startItemId = this.StartRank + this.TabControl.PinnedItemsCount - 1; startItemId >= this.TabControl.PinnedItemsCount; startItemId--)
                {
                    startItemIndex = this.TabControl.Ranking.IndexFromRank(startItemId);

                    if (startItemIndex != -1)
                    {
                        startItem = this.Children[startItemIndex] as C1TabItem;
                        if (((this.Orientation == Orientation.Horizontal) && (nextLocation.X >= finalSize.Width))
                            || ((this.Orientation == Orientation.Vertical) && (nextLocation.Y >= finalSize.Height)))
                        {
                            break;
                        }

                        startItem.RootIsVisible = true;

                        startItem.Measure(finalSize);

                        // Only non-collapsed tabs advance the location, matching the forward
                        // loops.
                        if (startItem.Visibility == Visibility.Visible)
                        {
                            if (this.Orientation == Orientation.Horizontal)
                            {
                                nextLocation.X += (startItem.DesiredSize.Width - safeOverlap);
                            }
                            else
                            {
                                nextLocation.Y += (startItem.DesiredSize.Height - safeOverlap);
                            }
                        }
                    }
                }
            }

            // Measure Selected Tab always
            if ((this.TabControl.SelectedIndex != -1) && (this.Children[this.TabControl.SelectedIndex] is C1TabItem))
            {
                (this.Children[this.TabControl.SelectedIndex] as C1TabItem).RootIsVisible = true;
                (this.Children[this.TabControl.SelectedIndex] as C1TabItem).Measure(finalSize);
            }
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the size that this <see cref="C1TabPanel"/> panel requires.
        /// </summary>
        /// <param name="availableSize">The available size that the parent element can give to the child elements.</param>
        /// <returns>The size that this element determines it needs during the layout.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // The desired size is the sum of the shown tabs' extents along the orientation minus
            // one overlap per gap, and the largest extent across it, each capped by availableSize.
            double overflowWidth = 0;
            double overflowHeight = 0;
            double overflowOverlap = 0;
            int visibleCount = 0;

            // MeasureItems gets the raw Overlap because CalcSafeOverlap reads DesiredSize and
            // RootIsVisible, which are only current after this call; that is why CalcSafeOverlap
            // is called further down.
            this.MeasureItems(availableSize, this.Overlap); // do a simple measure of next item locations

            // this loop sums the sizes of the visible tabs
            int idx;
            for (idx = 0; idx < this.Children.Count; idx++)
            {
                UIElement child = this.Children[idx];

                // Only tabs MeasureItems marked RootIsVisible and that are not collapsed count;
                // every child is cast to C1TabItem here.
                if (((child as C1TabItem).RootIsVisible) && (child.Visibility == Visibility.Visible))
                {
                    if (this.Orientation == Orientation.Horizontal)
                    {
                        overflowWidth += child.DesiredSize.Width;
                        overflowHeight = Math.Max(overflowHeight, child.DesiredSize.Height);
                    }
                    else
                    {
                        overflowWidth = Math.Max(overflowWidth, child.DesiredSize.Width);
                        overflowHeight += child.DesiredSize.Height;
                    }

                    visibleCount++;
                }
            }

            // Overlap counts once per gap: three visible 100-pixel tabs with safeOverlap 10 give
            // 300 - 2 × 10 = 280. With zero or one visible tab there is no gap.
            overflowOverlap = visibleCount > 1 ? this.CalcSafeOverlap() * (visibleCount - 1) : 0;

            Size exactOverFlow;

            if (this.Orientation == Orientation.Horizontal)
            {
                // Max(0, ...) keeps the along-axis size non-negative before Min caps it at the
                // available size; an unbounded available size leaves the summed values unchanged.
                exactOverFlow = new Size(
                Math.Min(availableSize.Width, Math.Max(0, overflowWidth - overflowOverlap)),
                Math.Min(availableSize.Height, overflowHeight));
            }
            else
            {
                exactOverFlow = new Size(
                Math.Min(availableSize.Width, overflowWidth),
                Math.Min(availableSize.Height, Math.Max(0, overflowHeight - overflowOverlap)));
            }

            return exactOverFlow;
        }

        #region Overlaps Adminitration

        /// <summary>
        /// Clamps Overlap to at least 0 and at most half of the smallest along-axis DesiredSize
        /// among visible children. Example: Overlap 30 with visible widths 100 and 40 gives Min(30,
        /// 50, 20) = 20; Overlap -5 gives 0. Children that are not C1TabItem always count,
        /// C1TabItems only when RootIsVisible. The result reflects DesiredSize, so it is meaningful
        /// only after a measure.
        /// </summary>
        private double CalcSafeOverlap()
        {
            double safeOverlap = Math.Max(0, this.Overlap);

            foreach (var child in this.Children)
            {
                var c1Item = child as C1TabItem;
                if ((c1Item == null) || (c1Item.RootIsVisible))
                {
                    if (child.Visibility == Visibility.Visible)
                    {
                        if (this.Orientation == Orientation.Horizontal)
                        {
                            safeOverlap = Math.Min(safeOverlap, child.DesiredSize.Width / 2);
                        }
                        else
                        {
                            safeOverlap = Math.Min(safeOverlap, child.DesiredSize.Height / 2);
                        }
                    }
                }
            }

            return safeOverlap;
        }
        #endregion

        /// <summary>
        /// Positions the child elements and determines the size of this panel.
        /// </summary>
        /// <param name="finalSize">The final area within the parent that this element should use to arrange itself and its children.</param>
        /// <returns>
        /// The actual size that is used after the element is arranged in layout.
        /// </returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Reset the working start rank to the baseline before the retry loop below may
            // decrement it.
            this.DefaultMeasureStartRank();

            ArrangementInfo arrInfo = new ArrangementInfo(this.Children.Count);
            double safeOverlap;
            bool regenerate;

            // With a zero-sized area nothing is placed: arrInfo keeps empty Places, ArrangedItems
            // 0 and a zero used size, so every shown tab is arranged into an empty rect.
            if (finalSize.Width > 0 && finalSize.Height > 0)
            {
                // Computed once and reused by every retry of the loop.
                safeOverlap = this.CalcSafeOverlap();

                regenerate = true;
                
                while (regenerate)
                {
                    regenerate = false;

                    arrInfo = this.CalculatePlaces(finalSize, safeOverlap);

                    // When not every ranked tab was placed and the strip is scrolled, StartRank
                    // above 0, try to reveal the tab just before the current start if the last
                    // ranked tab is already showing.
                    if ((arrInfo.ArrangedItems < this.TabControl.Ranking.RankedCount) && (this.StartRank > 0))
                    {
                        // Rank StartRank + PinnedItemsCount - 1 is the ordinal tab just before the
                        // current start; its desired size is what revealing it adds. A rank
                        // without a child leaves the size zero.
                        int TabIndex = this.TabControl.Ranking.IndexFromRank(this.StartRank + this.TabControl.PinnedItemsCount - 1);

                        Size nextItemSize = new Size();

                        if (TabIndex != -1)
                        {
                            nextItemSize = this.Children[TabIndex].DesiredSize;
                        }

                        // ArrangedItems includes pinned and unranked ranks, so StartRank +
                        // ArrangedItems equals RankedCount exactly when placement ran through the
                        // last rank. Example: 5 ranks, 1 pinned, StartRank 2: the pinned tab plus
                        // ranks 3 and 4 give 2 + 3 = 5.
                        bool isTheLastPos = (this._startRank + arrInfo.ArrangedItems) == this.TabControl.Ranking.RankedCount;

                        if (isTheLastPos)
                        {
                            // The previous tab fits if the used extent plus its size minus one
                            // overlap is within the final size. Example: width 400, used 290,
                            // previous tab 100, overlap 10: 290 + 100 - 10 = 380 ≤ 400, so the
                            // start moves back one and placement is recomputed.
                            if (((this.Orientation == Orientation.Horizontal) && (finalSize.Width >= (arrInfo.UsedWidth + nextItemSize.Width - safeOverlap)))
                                || ((this.Orientation == Orientation.Vertical) && (finalSize.Height >= (arrInfo.UsedHeight + nextItemSize.Height - safeOverlap))))
                            {
                                // Decrements the field directly, bypassing the StartRank setter,
                                // so no new measure is requested and the baseline
                                // _measureStartRank stays as it was until the next arrange
                                // restores it.
                                this._startRank--;
                                if (this._startRank != -1)
                                {
                                    // CalculatePlaces stops at a tab whose RootIsVisible is false,
                                    // so the newly revealed first tab is flagged visible before
                                    // the next pass.
                                    int firstTabIndex = this.TabControl.Ranking.IndexFromRank(this._startRank + this.TabControl.PinnedItemsCount);
                                    if (firstTabIndex != -1)
                                    {
                                        (this.Children[firstTabIndex] as C1TabItem).RootIsVisible = true;
                                    }
                                }
                                // The loop repeats until StartRank reaches 0, placement no longer
                                // reaches the last rank, or the previous tab no longer fits.
                                regenerate = true;
                            }
                        }
                    }
                }
            }

            // Maps each placed tab's leading coordinate, Left or Top when vertical, to its item so
            // the list sent to the tab control can be sorted into on-screen order; only the first
            // item seen at a given coordinate is kept.
            Dictionary<double, object> visibleTabs = new Dictionary<double, object>();

            for (int index = 0; index < this.Children.Count; index++)
            {
                int rank = this.TabControl.Ranking.RankFromIndex(index);
                C1TabItem child = this.Children[index] as C1TabItem;

                // Tabs not marked RootIsVisible are not arranged in this pass. Unranked tabs get
                // an empty rect; ranked tabs that were not placed get their empty Places entry,
                // and the size check below keeps them out of visibleTabs.
                if (child.RootIsVisible)
                {
                    if (rank == -1)
                    {
                        child.Arrange(new Rect());
                    }
                    else
                    {
                        child.Arrange(arrInfo.Places[rank]);

                        if ((arrInfo.Places[rank].Width > 0 && arrInfo.Places[rank].Height > 0))
                        {
                            if (this.Orientation == Orientation.Horizontal)
                            {
                                if (!visibleTabs.ContainsKey(arrInfo.Places[rank].Left))
                                {
                                    // Items is read with the child index, the same index the child
                                    // came from.
                                    visibleTabs.Add(arrInfo.Places[rank].Left, this.TabControl.Items[index]);
                                }
                            }
                            else
                            {
                                if (!visibleTabs.ContainsKey(arrInfo.Places[rank].Top))
                                {
                                    visibleTabs.Add(arrInfo.Places[rank].Top, this.TabControl.Items[index]);
                                }
                            }
                        }
                    }
                }
            }

            // Z-order is reapplied on every arrange, so it follows the current selection and
            // OverlapDirection.
            this.SetZIndex();

            // The event is raised only when the placed count changes, while ChangeVisibleItems
            // below runs on every arrange.
            if (this.VisibleItemsCount != arrInfo.ArrangedItems)
            {
                this.VisibleItemsCount = arrInfo.ArrangedItems;

                this.OnVisibleItemsChanged();
            }

            // Items are passed sorted by leading coordinate, that is left to right or top to
            // bottom.
            this.TabControl.ChangeVisibleItems(
                (from x in visibleTabs
                 orderby x.Key
                 select x.Value).ToList());


            // Reports the extent the placed tabs use, not finalSize, and never a negative value.
            return new Size(Math.Max(0, arrInfo.UsedWidth), Math.Max(0, arrInfo.UsedHeight));
        }

        /// <summary>
        /// Invokes handlers with this panel as sender; does nothing when none is attached.
        /// </summary>
        internal void OnVisibleItemsChanged()
        {
            if (this.visibleItemsChanged != null)
                this.visibleItemsChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Calculate the ArrangementInfo
        /// </summary>
        /// <param name="finalSize">Final size available</param>
        /// <param name="safeOverlap">Maximun overlap allowed</param>
        /// <returns></returns>
        private ArrangementInfo CalculatePlaces(Size finalSize, double safeOverlap)
        {
            // Places tabs by rank: pinned ranks first, then ordinal ranks from StartRank +
            // PinnedItemsCount, leaving the ranks in between without a place. Each rect starts at
            // the running location, which then advances by the tab's extent minus safeOverlap;
            // UsedWidth and UsedHeight track the far edge of the last placed tab and the largest
            // cross extent.
            ArrangementInfo arrInfo = new ArrangementInfo(this.Children.Count);

            // next item location
            Point nextLocation = new Point();
            // Set when the pinned loop stops placement, so the ordinal loop places nothing.
            bool breakArrange = false;

            // Pinned Tabs
            for (int rank = 0; rank < this.TabControl.PinnedItemsCount; rank++)
            {
                int tabIndex = this.TabControl.Ranking.IndexFromRank(rank);

                // A rank with no child index counts as arranged but takes no place or space, which
                // keeps ArrangedItems comparable with RankedCount in ArrangeOverride.
                if (tabIndex == -1)
                {
                    arrInfo.ArrangedItems++;
                    continue;
                }

                C1TabItem tabItem = this.Children[tabIndex] as C1TabItem;

                // The rect is taken at the location before advancing, so it holds the tab's own
                // position.
                Rect tabRect = this.GetRect(nextLocation, tabItem);

                if (tabItem.Visibility == Visibility.Visible)
                {
                    if (this.Orientation == Orientation.Horizontal)
                    {
                        nextLocation.X += (tabItem.DesiredSize.Width - safeOverlap);
                    }
                    else
                    {
                        nextLocation.Y += (tabItem.DesiredSize.Height - safeOverlap);
                    }
                }

                // Fit test after advancing: nextLocation + safeOverlap is the tab's far edge.
                // Example: x 90, tab 100, overlap 10: next 180, edge 190, placed only if the width
                // is at least 190. A tab not marked RootIsVisible also ends placement.
                if (!tabItem.RootIsVisible || (((this.Orientation == Orientation.Horizontal) && ((nextLocation.X + safeOverlap) > finalSize.Width))
                    || ((this.Orientation == Orientation.Vertical) && ((nextLocation.Y + safeOverlap) > finalSize.Height))))
                {
                    breakArrange = true;
                    break;
                }

                arrInfo.Places[rank] = tabRect;
                arrInfo.ArrangedItems++;

                if (tabItem.Visibility == Visibility.Visible)
                {
                    if (this.Orientation == Orientation.Horizontal)
                    {
                        // UsedWidth is assigned, not summed, because nextLocation already
                        // accumulates; adding safeOverlap back gives this tab's far edge.
                        arrInfo.UsedWidth = nextLocation.X + safeOverlap;

                        arrInfo.UsedHeight = Math.Max(arrInfo.UsedHeight, tabItem.DesiredSize.Height);
                    }
                    else
                    {
                        arrInfo.UsedWidth = Math.Max(arrInfo.UsedWidth, tabItem.DesiredSize.Width);

                        arrInfo.UsedHeight = nextLocation.Y + safeOverlap;
                    }
                }
            }

            // Ordinal Tabs from StartRank
            for (int rank = this.StartRank + this.TabControl.PinnedItemsCount; rank < this.TabControl.Ranking.RankedCount; rank++)
            {
                // If the pinned loop stopped, the first ordinal iteration clears the flag and
                // exits before placing anything.
                if (breakArrange)
                {
                    breakArrange = false;
                    break;
                }

                int tabIndex = this.TabControl.Ranking.IndexFromRank(rank);

                if (tabIndex == -1)
                {
                    arrInfo.ArrangedItems++;
                    continue;
                }

                C1TabItem tabItem = this.Children[tabIndex] as C1TabItem;

                Rect tabRect = this.GetRect(nextLocation, tabItem);

                if (tabItem.Visibility == Visibility.Visible)
                {
                    if (this.Orientation == Orientation.Horizontal)
                    {
                        nextLocation.X += (tabItem.DesiredSize.Width - safeOverlap);
                    }
                    else
                    {
                        nextLocation.Y += (tabItem.DesiredSize.Height - safeOverlap);
                    }
                }

                if (!tabItem.RootIsVisible || (((this.Orientation == Orientation.Horizontal) && ((nextLocation.X + safeOverlap) > finalSize.Width))
                    || ((this.Orientation == Orientation.Vertical) && ((nextLocation.Y + safeOverlap) > finalSize.Height))))
                {
                    // The first ordinal tab that does not fit ends placement; later ranks are not
                    // tried, even smaller ones.
                    break;  // this tab is not available
                }

                arrInfo.Places[rank] = tabRect;
                arrInfo.ArrangedItems++;

                if (tabItem.Visibility == Visibility.Visible)
                {
                    if (this.Orientation == Orientation.Horizontal)
                    {
                        arrInfo.UsedWidth = nextLocation.X + safeOverlap;
                        arrInfo.UsedHeight = Math.Max(arrInfo.UsedHeight, tabItem.DesiredSize.Height);
                    }
                    else
                    {
                        arrInfo.UsedWidth = Math.Max(arrInfo.UsedWidth, tabItem.DesiredSize.Width);
                        arrInfo.UsedHeight = nextLocation.Y + safeOverlap;
                    }
                }
            }

            if ((arrInfo.UsedWidth < 0) || (arrInfo.UsedHeight < 0))
            {
                arrInfo.UsedWidth = Math.Max(0, arrInfo.UsedWidth);
                arrInfo.UsedHeight = Math.Max(0, arrInfo.UsedHeight);
            }

            return arrInfo;
        }

        /// <summary>
        /// Sets the z-index of the children according to the overlap direction and
        /// which child is the currently selected one.
        /// </summary>
        private void SetZIndex()
        {
            // Returns early because the final step indexes Children.
            if (this.Children.Count == 0)
            {
                return;
            }

            int childIndex = this.TabControl.SelectedIndex;
            // With nothing selected, child 0 is treated as the selected one.
            if (childIndex == -1)
            {
                childIndex = 0;
            }

            // A child without a rank yields -1, which is clamped to rank 0.
            int rankChild = Math.Max(0, this.TabControl.Ranking.RankFromIndex(childIndex));

            int currentZIndex;
            int tabIndex;

            switch (this.OverlapDirection)
            {
                // Right: z-index falls with rank (Count - rank), so each tab is drawn over the one
                // after it.
                case C1TabPanelOverlapDirection.Right:
                    {
                        for (int rank = 0; rank < this.TabControl.Ranking.RankedCount; rank++)
                        {
                            tabIndex = this.TabControl.Ranking.IndexFromRank(rank);
                            currentZIndex = this.Children.Count - rank;
                            Canvas.SetZIndex(this.Children[tabIndex], currentZIndex);
                        }
                    }

                    break;

                // Left: z-index equals rank, so each tab is drawn over the one before it.
                case C1TabPanelOverlapDirection.Left:
                    {
                        for (int rank = 0; rank < this.TabControl.Ranking.RankedCount; rank++)
                        {
                            tabIndex = this.TabControl.Ranking.IndexFromRank(rank);
                            currentZIndex = rank;
                            Canvas.SetZIndex(this.Children[tabIndex], currentZIndex);
                        }
                    }

                    break;

                // Z-index peaks at the selected rank and falls off on both sides. Example: 5
                // children, selected rank 2: ranks 0 and 1 get 3 and 4, ranks 2, 3 and 4 get 5, 4
                // and 3.
                case C1TabPanelOverlapDirection.RightLeftFromSelected:
                    {
                        for (int rank = 0; rank < rankChild; rank++)
                        {
                            tabIndex = this.TabControl.Ranking.IndexFromRank(rank);
                            currentZIndex = this.Children.Count - rankChild + rank;
                            Canvas.SetZIndex(this.Children[tabIndex], currentZIndex);
                        }

                        for (int rank = rankChild; rank < this.TabControl.Ranking.RankedCount; rank++)
                        {
                            tabIndex = this.TabControl.Ranking.IndexFromRank(rank);
                            currentZIndex = this.Children.Count - rank + rankChild;
                            Canvas.SetZIndex(this.Children[tabIndex], currentZIndex);
                        }
                    }

                    break;
            }

            // lastly, make sure the selected child is on top
            Canvas.SetZIndex(this.Children[childIndex], this.Children.Count);
        }

        /// <summary>
        /// Builds a rect at nextLocation with the item's desired size and aligns it across the
        /// strip by the item's own alignment against the panel's DesiredSize: Stretch takes the
        /// panel's full cross extent, Bottom or Right push it to the far side, Center splits the
        /// spare space. Example: horizontal, panel height 40, item height 30, Center gives y + 5.
        /// Items that are not FrameworkElement keep the plain position and size.
        /// </summary>
        private Rect GetRect(Point nextLocation, UIElement item)
        {
            FrameworkElement fe = item as FrameworkElement;
            double height = item.DesiredSize.Height,
                   y = nextLocation.Y,
                   width = item.DesiredSize.Width,
                   x = nextLocation.X;
            if (fe != null)
            {
                if (this.Orientation == Orientation.Horizontal)
                {
                    switch (fe.VerticalAlignment)
                    {
                        case VerticalAlignment.Stretch:
                            height = this.DesiredSize.Height;
                            break;
                        case VerticalAlignment.Bottom:
                            y = y + (this.DesiredSize.Height - item.DesiredSize.Height);
                            break;
                        case VerticalAlignment.Center:
                            y = y + ((this.DesiredSize.Height - item.DesiredSize.Height) / 2);
                            break;
                        case VerticalAlignment.Top:
                        default:
                            break;
                    } // switch
                } // if
                if (this.Orientation == Orientation.Vertical)
                {
                    switch (fe.HorizontalAlignment)
                    {
                        case HorizontalAlignment.Stretch:
                            width = this.DesiredSize.Width;
                            break;
                        case HorizontalAlignment.Center:
                            x = x + ((this.DesiredSize.Width - item.DesiredSize.Width) / 2);
                            break;
                        case HorizontalAlignment.Right:
                            x = x + (this.DesiredSize.Width - item.DesiredSize.Width);
                            break;
                        case HorizontalAlignment.Left:
                        default:
                            break;
                    } // switch
                } // if
            } // if
            
            // Position is rounded up to whole pixels; width and height are not rounded.
            var rect = new Rect(Math.Ceiling(x), Math.Ceiling(y), width, height);
            return rect;
        }
        #endregion

        /// <summary>
        /// Result of one CalculatePlaces pass: Places holds one rect per rank, sized by the child
        /// count, with unplaced entries left empty; ArrangedItems counts placed and unranked ranks;
        /// UsedWidth and UsedHeight give the extent taken.
        /// </summary>
        private class ArrangementInfo
        {
            public ArrangementInfo(int qty)
            {
                this.Places = new Rect[qty];
            }

            public Rect[] Places { get; private set; }
            public int ArrangedItems { get; set; }
            public double UsedWidth { get; set; }
            public double UsedHeight { get; set; }
        }
    }
}
