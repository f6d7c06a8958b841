using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C1.Core;

namespace C1.DataCollection
{
    /// <summary>
    /// Provides an abstract class from which you can derive your own class that
    /// gets its items from a hierarchy of <see cref="IDataCollection{T}"/>.
    /// </summary>
    /// <typeparam name="T">
    /// The type of objects to get from the derived class.
    /// </typeparam>
    public abstract class C1HierarchicalDataCollection<T> : IDataCollection<T>, INotifyCollectionChanged, ISupportVirtualization, ISupportAsyncLoading<T>, ISupportIncrementalLoading, ISupportSorting, ISupportEditing<T>, ISupportRangeEditing<T>, ISupportIndexing<T>, IDisposable where T : class
    {
        #region ** fields and properties

        private C1CacheDataCollection<IDataCollection<T>> _collections;
        private int? _count;
        private bool _notifySourceResetAsReplace;

        /// <summary>
        /// Gets or sets a value that indicates whether a notification of data change
        /// caused by changing the source collections should be converted to a notification of data being replaced.
        /// </summary>
        /// <remarks>
        /// If the value is true, notifications raised by <see cref="ObservableCollection{T}"/> of type
        /// <see cref="IDataCollection{T}"/> supposed to notify about adding or removing of source collections
        /// or about resetting them, will be converted to notifications of replacing source collections.
        /// </remarks>
        public bool NotifySourceResetAsReplace
        {
            get { return _notifySourceResetAsReplace; }
            set
            {
                _notifySourceResetAsReplace = value;

                // Before any parts are set there is no cache to pass the value to; the setter of
                // InternalCollections copies it later.
                if (_collections != null)
                {
                    _collections.NotifySourceResetAsReplace = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the collections that provide the items for this data collection.
        /// </summary>
        /// <remarks>
        /// This property is designed to be used in your derived class to implement the logic to get items.
        /// A common example would be to add the populating logic (loading the items) in the setter.
        /// </remarks>
        protected IDataCollection<IDataCollection<T>> InternalCollections
        {
            get
            {
                // With no parts set, an empty list is returned, so every member sees zero parts
                // instead of null.
                return _collections ?? (new IDataCollection<T>[] { }).AsDataCollection();
            }
            set
            {
                // The handlers of the old parts are detached first; otherwise they would keep
                // forwarding into this instance after the parts are replaced.
                DettachInternalCollections();
                // The source is wrapped in a cache and given the current reset-as-replace setting,
                // so the setting applies from the first notice.
                _collections = new C1CacheDataCollection<IDataCollection<T>>(value) { NotifySourceResetAsReplace = _notifySourceResetAsReplace };
                AttachInternalCollections();
                // Count is cached, so it must be cleared whenever the set of parts changes.
                InvalidateCount();
            }
        }

        private void AttachInternalCollections()
        {
            if (_collections != null)
            {
                foreach (var collection in (IDataCollection<IDataCollection<T>>)_collections)
                {
                    // The handler is saved per part so that DettachInternalCollections can remove
                    // the same delegate.
                    collection.CollectionChanged += CreateAndSaveDelegate(collection);
                }

                // Changing is handled as well as Changed, so handlers can be removed from the old
                // parts before a reset makes them unreachable.
                _collections.CollectionChanging += OnCollectionsChanging;
                _collections.CollectionChanged += OnCollectionsChanged;
            }
        }

        private void DettachInternalCollections()
        {
            if (_collections != null)
            {
                foreach (var collection in (IDataCollection<IDataCollection<T>>)_collections)
                {
                    collection.CollectionChanged -= GetAndRemoveSavedDelegate(collection);
                }

                _collections.CollectionChanging -= OnCollectionsChanging;
                _collections.CollectionChanged -= OnCollectionsChanged;
            }
        }
        #endregion

        #region ** IDataCollection<T>

        /// <summary>
        /// Gets the item at the specified index.
        /// </summary>
        /// <remarks>
        /// This implementation get the appropriate internal collection from the <see cref="InternalCollections"/>
        /// and get item of that collection at the appropriate index.
        /// </remarks>
        public T this[int index]
        {
            get
            {
                // This walks the parts, adding up their counts, until the index falls inside one.
                // With parts of 3, 0 and 5 items, index 4 skips the first part (offset 3) and the
                // empty one, and reads item 1 of the third part.
                var offset = 0;

                for (int i = 0; i < InternalCollections.Count; i++)
                {
                    var collection = InternalCollections[i];

                    if (index < offset + collection.Count)
                    {
                        return collection[index - offset];
                    }

                    offset += collection.Count;
                }

                // An index at or past the total count finds no part.
                throw new IndexOutOfRangeException();
            }
        }

        /// <summary>
        /// Gets the number of items of type <typeparamref name="T"/>.
        /// </summary>
        public int Count
        {
            get
            {
                if (!_count.HasValue)
                {
                    // The sum is kept until InvalidateCount runs, which happens on any change of a
                    // part or of the parts list.
                    _count = InternalCollections.Sum(c => c.Count);
                }

                return _count.Value;
            }
        }

        /// <summary>
        /// Returns the underlying type of the IEnumerable.
        /// </summary>
        public Type GetItemType() => TypeEx.GetItemType((IEnumerable)this);
        #endregion

        #region ** INotifyCollectionChanged

        /// <summary>
        /// Occurs when the collection has changed.
        /// </summary>
        public event NotifyCollectionChangedEventHandler? CollectionChanged;

        /// <summary>
        /// Raises the <see cref="CollectionChanged"/> event.
        /// </summary>
        protected virtual void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) => CollectionChanged?.Invoke(sender, e);
        #endregion

        #region ** ISupportVirtualization

        /// <summary>
        /// Indicates whether at least one of the internal collections is virtualizing.
        /// </summary>
        public bool IsVirtualizing => InternalCollections.Any(c => c.IsVirtualizing());
        #endregion

        #region ** ISupportAsyncLoading

        /// <summary>
        /// Loads into memory items in the collection in the specified range.
        /// The range is determined by <paramref name="fromIndex"/> and <paramref name="toIndex"/>
        /// arguments, where "from" is inclusive, and "to" is exclusive.
        /// </summary>
        /// <param name="fromIndex">
        /// The index of the first item to load. If null is passed, then load from the beginning of the collection.
        /// </param>
        /// <param name="toIndex">
        /// The exclusive index of the last item to load.
        /// If null is passed, then load to the end of the collection.
        /// </param>
        /// <param name="cancellationToken">
        /// A cancellation token that can be used to cancel the asynchronous operation.
        /// </param>
        /// <returns>
        /// When the asynchronous operation is finished, this method returns a task.
        /// </returns>
        public async Task LoadAsync(int? fromIndex = null, int? toIndex = null, CancellationToken cancellationToken = default)
        {
            // The same range is handed to each part in turn, shifted down by the count of each
            // part already passed. For example, the range 5 to 8 over parts of 4 and 6 items is 5
            // to 8 for the first part and 1 to 4 for the second. A null bound stays null through
            // the shift, and a shifted bound can go below zero.
            foreach (var collection in InternalCollections)
            {
                if (collection.NeedsLoadAsync())
                {
                    await collection.LoadAsync(fromIndex, toIndex, cancellationToken);
                }

                var collectionCount = collection.Count;

                // A comparison with a null bound is false, so an open-ended range visits every
                // part. Otherwise the loop stops at the part where the range ends.
                if (toIndex < collectionCount && toIndex != null)
                {
                    break;
                }

                fromIndex = fromIndex - collectionCount;
                toIndex = toIndex - collectionCount;
            }
        }

        /// <summary>
        /// Enumerates all the items loaded into memory.
        /// </summary>
        /// <returns>
        /// A sequence of the loaded items.
        /// </returns>
        public IEnumerable<ILoadedItem<T>> GetLoadedItems() => GetLoadedItems(null, null);

        /// <summary>
        /// Enumerates the items loaded into memory in the range specified by
        /// <paramref name="fromIndex"/> and <paramref name="toIndex"/> arguments.
        /// </summary>
        /// <param name="fromIndex">
        /// The index of the first item to return. If null is passed, then return items from the beginning of the collection.
        /// </param>
        /// <param name="toIndex">
        /// The inclusive index of the last item to return.
        /// If null is passed, then return items to the end of the collection.
        /// </param>
        /// <returns>
        /// A sequence of items with indexes that are in the range specified by
        /// <paramref name="fromIndex"/> and <paramref name="toIndex"/> arguments.
        /// </returns>
        public IEnumerable<ILoadedItem<T>> GetLoadedItems(int? fromIndex = null, int? toIndex = null)
        {
            var collectionOffset = 0;
            var actualFromIndex = fromIndex ?? 0;
            // Unlike LoadAsync, the upper bound here is inclusive.
            var actualToIndex = toIndex ?? Count - 1;

            for (var i = 0; i < InternalCollections.Count; ++i)
            {
                var collection = InternalCollections[i];

                if (actualFromIndex < collectionOffset + collection.Count)
                {
                    // The global range is clipped to this part. For example, the range 2 to 6 over
                    // a part starting at 4 with 5 items gives local 0 to 2.
                    var localFromIndex = Math.Max(0, actualFromIndex - collectionOffset);
                    var localToIndex = Math.Min(collection.Count - 1, actualToIndex - collectionOffset);

                    // Parts that load on demand list only the items they hold; other parts are
                    // read item by item.
                    if (collection.NeedsLoadAsync())
                    {
                        foreach (var item in collection.GetLoadedItems(localFromIndex, localToIndex))
                        {
                            yield return new LoadedItem<T>(collectionOffset + item.Index, item.Item);
                        }
                    }
                    else
                    {
                        for (var j = localFromIndex; j <= localToIndex; ++j)
                        {
                            yield return new LoadedItem<T>(collectionOffset + j, collection[j]);
                        }
                    }
                }

                collectionOffset += collection.Count;

                // This compares against the caller's bound. A null bound never ends the loop
                // early, since the comparison is false.
                if (collectionOffset > toIndex)
                {
                    break;
                }
            }
        }
        #endregion

        #region ** ISupportIncrementalLoading

        /// <summary>
        /// Returns a value indicating whether there is more data available to load.
        /// </summary>
        /// <remarks>
        /// Note that this implementation checks each internal collection and a run-specific
        /// collection to find if collections can load more items. This may be affected by a performance in some
        /// scenarios. Consider overriding this property to make performance better.
        /// </remarks>
        public virtual bool HasMoreItems
        {
            get
            {
                // The parts list itself may load more parts. Only when it cannot are the parts
                // asked one by one.
                if (!InternalCollections.CanLoadMoreItems())
                {
                    return InternalCollections.Any(l => l.CanLoadMoreItems());
                }

                return true;
            }
        }

        /// <summary>
        /// Requests the next set of items to load of a specified quantity.
        /// </summary>
        /// <param name="count">
        /// The quantity of items to load. If null is passed, implementation should decide on an appropriate quantity.
        /// </param>
        /// <param name="cancellationToken">
        /// A cancellation token that can be used to cancel the
        /// asynchronous operation.
        /// </param>
        /// <returns>
        /// When the asynchronous operation is finished, returns a task.
        /// </returns>
        public virtual async Task LoadMoreItemsAsync(int? count = null, CancellationToken cancellationToken = default)
        {
            // The parts list and every part that can load more are loaded at the same time, and
            // each is asked for the same count.
            var tasks = new List<Task>();

            if (InternalCollections.CanLoadMoreItems())
            {
                tasks.Add(InternalCollections.LoadMoreItemsAsync(count, cancellationToken));
            }

            foreach (var collection in InternalCollections)
            {
                if (collection.CanLoadMoreItems())
                {
                    tasks.Add(collection.LoadMoreItemsAsync(count, cancellationToken));
                }
            }

            await Task.WhenAll(tasks);
        }
        #endregion

        #region ** ISupportSorting

        /// <summary>
        /// Occurs after sorting of the items has changed.
        /// </summary>
        public event EventHandler? SortChanged;

        /// <summary>
        /// Raise <see cref="SortChanged"/> event.
        /// </summary>
        protected void OnSortChanged()
        {
            SortChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Gets sort descriptions that reflect current sort order of the items in the collection.
        /// </summary>
        public IReadOnlyList<SortDescription> SortDescriptions
        {
            get
            {
                // The sort descriptions of all parts are merged, with duplicates dropped.
                return InternalCollections.SelectMany(s => s.GetSortDescriptions()).Distinct().ToArray();
            }
        }

        /// <summary>
        /// Checks if sorting can be applied to the collection. 
        /// </summary>
        /// <param name="sortDescriptions">
        /// A sequence of sort descriptions.
        /// Pass null or empty sequence to specify fallback sorting.
        /// </param>
        /// <returns>
        /// True if sorting can be successfully applied.
        /// False if sorting can not be applied to the collection for any reason.
        /// </returns>
        public bool CanSort(params SortDescription[] sortDescriptions)
        {
            // Parts with fewer than two items are ignored, since sorting them changes nothing.
            return InternalCollections.Any(collection => collection.Count > 1 && collection.CanSort(sortDescriptions));
        }

        /// <summary>
        /// Sorts data using the specified sort descriptions.
        /// </summary>
        /// <param name="sortDescriptions">
        /// A sequence of sort descriptions.
        /// Pass null or empty sequence to specify fallback sorting.
        /// </param>
        /// <returns>
        /// When the asynchronous operation is finished, returns a task.
        /// </returns>
        public Task SortAsync(params SortDescription[] sortDescriptions)
        {
            return SortAsync(sortDescriptions, CancellationToken.None);
        }

        /// <summary>
        /// Sorts data using the specified sort descriptions.
        /// </summary>
        /// <param name="sortDescriptions">
        /// A sequence of sort descriptions.
        /// Pass null or empty sequence to specify fallback sorting.
        /// </param>
        /// <param name="cancellationToken">
        /// A cancellation token that can be used to cancel the
        /// asynchronous operation.
        /// </param>
        /// <returns>
        /// When the asynchronous operation is finished, returns a task.
        /// </returns>
        public async Task SortAsync(SortDescription[] sortDescriptions, CancellationToken cancellationToken = default)
        {
            var tasks = new List<Task>();
            // Notifications are turned off so the parts' own sort changes are not forwarded; one
            // Reset is raised at the end instead.
            SuppressNotifications = true;

            try
            {
                foreach (var collection in InternalCollections)
                {
                    if (collection.CanSort(sortDescriptions))
                    {
                        tasks.Add(collection.SortAsync(sortDescriptions, cancellationToken));
                    }
                }

                await Task.WhenAll(tasks);
            }
            finally
            {
                SuppressNotifications = false;
            }

            var awaiter = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset, cancellationToken);
            OnCollectionChanged(this, awaiter.EventArgs);
            // SortChanged is raised only after subscribers have finished handling the Reset.
            await awaiter.WaitDeferralsAsync();

            OnSortChanged();
        }
        #endregion

        #region ** ISupportEditing

        /// <summary>
        /// Checks if the specified item can be inserted to the collection at the specified index.
        /// </summary>
        /// <param name="index">The index at which the item to be inserted.</param>
        /// <param name="item">The item to be inserted.</param>
        /// <returns>
        /// True if the specified item can be inserted at the specified index; otherwise false.
        /// </returns>
        public virtual bool CanInsert(int index, T item)
        {
            // Inserting is never allowed here; a derived class can override this.
            return false;
        }

        /// <summary>
        /// Checks if the specified items can be inserted to the collection at the specified index.
        /// </summary>
        /// <param name="startingIndex">The index at which the first item to be inserted.</param>
        /// <param name="items">The items to be inserted.</param>
        /// <returns>
        /// True if the specified items can be inserted at the specified index; otherwise false.
        /// </returns>
        public bool CanInsertRange(int startingIndex, IEnumerable<T> items)
        {
            return false;
        }

        /// <summary>
        /// Checks if the item at the specified index can be removed.
        /// </summary>
        /// <param name="index">The index of the item to be removed.</param>
        /// <returns>
        /// True if the item at the specified index can be removed; otherwise false.
        /// </returns>
        public virtual bool CanRemove(int index)
        {
            return TryGetInternalCollection(index, out var collection, out var localIndex) && collection.CanRemove(localIndex);
        }

        /// <summary>
        /// Checks if the specified number of items can be removed,
        /// starting from the specified index.
        /// </summary>
        /// <param name="startingIndex">The index of the first item to be removed.</param>
        /// <param name="count">The number of items to be removed.</param>
        /// <returns>
        /// True if the specified number of items can be removed; otherwise false.
        /// </returns>
        public bool CanRemoveRange(int startingIndex, int count)
        {
            // The whole range must lie inside the part that holds its first item; a range spanning
            // two parts is refused.
            return TryGetInternalCollection(startingIndex, out var collection, out var localIndex) 
                && localIndex + count <= collection.Count && collection.CanRemoveRange(localIndex, count);
        }

        /// <summary>
        /// Checks if the item at the specified index can be replaced by another item.
        /// </summary>
        /// <param name="index">The index of the item to be replaced.</param>
        /// <param name="item">The item to replace the original one.</param>
        /// <returns>
        /// True if the item at the specified index can be replaced; otherwise false.
        /// </returns>
        public virtual bool CanReplace(int index, T item)
        {
            return TryGetInternalCollection(index, out var collection, out var localIndex) && collection.CanReplace(localIndex, item);
        }

        /// <summary>
        /// Checks if the specified number of items, starting from the specified index,
        /// can be replaced by another items.
        /// </summary>
        /// <param name="startingIndex">The starting index of the items to be replaced.</param>
        /// <param name="items">The items that replace the original ones.</param>
        /// <returns>
        /// True if the items at the specified index can be replaced; otherwise false.
        /// </returns>
        public bool CanReplaceRange(int startingIndex, IEnumerable<T> items)
        {
            return TryGetInternalCollection(startingIndex, out var collection, out var localIndex)
                && localIndex + items.Count() <= collection.Count && collection.CanReplaceRange(localIndex, items);
        }

        /// <summary>
        /// Checks if the item at the specified index can be moved to the position
        /// indicated by <paramref name="toIndex" />.
        /// </summary>
        /// <param name="fromIndex">The position of the item to be moved.</param>
        /// <param name="toIndex">The target position for the item.</param>
        /// <returns>
        /// True if the item at the specified index can be moved;  otherwise false.
        /// </returns>
        public virtual bool CanMove(int fromIndex, int toIndex)
        {
            // Both positions must fall in the same part, because a move is passed to that one
            // part.
            return TryGetInternalCollection(fromIndex, out var fromCollection, out var localFromIndex)
                && TryGetInternalCollection(toIndex, out var toCollection, out var localToIndex)
                && fromCollection == toCollection && fromCollection.CanMove(localFromIndex, localToIndex);
        }

        /// <summary>
        /// Checks if the specified number of items, starting from the specified index,
        /// can be moved to the position indicated by <paramref name="toIndex" />.
        /// </summary>
        /// <param name="fromIndex">The position of the first item to be moved.</param>
        /// <param name="count">The number of items to be moved.</param>
        /// <param name="toIndex">The target position for the first item.</param>
        /// <returns>
        /// True if the items at the specified index can be moved;  otherwise false.
        /// </returns>
        public bool CanMoveRange(int fromIndex, int count, int toIndex)
        {
            return TryGetInternalCollection(fromIndex, out var fromColleciton, out var localFromIndex)
                && TryGetInternalCollection(toIndex, out var toColleciton, out var localToIndex)
                && fromColleciton == toColleciton
                && localFromIndex + count <= fromColleciton.Count
                && localToIndex + count <= fromColleciton.Count
                && fromColleciton.CanMoveRange(localFromIndex, localToIndex, count);
        }

        /// <summary>
        /// Inserts the specified item to the collection at the specified index.
        /// </summary>
        /// <param name="index">The index at which the item should be inserted.</param>
        /// <param name="item">The item to insert.</param>
        /// <param name="cancellationToken">
        /// A cancellation token that can be used to cancel the asynchronous operation.
        /// </param>
        /// <returns>
        /// When the asynchronous operation is finished, returns a task compeleted with the index of the inserted item.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The index is out of range
        /// </exception>
        public virtual async Task<int> InsertAsync(int index, T item, CancellationToken cancellationToken)
        {
            // The index must point at an existing item. Inserting at Count, or into a list where
            // every part is empty, finds no part.
            if (!TryGetInternalCollection(index, out var collection, out var localIndex))
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            return await collection.InsertAsync(localIndex, item, cancellationToken);
        }

        /// <summary>
        /// Inserts the specified items to the collection, starting from the specified index.
        /// </summary>
        /// <param name="startingIndex">The index at which the first item should be inserted.</param>
        /// <param name="items">The items to insert.</param>
        /// <param name="cancellationToken">
        /// A cancellation token that can be used to cancel the asynchronous operation.
        /// </param>
        /// <returns>
        /// When the asynchronous operation is finished, returns a task compeleted with
        /// the position of the inserted first item.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The index is out of range.
        /// </exception>
        public async Task<int> InsertRangeAsync(int startingIndex, IEnumerable<T> items, CancellationToken cancellationToken = default)
        {
            // The inserted items are checked against the count of the part, so the part must
            // already hold at least as many items after the local index.
            if (!TryGetInternalCollection(startingIndex, out var collection, out var localIndex)
                || localIndex + items.Count() > collection.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(startingIndex));
            }

            return await collection.InsertRangeAsync(localIndex, items, cancellationToken);
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        /// <param name="index">The index of the item to remove.</param>
        /// <param name="cancellationToken">
        /// A cancellation token that can be used to cancel the asynchronous operation.
        /// </param>
        /// <returns>
        /// When the removal operation is completed, returns a task.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The index is out of range.
        /// </exception>
        public virtual async Task RemoveAsync(int index, CancellationToken cancellationToken)
        {
            if (!TryGetInternalCollection(index, out var collection, out var localIndex))
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            await collection.RemoveAsync(localIndex, cancellationToken);
        }

        /// <summary>
        /// Removes items with the specified number, starting from the specified index.
        /// </summary>
        /// <param name="startingIndex">The index of the first item to remove.</param>
        /// <param name="count">The number of items to remove.</param>
        /// <param name="cancellationToken">
        /// A cancellation token that can be used to cancel the asynchronous operation.
        /// </param>
        /// <returns>
        /// When the removal operation is completed, returns a task.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The index is out of range.
        /// </exception>
        public async Task RemoveRangeAsync(int startingIndex, int count, CancellationToken cancellationToken = default)
        {
            // The removed range must lie inside one part.
            if (!TryGetInternalCollection(startingIndex, out var collection, out var localIndex) || localIndex + count > collection.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(startingIndex));
            }

            await collection.RemoveRangeAsync(localIndex, count, cancellationToken);
        }

        /// <summary>
        /// Replaces the item at the specified index by another item.
        /// </summary>
        /// <param name="index">The index of the item to replace.</param>
        /// <param name="item">The item to replace the original one.</param>
        /// <param name="cancellationToken">
        /// A cancellation token that can be used to cancel the asynchronous operation.
        /// If cancellation is requested, the operation may or may not be fulfilled.
        /// </param>
        /// <returns>
        /// When the replace operation is completed, returns a task compeleted with the index of the replaced item.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The index is out of range.
        /// </exception>
        public virtual async Task<int> ReplaceAsync(int index, T item, CancellationToken cancellationToken)
        {
            if (!TryGetInternalCollection(index, out var collection, out var localIndex))
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            return await collection.ReplaceAsync(localIndex, item, cancellationToken);
        }

        /// <summary>
        /// Replaces items with the specified number, starting from the specified index,
        /// by the specified item.
        /// </summary>
        /// <param name="startingIndex">The index of the first item to replace.</param>
        /// <param name="items">The items that replace the original ones.</param>
        /// <param name="cancellationToken">
        /// A cancellation token that can be used to cancel the asynchronous operation.
        /// If cancellation is requested, the operation may or may not be fulfilled.
        /// </param>
        /// <returns>
        /// When the replace operation is completed, returns a task.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The index is out of range.
        /// </exception>
        public async Task ReplaceRangeAsync(int startingIndex, IEnumerable<T> items, CancellationToken cancellationToken = default)
        {
            if (!TryGetInternalCollection(startingIndex, out var collection, out var localIndex))
            {
                throw new ArgumentOutOfRangeException(nameof(startingIndex));
            }

            await collection.ReplaceRangeAsync(localIndex, items, cancellationToken);
        }

        /// <summary>
        /// Moves the item from the specified position to the position indicated by
        /// <paramref name="toIndex" />.
        /// </summary>
        /// <param name="fromIndex">The position of the item to be moved.</param>
        /// <param name="toIndex">The target position for the item.</param>
        /// <param name="cancellationToken">
        /// A cancellation token that can be used to cancel the asynchronous operation.
        /// </param>
        /// <returns>
        /// When the replace operation is completed, returns a task.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The index is out of range.
        /// </exception>
        public virtual async Task MoveAsync(int fromIndex, int toIndex, CancellationToken cancellationToken)
        {
            if (!TryGetInternalCollection(fromIndex, out var fromCollection, out var localFromIndex))
            {
                throw new ArgumentOutOfRangeException(nameof(fromIndex));
            }

            if (!TryGetInternalCollection(toIndex, out var toCollection, out var localToIndex))
            {
                throw new ArgumentOutOfRangeException(nameof(toIndex));
            }

            // This is checked after both indexes are found, so an out-of-range index is reported
            // before a cross-part move.
            if (fromCollection != toCollection)
            {
                throw new Exception("Only items belonging to the same collection can be moved.");
            }

            await fromCollection.MoveAsync(localFromIndex, localToIndex, cancellationToken);
        }

        /// <summary>
        /// Moves the items from the specified position to the position indicated by
        /// <paramref name="toIndex" />.
        /// </summary>
        /// <param name="fromIndex">The position of the first item to be moved.</param>
        /// <param name="count">The number of items to be moved.</param>
        /// <param name="toIndex">The target position for the first item.</param>
        /// <param name="cancellationToken">
        /// A cancellation token that can be used to cancel the asynchronous operation.
        /// </param>
        /// <returns>
        /// When the move operation is completed, returns a task.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The index is out of range.
        /// </exception>
        public async Task MoveRangeAsync(int fromIndex, int count, int toIndex, CancellationToken cancellationToken = default)
        {
            if (!TryGetInternalCollection(fromIndex, out var fromColleciton, out var localFromIndex) || localFromIndex + count > fromColleciton.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(fromIndex));
            }
            if (!TryGetInternalCollection(toIndex, out var toCollection, out var localToIndex) || localToIndex + count > toCollection.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(toIndex));
            }
            if (fromColleciton != toCollection)
            {
                throw new Exception("Only items belonging to the same collection can be moved.");
            }

