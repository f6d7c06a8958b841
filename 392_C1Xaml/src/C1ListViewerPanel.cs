/*
 * Lays out the item containers of a C1ListViewer along one scrolling axis and realizes containers
 * only for items near the scroll viewer's viewport. MeasureOverride turns the viewport into
 * unzoomed units and widens it twice, once by ViewportGap to pick the Full range and once by
 * ViewportPreviewGap to pick the realized range. It then recycles the containers outside that
 * range, and generates and measures the rest, recording their lengths. Per-item lengths along the
 * scrolling axis live in a lazily built aggregating table seeded with an estimated size, and the
 * largest cross-axis size lives in NonScrollingLength. Both feed the extent, ArrangeOverride
 * positions, hit testing and the Fill zoom factor, which like the OneItem factor is cached until
 * invalidated. Arranging and collection resets also ask the items source for more data when the
 * view nears the end.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;

namespace C1.Xaml
{
    /// <summary>
    /// Represents the panel used to display items in <see cref="C1ListBox"/>.
    /// </summary>
    public class C1ListViewerPanel : C1VirtualizingPanel
    {
        /// <summary>
        /// Identifies the <see cref="Zoom"/> property.
        /// </summary>
        public static readonly DependencyProperty ZoomProperty = DependencyProperty.Register(
            nameof(Zoom), typeof(C1ZoomUnit), typeof(C1ListViewerPanel),
            new PropertyMetadata(C1ZoomUnit.Fill, (d, _) =>
            {
                // Both cached zoom factors are cleared before UpdateZoom runs, so a switch between
                // Fill and OneItem is computed from current sizes and does not return a factor
                // cached under the old setting.
                var panel = d as C1ListViewerPanel;
                panel.InvalidateOneItemZoom();
                panel.InvalidateFillZoom();
                panel.UpdateZoom();
            }));

        /// <summary>
        /// Filled lazily from Owner by GeneratorForPanel; it stays null while the panel has no
        /// owning C1ListViewer.
        /// </summary>
        private C1ItemContainerGenerator _generator;
        private C1ListViewerViewport _viewport;
        
        /// <summary>
        /// Cached on the first successful lookup and never looked up again after that.
        /// </summary>
        private C1ListViewer _control;

        private const double ScrollBarWidth = 22;
        /// <summary>
        /// True while a LoadMoreItemsAsync request is awaiting, so arranges and resets that arrive
        /// during a load don't start a second request.
        /// </summary>
        private bool _loadingItems;
        /// <summary>
        /// Unconstrained desired size of the container for item 0, used as the length of every item
        /// that hasn't been measured yet; cleared by Invalidate.
        /// </summary>
        private Size? _firstItemDesiredSize;
        /// <summary>
        /// Per-item lengths along the scrolling axis; null means the next ScrollingTable read
        /// rebuilds it from the current item count and the estimated length.
        /// </summary>
        private AggregatingTable<double, DoubleSumAggregator> _table;
        /// <summary>
        /// Width passed to every child.Measure call. It starts infinite so items size to their
        /// content, and CalculateDisplayWidth may replace it; the last value persists across
        /// measure passes.
        /// </summary>
        private double _calculatedItemWidth = double.PositiveInfinity;

        /// <summary>
        /// Unclamped zoom factors. Null means not computed yet, or that the last computation had
        /// too little data, in which case the next read tries again.
        /// </summary>
        private double? _fillZoom;
        private double? _oneItemZoom;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ListViewerPanel"/> class.
        /// </summary>
        public C1ListViewerPanel()
        {
            // The viewport object is created once and mutated in place; Invalidate resets its
            // indices to -1 and its dimensions to Rect.Empty.
            _viewport = new C1ListViewerViewport(this);
        }

        /// <summary>
        /// The items control that owns this panel.
        /// </summary>
        public C1ListViewer Owner
        {
            get
            {
                if (_control == null)
                {
                    // If the items owner is not a C1ListViewer the cast yields null, nothing is
                    // cached, and the lookup repeats on the next access.
                    _control = C1ItemsControl.GetItemsOwner(this) as C1ListViewer;
                }

                return _control;
            }
        }

        /// <summary>
        /// Gets the generator for this panel.
        /// </summary>
        protected C1ItemContainerGenerator GeneratorForPanel
        {
            get
            {
                if (_generator == null && Owner != null)
                {
                    // Taken from the owner only once; while Owner is null this returns null and
                    // later accesses retry.
                    _generator = Owner.ItemContainerGenerator;
                }

                return _generator;
            }
        }

        /// <summary>
        /// Gets or sets a zoom factor.
        /// </summary>
        public C1ZoomUnit Zoom
        {
            get { return (C1ZoomUnit)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        /// <summary>
        /// Gets the value of the <see cref="C1ListViewer.ItemWidth"/> property.
        /// </summary>
        public double ItemWidth
        {
            // Forwarded to Owner without a null check, so this and the members that read it need
            // the panel to be hosted by a C1ListViewer.
            get { return Owner.ItemWidth; }
        }

        /// <summary>
        /// Gets the value of the <see cref="C1ListViewer.ItemHeight"/> property.
        /// </summary>
        public double ItemHeight
        {
            get { return Owner.ItemHeight; }
        }

        /// <summary>
        /// Gets the value of the <see cref="C1ListViewer.Padding"/> property.
        /// </summary>
        public Thickness Padding
        {
            get { return Owner.Padding; }
        }

        /// <summary>
        /// Gets the value of the <see cref="C1ListViewer.Orientation"/> property.
        /// </summary>
        public Orientation Orientation
        {
            get { return Owner.Orientation; }
        }

        /// <summary>
        /// Gets the value of the <see cref="C1ListViewer.ViewportGap"/> property.
        /// </summary>
        public double ViewportGap
        {
            get { return Owner.ViewportGap; }
        }

        /// <summary>
        /// Gets the value of the <see cref="C1ListViewer.ViewportPreviewGap"/> property.
        /// </summary>
        public double ViewportPreviewGap
        {
            get { return Owner.ViewportPreviewGap; }
        }


        /// <summary>
        /// Gets the scroll viewer of the owner.
        /// </summary>
        protected ScrollViewer ScrollViewer
        {
            // Null-conditional, so it returns null both without an owner and before the owner has
            // its scroll viewer.
            get { return Owner?.ScrollViewer; }
        }

        internal C1ListViewerViewport Viewport
        {
            get { return _viewport; }
        }

        /// <summary>
        /// Gets the desired size of the items for measurement.
        /// </summary>
        protected virtual Size MeasureSize
        {
            get
            {
                // A NaN item size means size to content, so it becomes infinity here. For example,
                // ItemWidth NaN and ItemHeight 40 give (∞, 40); the rest of the class tests
                // IsInfinity on this to choose between desired and fixed sizes.
                return new Size(
                    double.IsNaN(ItemWidth) ? double.PositiveInfinity : ItemWidth,
                    double.IsNaN(ItemHeight) ? double.PositiveInfinity : ItemHeight);
            }
        }

        internal Size EstimatedItemSize
        {
            get
            {
                // Cached after the first successful measurement until Invalidate clears it.
                if (_firstItemDesiredSize.HasValue)
                {
                    return _firstItemDesiredSize.Value;
                }

                if (Owner.Items.Count > 0)
                {
                    var c = Children;
                    var generator = ItemContainerGenerator;
                    var gp = generator.GeneratorPositionFromIndex(0);
                    bool n;
                    // Walks the generator from index 0 to obtain or realize the first container,
                    // which then stays as a child of the panel.
                    generator.StartAt(gp, GeneratorDirection.Forward, true);
                    var itm = generator.GenerateNext(out n) as C1ListViewerItem;
                    if (itm != null)
                    {
                        // The state is set to Full before preparing and measuring, so the estimate
                        // reflects a fully built item. The container is added only if it isn't
                        // already a child, and it is measured without constraints.
                        itm.State = C1ListBoxItemState.Full;
                        if (!Children.Contains(itm))
                        {
                            AddInternalChild(itm);
                        }

                        generator.PrepareItemContainer(itm);
                        AfterItemPrepared(itm);
                        itm.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                        _firstItemDesiredSize = itm.DesiredSize;
                        return _firstItemDesiredSize.Value;
                    }
                }

                // With no items or no container nothing is cached, so the next read retries;
                // callers then see 0×0, which GetItemsCountInViewport and the zoom methods treat
                // as unknown.
                return new Size();
            }
        }

        internal AggregatingTable<double, DoubleSumAggregator> ScrollingTable
        {
            get
            {
                if (_table == null)
                {
                    // Every entry is seeded with the same length: the fixed item length along the
                    // scrolling axis, or the estimate when that length is NaN. For example,
                    // vertical with ItemHeight NaN, a first item 30 high and 100 items give 100
                    // entries of 30, a total of 3000, until AfterItemMeasure updates the measured
                    // entries.
                    var l = Orientation == Orientation.Vertical
                        ? (double.IsInfinity(MeasureSize.Height)
                            ? EstimatedItemSize.Height
                            : MeasureSize.Height)
                        : (double.IsInfinity(MeasureSize.Width) ? EstimatedItemSize.Width : MeasureSize.Width);
                    // The item count is captured at build time; Add and Remove notifications drop
                    // the table so that it is rebuilt with the new count.
                    var sizes = new double[Owner.Items.Count];
                    for (var i = 0; i < sizes.Length; i++)
                    {
                        sizes[i] = l;
                    }

                    _table = new AggregatingTable<double, DoubleSumAggregator>(sizes);
                }

                return _table;
            }
        }

        /// <summary>
        /// Largest cross-axis size seen among measured items: width in vertical orientation, height
        /// in horizontal. Only AfterItemMeasure raises it, and only Invalidate resets it to 0.
        /// </summary>
        internal double NonScrollingLength { get; set; }

        /// <summary>
        /// Gets value of scroll viewer zoom factor.
        /// </summary>
        public double ActualZoom
        {
            get
            {
                // Without a scroll viewer the factor is 1, which makes the render and absolute
                // conversions identities.
                if (ScrollViewer == null)
                {
                    return 1.0;
                }

                return ScrollViewer.ZoomFactor;
            }
        }

        private double ActualMinZoom
        {
            get { return Owner.ActualMinZoom; }
        }

        private double ActualMaxZoom
        {
            get { return Owner.ActualMaxZoom; }
        }

        public void Refresh()
        {
            // Cached layout state is reset first. Children are then removed from last to first, so
            // each removal index stays valid, with BeforeItemRecycled called for each before the
            // generator drops all its containers.
            Invalidate();

            try
            {
                if (ItemContainerGenerator != null)
                {
                    for (var i = Children.Count - 1; i >= 0; i--)
                    {
                        var item = Children[i] as C1ListViewerItem;
                        BeforeItemRecycled(item);
                        RemoveInternalChildRange(i, 1);
                    }

                    ItemContainerGenerator.RemoveAll();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Drops everything derived from item sizes and the viewport, so the next measure estimates
        /// the item size again, rebuilds the table from it and recomputes both zoom factors.
        /// </summary>
        internal void Invalidate()
        {
            _table = null;
            _viewport.FirstVisibleItem = -1;
            _viewport.LastVisibleItem = -1;
            _viewport.StartPosition = -1;
            _viewport.EndPosition = -1;
            _viewport.Dimensions = Rect.Empty;
            _firstItemDesiredSize = null;
            NonScrollingLength = 0;

            InvalidateFillZoom();
            InvalidateOneItemZoom();
            InvalidateMeasure();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            if (Owner == null)
            {
                return new Size();
            }

            var panel = Owner.Panel;

            // While the owner is zooming, realization is skipped and existing containers keep
            // their states; only orphan cleanup and the extent calculation run.
            if (!Owner.IsZooming)
            {
                // The zoom is applied before the viewport is read. The scroll viewer rectangle is
                // divided by ActualZoom, so the viewport is in the same unzoomed units as the
                // scrolling table.
                UpdateZoom();
                _viewport.Dimensions = Rect.Empty;
                if (ScrollViewer != null)
                {
                    _viewport.Dimensions = ConvertToAbsoluteCoordinates(GetViewport());
                }

                // Containers are generated only for a non-empty viewport with positive width and
                // height. Before the scroll viewer has a size nothing is realized, but an extent
                // is still returned.
                if (!_viewport.Dimensions.IsEmpty)
                {
                    if (_viewport.Dimensions.Width > 0)
                    {
                        if (_viewport.Dimensions.Height > 0)
                        {
                            bool isScrolling = Owner.IsScrolling;
                            bool refreshWhileScrolling = Owner.RefreshWhileScrolling;

                            // Has an effect only in design mode; otherwise the table is reset by
                            // item notifications and Invalidate.
                            ResetScrollingTable();

                            int first, last;
                            // Two ranges come from one viewport. For example, vertical with top
                            // 1000, height 500 and 50-long items: ViewportGap 0.5 covers 750 to
                            // 1750 and gives Full items 15 to 35, and ViewportPreviewGap 1 covers
                            // 500 to 2000 and gives realized items 10 to 40.
                            CalculateItemsInViewport(AugmentViewport(_viewport.Dimensions, ViewportGap), out first,
                                out last);

                            int previewFirst, previewLast;
                            CalculateItemsInViewport(
                                AugmentViewport(_viewport.Dimensions, ViewportPreviewGap), out previewFirst,
                                out previewLast);
                            _viewport.FirstVisibleItem = first;
                            _viewport.LastVisibleItem = last;
                            _viewport.StartPosition = previewFirst;
                            _viewport.EndPosition = previewLast;

                            // Recycling uses the StartPosition and EndPosition just stored, so
                            // containers outside the new realized range are released before new
                            // ones are generated.
                            RecycleContainers();
                            // Generation starts at the first realized index and steps forward once
                            // per loop pass. The loop clamps to the item range, and an empty list
                            // yields -1 for both ends, so no pass runs.
                            var position = ItemContainerGenerator.GeneratorPositionFromIndex(previewFirst);
                            using (ItemContainerGenerator.StartAt(position, GeneratorDirection.Forward, true))
                            {
                                for (int i = Math.Max(0, previewFirst); i <= Math.Min(Owner.Items.Count - 1, previewLast); i++)
                                {
                                    bool newlyRealized;
                                    var child = ItemContainerGenerator.GenerateNext(out newlyRealized) as C1ListViewerItem;
                                    if (child != null)
                                    {
                                        // May change _calculatedItemWidth, which the Measure call
                                        // below then uses for this and later items.
                                        CalculateDisplayWidth(child, i);
                                        // Reused containers are already prepared; only new ones
                                        // are added to Children, prepared and passed to the
                                        // AfterItemPrepared hook.
                                        if (!child.IsPrepared)
                                        {
                                            AddInternalChild(child);
                                            ItemContainerGenerator.PrepareItemContainer(child);
                                            AfterItemPrepared(child);
                                        }

                                        var isFull = i >= first && i <= last;
                                        // While scrolling with RefreshWhileScrolling off, items
                                        // can only drop to Preview and never rise to Full, which
                                        // keeps full content from being built mid-scroll.
                                        // Otherwise the state follows the Full range and is
                                        // assigned only when it changes.
                                        if (!refreshWhileScrolling && isScrolling)
                                        {
                                            if (!isFull)
                                            {
                                                child.State = C1ListBoxItemState.Preview;
                                            }
                                        }
                                        else
                                        {
                                            var newState = isFull ? C1ListBoxItemState.Full : C1ListBoxItemState.Preview;
                                            if (newState != child.State)
                                            {
                                                child.State = newState;
                                            }
                                        }

                                        // The height is the fixed ItemHeight or infinity;
                                        // AfterItemMeasure then writes the measured length into
                                        // the table and can widen NonScrollingLength.
                                        child.Measure(new Size(_calculatedItemWidth, MeasureSize.Height));
                                        AfterItemMeasure(i, child);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Runs even when realization was skipped, removing children the generator no longer
            // maps to any item.
            RemoveOrphanChildren();

            // The extent comes from the table total and NonScrollingLength plus padding, so it
            // covers items not yet realized at their estimated length.
            return ConvertToLayoutCoordinates(CalculateExtentSize());
        }

        /// <summary>
        /// Sets the measure width to fill the viewport when no horizontal scroll bar is allowed and
        /// ItemWidth is NaN, using only items within one of their own lengths of the viewport.
        /// Whenever it returns early, the previous width stays in effect.
        /// </summary>
        internal virtual void CalculateDisplayWidth(C1ListViewerItem item, int i)
        {
            var owner = Owner;
            var scrollViewer = owner?.ScrollViewer;
            // If Horizontal Scroll bar is needed - keep default item width from Owner or from size
            if (owner != null && (owner.HorizontalScrollBarVisibility == ScrollBarVisibility.Visible || owner.HorizontalScrollBarVisibility == ScrollBarVisibility.Auto)
                || scrollViewer != null && (scrollViewer.HorizontalScrollBarVisibility == ScrollBarVisibility.Visible || scrollViewer.HorizontalScrollBarVisibility == ScrollBarVisibility.Auto))
            {
                return;
            }

            // A fixed ItemWidth is used as is and skips the viewport calculation.
            if (!double.IsNaN(Owner.ItemWidth))
            {
                _calculatedItemWidth = ItemWidth;
                return;
            }

            // GetItemPosition returns render coordinates (times ActualZoom). With zooming enabled
            // they are divided back so they compare with the absolute viewport dimensions.
            var possition = GetItemPosition(i);
            double top = possition.Top;
            double bottom = possition.Bottom;
            double height = possition.Height;
            if (Owner.ZoomMode == ZoomMode.Enabled)
            {
                top = ConvertToAbsoluteCoordinates(top);
                bottom = ConvertToAbsoluteCoordinates(bottom);
                height = ConvertToAbsoluteCoordinates(height);
            }

            // Items lying more than one of their own heights outside the viewport are skipped. For
            // example, with a viewport from 1000 to 1500 and a 50-high item, a top below 950 or a
            // bottom past 1550 returns early.
            if (top < Viewport.Dimensions.Top - height || bottom > Viewport.Dimensions.Bottom + height)
            {
                return;
            }

            var view = GetViewport();
            // For example, viewport width 400, padding 10 and 10, and margin 5 and 5 give 370;
            // Math.Max keeps the width at 0 when padding and margins exceed the viewport.
            _calculatedItemWidth = Math.Max(0,view.Width - Padding.Left - Padding.Right - item.Margin.Left - item.Margin.Right);
        }

        /// <summary>
        /// Get position of Viewport for current <see cref="C1ListViewerPanel"></see>
        /// </summary>
        /// <returns>Viewport Rect for current <see cref="ScrollViewer"/>.</returns>
        protected internal Rect GetViewport()
        {
            // Uses the scroll viewer's raw size and offsets without dividing by ActualZoom;
            // callers that need unzoomed units pass the result through
            // ConvertToAbsoluteCoordinates. ScrollViewer must be non-null here.
            var width = ScrollViewer.ActualWidth;
            var height = ScrollViewer.ActualHeight;
            var x = ScrollViewer.HorizontalOffset;
            var y = ScrollViewer.VerticalOffset;

            return new Rect(x, y, width, height);
        }

        private void ResetScrollingTable()
        {
            if (PlatformIndependent.IsInDesignMode(this))
            {
                // Rebuilds the table when its entry count no longer matches the item count;
                // reading the property after nulling the field triggers the rebuild.
                if (ScrollingTable.Count != Owner.Items.Count)
                {
                    _table = null;
                    var doBChangeDesignerTime = ScrollingTable;
                }
            }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (Owner == null)
            {
                return finalSize;
            }

            double visibleHeight, visibleTop, visibleLeft;
            // visibleHeight is the cross-axis space, NonScrollingLength less the cross-axis
            // padding, and is used to place Right, Bottom or Center aligned children; both
            // orientations start children at the leading padding.
            if (Orientation == Orientation.Vertical)
            {
                visibleHeight = NonScrollingLength - (Padding.Left + Padding.Right);
                visibleTop = ConvertToLayoutCoordinates(Padding.Top);
                visibleLeft = ConvertToLayoutCoordinates(Padding.Left);
            }
            else
            {
                visibleHeight = NonScrollingLength - (Padding.Top + Padding.Bottom);
                visibleTop = ConvertToLayoutCoordinates(Padding.Top);
                visibleLeft = ConvertToLayoutCoordinates(Padding.Left);
            }

            foreach (var child in Children.Cast<FrameworkElement>())
            {
                // Each child's position along the scrolling axis is the table offset of its item
                // index.
                var index = GeneratorForPanel.IndexFromContainer(child);
                var childOffset = ConvertToLayoutCoordinates(ScrollingTable.FindByIndex(index).Offset);
                if (Orientation == Orientation.Vertical)
                {
                    var horzontalAlignment = child.HorizontalAlignment;
                    // Cross-axis width is the fixed ItemWidth if set; otherwise the desired width,
                    // widened to NonScrollingLength for Stretch children so every row spans the
                    // widest one.
                    var childWidth = double.IsInfinity(MeasureSize.Width)
                        ? Math.Max((child.DesiredSize).Width, horzontalAlignment == HorizontalAlignment.Stretch ? NonScrollingLength : 0)
                        : MeasureSize.Width;
                    var childHeight = ScrollingTable.GetLength(index);
                    // For example, visibleHeight 300 and a child width of 200 leave 100 free, so a
                    // Center child moves 50 and a Right child 100; free space never goes below 0.
                    var freeSpaceXBetweenScrollAndChild = ConvertToLayoutCoordinates(Math.Max(0, visibleHeight - childWidth));
                    var childPositionX = visibleLeft + (horzontalAlignment == HorizontalAlignment.Right ? freeSpaceXBetweenScrollAndChild : horzontalAlignment == HorizontalAlignment.Center ? freeSpaceXBetweenScrollAndChild / 2.0 : 0);
                    // The rectangle's width adds the child's margins, and its height is the length
                    // recorded in the table for the item.
                    var childRectangle = new Rect(childPositionX, visibleTop + childOffset, childWidth + child.Margin.Left + child.Margin.Right, childHeight);
                    child.Arrange(childRectangle);
                }
                else
                {
                    var verticalAlignment = child.VerticalAlignment;
                    // Mirrors the vertical branch: the table length is used along the scrolling
                    // axis, and height follows ItemHeight, the desired height, or
                    // NonScrollingLength for Stretch children.
                    var childWidth = ScrollingTable.GetLength(index);
                    var childHeight = double.IsInfinity(MeasureSize.Height)
                        ? Math.Max((child.DesiredSize).Height, verticalAlignment == VerticalAlignment.Stretch ? NonScrollingLength : 0)
                        : MeasureSize.Height;
                    var freeSpaceYBetweenScrollAndChild = ConvertToLayoutCoordinates(Math.Max(0, visibleHeight - childHeight));
                    var childPositionY = visibleTop + (verticalAlignment == VerticalAlignment.Bottom ? freeSpaceYBetweenScrollAndChild : verticalAlignment == VerticalAlignment.Center ? freeSpaceYBetweenScrollAndChild / 2.0 : 0);
                    child.Arrange(new Rect(visibleLeft + childOffset, childPositionY, childWidth, childHeight));
                }
            }
            /* if Extent of Viewport permits - load more items...*/
            LoadMoreItemsAsync();

            // The panel takes the size it is given; the scrollable size was already reported from
            // MeasureOverride.
            return finalSize;
        }

        protected override void OnClearChildren()
        {
            Refresh();
        }

        protected override void OnItemsChanged(object sender, C1ItemsChangedEventArgs args)
        {
            // Add and Remove drop the table, so the next access rebuilds it at the estimated
            // length and loses measured lengths. Reset clears all containers and may ask for more
            // data, and Replace leaves the table as it is.
            switch ((NotifyCollectionChangedAction)args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        _table = null;
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        _table = null;
                        break;
                    }
                case NotifyCollectionChangedAction.Replace:
                    {
                        var adjustment = args.ItemUICount;
                        break;
                    }
                case NotifyCollectionChangedAction.Reset:
                    {
                        Refresh();
                        LoadMoreItemsAsync();
                        break;
                    }
            }
        }

        /// <summary>
        /// This method will be called every time new item is generated for panel
        /// </summary>
        /// <param name="listBoxItem">New generated item</param>
        protected virtual void AfterItemPrepared(C1ListViewerItem listBoxItem)
        {
        }

        /// <summary>
        /// This method will be caled every time old item is recycled by panel
        /// </summary>
        /// <param name="listBoxItem">Item that will be recycled</param>
        protected virtual void BeforeItemRecycled(C1ListViewerItem listBoxItem)
        {
        }

        /// <summary>
        /// Records a measured item. The length along the scrolling axis goes into the table, and
        /// the cross-axis size can raise NonScrollingLength. For example, vertical with ItemHeight
        /// NaN, a desired 180×36 Stretch child, and viewport width 400 with padding 10 and 10: the
        /// entry becomes 36 and the width max(180, 380) = 380.
        /// </summary>
        protected virtual void AfterItemMeasure(int index, FrameworkElement child)
        {
            var desired = child.DesiredSize;
            var childWidth = double.IsInfinity(MeasureSize.Width) ? desired.Width : MeasureSize.Width;
            var childHeight = double.IsInfinity(MeasureSize.Height) ? desired.Height : MeasureSize.Height;
            double newValue;
            if (Orientation == Orientation.Vertical)
            {
                ScrollingTable.Update(index, childHeight);
                if (double.IsInfinity(MeasureSize.Width) && child.HorizontalAlignment == HorizontalAlignment.Stretch)
                {
                    childWidth = Math.Max(childWidth, GetViewport().Width - (Padding.Left + Padding.Right));
                }

                newValue = Math.Max(NonScrollingLength, childWidth);
            }
            else
            {
                ScrollingTable.Update(index, childWidth);
                if (double.IsInfinity(MeasureSize.Height) && child.VerticalAlignment == VerticalAlignment.Stretch)
                {
                    childHeight = Math.Max(childHeight, GetViewport().Height - (Padding.Top + Padding.Bottom));
                }

                newValue = Math.Max(NonScrollingLength, childHeight);
            }

            // The Fill factor is derived from NonScrollingLength, so it is cleared only when that
            // value actually grows.
            if (newValue != NonScrollingLength)
            {
                NonScrollingLength = newValue;
                InvalidateFillZoom();
            }
        }

        /// <summary>
        /// For example, vertical with NonScrollingLength 380, a table total of 3000 and padding 10
        /// on every side gives an extent of 400×3020.
        /// </summary>
        protected virtual Size CalculateExtentSize()
        {
            Size newExtent;
            if (Orientation == Orientation.Vertical)
            {
                newExtent = new Size(NonScrollingLength, ScrollingTable.TotalLength());
            }
            else
            {
                newExtent = new Size(ScrollingTable.TotalLength(), NonScrollingLength);
            }

            return new Size(newExtent.Width + Padding.Left + Padding.Right,
                newExtent.Height + Padding.Top + Padding.Bottom);
        }

        /// <summary>
        /// An async void method: callers do not wait for it, and the flag is cleared in finally
        /// whether the load completes or throws.
        /// </summary>
        protected async void LoadMoreItemsAsync()
        {
            /* if Extent of Viewport permits - load more items...*/
            if (Owner != null && !_loadingItems && Owner.Items.HasMoreItems && NeedsMoreItems())
            {
                try
                {
                    _loadingItems = true;
                    // Asks for about one viewport's worth of items, as estimated by
                    // GetItemsCountInViewport.
                    await Owner.Items.LoadMoreItemsAsync((uint)GetItemsCountInViewport());
                }
                catch
                {
                }
                finally
                {
                    _loadingItems = false;
                }
            }
        }

        protected virtual bool NeedsMoreItems()
        {
            if (ScrollViewer != null)
            {
                if (Orientation == Orientation.Vertical)
                {
                    // True once no more than one viewport of content is left past the visible end.
                    // For example, extent 3000, viewport 500 and offset 2000 give 2000 <= 2000,
                    // which leaves exactly 500 below.
                    return ScrollViewer.ExtentHeight - ScrollViewer.ViewportHeight * 2 <= ScrollViewer.VerticalOffset;
                }

                return ScrollViewer.ExtentWidth - ScrollViewer.ViewportWidth * 2 <= ScrollViewer.HorizontalOffset;
            }

            return false;
        }

        protected virtual int GetItemsCountInViewport()
        {
            if (Orientation == Orientation.Vertical)
            {
                // For example, a 500-high viewport and a 36-high estimated item give ceil(13.9) =
                // 14; reading the estimate may realize and measure item 0.
                if (EstimatedItemSize.Height > 0)
                {
                    return (int)Math.Ceiling(ScrollViewer.ViewportHeight / EstimatedItemSize.Height);
                }
            }
            else
            {
                if (EstimatedItemSize.Width > 0)
                {
                    return (int)Math.Ceiling(ScrollViewer.ViewportWidth / EstimatedItemSize.Width);
                }
            }

            // Fallback when no item size is known, such as for an empty list.
            return 10;
        }

        /// <summary>
        /// Converts size from layout coordinates to rendering coordinates.
        /// </summary>
        /// <param name="size">Size in layout coordinates.</param>
        /// <returns>Converted size to run-time coordinates.</returns>
        protected internal Size ConvertToRenderCoordinates(Size size)
        {
            return new Size(ConvertToRenderCoordinates(size.Width), ConvertToRenderCoordinates(size.Height));
        }

        protected internal Point ConvertToRenderCoordinates(Point size)
        {
            return new Point(ConvertToRenderCoordinates(size.X), ConvertToRenderCoordinates(size.Y));
        }

        protected internal Rect ConvertToRenderCoordinates(Rect rect)
        {
            return new Rect(ConvertToRenderCoordinates(rect.X), ConvertToRenderCoordinates(rect.Y),
                ConvertToRenderCoordinates(rect.Width), ConvertToRenderCoordinates(rect.Height));
        }

        /// <summary>
        /// Render length is the unzoomed length times the scroll viewer's zoom; for example, 100 at
        /// zoom 2 gives 200.
        /// </summary>
        protected internal virtual double ConvertToRenderCoordinates(double length)
        {
            return length * ActualZoom;
        }

        protected internal Size ConvertToLayoutCoordinates(Size size)
        {
            return new Size(ConvertToLayoutCoordinates(size.Width), ConvertToLayoutCoordinates(size.Height));
        }

        protected internal Point ConvertToLayoutCoordinates(Point size)
        {
            return new Point(ConvertToLayoutCoordinates(size.X), ConvertToLayoutCoordinates(size.Y));
        }

        protected internal double ConvertToLayoutCoordinates(double length)
        {
            // Layout coordinates equal the panel's unzoomed units here, so this and
            // ConvertFromLayoutCoordinates return their input.
            return length;
        }

        protected internal Size ConvertFromLayoutCoordinates(Size size)
        {
            return new Size(ConvertFromLayoutCoordinates(size.Width), ConvertFromLayoutCoordinates(size.Height));
        }

        protected internal double ConvertFromLayoutCoordinates(double length)
        {
            return length;
        }

        protected internal Size ConvertToAbsoluteCoordinates(Size size)
        {
            return new Size(ConvertToAbsoluteCoordinates(size.Width), ConvertToAbsoluteCoordinates(size.Height));
        }

        protected internal Rect ConvertToAbsoluteCoordinates(Rect area)
        {
            return new Rect(ConvertToAbsoluteCoordinates(area.X), ConvertToAbsoluteCoordinates(area.Y),
                ConvertToAbsoluteCoordinates(area.Width), ConvertToAbsoluteCoordinates(area.Height));
        }

        protected internal Point ConvertToAbsoluteCoordinates(Point point)
        {
            return new Point(ConvertToAbsoluteCoordinates(point.X), ConvertToAbsoluteCoordinates(point.Y));
        }

        protected internal virtual double ConvertToAbsoluteCoordinates(double length)
        {
            // Inverse of ConvertToRenderCoordinates; for example, an 800-wide scroll viewer at
            // zoom 2 covers 400 unzoomed units.
            return length / ActualZoom;
        }

        private void UpdateZoom()
        {
            if (Owner == null)
            {
                return;
            }

            double newZoom = 1.0;
            // A fixed zoom is clamped to the owner's range; for example, a value of 5 with a
            // maximum of 4 gives 4. OneItem and Fill use the cached factors, which are already
            // clamped.
            if (Zoom.IsFixed)
            {
                newZoom = Math.Max(ActualMinZoom, Math.Min(ActualMaxZoom, Zoom.Value));
            }
            else
            {
                if (Zoom.IsOneItem)
                {
                    newZoom = OneItemZoom;
                }
                else
                {
                    newZoom = FillZoom;
                }
            }

            if (ScrollViewer != null)
            {
                // The view changes only when the owner allows zoom-driven updates and the factor
                // differs. The owner's _updatingZoom is true only while ChangeView runs, and
                // animation is disabled so the factor is applied directly.
                if (Owner._updatePostionOnZoomChanged && ScrollViewer.ZoomFactor != (float)newZoom)
                {
                    Owner._updatingZoom = true;
                    ScrollViewer.ChangeView(null, null, (float)newZoom, true);
                    Owner._updatingZoom = false;
                }
            }
        }

        internal double FillZoom
        {
            get
            {
                // If GetFillZoom has too little data it returns null; the field then stays null
                // and 1, clamped, is used until a later read succeeds.
                if (!_fillZoom.HasValue)
                {
                    _fillZoom = GetFillZoom();
                }

                return Math.Max(ActualMinZoom, Math.Min(ActualMaxZoom, _fillZoom ?? 1));
            }
        }

        internal double OneItemZoom
        {
            get
            {
                if (!_oneItemZoom.HasValue)
                {
                    _oneItemZoom = GetOneItemZoom();
                }

                return Math.Max(ActualMinZoom, Math.Min(ActualMaxZoom, _oneItemZoom ?? 1));
            }
        }

        internal void InvalidateFillZoom()
        {
            _fillZoom = null;
        }

        internal void InvalidateOneItemZoom()
        {
            _oneItemZoom = null;
        }

        /// <summary>
        /// Fits the cross-axis size (NonScrollingLength, else the fixed or estimated item size)
        /// plus its padding into the scroll viewer. For example, vertical with an 800-wide scroll
        /// viewer, NonScrollingLength 380 and padding 10 and 10 gives 800 / 400 = 2.
        /// </summary>
        private double? GetFillZoom()
        {
            double itemSize = 0;

            if (NonScrollingLength > 0)
            {
                itemSize = NonScrollingLength;
            }
            else
            {
                if (Orientation == Orientation.Vertical)
                {
                    if (double.IsNaN(ItemWidth) || double.IsInfinity(ItemWidth))
                    {
                        itemSize = EstimatedItemSize.Width;
                    }
                    else
                    {
                        itemSize = ItemWidth;
                    }
                }
                else
                {
                    if (double.IsNaN(ItemHeight) || double.IsInfinity(ItemHeight))
                    {
                        itemSize = EstimatedItemSize.Height;
                    }
                    else
                    {
                        itemSize = ItemHeight;
                    }
                }
            }

            if (itemSize > 0 && ScrollViewer != null)
            {
                if (Orientation == Orientation.Vertical)
                {
                    var viewportWidth = GetViewport().Width;
                    if (viewportWidth > 0)
                    {
                        return viewportWidth / (itemSize + Padding.Left + Padding.Right);
                    }
                }
                else
                {
                    var viewportHeight = GetViewport().Height;
                    if (viewportHeight > 0)
                    {
                        return viewportHeight / (itemSize + Padding.Top + Padding.Bottom);
                    }
                }
            }

            // Null when the size or the scroll viewer dimension is unknown or zero, or there is no
            // scroll viewer.
            return null;
        }

        /// <summary>
        /// Fits a single item's length along the scrolling axis into the scroll viewer without
        /// padding; for example, a 600-high viewer and 150-high items give 4.
        /// </summary>
        private double? GetOneItemZoom()
        {
            double itemSize = 0;
            if (Orientation == Orientation.Vertical)
            {
                if (double.IsNaN(ItemHeight) || double.IsInfinity(ItemHeight))
                {
                    itemSize = EstimatedItemSize.Height;
                }
                else
                {
                    itemSize = ItemHeight;
                }
            }
            else
            {
                if (double.IsNaN(ItemWidth) || double.IsInfinity(ItemWidth))
                {
                    itemSize = EstimatedItemSize.Width;
                }
                else
                {
                    itemSize = ItemWidth;
                }
            }

            if (itemSize > 0 && ScrollViewer != null)
            {
                if (Orientation == Orientation.Vertical)
                {
                    var viewportHeight = ScrollViewer.ActualHeight;
                    if (viewportHeight > 0)
                    {
                        return viewportHeight / itemSize;
                    }
                }
                else
                {
                    var viewportWidth = ScrollViewer.ActualWidth;
                    if (viewportWidth > 0)
                    {
                        return viewportWidth / itemSize;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Looks up the table by the point's scrolling-axis coordinate less the leading padding, in
        /// unzoomed units. The result is clamped, so points before the first or past the last item
        /// give 0 or count − 1, and an empty list gives -1.
        /// </summary>
        public virtual int GetIndexAt(Point point)
        {
            var count = Owner.Items.Count;
            if (count > 0)
            {
                if (Orientation == Orientation.Vertical)
                {
                    return Math.Max(0, Math.Min(count - 1, ScrollingTable.FindByLength(point.Y - Padding.Top).Index));
                }

                return Math.Max(0, Math.Min(count - 1, ScrollingTable.FindByLength(point.X - Padding.Left).Index));
            }

            return -1;
        }

        /// <summary>
        /// Only the scrolling-axis coordinate of each corner matters, so the top-left corner gives
        /// the first index and the bottom-right the last.
        /// </summary>
        internal void CalculateItemsInViewport(Rect viewport, out int firstIndex, out int lastIndex)
        {
            firstIndex = GetIndexAt(new Point(viewport.Left, viewport.Top));
            lastIndex = GetIndexAt(new Point(viewport.Right, viewport.Bottom));
        }

        /// <summary>
        /// Walks children backwards so removals don't shift unvisited indices. Containers whose
        /// index is -1 or outside the realized range are passed to BeforeItemRecycled, released by
        /// the generator when it still has a position for them, and removed.
        /// </summary>
        private void RecycleContainers()
        {
            for (var i = Children.Count - 1; i >= 0; i--)
            {
                var container = Children[i];
                var index = GeneratorForPanel.IndexFromContainer(container);
                if (index == -1 || index < _viewport.StartPosition || index > _viewport.EndPosition)
                {
                    BeforeItemRecycled(container as C1ListViewerItem);
                    var pos = ItemContainerGenerator.GeneratorPositionFromIndex(index);
                    if (pos.Index >= 0)
                    {
                        ItemContainerGenerator.Remove(pos, 1);
                    }

                    RemoveInternalChildRange(i, 1);
                }
            }
        }

        /// <summary>
        /// Removes children the generator no longer maps to an item, without calling
        /// BeforeItemRecycled or touching the generator.
        /// </summary>
        private void RemoveOrphanChildren()
        {
            for (var i = Children.Count - 1; i >= 0; i--)
            {
                var container = Children[i];
                var index = GeneratorForPanel.IndexFromContainer(container);
                if (index == -1)
                {
                    RemoveInternalChildRange(i, 1);
                }
            }
        }

        /// <summary>
        /// Extends the rectangle on both sides of the scrolling axis by rate times its length and
        /// leaves the cross axis unchanged; for example, top 1000, height 500 and rate 0.5 give 750
        /// to 1750.
        /// </summary>
        private Rect AugmentViewport(Rect viewport, double rate)
        {
            if (Orientation == Orientation.Vertical)
            {
                var y1 = viewport.Top - viewport.Height * rate;
                var y2 = viewport.Bottom + viewport.Height * rate;

                return new Rect(new Point(viewport.Left, y1), new Point(viewport.Right, y2));
            }
            else
            {
                var x1 = viewport.Left - viewport.Width * rate;
                var x2 = viewport.Right + viewport.Width * rate;
                return new Rect(new Point(x1, viewport.Top), new Point(x2, viewport.Bottom));
            }
        }

        /// <summary>
        /// Covers only realized children and returns 0×0 when there are none.
        /// </summary>
        internal Size GetMaximumItemSize()
        {
            var maxH = 0.0;
            var maxW = 0.0;
            foreach (UIElement child in Children)
            {
                maxW = Math.Max(maxW, child.DesiredSize.Width);
                maxH = Math.Max(maxH, child.DesiredSize.Height);
            }

            return new Size(maxW, maxH);
        }

        /// <summary>
        /// Returns the item's slot in render coordinates: the padding plus its table offset along
        /// the scrolling axis, and NonScrollingLength across. For example, vertical at zoom 2 with
        /// padding top 10, offset 300 and length 50 gives Y 620 and height 100. Indices outside the
        /// item range throw.
        /// </summary>
        public virtual Rect GetItemPosition(int index)
        {
            if (index < 0 || index >= Owner.Items.Count)
            {
                throw new IndexOutOfRangeException();
            }

            var pos = ScrollingTable.FindByIndex(index).Offset;
            var section = ScrollingTable.GetLength(index);

            if (Orientation == Orientation.Vertical)
            {
                // Vertical scroll
                return new Rect(ConvertToRenderCoordinates(Padding.Left),
                    ConvertToRenderCoordinates(Padding.Top + pos),
                    ConvertToRenderCoordinates(NonScrollingLength),
                    ConvertToRenderCoordinates(section));
            }

            // Horizontal scroll
            return new Rect(ConvertToRenderCoordinates(Padding.Left + pos),
                ConvertToRenderCoordinates(Padding.Top),
                ConvertToRenderCoordinates(section),
                ConvertToRenderCoordinates(NonScrollingLength));
        }
    }
}
