/*
 * Turns a ClientView and a set of load parameters into a filtered, included and optionally paged
 * or progressive view, then starts loading it. ApplyParameters builds the derived view, returning
 * null with an exception through its out argument on any failure. LoadCore calls it, hooks the
 * view's Changed and Loaded events so the first-data callback fires exactly once and the
 * completion callback fires on load end, starts the load, and returns a handle that cancels it.
 * ViewLoadContext is the bound view handed to the first-data callback.
 */
using System;
using System.Linq;
using C1.LiveLinq;
using C1.LiveLinq.LiveViews;
using System.Linq.Expressions;
using C1.Data;
using C1.Data.DataSource;

internal class ClientViewLoader : ViewLoaderBase
{
    #region Load

    #region client sided loads

    public ClientView<T> ApplyParameters<T>(ClientView<T> baseView, LoadParameters loadParams, out ClientViewSourceException e)
    {
        e = null;
        // Any positive page or load size means items arrive in slices, which needs a stable order.
        var takeSkipUsed = loadParams.PageSize > 0 || loadParams.LoadSize > 0;
        // Key fallback is requested only when slicing, so a stable order can still be found when
        // no sorts are given.
        var orderKeys = FilterExpressionBuilder.GetOrderKeysWithKeyFallback<T>(loadParams.Sorts, loadParams.Table.Group.Database, takeSkipUsed, out e);
        if (e != null)
            return null;
        // Slicing with no order at all is refused with an error, since the slice contents would be
        // undefined.
        if (takeSkipUsed && !orderKeys.Any())
        {
            e = new ClientViewSourceException(EMData.ClientViewSource_SortsAreMissing);
            return null;
        }
        foreach (var i in loadParams.Includes)
            baseView = baseView.Include(i);
        var filterExpr = FilterExpressionBuilder.TryBuildFilterPredicate<T>(loadParams.Filters, loadParams.FilterOperator, loadParams.Culture, out e);
        if (e != null)
            return null;
        if (filterExpr != null)
            baseView = baseView.AsFiltered(filterExpr);
        // Without order keys the view stays unpaged and unsliced; with them, a positive page size
        // selects a paging view, and otherwise a progressive view loads LoadSize items at a time.
        if (orderKeys.Any())
        {
            if (loadParams.PageSize > 0)
            {
                var pagingView = baseView.CreatePagingView(orderKeys, loadParams.PageSize);
                pagingView.LoadSize = loadParams.LoadSize;
                pagingView.PageIndex = loadParams.PageIndex;
                baseView = pagingView;
            }
            else
            {
                baseView = baseView.CreateProgressiveView(orderKeys, loadParams.LoadSize);
            }
        }
        baseView.MoveToFirstOnReset = loadParams.MoveToFirstOnReset;
        return baseView;
    }

    public override IDisposable LoadCore<T>(ClientView<T> baseView, LoadParameters parameters, Action<IBoundView> onLoaded, Action<ClientViewLoadedEventArgs> onLoadedCompletely, out ClientView<T> view, out ClientViewSourceException error)
    {
        view = ApplyParameters(baseView, parameters, out error);
        // On failure nothing is subscribed or loaded and an empty disposable is returned, so
        // neither callback ever runs.
        if (error != null)
            return C1.LiveLinq.Utils.Disposable.Empty;
        var thisView = view;
        var raisedLoaded = false;
        EventHandler<SourceChangeEventArgs<T>> onViewChanged = null;
        // Shared by both handlers; the raisedLoaded flag makes onLoaded run at most once,
        // whichever event arrives first.
        Action onViewLoaded = () =>
        {
            if (!raisedLoaded)
            {
                thisView.Changed -= onViewChanged;
                raisedLoaded = true;
                onLoaded(new ViewLoadContext<T>(parameters, thisView));
            }
        };
        onViewChanged = (s, e) =>
        {
            // Only a reset or an added item signals that data has arrived; other change types are
            // ignored.
            var csc = e.ChangeType == SourceChangeType.Reset || e.ChangeType == SourceChangeType.Add;
            if (csc)
                onViewLoaded();
        };
        // Both handlers are attached before LoadInternal so that events raised during the load
        // call are not missed.
        view.Changed += onViewChanged;
        EventHandler<ClientViewLoadedEventArgs> onViewLoadedCompletely = null;
        onViewLoadedCompletely = (s, e) =>
        {
            onViewLoaded();
            thisView.Loaded -= onViewLoadedCompletely;
            onLoadedCompletely(e);
        };
        view.Loaded += onViewLoadedCompletely;
        view.LoadInternal(parameters.AdvanceLoad);
        // Disposing the handle cancels the load in progress.
        return C1.LiveLinq.Utils.Disposable.Create(view.CancelLoad);
    }

    private class ViewLoadContext<T0> : LoadContextBase
    {
        private readonly ClientView<T0> _tableView;

        public ViewLoadContext(LoadParameters parameters, ClientView<T0> view) : base(parameters, view)
        {
            _tableView = view;
        }

        /// <summary>
        /// Forwards the value to LoadSize only when the view supports load sizing; other views
        /// ignore it.
        /// </summary>
        public override void SetPosition(int value)
        {
            var loadSizing = _tableView as ILoadSizing;
            if (loadSizing != null)
                loadSizing.LoadSize = value;
        }

        public override void SetReadOnly(bool value)
        {
            _tableView.MoveToFirstOnReset = value;
        }
    }

    #endregion

    #endregion
}
