/*
 * Loads query results in consecutive pages of LoadSize items, asking for the next page each time a
 * full page arrives. A short page or a failure ends the sequence, and one combined result is then
 * reported through onFinished. With LoadSize zero or less, loading falls back to the base
 * BeginLoad. Maintenance stays deferred until the first successful page, at which point the view
 * is rebuilt. Invalidation of any fetched page is routed to the invalidate action that the final
 * adapter supplies.
 */
using System;
using System.Collections.Generic;
using C1.Data;
using C1.Data.ClientDb;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.Threading;
using C1.LiveLinq.Utils;

/// <summary>
/// Loads data on a page by page basis.
/// </summary>
/// <typeparam name="T0"></typeparam>
internal class ProgressiveViewImpl<T0>: SourceViewBase<T0>, ILoadSizing
{
	private readonly PageDescriptor<T0> _pageDescriptor;

	public int LoadSize { get; set; }

	public override ViewOption SourceKind
	{
		get { return ViewOption.Sixth; }
	}

	/// <summary>
	/// Constructor
	/// </summary>
	/// <param name="dv"></param>
	/// <param name="orderKeys">An expression which describes the order information.</param>
	/// <param name="load">Number of items which to load periodically.</param>
	public ProgressiveViewImpl(ClientViewBase<T0> dv, IEnumerable<IRemoteQueryOrderKey<T0>> orderKeys, int load): this(dv, dv.RealView, orderKeys, load)
	{
	}

	private ProgressiveViewImpl(ClientViewBase<T0> dv, ViewImpl<T0> pres, IEnumerable<IRemoteQueryOrderKey<T0>> orderKeys, int load)
		: base(dv, pres)
	{
		_pageDescriptor = PageDescriptor<T0>.PrepareBaseDescriptor(orderKeys);
		LoadSize = load;
	}

	public override View<T0> CreateWrapper()
	{
		return new ProgressiveView<T0>(this);
	}

	public override bool IsActive
	{
		get { return false; }
	}

	protected override ViewImpl<T0> Clone(ViewImpl<T0> pres)
	{
		return new ProgressiveViewImpl<T0>(Source, pres, _pageDescriptor.Order, LoadSize);
	}

	internal override IDisposable BeginLoad(ClientTableRequest<T0> request, Action<IClientQueryResult<T0>> onFinished)
	{
		var load = LoadSize;

		// Load all
		if (load <= 0)
		{
			return base.BeginLoad(request, onFinished);
		}

		var allItems = new List<T0>();
		var deferredMaintenanceDuringLoading = DeferMaintenance();
		ClientQueryResult<T0> currentResult = null;

		// We need to keep track of page information by ourselves.
		var page = _pageDescriptor.With(0, load, null);
		// Starts as a no-op and is replaced by the out value from QueryResultAdapter.a.
		// onInvalidated calls through this variable, so pages subscribed earlier still reach the
		// later action.
		Action invalidate = Disposable.Empty.Dispose;
		var synced = new Synced();
		Action onInvalidated = null;

		Action fetch = null;
		fetch = () =>
		{
			var result = currentResult = Table.Request(request.WithQuery(request.Query.WithPaging(page)));

			result.Finished += () => Trampoline.Current.Post(() =>
			{
				if (result.IsSuccess)
				{
					if (deferredMaintenanceDuringLoading != null)
					{
						Rebuild();
						deferredMaintenanceDuringLoading.Dispose();
						deferredMaintenanceDuringLoading = null;
					}

					allItems.AddRange(result.Items);

					if (onInvalidated == null)
						onInvalidated = () => invalidate();
					result.Invalidated += onInvalidated;

					// A page holding at least PageSize items may have more rows after it, so the
					// next page is posted through synced. For example, with LoadSize 100 and 250
					// matching rows, pages of 100, 100 and 50 arrive and the loop stops after the
					// third.
					if (result.Items.Count >= page.PageSize)
					{
						page = page.NextPage();
						synced.Post(fetch, true);
						return;
					}
				}

				// No more results, so we're done.
				IQueryResult<T0> finalResult;
				// On failure the failing page's own result is passed on, and the items gathered so
				// far are dropped.
				if (result.State != QueryResultState.Success)
					finalResult = result;
				else
					finalResult = QueryResults.SuccessResult(allItems, result.TotalItemCount, result.ValidationErrors);
				onFinished(QueryResultAdapter.a(finalResult, request.Query, out invalidate));
			});
		};

		fetch();
		// Disposing cancels only the request currently in flight, and ends the deferred
		// maintenance if no page has succeeded yet.
		return Disposable.Create(() =>
		{
			if (currentResult != null)
			{
				currentResult.Cancel();
			}

			if (deferredMaintenanceDuringLoading != null)
			{
				deferredMaintenanceDuringLoading.Dispose();
			}
		});
	}

	public override bool IsFinal
	{
		get { return true; }
	}
}
