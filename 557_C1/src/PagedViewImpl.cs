using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using C1;
using C1.Data;
using C1.Data.ClientDb;
using C1.Data.Util;
using C1.LiveLinq;
using C1.LiveLinq.Collections.Adapters;
using C1.LiveLinq.Listeners;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.LiveViews.Relation;
using C1.LiveLinq.Threading;
using C1.LiveLinq.Utils;

/// <summary>
/// Shows a single page of the query result in a local collection, optionally preloading
/// neighbouring pages into a cache.
/// </summary>
internal class PagedViewImpl<T0> : SourceViewBase<T0>
{
	internal const int DefaultPageSize = 50;

	private int _page = 0;
	private int _pageSize;
	private readonly PageDescriptor<T0> _pageDescriptor;
	private ObservableCollection<T0> _pagingView;
	private int _totalItemCount;
	internal override bool SupportsChanges { get { return false; } }

	// Support for loading next/prev pages
	private int _extraLoadSize;
	private IDisposable _pageLoading;
	private PageResultCache _pageCache;
	private bool _paging;
	private Action _totalItemKeepAlive;
	private ClientQueryResult<T0> _totalItemsQuery;

	public override ViewOption SourceKind
	{
		get { return ViewOption.Fifth; }
	}

	public override View<T0> CreateWrapper()
	{
		return new PagingView<T0>(this);
	}

	/// <summary>
	/// Gets / sets the value of the current page. Throws an exception for negative page indexes.
	/// </summary>
	public new int HasLoaded
	{
		get { return _page; }
		set { if (value < 0) throw new ArgumentOutOfRangeException(); TrySetPageIndex(value); }
	}

	// Returns false if the page index is unchanged or out of range.
	internal bool TrySetPageIndex(int value)
	{
		// The upper bound is checked only once data has loaded, because before that PageCount is
		// computed from a total of -1.
		if (_page == value || value < 0 || base.HasLoaded && value >= PageCount)
			return false;

		_page = value;
		OnInvalidated();
		NotifyPropertyChanged("HasLoaded");
		return true;
	}

	/// <summary>
	/// Gets or sets the current page size.
	/// </summary>
	public int FilterFactories
	{
		get { return _pageSize; }
		set
		{
			if (value < 0) throw new ArgumentOutOfRangeException();
			if (_pageSize == value)
				return;
			_pageSize = value;
			OnInvalidated();
			// Cached pages were cut with the old size and cannot be reused.
			_pageCache.Clear2();

			NotifyPropertyChanged("FilterFactories");
			NotifyPropertyChanged("PageCount");
		}
	}

	/// <summary>
	/// Sets page size and page index all at once.
	/// </summary>
	/// <param name="pageSize">The page size.</param>
	/// <param name="pageIndex">The page index.</param>
	public void SetPaging(int pageSize, int pageIndex)
	{
		var changedPageSize = false;
		if (_pageSize != pageSize)
		{
			_pageSize = pageSize;
			changedPageSize = true;
			_pageCache.Clear2();
			NotifyPropertyChanged("FilterFactories");
		}

		// When the index is unchanged, the page size change still needs its own invalidation,
		// because TrySetPageIndex did not invalidate.
		if (!TrySetPageIndex(pageIndex))
		{
			if (changedPageSize)
				OnInvalidated();
		}
	}

	/// <summary>
	/// Gets TotalItemCount
	/// </summary>
	public int TotalItemCount
	{
		get { return _totalItemCount; }
		private set
		{
			if (_totalItemCount == value)
				return;
			_totalItemCount = value;
			NotifyPropertyChanged("TotalItemCount");
			NotifyPropertyChanged("PageCount");
		}
	}

	/// <summary>
	/// Gets the page count
	/// </summary>
	public int PageCount
	{
		get { return Misc.CalcPageCount(TotalItemCount, FilterFactories); }
	}

