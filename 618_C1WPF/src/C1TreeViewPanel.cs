using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Specialized;
using System.Windows.Controls.Primitives;

namespace C1.WPF
{
    /// <summary>
    /// A virtualizing panel used in the C1TreeView with variable items height
    /// </summary>
    public class C1TreeViewPanel : VirtualizingPanel
    {
        /// <summary>
        /// Obtained lazily through GeneratorForPanel, because touching Children first is what makes
        /// the generator exist for this panel.
        /// </summary>
        private ItemContainerGenerator _generator;
        private ItemsControl _control;
        private C1TreeViewViewport _viewport;

        /// <summary>
        /// Used as a rate by AugmentViewport: 1 widens the viewport by one full height above and
        /// below, so 300 high at offset 600 becomes the range 300 to 1200.
        /// </summary>
        private const double ViewportGap = 1;

        /// <summary>
        /// While set, MeasureOverride uses the range prepared by BringIndexIntoView instead of the
        /// one computed from the scroll offset, and skips the early stop at the viewport bottom.
        /// </summary>
        private bool _isBringIntoView;
        private int _bringIntoViewFirstIndex = 0;
        private int _bringIntoViewLastIndex = 0;

        private int _firstVisibleIndex = 0;
        private int _lastVisibleIndex = 0;

        private ScrollingDirection _scrollingDirection = ScrollingDirection.None;

        /// <summary>
        /// Cached by EstimatedItemSize and cleared only by Refresh.
        /// </summary>
        private Size? _firstItemDesiredSize = null;

        /// <summary>
        /// Built once items exist, with one default height per item, and never rebuilt here, so its
        /// length stays at the item count from the first virtualized measure that had items.
        /// </summary>
        private double[] _originalTable = null;

        /// <summary>
        /// Row lengths indexed like Owner.Items; offsets and total height come from running sums.
        /// Set to null on add, remove and Refresh, and rebuilt from the default height on next use.
        /// </summary>
        private AggregatingTable<double, DoubleSumAggregator> _table;

        /// <summary>
        /// Creates the <c>C1TreeViewPanel</c>
        /// </summary>
        public C1TreeViewPanel()
        {
            _viewport = new C1TreeViewViewport(this);
        }


        /// <summary>
        /// Returns the item owner of the current node
        /// </summary>
        public ItemsControl Owner
        {
            get
            {
                if (_control == null)
                {
                    // Cached on first use and never cleared, so the panel stays tied to its first
                    // items owner.
                    _control = ItemsControl.GetItemsOwner(this);
                }
                return _control;
            }
        }

        /// <summary>
        /// Returns the current treeview control
        /// </summary>
        public C1TreeView TreeView
        {
            get
            {
                // Reads the cached field rather than Owner, so this is null until Owner has been
                // read once.
                if (_control == null) return null;
                var item = _control as C1TreeViewItem;

                return item != null ? item.TreeView : _control as C1TreeView;
            }
        }

        /// <summary>
        /// Return the padding value of the item owner
        /// </summary>
        public Thickness Padding
        {
            get
            {
                return Owner.Padding;
            }
        }

        /// <summary>
        /// Returns the changing value which always fix the horizontal position in a non scrolling window
        /// </summary>
        internal double NonScrollingLength
        {
            get;
            set;
        }

        /// <summary>
        /// returns the origial table containing all items
        /// </summary>
        internal double[] OrignialTable
        {
            get 
            {
                return _originalTable;
            }
        }

        internal ScrollingDirection ScrollingDirection
        {
            get 
            {
                return _scrollingDirection;
            }
            set 
            {
                _scrollingDirection = value;
            }
        }

        internal bool IsBringIntoView
        {
            get 
            {
                return _isBringIntoView;
            }
            set 
            {
                _isBringIntoView = value;
            }
        }

