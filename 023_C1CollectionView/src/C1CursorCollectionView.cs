/*
 * Loads items page by page through the abstract GetPageAsync and appends them to the inherited
 * list, carrying a continuation token of type K from one page to the next. A single-slot semaphore
 * keeps load-more and refresh from running GetPageAsync at the same time. Sorting and filtering
 * refetch from the first page with the new settings, and only then store them and raise their
 * change events. Edits call overridable hooks, then update the local list and raise a
 * collection-changed event whose deferrals are awaited.
 */
using C1.Core;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace C1.CollectionView
{
    public abstract class C1CursorCollectionView<T, K> : C1CollectionViewBase<T>, ISupportIncrementalLoading, ISupportRefreshing, ISupportSorting, ISupportFiltering, ISupportEditing where T : class
    {
        private bool _hasMoreItems = true;
        private K _nextPageToken;

        /// <summary>
        /// Initial count 1, so at most one load-more or refresh holds it at a time; each path
        /// releases it in a finally block.
        /// </summary>
        private SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Returns the next page's token and this page's records. Load-more passes Count and the
        /// stored token; refresh passes 0 and default(K).
        /// </summary>
        protected abstract Task<Tuple<K, IReadOnlyList<T>>> GetPageAsync(
            int startingIndex,
            K pageToken,
            int? count = null,
            IReadOnlyList<SortDescription> sortDescriptions = null,
            FilterExpression filterExpression = null,
            CancellationToken cancellationToken = default);

        protected List<T> InternalList => (List<T>)base.InternalList;

        #region ISupportIncrementalLoading

        public virtual bool HasMoreItems => _hasMoreItems;

        public async Task LoadMoreItemsAsync(int? count = null, CancellationToken cancellationToken = default)
        {
            try
            {
                // The wait is started but not awaited. If the task has already completed, the
                // semaphore was free and a page is fetched. Otherwise the call waits for the
                // current holder to finish and returns without fetching, so overlapping calls
                // collapse into one page request.
                var t = _semaphore.WaitAsync();
                if (t.Status == TaskStatus.RanToCompletion)
                {
                    var page = await GetPageAsync(Count, _nextPageToken, count, SortDescriptions, FilterExpression, cancellationToken);
                    _nextPageToken = page.Item1;
                    var records = page.Item2?.ToList() ?? new List<T>();
                    // Paging ends on an empty page or on a token equal to default(K). For K of
                    // string, a page of 20 records with a null token leaves HasMoreItems false.
                    _hasMoreItems = records.Count > 0 && !EqualityComparer<K>.Default.Equals(_nextPageToken, default);
                    // Captured before AddRange so the Add event reports where the new records
                    // begin: with Count at 40, the event gives index 40 for the 20 added records.
                    var startIndex = Count;

                    if (records.Count > 0)
                    {
                        InternalList.AddRange(records);
                        var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, records, startIndex);
                        OnCollectionChanged(deferrals.EventArgs);
                        // Deferrals are awaited while the semaphore is still held, so the next
                        // load or refresh waits for the handlers.
                        await deferrals.WaitDeferralsAsync();
                    }
                }
                else
                {
                    await t;
                }
            }
            finally
            {
                _semaphore.Release();
            }
        }
        #endregion

        #region ISupportRefreshing

        public bool CanRefresh() => true;

        public Task RefreshAsync(CancellationToken cancellationToken = default) => RefreshAsync(null, SortDescriptions, FilterExpression, cancellationToken);

        /// <summary>
        /// Shared by the public refresh, SortAsync and FilterAsync; the latter two pass their new
        /// settings here before storing them. It always fetches from index 0 with a default token,
        /// replaces the whole list and raises Reset.
        /// </summary>
        async Task RefreshAsync(int? count = null, IReadOnlyList<SortDescription> sortDescriptions = null, FilterExpression filterExpression = null, CancellationToken cancellationToken = default)
        {
            try
            {
                await _semaphore.WaitAsync();
                var page = await GetPageAsync(0, default, count, sortDescriptions, filterExpression, cancellationToken);
                _nextPageToken = page.Item1;
                var records = page.Item2?.ToList() ?? new List<T>();
                _hasMoreItems = records.Count > 0 && !EqualityComparer<K>.Default.Equals(_nextPageToken, default);
                // Cleared only after GetPageAsync returns, so a fetch that throws leaves the
                // loaded items in place.
                InternalList.Clear();
                InternalList.AddRange(records);

                var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset);
                OnCollectionChanged(deferrals.EventArgs);
                await deferrals.WaitDeferralsAsync();
            }
            finally
            {
                _semaphore.Release();
            }
        }
        #endregion

        #region ISupportSorting

        public IReadOnlyList<SortDescription> SortDescriptions { get; private set; }

        public event EventHandler SortChanged;
        protected void OnSortChanged() => SortChanged?.Invoke(this, new EventArgs());
        /// <summary>
        /// Returns false unless overridden, and SortAsync does not consult it.
        /// </summary>
        public virtual bool CanSort(params SortDescription[] sortDescriptions) => false;
        public async Task SortAsync(params SortDescription[] sortDescriptions)
        {
            await RefreshAsync(null, sortDescriptions, FilterExpression);
            // Stored only after the refetch completes, so a fetch that throws keeps the previous
            // sort and raises no SortChanged. FilterAsync follows the same order.
            SortDescriptions = sortDescriptions;
            OnSortChanged();
        }
        #endregion


        #region ISupportFiltering

        public FilterExpression FilterExpression { get; private set; }

        public event EventHandler FilterChanged;
        protected void OnFilterChanged() => FilterChanged?.Invoke(this, new EventArgs());

        public virtual bool CanFilter(FilterExpression filterExpression) => false;

        public async Task FilterAsync(FilterExpression filterExpression)
        {
            await RefreshAsync(null, SortDescriptions, filterExpression);
            FilterExpression = filterExpression;
            OnFilterChanged();
        }
        #endregion

        #region ISupportEditing

        public virtual bool CanInsert(int index) => false;
        public virtual bool CanRemove(int index) => false;
        public virtual bool CanReplace(int index) => false;
        public virtual bool CanMove(int fromIndex, int toIndex) => false;

        public async Task<int> InsertAsync(int index, object item)
        {
            // The hook's result is where the item landed, and a negative result triggers a full
            // refresh instead of a local insert. An index past the loaded range returns -1 and
            // leaves the list untouched: with 40 items loaded, 45 is rejected and 40 appends.
            var insertedIndex = await InsertAsyncOverride(index, item);
            if (insertedIndex >= 0)
            {
                if (insertedIndex > InternalList.Count)
                    return -1;

                InternalList.Insert(insertedIndex, item as T);
                var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, item, insertedIndex);
                OnCollectionChanged(deferrals.EventArgs);
                await deferrals.WaitDeferralsAsync();
            }
            else
            {
                await RefreshAsync(CancellationToken.None);
            }
            
            return insertedIndex;
        }

        public async Task RemoveAsync(int index)
        {
            // Read before the hook so the Remove event carries the item. Because the hook runs
            // first, a hook that throws leaves the local list unchanged.
            var item = InternalList[index];
            await RemoveAsyncOverride(index);
            InternalList.RemoveAt(index);
            var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, item, index);
            OnCollectionChanged(deferrals.EventArgs);
            await deferrals.WaitDeferralsAsync();
        }

        public async Task ReplaceAsync(int index, object item)
        {
            var oldItem = InternalList[index];
            await ReplaceAsyncOverride(index, item);
            InternalList[index] = item as T;
            var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace, item, oldItem, index);
            OnCollectionChanged(deferrals.EventArgs);
            await deferrals.WaitDeferralsAsync();
        }

        public async Task MoveAsync(int fromIndex, int toIndex)
        {
            var item = InternalList[fromIndex];
            await MoveAsyncOverride(fromIndex, toIndex);
            // Remove then insert, so toIndex counts positions after the removal: moving 0 to 2 in
            // A, B, C gives B, C, A.
            InternalList.RemoveAt(fromIndex);
            InternalList.Insert(toIndex, item);
            var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Move, item, toIndex, fromIndex);
            OnCollectionChanged(deferrals.EventArgs);
            await deferrals.WaitDeferralsAsync();
        }

        /// <summary>
        /// The default hooks throw NotSupportedException, in line with the Can* methods that return
        /// false until overridden.
        /// </summary>
        protected virtual Task<int> InsertAsyncOverride(int index, object item)
        {
            throw new NotSupportedException();
        }

        protected virtual Task RemoveAsyncOverride(int index)
        {
            throw new NotSupportedException();
        }

        protected virtual Task ReplaceAsyncOverride(int index, object item)
        {
            throw new NotSupportedException();
        }

        protected virtual Task MoveAsyncOverride(int fromIndex, int toIndex)
        {
            throw new NotSupportedException();
        }
        #endregion
    }

    /// <summary>
    /// Fixes the token type to string, so a null token ends paging.
    /// </summary>
    public abstract class C1CursorCollectionView<T> : C1CursorCollectionView<T, string> where T : class
    {
    }
}
