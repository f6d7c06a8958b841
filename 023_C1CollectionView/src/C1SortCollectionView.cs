using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using C1.CollectionView;
using C1.Core;

namespace C1.CollectionView
{
    /// <summary>
    /// Provides a collection view which represents another <see cref="IEnumerable{T}"/> collection object, 
    /// but also wraps an internal list object, typically constructed as a new <see cref="List{T}"/> instance, 
    /// and by default forwards collection changes occurring on the source object to the wrapped object.
    /// </summary>
    /// <typeparam name="T">The type of element in the collection.</typeparam>
    public class C1SortCollectionView<T> : C1WrapCollectionView<T>
        where T : class
    {
        /// <summary>
        /// This semaphore slim protects all sortings and the refreshes at the time of the change source collection.
        /// </summary>
        private SemaphoreSlim _refreshSemaphore = new SemaphoreSlim(1, 1);

        private SortDescription[] _sortDescriptions = new SortDescription[0];
        private Func<T, object>[] _sortSelectors = new Func<T, object>[0];

        /// <summary>
        /// Initializes a new instance of the <see cref="C1SortCollectionView{T}"/> class.
        /// </summary>
        /// <param name="source">The source collection.</param>
        public C1SortCollectionView(IEnumerable<T> source) : base(source) { }

        /// <summary>
        /// Gets or sets a boolean value indicating whether to use parallel processing of data in every CPU cores.
        /// </summary>
        public bool UseCPUsInParallel { get; set; }

        /// <summary>
        /// Gets the internal list as a <see cref="List{T}"/>.
        /// </summary>
        protected new List<T> InternalList
        {
            get { return base.InternalList as List<T>; }
        }

        /// <summary>
        /// Overridden. Always returns true.
        /// </summary>
        /// <returns>True, since the collection supports sorting.</returns>
        public override bool CanSort(params SortDescription[] sortDescriptions)
        {
            return true;
        }

        /// <summary>
        /// Overridden. Gets a array of sort descriptions.
        /// </summary>
        public override IReadOnlyList<SortDescription> SortDescriptions { get { return _sortDescriptions; } }
        /// <summary>
        /// Sorts the view asynchronously.
        /// </summary>
        /// <param name="sortDescriptions">The sort descriptions to apply.</param>
        public override async Task SortAsync(params SortDescription[] sortDescriptions)
        {
            sortDescriptions = sortDescriptions ?? new SortDescription[0];
            // Selectors are built before the semaphore is taken. An invalid sort path throws here,
            // and the current sort state is left untouched.
            var sortSelectors = BuildSortSelectors(sortDescriptions);
            await RefreshAsync(sortDescriptions, sortSelectors);
        }

        /// <summary>
        /// Builds an array of functions to sort items of collection.
        /// </summary>
        private Func<T, object>[] BuildSortSelectors(SortDescription[] sortDescriptions)
        {
            var itemType = GetItemType();
            var itemParameter = Expression.Parameter(typeof(object), "dataItem");
            var convertedParameter = Expression.Convert(itemParameter, itemType);

            var sortSelectors = new List<Func<T, object>>();
            foreach (var sortDescription in sortDescriptions)
            {
                // A property path whose final type, after unwrapping Nullable, does not implement
                // IComparable is rejected. This means Comparer<object>.Default in CompareItems can
                // compare the values.
                Expression body = convertedParameter.GetPropertyPathExpression(sortDescription.SortPath);
                if (!body.Type.GetNonNullableType().GetTypeInfo().ImplementedInterfaces.Contains(typeof(IComparable)))
                {
                    throw new Exception(string.Format("The expression '{0}' is not IComparable", sortDescription.SortPath));
                }
                // The key is boxed as IComparable, so that one Func<T, object> shape works for any
                // property type.
                var convertedExpression = Expression.Lambda<Func<object, object>>(Expression.Convert(body, typeof(IComparable)), itemParameter);
                var sortSelector = convertedExpression.Compile();
                sortSelectors.Add(sortSelector);
            }
            return sortSelectors.ToArray();
        }

        /// <summary>
        /// Refreshes internal list.
        /// </summary>
        private async Task RefreshAsync(SortDescription[] sortDescriptions, Func<T, object>[] sortSelectors)
        {
            // Only one sort or refresh runs at a time. A second SortAsync call waits until the
            // earlier one has finished publishing its list.
            await _refreshSemaphore.WaitAsync();
            try
            {
                try
                {
                    IsUpdating = true;

                    if (!IsNullOrEmpty(sortDescriptions))
                    {
                        base.InternalList = await Task.Run(() =>
                        {
                            IEnumerable<T> orderedEnumerable = Source;
                            // Keys are applied from last to first, and each pass relies on OrderBy
                            // being a stable sort, so the first description becomes the primary key.
                            // For keys (Name asc, Age desc), the list is first ordered by Age
                            // descending and then by Name, and rows with equal names keep their Age
                            // order.
                            for (int i = sortDescriptions.Length - 1; i >= 0; i--)
                            {
                                var sortDescription = sortDescriptions[i];
                                var sortSelector = sortSelectors[i];
                                switch (sortDescription.Direction)
                                {
                                    case SortDirection.Ascending:
                                        // ToList after every pass materializes the order before the
                                        // next key is applied. PLINQ OrderBy is not stable, so the
                                        // parallel pass breaks ties by position, and materializing
                                        // keeps it from being merged into a single query with the next
                                        // one.
                                        orderedEnumerable = UseCPUsInParallel ? orderedEnumerable.ToListSortedInParallel(sortSelector, descending: false) : orderedEnumerable.OrderBy(sortSelector).ToList();
                                        break;
                                    default:
                                        orderedEnumerable = UseCPUsInParallel ? orderedEnumerable.ToListSortedInParallel(sortSelector, descending: true) : orderedEnumerable.OrderByDescending(sortSelector).ToList();
                                        break;
                                }
                            }
                            return orderedEnumerable.ToList();
                        });
                    }
                    else
                    {
                        base.InternalList = Source;
                    }

                    // The descriptions and selectors are stored together and only after the new list
                    // has been built, so CompareItems always pairs index i of both arrays.
                    _sortDescriptions = sortDescriptions ?? new SortDescription[0];
                    _sortSelectors = sortSelectors;

                    // The Reset notification is raised only after the new list is in place. Waiting on
                    // its deferrals holds back the Count and sort notifications until listeners have
                    // finished handling it.
                    var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(
                        NotifyCollectionChangedAction.Reset
                    );
                    OnCollectionChanged(deferrals.EventArgs);
                    await deferrals.WaitDeferralsAsync();

                    OnPropertyChanged("Count");
                    OnSortChanged();
                }
                finally
                {
                    // IsUpdating is cleared even when sorting or a listener throws.
                    IsUpdating = false;
                }
            }
            finally
            {
                _refreshSemaphore.Release();
            }
        }

        /// <summary>
        /// Performs operation changing a source collection.
        /// </summary>
        protected override async void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // When there is no sort, the internal list is Source itself. Source events are then
            // forwarded unchanged, because their indexes already match the view.
            if (base.InternalList == Source)
            {
                OnCollectionChanged(e);
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        // Holding the source deferral keeps the sender waiting until every
                        // per-item notification raised below has finished. It is completed in the
                        // finally block so that an exception cannot leave it open.
                        var deferral = e.GetDeferral();
                        try
                        {
                            for (int index = 0; index < e.NewItems.Count; index++)
                            {
                                var itemToAdd = (T)e.NewItems[index];
                                // If no element compares greater than or equal to the new item, it
                                // is appended at the end.
                                var insertIndex = InternalList.Count;
                                for (int i = 0; i < InternalList.Count; i++)
                                {
                                    var currentItem = InternalList[i];
                                    // The item goes in front of the first element that compares
                                    // greater than or equal to it. With no sort keys, CompareItems
                                    // returns 0, so each new item is inserted at position 0.
                                    if (CompareItems(currentItem, itemToAdd) >= 0)
                                    {
                                        insertIndex = i;
                                        break;
                                    }
                                }
                                InternalList.Insert(insertIndex, itemToAdd);
                                var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(
                                    NotifyCollectionChangedAction.Add,
                                    itemToAdd, insertIndex
                                );
                                OnCollectionChanged(deferrals.EventArgs);
                                // Each item is inserted and announced before the next one is
                                // placed. Listeners therefore always see indexes that match the
                                // list at that moment.
                                await deferrals.WaitDeferralsAsync();
                                OnPropertyChanged("Count");
                            }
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
                            for (int i = 0; i < e.OldItems.Count; i++)
                            {
                                var itemToRemove = (T)e.OldItems[i];
                                // Removal is done by item, not by e.OldStartingIndex, because
                                // positions in the sorted copy differ from positions in Source. An
                                // item that is not found is ignored.
                                var removeIndex = InternalList.IndexOf(itemToRemove);
                                if (removeIndex >= 0)
                                {
                                    InternalList.RemoveAt(removeIndex);
                                    var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(
                                        NotifyCollectionChangedAction.Remove,
                                        itemToRemove, removeIndex
                                    );
                                    OnCollectionChanged(deferrals.EventArgs);
                                    await deferrals.WaitDeferralsAsync();
                                    OnPropertyChanged("Count");
                                }
                            }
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
                            for (int i = 0; i < e.OldItems.Count; i++)
                            {
                                var replacedItem = (T)e.OldItems[i];
                                var replacementItem = (T)e.NewItems[i];
                                int replacedIndex = InternalList.IndexOf(replacedItem);
                                int replacementIndex = 0;
                                for (int index = 0; index < InternalList.Count; index++)
                                {
                                    // The slot being replaced is skipped, so replacementIndex
                                    // counts only the other items. It is therefore a valid index
                                    // into the list after the old item is removed.
                                    if (index != replacedIndex)
                                    {
                                        var currentItem = InternalList[index];
                                        var replacementCompare = CompareItems(replacementItem, currentItem);
                                        // A tie on every sort key is broken by position in Source.
                                        // The replacement stays ahead of equal items that come
                                        // after the replaced slot in Source, which matches the
                                        // order a full re-sort would give.
                                        if (replacementCompare < 0 || (replacementCompare == 0 && Source.IndexOf(currentItem) > e.OldStartingIndex))
                                            break;
                                        replacementIndex++;
                                    }
                                }

                                if (replacedIndex >= 0)
                                {
                                    InternalList[replacedIndex] = replacementItem;

                                    var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(
                                        NotifyCollectionChangedAction.Replace,
                                        replacementItem,
                                        replacedItem, replacedIndex
                                    );
                                    OnCollectionChanged(deferrals.EventArgs);
                                    await deferrals.WaitDeferralsAsync();
                                }

                                // Replacing in place and then moving keeps the list sorted.
                                // Listeners see a Replace at the old position followed by a Move
                                // to the sorted position. If the old item is not in the list,
                                // replacedIndex is -1 and neither step runs.
                                if (replacedIndex >= 0 && replacementIndex >= 0 && replacedIndex != replacementIndex)
                                {
                                    // RemoveAt runs before Insert, and replacementIndex was
                                    // counted without the replaced slot, so inserting there lands
                                    // the item in sorted order.
                                    InternalList.RemoveAt(replacedIndex);
                                    InternalList.Insert(replacementIndex, replacementItem);

                                    var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(
                                        NotifyCollectionChangedAction.Move,
                                        replacementItem,
                                        replacementIndex, replacedIndex
                                    );
                                    OnCollectionChanged(deferrals.EventArgs);
                                    await deferrals.WaitDeferralsAsync();
                                }
                            }
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            // A Reset re-sorts Source using the current keys. With no keys, the
                            // view goes back to sharing Source.
                            await RefreshAsync(_sortDescriptions, _sortSelectors);
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                    }
                    break;
            }
        }

