/*
 * Wraps a source collection and keeps a per-index cache of items, filling an entry from Source the
 * first time that index is read and raising ItemLoaded, and raising ItemUnloaded when entries are
 * dropped. Each source change is handled in the same order: raise CollectionChanging and await its
 * deferrals, update _cache with the matching load and unload events, then raise CollectionChanged
 * and await again, completing the source's deferral in a finally block. The insert and replace
 * overrides capture source notifications while calling the base method. When the capture is the
 * expected single change, they run that same sequence themselves; otherwise they replay what was
 * captured. A Reset rebuilds the internal list, which replaces _cache.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Threading;
using System.Threading.Tasks;

using C1.Core;
using C1.DataCollection;

namespace C1.DataCollection
{
    /// <summary>
    /// Requires T to be a reference type, because a null entry in _cache is what marks an index as
    /// not yet loaded.
    /// </summary>
    public class C1CacheDataCollection<T> : C1WrapDataCollection<T>
        where T : class
    {
        /// <summary>
        /// Holds one slot per source index, where null means the item has not been read yet. It is
        /// created in CreateInternalList and replaced whenever that method runs again, as it does
        /// on Reset.
        /// </summary>
        C1DynamicList<T> _cache;

        public C1CacheDataCollection(System.Collections.IEnumerable source)
            : base(source)
        {
        }

        protected override IReadOnlyList<T> CreateInternalList(IReadOnlyList<T> source)
        {
            // Sizes the cache to the current source count, so the cache and the source start with
            // the same indices.
            _cache = new C1DynamicList<T>(source.Count, 1000);

            // Both lambdas read the _cache field each time they are called rather than a captured
            // instance. Count therefore always comes from the current cache, and each read either
            // returns a cached item or loads it.
            return new C1DelegateList<T>(() => _cache.Count, index =>
            {
                var item = _cache[index];
                // A source item that is itself null is never stored, so every read of that index
                // goes back to Source and raises ItemLoaded again.
                if (item == null)
                {
                    item = Source[index];
                    LoadItem(index, item);
                }
                return item;
            });
        }

        private void LoadItem(int index, T item)
        {
            // ItemLoaded is raised before the item is stored, so a handler that inspects the cache
            // at that index still finds it empty.
            ItemLoaded?.Invoke(this, new CacheDataCollectionItemEventArgs<T>(index, item));
            _cache[index] = item;
        }

        private void UnloadItems(int index, int count)
        {
            // The range passed to GetItems is inclusive: index 5 with count 3 covers indices 5 to
            // 7. This method only raises events and leaves the entries in place, so callers clear
            // or remove the range themselves afterwards.
            foreach (var unload in _cache.GetItems(true, index, index + count - 1))
            {
                if (unload.Item2 != null)
                {
                    ItemUnloaded?.Invoke(this, new CacheDataCollectionItemEventArgs<T>(unload.Item1, unload.Item2));
                }
            }
        }

        /// <summary>
		/// Gets or sets whether the NotifyCollectionChangedAction.Reset notification should be translated to a NotifyCollectionChangedAction.Replace notification. Setting this property enables presenting the new item collection without the need to manually recreate all the cells within the control that presents the collection.
		/// </summary>
        public bool NotifySourceResetAsReplace
        {
            get;
            set;
        }

        /// <summary>
		/// Occurs before the collection changes. If an asynchronous event handler is doing work, the operation is continued after the work is complete, that is, after all awaited event handler methods are finished.
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanging;

        /// <summary>
        /// Raised whenever a cache slot receives an item: on first read, for added or replaced
        /// items that handlers read during CollectionChanging, for items inserted or replaced
        /// through the async methods, and from GetLoadedItems.
        /// </summary>
        public event EventHandler<CacheDataCollectionItemEventArgs<T>> ItemLoaded;

        /// <summary>
        /// Raised for each non-null entry that is about to be cleared, removed or overwritten.
        /// </summary>
        public event EventHandler<CacheDataCollectionItemEventArgs<T>> ItemUnloaded;

        /// <summary>
        /// Raises the event synchronously. Callers that need to wait for asynchronous handlers
        /// build the args through NotifyCollectionChangedAsyncEventArgs and await
        /// WaitDeferralsAsync afterwards.
        /// </summary>
        protected virtual void OnCollectionChanging(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanging?.Invoke(this, e);
        }

        /// <summary>
        /// The method is async void, so the source cannot await it directly. Each case instead
        /// takes a deferral on the source args and completes it in finally, which holds the source
        /// until both events and the cache update are done.
        /// </summary>
        protected override async void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            // Records only the new items that handlers actually read during
                            // CollectionChanging. Items nobody reads stay out of the cache.
                            var newItems = new C1DynamicList<T>(e.NewItems.Count, 1000);
                            var newList = new C1DelegateList<T>(e.NewItems.Count, index =>
                            {
                                var item = newItems[index];
                                if (item != null)
                                {
                                    return item;
                                }
                                item = (T)e.NewItems[index];
                                newItems[index] = item;
                                return item;
                            });
                            var changingArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, newList, e.NewStartingIndex, deferral.CancellationToken);
                            OnCollectionChanging(changingArgs.EventArgs);
                            await changingArgs.WaitDeferralsAsync();

                            // Inserts empty slots first so that existing entries shift to their
                            // new indices. Only the items read during CollectionChanging are then
                            // copied in; the rest load later on demand.
                            _cache.InsertRange(e.NewStartingIndex, e.NewItems.Count);
                            foreach (var newItem in newItems.GetItems(true))
                            {
                                _cache[e.NewStartingIndex + newItem.Item1] = newItem.Item2;
                                if (newItem.Item2 != null)
                                {
                                    ItemLoaded?.Invoke(this, new CacheDataCollectionItemEventArgs<T>(e.NewStartingIndex + newItem.Item1, newItem.Item2));
                                }
                            }

                            // The list sent with CollectionChanged reads through this[...], so any
                            // item a handler reads here passes through the cache and is loaded at
                            // its final index.
                            changingArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, new C1DelegateList<T>(e.NewItems.Count, index =>
                            {
                                return this[e.NewStartingIndex + index];
                            }), e.NewStartingIndex, deferral.CancellationToken);
                            OnCollectionChanged(sender, changingArgs.EventArgs);
                            await changingArgs.WaitDeferralsAsync();
                        }
                        finally
                        {
                            // Runs even if a handler throws or the wait is cancelled, so the
                            // source is never left waiting on this deferral.
                            deferral.Complete(null);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            var oldItems = new List<T>(e.OldItems.Count);
                            // Snapshots the removed items from the cache before it changes.
                            // Indices that were never loaded appear as null in this list, not as
                            // the source's removed items.
                            oldItems.AddRange(Enumerable.Range(0, e.OldItems.Count).Select(index => _cache[e.OldStartingIndex + index]));
                            var changingArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, oldItems, e.OldStartingIndex, deferral.CancellationToken);
                            OnCollectionChanging(changingArgs.EventArgs);
                            await changingArgs.WaitDeferralsAsync();

                            // Unloads before RemoveRange, because after removal these indices
                            // refer to different items.
                            UnloadItems(e.OldStartingIndex, e.OldItems.Count);

                            _cache.RemoveRange(e.OldStartingIndex, e.OldItems.Count);

                            changingArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, oldItems, e.OldStartingIndex, deferral.CancellationToken);
                            OnCollectionChanged(sender, changingArgs.EventArgs);
                            await changingArgs.WaitDeferralsAsync();
                        }
                        finally
                        {
                            deferral.Complete(null);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            // Form replaced items list.
                            var oldStartingIndex = Math.Max(0, e.OldStartingIndex);
                            // Clones the cache so that oldItems keeps reading the pre-change
                            // entries after _cache is cleared or resized below. Its lambda falls
                            // back to e.OldItems for entries that were never loaded.
                            var oldCache = _cache.Clone();
                            var oldItems = new C1DelegateList<T>(e.OldItems.Count, index =>
                            {
                                var cachedItem = oldCache[oldStartingIndex + index];
                                if (cachedItem != null)
                                {
                                    return cachedItem;
                                }
                                return (T)e.OldItems[index];
                            });
                            var newItems = new C1DynamicList<T>(e.NewItems.Count, 1000);
                            var newList = new C1DelegateList<T>(e.NewItems.Count, index =>
                            {
                                var item = newItems[index];
                                if (item != null)
                                {
                                    return item;
                                }
                                item = (T)e.NewItems[index];
                                newItems[index] = item;
                                return item;
                            });
                            var changingArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace, newList, oldItems, e.OldStartingIndex, deferral.CancellationToken);
                            OnCollectionChanging(changingArgs.EventArgs);
                            await changingArgs.WaitDeferralsAsync();

                            UnloadItems(oldStartingIndex, e.OldItems.Count);

                            // With equal counts the slots are cleared in place. Otherwise the
                            // range is removed and re-inserted at the new size: for example, 2 old
                            // and 3 new items at index 4 remove slots 4 and 5, then insert empty
                            // slots 4 to 6.
                            if (e.OldItems.Count == e.NewItems.Count)
                            {
                                _cache.ClearRange(oldStartingIndex, e.OldItems.Count);
                            }
                            else
                            {
                                _cache.RemoveRange(oldStartingIndex, e.OldItems.Count);
                                _cache.InsertRange(oldStartingIndex, e.NewItems.Count);
                            }

                            // As in the Add case, only new items that handlers read are stored.
                            // ItemLoaded is raised for each of them at its final index.
                            foreach (var newItem in newItems.GetItems(true))
                            {
                                _cache[oldStartingIndex + newItem.Item1] = newItem.Item2;
                                if (newItem.Item2 != null)
                                {
                                    ItemLoaded?.Invoke(this, new CacheDataCollectionItemEventArgs<T>(oldStartingIndex + newItem.Item1, newItem.Item2));
                                }
                            }

                            changingArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace, new C1DelegateList<T>(e.NewItems.Count, index =>
                            {
                                // Reads through the cache, so any item read from this list is
                                // loaded at its replaced position.
                                return this[oldStartingIndex + index];
                            }), oldItems, e.OldStartingIndex, deferral.CancellationToken);
                            OnCollectionChanged(sender, changingArgs.EventArgs);
                            await changingArgs.WaitDeferralsAsync();
                        }
                        finally
                        {
                            deferral.Complete(null);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            var changingArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Move, e.OldItems, e.NewStartingIndex, e.OldStartingIndex, deferral.CancellationToken);
                            OnCollectionChanging(changingArgs.EventArgs);
                            await changingArgs.WaitDeferralsAsync();

                            // Copies the moved slots, null entries included, before removing them.
                            // Loaded items keep their cached state at the new position, and no
                            // load or unload events are raised.
                            var values = _cache.Skip(e.OldStartingIndex).Take(e.OldItems.Count).ToList();
                            _cache.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                            // NewStartingIndex is applied to the list after removal, which matches
                            // how NotifyCollectionChangedEventArgs defines a move.
                            _cache.InsertRange(e.NewStartingIndex, values);

                            changingArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Move, new C1DelegateList<T>(e.OldItems.Count, index =>
                            {
                                return this[e.NewStartingIndex + index];
                            }), e.NewStartingIndex, e.OldStartingIndex, deferral.CancellationToken);
                            OnCollectionChanged(sender, changingArgs.EventArgs);
                            await changingArgs.WaitDeferralsAsync();
                        }
                        finally
                        {
                            deferral.Complete(null);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            // Send changing event with original Source (since the new Source is generally already set to the collection at that time).
                            OnCollectionChanging(e);

                            // Unload all items.
                            UnloadItems(0, Count);

                            // Disconnect the previous source list, because the source collection sent us a Reset action so it won't provide us with
                            // more detailed notifications.
                            var oldCache = _cache;
                            // Rebuilding the internal list assigns a new _cache from the current
                            // Source. oldCache keeps the previous entries so they can be reported
                            // as the replaced items.
                            InternalList = CreateInternalList(Source);

                            if (NotifySourceResetAsReplace)
                            {
                                // Form replace argument.
                                if (InternalList.Count > 0 || oldCache.Count > 0)
                                {
                                    // The new items are exposed lazily over InternalList, so only
                                    // items that handlers read are loaded into the new cache. The
                                    // old items are the previous cache entries, where unread slots
                                    // appear as null.
                                    var replaceArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace, new C1DelegateList<T>(InternalList), oldCache, 0, deferral.CancellationToken);
                                    OnCollectionChanged(sender, replaceArgs.EventArgs);
                                    await replaceArgs.WaitDeferralsAsync();
                                }
                            }
                            else
                            {
                                // Forwards the source's Reset args unchanged.
                                OnCollectionChanged(sender, e);
                            }
                        }
                        finally
                        {
                            deferral.Complete(null);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Lazy iterator: _cache is read only when the result is enumerated, and it yields only
        /// loaded entries within the optional inclusive bounds.
        /// </summary>
        public IEnumerable<ILoadedItem<T>> GetCachedItems(int? fromIndex = null, int? toIndex = null)
        {
            foreach (var data in _cache.GetItems(true, fromIndex, toIndex))
            {
                if (data.Item2 != null)
                {
                    yield return new LoadedItem<T>(data.Item1, data.Item2);
                }
            }
        }

        /// <summary>
        /// Bounds are inclusive and default to the whole cache. For example, fromIndex 10 and
        /// toIndex 19 give count 10, while both null give the full cache count. Items stay in the
        /// source and reload on the next read.
        /// </summary>
        public void ClearCache(int? fromIndex = null, int? toIndex = null)
        {
            var from = fromIndex ?? 0;
            var count = toIndex == null ? _cache.Count - from : toIndex.Value - from + 1;
            // ItemUnloaded is raised for each loaded entry before the range is cleared, so
            // handlers still see the items in place.
            UnloadItems(from, count);
            _cache.ClearRange(from, count);
        }

        /// <summary>
        /// Loads into the cache any item the base reports as loaded but that is missing here,
        /// raising ItemLoaded for it. It then returns all cached items in the range, which can
        /// include items that were loaded earlier.
        /// </summary>
        public override IEnumerable<ILoadedItem<T>> GetLoadedItems(int? fromIndex = null, int? toIndex = null)
        {
            foreach (var data in base.GetLoadedItems(fromIndex, toIndex))
            {
                if (_cache[data.Index] == null)
                {
                    LoadItem(data.Index, data.Item);
                }
            }

            return GetCachedItems(fromIndex, toIndex);
        }

        public override int IndexOf(T item)
        {
            // Checks loaded entries first. Only when the item is not cached does the search fall
            // back to the source, preferring its own IndexOf when it implements ISupportIndexing.
            var result = _cache.IndexOf(item);
            if (result >= 0)
            {
                return result;
            }
            var searchableSource = Source as ISupportIndexing<T>;
            if (searchableSource != null)
            {
                return searchableSource.IndexOf(item);
            }
            return Source.IndexOf(item);
        }

        public override async Task<int> InsertAsync(int index, T item, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Disposing the context ends the capture of source notifications. While it is active,
            // changes made by the base call are collected in context.Notifications and are not
            // processed by OnSourceCollectionChanged.
            using (var context = SuppressSourceNotifications())
            {
                int insertedIndex = await base.InsertAsync(index, item, cancellationToken);
                // Uses the direct path only when the source reported exactly one Add of one item.
                // Any other pattern is replayed as captured so the cache follows the source's own
                // account.
                if (context.Notifications.Count == 1 && context.Notifications[0].Item2.Action == NotifyCollectionChangedAction.Add && context.Notifications[0].Item2.NewItems?.Count == 1)
                {
                    var asyncArgs = NotifyCollectionChangedAsyncEventArgs.Create(
                        NotifyCollectionChangedAction.Add,
                        item,
                        insertedIndex,
                        cancellationToken);
                    OnCollectionChanging(asyncArgs.EventArgs);
                    await asyncArgs.WaitDeferralsAsync();

                    // Unlike the source-driven Add path, the inserted item is stored immediately,
                    // so it counts as loaded from the start.
                    _cache.Insert(insertedIndex, item);
                    ItemLoaded?.Invoke(this, new CacheDataCollectionItemEventArgs<T>(insertedIndex, item));

                    asyncArgs = NotifyCollectionChangedAsyncEventArgs.Create(
                        NotifyCollectionChangedAction.Add,
                        item,
                        insertedIndex,
                        cancellationToken);
                    OnCollectionChanged(this, asyncArgs.EventArgs);
                    await asyncArgs.WaitDeferralsAsync();
                }
                else
                {
                    // Replays the captured notifications, which pass through the normal
                    // source-change handling.
                    await context.RaiseNotificationsAsync(context.Notifications, cancellationToken);
                }
                return insertedIndex;
            }
        }

        public override async Task<int> InsertRangeAsync(int startingIndex, IEnumerable<T> items, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Materializes the items once, so the count check and the cache insert use the same
            // sequence without enumerating the input twice.
            var itemsList = items.ToList();
            using (var context = SuppressSourceNotifications())
            {
                int insertedIndex = await base.InsertRangeAsync(startingIndex, itemsList, cancellationToken);

                // Requires a single Add whose item count matches the input. For example, inserting
                // 3 items that the source reports as 3 separate Adds takes the replay path.
                if (context.Notifications.Count == 1 && context.Notifications[0].Item2.Action == NotifyCollectionChangedAction.Add && context.Notifications[0].Item2.NewItems?.Count == itemsList.Count)
                {
                    var asyncArgs = NotifyCollectionChangedAsyncEventArgs.Create(
                        NotifyCollectionChangedAction.Add,
                        itemsList,
                        insertedIndex,
                        cancellationToken);
                    OnCollectionChanging(asyncArgs.EventArgs);
                    await asyncArgs.WaitDeferralsAsync();

                    // All inserted items go into the cache as loaded, and ItemLoaded is raised for
                    // each one at insertedIndex plus its offset.
                    _cache.InsertRange(insertedIndex, itemsList);
                    for (int i = 0; i < itemsList.Count; i++)
                    {
                        ItemLoaded?.Invoke(this, new CacheDataCollectionItemEventArgs<T>(insertedIndex + i, itemsList[i]));
                    }

                    asyncArgs = NotifyCollectionChangedAsyncEventArgs.Create(
                        NotifyCollectionChangedAction.Add,
                        itemsList,
                        insertedIndex,
                        cancellationToken);
                    OnCollectionChanged(this, asyncArgs.EventArgs);
                    await asyncArgs.WaitDeferralsAsync();
                }
                else
                {
                    await context.RaiseNotificationsAsync(context.Notifications, cancellationToken);
                }
                return insertedIndex;
            }
        }

        public override async Task<int> ReplaceAsync(int index, T item, CancellationToken cancellationToken = default(CancellationToken))
        {
            using (var context = SuppressSourceNotifications())
            {
                var replacedIndex = await base.ReplaceAsync(index, item, cancellationToken);
                // Read while source notifications are still captured, so the cache still holds the
                // previous entry. It is null when that index was never loaded.
                var oldItem = _cache[replacedIndex];
                if (context.Notifications.Count == 1 &&
                    context.Notifications[0].Item2.Action == NotifyCollectionChangedAction.Replace &&
                    context.Notifications[0].Item2.NewItems?.Count == 1 &&
                    context.Notifications[0].Item2.OldItems?.Count == 1)
                {
                    var asyncArgs = NotifyCollectionChangedAsyncEventArgs.Create(
                        NotifyCollectionChangedAction.Replace,
                        item,
                        oldItem,
                        replacedIndex,
                        cancellationToken);
                    OnCollectionChanging(asyncArgs.EventArgs);
                    await asyncArgs.WaitDeferralsAsync();

                    // ItemUnloaded is raised only if the old item was cached, while ItemLoaded is
                    // always raised for the new one.
                    if (oldItem != null)
                    {
                        ItemUnloaded?.Invoke(this, new CacheDataCollectionItemEventArgs<T>(replacedIndex, oldItem));
                    }
                    _cache[replacedIndex] = item;
                    ItemLoaded?.Invoke(this, new CacheDataCollectionItemEventArgs<T>(replacedIndex, item));

                    asyncArgs = NotifyCollectionChangedAsyncEventArgs.Create(
                        NotifyCollectionChangedAction.Replace,
                        item,
                        oldItem,
                        replacedIndex,
                        cancellationToken);
                    OnCollectionChanged(this, asyncArgs.EventArgs);
                    await asyncArgs.WaitDeferralsAsync();
                }
                else
                {
                    await context.RaiseNotificationsAsync(context.Notifications, cancellationToken);
                }
                return replacedIndex;
            }
        }

        public override async Task ReplaceRangeAsync(int startingIndex, IEnumerable<T> items, CancellationToken cancellationToken = default(CancellationToken))
        {
            var itemsList = items.ToList();
            using (var context = SuppressSourceNotifications())
            {
                await base.ReplaceRangeAsync(startingIndex, itemsList, cancellationToken);

                // Snapshots the previous cache entries for the range before they are overwritten.
                // Unloaded slots appear as null and are reported that way in both events.
                var oldItems = _cache.Skip(startingIndex).Take(itemsList.Count).ToList();
                // Besides the counts, both starting indices must equal startingIndex, so the cache
                // is updated only at the positions the source actually replaced.
                if (context.Notifications.Count == 1 &&
                    context.Notifications[0].Item2.Action == NotifyCollectionChangedAction.Replace &&
                    context.Notifications[0].Item2.NewStartingIndex == startingIndex &&
                    context.Notifications[0].Item2.OldStartingIndex == startingIndex &&
                    context.Notifications[0].Item2.NewItems?.Count == itemsList.Count &&
                    context.Notifications[0].Item2.OldItems?.Count == itemsList.Count)
                {
                    var asyncArgs = NotifyCollectionChangedAsyncEventArgs.Create(
                        NotifyCollectionChangedAction.Replace,
                        itemsList,
                        oldItems,
                        startingIndex,
                        cancellationToken);
                    OnCollectionChanging(asyncArgs.EventArgs);
                    await asyncArgs.WaitDeferralsAsync();

                    // Each slot is handled in turn: the old item is unloaded if it was cached,
                    // then the new item is stored and loaded.
                    for (int i = 0; i < itemsList.Count; i++)
                    {
                        var oldItem = oldItems[i];
                        if (oldItem != null)
                        {
                            ItemUnloaded?.Invoke(this, new CacheDataCollectionItemEventArgs<T>(startingIndex + i, oldItem));
                        }
                        _cache[startingIndex + i] = itemsList[i];
                        ItemLoaded?.Invoke(this, new CacheDataCollectionItemEventArgs<T>(startingIndex + i, itemsList[i]));
                    }

                    asyncArgs = NotifyCollectionChangedAsyncEventArgs.Create(
                        NotifyCollectionChangedAction.Replace,
                        itemsList,
                        oldItems,
                        startingIndex,
                        cancellationToken);
                    OnCollectionChanged(this, asyncArgs.EventArgs);
                    await asyncArgs.WaitDeferralsAsync();
                }
                else
                {
                    await context.RaiseNotificationsAsync(context.Notifications, cancellationToken);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The cache is disposed and released only on explicit disposal. The base class is then
            // disposed in both cases.
            if (disposing)
            {
                _cache.Dispose();
                _cache = null;
            }

            base.Dispose(disposing);
        }
    }
}