            await fromColleciton.MoveRangeAsync(localFromIndex, count, localToIndex, cancellationToken);
        }

        /// <summary>
        /// The first part whose end lies beyond the index owns it. Empty parts are passed over for
        /// indexes of zero or more, and an index at or past the total count returns false.
        /// </summary>
        private bool TryGetInternalCollection(int index, out IDataCollection<T> collection, out int localIndex)
        {
            var offset = 0;

            for (int i = 0; i < InternalCollections.Count; i++)
            {
                var c = InternalCollections[i];

                if (index < offset + c.Count)
                {
                    collection = c;
                    localIndex = index - offset;
                    return true;
                }

                offset += c.Count;
            }

            collection = null;
            localIndex = -1;
            return false;
        }
        #endregion

        #region ** ISupportIndexing

        /// <summary>
        /// Returns index of the specified item in the collection.
        /// </summary>
        public int IndexOf(T item)
        {
            var offset = 0;

            for (var i = 0; i < InternalCollections.Count; ++i)
            {
                var collection = InternalCollections[i];
                // The parts are searched in order, and the first part that holds the item gives
                // its position.
                var index = collection.IndexOf(item);

                if (index >= 0)
                {
                    return offset + index;
                }

                offset += collection.Count;
            }

            return -1;
        }
        #endregion

