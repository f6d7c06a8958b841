// The MVC 5 read of 359's CollectionViewService<T>, written from its callers (FlexGridBase<T>.HandleCallBack, which
// hooks BeginningQuery, and SortHelper.ExecuteWithRequest): a callback naming the service is answered with the page
// of items its request asks for, sorted (by display values where the grid's data maps ask for it) and paged.
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc
{
    public partial class CollectionViewService<T>
    {
        /// <summary>
        /// Raised with the request data before the query runs; the handlers may change the request.
        /// </summary>
        internal event Action<CollectionViewRequest<T>> BeginningQuery;

        internal override bool HandleCallBack(CallbackManager cbm)
        {
            if (cbm.CallbackId != Id)
                return base.HandleCallBack(cbm);
            cbm.Respond(Query(cbm.GetRequestData<CollectionViewRequest<T>>() ?? new CollectionViewRequest<T>()));
            return true;
        }

        internal CollectionViewResponse<T> Query(CollectionViewRequest<T> request)
        {
            var view = (CollectionView<T>)CollectionView;
            if (BeginningQuery != null)
                BeginningQuery(request);
            if (request.SortDescriptions != null)
            {
                view.SortDescriptions.Clear();
                foreach (var sd in request.SortDescriptions)
                    view.SortDescriptions.Add(sd);
            }
            view.DisplayMaps = request.ExtraRequestData[SortHelper.DisplayMapsKey] as IDictionary<string, DataMapInfo>;
            view.PageSize = request.PageSize;
            view.MoveToPage(request.PageIndex);
            view.Skip = request.Skip;
            view.Top = request.Top;
            view.Refresh();
            return new CollectionViewResponse<T>
            {
                Items = view.Items.ToList(),
                PageIndex = view.PageIndex,
                TotalItemCount = view.TotalItemCount,
                Skip = request.Skip,
                Success = true
            };
        }
    }
}