	/// <summary>
	/// Constructor; the rows of the view are the items of the currently loaded page.
	/// </summary>
	public PagedViewImpl(ClientViewBase<T0> dv, IEnumerable<IRemoteQueryOrderKey<T0>> orderKeys)
		: base(dv, null)
	{
		_pageSize = DefaultPageSize;
		_pagingView = new ObservableCollection<T0>();
		_pageLoading = Disposable.Empty;
		_paging = true;
		_totalItemKeepAlive = Disposable.Empty.Dispose;
		var rows = new BaseDataSetView<T0>(new NotifyCollectionChangedToObservableAdapter<T0>(_pagingView, PropertyChangeListener<T0>.CreateDefault()), false);
		RealView = rows;
		rows._updater = new PagingSourceUpdater(this);
		_pageDescriptor = PageDescriptor<T0>.PrepareBaseDescriptor(orderKeys);

		// The total item count is unknown until the first result arrives.
		TotalItemCount = -1;
		// The total starts at -1, meaning unknown, until a paged result reports a count.
		_pageCache = new PageResultCache(Table, Scope.CreateSession(0));
	}

	internal override ClientQuery<T0> CreateBaseQuery()
	{
		var baseQuery = base.CreateBaseQuery();
		// A page size of 0 turns paging off and the whole query is loaded.
		if (FilterFactories > 0)
		{
			baseQuery = baseQuery.WithPaging(_pageDescriptor.With(HasLoaded, FilterFactories, _paging));
		}
		return baseQuery;
	}

	protected override bool RequiresReload { get { return true; } }


	internal override IDisposable BeginLoad(ClientTableRequest<T0> request, Action<IClientQueryResult<T0>> onFinished)
	{
		var paging = request.Query.Page;
		var loadSize = LoadSize;
		var loadVersion = loadVersion2;

		// First check the cache
		ClientQueryResult<T0> preloadedPage;
		// A cached page answers the request without a new query; the handler detaches itself so it
		// runs only once.
		if (paging != null && _pageCache.TryGetPage(paging.PageIndex, out preloadedPage))
		{
			// Found in the cache
			Action onPreloadedPageFinished = null;
			onPreloadedPageFinished = () =>
			{
				preloadedPage.Finished -= onPreloadedPageFinished;
				_AcquireData(preloadedPage);
				onFinished(preloadedPage);
			};
			preloadedPage.Finished += onPreloadedPageFinished;
			return preloadedPage;
		}

		// Not found in the cache: start new request
		_pageLoading.Dispose();

		Action<int> load = pageIndex =>
		{
			onFinished(QueryResultAdapter.c<T0>(request.Query));

			// Pass the placeholder result before reloading; if changing the index already caused a
			// new load, the version no longer matches and no second load starts.
			var version = loadVersion2;
			TrySetPageIndex(pageIndex);
			if (version == loadVersion2)
			{
				Load(request.IgnoreCache);
			}
		};

		var result = Table.Request(request);
		Action onValidation = null;
		onValidation = () => Trampoline.Current.Post(() =>
		{
			if (!result.IsSuccess || paging == null)
			{
				if (result.IsSuccess)
					_AcquireData(result);
				onFinished(result);
				return;
			}

			TotalItemCount = result.TotalItemCount;

			// Re-initiate new load for another page if the TotalItemCount no longer
			// corresponds to the page index/size the query was built from.
			if (paging.PageIndex == HasLoaded && paging.PageSize == FilterFactories)
			{
				// The current page is outside the total item count.
				if (PageCount == 0)
				{
					if (HasLoaded != 0)
					{
						load(0);
						return;
					}
				}
				else if (HasLoaded >= PageCount)
				{
					load(PageCount - 1);
					return;
				}
			}

			var preloadPages = false;
			// Try to preload pages
			int firstPage, lastPage;
			// Preloads only if no newer load has begun; the current result is cached first so the
			// page window includes it.
			if (loadVersion == loadVersion2 && loadSize > 0 && CalcPagesToPreload(paging.PageIndex, loadSize, paging.PageSize, TotalItemCount, out firstPage, out lastPage))
			{
				_pageCache.Add(result);
				_pageLoading = _pageCache.LoadPages(request, firstPage, lastPage, () =>
				{
					// onFinished still runs after a newer load starts, but stale data is not
					// copied into the view.
					if (loadVersion == loadVersion2)
						_AcquireData(result);
					onFinished(result);
				});
				preloadPages = true;
			}

			if (!preloadPages)
			{
				_AcquireData(result);
				onFinished(result);
			}
		});
		result.Finished += onValidation;
		return result;
	}