        #region ** IEnumerable<T>
        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return GetItems().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerable of the wrapped collection casted as type <typeparamref name="T"/>.
        /// </summary>
        /// <returns>
        /// An enumerable of the wrapped collection casted as type <typeparamref name="T"/>.
        /// </returns>
        private IEnumerable<T> GetItems()
        {
            // Each part's items are enumerated in turn, lazily, so parts that change during
            // enumeration are read as they are when reached.
            foreach (var collection in InternalCollections)
            {
                foreach (var item in collection)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Invalidates cached count of items.
        /// </summary>
        private void InvalidateCount()
        {
            _count = null;
        }
        #endregion

        #region ** private helpers

        private bool SuppressNotifications { get; set; }

        /// <summary>
        /// On a Reset the parts that were there before can no longer be reached once the change has
        /// happened, so their handlers are removed here, beforehand. The Reset branch in
        /// OnInternalCollectionsChangedAsync then subscribes to the new parts. When resets are
        /// turned into replaces, the Replace branch detaches the old parts itself, so nothing is
        /// done here.
        /// </summary>
        private void OnCollectionsChanging(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset && !NotifySourceResetAsReplace)
            {
                foreach (var collection in InternalCollections)
                {
                    collection.CollectionChanged -= GetAndRemoveSavedDelegate(collection);
                }
            }
        }

        /// <summary>
        /// This is async void because it is an event handler. The count is cleared first, so
        /// readers of Count during the awaited notifications see the new total.
        /// </summary>
        private async void OnCollectionsChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            InvalidateCount();

            await OnInternalCollectionsChangedAsync(sender, e);
        }

