/*
 * Keeps a cache of ListViewItem wrappers over a bound object collection in step with changes to
 * that source. Each wrapper holds a DataIndex into the source. When the source reports an add,
 * remove, replace or move, the cached wrappers at or past the affected range get their DataIndex
 * shifted before the base class handles the event. A nested select collection builds each
 * generated ListViewItem for an index and ties it to the given group parent and list view.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using C1.DataCollection;
using C1.DataCollection.Internal;
namespace C1.WPF.ListView
{
    internal class BoundItemsDataCollecction : C1CacheDataCollection<ListViewItem>, IDisposable
    {
        public BoundItemsDataCollecction(IDataCollection<object> source, ListViewGroupItem parent, C1ListView owner) 
            : base(new BoundItemsSelectDataCollection(source, parent, owner))
        {
        }

        public void Dispose()
        {
            // Clearing Source detaches this cache from the select collection it was built over.
            this.Source = null;
        }

        protected override void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var delta = 0;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        // Cached items from the insert point onward shift up by the inserted
                        // count; inserting 2 at index 3 moves an item at 5 to 7.
                        foreach (var itemInfo in GetCachedItems(e.NewStartingIndex))
                        {
                            itemInfo.Item.DataIndex += e.NewItems.Count;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        // Only items after the removed block shift down; those inside it are not
                        // adjusted here.
                        foreach (var itemInfo in GetCachedItems(e.OldStartingIndex + e.OldItems.Count))
                        {
                            itemInfo.Item.DataIndex -= e.OldItems.Count;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    {
                        delta = e.NewItems.Count - e.OldItems.Count;
                        // An equal-count replace keeps every later index where it was.
                        if (delta == 0) break;
                        foreach (var itemInfo in GetCachedItems(e.OldStartingIndex + e.OldItems.Count))
                        {
                            itemInfo.Item.DataIndex += delta;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    {
                        // Moving 2 items from index 1 to 4 gives delta 3, so the moved items
                        // become 4 and 5.
                        delta = e.NewStartingIndex - e.OldStartingIndex;
                        foreach (var itemInfo in GetCachedItems(e.OldStartingIndex, e.OldStartingIndex + e.OldItems.Count - 1))
                        {
                            itemInfo.Item.DataIndex += delta;
                        }
                        var isMoveDown = delta > 0;
                        var start = isMoveDown ? e.OldStartingIndex + e.OldItems.Count : e.NewStartingIndex;
                        // In that move, start is 3 and end is 5, and those items shift by -2 to 1
                        // through 3.
                        var end = isMoveDown ? e.NewStartingIndex + e.OldItems.Count - 1 : e.OldStartingIndex - 1;
                        foreach (var itemInfo in GetCachedItems(start, end))
                        {
                            itemInfo.Item.DataIndex += isMoveDown ? -e.OldItems.Count : e.OldItems.Count;
                        }
                    }
                    break;
            }
            // The base handler runs only after the DataIndex values have been adjusted.
            base.OnSourceCollectionChanged(sender, e);
        }

        class BoundItemsSelectDataCollection : C1SelectDataCollection<object, ListViewItem>
        {
            private C1ListView _owner;
            private ListViewGroupItem Parent { get; set; }
            public BoundItemsSelectDataCollection(IDataCollection<object> source, ListViewGroupItem parent, C1ListView owner)
                :base(source, (index, item) => new ListViewItem(source, index) { Parent = parent, IsGenerated = true, ListView = owner })
            {
                Parent = parent;
                _owner = owner;
            }

            /// <summary>
            /// Each indexer call makes a new ListViewItem with the same settings as the
            /// constructor's factory.
            /// </summary>
            public override ListViewItem this[int index] => new ListViewItem(this.Source as IDataCollection<object>, index) { Parent = Parent, IsGenerated = true, ListView = _owner };
        }
    }
}