        private int CompareItems(T item1, T item2)
        {
            for (int i = 0; i < _sortDescriptions.Length; i++)
            {
                var sortSelector = _sortSelectors[i];
                var value1 = sortSelector.Invoke(item1);
                var value2 = sortSelector.Invoke(item2);
                // Comparer<object>.Default uses the values' IComparable implementation and places
                // null before non-null values.
                var rawResult = Comparer<object>.Default.Compare(value1, value2);
                if (rawResult != 0)
                {
                    var closure = _sortDescriptions[i];
                    // A direction that is neither Ascending nor Descending adds no return here, so
                    // the next key decides the order.
                    switch (closure.Direction)
                    {
                        case SortDirection.Ascending:
                            return rawResult;
                        case SortDirection.Descending:
                            return -rawResult;
                    }
                }
            }
            // Items that are equal on every key, or compared when there are no keys, return 0.
            return 0;
        }

        private bool IsNullOrEmpty(object[] array)
        {
            return (array == null || array.Length == 0);
        }

        /// <summary>
        /// Inserts an item at the specified index asynchronously.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="addedItem">The object to insert.</param>
        public override async Task<int> InsertAsync(int index, object addedItem)
        {
            if (base.InternalList == Source)
            {
                return await base.InsertAsync(index, addedItem);
            }
            await base.InsertAsync(index, addedItem);
            // In the sorted case the requested index applies to Source. The item then lands
            // wherever the sort places it, so its real position in the view is looked up and
            // returned.
            return IReadOnlyListEx.IndexOf(InternalList, addedItem);
        }

