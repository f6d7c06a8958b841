/*
 * Keeps a view over a source collection whose items are reordered by one or more property paths.
 * SortAsync compiles a key selector for each path, then swaps in a list sorted on a background
 * task and raises Reset, Count and SortChanged. After that, OnSourceCollectionChanged applies each
 * source change to the sorted list in place and raises matching Add, Remove or Replace events. One
 * semaphore makes sort refreshes and change handling take turns, and the stored sort descriptions
 * and selectors always stay a matched pair.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using C1.Core;

namespace C1.CollectionView
{
    internal class C1CollectionViewWithSorting<T> : C1CollectionViewWithSource<T>, ISupportSorting where T : class
    {
        /// <summary>
        /// Count of one, so only one SortAsync refresh or source-change handler touches
        /// InternalList at a time; a change that arrives mid-sort waits and is then applied to the
        /// newly sorted list.
        /// </summary>
        private SemaphoreSlim _refreshSemaphore = new SemaphoreSlim(1, 1);
        private SortDescription[] _sortDescriptions = new SortDescription[0];
        /// <summary>
        /// Holds one compiled key selector per entry of _sortDescriptions, at the same index.
        /// </summary>
        private Func<T, object>[] _sortSelectors = new Func<T, object>[0];

        //--------------------------------------------------------------------------
        #region ** constructor

        public C1CollectionViewWithSorting()
        {
        }

        public C1CollectionViewWithSorting(IEnumerable<T> source)
            : base(source)
        {
        }

        #endregion ** constructor

        //--------------------------------------------------------------------------

        #region ** options

        // Gets or sets a value indicating whether to use multiple CPUs in parallel to sort a collection view.
        public bool UseCPUsInParallel { get; set; }

        #endregion ** options

        //--------------------------------------------------------------------------

        #region ** properties

        protected List<T> InternalList
        {
            // The "as" cast yields the sorted List<T> that RefreshAsync builds; if the view is
            // passing Source straight through and Source is not a List<T>, this is null.
            get { return base.InternalList as List<T>; }
        }

        #endregion ** properties

        //--------------------------------------------------------------------------

        #region ** sorting

        // Gets a readonly list describes sorting states of the collection view.
        public IReadOnlyList<SortDescription> SortDescriptions { get { return _sortDescriptions; } }

        // Update the collection by sort descriptions asynchronously.
        public async Task SortAsync(params SortDescription[] sortDescriptions)
        {
            // A caller can pass null explicitly for a params array, so it is turned into "no
            // sorting" here.
            sortDescriptions = sortDescriptions ?? new SortDescription[0];
            // Selectors are compiled before the semaphore is taken, so a path that is not
            // IComparable throws without blocking other updates or changing the view.
            Func<T, object>[] sortSelectors = BuildSortSelectors(sortDescriptions);
            await _refreshSemaphore.WaitAsync();
            try
            {
                await RefreshAsync(sortDescriptions, sortSelectors);
            }
            finally
            {
                _refreshSemaphore.Release();
            }
        }

        // Notify that the sort state of the collection view has changed.
        public event EventHandler SortChanged;

        // Build sort selectors for different sort path.
        private Func<T, object>[] BuildSortSelectors(SortDescription[] sortDescriptions)
        {
            Type itemType = GetItemType();
            var pe = Expression.Parameter(typeof(object), "dataItem");
            // The parameter is typed object and cast to the runtime item type from GetItemType, so
            // property paths resolve against the actual item type.
            UnaryExpression expr = Expression.Convert(pe, itemType);
            var selectors = new List<Func<T, object>>();
            foreach (var sortDescription in sortDescriptions)
            {
                var body = expr.GetPropertyPathExpression(sortDescription.SortPath);
                // Nullable types are unwrapped first, so an int? path passes because int
                // implements IComparable.
                if (!body.Type.GetNonNullableType().GetTypeInfo().ImplementedInterfaces.Contains(typeof(IComparable)))
                {
                    throw new Exception(string.Format("The expression '{0}' is not IComparable", sortDescription.SortPath));
                }
                // Converting the key to IComparable boxes value-type keys, so every selector
                // returns object.
                Func<object, object> selector = Expression.Lambda<Func<object, object>>(Expression.Convert(body, typeof(IComparable)), pe).Compile();
                // The cast works through delegate contravariance, which the class constraint on T
                // allows.
                selectors.Add((Func<T, object>)selector);
            }

            return selectors.ToArray();
        }

        // Update the collection by sort descriptions.
        private async Task RefreshAsync(SortDescription[] sortDescriptions, Func<T, object>[] sortSelectors)
        {
            IsUpdating = true;
            try
            {
                if (!IsNullOrEmpty(sortDescriptions))
                {
                    // The source is copied on the calling thread, so the background sort never
                    // enumerates Source itself.
                    List<T> snapshot = Source.ToList();
                    List<T> list = await Task.Run(() =>
                    {
                        IEnumerable<T> orderableCollection = snapshot;
                        // Sorts by the last description first and by the first description last.
                        // Each OrderBy pass is stable, so earlier keys win and later keys break
                        // ties. For example, with [Name asc, Age desc], the list is sorted by Age
                        // descending and then by Name, so people with the same Name stay in
                        // descending Age order.
                        for (int index = sortDescriptions.Length - 1; index >= 0; index--)
                        {
                            var sortDescription = sortDescriptions[index];
                            var sortSelector = sortSelectors[index];
                            if (sortDescription.Direction == SortDirection.Ascending)
                            {
                                orderableCollection = this.UseCPUsInParallel ? orderableCollection.ToListSortedInParallel(sortSelector, descending: false) : orderableCollection.OrderBy(sortSelector).ToList();
                            }
                            else // sortDescription.Direction == SortDirection.Descending
                            {
                                orderableCollection = this.UseCPUsInParallel ? orderableCollection.ToListSortedInParallel(sortSelector, descending: true) : orderableCollection.OrderByDescending(sortSelector).ToList();
                            }
                        }
                        return orderableCollection.ToList();
                    });
                    // The view's list is replaced only after the sort finishes, so readers see the
                    // old order until then.
                    base.InternalList = list;
                }
                else
                {
                    //get base order
                    base.InternalList = Source;
                }

                this._sortDescriptions = sortDescriptions ?? new SortDescription[0];
                // Stored together so that a later source Reset can re-sort with the same selectors
                // without compiling them again.
                this._sortSelectors = sortSelectors;

                // Reset is raised because any number of positions may have changed; the base class
                // then clamps CurrentPosition to the new Count.
                this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                this.OnPropertyChanged("Count");
                this.OnSortChanged();
            }
            finally
            {
                IsUpdating = false;
            }
        }

        // Event handler for Source's CollectionChanged event and fire event to CollectionChanged.
        protected async override void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A reference comparison: when the view is the source itself, the source's indices are
            // already correct and the event passes through.
            if (base.InternalList == Source)
            {
                this.OnCollectionChanged(e);
            }
            else
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        await _refreshSemaphore.WaitAsync();
                        try
                        {
                            // Only the first new item is handled.
                            T addedItem = (T)e.NewItems[0];
                            int insertPosition = e.NewStartingIndex;
                            // With no sort descriptions, the source's own index is used as the
                            // insert position.
                            if (!IsNullOrEmpty(_sortDescriptions))
                            {
                                // The item goes in front of the first existing item that ranks at
                                // or after it in sort order. If no item matches, the item goes at
                                // the end.
                                insertPosition = FindSortedPosition(addedItem);
                            }
                            InternalList.Insert(insertPosition, addedItem);
                            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, addedItem, insertPosition));
                            this.OnPropertyChanged("Count");
                        }
                        finally
                        {
                            _refreshSemaphore.Release();
                        }
                        break;
                    case NotifyCollectionChangedAction.Move:
                        {
                            await _refreshSemaphore.WaitAsync();
                            try
                            {
                                // When sorted, an item's place depends on its keys, not on where
                                // it sits in the source, so a Move changes nothing and raises no
                                // event.
                                if (IsNullOrEmpty(_sortDescriptions))
                                {
                                    this.InternalList.RemoveAt(e.OldStartingIndex);
                                    this.InternalList.Insert(e.NewStartingIndex, e.NewItems[0] as T);
                                    this.OnCollectionChanged(e);
                                }
                            }
                            finally
                            {
                                _refreshSemaphore.Release();
                            }
                            break;
                        }
                    case NotifyCollectionChangedAction.Remove:
                        await _refreshSemaphore.WaitAsync();
                        try
                        {
                            T removedItem = (T)e.OldItems[0];
                            // The item's index in the sorted view differs from its source index,
                            // so it is looked up. An item not found raises nothing.
                            int removePosition = InternalList.IndexOf(removedItem);
                            if (removePosition >= 0)
                            {
                                InternalList.RemoveAt(removePosition);
                                this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedItem, removePosition));
                                this.OnPropertyChanged("Count");
                            }
                        }
                        finally
                        {
                            _refreshSemaphore.Release();
                        }
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        await _refreshSemaphore.WaitAsync();
                        try
                        {
                            T replacedItem = (T)e.OldItems[0];
                            T replacementItem = (T)e.NewItems[0];
                            int currIndex = InternalList.IndexOf(replacedItem);
                            if (currIndex >= 0)
                            {
                                // The old item is removed first, so it cannot affect the position
                                // search below.
                                InternalList.RemoveAt(currIndex);
                            }
                            int newIndex = -1;
                            if (!IsNullOrEmpty(_sortDescriptions))
                            {
                                //apply sorting to get correct index
                                newIndex = FindSortedPosition(replacementItem);
                            }
                            else
                            {
                                int prevIndex = e.NewStartingIndex;
                                //try find new index keeping original index sequence
                                for (var index = 0; index < InternalList.Count; index++)
                                {
                                    var item = InternalList[index];
                                    if (Source.IndexOf<T>(item) > prevIndex)
                                    {
                                        newIndex = index;
                                        break;
                                    }
                                }
                            }
                            // No later item was found, so the item goes at the end.
                            if (newIndex < 0) newIndex = InternalList.Count;

                            // An unchanged position is reported as one Replace; otherwise a Remove
                            // and then an Add are raised at their own indices.
                            if (currIndex >= 0 && newIndex >= 0 && currIndex == newIndex)
                            {
                                InternalList.Insert(newIndex, replacementItem);
                                this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, replacementItem, replacedItem, newIndex));
                            }
                            else
                            {
                                if (currIndex >= 0)
                                {
                                    this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, replacedItem, currIndex));
                                }
                                if (newIndex >= 0)
                                {
                                    InternalList.Insert(newIndex, replacementItem);
                                    this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, replacementItem, newIndex));
                                }
                            }
                        }
                        finally
                        {
                            _refreshSemaphore.Release();
                        }
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        await _refreshSemaphore.WaitAsync();
                        try
                        {
                            // Re-sorts the whole new source content with the stored descriptions;
                            // RefreshAsync does not take the semaphore, so holding it here does
                            // not deadlock.
                            await RefreshAsync(_sortDescriptions, _sortSelectors);
                        }
                        finally
                        {
                            _refreshSemaphore.Release();
                        }
                        break;
                }
            }
        }

        // Check any array is null or empty.
        private bool IsNullOrEmpty(object[] array)
        {
            // SortDescription arrays are passed here as object[] through array covariance.
            return (array == null || array.Length == 0);
        }

        // Index of the first item that ranks at or after 'item', else the end of the list.
        private int FindSortedPosition(T item)
        {
            // Linear scan, so each sorted insert costs O(n) comparisons. Example, ascending by Age
            // with view ages [20,30,30,40]: adding 30 returns 1, which puts it ahead of the
            // existing 30s, because equal items count as ranking at or after.
            for (var index = 0; index < InternalList.Count; index++)
            {
                if (RanksAtOrAfter(InternalList[index], item))
                    return index;
            }
            return InternalList.Count;
        }

        // Check whether item ranks at or after other; the first sort path that differs decides.
        private bool RanksAtOrAfter(T item, T other)
        {
            foreach (var sd in _sortDescriptions)
            {
                // Comparer<object>.Default uses the first value's IComparable and treats null as
                // lower than any other value.
                var result = Comparer<object>.Default.Compare(item.GetPropertyValue<IComparable>(sd.SortPath), other.GetPropertyValue<IComparable>(sd.SortPath));
                if (result != 0)
                {
                    // For descending order the sign is flipped: with item 10 and other 20, the
                    // result is negative, so 10 ranks after 20.
                    return sd.Direction == SortDirection.Ascending ? result > 0 : result < 0;
                }
            }
            // Items that are equal on every path count as ranking at or after, which makes
            // FindSortedPosition stop at the first equal item.
            return true;
        }

        // Raise 'SortChanged'.
        private void OnSortChanged()
        {
            if (SortChanged != null)
            {
                SortChanged(this, new EventArgs());
            }
        }

        #endregion ** sorting
    }
}
