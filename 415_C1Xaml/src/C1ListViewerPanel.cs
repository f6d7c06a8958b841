/*
 * Hosts the items of a C1ListViewer as a virtualizing panel that realizes containers only for
 * items near the visible area of its ScrollViewer. A scrolling table stores one length per item
 * along the scrolling axis. It starts with a uniform estimate and is corrected as each item is
 * measured, and it supplies item offsets, index lookups by position and the total extent.
 * MeasureOverride turns the current viewport into two index ranges, a shown range and a wider
 * preview range. It then recycles containers outside the preview range and realizes and measures
 * the ones inside it. ArrangeOverride places children at their table offsets and may ask the
 * owner's items for more data. The zoom factor is derived from the Zoom property and cached until
 * item sizes or the viewport change.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Resources;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Data;
using C1.Xaml;


namespace C1.Xaml
{
    /// <summary>
    /// Represents the panel that hosts items in <see cref="C1ListViewer"/>.
    /// </summary>
    public class C1ListViewerPanel : C1VirtualizingPanel
    {
        private const double ScrollBarWidth = 22.0;
        /// <summary>
        /// Cached from the owner on first access, so it stays null until the panel has been
        /// attached to a C1ListViewer.
        /// </summary>
        private C1ItemContainerGenerator _generator;
        /// <summary>
        /// Holds the indices and rectangle computed by the last MeasureOverride pass; Invalidate
        /// resets them to -1 and Rect.Empty.
        /// </summary>
        private C1ListViewerViewport _viewport;
        private C1ListViewer _control;
        /// <summary>
        /// Per-item lengths along the scrolling axis. Null means the table is rebuilt from the
        /// current item count on the next read of ScrollingTable; Invalidate and OnItemsChanged set
        /// it to null.
        /// </summary>
        private AggregatingTable<double, DoubleSumAggregator> _table;
        /// <summary>
        /// Set while a LoadMoreItemsAsync request is pending, so that arrange passes during the
        /// await do not start a second request.
        /// </summary>
        private bool _loadingItems;

        /// <summary>
        /// Desired size of the container for item 0 measured with unlimited space, kept until
        /// Invalidate clears it.
        /// </summary>
        private Size? _firstItemDesiredSize = null;
        /// <summary>
        /// Raw fill zoom before clamping to the owner's limits; null forces FillZoom to recompute
        /// it.
        /// </summary>
        private double? _fillZoom = null;
        /// <summary>
        /// Raw one-item zoom before clamping; null forces OneItemZoom to recompute it.
        /// </summary>
        private double? _oneItemZoom = null;
        /// <summary>
        /// Initializes new instance of the <see cref="C1ListViewerPanel"/> class.
        /// </summary>
        public C1ListViewerPanel()
        {
            // The viewport object is created once per panel and only mutated afterwards, so other
            // code may keep a reference to it.
            _viewport = new C1ListViewerViewport(this);
        }

        /// <summary>
        /// Gets a <see cref="C1ListViewer"/> instance to which the panel belongs.
        /// </summary>
        public C1ListViewer Owner
        {
            get
            {
                // A failed lookup is not remembered, so each access retries until the panel is
                // inside a C1ListViewer.
                if (_control == null)
                {
                    _control = C1ItemsControl.GetItemsOwner(this) as C1ListViewer;
                }
                return _control;
            }
        }

        /// <summary>
        /// Gets the <see cref="C1ItemContainerGenerator"/>.
        /// </summary>
        protected C1ItemContainerGenerator GeneratorForPanel
        {
            get
            {
             // Only cached once an owner exists; before that this returns null.
             if (this._generator == null && Owner != null)
             {
                _generator = Owner.ItemContainerGenerator;
             }
             return _generator;
            }
        }

        #region Zoom
         /// <summary>
        /// Dependency property for <see cref="Zoom"/> property.
        /// </summary>
        public static readonly DependencyProperty ZoomProperty =
            DependencyProperty.Register("Zoom", typeof(C1ZoomUnit), typeof(C1ListViewerPanel),
            new PropertyMetadata(C1ZoomUnit.Fill, (d, a) =>
            {
                // Both cached zoom values are cleared before UpdateZoom, so switching between
                // Fill, OneItem and a fixed value always recomputes from current sizes.
                var panel = d as C1ListViewerPanel;
                panel.InvalidateOneItemZoom();
                panel.InvalidateFillZoom();
                panel.UpdateZoom();
            }));

        /// <summary>
        /// Gets or sets a value that determines the zoom level of content.
        /// </summary>
        public C1ZoomUnit Zoom
        {
            get { return (C1ZoomUnit)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the width of an item.
        /// </summary>
        public double ItemWidth
        {
            // Reads through Owner without a null check, so this and the following forwarding
            // properties need the panel to already belong to a C1ListViewer.
            get { return Owner.ItemWidth; }
        }

        /// <summary>
        /// Gets the height of an item.
        /// </summary>
        public double ItemHeight 
        {
            get { return Owner.ItemHeight; }
        }

        /// <summary>
        /// Gets the padding of the panel.
        /// </summary>
        public Thickness Padding
        {
            get { return Owner.Padding; }
        }

        /// <summary>
        /// Gets the orientation of the panel.
        /// </summary>
        public Orientation Orientation
        {
            get { return Owner.Orientation; }
        }

        /// <summary>
        /// Gets the regular virtualization gap.
        /// </summary>
        public double ViewportGap
        {
            get { return Owner.ViewportGap; }
        }

        /// <summary>
        /// Gets the preview virtualization gap.
        /// </summary>
        public double ViewportPreviewGap
        {
            get { return Owner.ViewportPreviewGap; }
        }

        /// <summary>
        /// Gets the <see cref="ScrollViewer"/> that is in charge of scrolling and zoom.
        /// </summary>
        protected ScrollViewer ScrollViewer
        {
            // Null when the panel has no owner; zoom and viewport code checks for this before
            // using it.
            get { return Owner != null ? Owner.ScrollViewer : null; }
        }

        internal C1ListViewerViewport Viewport
        {
            get { return _viewport; }
        }

        /// <summary>
        /// Size handed to every child's Measure. A NaN item dimension becomes infinity so the child
        /// sizes to its content on that axis. For example, ItemWidth NaN and ItemHeight 40 give (∞,
        /// 40).
        /// </summary>
        protected virtual Size MeasureSize
        {
            get
            {
                return new Size(double.IsNaN(this.ItemWidth) ? double.PositiveInfinity : this.ItemWidth, 
                    double.IsNaN(ItemHeight) ? double.PositiveInfinity : ItemHeight);
            }
        }

        internal Size EstimatedItemSize
        {
            get
            {
                // The first successful measurement is cached. A failed one returns an empty size
                // and is retried on the next access.
                if (_firstItemDesiredSize != null)
                {
                    return this._firstItemDesiredSize.Value;
                }
                else
                {
                    if (Owner.Items.Count > 0)
                    {
                        var temp = this.Children;
                        var generator = this.ItemContainerGenerator;
                        var tempGP = generator.GeneratorPositionFromIndex(0);
                        // Realizes item 0 even when it lies outside the viewport, so reading this
                        // property can add a child to the panel.
                        generator.StartAt(tempGP, GeneratorDirection.Forward, true);
                        bool isNewlyRealized = false;
                        var child = generator.GenerateNext(out isNewlyRealized) as C1ListViewerItem;
                        if (child != null)
                        {
                            // Measured in the Full state so the estimate reflects a fully shown
                            // item rather than a preview.
                            child.State = C1ListBoxItemState.Full;
                            // The container may already be a child from an earlier measure pass;
                            // adding it twice would throw.
                            if (!this.Children.Contains(child))
                            {
                                this.AddInternalChild(child);
                            }
                            generator.PrepareItemContainer(child);
                            this.AfterItemPrepared(child);
                            // Measured with unlimited space, not MeasureSize, so the estimate is
                            // the item's natural size on both axes.
                            child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                            _firstItemDesiredSize = child.DesiredSize;
                            return _firstItemDesiredSize.Value;
                        }
                    }
                }

                // Reached when there are no items or the generator yields no C1ListViewerItem;
                // callers treat the zero size as "unknown".
                return new Size();
            }
        }

        internal AggregatingTable<double, DoubleSumAggregator> ScrollingTable
        {
            get
            {
                // Each entry is seeded with the fixed item length on the scrolling axis if one is
                // set, otherwise with the first item's natural length. For example, 100 items with
                // ItemHeight NaN and a first item 32 tall give 100 entries of 32 and a total of
                // 3200. AfterItemMeasure later replaces entries with real sizes.
                if (_table == null)
                {
                    double len;
                    if (this.Orientation == Orientation.Vertical)
                    {
                        len = !double.IsInfinity(MeasureSize.Height) ? MeasureSize.Height : EstimatedItemSize.Height;
                    }
                    else
                    {
                        len = !double.IsInfinity(MeasureSize.Width) ? MeasureSize.Width : EstimatedItemSize.Width;
                    }
                    var lengths = new double[Owner.Items.Count];
                    for (int n = 0; n < lengths.Length; n++)
                    {
                        lengths[n] = len;
                    }
                    _table = new AggregatingTable<double, DoubleSumAggregator>(lengths);
                }
                return _table;
            }
        }


        /// <summary>
        /// Largest cross-axis size seen among measured items. It only grows within a layout cycle
        /// and is reset to 0 by Invalidate. It is used as the extent on that axis and as the
        /// stretch width in arrange.
        /// </summary>
        internal double NonScrollingLength { get; set; }

        /// <summary>
        /// Gets the current zoom factor.
        /// </summary>
        public double ActualZoom
        {
            get
            {
                // Without a ScrollViewer the panel behaves as unzoomed.
                return ScrollViewer != null ? ScrollViewer.ZoomFactor : 1.0;
            }
        }

        private double ActualMinZoom
        {
            // Limits used to clamp every computed zoom value.
            get { return Owner.ActualMinZoom; }
        }

        private double ActualMaxZoom
        {
            get { return Owner.ActualMaxZoom; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Refreshes all items.
        /// </summary>
        public void Refresh()
        {
            // Invalidate runs first so the table, cached sizes and zooms are already discarded
            // when the containers are removed.
            this.Invalidate();
            try 
            {
                if (this.ItemContainerGenerator != null)
                {
                    int end = this.Children.Count;
                    // Walks backwards so removing a child does not shift the indices still to be
                    // visited. Each child goes through the BeforeItemRecycled hook before removal.
                    for (var n = end - 1; n >= 0; n--)
                    {
                        var child = this.Children[n] as C1ListViewerItem;
                        this.BeforeItemRecycled(child);
                        RemoveInternalChildRange(n, 1);
                    }
                    // Drops every realized container from the generator, so the next measure pass
                    // regenerates all of them.
                    this.ItemContainerGenerator.RemoveAll();
                }
            }
            catch
            {
             //loose catch
            }
        }
       
        #endregion
        #region Overriden methods
        /// <summary>
        /// Returns the panel to its initial layout state: the item lengths, the first-item
        /// estimate, the cross-axis length and both zooms are rebuilt during the measure pass that
        /// InvalidateMeasure schedules.
        /// </summary>
        internal void Invalidate()
        {
            this._table = null;

            this._viewport.FirstVisibleItem = -1;
            this._viewport.LastVisibleItem = -1;
            this._viewport.StartPosition = -1;
            this._viewport.EndPosition = -1;
            this._viewport.Dimensions = Rect.Empty;
            _firstItemDesiredSize = null;
            NonScrollingLength = 0;

            InvalidateFillZoom();
            InvalidateOneItemZoom();
            InvalidateMeasure();
        }

        /// <summary>
        /// Realizes and measures the item containers near the viewport and returns the extent of the panel.
        /// </summary>
        /// <param name="availableSize">The available size that was given by the parent object during the layout update process.</param>
        /// <returns>The overall size of the items, including the padding.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Without an owner there are no items or sizes to read, so the panel reports zero
            // size.
            if (Owner == null)
            {
                return new Size();
            }
            var temp = Owner.Panel;
            // While the owner reports a zoom gesture, realization is skipped and only orphan
            // removal and the extent from the existing table run.
            if (!Owner.IsZooming)
            {
                // The zoom is applied before the viewport is read, so the conversion below divides
                // by the zoom the ScrollViewer actually uses.
                UpdateZoom();
                this._viewport.Dimensions = Rect.Empty;
                if (ScrollViewer != null)
                    this._viewport.Dimensions = ConvertToAbsoluteCoordinates(GetViewport());
                var viewport = this._viewport.Dimensions;

                // Realization needs a non-empty viewport with positive width and height; a
                // collapsed or unlaid-out ScrollViewer skips it.
                if (!viewport.IsEmpty)
                {
                    if (viewport.Width > 0)
                    {
                        if (this._viewport.Dimensions.Height > 0)
                        {
                            
                            var isScrolling = Owner.IsScrolling;
                            var forceRefresh = Owner.RefreshWhileScrolling;

                            ResetScrollingTable();
                            int firstIndex;
                            int lastIndex;
                            // Two index ranges are derived from the same viewport stretched by
                            // different rates along the scrolling axis. The ViewportGap range
                            // decides which items are shown in full. The ViewportPreviewGap range
                            // decides which items get containers at all.
                            CalculateItemsInViewport(AugmentViewport(this._viewport.Dimensions, ViewportGap), 
                                out firstIndex, out lastIndex);
                            int startPosition;
                            int endPosition;
                            CalculateItemsInViewport(AugmentViewport(this._viewport.Dimensions, ViewportPreviewGap), 
                                out startPosition, out endPosition);

                            this._viewport.FirstVisibleItem = firstIndex;
                            this._viewport.LastVisibleItem = lastIndex;
                            this._viewport.StartPosition = startPosition;
                            this._viewport.EndPosition = endPosition;

                            // Containers outside the new preview range are released before
                            // generation starts, so the generator can reuse them for the items
                            // about to be realized.
                            RecycleContainers();

                            GeneratorPosition genPosition = ItemContainerGenerator.GeneratorPositionFromIndex(startPosition);
                            using (ItemContainerGenerator.StartAt(genPosition, GeneratorDirection.Forward, true))
                            {
                                // The range is clamped to valid indices. With no items GetIndexAt
                                // returns -1 for both ends, so the loop runs zero times.
                                for (int itemIndex = Math.Max(0, startPosition); itemIndex <= Math.Min(Owner.Items.Count - 1, endPosition); itemIndex++)
                                {
                                    // The ItemContainerGenerator will create a child if it doesn't already exist           
                                    bool isNewlyRealized;
                                    FrameworkElement child = ItemContainerGenerator.GenerateNext(out isNewlyRealized) as FrameworkElement;
                                    if (child == null)
                                    {
                                        continue;
                                    }
                                    var item = child as C1ListViewerItem;
                                    // A container that was not prepared is newly attached here;
                                    // containers kept from the previous pass keep their prepared
                                    // state.
                                    if (!item.IsPrepared)
                                    {
                                        AddInternalChild(child);

                                        // Prepare the generated UIElement
                                        ItemContainerGenerator.PrepareItemContainer(child);
                                        AfterItemPrepared(item);
                                    }

                                    var shouldShow = itemIndex >= firstIndex && itemIndex <= lastIndex;

                                    // While the owner scrolls without RefreshWhileScrolling, items
                                    // outside the shown range drop to Preview and items inside
                                    // keep their current state. Promotion to Full waits for a
                                    // later pass after scrolling ends.
                                    if (!forceRefresh && isScrolling)
                                    {
                                        if (!shouldShow)
                                        {
                                            item.State = C1ListBoxItemState.Preview;
                                        }
                                    }
                                    else 
                                    {
                                        // Outside active scrolling, each item is either Full or
                                        // Previewless, and the state is only assigned when it
                                        // changes.
                                        var state = shouldShow ? C1ListBoxItemState.Full : C1ListBoxItemState.Previewless;
                                        if (state != item.State)
                                        {
                                            item.State = state;
                                        }

                                    }
                                    // Measures with the panel's item size; AfterItemMeasure then
                                    // records the result in the scrolling table and the cross-axis
                                    // length.
                                    child.Measure(this.MeasureSize);
                                    this.AfterItemMeasure(itemIndex, child);
                                }
                            }
                        }
                    }
                }
            }
            // Runs on every pass, including during zooming, so containers the generator no longer
            // maps never stay in the visual tree.
            RemoveOrphanChildren();
            // Layout conversion is the identity, so the returned extent is in panel units. The
            // ScrollViewer applies the zoom on top of this size.
            var extentSize = ConvertToLayoutCoordinates(CalculateExtentSize());
            return extentSize;
        }

        /// <summary>
        /// Raw ScrollViewer size and offsets without zoom conversion; requires a non-null
        /// ScrollViewer.
        /// </summary>
        protected internal Rect GetViewport()
        {
            var w = ScrollViewer.ActualWidth;
            var h = ScrollViewer.ActualHeight;
            var x = ScrollViewer.HorizontalOffset;
            var y = ScrollViewer.VerticalOffset;
            return new Rect(x, y, w, h);
        }

        /// <summary>
        /// Only in design mode is the table rebuilt here when its entry count no longer matches the
        /// item count. Clearing the field and reading ScrollingTable forces that rebuild.
        /// </summary>
        private void ResetScrollingTable()
        {
            if (PlatformIndependent.IsInDesignMode(this) && ScrollingTable.Count != Owner.Items.Count)
            {
                _table = null;
                var table = ScrollingTable;
            }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (Owner == null)
            {
                return finalSize;
            }

            // In both orientations x starts at Padding.Left and y at Padding.Top; the horizontal
            // branch swaps which of the two receives the item offset.
            double scrollingOffset; // scrolling offset direction 
            double nonScrollingOffset; // nonscrolling offset direction
            double scrollBarLength;  // scroll bar length
            if (this.Orientation == Orientation.Vertical)
            {
                // Cross-axis space inside the padding, against which non-stretched children are
                // aligned.
                scrollBarLength = NonScrollingLength - (Padding.Left + Padding.Right);
                scrollingOffset = ConvertToLayoutCoordinates(Padding.Top);
                nonScrollingOffset = ConvertToLayoutCoordinates(Padding.Left);
            }
            else
            {
                scrollBarLength = NonScrollingLength - (Padding.Top + Padding.Bottom);
                scrollingOffset = ConvertToLayoutCoordinates(Padding.Top);
                nonScrollingOffset = ConvertToLayoutCoordinates(Padding.Left);
            }

            foreach (FrameworkElement child in Children)
            {
                // The table offset for the child's item index gives its position along the
                // scrolling axis.
                int itemIndex = GeneratorForPanel.IndexFromContainer(child);
                var currOffset = ConvertToLayoutCoordinates(ScrollingTable.FindByIndex(itemIndex).Offset);
                if (this.Orientation == Orientation.Vertical)
                {
                    
                    var alignment = child.HorizontalAlignment;
                    // A fixed ItemWidth wins. Otherwise the child gets its desired width, widened
                    // to NonScrollingLength when it stretches.
                    var width = !double.IsInfinity(MeasureSize.Width) ? MeasureSize.Width 
                        : Math.Max(child.DesiredSize.Width,alignment == HorizontalAlignment.Stretch ? NonScrollingLength : 0);
                    var height = ScrollingTable.GetLength(itemIndex);

                    // Free cross-axis space decides the alignment shift. For example,
                    // NonScrollingLength 300 and padding 10+10 give 280; a 200-wide child then has
                    // 80 spare, so Right adds 80, Center adds 40, and Left or Stretch add 0.
                    var indentation = ConvertToLayoutCoordinates(Math.Max(0, scrollBarLength - width));
                    child.Arrange(new Rect(nonScrollingOffset + (alignment == HorizontalAlignment.Right ? indentation :
                        (alignment == HorizontalAlignment.Center ? indentation / 2 : 0)),
                        scrollingOffset + currOffset,
                        width,
                        height));
                }
                else 
                {
                    var alignment = child.VerticalAlignment;
                    // In this branch "height" is the scrolling-axis length and becomes the Rect
                    // width, while "width" is the cross-axis size and becomes the Rect height.
                    var height = ScrollingTable.GetLength(itemIndex);
                    var width = !double.IsInfinity(MeasureSize.Height) ? MeasureSize.Height
                       : Math.Max(child.DesiredSize.Height, alignment == VerticalAlignment.Stretch ? NonScrollingLength : 0);

                    var indentation = ConvertToLayoutCoordinates(Math.Max(0, scrollBarLength - width));

                    child.Arrange(new Rect(nonScrollingOffset + currOffset,
                        scrollingOffset + (alignment == VerticalAlignment.Bottom ? indentation :
                        (alignment == VerticalAlignment.Center ? indentation / 2 : 0)),
                        height,
                        width));
                }
            }

            // Runs after every arrange, so reaching the end region of the list can trigger
            // incremental loading without any scroll handler.
            LoadMoreItemsAsync();
            return finalSize;
        }

        protected override void OnClearChildren()
        {
            // Clearing the children goes through the same full reset as Refresh.
            Refresh();
        }

        protected override void OnItemsChanged(object sender, C1ItemsChangedEventArgs args)
        {
            switch (args.Action)
            {
                // Additions and moves only discard the item lengths; realized containers are kept
                // and the next read of ScrollingTable rebuilds the table for the new count.
                case C1ItemsChangedEventAction.Add:
                    {
                        // in infinite mode new items don't require refresh
                        _table = null; // recalculate scrolling table
                        return;
                    }
                case C1ItemsChangedEventAction.Move:
                    {
                        // items don't change, need to reset the start position
                        _table = null; // recalculate scrolling table
                        return;
                    }
                case C1ItemsChangedEventAction.Reset:
                    // A reset that still reports realized item UI is ignored here.
                    if (args.ItemUICount > 0)
                    {
                        return;
                    }
                    break;
                case C1ItemsChangedEventAction.Remove:
                case C1ItemsChangedEventAction.Replace:
                    break;
            };
            // Resets with no item UI, removals and replacements, plus any other action not
            // returned above, rebuild every container and may request more data.
            Refresh();
            LoadMoreItemsAsync();
        }

        /// <summary>
        /// The method that derived classes override to be notified when an item has been prepared. This occurs after the item has been added to the visual tree and before it is measured. This method is called for every item that is recycled and prepared.
        /// </summary>
        /// <param name="listBoxItem">A value that represents the item that is prepared. </param>
        protected virtual void AfterItemPrepared(C1ListViewerItem listBoxItem)
        {
        }

        /// <summary>
        /// The method that derived classes override to be notified when an item has been recycled. This method is called for every item that is recycled.
        /// </summary>
        /// <param name="listBoxItem">A value that represents the item that will be recycled. </param>
        protected virtual void BeforeItemRecycled(C1ListViewerItem listBoxItem)
        {
        }
        /// <summary>
        /// The method that derived classes override to be notified when the item has been measured. 
        /// This occurs after the virtualized item has been added to the visual tree, prepared, and measured. 
        /// </summary>
        /// <param name="index">A value that represents the index of the item that was measured. </param>
        /// <param name="child">A value that represents the child object of the item that was measured. </param>
        protected virtual void AfterItemMeasure(int index, FrameworkElement child)
        {
            // Fixed item dimensions take priority over the child's desired size on each axis.
            var desiredSize = child.DesiredSize;
            var itemWidth = !double.IsInfinity(MeasureSize.Width) ? MeasureSize.Width : desiredSize.Width;
            var itemHeight = !double.IsInfinity(MeasureSize.Height) ? MeasureSize.Height : desiredSize.Height;
            double newNonScrollingLength;
            if (this.Orientation == Orientation.Vertical)
            {
                // Replaces this item's estimated length with its measured one, which shifts the
                // offsets of every later item.
                ScrollingTable.Update(index, itemHeight);
                if (double.IsInfinity(MeasureSize.Width) && child.HorizontalAlignment == HorizontalAlignment.Stretch)
                {
                    // A stretching child in auto width counts as at least the ScrollViewer width
                    // minus padding. For example, a 400-wide viewer with padding 10+10 and a
                    // desired width of 250 records 380.
                    itemWidth = Math.Max(itemWidth, GetViewport().Width - (Padding.Left + Padding.Right));
                }
                newNonScrollingLength = Math.Max(NonScrollingLength, itemWidth);
            }
            else
            {
                ScrollingTable.Update(index, itemWidth);
                if (double.IsInfinity(MeasureSize.Height) && child.VerticalAlignment == VerticalAlignment.Stretch)
                {
                    itemHeight = Math.Max(itemHeight, GetViewport().Height - (Padding.Top + Padding.Bottom));  
                }
                newNonScrollingLength = Math.Max(NonScrollingLength, itemHeight);
            }
            // The fill zoom depends on NonScrollingLength, so any growth discards its cached
            // value.
            if (newNonScrollingLength != NonScrollingLength)
            {
                NonScrollingLength = newNonScrollingLength;
                InvalidateFillZoom();
            }
        }

        /// <summary>
        /// The method that derived classes override to determine its extent
        /// </summary>
        /// <returns>
        /// The extent of panel
        /// </returns>
        protected virtual Size CalculateExtentSize()
        {
            // Adds padding on both axes. For example, vertical, NonScrollingLength 380, total
            // length 3200 and padding 10 on every side give 400x3220.
            Size size = new Size();
            if (this.Orientation == Orientation.Vertical)
            {
                size = new Size(NonScrollingLength, ScrollingTable.TotalLength());
            }
            else
            {
                size = new Size(ScrollingTable.TotalLength(), NonScrollingLength);
            }

            return new Size(size.Width + Padding.Left + Padding.Right, size.Height + Padding.Top + Padding.Bottom);
        }

        /// <summary>
        /// Asynchronously loads more data when it is needed.
        /// </summary>
        protected async void LoadMoreItemsAsync()
        {
            // Requests data only when the owner has more items, no request is pending, and the
            // scroll position is near the end.
            if (Owner != null && !_loadingItems && Owner.Items.HasMoreItems && NeedsMoreItems())
            {
                try
                {
                    _loadingItems = true;
                    // Asks for about one viewport's worth of items; a failure is swallowed and the
                    // flag is always cleared in finally so later calls can retry.
                    await Owner.Items.LoadMoreItemsAsync((uint)GetItemsCountInViewport());
                }
                catch { }
                finally
                {
                    _loadingItems = false;
                }
            }
        }

        /// <summary>
        /// Checks whether more data is necessary or not.
        /// </summary>
        /// <returns>Need to laod more items or not.</returns>
        protected virtual bool NeedsMoreItems()
        {
            if (ScrollViewer == null)
            {
                return false;
            }
            // True once the offset is within two viewports of the end. For example, with extent
            // 3000 and viewport 600, this holds from offset 1800 on.
            return Orientation == Orientation.Vertical ? (ScrollViewer.ExtentHeight - ScrollViewer.ViewportHeight * 2) <= ScrollViewer.VerticalOffset 
                : (ScrollViewer.ExtentWidth - ScrollViewer.ViewportWidth * 2) <= ScrollViewer.HorizontalOffset;
        }

        /// <summary>
        /// Gets count of item in viewport.
        /// </summary>
        /// <returns></returns>
        protected virtual int GetItemsCountInViewport()
        {
            if (this.Orientation == Orientation.Vertical)
            {
                // Uses the estimated item size on the scrolling axis. For example, a viewport of
                // 600 and an item of 32 give ceil(18.75) = 19. This may realize item 0 through
                // EstimatedItemSize.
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
            // Used when the item size is still unknown (zero).
            return 10;
        }
        #endregion


        #region Coordinates Transformation
        // provides scaling conversions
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
        /// <summary>
        /// Divides by ActualZoom; with a ScrollViewer the result depends on its current ZoomFactor.
        /// </summary>
        protected internal virtual double ConvertToAbsoluteCoordinates(double length)
        {
            return length / ActualZoom;
        }
        #endregion

        #region Zoom value evaluation
        private void UpdateZoom()
        {
            if (Owner == null)
            {
                return;
            }
            double zoom = 1.0;
            // A fixed zoom is clamped to the owner's limits. For example, min 0.5, max 4 and value
            // 6 give 4.
            if (this.Zoom.IsFixed)
            {
                zoom = Math.Max(this.ActualMinZoom, Math.Min(this.ActualMaxZoom, this.Zoom.Value));
            }
            else if (this.Zoom.IsOneItem)
            {
                zoom = this.OneItemZoom;
            }
            else
            {
                zoom = this.FillZoom;
            }
            // The zoom is only pushed when the owner allows it and the float value differs. The
            // owner's _updatingZoom flag is raised only for the duration of the ChangeView call,
            // which disables animation.
            if (ScrollViewer != null && Owner._updatePostionOnZoomChanged && ScrollViewer.ZoomFactor != (float)zoom)
            {
                Owner._updatingZoom = true;
                ScrollViewer.ChangeView(null, null, (float)zoom, true);
                Owner._updatingZoom = false;
            } 
        }

        internal double FillZoom
        {
            get
            {
                // Computed lazily and cached. A null result falls back to 1.0 and is still clamped
                // to the owner's limits.
                if (!this._fillZoom.HasValue)
                    _fillZoom = this.GetFillZoom();
                return Math.Max(this.ActualMinZoom, Math.Min(this.ActualMaxZoom, this._fillZoom ?? 1.0));
            }
        }

        internal double OneItemZoom
        {
            get
            {
                // Same lazy caching and clamping as FillZoom.
                if (!this._oneItemZoom.HasValue)
                    _oneItemZoom = this.GetOneItemZoom();
                return Math.Max(this.ActualMinZoom, Math.Min(this.ActualMaxZoom, this._oneItemZoom ?? 1.0));
            }
        }

        internal void InvalidateFillZoom()
        {
            this._fillZoom = null;
        }

        internal void InvalidateOneItemZoom()
        {
            this._oneItemZoom = null;
        }

        private double? GetFillZoom()
        {
            // Cross-axis content length: NonScrollingLength once items have been measured,
            // otherwise the fixed item size or the first item's natural size.
            double length = 0.0;
            double clientWidth, clientHeight;
            if (NonScrollingLength > 0)
            {
                length = NonScrollingLength;
            }
            else
            {
                if (this.Orientation == Orientation.Vertical)
                {
                    if (double.IsNaN(this.ItemWidth) || double.IsInfinity(this.ItemWidth))
                    {
                        length = EstimatedItemSize.Width;
                    }
                    else
                    {
                        length = this.ItemWidth;
                    }
                }
                else
                {
                    if (double.IsNaN(this.ItemHeight) || double.IsInfinity(this.ItemHeight))
                    {
                        length = EstimatedItemSize.Height;
                    }
                    else
                    {
                        length = this.ItemHeight;
                    }
                }

            }
            // Zoom is the viewport's cross size divided by content plus padding. For example, a
            // width of 800 with length 380 and padding 10+10 gives 800 / 400 = 2.
            if (length > 0.0 && ScrollViewer != null)
            {
                if (this.Orientation == Orientation.Vertical)
                {
                    clientWidth = GetViewport().Width;
                    if (clientWidth > 0)
                    {
                        return clientWidth / (length + Padding.Left + Padding.Right);
                    }
                }
                else
                {
                    clientHeight = GetViewport().Height;
                    if (clientHeight > 0)
                    {
                        return clientHeight / (length + Padding.Top + Padding.Bottom);
                    }
                }
            }
            // Null when the length or viewport size is zero or there is no ScrollViewer; FillZoom
            // then uses 1.0.
            return null;
        }

        private double? GetOneItemZoom()
        {
            double length = 0.0;
            double clientWidth, clientHeight;
            // Scrolling-axis length of a single item, from the fixed size or the first item's
            // natural size.
            if (this.Orientation == Orientation.Vertical)
            {
                if (double.IsNaN(this.ItemHeight) || double.IsInfinity(this.ItemHeight))
                {
                    length = EstimatedItemSize.Height;
                }
                else
                {
                    length = this.ItemHeight;
                }
            }
            else
            {
                if (double.IsNaN(this.ItemWidth) || double.IsInfinity(this.ItemWidth))
                {
                    length = EstimatedItemSize.Width;
                }
                else
                {
                    length = this.ItemWidth;
                }
            }

            if (length > 0.0 && ScrollViewer != null)
            {
                if (this.Orientation == Orientation.Vertical)
                {
                    // Padding is not included, so one item fills the viewer. For example, a
                    // 600-high viewer and 40-high items give 15 before clamping.
                    clientHeight = ScrollViewer.ActualHeight;
                    if (clientHeight > 0)
                    {
                        return (double)(clientHeight / length);
                    }
                }
                else
                {
                    clientWidth = ScrollViewer.ActualWidth;
                    if (clientWidth > 0)
                    {
                        return (double)(clientWidth / length);
                    }
                }
            }
            return null;
        }
        #endregion
        #region Scrolling table

        /// <summary>
        /// Gets the zero-based index of the item at this position. 
        /// </summary>
        /// <param name="point">A value that represents the viewport-relative location of the item that contains the Point as a coordinate component.</param>
        public virtual int GetIndexAt(Point point)
        {
            // The point is shifted by the padding so the table sees offsets from the first item's
            // start. The found index is clamped, so points above or past the list map to the first
            // or last item, and -1 is returned only when there are no items.
            int itemsCount = Owner.Items.Count;
            if (itemsCount > 0)
            {
                if (this.Orientation == Orientation.Vertical)
                {
                    return Math.Max(0, Math.Min(itemsCount - 1, ScrollingTable.FindByLength(point.Y - this.Padding.Top).Index));
                }
                else
                {
                    return Math.Max(0, Math.Min(itemsCount - 1, ScrollingTable.FindByLength(point.X - Padding.Left).Index));
                }

            }
            return -1;
        }

        /// <summary>
        /// Calculates the indexes of the first and last items within the provided rectangle.
        /// </summary>
        /// <param name="firstIndex">Index of the first item of the viewport.</param>
        /// <param name="viewport">Current viewport.</param>
        /// <param name="lastIndex">Index of the last item of the viewport.</param>
        internal void CalculateItemsInViewport(Rect viewport, out int firstIndex, out int lastIndex)
        {
            // Uses the top-left and bottom-right corners; only the scrolling-axis coordinate
            // affects the lookup.
            firstIndex = GetIndexAt(new Point(viewport.Left, viewport.Top));
            lastIndex = GetIndexAt(new Point(viewport.Right, viewport.Bottom));
        }

        private void RecycleContainers()
        {
            // Backward walk keeps the remaining indices valid while children are removed. Children
            // with no index or outside the preview range get the recycle hook and are removed from
            // both the generator and the panel.
            var end = this.Children.Count;
            for (int n = end - 1; n >= 0; n--)
            {
                var child = this.Children[n];
                var index = GeneratorForPanel.IndexFromContainer(child);
                if (index == -1 || index < _viewport.StartPosition || index > _viewport.EndPosition)
                {
                    BeforeItemRecycled(child as C1ListViewerItem);
                    GeneratorPosition genPosition = ItemContainerGenerator.GeneratorPositionFromIndex(index);
                    //in desingn mode items are generated with index -1 so this check above fails
                    //but then this value passed into RemoveRange which ends up to crash
                    if (genPosition.Index >= 0)
                        ItemContainerGenerator.Remove(genPosition, 1);
                    RemoveInternalChildRange(n, 1);
                }
            }
        }

        /// <summary>
        /// Removes children the generator no longer maps, without calling the recycle hook or the
        /// generator.
        /// </summary>
        private void RemoveOrphanChildren()
        {
            var end = this.Children.Count;
            for (int n = end - 1; n >= 0; n--)
            {
                var child = this.Children[n];
                var index = GeneratorForPanel.IndexFromContainer(child);
                if (index == -1)
                {
                    RemoveInternalChildRange(n, 1);
                }
            }
        }

        private Rect AugmentViewport(Rect viewport,  double rate)
        {
            // Grows the rectangle by rate times its own length on both ends of the scrolling axis.
            // For example, top 600, height 300 and rate 0.5 give 450 to 1050, with the cross axis
            // unchanged.
            if (this.Orientation == Orientation.Vertical)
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
        /// Maximum desired size over realized children only; zero when none are realized.
        /// </summary>
        internal Size GetMaximumItemSize()
        {
            double maximumItemWidth = 0.0;
            double maximumItemHeight = 0.0;
            foreach(UIElement child in this.Children)
            {
                maximumItemWidth = Math.Max(maximumItemWidth, child.DesiredSize.Width);
                maximumItemHeight = Math.Max(maximumItemHeight, child.DesiredSize.Height);
            }
            return new Size(maximumItemWidth, maximumItemHeight);
        }
        /// <summary>
        /// Returns the rectangle that represents the item container area of the given item index.
        /// </summary>
        /// <param name="index">A value that represents the index of the item container.</param>
        /// <returns>A value that represents the exact location of the item container area.</returns>
        public virtual Rect GetItemPosition(int index)
        {
            // Any index outside the current items throws.
            if (index < 0 || index >= Owner.Items.Count)
            {
                throw new IndexOutOfRangeException();
            }
            // The rectangle is returned in zoomed units. For example, with zoom 2, padding 10,
            // offset 64, length 32 and NonScrollingLength 380 in vertical mode, the result is (20,
            // 148, 760, 64).
            double offset = this.ScrollingTable.FindByIndex(index).Offset;
            double len = ScrollingTable.GetLength(index);
            if (this.Orientation == Orientation.Vertical)
            {
                return new Rect(ConvertToRenderCoordinates(Padding.Left), ConvertToRenderCoordinates(Padding.Top + offset),
                   ConvertToRenderCoordinates(NonScrollingLength), ConvertToRenderCoordinates(len));
                
            }
            else 
            {
                return new Rect(ConvertToRenderCoordinates(Padding.Left + offset), ConvertToRenderCoordinates(Padding.Top),
                   ConvertToRenderCoordinates(len), ConvertToRenderCoordinates(NonScrollingLength));
            } 
        }
        #endregion
    }
}
