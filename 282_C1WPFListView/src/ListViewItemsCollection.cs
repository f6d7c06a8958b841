/*
 * Exposes the items of a C1ListView as a collection of ListViewItem objects, built either by hand
 * through Add or from a data source through BuildItems. BuildItems picks a flat or grouped source
 * based on how many group descriptions the data source has. A grouped source expands each group
 * into a header ListViewGroupItem followed by its children, which are either further groups or
 * data items, nesting once per grouping level. Data items are created on demand from source
 * indexes, and a cache wrapper shifts the DataIndex of already cached items when the source
 * changes. OnCollectionChanged links items to the owning list view as they enter the collection.
 */
using C1.DataCollection;
using C1.WPF.Core;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace C1.WPF.ListView
{
    /// <summary>
    /// Represents the collection of <see cref="ListViewItem"/>.
    /// </summary>
    public class ListViewItemsCollection : C1DataCollectionList<ListViewItem>
    {
        #region Fields
        /// <summary>
        /// Owner list view, set once in the constructor and assigned to every item that arrives
        /// through an Add or Replace notification.
        /// </summary>
        private C1ListView _listView;
        /// <summary>
        /// Created on first read of DataCollection as an empty observable collection wrapped as a
        /// data collection.
        /// </summary>
        private IDataCollection<ListViewItem> _dataCollection;
        #endregion Fields

        #region Ctor
        /// <summary>
        /// Create a <see cref="ListViewItemsCollection"/> instance.
        /// </summary>
        /// <param name="listView"></param>
        public ListViewItemsCollection(C1ListView listView) : base(null)
        {
            _listView = listView;
        }
        #endregion Ctor

        #region Public properties

        /// <summary>
        /// Gets the DataCollection for underlying source.
        /// </summary>
        protected override IDataCollection<ListViewItem> DataCollection => _dataCollection ?? (_dataCollection = new System.Collections.ObjectModel.ObservableCollection<ListViewItem>().AsDataCollection());
        #endregion Public properties

        #region Methods
        /// <summary>
        /// Perform the <see cref="CollectionChanged"/> event.
        /// </summary>
        /// <param name="e">Event arguments used in the changed event.</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Reset and Move are not handled here, so those actions leave each item's ListView
            // reference as it was.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (ListViewItem item in e.NewItems)
                    {
                        item.ListView = _listView;
                    }
                    break;

                // Null entries among the removed items are skipped; the others lose their owner
                // reference.
                case NotifyCollectionChangedAction.Remove:
                    foreach (ListViewItem item in e.OldItems)
                    {
                        if (item != null)
                        {
                            item.ListView = null;
                        }
                    }
                    break;

                // Only the incoming items are given the owner; nothing is done to the outgoing
                // ones.
                case NotifyCollectionChangedAction.Replace:
                    foreach (ListViewItem item in e.NewItems)
                    {
                        item.ListView = _listView;
                    }
                    break;
            }

            base.OnCollectionChanged(e);
        }

        /// <summary>
        /// Build the items collection.
        /// </summary>
        /// <param name="itemsSource"></param>
        internal void BuildItems(IDataCollection<object> itemsSource)
        {
            // The count of group descriptions sets the nesting depth: grouping by two properties
            // gives 2, so groups of groups are built before data items are reached.
            int groupLevel = itemsSource.GetGroupDescriptions().Count;
            if (groupLevel > 0)
            {
                // Top-level groups get a null parent, so their headers report Level 0 and each
                // nested level adds 1 through Parent.
                SetSource(new GroupedItemsDataCollection(groupLevel, null, itemsSource, _listView));
            }
            else
            {
                SetSource(new BoundItemsDataCollection(itemsSource, null, _listView));
            }
        }

        /// <summary>
        /// Adds the specified object to the collection.
        /// </summary>
        /// <param name="item">The object to add to the collection. The value can be null for reference types.</param>
        public void Add(object item)
        {

            // A ListViewItem is added as is; any other object is wrapped with IsGenerated set, so
            // GetActualItem later returns the wrapped object rather than the wrapper.
            if (item is ListViewItem lvi)
            {
                base.Add(lvi);
            }
            else
            {
                // Add Items takes a strong object as a parameter, Convert object to 'ListViewItem' and then pass to 'Add' method.
                // to avoid error : Unable to cast object of type 'System.String' to type 'C1.WPF.ListView.ListViewItem'.
                var newItem = new ListViewItem() { Content = item, IsGenerated = true };
                base.Add(newItem);
            }
        }

        /// <summary>
        /// Remove all items from the collection.
        /// </summary>
        public void Clear()
        {
            // Detaches the source, then raises Reset itself; Reset passes through the switch above
            // without touching any item.
            SetSource(null);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        internal void Dispose()
        {
            Clear();
        }
        #endregion Internal Methods

    }

    /// <summary>
    /// Caches ListViewItem objects projected from a source collection, one per source index, and
    /// keeps their DataIndex values aligned with the source.
    /// </summary>
    internal class BoundItemsDataCollection : C1CacheDataCollection<ListViewItem>
    {
        #region Ctor
        public BoundItemsDataCollection(IDataCollection<object> source, ListViewGroupItem parent, C1ListView owner)
            : base(new BoundItemsSelectDataCollection(source, parent, owner))
        { }
        #endregion Ctor

        #region Overrides
        /// <summary>
        /// Dispose the instance of the current object by releasing its source.
        /// </summary>
        protected override void Dispose(bool disposing) => Source = null;

        /// <summary>
        /// Keeps the data indexes of the cached items in step with the source collection.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments for the <see cref="NotifyCollectionChangedEventArgs"/>.</param>
        protected override void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Cached items at or after the insertion point move down by the inserted
                    // count: inserting 2 items at index 3 turns DataIndex 5 into 7.
                    foreach (ILoadedItem<ListViewItem> item in GetCachedItems(e.NewStartingIndex))
                    {
                        item.Item.DataIndex += e.NewItems.Count;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Only items after the removed range shift: removing 2 items at index 3 turns
                    // DataIndex 5 into 3.
                    foreach (ILoadedItem<ListViewItem> item in GetCachedItems(e.OldStartingIndex + e.OldItems.Count))
                    {
                        item.Item.DataIndex -= e.OldItems.Count;
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // A replace that changes the item count shifts everything after the old range
                    // by the difference: replacing 1 item at index 4 with 3 items adds 2 from
                    // index 5 on.
                    int adjust = e.NewItems.Count - e.OldItems.Count;
                    if (adjust != 0)
                    {
                        foreach (ILoadedItem<ListViewItem> item in GetCachedItems(e.OldStartingIndex + e.OldItems.Count))
                        {
                            item.Item.DataIndex += adjust;
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Move:
                    // Moving 2 items from index 1 to 5 gives delta 4, so the moved items become 5
                    // and 6, and items 3 to 6 slide back by 2 to become 1 to 4; a move from 5 to 1
                    // gives delta -4, and items 1 to 4 slide forward by 2.
                    int delta = e.NewStartingIndex - e.OldStartingIndex;

                    // Adjust moved items
                    foreach (ILoadedItem<ListViewItem> item in GetCachedItems(e.OldStartingIndex, e.OldStartingIndex + e.OldItems.Count - 1))
                    {
                        item.Item.DataIndex += delta;
                    }

                    // Adjust items between source and destination
                    bool positive = delta > 0;
                    int startIndex = positive ? e.OldStartingIndex + e.OldItems.Count : e.NewStartingIndex;
                    int endIndex = positive ? e.NewStartingIndex + e.OldItems.Count - 1 : e.OldStartingIndex - 1;
                    foreach (ILoadedItem<ListViewItem> item in GetCachedItems(startIndex, endIndex))
                    {
                        item.Item.DataIndex += positive ? -e.OldItems.Count : e.OldItems.Count;
                    }

                    break;
            }

            // Indexes of cached items are corrected before the base class processes the change.
            base.OnSourceCollectionChanged(sender, e);
        }
        #endregion Overrides

        #region BoundItemsSelectDataCollection specific
        /// <summary>
        /// Maps each source object to a new generated ListViewItem bound to its index, and maps a
        /// ListViewItem back to its source object through Content.
        /// </summary>
        private class BoundItemsSelectDataCollection : C1SelectDataCollection<object, ListViewItem>
        {
            C1ListView _owner;
            private ListViewGroupItem Parent { get; set; }

            public BoundItemsSelectDataCollection(IDataCollection<object> source, ListViewGroupItem parent, C1ListView owner)
                : base(source, (list, index) => new ListViewItem(source, index)
                {
                    Parent = parent,
                    IsGenerated = true,
                    ListView = owner
                }, lvi => lvi.Content)
            {
                Parent = parent;
                _owner = owner;
            }

            /// <summary>
            /// Each read builds a new ListViewItem, so two reads of the same index return distinct
            /// objects that share the same DataIndex and Content.
            /// </summary>
            public override ListViewItem this[int index]
            {
                get => new ListViewItem(Source as IDataCollection<object>, index)
                {
                    Parent = Parent,
                    IsGenerated = true,
                    ListView = _owner
                };
            }
        }
        #endregion
    }

    /// <summary>
    /// Flattens a grouped source into one list in which every group yields a header item followed
    /// by its children.
    /// </summary>
    internal class GroupedItemsDataCollection : C1SelectManyDataCollection<object, ListViewItem>
    {
        public GroupedItemsDataCollection(int level, ListViewGroupItem parentRow, IDataCollection<object> groups, C1ListView owner)
            : base(groups, (index, item) => CreateGroupCollection(level, parentRow, index, item, owner))
        { }

        /// <summary>
        /// With level 2, a top group becomes a header, then for each subgroup another header
        /// followed by that subgroup's data items.
        /// </summary>
        private static IReadOnlyList<ListViewItem> CreateGroupCollection(int level, ListViewGroupItem parentRow, int index, object item, C1ListView owner)
        {
            IDataCollectionGroup<object, object> group = item as IDataCollectionGroup<object, object>;
            C1SequenceDataCollection<ListViewItem> sequence = new C1SequenceDataCollection<ListViewItem>(null);
            ListViewGroupItem rowItem = new ListViewGroupItem(group, index) { Parent = parentRow };
            // Level 1 is the last grouping level, so the group's members are data items rather
            // than subgroups.
            if (level == 1)
            {
                sequence.Collections.Add(new BoundItemsDataCollection(group, rowItem, owner));
            }
            else
            {
                sequence.Collections.Add(new GroupedItemsDataCollection(level - 1, rowItem, group, owner));
            }
            // The header is inserted at position 0 after the child collection, which leaves the
            // children at index 1, where Dispose looks for them.
            sequence.Collections.Insert(0, new C1WrapDataCollection<ListViewItem>(new ListViewItem[] { rowItem }));
            return sequence;
        }

        /// <summary>
        /// Disposal recurses through nested group levels via the child collection at index 1 of
        /// each sequence; the header wrappers are not disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The cast relies on every internal collection being a sequence built by
            // CreateGroupCollection.
            foreach (C1SequenceDataCollection<ListViewItem> sequence in InternalCollections)
            {
                IDataCollection<ListViewItem> bindingCollection = sequence.Collections[1];
                if (bindingCollection is GroupedItemsDataCollection subCollection)
                {
                    subCollection.Dispose();
                }
                if (bindingCollection is BoundItemsDataCollection itemCollection)
                {
                    itemCollection.Dispose();
                }
            }
        }
    }
}
