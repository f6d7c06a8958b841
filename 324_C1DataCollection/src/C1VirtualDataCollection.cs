/*
 * Serves items from a remote source page by page, caching them in a C1DynamicList sized to the
 * total count that a reset fetch reports and filling its null slots as pages arrive. In Automatic
 * mode, reading Count or an indexer slot that is still null calls EnsurePageLoaded, which starts
 * FetchPage in the background unless the page is already filled or already requested. LoadAsync,
 * RefreshAsync, SortAsync and FilterAsync go through the same FetchPage path but await it.
 * FetchPage connects if needed, records a PageRequest and evicts the oldest one at the limit, then
 * waits out RequestDelay and the parallel-request semaphore before calling GetPageAsync. The
 * editing methods call an overridable hook, then mirror its result in the cache and raise the
 * matching collection event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{
    public abstract partial class C1VirtualDataCollection<T> : C1DataCollectionBase<T>, ISupportVirtualization, ISupportRefreshing, ISupportConnection, ISupportAsyncLoading<T>, ISupportSorting, ISupportFiltering, ISupportEditing<T> where T : class
    {
        /// <summary>
        /// Total count from the last reset fetch; null until one completes, and while null the next
        /// fetch is a reset.
        /// </summary>
        private int? _count;
        /// <summary>
        /// Page fetches still running, in start order, so index 0 is the oldest and is evicted
        /// first; its size also drives IsLoading.
        /// </summary>
        private List<PageRequest> _requests = new List<PageRequest>();
        private ConnectionState _connectionState;
        /// <summary>
        /// Single slot, so ConnectAsync and DisconnectAsync never run at the same time.
        /// </summary>
        private SemaphoreSlim _initializationSemaphore;
        /// <summary>
        /// Caps concurrent GetPageAsync calls at maxParallelRequests.
        /// </summary>
        private SemaphoreSlim _pageRequestSemaphore;

        /// <summary>
        /// Item1 must be the total count for the given sort and filter, since reset fetches size
        /// the cache from it; items in Item2 beyond the cache end are dropped.
        /// </summary>
        protected abstract Task<Tuple<int, IReadOnlyList<T>>> GetPageAsync(int pageIndex, int startingIndex, int count, IReadOnlyList<SortDescription> sortDescriptions = null, FilterExpression filterExpression = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Used both to map indexes to pages and as the count passed to GetPageAsync.
        /// </summary>
        public int PageSize { get; set; } = 50;

        /// <summary>
        /// maxActiveRequests must be at least maxParallelRequests, so (4, 3) throws; a null
        /// requestDelay becomes 300 ms.
        /// </summary>
        public C1VirtualDataCollection(int maxParallelRequests = 4, int maxActiveRequests = 4, TimeSpan? requestDelay = null)
        {
            if (maxParallelRequests < 1)
                throw new ArgumentOutOfRangeException(nameof(maxParallelRequests), "maxParallelRequests must be greater or equal than 1");

            if (maxActiveRequests < maxParallelRequests)
                throw new ArgumentOutOfRangeException(nameof(maxActiveRequests), "maxActiveRequests must be greater or equal than maxParallelRequests");

            MaxActiveRequests = maxActiveRequests;
            RequestDelay = requestDelay ?? TimeSpan.FromMilliseconds(300);
            _initializationSemaphore = new SemaphoreSlim(1);
            _pageRequestSemaphore = new SemaphoreSlim(maxParallelRequests);
        }

        /// <summary>
        /// The cast relies on ResetCache having installed a C1DynamicList as the base list.
        /// </summary>
        protected C1DynamicList<T> InternalList => (C1DynamicList<T>)base.InternalList;

        public VirtualDataCollectionMode Mode { get; set; }

        public override int Count
        {
            get
            {
                if (Mode == VirtualDataCollectionMode.Automatic && _count == null)
                {
                    // Not awaited, so the first read still returns the base count; the new count
                    // arrives with the Reset event.
                    EnsurePageLoaded(0);
                }

                return base.Count;
            }
        }

        public bool IsLoading { get; private set; }

        public override T this[int index]
        {
            get
            {
                // A null slot means the item has not been loaded yet.
                var item = base[index];
                if (Mode == VirtualDataCollectionMode.Automatic && item == null)
                {
                    // Starts the page load and still returns null; the item arrives later through
                    // a Replace event.
                    EnsurePageLoaded(GetPageIndex(index));
                }

                return item;
            }
        }

        public IReadOnlyList<SortDescription> SortDescriptions { get; private set; } = new SortDescription[0];

        public virtual bool IsVirtualizing => true;

        public override int IndexOf(T item)
        {
            return InternalList.IndexOf(item);
        }

        public ConnectionState ConnectionState
        {
            get => _connectionState;
            protected set
            {
                if (_connectionState != value)
                {
                    _connectionState = value;
                    OnPropertyChanged(nameof(ConnectionState));
                }
            }
        }

        public async Task ConnectAsync(CancellationToken cancellationToken = default)
        {
            await _initializationSemaphore.WaitAsync(cancellationToken);
            try
            {
                // Already connected: nothing to do.
                if (ConnectionState == ConnectionState.Connected)
                    return;

                ConnectionState = ConnectionState.Connecting;
                await ConnectAsyncOverride(cancellationToken);
                ConnectionState = ConnectionState.Connected;
            }
            catch
            {
                // A failed connect leaves the state Disconnected and rethrows.
                ConnectionState = ConnectionState.Disconnected;
                throw;
            }
            finally
            {
                _initializationSemaphore.Release();
            }
        }

        public async Task DisconnectAsync(CancellationToken cancellationToken = default)
        {
            await _initializationSemaphore.WaitAsync(cancellationToken);
            try
            {
                if (ConnectionState == ConnectionState.Disconnected)
                    return;

                ConnectionState = ConnectionState.Disconnecting;
                await DisconnectAsyncOverride(cancellationToken);
                ConnectionState = ConnectionState.Disconnected;
            }
            catch
            {
                // A failed disconnect restores Connected and rethrows.
                ConnectionState = ConnectionState.Connected;
                throw;
            }
            finally
            {
                _initializationSemaphore.Release();
            }
        }

        /// <summary>
        /// Default connect and disconnect hooks complete at once.
        /// </summary>
        protected virtual Task ConnectAsyncOverride(CancellationToken cancellationToken)
        {
            return Task.FromResult(0);
        }

        protected virtual Task DisconnectAsyncOverride(CancellationToken cancellationToken)
        {
            return Task.FromResult(0);
        }

        private int MaxActiveRequests { get; set; }

        private TimeSpan RequestDelay { get; set; }

        private int GetPageIndex(int index)
        {
            // For example, with PageSize 50, index 120 maps to page 2.
            return (int)Math.Floor((double)index / (double)PageSize);
        }

        private void EnsurePageLoaded(int pageIndex, CancellationToken cancellationToken = default)
        {
            var startingIndex = pageIndex * PageSize;

            // Once the count is known, a page with no null slot is skipped; with Count 120 and
            // PageSize 50, page 2 starts at 100 and checks only 20 slots.
            if (_count != null)
            {
                if (InternalList.FindIndex(startingIndex, Math.Min(PageSize, Count - startingIndex), i => i == null) == -1)
                    return;
            }

            // A page already being fetched is not requested twice.
            if (_requests.FirstOrDefault(r => r.PageIndex == pageIndex) != null)
                return;

            // Fire and forget: the returned task is not awaited.
            FetchPage(reset: _count == null, pageIndex: pageIndex, sortDescriptions: this.SortDescriptions, filterExpression: this.FilterExpression, cancellationToken: cancellationToken);
        }

        private async Task EnsurePageLoadedAsync(int pageIndex, CancellationToken cancellationToken = default)
        {
            var startingIndex = pageIndex * PageSize;

            if (_count != null)
            {
                if (InternalList.FindIndex(startingIndex, Math.Min(PageSize, Count - startingIndex), i => i == null) == -1)
                    return;
            }

            // Unlike the sync version, it waits for a pending request of this page instead of just
            // skipping it.
            var request = _requests.FirstOrDefault(r => r.PageIndex == pageIndex);
            if (request?.Task != null)
            {
                await request.Task;
                return;
            }

            await FetchPage(reset: _count == null, pageIndex: pageIndex, sortDescriptions: this.SortDescriptions, filterExpression: this.FilterExpression, cancellationToken: cancellationToken);
        }

        private async Task FetchPage(bool reset, int pageIndex, IReadOnlyList<SortDescription> sortDescriptions = null, FilterExpression filterExpression = null, CancellationToken cancellationToken = default)
        {
            // Connects lazily on the first fetch.
            if (ConnectionState != ConnectionState.Connected)
                await ConnectAsync(cancellationToken);

            // At the limit the oldest request is dropped from the list and cancelled, so fast
            // scrolling does not queue stale pages.
            if (_requests.Count == MaxActiveRequests)
            {
                var oldestRequest = _requests[0];
                _requests.RemoveAt(0);
                oldestRequest.CancellationSource.CancelAfter(0);
            }

            async Task FetchPageAsync(CancellationToken ct)
            {
                // The delay gives later requests time to evict this one before it reaches the
                // source.
                await Task.Delay(RequestDelay, ct);

                await _pageRequestSemaphore.WaitAsync(ct);

                try
                {
                    // Cancellation arriving just after the semaphore is acquired ends the fetch
                    // here without touching the cache.
                    if (ct.IsCancellationRequested)
                        return;

                    if (reset)
                        OnResetting();

                    var startingIndex = pageIndex * PageSize;
                    var page = await GetPageAsync(pageIndex, startingIndex, PageSize, sortDescriptions, filterExpression, ct);

                    // The cache is rebuilt and the sort and filter stored only after GetPageAsync
                    // succeeds, so a failed sort or filter keeps the old settings.
                    if (reset)
                    {
                        ResetCache(page.Item1);
                        SortDescriptions = sortDescriptions ?? new SortDescription[0];
                        FilterExpression = filterExpression;
                    }

                    // Clamps to the cache end; if the cache holds 120 slots and the page starts at
                    // 100, at most 20 items are written even when 50 come back.
                    var length = Math.Min(page.Item2.Count, InternalList.Count - startingIndex);
                    var items = page.Item2.Take(length).ToList() ?? new List<T>(); ;

                    for (int i = 0; i < length; ++i)
                        InternalList[startingIndex + i] = items[i];

                    NotifyCollectionChangedDeferralsAwaiter awaiter;
                    if (reset)
                    {
                        // A reset sends only Reset; handlers reload what they need.
                        awaiter = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset, ct);
                        OnCollectionChanged(this, awaiter.EventArgs);
                        await awaiter.WaitDeferralsAsync();
                        return;
                    }

                    // Old items are described by a fresh list of length empty slots, matching the
                    // null placeholders that were replaced.
                    awaiter = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace, (IList)items, (IList)new C1DynamicList<T>(length, 1000), startingIndex, ct);
                    OnCollectionChanged(this, awaiter.EventArgs);
                    // Waiting on deferrals keeps the semaphore slot until handlers finish.
                    await awaiter.WaitDeferralsAsync();
                }
                finally
                {
                    // Released on every exit path so failed or cancelled fetches do not block
                    // later ones.
                    _pageRequestSemaphore.Release();
                }
            }

            PageRequest request = null;

            try
            {
                request = new PageRequest(pageIndex, new CancellationTokenSource());
                // The linked token lets either the caller or eviction cancel the fetch.
                request.Task = FetchPageAsync(CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, request.CancellationSource.Token).Token);
                _requests.Add(request);
                UpdateIsLoading();
                await request.Task;
            }
            finally
            {
                if (request != null)
                {
                    // Runs on success, failure or cancellation; if eviction already removed the
                    // request, Remove does nothing.
                    _requests.Remove(request);
                }
                UpdateIsLoading();
            }
        }

        protected virtual void OnResetting()
        {
        }

        /// <summary>
        /// Replaces the whole cache with count empty slots; callers raise the Reset event
        /// themselves.
        /// </summary>
        protected void ResetCache(int count)
        {
            _count = count;
            base.InternalList = new C1DynamicList<T>(count, 1000);
        }

        /// <summary>
        /// Raises PropertyChanged only when the value flips.
        /// </summary>
        private void UpdateIsLoading()
        {
            var isLoading = IsLoading;
            IsLoading = _requests.Count > 0;
            if (IsLoading != isLoading)
                OnPropertyChanged(nameof(IsLoading));
        }

        public bool CanRefresh()
        {
            return true;
        }

        /// <summary>
        /// Reloads from page 0 as a reset, keeping the current sort and filter.
        /// </summary>
        public Task RefreshAsync(CancellationToken cancellationToken = default)
        {
            return FetchPage(true, 0, SortDescriptions, FilterExpression, cancellationToken);
        }

        public async Task LoadAsync(int? fromIndex = null, int? toIndex = null, CancellationToken cancellationToken = default)
        {
            // Page 0 loads first so Count is known before the loop bound is read.
            if (_count == null)
                await EnsurePageLoadedAsync(GetPageIndex(0), cancellationToken);

            // Every index is visited, but after the first index of a page the rest return early
            // because the page is filled.
            for (int i = fromIndex ?? 0; i <= (toIndex ?? (this.Count - 1)); i++)
                await EnsurePageLoadedAsync(GetPageIndex(i), cancellationToken);
        }

        public IEnumerable<ILoadedItem<T>> GetLoadedItems()
        {
            return GetLoadedItems(null, null);
        }

        /// <summary>
        /// Null slots, which are not loaded yet, are skipped.
        /// </summary>
        public IEnumerable<ILoadedItem<T>> GetLoadedItems(int? fromIndex = null, int? toIndex = null)
        {
            foreach (var item in InternalList.GetItems(true, fromIndex, toIndex))
            {
                if (item.Item2 != null)
                    yield return new LoadedItem<T>(item.Item1, item.Item2);
            }
        }

        public event EventHandler SortChanged;
        /// <summary>
        /// Each raise creates a new EventArgs.
        /// </summary>
        protected void OnSortChanged() => SortChanged?.Invoke(this, new EventArgs());

        /// <summary>
        /// Returns false by default, yet SortAsync does not check it and still fetches.
        /// </summary>
        public virtual bool CanSort(params SortDescription[] sortDescriptions)
        {
            return false;
        }

        public Task SortAsync(params SortDescription[] sortDescriptions)
        {
            return SortAsync(sortDescriptions, CancellationToken.None);
        }

        public async Task SortAsync(SortDescription[] sortDescriptions, CancellationToken cancellationToken = default)
        {
            // SortChanged is raised only after the fetch completes; if it throws, the event is not
            // raised.
            await FetchPage(true, 0, sortDescriptions, FilterExpression, cancellationToken);
            OnSortChanged();
        }

        public FilterExpression FilterExpression { get; private set; }

        public event EventHandler FilterChanged;
        protected void OnFilterChanged() => FilterChanged?.Invoke(this, new EventArgs());

        public virtual bool CanFilter(FilterExpression filterExpression)
        {
            return false;
        }

        public async Task FilterAsync(FilterExpression filterExpression, CancellationToken cancellationToken = default)
        {
            // Same flow as SortAsync: the new filter is stored only by a successful reset fetch.
            await FetchPage(true, 0, SortDescriptions, filterExpression, cancellationToken);
            OnFilterChanged();
        }

        public virtual bool CanInsert(int index, T item)
        {
            return false;
        }

        public virtual bool CanRemove(int index)
        {
            return false;
        }

        public virtual bool CanReplace(int index, T item)
        {
            return false;
        }

        public virtual bool CanMove(int fromIndex, int toIndex)
        {
            return false;
        }

        public async Task<int> InsertAsync(int index, T item, CancellationToken cancellationToken)
        {
            await ConnectAsync(cancellationToken);
            // The hook reports where the item ended up; a negative result means the position is
            // unknown.
            var insertedIndex = await InsertAsyncOverride(index, item, cancellationToken);

            // A position inside the cache is inserted locally and announced as Add.
            if (insertedIndex >= 0 && insertedIndex <= InternalList.Count)
            {
                InternalList.Insert(insertedIndex, item);
                var awaiter = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, item, insertedIndex, cancellationToken);
                OnCollectionChanged(this, awaiter.EventArgs);
                await awaiter.WaitDeferralsAsync();
            }
            else if (insertedIndex < 0)
            {
                // Unknown position: the cache is rebuilt one slot larger and everything reloads. A
                // result above the cache size changes nothing locally.
                ResetCache(Count + 1);
                var awaiter = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset, cancellationToken);
                OnCollectionChanged(this, awaiter.EventArgs);
                await awaiter.WaitDeferralsAsync();
            }

            return insertedIndex;
        }

        public async Task RemoveAsync(int index, CancellationToken cancellationToken)
        {
            await ConnectAsync(cancellationToken);
            // Removal runs only for a loaded item; a null slot makes the call do nothing.
            var item = InternalList[index];

            if (item != null)
            {
                await RemoveAsyncOverride(index, cancellationToken);
                InternalList.RemoveAt(index);
                var awaiter = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, item, index, cancellationToken);
                OnCollectionChanged(this, awaiter.EventArgs);
                await awaiter.WaitDeferralsAsync();
            }
        }

        public async Task<int> ReplaceAsync(int index, T item, CancellationToken cancellationToken)
        {
            await ConnectAsync(cancellationToken);
            var oldItem = InternalList[index];

            // A slot not yet loaded returns -1 without calling the hook.
            if (oldItem != null)
            {
                var replacedIndex = await ReplaceAsyncOverride(index, item, cancellationToken);
                if (replacedIndex == index)
                {
                    InternalList[index] = item;
                    var awaiter = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace, item, oldItem, index, cancellationToken);
                    OnCollectionChanged(this, awaiter.EventArgs);
                    await awaiter.WaitDeferralsAsync();
                }
                else if (replacedIndex < 0)
                {
                    // Unknown new position: the cache is rebuilt at the same size.
                    ResetCache(Count);
                    var awaiter = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset, cancellationToken);
                    OnCollectionChanged(this, awaiter.EventArgs);
                    await awaiter.WaitDeferralsAsync();
                }
                else
                {
                    // The source placed the item elsewhere, e.g. from 5 to 2: the slot is moved
                    // first, then replaced at its new index, each with its own event.
                    InternalList.MoveRange(index, replacedIndex, 1);
                    var awaiter = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Move, item, replacedIndex, index, cancellationToken);
                    OnCollectionChanged(this, awaiter.EventArgs);
                    await awaiter.WaitDeferralsAsync();

                    InternalList[replacedIndex] = item;
                    awaiter = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace, item, oldItem, replacedIndex, cancellationToken);
                    OnCollectionChanged(this, awaiter.EventArgs);
                    await awaiter.WaitDeferralsAsync();
                }

                return replacedIndex;
            }

            return -1;
        }

        public async Task MoveAsync(int fromIndex, int toIndex, CancellationToken cancellationToken)
        {
            await ConnectAsync(cancellationToken);
            // Like RemoveAsync, an unloaded slot makes the move do nothing.
            var item = InternalList[fromIndex];

            if (item != null)
            {
                await MoveAsyncOverride(fromIndex, toIndex, cancellationToken);
                InternalList.RemoveAt(fromIndex);
                InternalList.Insert(toIndex, item);
                var awaiter = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Move, item, toIndex, fromIndex, cancellationToken);
                OnCollectionChanged(this, awaiter.EventArgs);
                await awaiter.WaitDeferralsAsync();
            }
        }
    }
}
