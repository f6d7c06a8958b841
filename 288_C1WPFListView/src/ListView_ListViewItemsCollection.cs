/*
 * The collection holds the ListViewItem rows of a C1ListView. It keeps each row's ListView
 * back-reference in sync with adds and removes, and it reloads the view after every change.
 * BuildItems chooses a flat or a grouped row source. BoundItemsDataCollecction caches one row per
 * data item and shifts the cached DataIndex values when the data source changes.
 * GroupedItemsDataCollection flattens groups recursively: each group yields a header row followed
 * by its subgroups or its data rows.
 */
using C1.WPF.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using C1.DataCollection;
using System.Collections;

namespace C1.WPF.ListView
{
    /// <summary>
    /// The C1ListView items collection.
    /// </summary>
    public class ListViewItemsCollection : C1DataCollectionList<ListViewItem>
    {
        private C1ListView _listView;

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewItemsCollection"/> class.
        /// </summary>
        /// <param name="listView">The list view.</param>
        public ListViewItemsCollection(C1ListView listView) : base(null)
        {
            this._listView = listView;
        }

        internal C1ListView ListView
        {
            get { return this._listView; }
        }

        protected override IDataCollection<ListViewItem> DataCollection => 
            new ObservableCollection<ListViewItem>().AsDataCollection();

        /// <summary>
        /// Raises the <see cref="E:CollectionChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // ListViewItem.SetField calls ListView.Refresh, so only rows that hold the
            // back-reference repaint the view when they change. Removed rows lose the reference
            // and stop refreshing it.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (ListViewItem item in e.NewItems)
                    {
                        item.ListView = this.ListView;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (ListViewItem item in e.OldItems)
                    {
                        if (item != null) item.ListView = null;
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    foreach (ListViewItem item in e.NewItems)
                    {
                        item.ListView = this.ListView;
                    }
                    break;
            }
            base.OnCollectionChanged(e);

            // ReLoad runs after the base class has raised the event, so the view rebuilds from the
            // updated contents.
            if (this.ListView != null)
                this.ListView.ReLoad();
        }

        internal void BuildItems(IDataCollection<object> itemsSource)
        {
            // With two group descriptions, the source becomes GroupedItemsDataCollection(2, ...):
            // top-level groups contain subgroups, and those subgroups contain the data rows.
            int groupingCount = itemsSource.GetGroupDescriptions().Count;
            if (groupingCount > 0)
            {
                base.SetSource(new GroupedItemsDataCollection(groupingCount, null, itemsSource));
            }
            else
            {
                base.SetSource(new BoundItemsDataCollecction(itemsSource, null));
            }
        }

        /// <summary>
        /// A plain object is wrapped in a new ListViewItem with Content set. Its DataIndex stays at
        /// -1 and it has no DataCollection.
        /// </summary>
        public void Add(object item)
        {
            if (item is ListViewItem lvItem)
                base.Add(lvItem);
            else
            {
                var lvItem2 = new ListViewItem()
                {
                    Content = item
                };
                base.Add(lvItem2);
            }
        }


