/*
 * Presents several child collection views as one flat list, with each child's items placed after
 * those of the children before it. A flat index is mapped to a child and a local index by walking
 * the children in order and summing their counts; the indexer, the edit methods, loading and the
 * change handlers all repeat this walk. A subclass supplies the children through
 * InternalCollections, whose setter hooks the change events of that list and of each child.
 * Changes inside a child are re-raised with their indexes shifted by the child's offset. Changes
 * to the list of children become Add, Remove, Move or Reset events over the affected items, and
 * each one waits for listeners' deferrals before going on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C1.Core;

namespace C1.CollectionView
{
    /// <summary>
    /// A subclass must assign InternalCollections before other members are used, because they read
    /// it with no null check.
    /// </summary>
    public abstract class C1HierarchicalCollectionView<T> : ICollectionView<T>, ISupportSorting, ISupportEditing
        where T : class
    {
        /// <summary>
        /// The setter and both Reset handlers walk this same instance to attach and detach the
        /// per-child handlers.
        /// </summary>
        private C1CacheCollectionView<ICollectionView<T>> _collections;

        protected ICollectionView<ICollectionView<T>> InternalCollections 
        {
            get => _collections;
            set
            {
                // Handlers come off the old list and each of its children first, so a replaced
                // list no longer forwards events here.
                if (_collections != null)
                {
                    foreach (var collection in _collections)
                    {
                        collection.CollectionChanged -= OnCollectionChanged;
                    }
                    _collections.CollectionChanging -= OnCollectionsChanging;
                    _collections.CollectionChanged -= OnCollectionsChanged;
                }

                // A value that is already a C1CacheCollectionView is used as is, and any other
                // value is wrapped. The handlers below are attached to the children enumerated
                // from the stored instance.
                _collections = value != null ? value as C1CacheCollectionView<ICollectionView<T>> ?? new C1CacheCollectionView<ICollectionView<T>>(value) : null;
            
                if (_collections != null)
                {
                    foreach (var collection in _collections)
                    {
                        collection.CollectionChanged += OnCollectionChanged;
                    }
                    _collections.CollectionChanging += OnCollectionsChanging;
                    _collections.CollectionChanged += OnCollectionsChanged;
                }
            }
        }

        /// <summary>
        /// Skips whole children until the index falls inside one. With counts 3, 0 and 4, index 5
        /// passes the first child (current becomes 3) and the empty second one, then reads item 2
        /// of the third. Indexes at or past the total throw.
        /// </summary>
        public T this[int index]
        {
            get
            {
                int current = 0;
                for (var i = 0; i < InternalCollections.Count; i++)
                {
                    var collection = InternalCollections[i];
                    if (index < current + collection.Count)
                    {
                        return collection[index - current];
                    }
                    current += collection.Count;
                }

                throw new IndexOutOfRangeException();
            }
        }

        /// <summary>
        /// Recomputed from the children on every call, so it reflects loads and edits done inside
        /// them.
        /// </summary>
        public int Count => InternalCollections.Sum(c => c.Count);

        /// <summary>
        /// The cast makes the call bind to an extension method on IEnumerable instead of to this
        /// method.
        /// </summary>
        public Type GetItemType() => ((IEnumerable)this).GetItemType();

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// The range is in flat indexes and is shifted down by each child's count as the walk moves
        /// on. With counts 10 and 10 and a range of 12 to 15, the first child gets 12 to 15, the
        /// range becomes 2 to 5, the second child gets 2 to 5, and the walk stops because 5 is
        /// below 10. A null toIndex never stops the walk early.
        /// </summary>
        public async Task LoadAsync(int? fromIndex = null, int? toIndex = null, CancellationToken cancellationToken = default)
        {
            foreach (var collection  in InternalCollections)
            {
                if (collection.NeedsLoadAsync())
                {
                    await collection.LoadAsync(fromIndex, toIndex, cancellationToken);
                }

                // The count is read after the load, so the shift uses the child's size once its
                // items are in.
                var collectionCount = collection.Count;
                if (toIndex.HasValue && toIndex.Value < collectionCount)
                {
                    return;
                }
                fromIndex = !fromIndex.HasValue ? (int?)null : fromIndex.Value - collectionCount;
                toIndex = !toIndex.HasValue ? (int?)null : toIndex.Value - collectionCount;
            }
        }

        /// <summary>
        /// Children that load on demand report only their loaded items, and other children report
        /// every item. Either way the index is offset by the counts of the earlier children.
        /// </summary>
        public IEnumerable<ILoadedItem<T>> GetLoadedItems()
        {
            var currentIndex = 0;
            for (var i = 0; i < InternalCollections.Count; i++)
            {
                var collection = InternalCollections[i];
                if (collection.NeedsLoadAsync())
                {
                    foreach (var loadedItem in collection.GetLoadedItems())
                    {
                        yield return new LoadedItem<T>(currentIndex + loadedItem.Index, loadedItem.Item);
                    }
                }
                else
                {
                    for (var j = 0; j < collection.Count; j++)
                    {
                        yield return new LoadedItem<T>(currentIndex + j, collection[j]);
                    }
                }
                // Advances by the full count, not by the number of loaded items, so the indexes
                // match the flat indexer.
                currentIndex += collection.Count;
            }
        }

        public virtual bool HasMoreItems => InternalCollections.Any(l => l.CanLoadMoreItems());

        /// <summary>
        /// Each child that can load more receives the same count, not a share of it. All the
        /// requests run at once and are awaited together.
        /// </summary>
        public virtual async Task LoadMoreItemsAsync(int? count = null, CancellationToken cancellationToken = default)
        {
            var tasks = new List<Task>();
            foreach (var collection in InternalCollections)
            {
                if (collection.CanLoadMoreItems())
                {
                    tasks.Add(collection.LoadMoreItemsAsync(count, cancellationToken));
                }
            }
            await Task.WhenAll(tasks);
        }

        public event EventHandler SortChanged;

        protected void OnSortChanged()
        {
            SortChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Merges the children's descriptions and drops duplicates, keeping the first occurrence of
        /// each in child order.
        /// </summary>
        public IReadOnlyList<SortDescription> SortDescriptions => 
            InternalCollections.SelectMany(s => s.GetSortDescriptions()).Distinct().ToArray();

        /// <summary>
        /// True when at least one child with two or more items accepts the descriptions. Children
        /// with zero or one item are ignored here.
        /// </summary>
        public bool CanSort(params SortDescription[] sortDescriptions) =>
            InternalCollections.Any(collection => 
                collection.Count > 1 &&
                collection.CanSort(sortDescriptions));

        public async Task SortAsync(params SortDescription[] sortDescriptions)
        {
            var tasks = new List<Task>();
            // While set, per-child change events are dropped, so each sorted child does not
            // produce its own forwarded notifications.
            SuppressNotifications = true;
            try
            {
                foreach (var collection in InternalCollections)
                {
                    if (collection.CanSort(sortDescriptions))
                    {
                        tasks.Add(collection.SortAsync(sortDescriptions));
                    }
                }
                // The sorts run concurrently. If one throws, the finally clears the flag and the
                // exception escapes before any Reset is raised.
                await Task.WhenAll(tasks);
            }
            finally
            {
                SuppressNotifications = false;
            }

            // One Reset for the whole view replaces the suppressed child events. It is raised
            // after the flag is cleared, and SortChanged fires only once listeners have finished
            // with it.
            var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset);
            OnCollectionChanged(deferrals.EventArgs);
            await deferrals.WaitDeferralsAsync();
            OnSortChanged();
        }

        /// <summary>
        /// Inserting is refused by default. A subclass that supports it overrides this.
        /// </summary>
        public virtual bool CanInsert(int index)
        {
            return false;
        }

        /// <summary>
        /// An index past the last item matches no child and yields false.
        /// </summary>
        public virtual bool CanRemove(int index)
        {
            int currentIndex = 0;
            for (var i = 0; i < InternalCollections.Count; i++)
            {
                var collection = InternalCollections[i];
                if (index < currentIndex + collection.Count)
                {
                    return collection.CanRemove(index - currentIndex);
                }

                currentIndex += collection.Count;
            }

            return false;
        }

        public virtual bool CanReplace(int index)
        {
            int currentIndex = 0;
            for (var i = 0; i < InternalCollections.Count; i++)
            {
                var collection = InternalCollections[i];
                if (index < currentIndex + collection.Count)
                {
                    return collection.CanReplace(index - currentIndex);
                }

                currentIndex += collection.Count;
            }

            return false;
        }

        /// <summary>
        /// Both indexes must fall in the first child that holds either of them. With counts 3 and
        /// 4, moving 1 to 5 gives false. Moving 4 to 6 passes the first child and asks the second
        /// child about 1 to 3.
        /// </summary>
        public virtual bool CanMove(int fromIndex, int toIndex)
        {
            int currentIndex = 0;
            for (var i = 0; i < InternalCollections.Count; i++)
            {
                var collection = InternalCollections[i];
                if (fromIndex < currentIndex + collection.Count  ||
                    toIndex < currentIndex + collection.Count)
                {
                    return fromIndex < currentIndex + collection.Count &&
                           toIndex < currentIndex + collection.Count && 
                           collection.CanMove(fromIndex - currentIndex, toIndex - currentIndex);
                }

                currentIndex += collection.Count;
            }

            return false;
        }

        public virtual async Task<int> InsertAsync(int index, object item)
        {
            int currentIndex = 0;
            for (var i = 0; i < InternalCollections.Count; i++)
            {
                var collection = InternalCollections[i];
                // The test uses <=, so an index at a child's end appends to that child instead of
                // going to the start of the next one. With counts 3 and 4, index 3 inserts at
                // position 3 of the first child, and index 7 appends to the second.
                if (index <= currentIndex + collection.Count)
                {
                    return await collection.InsertAsync(index - currentIndex, item);
                }
                currentIndex += collection.Count;
            }

            throw new ArgumentOutOfRangeException(nameof(index));
        }

        /// <summary>
        /// An index past the last item matches no child and nothing is removed.
        /// </summary>
        public virtual async Task RemoveAsync(int index)
        {
            int currentIndex = 0;
            for (var i = 0; i < InternalCollections.Count; i++)
            {
                var collection = InternalCollections[i];
                if (index < currentIndex + collection.Count)
                {
                    await collection.RemoveAsync(index - currentIndex);
                    break;
                }
                currentIndex += collection.Count;
            }
        }

        public virtual async Task ReplaceAsync(int index, object item)
        {
            int currentIndex = 0;
            for (var i = 0; i < InternalCollections.Count; i++)
            {
                var collection = InternalCollections[i];
                if (index < currentIndex + collection.Count)
                {
                    await collection.ReplaceAsync(index - currentIndex, item);
                    break;
                }
                currentIndex += collection.Count;
            }
        }

        /// <summary>
        /// When the two indexes lie in different children, the walk stops without moving anything,
        /// which agrees with CanMove.
        /// </summary>
        public virtual async Task MoveAsync(int fromIndex, int toIndex)
        {
            int currentIndex = 0;
            for (var i = 0; i < InternalCollections.Count; i++)
            {
                var collection = InternalCollections[i];
                if (fromIndex < currentIndex + collection.Count ||
                    toIndex < currentIndex + collection.Count)
                {
                    if (fromIndex < currentIndex + collection.Count &&
                        toIndex < currentIndex + collection.Count)
                    {
                        await collection.MoveAsync(fromIndex - currentIndex, toIndex - currentIndex);
                    }

                    break;
                }
                currentIndex += collection.Count;
            }
        }

        public IEnumerator<T> GetEnumerator() => GetItems().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Lazy and unbuffered: each enumeration reads the current list of children and their
        /// current items.
        /// </summary>
        private IEnumerable<T> GetItems()
        {
            foreach (var collection in InternalCollections)
            {
                foreach (var item in collection)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Only SortAsync sets this.
        /// </summary>
        private bool SuppressNotifications { get; set; }

        /// <summary>
        /// Before the list of children is reset, handlers come off the current children. The Reset
        /// case of OnCollectionsChanged re-adds them to the new set, so no child ends up with a
        /// handler attached twice.
        /// </summary>
        private void OnCollectionsChanging(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Reset:
                    foreach (var collection in _collections)
                    {
                        collection.CollectionChanged -= OnCollectionChanged;
                    }
                    break;
            }
        }

        /// <summary>
        /// Each case takes a deferral from the incoming event before its first await and completes
        /// it in finally. This lets the sender wait until the forwarded notifications are handled,
        /// even if forwarding throws.
        /// </summary>
        private async void OnCollectionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var addDeferral = e.GetDeferral();
                    try
                    {
                        for (var i = 0; i < e.NewItems.Count; i++)
                        {
                            var addedCollection = e.NewItems[i] as ICollectionView<T>;
                            // The list already holds the new views, so the start is the count of
                            // the views before this one's position. With counts 2 and 5, inserting
                            // views of 3 and 0 items at position 1 yields one Add of 3 items at
                            // index 2. The empty view raises nothing.
                            var collectionIndex = InternalCollections.Take(e.NewStartingIndex + i).Sum(c => c.Count);
                            addedCollection.CollectionChanged += OnCollectionChanged;
                            if (addedCollection.Count > 0)
                            {
                                var addArgsDeferral = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, new C1DelegateList<T>(addedCollection), collectionIndex);
                                OnCollectionChanged(addArgsDeferral.EventArgs);
                                // Waiting before the next view keeps each index valid for
                                // listeners that have applied the previous Add.
                                await addArgsDeferral.WaitDeferralsAsync();
                            }
                        }
                    }
                    finally
                    {
                        addDeferral.Complete();
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    var removeDeferral = e.GetDeferral();
                    try
                    {
                        // Working from the last removed view backward lets each index count the
                        // earlier removed views that listeners still hold. With 2 items before and
                        // removed views of 3 and 4, the 4 items go at index 5, then the 3 items at
                        // index 2.
                        for (var i = e.OldItems.Count - 1; i >= 0; i--)
                        {
                            var removedCollection = e.OldItems[i] as ICollectionView<T>;
                            // Takes the counts of the views before the removed range, as the list
                            // now stands, plus those of the removed views before this one.
                            var collectionIndex = InternalCollections.Take(e.OldStartingIndex).Sum(c => c.Count)
                                + e.OldItems.Cast<ICollectionView<T>>().Take(i).Sum(c => c.Count);
                            removedCollection.CollectionChanged -= OnCollectionChanged;
                            if (removedCollection.Count > 0)
                            {
                                var removeArgsDeferral = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, new C1DelegateList<T>(removedCollection), collectionIndex);
                                OnCollectionChanged(removeArgsDeferral.EventArgs);
                                await removeArgsDeferral.WaitDeferralsAsync();
                            }
                        }
                    }
                    finally
                    {
                        removeDeferral.Complete();
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    var replaceDeferral = e.GetDeferral();
                    try
                    {
                        // Pairs old and new views by position and reads NewItems for every index
                        // of OldItems. For each pair, the old items are removed before the new
                        // ones are added at the same index.
                        for (var i = 0; i < e.OldItems.Count; i++)
                        {
                            var removedCollection = e.OldItems[i] as ICollectionView<T>;
                            var addedCollection = e.NewItems[i] as ICollectionView<T>;
                            // Each pair starts after the new views reported before it. A removal and an
                            // add are reported in place of a single replace, because the old and
                            // new views can hold different numbers of items.
                            var collectionIndex = InternalCollections.Take(e.OldStartingIndex + i).Sum(c => c.Count);
                            removedCollection.CollectionChanged -= OnCollectionChanged;
                            if (removedCollection.Count > 0)
                            {
                                var removeArgsDeferral = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, new C1DelegateList<T>(removedCollection), collectionIndex);
                                OnCollectionChanged(removeArgsDeferral.EventArgs);
                                await removeArgsDeferral.WaitDeferralsAsync();
                            }

                            addedCollection.CollectionChanged += OnCollectionChanged;
                            if (addedCollection.Count > 0)
                            {
                                var addArgsDeferral = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, new C1DelegateList<T>(addedCollection), collectionIndex);
                                OnCollectionChanged(addArgsDeferral.EventArgs);
                                await addArgsDeferral.WaitDeferralsAsync();
                            }
                        }
                    }
                    finally
                    {
                        replaceDeferral.Complete();
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    var moveDeferral = e.GetDeferral();
                    try
                    {
                        // The list is already in its new order. For a forward move, the views
                        // before the old position are unchanged. For a backward move, the old
                        // offset is the views before the new position plus the views between the
                        // two positions, which now sit after the moved block. With counts A2, B3
                        // and C4, moving C to the front gives newIndex 0, movedCount 4 and
                        // oldIndex 5.
                        var oldIndex = e.NewStartingIndex > e.OldStartingIndex ? 
                            InternalCollections.Take(e.OldStartingIndex).Sum(c => c.Count) : 
                            InternalCollections.Take(e.NewStartingIndex).Sum(c => c.Count) + 
                            InternalCollections.Skip(e.NewStartingIndex + e.OldItems.Count).Take(e.OldStartingIndex - e.NewStartingIndex).Sum(c => c.Count);
                        var newIndex = InternalCollections.Take(e.NewStartingIndex).Sum(c => c.Count);
                        var movedCount = InternalCollections.Skip(e.NewStartingIndex).Take(e.OldItems.Count).Sum(c => c.Count);
                        // The moved items are read on demand through the flat indexer, starting at
                        // their new position.
                        var moveArgsDeferral = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Move, new C1DelegateList<T>(movedCount, index => this[newIndex + index]), newIndex, oldIndex);
                        OnCollectionChanged(moveArgsDeferral.EventArgs);
                        await moveArgsDeferral.WaitDeferralsAsync();
                    }
                    finally
                    {
                        moveDeferral.Complete();
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    var resetDeferral = e.GetDeferral();
                    try
                    {
                        // Reattaches to every child in the reset list, matching the detach done in
                        // OnCollectionsChanging.
                        foreach (var collection in _collections)
                        {
                            collection.CollectionChanged += OnCollectionChanged;
                        }
                        var resetArgsDeferral = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset);
                        OnCollectionChanged(resetArgsDeferral.EventArgs);
                        await resetArgsDeferral.WaitDeferralsAsync();
                    }
                    finally
                    {
                        resetDeferral.Complete();
                    }
                    break;
            }
        }

        private async void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Returns before taking a deferral, so the child's event completes at once during a
            // sort.
            if (SuppressNotifications) return;

            int collectionStartingIndex = 0;

            // A Reset is forwarded as a Reset of the whole view, so it needs no offset.
            if (e.Action != NotifyCollectionChangedAction.Reset)
            {
                collectionStartingIndex = GetCollectionStartingIndex(sender as ICollectionView<T>);
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var addDeferral = e.GetDeferral();
                    try
                    {
                        var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, e.NewItems, e.NewStartingIndex + collectionStartingIndex);
                        OnCollectionChanged(deferrals.EventArgs);
                        await deferrals.WaitDeferralsAsync(); 
                    }
                    finally
                    {
                        addDeferral.Complete();
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    var removeDeferral = e.GetDeferral();
                    try
                    {
                        var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, e.OldItems, e.OldStartingIndex + collectionStartingIndex);
                        OnCollectionChanged(deferrals.EventArgs);
                        await deferrals.WaitDeferralsAsync();
                    }
                    finally
                    {
                        removeDeferral.Complete();
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    var replaceDeferral = e.GetDeferral();
                    try
                    {
                        // An OldStartingIndex of -1 marks an unknown position. It is clamped to 0,
                        // so the event is forwarded at the child's own start.
                        var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace, e.NewItems, e.OldItems, Math.Max(0, e.OldStartingIndex) + collectionStartingIndex);
                        OnCollectionChanged(deferrals.EventArgs);
                        await deferrals.WaitDeferralsAsync();
                    }
                    finally
                    {
                        replaceDeferral.Complete();
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    var moveDeferral = e.GetDeferral();
                    try
                    {
                        // Both indexes get the same offset, because a child's move stays inside
                        // that child.
                        var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Move, e.OldItems, e.NewStartingIndex + collectionStartingIndex, e.OldStartingIndex + collectionStartingIndex);
                        OnCollectionChanged(deferrals.EventArgs);
                        await deferrals.WaitDeferralsAsync();
                    }
                    finally
                    {
                        moveDeferral.Complete();
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    var resetDeferral = e.GetDeferral();
                    try
                    {
                        var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset);
                        OnCollectionChanged(deferrals.EventArgs);
                        await deferrals.WaitDeferralsAsync();
                    }
                    finally
                    {
                        resetDeferral.Complete();
                    }
                    break;
            }
        }

        /// <summary>
        /// Compares with ==. When the child is not in the list, the sum runs over every child and
        /// the result is the total count. With counts 3 and 4, the second child starts at 3.
        /// </summary>
        private int GetCollectionStartingIndex(ICollectionView<T> c)
        {
            int currentIndex = 0;
            for (var i = 0; i < InternalCollections.Count; i++)
            {
                var collection = InternalCollections[i];
                if (collection == c) break;
                currentIndex += collection.Count;
            }
            return currentIndex;
        }
    }
}
