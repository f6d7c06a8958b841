/*
 * Keeps a cache list that runs parallel to the source, with one slot per source item, and a null
 * slot means the item has not been fetched yet. The indexer fetches an item from Source on its
 * first read, raises ItemLoaded and stores the item, and GetLoadedItems lists only the filled
 * slots. Source changes are mirrored in two phases. First CollectionChanging is raised and its
 * deferrals awaited, then the cache slots are shifted, and only then is CollectionChanged raised
 * and awaited. The source event's own deferral is held until both phases finish, and cached items
 * dropped by a remove, replace or reset are reported through ItemUnloaded.
 */
using C1.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace C1.CollectionView
{
    /// <summary>
    /// Null in a cache slot marks an item that has not been fetched, so a source entry that is
    /// itself null is fetched again on every read.
    /// </summary>
    public class C1CacheCollectionView<T> : C1WrapCollectionView<T> where T : class
    {
        public C1CacheCollectionView(IEnumerable source) : base(source)
        {

        }

        /// <summary>
        /// Exposes the base list as List&lt;T&gt; so that slots can be written, inserted and
        /// removed; the cast holds for lists built by CreateInternalList.
        /// </summary>
        protected new List<T> InternalList
        {
            get { return (List<T>)base.InternalList; }
        }

        /// <summary>
        /// Builds the cache as empty slots, one per source item, so Count matches the source while
        /// nothing has been fetched; a source of 5 items gives 5 null slots.
        /// </summary>
        protected override IReadOnlyList<T> CreateInternalList(IReadOnlyList<T> source)
        {
            var result = new List<T>(source.Count);
            result.AddRange(Enumerable.Range(0, source.Count).Select(i => (T)null));
            return result;
        }

        public override T this[int index]
        {
            get
            {
                var item = InternalList[index];
                // A miss reads the item from Source, and LoadItem raises ItemLoaded and stores it,
                // so later reads of this index come from the cache.
                if (item == null)
                {
                    item = Source[index];
                    LoadItem(index, item);
                }
                return item;
            }
        }

        #region Events

        public event NotifyCollectionChangedEventHandler CollectionChanging;

        protected virtual void OnCollectionChanging(NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanging != null)
            {
                CollectionChanging(this, e);
            }
        }

        /// <summary>
        /// Raises ItemUnloaded for each filled slot in the range with its view index and skips
        /// empty slots; it neither clears nor removes slots, so callers change the list afterwards.
        /// </summary>
        private void UnloadItems(int index, int count)
        {
            for (int i = 0; i < count; i++)
            {
                var item = InternalList[index + i];
                if (item != null)
                {
                    if (ItemUnloaded != null)
                    {
                        ItemUnloaded(this, new CacheCollectionViewItemEventArgs<T>(index + i, item));
                    }
                }
            }
        }


        protected override async void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        // Holds the source event open until both notifications here and their
                        // deferrals are done; the finally block completes it even when a step
                        // throws.
                        var deferral = e.GetDeferral();
                        try
                        {
                            // New slots start empty. The list handed to CollectionChanging reads
                            // each new item from the event on demand and keeps it, so only the
                            // items a handler reads are cached. An entry that is not a T reads as
                            // null and stays unfetched.
                            var newItems = new List<T>(e.NewItems.Count);
                            newItems.AddRange(Enumerable.Range(0, e.NewItems.Count).Select(index => (T)null));
                            var changeItems = new C1DelegateList<T>(e.NewItems.Count, (index) =>
                            {
                                var result = newItems[index];
                                if (result == null)
                                {
                                    result = e.NewItems[index] as T;
                                    newItems[index] = result;
                                }
                                return result;
                            });
                            var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, changeItems, e.NewStartingIndex);
                            OnCollectionChanging(args.EventArgs);
                            await args.WaitDeferralsAsync();
                            {
                                // Inserts only after the changing deferrals finish, so handlers
                                // still see the old layout; inserting 2 items at index 3 moves the
                                // old slots from index 3 onward up by 2.
                                InternalList.InsertRange(e.NewStartingIndex, newItems);
                                // ItemLoaded is raised only for items read during
                                // CollectionChanging; the rest load later through the indexer.
                                for (int i = 0; i < newItems.Count; i++)
                                {
                                    var newItem = newItems[i];
                                    if (newItem != null)
                                    {
                                        ItemLoaded?.Invoke(this, new CacheCollectionViewItemEventArgs<T>(e.NewStartingIndex + i, newItem));
                                    }
                                }
                            }
                            // Items in CollectionChanged are read through this[], so reading one
                            // fetches and caches it.
                            args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, new C1DelegateList<T>(e.NewItems.Count, index => this[e.NewStartingIndex + index]), e.NewStartingIndex);
                            OnCollectionChanged(args.EventArgs);
                            await args.WaitDeferralsAsync();
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            var oldItems = new List<T>(e.OldItems.Count);
                            // Old items are taken from the cache, so items that were never fetched
                            // appear as null in both events.
                            oldItems.AddRange(Enumerable.Range(0, e.OldItems.Count).Select(index => InternalList[e.OldStartingIndex + index]));
                            var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, oldItems, e.OldStartingIndex);
                            OnCollectionChanging(args.EventArgs);
                            await args.WaitDeferralsAsync();
                            // Unload events are raised before the slots are removed, while their
                            // indexes still point at them.
                            UnloadItems(e.OldStartingIndex, e.OldItems.Count);
                            InternalList.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                            args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, oldItems, e.OldStartingIndex);
                            OnCollectionChanged(args.EventArgs);
                            await args.WaitDeferralsAsync();
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            var oldItems = new List<T>(e.OldItems.Count);
                            // A negative OldStartingIndex such as -1 is clamped to 0 for reading
                            // and writing slots, while both events still carry the raw value.
                            var oldStartingIndex = Math.Max(0, e.OldStartingIndex);
                            oldItems.AddRange(Enumerable.Range(0, e.OldItems.Count).Select(index => InternalList[oldStartingIndex + index]));
                            var newItems = new List<T>(e.NewItems.Count);
                            newItems.AddRange(Enumerable.Range(0, e.NewItems.Count).Select(index => (T)null));
                            var changeItems = new C1DelegateList<T>(e.NewItems.Count, (index) =>
                            {
                                var result = newItems[index];
                                if (result == null)
                                {
                                    result = e.NewItems[index] as T;
                                    newItems[index] = result;
                                }
                                return result;
                            });
                            var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace, changeItems, oldItems, e.OldStartingIndex);
                            OnCollectionChanging(args.EventArgs);
                            await args.WaitDeferralsAsync();
                            // Unloading precedes the overwrite or removal below, so each event
                            // reports the slot's old item at its old index.
                            UnloadItems(oldStartingIndex, e.OldItems.Count);
                            // With equal counts the slots are overwritten in place. Otherwise the old
                            // range is removed and one slot is inserted per new item, so 2
                            // old and 3 new items grow Count by 1. Slots a handler did not read stay empty.
                            if (e.OldItems.Count == e.NewItems.Count)
                            {
                                for (int i = 0; i < e.OldItems.Count; i++)
                                {
                                    InternalList[oldStartingIndex + i] = newItems[i];
                                }
                            }
                            else
                            {
                                InternalList.RemoveRange(oldStartingIndex, e.OldItems.Count);
                                InternalList.InsertRange(oldStartingIndex, newItems);
                            }
                            // Reports the items a CollectionChanging handler read. Their slots
                            // were filled above.
                            for (int i = 0; i < newItems.Count; i++)
                            {
                                var newItem = newItems[i];
                                if (newItem != null)
                                {
                                    ItemLoaded?.Invoke(this, new CacheCollectionViewItemEventArgs<T>(oldStartingIndex + i, newItem));
                                }
                            }
                            // New items are read through this[] at the clamped start, so unfetched
                            // ones are loaded as handlers read them.
                            args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace, new C1DelegateList<T>(e.NewItems.Count, index => this[oldStartingIndex + index]), oldItems, e.OldStartingIndex);
                            OnCollectionChanged(args.EventArgs);
                            await args.WaitDeferralsAsync();
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            // Moved slots are read lazily from the cache, so items that were never
                            // fetched show up as null.
                            var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Move, new C1DelegateList<T>(e.OldItems.Count, index => InternalList[e.OldStartingIndex + index]), e.NewStartingIndex, e.OldStartingIndex);
                            OnCollectionChanging(args.EventArgs);
                            await args.WaitDeferralsAsync();
                            // Slots move as they are, filled or empty, with no load or unload
                            // events. Because removal comes first, NewStartingIndex counts in the
                            // shortened list: moving 2 items from 1 to 4 in [a,b,c,d,e,f] gives
                            // [a,d,e,f] and then [a,d,e,f,b,c].
                            var itemsToMove = InternalList.Skip(e.OldStartingIndex).Take(e.OldItems.Count).ToList();
                            InternalList.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                            InternalList.InsertRange(e.NewStartingIndex, itemsToMove);
                            args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Move, new C1DelegateList<T>(e.OldItems.Count, index => this[e.NewStartingIndex + index]), e.NewStartingIndex, e.OldStartingIndex);
                            OnCollectionChanged(args.EventArgs);
                            await args.WaitDeferralsAsync();
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Reset forwards the source's own args and awaits no deferrals. Unloading uses
                    // the old Count before the cache is rebuilt as empty slots sized to the new
                    // Source.
                    OnCollectionChanging(e);
                    UnloadItems(0, this.Count);
                    base.InternalList = CreateInternalList(Source);
                    OnCollectionChanged(e);
                    break;
            }
        }

        #endregion

        #region Load/Unload

        public event EventHandler<CacheCollectionViewItemEventArgs<T>> ItemLoaded;
        public event EventHandler<CacheCollectionViewItemEventArgs<T>> ItemUnloaded;

        /// <summary>
        /// ItemLoaded is raised before the item is stored in its slot.
        /// </summary>
        private void LoadItem(int index, T item)
        {
            ItemLoaded?.Invoke(this, new CacheCollectionViewItemEventArgs<T>(index, item));

            InternalList[index] = item;
        }

        /// <summary>
        /// Yields the index and item of filled slots only, in index order, without fetching
        /// anything.
        /// </summary>
        public override IEnumerable<ILoadedItem<T>> GetLoadedItems()
        {
            for (int i = 0; i < this.Count; i++)
            {
                var item = InternalList[i];

                if (item != null)
                {
                    yield return new LoadedItem<T>(i, item);
                }
            }
        }

        #endregion
    }
}