        /// <summary>
        /// Removes the item at the specified index asynchronously.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        public override Task RemoveAsync(int index)
        {
            if (base.InternalList == Source)
            {
                return base.RemoveAsync(index);
            }

            // The index given is a position in the view. It is mapped to the same item's position
            // in Source before the edit is passed on.
            var item = InternalList[index];
            var sourceIndex = Source.IndexOf(item);

            return base.RemoveAsync(sourceIndex);
        }

        /// <summary>
        /// Replaces an item at the specified index asynchronously.
        /// </summary>
        /// <param name="index">The zero-based index of the item to replace.</param>
        /// <param name="item">The new value for the item at the specified index.</param>
        public override Task ReplaceAsync(int index, object item)
        {
            if (base.InternalList == Source)
            {
                return base.ReplaceAsync(index, item);
            }

            var internalItem = InternalList[index];
            var sourceIndex = Source.IndexOf(internalItem);

            return base.ReplaceAsync(sourceIndex, item);
        }

        /// <summary>
        /// Gets a boolean value indicating whether the items in the collection can be moved.
        /// </summary>
        /// <param name="fromIndex">An index on which the item is located now.</param>
        /// <param name="toIndex">An index on which the item must be moved.</param>
        /// <returns>True if the collection supports moving of items, otherwise False.</returns>
        public override bool CanMove(int fromIndex, int toIndex)
        {
            // Moving is allowed only when the view is unsorted, because in a sorted view the sort
            // keys decide each item's position.
            return base.InternalList == Source ? base.CanMove(fromIndex, toIndex) : false;
        }

        /// <summary>
        /// Moves the item at the specified index to a new location asynchronously.
        /// </summary>
        /// <param name="fromIndex">The zero-based index which specifies the location of the item to move.</param>
        /// <param name="toIndex">The zero-based index which specifies the new location of the item.</param>
        public override Task MoveAsync(int fromIndex, int toIndex)
        {
            if (base.InternalList == Source)
            {
                return base.MoveAsync(fromIndex, toIndex);
            }
            throw new InvalidOperationException("The items in the collection can not be moved because it is sorted.");
        }
    }
}
