/*
 * Realizes, measures and arranges list item containers only for the items near the scrolled
 * viewport, and applies one zoom factor to all of them. MeasureOverride updates the zoom, converts
 * the ScrollViewer viewport into unzoomed item coordinates, finds two index ranges from two gap
 * rates, recycles containers outside the wider preview range, and then generates, prepares and
 * measures the rest. Measured lengths go into a per-item table along the scrolling axis, and the
 * widest breadth goes into NonScrollingLength; both produce the extent, scaled by the zoom.
 * ArrangeOverride places each realized child from the table offsets, centers the content across
 * the scrolling axis, and may then ask an incremental source for more data. Every prepared item
 * shares one ScaleTransform. Invalidate clears the cached first-item size, the fill and one-item
 * zooms, and the table, so the next measure rebuilds them.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace C1.WPF
{
    /// <summary>
    /// Represents a virtualizing panel that generates and arranges C1ListViewerItem containers on demand.
    /// </summary>
    /// <remarks>This panel is created by <see cref="C1ListViewer"/> control.</remarks>
    public class C1ListViewerPanel : VirtualizingPanel, INotifyPropertyChanged
    {
        /// <summary>
        /// Identifies the Zoom dependency property.
        /// </summary>
        public static readonly DependencyProperty ZoomProperty = DependencyProperty.Register(
            "Zoom",
            typeof(C1ZoomUnit),
            typeof(C1ListViewerPanel),
            new PropertyMetadata(C1ZoomUnit.Fill, (d, a) =>
            {
                // Both cached zoom ratios are dropped before UpdateZoom, so a switch of zoom mode
                // is computed from current sizes and not from a ratio cached under the old mode.
                var panel = d as C1ListViewerPanel;
                if (panel != null)
                {
                    panel.InvalidateOneItemZoom();
                    panel.InvalidateFillZoom();
                    panel.UpdateZoom();
                }
            }));

        /// <summary>
        /// Filled lazily by GeneratorForPanel and kept for the life of the panel.
        /// </summary>
        private ItemContainerGenerator _generator;        
        private C1ListViewerViewport _viewport;
        private C1ListViewer _control;
        /// <summary>
        /// Holds one length per item along the scrolling axis, in unzoomed units. Null means the
        /// next ScrollingTable read rebuilds it with uniform estimated lengths. Invalidate and item
        /// Add or Remove set it to null.
        /// </summary>
        private AggregatingTable<double, DoubleSumAggregator> _table;
        /// <summary>
        /// Subtracted in GetViewport from the viewport dimension across the scrolling axis, to
        /// leave room for the scroll bar.
        /// </summary>
        private const double ScrollBarWidth = 22;
        /// <summary>
        /// Desired size of item 0 measured at infinite size. It is computed once and reused until
        /// Invalidate clears it.
        /// </summary>
        private Size? _firstItemDesiredSize = null;
        /// <summary>
        /// A single transform is set as RenderTransform on every prepared item. Changing its scale
        /// in UpdateZoom rescales all realized items at once, without touching each container.
        /// </summary>
        private ScaleTransform _transform = new ScaleTransform();
        /// <summary>
        /// Multiplier for render conversions and divisor for absolute conversions. It starts at 1,
        /// so no scaling applies before the first UpdateZoom.
        /// </summary>
        private double _actualZoom = 1.0;
        /// <summary>
        /// A null value means FillZoom recomputes it on the next read. It also stays null when
        /// there is not yet enough size information.
        /// </summary>
        private double? _fillZoom = null;
        private double? _oneItemZoom = null;
        /// <summary>
        /// Limits the panel to one outstanding incremental-load request. It is set before
        /// BeginLoadMoreItems and cleared in the completion callback or when the begin call throws.
        /// </summary>
        private bool _loadingItems = false;

        public C1ListViewerPanel()
        {
            _viewport = new C1ListViewerViewport(this);
        }

        /// <summary>
        /// Gets the Owner object (an instance of the <see cref="C1ListViewer"/> control).
        /// </summary>
        public C1ListViewer Owner 
        {
            get
            {
                // A successful lookup is cached. A null result is not stored, so the lookup
                // repeats on later reads until the panel has an owning list viewer.
                return _control ?? (_control = ItemsControl.GetItemsOwner(this) as C1ListViewer);
            }
        }

        /// <summary>
        /// Gets the <see cref="ItemContainerGenerator"/> of this instance.
        /// </summary>
        protected ItemContainerGenerator GeneratorForPanel
        {
            get
            {
                if (_generator == null)
                {
                    object check = this.Children;//Make sure children collection has been created or RealItemContainerGenerator will fail
                    // The generator is requested only once. Later reads return the cached
                    // instance.
                    _generator = ItemContainerGenerator.GetItemContainerGeneratorForPanel(this);
                }

                return _generator;
            }
        }

        /// <summary>
        /// Gets or sets the value of the items zoom.
        /// </summary>
        public C1ZoomUnit Zoom
        {
            get
            {
                return (C1ZoomUnit)GetValue(ZoomProperty);
            }
            set
            {
                SetValue(ZoomProperty, value);
            }
        }

        /// <summary>
        /// PropertyChanged event handler.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the item width.
        /// </summary>
        public double ItemWidth
        {
            get
            {
                // This and the following forwarding properties read Owner without a null check, so
                // they are usable only once the panel belongs to a list viewer.
                return Owner.ItemWidth;
            }
        }

        /// <summary>
        /// Gets the item height.
        /// </summary>
        public double ItemHeight
        {
            get
            {
                return Owner.ItemHeight;
            }
        }

        /// <summary>
        /// Gets the Padding.
        /// </summary>
        public Thickness Padding
        {
            get
            {
                return Owner.Padding;
            }
        }

        /// <summary>
        /// Gets the orientation of the panel.
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                return Owner.Orientation;
            }
        }

        /// <summary>
        /// Gets the gap of the load - unload items area near the viewport
        /// </summary>
        public double ViewportGap
        {
            get
            {
                return Owner.ViewportGap;
            }
        }

        /// <summary>
        /// Gets the gap of the preview area near the viewport.
        /// </summary>
        public double ViewportPreviewGap
        {
            get
            {
                return Owner.ViewportPreviewGap;
            }
        }

        /// <summary>
        /// Gets the ScrollViewer object containing panel.
        /// </summary>
        protected ScrollViewer ScrollViewer 
        { 
            get 
            {
                if (Owner != null)
                {
                    // Measure, arrange and zoom code test for null here before using any viewport
                    // size.
                    return Owner.ScrollViewer;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the Viewport object.
        /// </summary>
        internal C1ListViewerViewport Viewport
        {
            get
            {
                return _viewport;
            }
        }


        /// <summary>
        /// Gets the size that should be used to layout the items.
        /// </summary>
        protected virtual Size MeasureSize
        {
            get 
            {
                // A NaN item size leaves that dimension unconstrained. For example, ItemWidth NaN
                // and ItemHeight 100 give (∞, 100): items size their width to their content while
                // their height is fixed.
                return new Size(
                    double.IsNaN(ItemWidth) ? double.PositiveInfinity : ItemWidth,
                    double.IsNaN(ItemHeight) ? double.PositiveInfinity : ItemHeight);
            }
        }

        /// <summary>
        /// Gets the estimated item size.
        /// </summary>
        internal Size EstimatedItemSize
        {
            get
            {
                // After the first successful measurement the cached size is returned. An empty
                // list yields an empty Size that is not cached, so the measurement is retried
                // later.
                if (_firstItemDesiredSize.HasValue)
                {
                    return _firstItemDesiredSize.Value;
                }
                else
                {
                    if (Owner.Items.Count > 0)
                    {
                        // Reading Children first makes sure the child collection exists before the
                        // generator is used, as GeneratorForPanel also does.
                        var child = this.Children;
                        var generator = ItemContainerGenerator;

                        var position = generator.GeneratorPositionFromIndex(0);
                        bool newlyRealized;
                        // Passing true lets generation start at item 0 even if that container is
                        // already realized, so an existing container is returned.
                        using (generator.StartAt(position, GeneratorDirection.Forward, true))
                        {
                            var currentItem = generator.GenerateNext(out newlyRealized) as C1ListViewerItem;

                            if (currentItem != null)
                            {
                                // The item is forced to Full before measuring, so the estimate
                                // reflects full content and not the preview form.
                                currentItem.State = C1ListBoxItemState.Full;
                                // The check avoids adding item 0 as a second visual child when a
                                // measure pass has already realized it.
                                if (!this.Children.Contains(currentItem))
                                    AddInternalChild(currentItem);
                                generator.PrepareItemContainer(currentItem);
                                this.AfterItemPrepared(currentItem);
                                // An infinite constraint yields the item's natural size, which
                                // seeds lengths for all items not yet measured.
                                currentItem.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                                _firstItemDesiredSize = currentItem.DesiredSize;
                                return _firstItemDesiredSize.Value;
                            }
                        }
                    }
                }

                // Reached when the list is empty or the generated container is not a
                // C1ListViewerItem.
                return new Size();
            }
        }

        /// <summary>
        /// Gets AggregatingTable in scrolling mode, counting lengths of each items and summarizing it.
        /// </summary>
        internal AggregatingTable<double, DoubleSumAggregator> ScrollingTable
        {
            get
            {
                if (_table == null)
                {
                    double elementLength;
                    // Every entry starts with one uniform length: the fixed item size along the
                    // scrolling axis, or the estimate when that size is unset. For example, a
                    // vertical panel with ItemHeight NaN, a first item 40 high and 1000 items
                    // starts with 1000 entries of 40, totalling 40000. Measured items then
                    // overwrite their own entries.
                    if (Orientation == Orientation.Vertical)
                        elementLength = double.IsInfinity(MeasureSize.Height) ? EstimatedItemSize.Height : MeasureSize.Height;
                    else
                        elementLength = double.IsInfinity(MeasureSize.Width) ? EstimatedItemSize.Width : MeasureSize.Width;

                    // The table is sized by the item count at build time. When the count changes,
                    // item Add or Remove drops the table so it is rebuilt here.
                    var elements = new double[Owner.Items.Count];

                    for (int i = 0; i < elements.Length; i++)
                    {
                        elements[i] = elementLength;
                    }

                    // The table is created once here and then kept until something sets _table
                    // back to null.
                    _table = new AggregatingTable<double, DoubleSumAggregator>(elements);
                }

                return _table;
            }
        }

        /// <summary>
        /// Get or set the maximum of item length in non scrolling dimension.
        /// If the panel is vertically oriented, the non-scrolling dimension is a width.
        /// </summary>
        internal double NonScrollingLength
        {
            // Largest item breadth seen across the scrolling axis, in unzoomed units.
            // AfterItemMeasure only ever raises it. Invalidate resets it to 0. It feeds the
            // extent, the centering in ArrangeOverride, and FillZoom.
            get;
            set;
        }

        /// <summary>
        /// Gets the value of the items zoom calculated for the panel.
        /// </summary>
        public double ActualZoom
        {
            get
            {
                return _actualZoom;
            }
        }

        /// <summary>
        /// Gets calculated MinZoom value.
        /// </summary>
        private double ActualMinZoom
        {
            get
            {
                // Lower bound that FillZoom, OneItemZoom and fixed zoom values are clamped to.
                return Owner.ActualMinZoom;
            }
        }

        /// <summary>
        /// Gets calculated MaxZoom value.
        /// </summary>
        private double ActualMaxZoom
        {
            get
            {
                return Owner.ActualMaxZoom;
            }
        }

        /// <summary>
        /// Resets the visual tree. Invalidates all items and removes them from the panel.
        /// </summary>
        public void Refresh()
        {
            // Resetting metrics first means the next measure rebuilds the table and sizes from
            // scratch once children are gone.
            Invalidate();

            try
            {
                if (ItemContainerGenerator != null)
                {
                    // Children are removed from last to first so the remaining indices stay valid.
                    // The shared transform is detached before each removal. The generator's record
                    // of containers is then cleared. Any exception in this block is caught and
                    // ignored.
                    for (int i = Children.Count - 1; i >= 0; i--)
                    {
                        var child = Children[i] as C1ListViewerItem;
                        this.BeforeItemRecycled(child);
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
        /// Resets all metrics and invalidates measure. The items will be remeasured and replaced immediately.
        /// </summary>
        internal void Invalidate()
        {
            // Index fields set to -1 and an empty Dimensions mark the viewport as not yet
            // computed. MeasureOverride fills them in again on the queued measure pass.
            _table = null;
            _viewport.FirstVisibleItem = -1;
            _viewport.LastVisibleItem = -1;
            _viewport.StartPosition = -1;
            _viewport.EndPosition = -1;
            _viewport.Dimensions = Rect.Empty;
            _firstItemDesiredSize = null;
            NonScrollingLength = 0;
            this.InvalidateFillZoom();
            this.InvalidateOneItemZoom();
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Content of this method creates the only items needed to render a view of the owner's ItemsSource.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Without an owning list viewer nothing is realized and the panel asks for no space.
            if (Owner == null)
                return new Size();

            var panel = Owner.Panel;

            // While the owner reports zooming, realization is skipped. Only orphan removal and the
            // extent, at the current zoom, are recomputed.
            if (!Owner.IsZooming)
            {
                // The zoom is updated first because every coordinate conversion below divides or
                // multiplies by it.
                UpdateZoom();
                _viewport.Dimensions = Rect.Empty;

                if (ScrollViewer != null)
                {
                    // The ScrollViewer viewport is in zoomed pixels and is divided by the zoom to
                    // match the unzoomed table. For example, offset 400 and height 600 at zoom 2
                    // become top 200 and height 300.
                    _viewport.Dimensions = ConvertToAbsoluteCoordinates(GetViewport());
                }

                // A viewport with no area, such as before the ScrollViewer has been laid out,
                // realizes nothing.
                if (!_viewport.Dimensions.IsEmpty && _viewport.Dimensions.Width > 0 && _viewport.Dimensions.Height > 0)
                {
                    bool isScrolling = Owner.IsScrolling;
                    bool refreshWhileScrolling = Owner.RefreshWhileScrolling;

                    ResetScrollingTable();
                    int firstItemIndex, lastItemIndex;
                    // Two index ranges are derived. The ViewportGap range decides which items get
                    // Full state. The ViewportPreviewGap range decides which items are realized at
                    // all.
                    CalculateItemsInViewport(this.AugmentViewport(_viewport.Dimensions, ViewportGap), out firstItemIndex, out lastItemIndex);

                    int firstPreviewItemIndex, lastPreviewItemIndex;
                    CalculateItemsInViewport(this.AugmentViewport(_viewport.Dimensions, ViewportPreviewGap), out firstPreviewItemIndex, out lastPreviewItemIndex);

                    // The ranges are stored before recycling because RecycleContainers reads
                    // StartPosition and EndPosition to decide what to free.
                    _viewport.FirstVisibleItem = firstItemIndex;
                    _viewport.LastVisibleItem = lastItemIndex;
                    _viewport.StartPosition = firstPreviewItemIndex;
                    _viewport.EndPosition = lastPreviewItemIndex;

                    // Containers outside the preview range are released before generating, so the
                    // generator can reuse them for newly visible items.
                    RecycleContainers();

                    // Now find the items that should be visible
                    var position = ItemContainerGenerator.GeneratorPositionFromIndex(firstPreviewItemIndex);

                    // Generation starts at the preview start with allowStartAtRealizedItem true,
                    // so containers already realized there are returned in place and not
                    // recreated.
                    using (ItemContainerGenerator.StartAt(position, GeneratorDirection.Forward, true))
                    {
                        // Loop bounds are clamped to valid item indices.
                        for (int i = Math.Max(0, firstPreviewItemIndex); i <= Math.Min(Owner.Items.Count - 1, lastPreviewItemIndex); i++)
                        {
                            bool newlyRealized;
                            var child = ItemContainerGenerator.GenerateNext(out newlyRealized) as FrameworkElement;
                            if (child == null)
                            {
                                continue;
                            }

                            var listViewerItem = child as C1ListViewerItem;

                            if (!listViewerItem.IsPrepared) // If it hasn't already been prepared...
                            {
                                // New or recycled containers are added as children and prepared.
                                // Preparation also attaches the shared zoom transform.
                                AddInternalChild(child);

                                ItemContainerGenerator.PrepareItemContainer(child);
                                AfterItemPrepared(listViewerItem);
                            }

                            // An item gets Full state only inside the ViewportGap range. Other
                            // realized items get Preview.
                            var state = i >= firstItemIndex && i <= lastItemIndex ? C1ListBoxItemState.Full : C1ListBoxItemState.Preview;

                            // While scrolling with refresh disabled, items are only ever moved
                            // down to Preview, never up to Full. Upgrades are left to a measure
                            // pass made when scrolling stops or refresh is allowed.
                            if (!refreshWhileScrolling && isScrolling)
                            {
                                if (state != C1ListBoxItemState.Full)
                                    listViewerItem.State = C1ListBoxItemState.Preview;
                            }
                            else
                            {
                                // The state is assigned only when it differs, which avoids
                                // redundant state changes on items that are already correct.
                                if (state != listViewerItem.State)
                                    listViewerItem.State = state;
                            }

                            // Items are measured at the unzoomed item size. Scaling happens
                            // through the render transform, not through the layout constraint.
                            child.Measure(MeasureSize);
                            // Records the measured length in the table and may widen
                            // NonScrollingLength before the extent is computed below.
                            AfterItemMeasure(i, child);
                        }
                    }
                }
            }

            // Runs even while zooming, so containers the generator no longer maps are removed in
            // every pass.
            RemoveOrphanChildren();

            // The extent is computed in unzoomed units and then scaled. For example, 1000 items of
            // 40 with no padding at zoom 1.5 need a height of 60000.
            return ConvertToLayoutCoordinates(CalculateExtentSize());
        }

        /// <summary>
        /// Gets the Viewport.
        /// </summary>
        /// <remarks>If the panel is vertically oriented, the viewport width is decreased by vertical ScrollBar width (+22);
        /// otherwise the viewport height is decreased by horizontal ScrollBar height).</remarks>
        /// <returns></returns>
        protected internal Rect GetViewport()
        {
            // ScrollViewer is used without a null check. Callers check it before calling this
            // method.
            double width = ScrollViewer.ActualWidth;
            double height = ScrollViewer.ActualHeight;
            double horOffset = ScrollViewer.HorizontalOffset;
            double verOffset = ScrollViewer.VerticalOffset;

            if (Orientation == Orientation.Vertical)
            {
                // A vertical panel loses the scroll bar width from its width. For example,
                // ActualWidth 500 gives 478. Clamping keeps a narrow viewer at 0 rather than
                // negative.
                width = Math.Max(0, width - ScrollBarWidth);
            }
            else
            {
                height = Math.Max(0, height - ScrollBarWidth);
            }
            // The result is in zoomed pixels: the offsets are the ScrollViewer scroll offsets, and
            // the size is the viewer's size.
            return new Rect(horOffset, verOffset, width, height);
        }

        private void ResetScrollingTable()
        {
            // The table is rebuilt here only in design mode, and only when its entry count no
            // longer matches the item count. Reading ScrollingTable after clearing it forces the
            // rebuild.
            if (PlatformIndependent.IsInDesignMode(this) && ScrollingTable.Count != Owner.Items.Count)
            {
                _table = null;
                var s = ScrollingTable;
            }
        }

        /// <summary>
        /// Arrange children.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            double itemHeight;
            double itemWidth;
            double itemNonScrollingLength;

            if (Owner == null)
            {
                return finalSize;
            }

            // Without a ScrollViewer, Rect.Empty has negative infinite size, so the centering
            // terms below become Math.Max(0, -∞) = 0.
            var viewport = ScrollViewer != null ? GetViewport() : Rect.Empty;

            if (Orientation == Orientation.Vertical)
            {
                // The start point is the zoomed padding plus half of the viewport breadth left
                // over after the zoomed content breadth. For example, viewport width 800,
                // NonScrollingLength 300 and zoom 2 give (800 - 600) / 2 = 100 added to the left
                // edge.
                itemNonScrollingLength = NonScrollingLength - (Padding.Left + Padding.Right);
                itemHeight = ConvertToLayoutCoordinates(Padding.Top);
                itemWidth = ConvertToLayoutCoordinates(Padding.Left);
                itemWidth += Math.Max(0, (viewport.Width - ConvertToLayoutCoordinates(NonScrollingLength)) / 2.0);
            }
            else
            {
                itemNonScrollingLength = NonScrollingLength - (Padding.Top + Padding.Bottom);
                itemHeight = ConvertToLayoutCoordinates(Padding.Top);
                itemWidth = ConvertToLayoutCoordinates(Padding.Left);
                itemHeight += Math.Max(0, (viewport.Height - ConvertToLayoutCoordinates(NonScrollingLength)) / 2.0);
            }

            foreach (FrameworkElement child in this.Children)
            {
                // Each child's index comes from the generator. Its offset along the scrolling axis
                // comes from the table in unzoomed units and is then scaled into panel pixels.
                int itemIndex = GeneratorForPanel.IndexFromContainer(child);
                var animationOffset = ConvertToLayoutCoordinates(ScrollingTable.FindByIndex(itemIndex).Offset);

                // Determine the size of the item...
                if (Orientation == Orientation.Vertical)
                {
                    var horizontalAlignment = child.HorizontalAlignment;

                    // The width is the fixed ItemWidth when set. Otherwise it is the desired
                    // width, widened to NonScrollingLength for Stretch items.
                    var width = double.IsInfinity(MeasureSize.Width)
                        ? Math.Max(child.DesiredSize.Width, horizontalAlignment == HorizontalAlignment.Stretch ? NonScrollingLength : 0)
                        : MeasureSize.Width;

                    // The position in the arranged rect is in zoomed pixels, but the size stays in
                    // unzoomed item units. The shared RenderTransform, centered at the item
                    // origin, scales the rendered item up to match.
                    var height = ScrollingTable.GetLength(itemIndex);

                    // Free breadth, in zoomed pixels, is used only for Right and Center alignment.
                    // For example, 300 available minus width 200 at zoom 1.5 gives 150, so Center
                    // shifts the item by 75.
                    var free = ConvertToLayoutCoordinates(Math.Max(0, itemNonScrollingLength - width));

                    child.Arrange(new Rect(
                        itemWidth + (
                            horizontalAlignment == HorizontalAlignment.Stretch ? 0 :
                            horizontalAlignment == HorizontalAlignment.Right ? free :
                            horizontalAlignment == HorizontalAlignment.Center ? free / 2f : 0),
                            itemHeight + animationOffset,
                            width,
                            height));
                }
                else
                {
                    var verticalAlignment = child.VerticalAlignment;

                    // Horizontal counterpart: the item's length along the scrolling axis is its
                    // width from the table, and its breadth is the height.
                    var width = ScrollingTable.GetLength(itemIndex);

                    var height = double.IsInfinity(MeasureSize.Height)
                        ? Math.Max(child.DesiredSize.Height, verticalAlignment == VerticalAlignment.Stretch ? NonScrollingLength : 0)
                        : MeasureSize.Height;

                    var free = ConvertToLayoutCoordinates(Math.Max(0, itemNonScrollingLength - height));

                    child.Arrange(new Rect(
                        itemWidth + animationOffset,
                        itemHeight + (
                            verticalAlignment == VerticalAlignment.Stretch ? 0 :
                            verticalAlignment == VerticalAlignment.Bottom ? free :
                            verticalAlignment == VerticalAlignment.Center ? free / 2f : 0),
                            width,
                            height));
                }
            }

            // Runs after every arrange, so scrolling near the end can trigger a load request
            // without any separate scroll handler.
            this.LoadMoreItemsAsync();

            return finalSize;
        }

        protected override void OnClearChildren()
        {
            // Clearing children resets all metrics and containers through the same path as a
            // collection Reset.
            this.Refresh();
        }

        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            switch (args.Action)
            {                
                // Adding or removing items changes the count, so the table is dropped and
                // re-seeded. All lengths measured so far are lost.
                case NotifyCollectionChangedAction.Add:
                    _table = null;
                    break;
                case NotifyCollectionChangedAction.Remove:
                    _table = null;
                    break;
                // Replace keeps the count, so the table stays as it is. Move is not handled here.
                case NotifyCollectionChangedAction.Replace:
                    break;
                // A Reset discards every container and all metrics.
                case NotifyCollectionChangedAction.Reset: // Item Container operation is becomes invalid 
                    Refresh();
                    break;
            }                        
        }

        /// <summary>
        /// Called after item prepared.
        /// </summary>
        protected virtual void AfterItemPrepared(C1ListViewerItem listBoxItem)
        {
            // Every prepared item gets the same transform instance, which UpdateZoom scales.
            listBoxItem.RenderTransform = _transform;
        }

        /// <summary>
        /// Called before reusing the item and releasing it.
        /// </summary>
        protected virtual void BeforeItemRecycled(C1ListViewerItem listBoxItem)
        {
            // The shared transform is detached before the container leaves the panel or is handed
            // back for reuse.
            listBoxItem.RenderTransform = null;
        }

        /// <summary>
        /// Called after item measuring.
        /// </summary>
        /// <remarks>Used inside the virtualized items loop after measuring item.
        /// Fills up the items table with new item length and calculates non-scrolling (breadth) dimension of the panel.
        ///  </remarks>
        /// <param name="index"></param>
        /// <param name="child"></param>
        protected virtual void AfterItemMeasure(int index, FrameworkElement child)
        {
            // Writes the measured length along the scrolling axis into the table, replacing the
            // estimate, and may widen the panel's breadth. For example, vertical with MeasureSize
            // (∞, ∞), desired 200×40, viewport width 478, padding 10 on each side and Stretch: the
            // table gets 40 and the breadth becomes at least 458.
            var desiredSize = child.DesiredSize;

            double itemWidth = double.IsInfinity(MeasureSize.Width) ? desiredSize.Width : MeasureSize.Width;
            double itemHeight = double.IsInfinity(MeasureSize.Height) ? desiredSize.Height : MeasureSize.Height;

            double nonScrollingLength;

            if (Orientation == Orientation.Vertical)
            {
                ScrollingTable.Update(index, itemHeight);

                if (double.IsInfinity(MeasureSize.Width) && child.HorizontalAlignment == HorizontalAlignment.Stretch)
                {
                    itemWidth = Math.Max(itemWidth, GetViewport().Width - (Padding.Left + Padding.Right));
                }

                nonScrollingLength = Math.Max(NonScrollingLength, itemWidth);
            }
            else
            {
                ScrollingTable.Update(index, itemWidth);

                if (double.IsInfinity(MeasureSize.Height) && child.VerticalAlignment == VerticalAlignment.Stretch)
                {
                    itemHeight = Math.Max(itemHeight, GetViewport().Height - (Padding.Top + Padding.Bottom));
                }

                nonScrollingLength = Math.Max(NonScrollingLength, itemHeight);
            }

            // Fill zoom depends on the breadth, so only a change in breadth clears the cached
            // value. The next UpdateZoom recomputes it.
            if (nonScrollingLength != NonScrollingLength)
            {
                NonScrollingLength = nonScrollingLength;
                InvalidateFillZoom();
            }
        }

        /// <summary>
        /// Called after after generating the items.
        /// Sets the extent of the <see cref="ScrollViewer"/> from item lengths aggregated values.
        /// </summary>
        protected virtual Size CalculateExtentSize()
        {
            // Table lengths and breadth are unzoomed, and the padding is added unscaled. For
            // example, vertical, breadth 458, total 40000 and padding 10 all round give 478×40020.
            Size result;

            if (Orientation == Orientation.Vertical)
            {
                result = new Size(NonScrollingLength, ScrollingTable.TotalLength());
            }
            else
            {
                result = new Size(ScrollingTable.TotalLength(), NonScrollingLength);
            }

            return new Size(
                result.Width + Padding.Left + Padding.Right,
                result.Height + Padding.Top + Padding.Bottom);
        }

        /// <summary>
        /// Calls <see cref="IC1SupportIncrementalLoading.BeginLoadMoreItems"/> method to request more data.
        /// </summary>
        protected void LoadMoreItemsAsync()
        {
            // Requests are made only when the source supports incremental loading, reports more
            // items, and no request is already pending.
            if (Owner != null && !_loadingItems && Owner.ItemsSource is IC1SupportIncrementalLoading)
            {
                IC1SupportIncrementalLoading incrementalLoading = Owner.ItemsSource as IC1SupportIncrementalLoading;
                if (incrementalLoading.HasMoreItems)
                {
                    if (this.NeedsMoreItems())
                    {
                        try
                        {
                            _loadingItems = true;
                            // The count requested is roughly one viewport's worth of items. The
                            // callback clears the flag in finally, so a failed completion still
                            // allows later requests. A synchronous throw clears it in the catch
                            // below.
                            incrementalLoading.BeginLoadMoreItems((uint)this.GetItemsCountInViewport(), (ar) =>
                            {
                                try
                                {
                                    // Completion passes the panel's Dispatcher to
                                    // EndLoadMoreItems. Its return value is not used here.
                                    var _ = incrementalLoading.EndLoadMoreItems(ar, this.Dispatcher);
                                }
                                finally
                                {
                                    _loadingItems = false;
                                }
                            }, null);
                        }
                        catch
                        {
                            _loadingItems = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the panel has ScrollViewer and we have enough items downside.
        /// </summary>
        /// <returns></returns>
        protected virtual bool NeedsMoreItems()
        {
            if (ScrollViewer != null)
            {
                if (Orientation == Orientation.Vertical)
                {
                    // True once the scroll offset is within two viewport lengths of the end. For
                    // example, extent 5000, viewport 1000 and offset 3000 give 3000 <= 3000, which
                    // is true.
                    return ScrollViewer.ExtentHeight - ScrollViewer.ViewportHeight * 2.0 <= ScrollViewer.VerticalOffset;
                }
                else
                {
                    return ScrollViewer.ExtentWidth - ScrollViewer.ViewportWidth * 2.0 <= ScrollViewer.HorizontalOffset;
                }
            }

            return false;
        }

        /// <summary>
        /// Acquires the data source items count in the viewport.
        /// </summary>
        protected virtual int GetItemsCountInViewport()
        {
            if (Orientation == Orientation.Vertical)
            {
                // Reading EstimatedItemSize may generate and measure item 0 on first use.
                // ScrollViewer is non-null here because this is reached only after NeedsMoreItems
                // returned true.
                if (EstimatedItemSize.Height > 0)
                {
                    // Partial items count as whole ones. For example, viewport 1000 and item 300
                    // give ceil(3.33) = 4.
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

            // Fallback count when no item size is known yet.
            return 10;
        }

        /// <summary>
        /// Converts logical coordinate to value in device independent pixels applying zoom. 
        /// </summary>
        protected internal Size ConvertToRenderCoordinates(Size size)
        {
            return new Size(
                ConvertToRenderCoordinates(size.Width),
                ConvertToRenderCoordinates(size.Height)
                );
        }

        /// <summary>
        /// Converts logical coordinate to value in device independent pixels applying zoom. 
        /// </summary>
        protected internal Point ConvertToRenderCoordinates(Point size)
        {
            return new Point(
                ConvertToRenderCoordinates(size.X),
                ConvertToRenderCoordinates(size.Y));
        }

        /// <summary>
        /// Converts logical coordinates to value in device independent pixels applying zoom. 
        /// </summary>
        protected internal Rect ConvertToRenderCoordinates(Rect rect)
        {
            return new Rect(
                ConvertToRenderCoordinates(rect.X),
                ConvertToRenderCoordinates(rect.Y),
                ConvertToRenderCoordinates(rect.Width),
                ConvertToRenderCoordinates(rect.Height));
        }

        /// <summary>
        /// Converts logical coordinate to value in device independent pixels applying zoom. 
        /// </summary>
        protected internal virtual double ConvertToRenderCoordinates(double length)
        {
            // Unzoomed to zoomed: at zoom 2, a length of 100 becomes 200.
            return length * this.ActualZoom;
        }

        /// <summary>
        /// Converts value in device independent pixels to logical coordinate applying zoom. 
        /// </summary>
        protected internal Size ConvertToLayoutCoordinates(Size size)
        {
            return new Size(
                ConvertToLayoutCoordinates(size.Width),
                ConvertToLayoutCoordinates(size.Height));
        }

        /// <summary>
        /// Converts value in device independent pixels to logical coordinate applying zoom. 
        /// </summary>
        protected internal Point ConvertToLayoutCoordinates(Point size)
        {
            return new Point(
                ConvertToLayoutCoordinates(size.X),
                ConvertToLayoutCoordinates(size.Y));
        }


        /// <summary>
        /// Converts value in device independent pixels to logical coordinate applying zoom. 
        /// </summary>
        protected internal double ConvertToLayoutCoordinates(double length)
        {
            // Uses the same multiplication as ConvertToRenderCoordinates, so layout coordinates
            // here are zoomed values.
            return this.ConvertToRenderCoordinates(length);
        }

        /// <summary>
        /// Converts logical length to value in pixels corresponding for original value.
        /// </summary>
        protected internal Size ConvertFromLayoutCoordinates(Size size)
        {
            return new Size(
                ConvertFromLayoutCoordinates(size.Width),
                ConvertFromLayoutCoordinates(size.Height));
        }

        /// <summary>
        /// Converts logical length to value in pixels corresponding for original value.
        /// </summary>
        protected internal double ConvertFromLayoutCoordinates(double length)
        {
            // Uses the same division as ConvertToAbsoluteCoordinates.
            return ConvertToAbsoluteCoordinates(length);
        }

        /// <summary>
        /// Converts value with zoom to absolute size.
        /// </summary>
        protected internal Size ConvertToAbsoluteCoordinates(Size size)
        {
            return new Size(
                ConvertToAbsoluteCoordinates(size.Width),
                ConvertToAbsoluteCoordinates(size.Height));
        }

        /// <summary>
        /// Converts value with zoom to absolute rectangle.
        /// </summary>
        protected internal Rect ConvertToAbsoluteCoordinates(Rect area)
        {
            return new Rect(
                ConvertToAbsoluteCoordinates(area.X),
                ConvertToAbsoluteCoordinates(area.Y),
                ConvertToAbsoluteCoordinates(area.Width),
                ConvertToAbsoluteCoordinates(area.Height));
        }

        /// <summary>
        /// Converts value with zoom to absolute point.
        /// </summary>
        protected internal Point ConvertToAbsoluteCoordinates(Point point)
        {
            return new Point(
                ConvertToAbsoluteCoordinates(point.X),
                ConvertToAbsoluteCoordinates(point.Y));
        }

        /// <summary>
        /// Converts value with zoom to absolute double.
        /// </summary>
        protected internal virtual double ConvertToAbsoluteCoordinates(double length)
        {
            // Zoomed to unzoomed: at zoom 2, 200 becomes 100. This inverts
            // ConvertToRenderCoordinates.
            return length / this.ActualZoom;
        }

        /// <summary>
        /// Updates the ActualZoom value.
        /// </summary>
        private void UpdateZoom()
        {
            if (Owner == null)
            {
                return;
            }

            var zoom = 1.0;
            // A fixed zoom is clamped to the owner's range. For example, a value of 5 with a
            // maximum of 4 gives 4. Otherwise the mode is OneItem or, by default, Fill.
            if (Zoom.IsFixed)
            {
                zoom = Math.Max(ActualMinZoom, Math.Min(ActualMaxZoom, Zoom.Value));
            }
            else if (Zoom.IsOneItem)
            {
                zoom = this.OneItemZoom;
            }
            else
            {
                zoom = this.FillZoom;
            }

            // Work happens only on a real change. The shared transform is rescaled, layout is
            // requeued because extents and conversions depend on the zoom, and listeners are told
            // ActualZoom changed.
            if (_actualZoom != zoom)
            {
                _actualZoom = zoom;
                _transform.ScaleX = _actualZoom;
                _transform.ScaleY = _actualZoom;
                _transform.CenterX = 0;
                _transform.CenterY = 0;

                this.InvalidateMeasure();

                RaisePropertyChanged("ActualZoom");
            }
        }

        internal double FillZoom 
        { 
            get
            {
                if (!_fillZoom.HasValue)
                {
                    _fillZoom = GetFillZoom();
                }

                // When the ratio cannot be computed yet, 1.0 is used before clamping. A null
                // result stays uncached, so the ratio is recomputed on the next read.
                return Math.Max(ActualMinZoom, Math.Min(ActualMaxZoom, _fillZoom ?? 1.0));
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

                // Same fallback and caching rules as FillZoom.
                return Math.Max(ActualMinZoom, Math.Min(ActualMaxZoom, _oneItemZoom ?? 1.0));
            }
        }

        /// <summary>
        /// Invalidates the fill zoom calculation.
        /// </summary>
        internal void InvalidateFillZoom()
        {
            _fillZoom = null;
        }

        /// <summary>
        /// Invalidates the one item zoom calculation.
        /// </summary>
        internal void InvalidateOneItemZoom()
        {
            _oneItemZoom = null;
        }

        /// <summary>
        /// Computes the zoom that makes content breadth plus padding fill the viewport breadth.
        /// </summary>
        private double? GetFillZoom()
        {
            double length = 0;

            // We can use real size or the estimated size.
            if (NonScrollingLength > 0)
            {
                // The measured breadth is preferred. The fixed item size, or the first item's
                // estimate, is used only before any item has been measured.
                length = NonScrollingLength;
            }
            else
            {
                if (Orientation == Orientation.Vertical)
                {
                    // getting the width of the item
                    if (Double.IsNaN(ItemWidth) || double.IsInfinity(ItemWidth))
                    {
                        length = EstimatedItemSize.Width;
                    }
                    else
                    {
                        length = ItemWidth;
                    }
                }
                else
                {
                    // getting the height of the item
                    if (Double.IsNaN(ItemHeight) || double.IsInfinity(ItemHeight))
                    {
                        length = EstimatedItemSize.Height;
                    }
                    else
                    {
                        length = ItemHeight;
                    }
                }
            }

            if (length > 0)
            {
                if (ScrollViewer != null)
                {
                    if (Orientation == Orientation.Vertical)
                    {
                        double width = GetViewport().Width;
                        if (width > 0)
                        {
                            // For example, vertical with ItemWidth 200, padding 10 on each side
                            // and viewport width 478 gives 478 / 220 ≈ 2.17.
                            return width / (length + Padding.Left + Padding.Right);
                        }
                    }
                    else
                    {
                        // getting the height of the viewport
                        double height = GetViewport().Height;
                        if (height > 0)
                        {
                            return height / (length + Padding.Top + Padding.Bottom);
                        }
                    }
                }
            }

            // Null when there is no size, no ScrollViewer, or no viewport area. FillZoom then
            // falls back to 1.0.
            return null;
        }

        /// <summary>
        /// Computes the zoom that makes one item's length along the scrolling axis fill the
        /// viewer's full size on that axis. Neither the scroll bar width nor the padding is
        /// subtracted.
        /// </summary>
        private double? GetOneItemZoom()
        {
            double itemLength = 0;

            if (Orientation == Orientation.Vertical)
            {
                // getting the height of the item
                if (Double.IsNaN(ItemHeight) || double.IsInfinity(ItemHeight))
                {
                    itemLength = EstimatedItemSize.Height;
                }
                else
                {
                    itemLength = ItemHeight;
                }
            }
            else
            {
                // getting the width of the item
                if (Double.IsNaN(ItemWidth) || double.IsInfinity(ItemWidth))
                {
                    itemLength = EstimatedItemSize.Width;
                }
                else
                {
                    itemLength = ItemWidth;
                }
            }

            if (itemLength > 0)
            {
                if (ScrollViewer != null)
                {
                    if (Orientation == Orientation.Vertical)
                    {
                        // getting the height of the viewport
                        double height = ScrollViewer.ActualHeight;
                        if (height > 0)
                        {
                            // For example, ActualHeight 600 and item height 150 give zoom 4.
                            return height / itemLength;
                        }
                    }
                    else
                    {
                        // getting the width of the viewport
                        double width = ScrollViewer.ActualWidth;
                        if (width > 0)
                        {
                            return width / itemLength;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets index of item at the point.
        /// </summary>
        public virtual int GetIndexAt(Point point)
        {
            // The point is in unzoomed item coordinates, as CalculateItemsInViewport passes them.
            // Padding is removed before the table lookup, and the result is clamped, so points
            // before the start map to 0 and points past the end map to the last item. For example,
            // padding top 10 and y 135 look up 125, which with 40-unit items lies in the span of
            // index 3. An empty list returns -1.
            var itemsCount = Owner.Items.Count;

            if (itemsCount > 0)
            {
                if (Orientation == Orientation.Vertical)
                {
                    return Math.Max(0, Math.Min(itemsCount - 1, ScrollingTable.FindByLength(point.Y - Padding.Top).Index));
                }
                else
                {
                    return Math.Max(0, Math.Min(itemsCount - 1, ScrollingTable.FindByLength(point.X - Padding.Left).Index));
                }
            }
            else
            {
                return -1;
            }
        }

        internal void CalculateItemsInViewport(Rect viewport, out int firstIndex, out int lastIndex)
        {
            // Only the coordinate on the scrolling axis matters, so the top-left corner gives the
            // first index and the bottom-right corner gives the last.
            firstIndex = GetIndexAt(new Point(viewport.Left, viewport.Top));
            lastIndex = GetIndexAt(new Point(viewport.Right, viewport.Bottom));
        }

        /// <summary>
        /// Walks children from last to first so removals do not shift unvisited indices. It frees
        /// containers outside [StartPosition, EndPosition] and those the generator no longer maps
        /// (-1).
        /// </summary>
        private void RecycleContainers()
        {
            // Recycling
            for (var j = Children.Count - 1; j >= 0; j--)
            {
                var child = Children[j];
                var currentIndex = GeneratorForPanel.IndexFromContainer(child);

                // we recycling only items that isn't in the viewport
                if (currentIndex == -1 || currentIndex < _viewport.StartPosition || currentIndex > _viewport.EndPosition)
                {
                    this.BeforeItemRecycled(child as C1ListViewerItem);
                    var position = ItemContainerGenerator.GeneratorPositionFromIndex(currentIndex);

                    // Only positions that map to a generator entry are returned through Recycle.
                    // Each selected child is removed from the panel either way.
                    if (position.Index >= 0)
                    {
                        ((IRecyclingItemContainerGenerator)GeneratorForPanel).Recycle(position, 1);
                    }

                    RemoveInternalChildRange(j, 1);
                }
            }
        }

        /// <summary>
        /// Removes children the generator no longer maps to an item, such as containers left after
        /// their items were removed.
        /// </summary>
        private void RemoveOrphanChildren()
        {
            for (int i = Children.Count - 1; i >= 0; i--)
            {
                var child = Children[i];
                var currentIndex = GeneratorForPanel.IndexFromContainer(child);

                // Remove no container or items binding wasn't updated items.
                if (currentIndex == -1)
                {
                    RemoveInternalChildRange(i, 1);
                }
            }
        }

        /// <summary>
        /// Augment the size of viewport proportionally.
        /// </summary>
        private Rect AugmentViewport(Rect viewport, double rate)
        {
            // The rate is a fraction of the viewport length added on both sides along the
            // scrolling axis. For example, top 1000, height 500 and rate 0.5 give 750 to 1750.
            if (Orientation == Orientation.Vertical)
            {
                var top = viewport.Top - viewport.Height * rate;
                var bottom = viewport.Bottom + viewport.Height * rate;
                return new Rect(new Point(viewport.Left, top), new Point(viewport.Right, bottom));
            }
            else
            {
                var left = viewport.Left - viewport.Width * rate;
                var right = viewport.Right + viewport.Width * rate;
                return new Rect(new Point(left, viewport.Top), new Point(right, viewport.Bottom));
            }
        }

        /// <summary>
        /// Acquire maximum size of items in the last measure.
        /// </summary>
        internal Size GetMaximumItemSize()
        {
            // Covers only the children realized now. With no children the result is 0×0.
            double maxWidth = 0;
            double maxHeight = 0;

            foreach (UIElement child in this.Children)
            {
                maxWidth = Math.Max(maxWidth, child.DesiredSize.Width);
                maxHeight = Math.Max(maxHeight, child.DesiredSize.Height);
            }

            return new Size(maxWidth, maxHeight);
        }

        /// <summary>
        /// Gets item position from index in layout coordinates.
        /// </summary>
        public virtual Rect GetItemPosition(int index)
        {
            // Indices outside the current item count throw rather than being clamped as they are
            // in GetIndexAt.
            if (index < 0 || index >= Owner.Items.Count)
                throw new IndexOutOfRangeException();

            double offset = ScrollingTable.FindByIndex(index).Offset;
            double length = ScrollingTable.GetLength(index);

            if (Orientation == Orientation.Vertical)
            {
                // The result is zoomed and ignores the centering offset applied in
                // ArrangeOverride. For example, padding top 10, offset 400, length 40 and zoom 2
                // give y 820 and height 80.
                return new Rect(
                    ConvertToRenderCoordinates(Padding.Left),
                    ConvertToRenderCoordinates(Padding.Top + offset),
                    ConvertToRenderCoordinates(NonScrollingLength),
                    ConvertToRenderCoordinates(length));
            }
            else
            {
                return new Rect(
                    ConvertToRenderCoordinates(Padding.Left + offset),
                    ConvertToRenderCoordinates(Padding.Top),
                    ConvertToRenderCoordinates(length),
                    ConvertToRenderCoordinates(NonScrollingLength));
            }
        }

        /// <summary>
        /// Raising PropertyChanged event.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            // In this panel it is raised only for ActualZoom, from UpdateZoom.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Holds the results of the last measure pass. Dimensions is the viewport in unzoomed item
    /// coordinates. FirstVisibleItem and LastVisibleItem are the Full-state range. StartPosition
    /// and EndPosition are the realized preview range. -1 and Rect.Empty mean not computed. The
    /// auto-properties do not raise PropertyChanged when set.
    /// </summary>
    internal class C1ListViewerViewport : INotifyPropertyChanged
    {
        private C1ListViewerPanel _panel;

        internal C1ListViewerViewport(C1ListViewerPanel panel)
        {
            // The panel that owns this instance and writes its properties during measure and
            // Invalidate.
            _panel = panel;
        }

        /// <summary>
        /// The Dimensions.
        /// </summary>
        public Rect Dimensions { get; internal set; }

        /// <summary>
        /// The start position.
        /// </summary>
        public int StartPosition { get; internal set; }

        /// <summary>
        /// The end position.
        /// </summary>
        public int EndPosition { get; internal set; }

        /// <summary>
        /// The first visible item.
        /// </summary>
        public int FirstVisibleItem { get; internal set; }

        /// <summary>
        /// The last visible item.
        /// </summary>
        public int LastVisibleItem { get; internal set; }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">The associated property name.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // The event is raised only when at least one handler is attached.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
