/*
 * Builds a paged VirtualView from load parameters: the root's base query receives the requested
 * includes and a filter built from the filter descriptors, and the sort descriptors become order
 * keys for the page descriptor. A filter or sort problem ends the call early, with the error in
 * the out parameter and an empty disposable. Once the first page is ready, the caller receives a
 * VirtualViewHandle that forwards page size, range and refresh settings to the view.
 */
using System;
using C1.Data;
using C1.Data.ClientDb;
using C1.Data.DataSource;
using C1.LiveLinq.Utils;

internal class ClientViewLoader2 : ViewLoaderBase
{
    private Boolean _useBackgroundThread;

    internal ClientViewLoader2(Boolean useBackgroundThread)
    {
        _useBackgroundThread = useBackgroundThread;
    }

    public override IDisposable LoadCore<T>(ClientView<T> view, LoadParameters parameters,
        Action<IBoundView> onLoaded, Action<ClientViewLoadedEventArgs> onLoadedCompletely,
        out ClientView<T> clientView, out ClientViewSourceException error)
    {
        // clientView is never assigned anything else, so callers always receive the default.
        clientView = default(ClientView<T>);
        error = null;

        var query = view.Root.CreateBaseQuery();

        foreach (String path in parameters.Includes)
            query = query.Include(path);

        var baseWhere = FilterExpressionBuilder.TryBuildFilterPredicate<T>(parameters.Filters, parameters.FilterOperator, parameters.Culture, out error);
        if (error != null)
            return Disposable.Empty;

        if (baseWhere != null)
            query = query.Where(ItemFilters.CreateFilterFromExpression<T>(baseWhere));

        var orders = FilterExpressionBuilder.GetOrderKeysWithKeyFallback<T>(parameters.Sorts, parameters.Table.Group.Database, true, out error);
        // An empty key list, even after key fallback, is turned into an error, so no VirtualView
        // is created without an ordering.
        if (error == null && orders.Count == 0)
            error = new ClientViewSourceException(EMData.VirtualView_SortingMissing);

        if (error != null)
            return Disposable.Empty;

        PageDescriptor<T> page = PageDescriptor<T>.PrepareBaseDescriptor(orders);

        var virtualView = new VirtualView<T>(view.Scope, view.Root.Table, query, page,
            parameters.PageSize, parameters.Offset, parameters.MoveToFirstOnReset, _useBackgroundThread);
        // FirstPageReady calls this handler at once if the first page has already finished, and
        // otherwise on completion; onLoaded receives the handle before onLoadedCompletely receives
        // the event args.
        virtualView.FirstPageReady += res =>
        {
            var args = ClientViewLoadedEventArgs.FromQueryResult(res);
            onLoaded(new VirtualViewHandle<T>(parameters, virtualView));
            onLoadedCompletely(args);
        };
        // The view itself is returned as the disposable for this load.
        return virtualView;
    }

    private class VirtualViewHandle<T1> : LoadContextBase, IScheduledView, IBoundView
    {
        private VirtualView<T1> view;

        public VirtualViewHandle(LoadParameters parameters, VirtualView<T1> view)
            : base(parameters, view)
        {
            this.view = view;
        }

        /// <summary>
        /// The position is ignored; loading is requested only through SetRange.
        /// </summary>
        public override void SetPosition(Int32 value)
        {
        }

        public void SetPageSize(Int32 value)
        {
            view.PageSize = value;
        }

        public void SetRange(Int32 firstIndex, Int32 count)
        {
            view.LoadItems(firstIndex, count);
        }

        public void SetTimeout(TimeSpan value)
        {
            view.AutofreshInterval = value;
        }


        public event Action<RangeRequestArgs> ValueChanged
        {
            add
            {
                view.LoadedIndicesChanged += value;
            }
            remove
            {
                view.LoadedIndicesChanged -= value;
            }
        }
    }
}