        /// <summary>
        /// Called when collections that supply items to this data collection are changed.
        /// </summary>
        /// <param name="sender">
        /// The instance of <see cref="IDataCollection{T}"/> containing the event data.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        /// <returns>
        /// When the setup operation is finished, returns a task.
        /// </returns>
        protected virtual async Task OnInternalCollectionsChangedAsync(object? sender, NotifyCollectionChangedEventArgs e)
        {

            // Each branch takes a deferral from the source event and completes it in finally. The
            // source is then released even when a subscriber or the loop throws.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        var deferral = e.GetDeferral();

                        try
                        {
                            for (int i = 0; i < e.NewItems!.Count; i++)
                            {
                                if (e.NewItems[i] is not IDataCollection<T> collection)
                                {
                                    throw new Exception("Unexpected null data collection received in Add notification of C1HierarchicalDataCollection.");
                                }

                                // The parts list already contains the new parts, so the items in
                                // the parts before slot NewStartingIndex + i give the flat start.
                                // For example, inserting parts of 2 and 4 items at slot 1 after a
                                // part of 3 items gives starts 3 and 5.
                                var collectionStartingIndex = InternalCollections.Take(e.NewStartingIndex + i).Sum(c => c.Count);
                                collection.CollectionChanged += CreateAndSaveDelegate(collection);

                                // Empty parts are subscribed to but produce no notice, since an
                                // Add with no items carries nothing.
                                if (collection.Count > 0)
                                {
                                    var awaiter = NotifyCollectionChangedAsyncEventArgs.Create(
                                        NotifyCollectionChangedAction.Add,
                                        new C1DelegateList<T>(collection),
                                        collectionStartingIndex,
                                        deferral.CancellationToken);
                                    OnCollectionChanged(sender, awaiter.EventArgs);
                                    await awaiter.WaitDeferralsAsync();
                                }
                            }
                        }
                        finally
                        {
                            deferral.Complete(null);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        var deferral = e.GetDeferral();

                        try
                        {
                            // Removed parts are reported from last to first, so the positions of
                            // earlier removed parts are not shifted by the parts already reported.
                            for (int i = e.OldItems!.Count - 1; i >= 0; i--)
                            {
                                if (e.OldItems[i] is not IDataCollection<T> collection)
                                {
                                    throw new Exception("Unexpected null data collection received in Remove notification of C1HierarchicalDataCollection.");
                                }

                                var collectionStartingIndex = InternalCollections.Take(e.OldStartingIndex).Sum(c => c.Count)
                                    + e.OldItems.Cast<IDataCollection<T>>().Take(i).Sum(c => c.Count);

                                // The handler is removed before the notice, so a change raised by
                                // the removed part during the awaited deferrals is not forwarded.
                                collection.CollectionChanged -= GetAndRemoveSavedDelegate(collection);

                                if (collection.Count > 0)
                                {
                                    var awaiter = NotifyCollectionChangedAsyncEventArgs.Create(
                                        NotifyCollectionChangedAction.Remove,
                                        new C1DelegateList<T>(collection),
                                        collectionStartingIndex,
                                        deferral.CancellationToken);
                                    OnCollectionChanged(sender, awaiter.EventArgs);
                                    await awaiter.WaitDeferralsAsync();
                                }
                            }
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
                            // A single Replace notice covers all old and new parts. It starts
                            // after the items of the parts that come before the replaced slot.
                            var collectionStartingIndex = InternalCollections.Take(e.OldStartingIndex).Sum(c => c.Count);

                            for (int i = 0; i < e.OldItems!.Count; i++)
                            {
                                if (e.OldItems[i] is not IDataCollection<T> collection)
                                {
                                    throw new Exception("Unexpected null data collection received in Replace notification of C1HierarchicalDataCollection.");
                                }

                                collection.CollectionChanged -= GetAndRemoveSavedDelegate(collection);
                            }

                            for (int i = 0; i < e.NewItems!.Count; i++)
                            {
                                if (e.NewItems[i] is not IDataCollection<T> collection)
                                {
                                    throw new Exception("Unexpected null data collection received in Replace notification of C1HierarchicalDataCollection.");
                                }

                                collection.CollectionChanged += CreateAndSaveDelegate(collection);
                            }

                            // The old items are read lazily from the removed parts joined end to
                            // end. Index 4 over old parts of 3 and 2 items gives item 1 of the
                            // second part; an index past the end or below zero throws.
                            var oldItems = new C1DelegateList<T>(() => e.OldItems.Cast<IDataCollection<T>>().Sum(c => c.Count), (index) =>
                            {
                                if (index < 0)
                                {
                                    throw new IndexOutOfRangeException();
                                }

                                var localIndex = index;

                                for (var i = 0; i < e.OldItems.Count; i++)
                                {
                                    var collection = (IDataCollection<T>)e.OldItems[i]!;

                                    if (localIndex < collection.Count)
                                    {
                                        return collection[localIndex];
                                    }

                                    localIndex -= collection.Count;
                                }

                                throw new IndexOutOfRangeException();
                            });

                            // This list is built the same way over the new parts, so the two lists
                            // can hold different numbers of items.
                            var newItems = new C1DelegateList<T>(() => e.NewItems.Cast<IDataCollection<T>>().Sum(c => c.Count), (index) =>
                            {
                                if (index < 0)
                                {
                                    throw new IndexOutOfRangeException();
                                }

                                var localIndex = index;

                                for (var i = 0; i < e.NewItems.Count; i++)
                                {
                                    var collection = (IDataCollection<T>)e.NewItems[i]!;

                                    if (localIndex < collection.Count)
                                    {
                                        return collection[localIndex];
                                    }

                                    localIndex -= collection.Count;
                                }

                                throw new IndexOutOfRangeException();
                            });

                            var awaiter = NotifyCollectionChangedAsyncEventArgs.Create(
                                NotifyCollectionChangedAction.Replace,
                                newItems,
                                oldItems,
                                collectionStartingIndex,
                                deferral.CancellationToken);
                            OnCollectionChanged(sender, awaiter.EventArgs);
                            await awaiter.WaitDeferralsAsync();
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
                            // This gives the flat position the moved parts had before the move.
                            // When moving forward, the parts before the old slot are unchanged.
                            // When moving back, it adds the items now in front of the new slot to
                            // those of the parts that have been pushed between the new slot and
                            // the old one.
                            var oldIndex = e.NewStartingIndex > e.OldStartingIndex 
                                ? InternalCollections.Take(e.OldStartingIndex).Sum(c => c.Count)
                                : InternalCollections.Take(e.NewStartingIndex).Sum(c => c.Count) + InternalCollections.Skip(e.NewStartingIndex + e.OldItems!.Count).Take(e.OldStartingIndex - e.NewStartingIndex).Sum(c => c.Count);
                            // This gives the flat position of the moved parts after the move: the
                            // sum of the items in the parts now in front of them.
                            var newIndex = InternalCollections.Take(e.NewStartingIndex).Sum(c => c.Count);

                            // This is the number of items in the moved parts, read from their new
                            // place in the list.
                            var count = InternalCollections.Skip(e.NewStartingIndex).Take(e.OldItems!.Count).Sum(c => c.Count);

                            var awaiter = NotifyCollectionChangedAsyncEventArgs.Create(
                                NotifyCollectionChangedAction.Move,
                                new C1DelegateList<T>(count, (index) => this[newIndex + index]),
                                newIndex,
                                oldIndex,
                                deferral.CancellationToken);
                            OnCollectionChanged(sender, awaiter.EventArgs);
                            await awaiter.WaitDeferralsAsync();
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
                            // This subscribes to every part present after the reset. The old
                            // handlers were removed in OnCollectionsChanging.
                            foreach (var collection in InternalCollections)
                            {
                                collection.CollectionChanged += CreateAndSaveDelegate(collection);
                            }

                            var awaiter = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset, deferral.CancellationToken);
                            OnCollectionChanged(sender, awaiter.EventArgs);
                            await awaiter.WaitDeferralsAsync();
                        }

                        catch (Exception exception)
                        {
                            deferral!.Complete(exception);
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
        /// Forwards a change inside one part as a change of this flat list, with the part's
        /// positions shifted by the number of items in the parts before it. This is async void
        /// because it is used as an event handler, so the cached count is cleared before anything
        /// is awaited.
        /// </summary>
        private async void OnInternalCollectionChanged(IDataCollection<T> collection, object? sender, NotifyCollectionChangedEventArgs e)
        {
            InvalidateCount();

            // While SortAsync runs, part changes are not forwarded one by one; a single Reset is
            // raised once every part has sorted. The count is still cleared above, so it stays
            // correct during the sort.
            if (SuppressNotifications)
            {
                return;
            }

            var collectionStartingIndex = 0;

            // A Reset carries no positions, so the walk over the preceding parts is skipped.
            if (e.Action != NotifyCollectionChangedAction.Reset)
            {
                collectionStartingIndex = GetCollectionStartingIndex(collection);
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            var awaiter = NotifyCollectionChangedAsyncEventArgs.Create(
                                NotifyCollectionChangedAction.Add,
                                e.NewItems!,
                                e.NewStartingIndex + collectionStartingIndex,
                                deferral.CancellationToken);
                            OnCollectionChanged(sender, awaiter.EventArgs);
                            await awaiter.WaitDeferralsAsync();
                        }
                        finally
                        {
                            deferral.Complete(null);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            var awaiter = NotifyCollectionChangedAsyncEventArgs.Create(
                                NotifyCollectionChangedAction.Remove,
                                e.OldItems!,
                                e.OldStartingIndex + collectionStartingIndex,
                                deferral.CancellationToken);
                            OnCollectionChanged(sender, awaiter.EventArgs);
                            await awaiter.WaitDeferralsAsync();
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
                            // OldStartingIndex can be -1 when the part does not report a position;
                            // Math.Max keeps the shifted index from landing inside the previous
                            // part.
                            var awaiter = NotifyCollectionChangedAsyncEventArgs.Create(
                                NotifyCollectionChangedAction.Replace,
                                e.NewItems!,
                                e.OldItems!,
                                Math.Max(0, e.OldStartingIndex) + collectionStartingIndex,
                                deferral.CancellationToken);
                            OnCollectionChanged(sender, awaiter.EventArgs);
                            await awaiter.WaitDeferralsAsync();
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
                            // Both positions get the same shift because a move inside one part
                            // never crosses into another part.
                            var awaiter = NotifyCollectionChangedAsyncEventArgs.Create(
                                NotifyCollectionChangedAction.Move,
                                e.OldItems!,
                                e.NewStartingIndex + collectionStartingIndex,
                                e.OldStartingIndex + collectionStartingIndex,
                                deferral.CancellationToken);
                            OnCollectionChanged(sender, awaiter.EventArgs);
                            await awaiter.WaitDeferralsAsync();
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
                            var awaiter = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset, deferral.CancellationToken);
                            OnCollectionChanged(sender, awaiter.EventArgs);
                            await awaiter.WaitDeferralsAsync();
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
        /// Finds the part by reference equality and sums the counts of the parts before it. For
        /// example, with parts of 3, 0 and 5 items, the third part starts at 3. If the part is not
        /// in the list, the result is the total count.
        /// </summary>
        private int GetCollectionStartingIndex(IDataCollection<T> c)
        {
            var startingIndex = 0;

            for (int i = 0; i < InternalCollections.Count; i++)
            {
                var collection = InternalCollections[i];

                if (collection == c)
                {
                    break;
                }

                startingIndex += collection.Count;
            }

            return startingIndex;
        }

        /// <summary>
        /// Keeps one handler per part, so the exact delegate that was subscribed can be
        /// unsubscribed later; a new lambda would not match. If a part appears twice in the list,
        /// the second save overwrites the first.
        /// </summary>
        private Dictionary<IDataCollection<T>, NotifyCollectionChangedEventHandler> _eventHandlers = new ();

        private NotifyCollectionChangedEventHandler CreateAndSaveDelegate(IDataCollection<T> collection)
        {
            NotifyCollectionChangedEventHandler changeHandler = (object? sender, NotifyCollectionChangedEventArgs e) => OnInternalCollectionChanged(collection, sender, e);
            _eventHandlers[collection] = changeHandler;
            return changeHandler;
        }

        /// <summary>
        /// The Dictionary indexer throws KeyNotFoundException when no handler was saved for the
        /// part, so every detach must follow an attach for that part.
        /// </summary>
        private NotifyCollectionChangedEventHandler GetAndRemoveSavedDelegate(IDataCollection<T> collection)
        {
            var changeHandler = _eventHandlers[collection];
            _eventHandlers.Remove(collection);
            return changeHandler;
        }
        #endregion

        #region ** IDispose

        /// <summary>
        /// Gets a value indicating whether the instance is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Releases allocated resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and, optionally, managed resources.
        /// </summary>
        /// <param name="disposing">
        /// A value indicating whether to release managed resources or not.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing.
            if (IsDisposed) return;

            if (disposing)
            {
                // The handlers are detached before the cache is disposed, so no part forwards into
                // a disposed instance.
                DettachInternalCollections();

                _collections?.Dispose();
                _collections = null;
            }

            IsDisposed = true;
        }

        #endregion
    }

}
