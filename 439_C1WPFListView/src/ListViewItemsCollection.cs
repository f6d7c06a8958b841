/*
 * Holds the ListViewItem entries shown by a C1ListView, either added directly or generated from a
 * bound data source. BuildItems picks a flat BoundItemsDataCollecction when the source has no
 * group descriptions. Otherwise it picks a GroupedItemsDataCollection, which nests one level per
 * description and emits a header ListViewGroupItem before each group's children.
 * BoundItemsDataCollecction caches the generated items and shifts their DataIndex as the source
 * changes, so each one still points at its source row. Every change to the outer list updates the
 * items' owner link and then asks the list view to reload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using C1.DataCollection;
using System.Windows;
using C1.WPF.Core;

namespace C1.WPF.ListView
{
    /// <summary>
    /// Represents the collection of items that are contained in a C1ListView
    /// </summary>
    public class ListViewItemsCollection : C1DataCollectionList<ListViewItem>
    {
        /// <summary>
        /// Set once in the constructor; every added or replacing item is linked to this owner.
        /// </summary>
        private C1ListView _listView;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="listView">owner</param>
        public ListViewItemsCollection(C1ListView listView) : base((IDataCollection<ListViewItem>)null)
        {
            _listView = listView;
        }

        /// <summary>
        /// Returns the owner of items collection.
        /// </summary>
        internal C1ListView ListView
        {
            get
            {
                return _listView;
            }
        }

        /// <summary>
        /// Each read builds a new, empty observable collection, so nothing is kept through this
        /// property.
        /// </summary>
        protected override IDataCollection<ListViewItem> DataCollection
        {
            get
            {
                return new ObservableCollection<ListViewItem>().AsDataCollection();
            }
        }

        /// <summary>
        /// Keeps each item's ListView link in step with membership. The base notification is raised
        /// before ReLoad, so the view rebuilds from the updated list. Other actions, such as Reset
        /// or Move, leave the links unchanged.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (ListViewItem item in e.NewItems)
                    {
                        item.ListView = ListView;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (ListViewItem item in e.OldItems)
                    {
                        // Removed entries may be null, so each one is checked before it is
                        // detached.
                        if (item != null)
                        {
                            item.ListView = null;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    foreach (ListViewItem item in e.NewItems)
                    {
                        item.ListView = ListView;
                    }
                    break;
            }
            base.OnCollectionChanged(e);
            ListView?.ReLoad();
        }

        internal void BuildItems(IDataCollection<object> itemsSource)
        {            
            // The nesting depth equals the number of group descriptions. For example, grouping by
            // two properties gives level 2: outer groups, each holding subgroups, each holding
            // bound rows.
            int level = itemsSource.GetGroupDescriptions<object>().Count;
            if (level > 0)
                SetSource(new GroupedItemsDataCollection(level, null , itemsSource, _listView));
            else
                SetSource(new BoundItemsDataCollecction(itemsSource, null , _listView));
        }

        /// <summary>
        /// add new item to the collection
        /// </summary>
        /// <param name="item">new item</param>
        public void Add(object item)
        {
            // A ListViewItem is stored as given. Any other object is wrapped and marked
            // IsGenerated, so GetActualItem returns the object rather than the wrapper.
            if (item is ListViewItem listViewItem)
                base.Add(listViewItem);
            else
            {
                listViewItem = new ListViewItem() { Content = item, IsGenerated = true};
                base.Add(listViewItem);
            }
        }

        /// <summary>
        /// remove all of items and regenerate them if items source is set
        /// </summary>
        public void Clear()
        {
            // The owner is notified before the source is dropped.
            ListView?.OnItemsCleared();
            SetSource(null);
        }

        internal void Dispose()
        {
            ListView?.OnItemsCleared();
            SetSource(null);
        }
    }

    /// <summary>
    /// Projects source objects into ListViewItem instances and caches them. Cached items carry
    /// their source position in DataIndex.
    /// </summary>
    internal class BoundItemsDataCollecction : C1CacheDataCollection<ListViewItem>, IDisposable
    {
        public BoundItemsDataCollecction(IDataCollection<object> source, ListViewGroupItem parent, C1ListView owner) : base(
            new BoundItemsSelectDataCollection(source, parent, owner))
        {
        }
        
        #region Dispose

        public void Dispose()
        {
            Source = null;
        }

        #endregion

        /// <summary>
        /// Shifts the DataIndex of cached items affected by the change, then lets the base class
        /// update the cache. For example, adding 2 items at index 3 adds 2 to every cached item
        /// from index 3 on, so the item at 5 becomes 7.
        /// </summary>
        protected override void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in GetCachedItems(e.NewStartingIndex))
                    {
                        item.Item.DataIndex += e.NewItems.Count;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // adjust index of items below removed items
                    foreach (var item in GetCachedItems(e.OldStartingIndex + e.OldItems.Count))
                    {
                        item.Item.DataIndex -= e.OldItems.Count;
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    int diff = e.NewItems.Count - e.OldItems.Count;
                    if (diff != 0)
                    {
                        // adjust index of items below replaced (removed/added) items
                        foreach (var item in GetCachedItems(e.OldStartingIndex + e.OldItems.Count))
                        {
                            item.Item.DataIndex += diff;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    // For example, moving 1 item from index 2 to 5 gives diff 3, so the moved item
                    // becomes 5 and items 3 to 5 drop by 1. Moving it from 5 to 2 gives diff -3,
                    // and items 2 to 4 rise by 1.
                    diff = e.NewStartingIndex - e.OldStartingIndex;
                    // adjust index of moved items
                    foreach (var item in GetCachedItems(e.OldStartingIndex, e.OldStartingIndex + e.OldItems.Count - 1))
                    {
                        item.Item.DataIndex += diff;
                    }
                    // adjust index of items between old and new position
                    bool isDown = diff > 0;
                    int start = isDown ? e.OldStartingIndex + e.OldItems.Count : e.NewStartingIndex;
                    int end = isDown ? e.NewStartingIndex + e.OldItems.Count - 1 : e.OldStartingIndex - 1;
                    foreach (var item in GetCachedItems(start, end))
                    {
                        item.Item.DataIndex += isDown ? -e.OldItems.Count : e.OldItems.Count;
                    }
                    break;
            }
            // The base class runs after the indexes are adjusted, so it sees cached items that
            // already match the new source order.
            base.OnSourceCollectionChanged(sender, e);
        }

        /// <summary>
        /// Maps each source object to a new ListViewItem that carries the group parent and the
        /// owner and is marked IsGenerated.
        /// </summary>
        class BoundItemsSelectDataCollection : C1SelectDataCollection<object, ListViewItem>
        {
            private C1ListView _owner;

            public BoundItemsSelectDataCollection(IDataCollection<object> source, ListViewGroupItem parent, C1ListView owner)
                : base(source, (int index, object item) => new ListViewItem(source, index)
                {
                    Parent = parent, 
                    IsGenerated = true,
                    ListView = owner
                })
            {
                Parent = parent;
                _owner = owner;
            }

            private ListViewGroupItem Parent { get; set; }

            // regenerate when out of cache range (should rarely happen because items in viewport are cached) 
            public sealed override ListViewItem this[int index]
            {
                // Each read builds a fresh item, so two reads of the same index return different
                // instances.
                get => new ListViewItem(Source as IDataCollection<object>, index) { Parent = Parent, IsGenerated = true, ListView = _owner };
            }
        }
    }

    /// <summary>
    /// Flattens a list of groups into one sequence in which each group's header row comes before
    /// its contents.
    /// </summary>
    class GroupedItemsDataCollection: C1SelectManyDataCollection<object,ListViewItem>
    {
        public GroupedItemsDataCollection(int level, ListViewGroupItem parentRow, IDataCollection<object> groups, C1ListView owner) : base(
            groups, (index, item) => CreateGroupCollection(level, parentRow, index, item, owner))
        {
        }

        /// <summary>
        /// For example, at level 2 a top group becomes a header row followed by a level-1
        /// collection, whose subgroups each yield their own header and bound rows.
        /// </summary>
        static IReadOnlyList<ListViewItem> CreateGroupCollection(int level, ListViewGroupItem parentRow, int index, object item, C1ListView owner)
        {
            var group = item as IDataCollectionGroup<object,object>;
            var itemsCollection = new C1SequenceDataCollection<ListViewItem>();
            var row = new ListViewGroupItem(group,index){ Parent = parentRow };
            if (level==1)
                itemsCollection.Collections.Add(new BoundItemsDataCollecction(group, row, owner));
            else
                itemsCollection.Collections.Add(new GroupedItemsDataCollection(level - 1, row, group, owner));
            // The header is inserted at position 0 so it comes before its children. Dispose relies
            // on the children sitting at index 1.
            itemsCollection.Collections.Insert(0,new C1WrapDataCollection<ListViewItem>(new ListViewItem[] {row}));    
            return itemsCollection;
        }

        #region Dispose

        /// <summary>
        /// Walks down through the nested group collections and disposes the bound collections at
        /// the bottom.
        /// </summary>
        internal void Dispose()
        {
            foreach (var internalCollection in InternalCollections)
            {
                var b = ((C1SequenceDataCollection<ListViewItem>)internalCollection).Collections[1];
                if (b is GroupedItemsDataCollection ggi)
                    ggi.Dispose();
                if (b is BoundItemsDataCollecction g)
                    g.Dispose();
            }
        }

        #endregion
    }

}