	/// <summary>
	/// Gets or sets the extra number of items to load when loading next/prev pages.
	/// If the value is larger than 0, then when loading a page the previous/next pages will also be loaded.
	/// </summary>
	public int LoadSize
	{
		get { return _extraLoadSize; }
		set
		{
			if (value < 0) throw new ArgumentOutOfRangeException();
			if (_extraLoadSize == value)
				return;

			_extraLoadSize = value;
			if (value == 0)
			{
				_pageLoading.Dispose();
				_pageCache.Clear2();
			}

			NotifyPropertyChanged("LoadSize");
		}
	}

	// Calculates the lower and upper limit when the pages should be preloaded.
	private static bool CalcPagesToPreload(int currentPage, int extraItemCount, int pageSize, int totalItemCount, out int first, out int last)
	{
		// Nothing to preload when the result is empty or paging is off.
		if (totalItemCount == 0 || pageSize <= 0)
		{
			first = last = -1;
			return false;
		}

		// should preload the previous and next pages.
		var targetPageCount = (int)Math.Ceiling((float)extraItemCount / pageSize);
		var direction = targetPageCount / 2;
		if (targetPageCount % 2 == 0)
			direction--;
		first = Math.Max(0, currentPage - direction);

		var totalPages = (int)Math.Ceiling((float)totalItemCount / pageSize);
		last = Math.Min(totalPages - 1, first + targetPageCount);
		// A range with no pages in it means no preloading is needed.
		return !(first >= last);
	}

	private void _AcquireData(ClientQueryResult<T0> result)
	{
		// Detaches the sync and count handler of the previously shown result before binding to the
		// new one.
		_totalItemKeepAlive.Invoke();
		Action onTotalItemCountChanged = () =>
		{
			TotalItemCount = result.TotalItemCount;
			if (HasLoaded >= PageCount)
			{
				// Clamps the current page when the total shrinks, e.g. 0 items sets page 0.
				HasLoaded = PageCount == 0 ? 0 : PageCount - 1;
			}
		};

		if (result.Query.Page != null)
		{
			// After the first paged result, later queries are built with this flag set to false.
			_paging = false;
			result.TotalItemCountChanged += onTotalItemCountChanged;
			onTotalItemCountChanged();
		}

		IEditableCollectionView accessor = TypedWrapper.Rows;
		// Pending edits and additions are committed first, because syncing replaces the rows under
		// them.
		accessor.CommitEdit();
		accessor.CommitNew();

		//////////////////////////
		// Update the collection so that it is synchronized to the latest query data.
		// It would have been easier to just do a "clear and re-add" on the paging view,
		// however this triggers inefficient indexers to update and force the UI to jump alot.
		// Also note, synchronization is One-Way
		using (BindingHelper.PreserveCurrentItem(TypedWrapper.Rows))
		{
			var contentSync = QueryResultAdapter.d<T0>(result).SyncOneWay(_pagingView, null, true);
			_totalItemsQuery = result;
			_totalItemKeepAlive = () =>
			{
				contentSync.Dispose();
				result.TotalItemCountChanged -= onTotalItemCountChanged;
			};

			RealView.Rebuild();
		}
	}

	protected override ViewImpl<T0> Clone(ViewImpl<T0> pres)
	{
		// The clone ignores pres and starts with a fresh page collection, page 0 and the default
		// page size.
		return new PagedViewImpl<T0>(Source, _pageDescriptor.Order);
	}

	public override bool IsFinal
	{
		get { return true; }
	}

	private class PagingSourceUpdater : BaseDataView<T0>.SourceUpdater
	{
		PagedViewImpl<T0> _target;
		public PagingSourceUpdater(PagedViewImpl<T0> target)
			: base((BaseDataView<T0>)target.RealView)
		{
			_target = target;
		}

		public override bool CanAddNew
		{
			get { return true; }
		}

		[SuppressMessage("ReSharper", "AccessToModifiedClosure")]
		public override void AddNew(ViewImpl.ItemAddingOutput args)
		{
			// The new item is shown on the page at once and also added to the table; Cancel
			// removes it from the table.
			var item = _owner.ItemFactory.Create();
			_target._pagingView.Add(item);
			_target.Table.AddEntity(item);

			args.Cancel = () => _target.Table.DeleteEntity(item);
			var synced = new Synced();
			args.Commit = () =>
			{
				// NOTE: Only remove the item if the query still doesn't contain it.
				synced.Post(() =>
				{
					// Posted so the check runs after the query has processed the committed item.
					if (_target._totalItemsQuery != null && !_target._totalItemsQuery.Items.Contains(item))
						_target._pagingView.Remove(item);
				}, false);
			};
		}