        /// <summary>
        /// The index of an entry, or of the entry that holds the given content (Add wraps plain objects); -1 if none.
        /// </summary>
        public int IndexOf(object item)
        {
            if (item is ListViewItem lvItem)
                return base.IndexOf(lvItem);
            for (int i = 0; i < Count; i++)
            {
                if (Equals(this[i].Content, item))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// 'Clear' method for C1ListViewBase.Items.
        /// </summary>
        public void Clear()
        {
            // Dropping the source removes every row at once instead of removing them one by one.
            base.SetSource(null);
        }

        internal void Dispose()
        {
            // Release inner data collection instances
            base.SetSource(null);
        }
    }

    /// <summary>
    /// Lazily creates and caches ListViewItems over a data source. The cached rows store their
    /// source position in DataIndex, so these values must be kept correct as the source changes.
    /// </summary>
    internal class BoundItemsDataCollecction : C1CacheDataCollection<ListViewItem>, IDisposable
    {
        public BoundItemsDataCollecction(IDataCollection<object> source, ListViewGroupItem parent) : base((IEnumerable)new BoundItemsSelectDataCollection(source, parent))
        {
        }

        public void Dispose()
        {
            Source = null;
        }

        protected override void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // For example, if 2 items are inserted at index 3, a cached row with DataIndex
                    // 5 becomes 7, while a row at 2 is unchanged.
                    foreach (var item in GetLoadedItems())
                    {
                        if (item.Item.DataIndex >= e.NewStartingIndex)
                            item.Item.DataIndex += e.NewItems.Count;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in GetLoadedItems())
                    {
                        // For example, if 2 items are removed at index 3, rows at 5 and above drop
                        // by 2. Rows 3 and 4 were the removed ones and are not shifted.
                        if (item.Item.DataIndex >= e.OldStartingIndex + e.OldItems.Count)
                            item.Item.DataIndex -= e.OldItems.Count;
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // A replacement of a different size shifts only the rows that follow the old
                    // range, by the difference in length.
                    int diff = e.NewItems.Count - e.OldItems.Count;
                    if (diff != 0)
                    {
                        foreach (var item in GetLoadedItems())
                        {
                            if (item.Item.DataIndex >= e.OldStartingIndex + e.OldItems.Count)
                                item.Item.DataIndex += diff;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    // The moved block shifts by the move distance. The filter uses the cache
                    // position (Index), not DataIndex.
                    foreach (var item in GetLoadedItems().Where(i => i.Index >= e.OldStartingIndex && i.Index < e.OldStartingIndex + e.OldItems.Count))
                    {
                        item.Item.DataIndex += e.NewStartingIndex - e.OldStartingIndex;
                    }

                    // For example, moving 1 item from 2 to 5 is forward, so from=3 and to=5, and
                    // rows 3 through 5 each drop by 1. Moving it from 5 to 2 gives from=2 and
                    // to=4, and those rows rise by 1.
                    bool isForward = (e.NewStartingIndex - e.OldStartingIndex) > 0;
                    int from = isForward ? e.OldStartingIndex + e.OldItems.Count : e.NewStartingIndex;
                    int to = isForward ? e.NewStartingIndex + e.OldItems.Count - 1 : e.OldStartingIndex - 1;

                    foreach (var item in GetLoadedItems().Where(i => i.Index >= from && i.Index <= to))
                    {
                        item.Item.DataIndex += isForward ? -e.OldItems.Count : e.OldItems.Count;
                    }
                    break;
            }
            // Indices are corrected before the base class processes the change, so it sees
            // consistent DataIndex values.
            base.OnSourceCollectionChanged(sender, e);
        }

        /// <summary>
        /// The select data collection of the ListViewItems.
        /// </summary>
        private class BoundItemsSelectDataCollection : C1SelectDataCollection<object, ListViewItem>
        {
            private ListViewGroupItem Parent { get; set; }

            /// <summary>
            /// Each generated row gets the group header as its Parent, so its Level resolves as the
            /// parent's Level + 1.
            /// </summary>
            public BoundItemsSelectDataCollection(IDataCollection<object> source, ListViewGroupItem parent) :
                base(source, (index, item) => new ListViewItem(source, index) { Parent = parent })
            {
                Parent = parent;
            }

            /// <summary>
            /// The indexer builds a fresh ListViewItem on every call rather than returning a cached
            /// one.
            /// </summary>
            public override ListViewItem this[int index] => new ListViewItem(Source as IDataCollection<object>, index) { Parent = Parent };
        }
    }

    /// <summary>
    /// Grouped items.
    /// </summary>
    internal class GroupedItemsDataCollection : C1SelectManyDataCollection<object, ListViewItem>
    {
        public GroupedItemsDataCollection(int level, ListViewGroupItem parentRow, IDataCollection<object> groups) : base(
            groups, (index, item) => CreateGroupCollection(level, parentRow, index, item))
        {
        }

        /// <summary>
        /// For each group, this builds a sequence whose first element is the header row and whose
        /// second is the group's contents. At level 1 the contents are data rows; at higher levels
        /// the method recurses with level - 1. For example, at level 2 the result is: header,
        /// subgroup header, its data rows, the next subgroup header, and so on.
        /// </summary>
        private static IReadOnlyList<ListViewItem> CreateGroupCollection(int level, ListViewGroupItem parentRow, int index, object item)
        {
            var group = item as IDataCollectionGroup<object, object>;
            var groupCollection = new C1SequenceDataCollection<ListViewItem>();
            var c1CollectionViewGroup = new ListViewGroupItem(group, index)
            {
                Parent = parentRow
            };
            if (level == 1)
            {
                groupCollection.Collections.Add(new BoundItemsDataCollecction(group, c1CollectionViewGroup));
            }
            else
                groupCollection.Collections.Add(new GroupedItemsDataCollection(level - 1, c1CollectionViewGroup, group));
            // Inserting the header at position 0 makes it precede its children, and it leaves the
            // children at position 1, which Dispose reads.
            groupCollection.Collections.Insert(0,
                new C1WrapDataCollection<ListViewItem>(new[] { c1CollectionViewGroup }));
            return groupCollection;
        }

        internal void Dispose()
        {
            // Every internal collection is a sequence built by CreateGroupCollection, so element 1
            // is that group's nested contents, which are disposed recursively.
            foreach (C1SequenceDataCollection<ListViewItem> item in InternalCollections)
            {
                var col = item.Collections[1];
                if (col is GroupedItemsDataCollection v)
                    v.Dispose();
                if (col is BoundItemsDataCollecction v2)
                    v2.Dispose();
            }
        }
    }
}