        /// <summary>
        /// Fills the original table with the default item height for all items.
        /// </summary>
        private void InitialDefaultValue()
        {
            if (_originalTable == null || _originalTable.Length == 0)
            {
                // Stays null when no default size can be found, and MeasureOverride then returns
                // an empty size.
                if (DefaultItemSize.HasValue)
                {
                    double defaultHeight = DefaultItemSize.Value.Height;
                    _originalTable = new double[Owner.Items.Count];
                    for (int i = 0; i < _originalTable.Length; i++)
                    {
                        _originalTable[i] = defaultHeight;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the scrolling table which contains all items value by double accumulate
        /// otherwise it will initialize a new table.
        /// </summary>
        internal AggregatingTable<double, DoubleSumAggregator> ScrollingTable
        {
            get
            {
                // Needs DefaultItemSize to have a value whenever there are items; with no items
                // the table stays null.
                if (_table == null && Owner.Items.Count > 0)
                {
                    double[] lengths = new double[Owner.Items.Count];
                    for (int i = 0; i < lengths.Length; i++)
                    {
                        lengths[i] = DefaultItemSize.Value.Height;
                    }
                    _table = new AggregatingTable<double, DoubleSumAggregator>(lengths);
                }
                return _table;
            }
        }

        /// <summary>
        /// Return the default item size determined by the template.
        /// </summary>
        internal Size? DefaultItemSize
        {
            get
            {
                // A size already stored on the tree view wins, so the first row measured anywhere
                // sets the default height for every panel of that tree.
                if (TreeView.ItemSize != null)
                {
                    return new Size?((Size)TreeView.ItemSize);
                }

                if (Owner.Items.Count > 0)
                {
                    UIElementCollection children = base.Children;
                    IItemContainerGenerator generator = ItemContainerGenerator;
                    GeneratorPosition position = generator.GeneratorPositionFromIndex(0);
                    using (generator.StartAt(position, GeneratorDirection.Forward, true))
                    {
                        bool newlyRealized;
                        C1TreeViewItem element = generator.GenerateNext(out newlyRealized) as C1TreeViewItem;
                        if (element != null)
                        {
                            // The container must be a child and prepared before Measure gives a
                            // real desired size.
                            if (!base.Children.Contains(element)) AddInternalChild(element);
                            generator.PrepareItemContainer(element);
                            this.AfterItemPrepared(element);
                            // Measured with infinite space so the desired size is the row's
                            // natural size, not one clipped by the panel.
                            element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                            var size = element.DesiredSize;
                            // Only stored when unset, so later calls return the first measured
                            // size even if rows change.
                            if (TreeView.ItemSize == null)
                                TreeView.ItemSize = size;
                            return TreeView.ItemSize;
                        }
                    }
                }
                return null;
            }
        }

        internal Size EstimatedItemSize
        {
            get
            {
                // Unlike DefaultItemSize, this cache is per panel and dropped by Refresh.
                if (_firstItemDesiredSize != null) return (Size)_firstItemDesiredSize;

                if (Owner.Items.Count > 0)
                {
                    UIElementCollection children = base.Children;
                    IItemContainerGenerator generator = ItemContainerGenerator;
                    GeneratorPosition position = generator.GeneratorPositionFromIndex(0);
                    using (generator.StartAt(position, GeneratorDirection.Forward, true))
                    {
                        bool newlyRealized;
                        C1TreeViewItem element = generator.GenerateNext(out newlyRealized) as C1TreeViewItem;
                        if (element != null)
                        {
                            if (!base.Children.Contains(element)) AddInternalChild(element);
                            generator.PrepareItemContainer(element);
                            this.AfterItemPrepared(element);
                            element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                            _firstItemDesiredSize = element.DesiredSize;

                            return (Size)_firstItemDesiredSize;
                        }
                    }
                }
                // Returns a zero size when there are no items or the first container is not a
                // C1TreeViewItem.
                return new Size();
            }
        }

        /// <summary>
        /// Get the <c>ScrollViewer</c> control of the <c>C1TreeView</c>
        /// </summary>
        protected ScrollViewer ScrollViewer
        {
            get
            {
                if (TreeView == null) return null;

                return TreeView.ScrollViewer;
            }
        }

        /// <summary>
        /// Measure child item size
        /// </summary>
        protected virtual Size MeasureSize
        {
            get
            {
                return new Size(double.PositiveInfinity, double.PositiveInfinity);
            }
        }

        /// <summary>
        /// Get ItemContainerGenerator of the panel
        /// </summary>
        internal ItemContainerGenerator GeneratorForPanel
        {
            get
            {
                if (_generator == null)
                {
                    // Reading Children makes WPF create the panel's generator; without it
                    // GetItemContainerGeneratorForPanel can return null.
                    UIElementCollection children = this.Children;    // Force generation of the Generator.
                    _generator = ItemContainerGenerator.GetItemContainerGeneratorForPanel(this);
                }
                return _generator;
            }
        }
#region Private methods
        /// <summary>
        /// Get the panel by the item
        /// </summary>
        /// <param name="item"> the item specified </param>
        /// <returns> panel </returns>
        private C1TreeViewPanel GetPanelByItem(C1TreeViewItem item)
        {
            if (item == null) return null;
            
            var parentPresenter = item.ParentPresenter;
            if (parentPresenter != null)
            {
                var control = parentPresenter as C1TreeView;
                // A parent that is not the tree view is taken to be a C1TreeViewItem; any other
                // type makes the cast null and throws.
                return control != null ? control.Panel : (parentPresenter as C1TreeViewItem).Panel;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Get the <c>ItemsControl</c> by the item
        /// </summary>
        /// <param name="item"> the item specified </param>
        /// <returns> the tree node belongs to the item </returns>
        private ItemsControl GetParentPresenter(ItemsControl item)
        {
            if (item is C1TreeView || item == null) return null;
            return (item as C1TreeViewItem).ParentPresenter;
        }

        /// <summary>
        /// Update the scrolling table when collapsing node happens
        /// </summary>
        /// <param name="item"> the collapsed item</param>
        internal void UpdateScrollTable(C1TreeViewItem item)
        {
            if (item == null) return;

            var index = item.Index;
            // Negative Index means the item is not placed in a panel, so that case and expansion
            // both only request a new measure.
            if ((!item.IsExpanded) && (!(index < 0)))
            {
                var panel = GetPanelByItem(item);
                // Height lost on collapse, e.g. 200 expanded minus 20 default gives 180 to remove
                // from each expanded ancestor.
                var origialLength = panel.ScrollingTable.GetLength(index) - panel.DefaultItemSize.Value.Height;

                // A collapsed row is reset to exactly one default row height.
                panel.ScrollingTable.Update(index, panel.DefaultItemSize.Value.Height);

                var itemCollection = GetParentPresenter(item);
                // Walks up through each ancestor item, taking the lost height off its row in its
                // own parent's table so the outer offsets stay right.
                while (itemCollection != null && itemCollection is C1TreeViewItem)
                {
                    panel = GetPanelByItem(itemCollection as C1TreeViewItem);
                    var temp = itemCollection as C1TreeViewItem;
                    if (temp.IsExpanded)
                    {
                        index = temp.Index;
                        panel.ScrollingTable.Update(index, panel.ScrollingTable.GetLength(index) - origialLength);
                    }
                    itemCollection = GetParentPresenter(itemCollection as C1TreeViewItem);
                }
            }
            else 
            {
                // On expand, the new height is unknown until the root panel measures its children
                // again.
                TreeView.Panel.InvalidateMeasure();
            }
        }
#endregion

        /// <summary>
        /// Remove the item from the specified panel
        /// </summary>
        /// <param name="item"> the item specified </param>
        /// <param name="panel"> the panel specified</param>
        private void RemoveItemFromPanel(C1TreeViewItem item, C1TreeViewPanel panel)
        {
            if (item == null || panel == null) return;

            //remove the visual then update the scroll table
            if (panel.Children.Contains(item))
            {
                // Clear IsPrepared first, so a container generated again for that item is added
                // and prepared anew.
                this.BeforeItemRecycled(item);
                var index = panel.Children.IndexOf(item);
                panel.RemoveInternalChildRange(index, 1);
            }
        }

        /// <summary>
        /// Resets the scrolling table when items are added or removed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            base.OnItemsChanged(sender, args);

            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Drop the table, because item indices have shifted and the next use rebuilds
                    // it with default heights for the new count.
                    _table = null;
                    break;
                case NotifyCollectionChangedAction.Remove:
                    _table = null;
                    // All children are removed so none stays placed at an index that no longer
                    // matches its item.
                    RemoveFromPanel();
                    break;
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Reset:
                    break;
            }
        }

        /// <summary>
        /// Set item's status as prepared
        /// </summary>
        /// <param name="treeViewItem">the item is about to prepaer</param>
        protected virtual void AfterItemPrepared(C1TreeViewItem treeViewItem)
        {
            // Measure and CreateContainerByIndex check this flag to avoid adding and preparing a
            // container twice.
            treeViewItem.IsPrepared = true;
        }

        /// <summary>
        /// Set item's status as unprepared
        /// </summary>
        /// <param name="treeViewItem">the item is about to destroy its visual</param>
        protected virtual void BeforeItemRecycled(C1TreeViewItem treeViewItem)
        {
            treeViewItem.IsPrepared = false;
        }

        /// <summary>
        /// Remove the item and update its status as unprepared.
        /// </summary>
        internal void RemoveFromPanel()
        {
            // Each child must be a C1TreeViewItem, because the cast result is used without a null
            // check.
            for (int i = 0; i < this.Children.Count; i++)
            {
                (this.Children[i] as C1TreeViewItem).IsPrepared = false;
            }
            // Removed only after every flag is cleared, so containers handed out again are
            // prepared anew.
            RemoveInternalChildRange(0, this.Children.Count);
        }

        #region Testing items bringintoview when begin Measuring
        /// <summary>
        /// Get the Panel's height refer to the scrollview.
        /// </summary>
        /// <param name="panel">the panel specified</param>
        /// <param name="calculatedHeight">The record of the total height</param>
        private void GetHeightRelativeToScrollView(C1TreeViewPanel panel, ref double calculatedHeight)
        {
            // Recursion ends at the tree view's own panel, whose owner is not a C1TreeViewItem.
            var item = panel.Owner as C1TreeViewItem;
            if (item != null && panel != null)
            {
                C1TreeViewPanel itemparentpanel = null;
                if (item.ParentPresenter != null)
                {
                    if (item.ParentPresenter is C1TreeView)
                        itemparentpanel = (item.ParentPresenter as C1TreeView).Panel;
                    else if (item.ParentPresenter is C1TreeViewItem)
                        itemparentpanel = (item.ParentPresenter as C1TreeViewItem).Panel;

                    var tempCollection = item.ParentPresenter.Items;
                    // Items may hold data objects whose container is this item, or the item
                    // itself; the item is tried as a fallback.
                    var index = tempCollection.IndexOf(item.Header);
                    if (index == -1 && tempCollection.Count > 0)
                    {
                        index = tempCollection.IndexOf(item);
                    }

                    // Adds the parent row's header height plus the heights of all rows before it.
                    // For example 20 plus rows of 20 and 60 gives 100, this panel's top within the
                    // parent.
                    calculatedHeight = calculatedHeight + itemparentpanel.DefaultItemSize.Value.Height;
                    if (index > 0)
                    {
                        for (int i = 0; i < index; i++)
                        {
                            calculatedHeight = itemparentpanel.ScrollingTable.GetLength(i) + calculatedHeight;
                        }
                    }

                    // Repeats upward so the total ends up as the panel's offset from the scroll
                    // viewer's content top.
                    GetHeightRelativeToScrollView(itemparentpanel, ref calculatedHeight);
                }
            }
        }

        /// <summary>
        /// Make the item specified by index visible
        /// </summary>
        /// <param name="index">the index of the item specified</param>
        internal void BringIntoView(int index)
        {
            this.BringIndexIntoView(index);
        }

        /// <summary>
        /// Checked it's parentpresenter whether be able to bringintoview
        /// </summary>
        /// <returns> return true if the item's all parents are not able to scroll</returns>
        private bool CheckedParentIsNoneDirectioin()
        {
            C1TreeViewItem dependency = Owner as C1TreeViewItem;
            bool isnone = true;
            while (dependency != null)
            {
                // Starts at the parent, so this panel's own direction is never checked.
                dependency = dependency.ParentItem;
                if (dependency != null)
                {
                    if (dependency.Panel != null && dependency.Panel.ScrollingDirection != ScrollingDirection.None)
                    {
                        isnone = false;
                        break;
                    }
                }
            }
            return isnone;
        }

        /// <summary>
        /// Determines the range of items to realize so that the item at the index becomes visible
        /// </summary>
        /// <param name="index">the index specified</param>
        protected override void BringIndexIntoView(int index)
        {
            _isBringIntoView = true;

            _bringIntoViewFirstIndex = _bringIntoViewLastIndex = index;

            // An index strictly inside the visible range needs no scrolling unless an outer panel
            // is scrolling itself.
            if (index > _firstVisibleIndex && index < _lastVisibleIndex)
            {
                if (CheckedParentIsNoneDirectioin())
                {
                    _scrollingDirection = ScrollingDirection.None;
                    return;
                }
                else
                {
                    // When an ancestor is scrolling, keep the current range so this panel stays
                    // realized around the same rows.
                    _bringIntoViewFirstIndex = _firstVisibleIndex;
                    _bringIntoViewLastIndex = _lastVisibleIndex;
                }
            }

            // Count itself gets through this check; ContainerFromIndex returns null for it and the
            // measure loop stops at Count minus 1.
            if (index < 0 || index > Owner.Items.Count)
            {
                _scrollingDirection = ScrollingDirection.None;
                return;
            }

            if (index <= _firstVisibleIndex)
            {
				_scrollingDirection = ScrollingDirection.Up;
                var container = ContainerFromIndex(_bringIntoViewLastIndex);
                // Budget is two viewport heights less one row, e.g. 400 high with 20 rows gives
                // 780 to fill by walking back from the index.
                var leftLength = TreeView.Viewport.Height * 2;
                leftLength -= DefaultItemSize.Value.Height;

                if (leftLength < 0)
                {
                    _bringIntoViewFirstIndex = index;
                }
                else
                {
                    while (_bringIntoViewFirstIndex > 0)
                    {
                        _bringIntoViewFirstIndex--;
                        // Never true, because the loop condition keeps the index at least 0 before
                        // the decrement.
                        if (_bringIntoViewFirstIndex < 0) break;
                        container = ContainerFromIndex(_bringIntoViewFirstIndex);
                        bool isminimumitem = false;
                        var temp = container.MeasureItem(leftLength, DefaultItemSize.Value.Height, ref isminimumitem);
                        // MeasureItem raises the flag when the remaining budget cannot hold a row;
                        // the range stops growing that way.
                        if (isminimumitem) break;
                        leftLength -= temp;
                    }

                    // The forward walk gets a fresh two-viewport budget, separate from what the
                    // backward walk used.
                    leftLength = TreeView.Viewport.Height * 2;
                    while (_bringIntoViewLastIndex < Owner.Items.Count)
                    {
                        if (_bringIntoViewLastIndex > Owner.Items.Count - 1) break;
                        container = ContainerFromIndex(_bringIntoViewLastIndex);
                        bool issmallileitem = false;
                        var temp = container.MeasureItem(leftLength, DefaultItemSize.Value.Height, ref issmallileitem);
                        if (issmallileitem)
                        {
                            break;
                        }
                        leftLength -= temp;
                        if (leftLength < 0) break;
                        _bringIntoViewLastIndex++;
                    }
                }
            }

            // Not an else: an index equal to both first and last visible goes through both blocks,
            // and this one resets the direction to Down.
            if (index >= _lastVisibleIndex)
            {
				_scrollingDirection = ScrollingDirection.Down;
                var container = ContainerFromIndex(_bringIntoViewFirstIndex);
                var leftLength = TreeView.Viewport.Height * 2;
                leftLength -= DefaultItemSize.Value.Height;

                if (leftLength < 0)
                {
                    _bringIntoViewFirstIndex = index;
                    return;
                }

                while (_bringIntoViewFirstIndex > 0)
                {
                    _bringIntoViewFirstIndex--;
                    if (_bringIntoViewFirstIndex < 0) break;
                    container = ContainerFromIndex(_bringIntoViewFirstIndex);
                    bool issmallileitem = false;
                    var temp = container.MeasureItem(leftLength, DefaultItemSize.Value.Height, ref issmallileitem);
                    if (issmallileitem)
                    {
                        break;
                    }
                    leftLength -= temp;
                }

                // Unlike the Up case, this walk reuses what the backward walk left of the budget.
                while (_bringIntoViewLastIndex < Owner.Items.Count)
                {
                    if (_bringIntoViewLastIndex > Owner.Items.Count - 1) break;
                    container = ContainerFromIndex(_bringIntoViewLastIndex);
                    bool issmallileitem = false;
                    var temp = container.MeasureItem(leftLength, DefaultItemSize.Value.Height, ref issmallileitem);
                    if (issmallileitem)
                    {
                        break;
                    }
                    leftLength -= temp;

                    if (leftLength < 0) break;
                    _bringIntoViewLastIndex++;
                }
            }
        }
#endregion
        /// <summary>
        /// Create an item's container by index
        /// </summary>
        /// <param name="index"> the index specified</param>
        /// <returns> the element generated by indexg </returns>
        private C1TreeViewItem CreateContainerByIndex(int index)
        {
            var itemsCount = Owner.Items.Count;
            if (index < 0 || index > itemsCount - 1)
            {
                return null;
            }
            else
            {
                GeneratorPosition position = ItemContainerGenerator.GeneratorPositionFromIndex(index);
                using (ItemContainerGenerator.StartAt(position, GeneratorDirection.Forward, true))
                {
                    bool newlyRealized;

                    UIElement element = ItemContainerGenerator.GenerateNext(out newlyRealized) as UIElement;
                    if (element == null) return null;

                    var container = element as C1TreeViewItem;
                    // A container that is already prepared is reused as is; adding it again would
                    // throw, as it already has a visual parent.
                    if (!container.IsPrepared)
                    {
                        AddInternalChild(element);
                        ItemContainerGenerator.PrepareItemContainer(element);
                        AfterItemPrepared(container);
                    }
                    container.Measure(MeasureSize);

                    return container;
                }
            }
        }

        /// <summary>
        /// Return the relative item by index
        /// </summary>
        /// <param name="index"> the item's index</param>
        /// <returns>the item that current index using</returns>
        internal C1TreeViewItem ContainerFromIndex(int index)
        {
            var itemsCount = Owner.Items.Count;
            if (index < 0 || index > itemsCount - 1) return null;
            var item = Owner.Items[index];
            
            // Looks for an existing container first, so realized rows keep their state and are not
            // generated twice.
            var container = GeneratorForPanel.ContainerFromItem(item);
            if (container != null)
            {
                return (C1TreeViewItem)container;
            }
            return CreateContainerByIndex(index);
        }

        /// <summary>
        /// Measure item's height
        /// </summary>
        /// <param name="item"> the item specified </param>
        /// <returns> item's height </returns>
        private double MeasureItem(C1TreeViewItem item)
        {
            return item == null ? 0 : !item.IsExpanded ? DefaultItemSize.Value.Height : 0;
        }

        /// <summary>
        /// Measure will be called in anytime when visual manipulation happened.
        /// </summary>
        /// <param name="availableSize"> the size of available </param>
        /// <returns> the size that does be used </returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            VirtualizingPanel vpOwner = null;
            if (Owner == null || TreeView == null)
            {
                return new Size();
            }

            var item = Owner as C1TreeViewItem;
            if (item != null && !item.IsExpanded)
            {
                return new Size();
            }

            var treeviewowner = Owner as C1TreeView;
            vpOwner = treeviewowner != null ? treeviewowner.Panel : item.Panel;

            // Left empty when not virtualizing, so the visible range then comes from an empty
            // rectangle.
            _viewport.Dimensions = Rect.Empty;
            //measure virtual area
            if (TreeView.IsVirtualizing && ScrollViewer != null)
            {
                double panelWidth = 0;
                double panelHeight = 0;
                double panelOffsetX = 0;
                double panelOffsetY = 0;

                panelHeight = ScrollViewer.ActualHeight;
                panelWidth = ScrollViewer.ActualWidth;

                // Before layout the scroll viewer has no size, so nothing is realized until it
                // gets one.
                if (panelHeight == 0 || panelWidth == 0)
                {
                    return new Size();
                }

                InitialDefaultValue();

                if (OrignialTable == null || OrignialTable.Length == 0)
                {
                    return new Size();
                }

                if (treeviewowner != null)
                {
                    panelOffsetX = ScrollViewer.HorizontalOffset;
                    panelOffsetY = ScrollViewer.VerticalOffset;
                }
                else
                {
                    panelOffsetX = ScrollViewer.HorizontalOffset;
                    var calculateHeight = 0d;
                    GetHeightRelativeToScrollView(this, ref calculateHeight);
                    // Nested panels turn the scroll offset into their own coordinates by
                    // subtracting their top from the content top; a negative result means this
                    // panel starts below the viewport top.
                    panelOffsetY = ScrollViewer.VerticalOffset - calculateHeight;
                }

                _viewport.Dimensions = new Rect(panelOffsetX, panelOffsetY, panelWidth, panelHeight);
            }
            if (!_isBringIntoView)
            {
               // The widened window realizes one extra viewport of rows above and below, so small
               // scrolls find rows already made.
               this.CalculateItemsInViewport(this.AugmentViewport(_viewport.Dimensions, ViewportGap), out _firstVisibleIndex, out _lastVisibleIndex);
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

            // Recycling before generating frees containers outside the new range, so the generator
            // can reuse them.
            this.RecycleContainers();

            UIElementCollection children = this.Children;

            // One generator pass from the first visible index yields containers in index order, so
            // the loop index stays in step with GenerateNext.
            GeneratorPosition position = this.ItemContainerGenerator.GeneratorPositionFromIndex(_firstVisibleIndex);
            using (this.ItemContainerGenerator.StartAt(position, GeneratorDirection.Forward, true))
            {
                var index = _firstVisibleIndex;
                while (index <= (Math.Min(Owner.Items.Count - 1, _lastVisibleIndex)))
                {
                    bool newlyRealized;

                    // Get or create the child
                    UIElement child = this.ItemContainerGenerator.GenerateNext(out newlyRealized) as UIElement;
                    if (child == null)
                    {
                        index++;
                        continue;
                    }

                    var treeViewItem = child as C1TreeViewItem;
                    if (!treeViewItem.IsPrepared)
                    {
                        this.AddInternalChild(child);
                        this.ItemContainerGenerator.PrepareItemContainer(child);
                        this.AfterItemPrepared(treeViewItem);
                    }

                    // Measured all virtual area
                    child.Measure(MeasureSize);
                    // Let the row update its own nested viewport after being measured, so nested
                    // panels see the new size.
                    treeViewItem.UpdateViewport();

                    // Expanded rows are always written to the table, since their height follows
                    // their children.
                    this.AfterItemMeasure(index, child.DesiredSize, treeViewItem.IsExpanded);

                    if (!_isBringIntoView)
                    {
                        // Compares the row's own length, not its offset, with the viewport bottom,
                        // ending generation early and cutting the last index short.
                        if (TreeView.IsVirtualizing && this.ScrollingTable.GetLength(index) > _viewport.Dimensions.Y + _viewport.Dimensions.Height)
                        {
                            _viewport.LastVisibleIndex = index;
                            _lastVisibleIndex = index;
                            break;
                        }
                    }
                    index++;
                }
            }

            // Run again because the range may have been cut short inside the loop.
            this.RecycleContainers();
            // Drops children that are no longer mapped to any item, e.g. after items are removed.
            this.RemoveOrphanChildren();

            return Owner.Items.Count > 0 ? this.CalculateExtentSize() : new Size();
        }

        /// <summary>
        /// Arrange the children, finishing the drawing.
        /// </summary>
        /// <param name="finalSize"></param>
        /// <returns></returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            double minHeight, minIconWidth;

            var nonScrollingLength = this.NonScrollingLength;

            //get topleft based on padding
            minHeight = Padding.Top;

            var arrangeWidth = finalSize.Width - Padding.Left - Padding.Right;

            // Centers the content of width NonScrollingLength, e.g. width 500 and content 300
            // gives a left of Padding.Left plus 100; never less than Padding.Left.
            minIconWidth = Padding.Left + Math.Max(0, (arrangeWidth - nonScrollingLength) / 2d);

            foreach (UIElement child in this.Children)
            {
                // Arrange the children
                int index = this.GeneratorForPanel.IndexFromContainer(child);
                if (index < 0) continue;
                // Rows are placed by running offset from the table, so rows not realized still
                // keep their space.
                var arrangeHeight = this.ScrollingTable.FindByIndex(index).Offset;

                var elementWidth = double.IsInfinity(arrangeWidth) ? child.DesiredSize.Width : arrangeWidth;
                var elementHeight = this.ScrollingTable.GetLength(index);

                // x is always 0, so the centered left computed above is not applied.
                child.Arrange(new Rect(0, minHeight + arrangeHeight, elementWidth, elementHeight));

            }

            return finalSize;
        }

        /// <summary>
        /// Calculate ExtentSize based on new width and height ( which are based on padding )
        /// </summary>
        protected virtual Size CalculateExtentSize()
        {
            // Width is the widest row measured so far; height is the sum of all row lengths,
            // including default heights for rows never measured.
            Size extentSize = new Size(NonScrollingLength, this.ScrollingTable.TotalLength());
            return new Size(extentSize.Width + Padding.Left + Padding.Right, extentSize.Height + Padding.Top + Padding.Bottom);
        }

        /// <summary>
        /// Update the item's height to scrolling table
        /// </summary>
        /// <param name="index">the item's index</param>
        /// <param name="desiredSize"> the measure size</param>
        protected virtual void AfterItemMeasure(int index, Size desiredSize , bool isUpdate)
        {
            double elementWidth = double.IsInfinity(this.MeasureSize.Width) ? desiredSize.Width : this.MeasureSize.Width;
            // With the default infinite MeasureSize the desired height is used; a subclass with a
            // finite size forces a fixed row height.
            double elementHeight = double.IsInfinity(this.MeasureSize.Height) ? desiredSize.Height : this.MeasureSize.Height;

            //if not equal which means the container is handled by UI system not the programmatically
            if (isUpdate || !(this.ScrollingTable.GetLength(index) == elementHeight))
                this.ScrollingTable.Update(index, elementHeight);

            // NonScrollingLength only grows here, and is set back to 0 only by Refresh.
            var getMaxLength = Math.Max(this.NonScrollingLength, elementWidth);
            if (!(getMaxLength == this.NonScrollingLength))
            {
                this.NonScrollingLength = getMaxLength;
            }
        }

        /// <summary>
        /// Overriding by  subclasses, invoked before children are cleared.
        /// </summary>
        protected override void OnClearChildren()
        {
            // Clearing the children also resets heights and the cached range, as every index may
            // now point to a different item.
            Refresh();
        }


#region Private methods
        /// <summary>
        /// Clean up the children if already useless.
        /// </summary>
        private void RecycleContainers()
        {
            for (int i = this.Children.Count - 1; i >= 0; i--)
            {
                UIElement child = this.Children[i];
                int itemIndex = this.GeneratorForPanel.IndexFromContainer(child);

                // Index -1 means the child's container has been detached from its item.
                if (itemIndex == -1 || itemIndex < _viewport.FirstVisibleIndex || itemIndex > _viewport.LastVisibleIndex)
                {
                    this.BeforeItemRecycled(child as C1TreeViewItem);
                    GeneratorPosition position = this.ItemContainerGenerator.GeneratorPositionFromIndex(itemIndex);
                    this.RemoveInternalChildRange(i, 1);
                }
            }
        }

        /// <summary>
        /// Remove the children if no container (Exception)
        /// </summary>
        private void RemoveOrphanChildren()
        {
            for (int i = this.Children.Count - 1; i >= 0; i--)
            {
                UIElement child = this.Children[i];
                int itemIndex = this.GeneratorForPanel.IndexFromContainer(child);
                if (itemIndex == -1)
                {
                    this.RemoveInternalChildRange(i, 1);
                }
            }
        }

        /// <summary>
        /// Create one new visual viewport that containing the viewport that given
        /// </summary>
        /// <param name="viewport">the first viewport </param>
        /// <param name="rate">the rate to scaling </param>
        /// <returns></returns>
        private Rect AugmentViewport(Rect viewport, double rate)
        {
            // Extends both edges by height times rate, so rate 1 gives three times the height.
            var top = viewport.Top - viewport.Height * rate;
            var bottom = viewport.Bottom + viewport.Height * rate;

            return new Rect(new Point(viewport.Left, top), new Point(viewport.Right, bottom));
        }
#endregion

        /// <summary>
        /// Calculate  item's index refer to viewport
        /// </summary>
        /// <param name="viewport">viewport to calculate </param>
        /// <param name="firstIndex">the first index by height</param>
        /// <param name="lastIndex">the last index by height</param>
        internal void CalculateItemsInViewport(Rect viewport, out int firstIndex, out int lastIndex)
        {
            firstIndex = this.GetIndexAt(new Point(viewport.Left, viewport.Top));
            lastIndex = this.GetIndexAt(new Point(viewport.Right, viewport.Bottom));
        }

        /// <summary>
        /// Get item index by point
        /// </summary>
        /// <param name="point">the point specified </param>
        /// <returns>the index value</returns>
        public virtual int GetIndexAt(Point point)
        {
            var itemsCount = Owner.Items.Count;
            // The offset is taken relative to the padding, and the result is clamped to 0 through
            // Count minus 1; -1 only when there are no items.
            return itemsCount > 0 ? Math.Max(0, Math.Min(itemsCount - 1, this.ScrollingTable.FindByLength(point.Y - Padding.Top).Index)) : -1;
        }

        /// <summary>
        /// Resets the panel state and removes all realized children.
        /// </summary>
        public void Refresh()
        {
            _table = null;
            // -1 marks the range as empty, so every child falls outside it until the next measure.
            _viewport.FirstVisibleIndex = -1;
            _viewport.LastVisibleIndex = -1;
            _viewport.Dimensions = Rect.Empty;
            _firstItemDesiredSize = null;
            NonScrollingLength = 0;
            this.InvalidateMeasure();
            if (Owner.ItemContainerGenerator != null)
            {
                for (int i = this.Children.Count - 1; i >= 0; i--)
                {
                    var child = this.Children[i] as C1TreeViewItem;
                    this.BeforeItemRecycled(child);
                    // Removed before IndexFromContainer is called, which then may no longer find
                    // the container.
                    this.RemoveInternalChildRange(i, 1);

                    int itemIndex = this.GeneratorForPanel.IndexFromContainer(child);
                    GeneratorPosition position = this.ItemContainerGenerator.GeneratorPositionFromIndex(itemIndex);
                }
                ((IItemContainerGenerator)Owner.ItemContainerGenerator).RemoveAll();
            }

        }
    }
}