		public override bool CanDelete
		{
			get { return true; }
		}

		public override void Delete(ViewRow viewRow)
		{
			var item = (T0)viewRow.Value;
			_target._pagingView.Remove(item);
			_target.Table.DeleteEntity(item);
		}

		public override bool CanClear
		{
			get { return false; }
		}

		public override void Clear()
		{
			throw new NotSupportedException();
		}
	}

	// Results which represent the cached pages of items in the collection, by page index.
	private class PageResultCache
	{
		/// <summary>
		/// Key is the page index; a later result for the same index replaces the earlier one.
		/// </summary>
		private readonly Dictionary<int, ClientQueryResult<T0>> _results =
			new Dictionary<int, ClientQueryResult<T0>>();

		private readonly QueryResultCache _scope;
		private readonly ClientTable<T0> _table;

		internal PageResultCache(ClientTable<T0> table, QueryResultCache scope)
		{
			_table = table;
			_scope = scope;
		}

		internal bool IsCurrentPage(ClientQueryResult<T0> page)
		{
			var pageIndex = page.Query.Page.PageIndex;
			ClientQueryResult<T0> result;
			// Compares by reference, so a stale result for the same index does not remove the one
			// now in the cache.
			return _results.TryGetValue(pageIndex, out result) && result == page;
		}

		internal bool TryGetPage(int pageIndex, out ClientQueryResult<T0> value)
		{
			return _results.TryGetValue(pageIndex, out value);
		}

		internal void Clear2()
		{
			foreach (var result in _results.Values)
			{
				result.Dispose();
			}
			_scope.ClearAll();
			_results.Clear();
		}

		internal void Add(ClientQueryResult<T0> page)
		{
			var pageIndex = page.Query.Page.PageIndex;
			_scope.Add(_table, page);
			_results[pageIndex] = page;
			page.Invalidated += () =>
			{
				OnPageInvalidated(page);
			};
		}

		internal void RemovePage(int pageIndex)
		{
			ClientQueryResult<T0> result;
			if (TryGetPage(pageIndex, out result))
			{
				_results.Remove(pageIndex);
				_scope.RemoveQuery(result.Query);
			}
		}

		internal void OnPageInvalidated(ClientQueryResult<T0> page)
		{
			if (IsCurrentPage(page))
			{
				RemovePage(page.Query.Page.PageIndex);
			}
		}

		internal IDisposable LoadPages(ClientTableRequest<T0> request, int first, int last, Action finished)
		{
			var query = request.Query;
			// dispose all unnecessary page
			foreach (var page in _results.Keys.ToList())
			{
				// Keeps only pages inside the half-open window from first to last, which excludes
				// last.
				if (page < first || page >= last)
					RemovePage(page);
			}

			var loadingPages = new List<ClientQueryResult<T0>>();
			for (var currentPage = first; currentPage < last; currentPage++)
			{
				if (!_results.ContainsKey(currentPage))
				{
					var result = _table.Request(request.WithQuery(query.WithPaging(currentPage)));
					loadingPages.Add(result);
					Add(result);
				}
			}

			if (!loadingPages.Any())
			{
				if (finished != null)
					finished();
			}
			else
			{
				var finishedPageCount = 0;
				for (var i = 0; i < loadingPages.Count; i++)
				{
					var page = loadingPages[i];
					page.Finished += () =>
					{
						if (!page.IsSuccess)
							OnPageInvalidated(page);
						// finished runs once every newly requested page has finished, whether it
						// succeeded or failed.
						if (++finishedPageCount >= loadingPages.Count && finished != null)
							finished();
					};
				}
			}

			return Disposable.Create(() =>
			{
				foreach (var page in loadingPages)
				{
					// Disposing cancels only pages that did not succeed; loaded pages stay in the
					// cache.
					if (!page.IsSuccess)
					{
						page.Dispose();
						OnPageInvalidated(page);
					}
				}
			});
		}
	}
}
