/*
 * Presents a ClientTable query as a virtual list loaded in pages: each page is fetched with the
 * base query plus paging from the page descriptor, and its rows are written into the buffer at
 * page index times page size. The constructor loads the page nearest the initial index and
 * publishes its result through FirstPageReady. Later range requests release loaded pages outside
 * the visible span and start the missing ones from the middle outward, tracking the active range
 * in _minLoadedPage and _maxLoadedPage. A counter of running requests drives IsLoading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1;
using C1.Data;
using C1.Data.ClientDb;
using C1.LiveLinq;
using C1.LiveLinq.Metadata;
using IntCounter = System.Int32;

internal class VirtualView<T> : ViewCore, IEnumerable<T>
{
    private ClientTable<T> _table;
    private ClientQuery<T> _baseQuery;
    private PageDescriptor<T> _basePage;
    private IQueryResult<T> _baseResult;
    private IntCounter _runningLoadsCountCore;
    private Int32 _minLoadedPage;
    private Int32 _maxLoadedPage = -1;

    public VirtualView(ClientScope s, ClientTable<T> t, ClientQuery<T> baseQuery, PageDescriptor<T> basePage, Int32 pageSize, Int32 initialIndex, Boolean moveToInitialOnLoad, Boolean useBackgroundThread)
        : base(s, pageSize, useBackgroundThread)
    {
        Argument.NotNull(baseQuery, "baseQuery");
        Argument.NotNull(t, "table");
        Argument.NotNull(basePage, "basePage");

        _table = t;
        _baseQuery = baseQuery;
        _basePage = basePage;

        // GetConstructor returns null when T has no public parameterless constructor.
        _defaultCtor = ItemType.GetConstructor(Type.EmptyTypes);

        Init(initialIndex, moveToInitialOnLoad);
    }

    protected override Type ItemType
    {
        get { return typeof(T); }
    }

    protected override ClientTable BackingTable
    {
        get { return _table; }
    }

    protected override ViewPage CreatePage(Int32 index, Int32 size)
    {
        return new ViewPage2<T>(this, index, size);
    }

    #region Initial page load

    /// <summary>
    /// Starts with an empty handler so it can be invoked without a null check.
    /// </summary>
    public event Action<IQueryResult<T>> FirstPageLoaded = _ => { };

    public event Action<IQueryResult<T>> FirstPageReady
    {
        add
        {
            // Late subscribers are called immediately with the stored first result, so none misses
            // it.
            if (_baseResult != null)
            {
                value(_baseResult);
            }
            else
            {
                FirstPageLoaded += value;
            }
        }
        remove
        {
            FirstPageLoaded -= value;
        }
    }

    private void Init(Int32 initialIndex, Boolean moveToFirstOnLoad)
    {
        // Rounds to the nearest page: with PageSize 20, index 35 gives 1 plus 1 because 15 exceeds
        // 10, so page 2, while index 25 gives page 1.
        Int32 index = (initialIndex / this.PageSize) +
            (initialIndex % this.PageSize > this.PageSize / 2 ? 1 : 0);

        ViewPage2<T> firstPage = (ViewPage2<T>)GetPage(index, true);
        var query = _baseQuery.WithPaging(_basePage.With(index, this.PageSize, true));
        LoadPage(firstPage, query, baseResult =>
        {
            _baseResult = baseResult;
            // The first result supplies the total item count for the view.
            SetupPage(firstPage, baseResult.TotalItemCount, moveToFirstOnLoad);

            FirstPageLoaded(baseResult);
        });
    }

    #endregion

    #region State Maintenance


    private IntCounter _runningLoadsCount
    {
        get
        {
            return _runningLoadsCountCore;
        }
        set
        {
            // IsLoading is compared before and after, so the notification fires only when the
            // count moves between zero and non-zero.
            var prev = IsLoading;
            _runningLoadsCountCore = value;
            if (prev != IsLoading)
                OnPropertyChanged("IsLoading");
        }
    }

    public override bool IsLoading
    {
        get { return _runningLoadsCount > 0; }
    }

    private void DiscardAllPages(Int32 index)
    {
        // Releases every tracked loaded page other than index, then narrows the tracked range to
        // that page alone.
        RegisterPageAccess(index, index);
        _minLoadedPage = _maxLoadedPage = index;
        StartLoadingPage(index);
    }



    internal override void ApplyRangeRequest(RangeRequest args)
    {
        if (args.Cancel)
            return;

        // Maps each visible item to its page; VisibleItemCount must be positive because Min and
        // Max throw on an empty sequence. With PageSize 20, items 45 to 74 give pages 2 to 3.
        IEnumerable<Int32> visibleIndices = Enumerable.Range(args.FirstVisibleItemIndex, args.VisibleItemCount).Select(i => i / this.PageSize);
        Int32 minPageIndex = visibleIndices.Min();
        Int32 maxPageIndex = visibleIndices.Max();

        RegisterPageAccess(minPageIndex, maxPageIndex);

        Action<Int32> load = pageIndex =>
        {
            if (pageIndex < minPageIndex || pageIndex > maxPageIndex)
                return;

            var page = GetPage(pageIndex, true);
            // Invalid pages and pages already loaded are skipped, so repeated requests do not
            // fetch again.
            if (!page.IsValid || page.IsLoaded)
                return;

            if (_minLoadedPage == 0)
                _minLoadedPage = pageIndex;
            _maxLoadedPage = pageIndex;
            StartLoadingPage(pageIndex);
        };

        Int32 midIndex = (minPageIndex + maxPageIndex) / 2;
        // Walks outward from the middle page, alternating below and above; for pages 2 to 3 it
        // loads 2 and 3, then stops because 1 and 4 lie outside the range.
        for (Int32 idx = midIndex + 1; midIndex >= minPageIndex || idx <= maxPageIndex; midIndex--, idx++)
        {
            load(midIndex);
            load(idx);
        }

        // The tracked range ends as exactly the visible pages, whatever the loop set.
        _minLoadedPage = minPageIndex;
        _maxLoadedPage = maxPageIndex;
    }

    private void RegisterPageAccess(Int32 firstPageIndex, Int32 lastPageIndex)
    {
        // Only pages in the previously tracked range are examined; the range is then emptied (0 to
        // -1) for the caller to set again.
        for (Int32 i = _minLoadedPage; i <= _maxLoadedPage; i++)
        {
            if (i < firstPageIndex || i > lastPageIndex)
            {
                ViewPage page = GetPage(i, false);
                if (page != null && page.IsLoaded)
                {
                    page.Release();
                }
            }
        }
        _minLoadedPage = 0;
        _maxLoadedPage = -1;
    }

    private void StartLoadingPage(Int32 index)
    {
        var page = (ViewPage2<T>)GetPage(index, true);
        if (!page.IsValid || page.IsLoaded)
            return;

        var query = _baseQuery.WithPaging(_basePage.With(index, this.PageSize, true));

        LoadPage(page, query, _ => FinishLoadingPage(page));
    }

    private ClientQueryResult<T> LoadPage(ViewPage page, ClientQuery<T> query, Action<IQueryResult<T>> onLoaded)
    {
        // The load is counted before the request is issued and uncounted in Finished, so IsLoading
        // covers the whole request.
        var onLoadedYieldingRowsGym = onLoaded; ++_runningLoadsCount;

        var execution = _table.Request(query);
        page.Load(execution);
        execution.Finished += () =>
            {
                --_runningLoadsCount;
                // An error is rethrown from the Finished handler; onLoaded runs only for a
                // successful result.
                if (execution.Error != null)
                    throw execution.Error;

                if (execution.State == QueryResultState.Success)
                    onLoadedYieldingRowsGym(execution);

            };

        return execution;
    }

    private void FinishLoadingPage(ViewPage page)
    {
        var rows = page.GetRows();
        // Rows are placed starting at the page's first item index, so page 3 with PageSize 20
        // fills from item 60.
        SetBufferRange(page.Index * PageSize, rows);
        // Returns early while any page in the tracked range is not yet loaded; only when all are
        // is the range reset and the registry activated.
        for (Int32 i = _minLoadedPage; i <= _maxLoadedPage; i++)
        {
            var loadedPage = GetPage(i, false);
            if (loadedPage != null && !loadedPage.IsLoaded)
                return;
        }

        _minLoadedPage = 0;
        _maxLoadedPage = -1;
        ViewRegistry.Activate();
    }

    #endregion

    #region Helper Methods

    IEnumerator<T> IEnumerable<T>.GetEnumerator()
    {
        IEnumerator rows = base.GetEnumerator();
        while (rows.MoveNext())
            yield return (T)rows.Current;
    }

    protected override void AddItem(Object entity)
    {
        _table.AddEntity((T)entity);
    }

    public override void RemoveItem(object entity)
    {
        _table.DeleteEntity((T)entity);
    }

    public override PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
    {
        // Only the public properties of T are exposed for binding.
        return new PropertyDescriptorCollection(TypeInfo.GetProperties<T>().PublicOnly().ToArray()).GetExposedProperties();
    }

    #endregion
}
