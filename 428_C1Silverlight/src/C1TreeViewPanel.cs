/*
 * Virtualizes the rows of a tree view: each panel (the tree's own, or one per expanded item) keeps
 * a table of per-item heights and uses it to turn scroll offsets into item indices and indices
 * into vertical positions. During measure it works out the viewport in its own coordinates,
 * subtracting for a nested panel the height of everything above it. It then realizes and measures
 * through the item container generator mostly just the containers in an enlarged viewport,
 * recycles the rest, and reports an extent taken from the table's total. Arrange places each
 * realized child at the offset the table gives for its index. BringIndexIntoView stores an index
 * range and a flag that make later measures use that range instead of the viewport. Refresh and
 * item additions or removals drop the table, so it is rebuilt from the default item size.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace C1.Silverlight
{
    /// <summary>
    ///   Provides support for scrolling and virtualization.
    /// </summary>
    public class C1TreeViewPanel : VirtualizingPanel
    {
        /// <summary>
        /// Passed as the rate to AugmentViewport, so the viewport grows by one full height above
        /// and one below. For a viewport at Y 300 with height 200 the range becomes 100 to 700.
        /// </summary>
        private const double ViewportGap = 1;        

        /// <summary>
        /// Cached by GeneratorForPanel on first use and never reset.
        /// </summary>
        private ItemContainerGenerator _generator;
        /// <summary>
        /// Set only by the Owner getter. TreeView reads this field directly, so TreeView returns
        /// null until Owner has been read at least once.
        /// </summary>
        private ItemsControl _control;
        /// <summary>
        /// Holds the viewport rectangle and the first and last visible indices that
        /// RecycleContainers uses to decide which children to keep.
        /// </summary>
        private C1TreeViewViewport _viewport;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TreeViewPanel" /> class.
        /// </summary>
        public C1TreeViewPanel()
        {
            _viewport = new C1TreeViewViewport(this);
        }

        /// <summary>
        /// Gets The <see cref="System.Windows.Controls.ItemsControl"/> that owns the <see cref="C1TreeViewPanel" />.
        /// </summary>
        ///  <value>The owner.</value>
        public ItemsControl Owner
        {
            get
            {
                if (_control == null)
                {
                    // GetItemsOwner gives the ItemsControl that uses this panel as its items host.
                    // A null result is not cached, so the lookup is retried on the next read.
                    _control = ItemsControl.GetItemsOwner(this);
                }
                return _control;
            }
        }

        /// <summary>
        /// Gets The <see cref="C1TreeView" /> that owns the <see cref="C1TreeViewPanel" />.
        /// </summary>
        ///  <value>The TreeView.</value>
        public C1TreeView TreeView
        { 
            get
            {
                // MeasureOverride reads Owner before TreeView, so the field is normally set by the
                // time layout needs the tree.
                if (_control == null)
                {
                    return null;
                }

                // A nested panel belongs to an item, so the tree is reached through that item.
                if (_control is C1TreeViewItem)
                {
                    return (_control as C1TreeViewItem).TreeView;
                }

                return _control as C1TreeView;
            } 
        }


        /// <summary>
        /// Gets The <see cref="T:System.Windows.Thickness" /> of <see cref="Owner" />.
        /// </summary>
        /// <value>The padding.</value>
        public Thickness Padding
        {
            get
            {
                // Needs a resolved Owner, because the owner's padding is read directly.
                return this.Owner.Padding;
            }
        }

        #region Scroll implement

        /// <summary>
        /// Gets or sets the non scrolling length.
        /// </summary>
        /// <value>The non scrolling length.</value>
        internal double NonScrollingLength
        {
            // The widest measured item width. AfterItemMeasure only ever raises it, Refresh sets
            // it back to 0, and CalculateExtentSize and ArrangeOverride read it.
            get;
            set;
        }

        /// <summary>
        /// Filled once items exist, with one default height per item present at that time;
        /// Refresh does not reset it. MeasureOverride only checks that it is non-null and
        /// non-empty.
        /// </summary>
        private double[] _originalTable;

        /// <summary>
        /// Gets the orignial table.
        /// </summary>
        /// <value>The orignial table.</value>
        internal double[] OrignialTable
        {
            get
            {
                return this._originalTable;
            }
        }

        /// <summary>
        /// Set by BringIndexIntoView. CheckedParentIsNoneDirectioin reads it on ancestor panels to
        /// decide whether an ancestor is already scrolling.
        /// </summary>
        private ScrollingDirection _scrollingDirection;

        /// <summary>
        /// Gets or sets the scrolling direction.
        /// </summary>
        /// <value>The scrolling direction.</value>
        internal ScrollingDirection ScrollingDirection
        {
            get
            {
                return this._scrollingDirection;
            }
            set
            {
                this._scrollingDirection = value;
            }
        }

        /// <summary>
        /// While true, MeasureOverride uses the two bring-into-view indices as its range instead of
        /// computing one from the viewport.
        /// </summary>
        private bool _isBringIntoView;
        private int _bringIntoViewFirstIndex;
        private int _bringIntoViewLastIndex;
        /// <summary>
        /// The range realized by the last measure. BringIndexIntoView compares the requested index
        /// against it to pick a direction.
        /// </summary>
        private int _firstVisibleIndex;
        private int _lastVisibleIndex;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is bring into view.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is bring into view; otherwise, <c>false</c>.
        /// </value>
        internal bool IsBringIntoView
        {
            get
            {
                return this._isBringIntoView;
            }
            set
            {
                this._isBringIntoView = value;
            }
        }

        private void InitialDefaultValue()
        {
            // Seeds the table only once: while it holds entries it is left alone, even if the item
            // count later changes.
            if (_originalTable == null || _originalTable.Length == 0)
            {
                // Reading DefaultItemSize can realize and measure the first container. When it
                // yields null the table stays null, and MeasureOverride then stops.
                if (this.DefaultItemSize != null)
                {
                    double height = this.DefaultItemSize.Value.Height;
                    // One entry per item present now, each the default height. With 4 items and a
                    // default height of 20 this gives {20, 20, 20, 20}.
                    this._originalTable = new double[this.Owner.Items.Count];
                    for (int i = 0; i < _originalTable.Length; i++)
                    {
                        _originalTable[i] = height;
                    }
                }
            }
        }

        /// <summary>
        /// Item heights by index. GetLength reads one entry, Update replaces it,
        /// FindByIndex(i).Offset gives the position ArrangeOverride uses, FindByLength maps a y
        /// value to an index, and TotalLength gives the extent height.
        /// </summary>
        private AggregatingTable<double, DoubleSumAggregator> _table;

        /// <summary>
        /// Gets the scrolling table.
        /// </summary>
        /// <value>The scrolling table.</value>
        internal AggregatingTable<double, DoubleSumAggregator> ScrollingTable
        {
            get
            {
                // Built lazily, and only while items exist, so it is null for an empty owner.
                // Every entry starts at the default height, and OnItemsChanged and Refresh set the
                // field back to null to force a rebuild.
                if ((_table == null) && this.Owner.Items.Count > 0)
                {
                    double[] array = new double[this.Owner.Items.Count];
                    for (int i = 0; i < array.Length; i++)
                    {
                        array[i] = DefaultItemSize.Value.Height;
                    }
                    _table = new AggregatingTable<double, DoubleSumAggregator>(array);
                }
                return _table;
            }
        }

        /// <summary>
        ///   Gets the default height of panel for each item.
        /// </summary>
        /// <value>DefaultItemSize.</value>
        internal Size? DefaultItemSize
        {
            get
            {
                // TreeView.ItemSize is shared by every panel of the same tree, so once it is set
                // no panel realizes a container here again.
                if (this.TreeView.ItemSize != null)
                {
                    return new Size(this.TreeView.ItemSize.Value.Width, this.TreeView.ItemSize.Value.Height);
                }

                // Without a shared size, the first item's container is realized and measured, and
                // its natural size becomes the default.
                if (this.Owner.Items.Count > 0)
                {
                    
                    var a = this.Children;
                    var generator = base.ItemContainerGenerator;
                    var position = generator.GeneratorPositionFromIndex(0);
                    bool newlyRealized;
                    // The last argument allows starting at an already realized item, so
                    // GenerateNext can return the existing container for index 0.
                    using (generator.StartAt(position, GeneratorDirection.Forward, true))
                    {
                        var child = generator.GenerateNext(out newlyRealized) as C1TreeViewItem;
                        if (child != null)
                        {
                            // The container may already be a child from an earlier measure; adding
                            // it again is avoided.
                            if (!this.Children.Contains(child))
                            {
                                base.AddInternalChild(child);
                            }
                            generator.PrepareItemContainer(child);
                            this.AfterItemPrepared(child);

                            // Infinite constraints give the container's natural size.
                            child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                            var result = child.DesiredSize;
                            // Only the first measured size is stored on the tree. Later calls
                            // return the stored value even if this measure gave another size.
                            if (this.TreeView.ItemSize == null)
                            {
                                this.TreeView.ItemSize = result;
                            }
                            return this.TreeView.ItemSize;
                        }
                    }
                }

                // Reached when the owner has no items or the generated container is not a
                // C1TreeViewItem.
                return null;
            }
        }

        /// <summary>
        /// Per-panel cache of the first item's natural size. Refresh clears it.
        /// </summary>
        private Size? _firstItemDesiredSize = null;

        /// <summary>
        ///   Gets the default height of panel for each item.
        /// </summary>
        /// <value>EstimatedItemSize.</value>
        internal Size EstimatedItemSize
        {
            get
            {
                // Works like DefaultItemSize but keeps the result on this panel and never writes
                // TreeView.ItemSize. It returns an empty Size when nothing can be realized.
                if (_firstItemDesiredSize.HasValue)
                {
                    return _firstItemDesiredSize.Value;
                }

                if (this.Owner.Items.Count > 0)
                {
                    
                    var a = this.Children;    //calls the repeater generator property
                    var generator = base.ItemContainerGenerator;
                    var position = generator.GeneratorPositionFromIndex(0);
                    bool newlyRealized;
                    using (generator.StartAt(position, GeneratorDirection.Forward, true))
                    {
                        var child = generator.GenerateNext(out newlyRealized) as C1TreeViewItem;
                        if (child != null)
                        {
                            if (!this.Children.Contains(child))
                            {
                                base.AddInternalChild(child);
                            }
                            generator.PrepareItemContainer(child);
                            this.AfterItemPrepared(child);

                            child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                            _firstItemDesiredSize = child.DesiredSize;
                            return _firstItemDesiredSize.Value;
                        }
                    }
                }

                return default(Size);
            }
        }

        /// <summary>
        ///   Gets the enclosing <see cref = "ScrollViewer" /> scroll host.
        /// </summary>
        protected ScrollViewer ScrollViewer
        {
            get
            {
                // Nested panels share the scroll viewer of the root tree, which is why
                // MeasureOverride has to convert its offsets for them.
                if (TreeView != null)
                {
                    return TreeView.ScrollViewer;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        ///   Gets the available size for measurement.
        /// </summary>
        protected virtual Size MeasureSize
        {
            get
            {
                // Infinite in both directions, so AfterItemMeasure always ends up using each
                // item's desired size.
                return new Size(double.PositiveInfinity, double.PositiveInfinity);
            }
        }

        #endregion

        #region children generation implement

        /// <summary>
        /// Gets the item container generator for panel.
        /// </summary>
        /// <value>The generator for panel.</value>
        internal ItemContainerGenerator GeneratorForPanel
        {
            get
            {
                if (_generator == null)
                {
                    var a = this.Children;
                    // Obtained for this panel from the ItemsControl's generator;
                    // IndexFromContainer and ContainerFromItem calls go through it.
                    _generator = base.ItemContainerGenerator.GetItemContainerGeneratorForPanel(this);
                }
                return _generator;
            }
        }

        #endregion

        #region TreeView implement

        /// <summary>
        /// Gets the panel by item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>C1TreeViewPanel.</returns>
        private C1TreeViewPanel GetPanelByItem(C1TreeViewItem item)
        {
            // Returns the panel that hosts the given item, that is, the panel of its parent
            // presenter. Any parent presenter that is not an item is treated as the tree.
            if (item == null)
            {
                return null;
            }

            C1TreeViewPanel panel = null;
            
            var p = item.ParentPresenter;
            if (p != null)
            {
                if (p is C1TreeViewItem)
                {
                    panel = (p as C1TreeViewItem).Panel;
                }
                else 
                {
                    panel = (p as C1TreeView).Panel;
                }
                return panel;
            }
            return null;
        }

        /// <summary>
        /// Gets the parent presenter.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>ItemsControl.</returns>
        private ItemsControl GetParentPresenter(ItemsControl item)
        {
            // if no parent then return no item
            if (item is C1TreeView || item == null)
            {
                return null;
            }
            return (item as C1TreeViewItem).ParentPresenter;
        }

        /// <summary>
        /// Updates the scroll table.
        /// </summary>
        /// <param name="item">The item.</param>
        internal void UpdateScrollTable(C1TreeViewItem item)
        {
            if (item == null)
            {
                return;
            }

            int index = item.Index;
            if (!item.IsExpanded)
            {
                C1TreeViewPanel panel = this.GetPanelByItem(item);
                double height = panel.ScrollingTable.GetLength(index) - panel.DefaultItemSize.Value.Height;
                panel.ScrollingTable.Update(index, panel.DefaultItemSize.Value.Height);

                ItemsControl parent = this.GetParentPresenter(item);

                while (parent != null)
                {
                    // Stops once the walk reaches the tree itself, which has no entry in any
                    // table.
                    if (!(parent is C1TreeViewItem))
                    {
                        break;
                    }

                    panel = this.GetPanelByItem(parent as C1TreeViewItem);
                    C1TreeViewItem tempParent = parent as C1TreeViewItem;
                    // Finds the ancestor's index in its own host by header first, then falls back
                    // to the container itself for items that are their own containers.
                    index = tempParent.ParentPresenter.C1IndexOf(tempParent.Header);
                    if (index == -1)
                    {
                        index = tempParent.ParentPresenter.C1IndexOf(tempParent);
                    }

                    // A collapsed ancestor's entry is already the default height and is not
                    // reduced.
                    if (tempParent.IsExpanded)
                    {
                        panel.ScrollingTable.Update(index, panel.ScrollingTable.GetLength(index) - height);
                    }
                    
                    parent = this.GetParentPresenter(parent as C1TreeViewItem);
                }
            }
            else
            {
                TreeView.Panel.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Removes the item from panel.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="panel">The panel.</param>
        private void RemoveItemFromPanel(C1TreeViewItem item, C1TreeViewPanel panel)
        {
            // Clears IsPrepared before removing the item, so a later generation adds and prepares
            // it again.
            if (item == null || panel == null)
            {
                return;
            }

            if (panel.Children.Contains(item))
            {
                this.BeforeItemRecycled(item);

                int startposition = panel.Children.IndexOf(item);

                panel.RemoveInternalChildRange(startposition, 1);
            }
        }

        /// <summary>
        /// Called when the Items property changes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.Windows.Controls.Primitives.ItemsChangedEventArgs" /> instance containing the event data.</param>
        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            // Adding or removing items drops the height table. It is then rebuilt with one default
            // entry per item, and measured heights are collected again.
            base.OnItemsChanged(sender, args);

            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    this._table = null;
                    break;
                case NotifyCollectionChangedAction.Remove:
                    this._table = null;
                    // A removal also clears every child, so all containers are realized again on
                    // the next measure.
                    this.RemoveFromPanel();
                    break;
                case NotifyCollectionChangedAction.Replace:
                    int count = args.ItemUICount;
                    break;
            }
        }

        /// <summary>
        /// Called when [item prepared].
        /// </summary>
        /// <param name="treeViewItem">The tree view item.</param>
        protected virtual void AfterItemPrepared(C1TreeViewItem treeViewItem)
        {
            // IsPrepared marks a container as already added to Children and prepared.
            // MeasureOverride and CreateContainerByIndex skip adding and preparing it while the
            // flag is set.
            treeViewItem.IsPrepared = true;
        }

        /// <summary>
        /// Called when [item recycled].
        /// </summary>
        /// <param name="treeViewItem">The tree view item.</param>
        protected virtual void BeforeItemRecycled(C1TreeViewItem treeViewItem)
        {
            // Cleared before a container leaves Children, so that realizing it again repeats
            // AddInternalChild and PrepareItemContainer.
            treeViewItem.IsPrepared = false;
        }

        /// <summary>
        /// Removes all children.
        /// </summary>
        internal void RemoveFromPanel()
        {
            // Every flag is reset before the bulk removal, so each container is re-added and
            // re-prepared when generated again.
            for (int i = 0; i < this.Children.Count; i++)
            {
                (this.Children[i] as C1TreeViewItem).IsPrepared = false;
            }

            base.RemoveInternalChildRange(0, this.Children.Count);
        }

        /// <summary>
        /// Gets the height relative to scroll view.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="calculatedHeight">Height of the calculated.</param>
        private void GetHeightRelativeToScrollView(C1TreeViewPanel panel, ref double calculatedHeight)
        {
            // Adds up, recursively, the distance from the top of the root content to the top of
            // this nested panel. At each level it counts the owner item's header (the host's
            // default height) plus the table heights of all earlier siblings in the host panel.
            // Example: the owner is at index 2 in the root, with root entries 20 and 60 and a
            // default of 20, giving 20 + 20 + 60 = 100. The recursion stops when a panel's owner
            // is not an item.
            C1TreeViewItem item = panel.Owner as C1TreeViewItem;
            if (item != null && panel != null)
            {
                C1TreeViewPanel tempPanel = null;
                if (item.ParentPresenter != null)
                {
                    if (item.ParentPresenter is C1TreeView)
                    {
                        tempPanel = (item.ParentPresenter as C1TreeView).Panel;
                    }
                    else if (item.ParentPresenter is C1TreeViewItem)
                    {
                        tempPanel = (item.ParentPresenter as C1TreeViewItem).Panel;
                    }

                    // Looks up the owner's index by header first, then by the container itself.
                    int index = item.ParentPresenter.Items.IndexOf(item.Header);
                    if (index == -1)
                    {
                        index = item.ParentPresenter.Items.IndexOf(item);
                    }
                    calculatedHeight = tempPanel.DefaultItemSize.Value.Height + calculatedHeight;

                    if (index > 0)
                    {
                        for (int i = 0; i < index; i++)
                        {
                            calculatedHeight = tempPanel.ScrollingTable.GetLength(i) + calculatedHeight;
                        }
                    }

                    GetHeightRelativeToScrollView(tempPanel, ref calculatedHeight);
                }
            }
        }

        /// <summary>
        /// Brings the specified <see cref="T:System.Windows.Controls.Panel" /> into view.
        /// </summary>
        /// <param name="index">The index.</param>
        internal void BringIntoView(int index)
        {
            this.BringIndexIntoView(index);
        }

        /// <summary>
        /// Checkeds the parent is none direction.
        /// </summary>
        /// <returns></returns>
        private bool CheckedParentIsNoneDirectioin()
        {
            // Walks up from the owner item through ParentItem. It returns false as soon as some
            // ancestor's panel has a direction other than None, and true otherwise, including when
            // this panel belongs to the tree.
            C1TreeViewItem item = this.Owner as C1TreeViewItem;
            bool result = true;
            while (item != null)
            {
                item = item.ParentItem;
                if (item != null && item.Panel != null && item.Panel.ScrollingDirection != ScrollingDirection.None)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Bring an item in the internal collection at the specific index into view.
        /// </summary>
        /// <param name="index">Index of item</param>
        protected override void BringIndexIntoView(int index)
        {
            // From here on, measure uses the range stored below. It starts out as just the
            // requested index.
            this._isBringIntoView = true;
            this._bringIntoViewFirstIndex = this._bringIntoViewLastIndex = index;
            // An index strictly inside the visible range keeps that range, unless no ancestor is
            // scrolling. In that case the method returns with direction None and the range left at
            // the single index.
            if (index > _firstVisibleIndex && index < _lastVisibleIndex)
            {
                if (CheckedParentIsNoneDirectioin())
                {
                    ScrollingDirection = ScrollingDirection.None;
                    return;
                }
                else
                {
                    _bringIntoViewFirstIndex = _firstVisibleIndex;
                    _bringIntoViewLastIndex = _lastVisibleIndex;
                }
            }

            // Negative indices and ones above the item count end here with direction None.
            if (index < 0 || index > this.Owner.Items.Count)
            {
                this.ScrollingDirection = ScrollingDirection.None;
                return;
            }

            // Scrolling up: the range is widened backwards from its first index and forwards from
            // its last. The budget is twice the viewport height minus one default height. A
            // viewport of 300 with a default of 20 gives 580.
            if (index <= _firstVisibleIndex)
            {
                this.ScrollingDirection = ScrollingDirection.Up;
                var container = this.ContainerFromIndex(this._bringIntoViewLastIndex);

                double viewportLength = this.TreeView.Viewport.Height * 2;
                viewportLength -= this.DefaultItemSize.Value.Height;
                // A viewport shorter than half a default row gives a negative budget, for example
                // 2 × 8 − 20 = −4, and the range stays at the requested index.
                if (viewportLength < 0)
                {
                    this._bringIntoViewFirstIndex = index;
                }
                else
                {
                    // Steps the first index back one item at a time. Each container's MeasureItem
                    // returns the size taken from the budget and can set isBreak to end the walk.
                    // Index 0 also ends it.
                    while (this._bringIntoViewFirstIndex > 0)
                    {
                        this._bringIntoViewFirstIndex--;

                        if (this._bringIntoViewFirstIndex < 0)
                        {
                            break;
                        }

                        container = this.ContainerFromIndex(this._bringIntoViewFirstIndex);
                        bool isBreak = false;
                        double size = container.MeasureItem(viewportLength, this.DefaultItemSize.Value.Height, ref isBreak);
                        if (isBreak)
                        {
                            break;
                        }

                        viewportLength -= size;
                    }

                    // The forward walk gets a fresh budget of two viewport heights, without taking
                    // off a default row.
                    viewportLength = this.TreeView.Viewport.Height * 2;

                    // Moves the last index forward while items remain. The item whose size drives
                    // the budget below zero stays included, because the loop breaks before
                    // incrementing.
                    while (this._bringIntoViewLastIndex < this.Owner.Items.Count)
                    {
                        if (this._bringIntoViewLastIndex > this.Owner.Items.Count - 1)
                        {
                            break;
                        }

                        container = this.ContainerFromIndex(this._bringIntoViewLastIndex);
                        bool isBreak = false;
                        double size = container.MeasureItem(viewportLength, this.DefaultItemSize.Value.Height, ref isBreak);
                        if (isBreak)
                        {
                            break;
                        }

                        viewportLength -= size;
                        if (viewportLength < 0)
                        {
                            break;
                        }

                        this._bringIntoViewLastIndex++;
                    }
                }
            }

            // Scrolling down. If the visible range is a single index equal to the requested one,
            // the Up branch runs first and this branch then overwrites the direction and widens
            // the range further.
            if (index >= this._lastVisibleIndex)
            {
                this.ScrollingDirection = ScrollingDirection.Down;
                var container = this.ContainerFromIndex(this._bringIntoViewFirstIndex);

                double viewportLength = this.TreeView.Viewport.Height * 2;
                viewportLength -= this.DefaultItemSize.Value.Height;
                if (viewportLength < 0)
                {
                    // With a negative budget, only the first index is moved, and the method
                    // returns.
                    this._bringIntoViewFirstIndex = index;
                    return;
                }
                else
                {
                    while (this._bringIntoViewFirstIndex > 0)
                    {
                        this._bringIntoViewFirstIndex--;

                        if (this._bringIntoViewFirstIndex < 0)
                        {
                            break;
                        }

                        container = this.ContainerFromIndex(this._bringIntoViewFirstIndex);
                        bool isBreak = false;
                        double size = container.MeasureItem(viewportLength, this.DefaultItemSize.Value.Height, ref isBreak);
                        if (isBreak)
                        {
                            break;
                        }

                        viewportLength -= size;
                    }
                }

                // Unlike the Up branch, the forward walk keeps whatever budget the backward walk
                // left. For example, 580 minus 400 used going back leaves 180 going forward.
                while (this._bringIntoViewLastIndex < this.Owner.Items.Count)
                {
                    if (this._bringIntoViewLastIndex > this.Owner.Items.Count - 1)
                    {
                        break;
                    }

                    container = this.ContainerFromIndex(this._bringIntoViewLastIndex);
                    bool isBreak = false;
                    double size = container.MeasureItem(viewportLength, this.DefaultItemSize.Value.Height, ref isBreak);
                    if (isBreak)
                    {
                        break;
                    }

                    viewportLength -= size;
                    if (viewportLength < 0)
                    {
                        break;
                    }

                    this._bringIntoViewLastIndex++;
                }
            }
        }

        /// <summary>
        ///   Creates the container by the given index.
        /// </summary>
        /// <param name="index">Index of the item in the items source.</param>
        /// <returns>The <see cref="C1TreeViewItem" /> realized container. Null if index is invalid.</returns>
        private C1TreeViewItem CreateContainerByIndex(int index)
        {
            // Generates the container for one index and measures it with MeasureSize. It returns
            // null for out-of-range indices or when the generator yields nothing.
            int count = this.Owner.Items.Count;
            if (index < 0 || index > count - 1)
            {
                return null;
            }

            var position = this.ItemContainerGenerator.GeneratorPositionFromIndex(index);
            bool newlyRealized;

            using (this.ItemContainerGenerator.StartAt(position, GeneratorDirection.Forward, true))
            {
                UIElement child = this.ItemContainerGenerator.GenerateNext(out newlyRealized) as UIElement;
                if (child == null)
                {
                    return null;
                }

                C1TreeViewItem result = child as C1TreeViewItem;
                // A container still marked prepared is already a child, so it is only measured
                // again.
                if (!result.IsPrepared)
                {
                    base.AddInternalChild(child);
                    this.ItemContainerGenerator.PrepareItemContainer(child);
                    this.AfterItemPrepared(result);
                }

                result.Measure(this.MeasureSize);
                return result;
            }
        }

        /// <summary>
        ///   Gets the container by the given index.
        /// </summary>
        /// <param name="index">Index of the item in the items source.</param>
        /// <returns>The <see cref="C1TreeViewItem" /> container. Null if index is invalid.</returns>
        internal C1TreeViewItem ContainerFromIndex(int index)
        {
            int count = this.Owner.Items.Count;
            if (index < 0 || index > count - 1)
            {
                return null;
            }

            // Asks the panel's generator for an existing container of the item and generates a new
            // one only when none is realized. BringIndexIntoView relies on this to measure items
            // outside the realized range.
            object wrapper = this.Owner.Items[index];
            var result = (C1TreeViewItem)this.GeneratorForPanel.ContainerFromItem(wrapper);
            if (result != null)
            {
                return result;
            }

            return this.CreateContainerByIndex(index);
        }

        /// <summary>
        /// Measures the item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>System.Double.</returns>
        private double MeasureItem(C1TreeViewItem item)
        {
            // Returns the default height for a collapsed item, and 0 for an expanded item or null.
            if (item == null)
            {
                return 0;
            }

            if (item.IsExpanded == false)
            {
                return this.DefaultItemSize.Value.Height;
            }

            return 0;
        }

        /// <summary>Measures the override.</summary>
        /// <param name="availableSize">Size of the available.</param>
        /// <returns>The measure override.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Empty size until the owner and its tree are known. Reading Owner here also caches
            // the field that TreeView needs.
            if (Owner == null || TreeView == null)
            {
                return default(Size);
            }

            if (Owner is C1TreeView)
            {
                C1TreeView tree = (Owner as C1TreeView);
                C1TreeViewPanel panel = tree.Panel;
            }
            else
            {
                C1TreeViewItem tree = (Owner as C1TreeViewItem);
                C1TreeViewPanel panel = tree.Panel;
            }
            // Reset on every pass. It gets real dimensions only when virtualizing with a scroll
            // viewer.
            _viewport.Dimensions = Rect.Empty;

            // A collapsed item's panel reports zero size and realizes no new containers.
            if ((Owner is C1TreeViewItem) && (Owner as C1TreeViewItem).IsExpanded == false)
            {
                return default(Size);
            }

            if (TreeView.IsVirtualizing && ScrollViewer != null)
            {
                double height = 0, width = 0;
                double offsetX = 0, offsetY = 0;
                
                height = ScrollViewer.ActualHeight;
                width = ScrollViewer.ActualWidth;

                // Before the scroll viewer has been laid out its size is zero, so measuring is
                // deferred.
                if (height == 0 || width == 0)
                {
                    return default(Size);
                }

                InitialDefaultValue();

                // With no items, or no default size, there is nothing to place.
                if (OrignialTable == null || OrignialTable.Length == 0)
                {
                    return default(Size);
                }

                if (Owner is C1TreeView)
                {
                    offsetX = ScrollViewer.HorizontalOffset;
                    offsetY = ScrollViewer.VerticalOffset;
                }
                else
                {
                    // A nested panel shares the root's scroll viewer, so its offset is shifted
                    // into this panel's coordinates. Example: a vertical offset of 500 with the
                    // panel starting at 140 gives an offsetY of 360.
                    offsetX = ScrollViewer.HorizontalOffset;
                    double calculatedHeight = 0;
                    GetHeightRelativeToScrollView(this, ref calculatedHeight);
                    offsetY = ScrollViewer.VerticalOffset - calculatedHeight;
                }

                _viewport.Dimensions = new Rect(offsetX, offsetY, width, height);
            }

            if (!_isBringIntoView)
            {
                // Update the first and last indices only if not BringingIntoViewFirstIndex
                // to prevent change first and last index when measure layout.
                CalculateItemsInViewport(AugmentViewport(_viewport.Dimensions, ViewportGap), out _firstVisibleIndex, out _lastVisibleIndex);
                _viewport.FirstVisibleIndex = _firstVisibleIndex;
                _viewport.LastVisibleIndex = _lastVisibleIndex;
            }
            else
            {
                _firstVisibleIndex = _bringIntoViewFirstIndex;
                _lastVisibleIndex = _bringIntoViewLastIndex;
                _viewport.FirstVisibleIndex = _firstVisibleIndex;
                _viewport.LastVisibleIndex = _lastVisibleIndex;
            }
            
            // Children outside the new range are recycled before generation, so the generator pass
            // below only adds or reuses containers within it.
            RecycleContainers();
            var position = this.ItemContainerGenerator.GeneratorPositionFromIndex(_firstVisibleIndex);
            // One generator pass starts at the first index, and each GenerateNext moves one item
            // forward. The loop is capped at the last item.
            using (this.ItemContainerGenerator.StartAt(position, GeneratorDirection.Forward, true))
            {
                for (int i = _firstVisibleIndex; i <= System.Math.Min(this.Owner.Items.Count - 1, _lastVisibleIndex); ++i)
                {
                    bool newlyRealized;
                    UIElement child = this.ItemContainerGenerator.GenerateNext(out newlyRealized) as UIElement;
                    if (child != null)
                    {
                        var item = child as C1TreeViewItem;
                        if (!item.IsPrepared)
                        {
                            base.AddInternalChild(child);
                            this.ItemContainerGenerator.PrepareItemContainer(child);
                            this.AfterItemPrepared(item);
                        }
                        
                        child.Measure(this.MeasureSize);
                        item.UpdateViewport();
                        // Writes the measured height into the table, so later offsets, extents and
                        // index lookups reflect real rather than default heights.
                        this.AfterItemMeasure(i, child.DesiredSize, item.IsExpanded);

                        // In normal virtualized measuring, realization stops at the first item
                        // whose recorded height exceeds the viewport bottom (Y plus Height), and
                        // that item becomes the last index.
                        if (!_isBringIntoView && TreeView.IsVirtualizing)
                        {
                            if (ScrollingTable.GetLength(i) > _viewport.Dimensions.Y + _viewport.Dimensions.Height)
                            {
                                _viewport.LastVisibleIndex = i;
                                _lastVisibleIndex = i;
                                break;
                            }
                        }
                    }
                }
            }

            // Recycles again against a last index that may have been lowered by the early stop,
            // then removes children the generator no longer maps.
            RecycleContainers();
            RemoveOrphanChildren();

            if (this.Owner.Items.Count > 0)
            {
                // The extent comes from the whole table, so unrealized items count at their
                // recorded or default heights.
                return this.CalculateExtentSize();
            }

            return default(Size);
        }

        /// <summary>Arranges the override.</summary>
        /// <param name="finalSize">The final size.</param>
        /// <returns>the arrange override.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Children are stacked from the top padding. Each gets the table's offset for its
            // index as its top, its table entry as its height, and the arrange width, or its own
            // desired width when that width is infinite.
            double top = this.Padding.Top;
            double nonScrollingLength = this.NonScrollingLength;
            double arrangeLength = finalSize.Width - this.Padding.Left - this.Padding.Right;
            double startOffsetX = this.Padding.Left;
            startOffsetX = Math.Max(0, (arrangeLength - nonScrollingLength) / 2);

            foreach (UIElement child in Children)
            {
                int index = this.GeneratorForPanel.IndexFromContainer(child);
                // Children the generator cannot map to an index are not arranged.
                if (index >= 0)
                {
                    double offset = ScrollingTable.FindByIndex(index).Offset;
                    double offsetX = Double.IsInfinity(arrangeLength) ? child.DesiredSize.Width : arrangeLength;
                    double offsetY = ScrollingTable.GetLength(index);

                    child.Arrange(new Rect(0, top + offset, offsetX, offsetY));
                }
            }

            return finalSize;
        }

        /// <summary>Calculates the size of the extent.</summary>
        /// <returns>Size.</returns>
        protected virtual Size CalculateExtentSize()
        {
            // Width is the widest item seen and height is the sum of all table entries, both plus
            // padding. Entries of 20, 100 and 20 with a widest item of 150 and a padding of 5 on
            // each side give 160 by 150.
            Size calculatedSize = new Size(this.NonScrollingLength, ScrollingTable.TotalLength());
            return new Size(calculatedSize.Width + Padding.Left + Padding.Right, calculatedSize.Height + Padding.Top + Padding.Bottom);
        }

        /// <summary>Called after measure item.</summary>
        /// <param name="index">The index.</param>
        /// <param name="desiredSize">Size of the desired.</param>
        /// <param name="isUpdate">IsUpdate</param>
        protected virtual void AfterItemMeasure(int index, Size desiredSize, bool isUpdate)
        {
            // With the infinite MeasureSize, both values come from the item's desired size.
            double calculatedwidth = MeasureSize.Width!=null&&!Double.IsInfinity(MeasureSize.Width)? MeasureSize.Width : desiredSize.Width;
            double calculatedheight = MeasureSize.Height != null && Double.IsInfinity(MeasureSize.Height) ? desiredSize.Height : MeasureSize.Height;
            // An expanded item is always written back, because its height includes its realized
            // children. Example: stored 20, expanded desired height 140, new entry 140.
            if (isUpdate||(ScrollingTable.GetLength(index) != calculatedheight))
            {
                ScrollingTable.Update(index, calculatedheight);
            }

            // Width only grows here; Refresh is what resets it.
            double nonScrollingLength = Math.Max(this.NonScrollingLength, calculatedwidth);
            if (nonScrollingLength != this.NonScrollingLength)
            {
                this.NonScrollingLength = nonScrollingLength;
            }
        }

        /// <summary>
        /// Called when clear children.
        /// </summary>
        protected override void OnClearChildren()
        {
            // Clearing children discards all cached layout state through Refresh.
            this.Refresh();
        }

        /// <summary>Recycles the containers.</summary>
        private void RecycleContainers()
        {         
            // Walks backwards so that removing a child does not shift the ones still to be
            // visited.
            for (int i = this.Children.Count - 1; i >= 0; i--)
            {
                UIElement child = this.Children[i];
                int index = this.GeneratorForPanel.IndexFromContainer(child);

                // Uses the viewport indices set during measure. After Refresh both are −1, so
                // every mapped child falls outside and is removed.
                if (index == -1 || index < _viewport.FirstVisibleIndex || index > _viewport.LastVisibleIndex)
                {                    
                    BeforeItemRecycled(child as C1TreeViewItem);

                    var position = base.ItemContainerGenerator.GeneratorPositionFromIndex(index);

                    base.RemoveInternalChildRange(i, 1);
                }
            }
        }

        /// <summary>Removes the orphan children.</summary>
        private void RemoveOrphanChildren()
        {
            // Drops children the generator no longer maps, without touching their IsPrepared flag.
            for (int i = this.Children.Count - 1; i >= 0; i--)
            {
                UIElement child = this.Children[i];
                int index = this.GeneratorForPanel.IndexFromContainer(child);

                if (index == -1)
                {
                    base.RemoveInternalChildRange(i, 1);
                }
            }
        }

        /// <summary>Augments the viewport.</summary>
        /// <param name="viewport">The viewport.</param>
        /// <param name="rate">The rate.</param>
        /// <returns>Rect.</returns>
        private Rect AugmentViewport(Rect viewport, double rate)
        {
            // Grows the rectangle by rate times its height on each side, and keeps the horizontal
            // bounds. A top of 300 with height 200 and rate 1 gives 100 to 700.
            double augmentedTop = viewport.Top - (viewport.Height * rate);
            double augmentedBottom = viewport.Bottom + (viewport.Height * rate);
            return new Rect(new Point(viewport.Left, augmentedTop), new Point(viewport.Right, augmentedBottom));
        }

        /// <summary>Calculates the items in viewport.</summary>
        /// <param name="viewport">The viewport.</param>
        /// <param name="firstIndex">The first index.</param>
        /// <param name="lastIndex">The last index.</param>
        internal void CalculateItemsInViewport(Rect viewport, out int firstIndex, out int lastIndex)
        {
            // Only the y of each corner affects the result, since GetIndexAt ignores x.
            firstIndex = GetIndexAt(new Point(viewport.Left, viewport.Top));
            lastIndex = GetIndexAt(new Point(viewport.Right, viewport.Bottom));
        }

        /// <summary>Gets the item's index at the specified point.</summary>
        /// <param name="point">The point.</param>
        /// <returns>The item's index at the specified point.</returns>
        public virtual int GetIndexAt(Point point)
        {
            // Takes off the top padding, looks the remaining length up in the height table and
            // clamps the index to the item range. For example, y 64 with top padding 4 queries
            // length 60. Returns −1 when there are no items.
            int count = this.Owner.Items.Count;
            if (count > 0)
            {
                return Math.Max(0, Math.Min(count - 1, this.ScrollingTable.FindByLength(point.Y - this.Padding.Top).Index));
            }
            return -1;
        }        

        #endregion

        #region refresh

        /// <summary>Refreshes this panel.</summary>
        /// <remarks>Call this method when you want to recalculate.</remarks>
        public void Refresh()
        {
            // Clears the table, viewport, cached first-item size and width, and schedules a new
            // measure, so all sizes are collected again from scratch.
            _table = null;
            _viewport.FirstVisibleIndex = -1;
            _viewport.LastVisibleIndex = -1;
            _viewport.Dimensions = Rect.Empty;
            _firstItemDesiredSize = null;
            this.NonScrollingLength = 0;
            this.InvalidateMeasure();

            if (this.Owner.ItemContainerGenerator != null)
            {
                // Removes every child from the end, clearing its prepared flag first, so each
                // container is added and prepared again when next realized.
                for (int i = this.Children.Count - 1; i >= 0; i--)
                {
                    C1TreeViewItem child = this.Children[i] as C1TreeViewItem;

                    BeforeItemRecycled(child);

                    base.RemoveInternalChildRange(i, 1);

                    int index = this.GeneratorForPanel.IndexFromContainer(child);

                    var position = base.ItemContainerGenerator.GeneratorPositionFromIndex(index);
                }

                ((IItemContainerGenerator)this.Owner.ItemContainerGenerator).RemoveAll();
            }
        }

        #endregion
    }
}
