using System;
using System.Collections.Generic;
using C1.Web.Mvc.Serialization;
using System.ComponentModel;

#if ASPNETCORE
using Microsoft.AspNetCore.Mvc;
#else
using System.Web.Mvc;
#endif

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a base class of services that expose CollectionView properties and methods to the client. This class is abstract.
    /// </summary>
    /// <typeparam name="T">Type that the definition of CollectionView object should be provided.</typeparam>
    public abstract class BaseCollectionViewService<T> : Service, IItemsSource<T>
    {
        private IList<SortDescription> _sortDescriptions;
        private IList<GroupDescription> _groupDescriptions;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseCollectionViewService{T}"/> class.
        /// </summary>
        protected BaseCollectionViewService()
        {
            Initialize();
        }

        private IList<SortDescription> _GetSortDescriptions()
        {
            return _sortDescriptions ?? (_sortDescriptions = new List<SortDescription>());
        }

        private IList<GroupDescription> _GetGroupDescriptions()
        {
            return _groupDescriptions ?? (_groupDescriptions = new List<GroupDescription>());
        }

        private string _GetOnClientCollectingQueryData()
        {
            return OnClientQueryData;
        }

        private void _SetOnClientCollectingQueryData(string value)
        {
            OnClientQueryData = value;
        }

        private void Initialize()
        {
            RefreshOnEdit = true;
            SortNulls = CollectionViewSortNulls.Last;
        }

        /// <summary>
        /// Gets or sets the zero-based index of the current page displayed. A value of -1 indicates that no page is displayed.
        /// </summary>
        [C1HtmlHelperBuilderName("MoveToPage")]
        public virtual int PageIndex { get; set; }

        /// <summary>
        /// Gets or sets the number of items displayed in one page. A value of 0 (the default) indicates that all items are displayed in one page.
        /// </summary>
        public virtual int PageSize { get; set; }


        /// <summary>
        /// Gets a collection containing SortDescription objects that define sorting of data by one or more data fields.
        /// </summary>
        [C1TagHelperName("OrderBy")]
        [C1TagHelperConverter(typeof(SortDescriptionsTagHelperConverter))]
        public virtual IList<SortDescription> SortDescriptions
        {
            get { return _GetSortDescriptions(); }
        }

        /// <summary>
        /// Gets a collection of GroupDescription objects that describe how the items in the collection are grouped in the view.
        /// </summary>
        [C1HtmlHelperConverter(typeof(GroupDescriptionsConverter))]
        [C1HtmlHelperBuilderName("GroupBy")]
        [C1TagHelperName("GroupBy")]
        [C1TagHelperConverter(typeof(GroupDescriptionsConverter))]
        public virtual IList<GroupDescription> GroupDescriptions
        {
            get { return _GetGroupDescriptions(); }
        }

        /// <summary>
        /// Gets or sets the name of the function to use for handling error.
        /// </summary>
        [C1HtmlHelperConverter(typeof(ViewFunctionConverter))]
        [C1TagHelperConverter(typeof(ViewFunctionConverter))]
        public string GetError { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to use for handling the event raised when items are added, removed, sorted, filtered or grouped.
        /// </summary>
        [C1Ignore]
        public string OnClientCollectionChanged { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to use for handling the event raised after the current item has changed.
        /// </summary>
        [C1Ignore]
        public string OnClientCurrentChanged { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to use for handling the event raised before the current item changes.
        /// </summary>
        [C1Ignore]
        public string OnClientCurrentChanging { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to use for handling the event raised when the page changes.
        /// </summary>
        [C1Ignore]
        public virtual string OnClientPageChanged { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to use for handling the event raised when the page is changing.
        /// </summary>
        [C1Ignore]
        public virtual string OnClientPageChanging { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to use for handing to create a new item in the collection-view.
        /// </summary>
        [C1Ignore]
        public virtual string NewItemCreator { get; set; }

        /// <summary>
        /// Gets or sets a string that contains the URL to read data from server. The controller should return a "DataResponse" object as the result.
        /// The signature of a typical action method could be something like:
        /// <see cref="public"/> DataResponse{T} ReadFooSource(CollectionViewContext viewContext)
        /// </summary>
        /// <remarks>
        /// This property isn't intended to use in application code and for internal use only.
        /// Setting of data through programming from client side isn't supported and may not work.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string ReadActionUrl { get; set; }

        /// <summary>
        /// Gets or sets a string that contains the URL to create a new item at server. The controller should return a "ItemResponse" object as the result.
        /// The signature of a typical action method could be something like:
        /// <see cref="public"/> ItemResponse{T} CreateFooSource(Foo newFoo)
        /// </summary>
        /// <remarks>
        /// This property isn't intended to use in application code and for internal use only.
        /// Setting of data through programming from client side isn't supported and may not work.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string CreateActionUrl { get; set; }

        /// <summary>
        /// Gets or sets a string that contains the URL to update an item at server. The controller should return a "ItemResponse" object as the result.
        /// The signature of a typical action method could be something like:
        /// <see cref="public"/> ItemResponse{T} UpdateFooSource(Foo updatedFoo)
        /// </summary>
        /// <remarks>
        /// This property isn't intended to use in application code and for internal use only.
        /// Setting of data through programming from client side isn't supported and may not work.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string UpdateActionUrl { get; set; }

        /// <summary>
        /// Gets or sets a string that contains the URL to delete an item at server. The controller should return a "ItemResponse" object as the result.
        /// The signature of a typical action method could be something like:
        /// <see cref="public"/> ItemResponse{T} DeleteFooSource(Foo foo)
        /// </summary>
        /// <remarks>
        /// This property isn't intended to use in application code and for internal use only.
        /// Setting of data through programming from client side isn't supported and may not work.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string DeleteActionUrl { get; set; }

        /// <summary>
        /// Gets or sets if the service should disable the access to server for reading and updating data.
        /// </summary>
        /// <remarks>
        /// This property isn't intended to use in application code and for internal use only.
        /// Setting of data through programming from client side isn't supported and may not work.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool DisableServerRead { get; set; }

        /// <summary>
        /// Gets or sets the user-defined Source Collection that the view should be bound to.
        /// </summary>
        /// <remarks>
        /// This property isn't intended to use in application code and for internal use only.
        /// Setting of data through programming from client side isn't supported and may not work.
        /// Data that should be bound to view should be an array-like collection that implements IEnumerable interface.
        /// </remarks>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IEnumerable<T> SourceCollection { get; set; }


        /// <summary>
        /// Gets or sets a filter callback for items returned in query if "DisableServerRead" is true.
        /// The method that should be used as the filter callback can be defined in controller.
        /// Items that should be included in query should return true to <see cref="Predicate{T}"/>.
        /// </summary>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual Predicate<T> Filter { get; set; }


        /// <summary>
        /// Gets or sets a string that contains the URL to batch update or commit the transaction at sever. The controller should return a "ItemResponse" object as the result.
        /// The signature of a typical action method could be something like:
        /// <see cref="public"/> DataResponse{T} BatchFoo(BatchOperatingData{T} batchData)
        /// </summary>
        /// <remarks>
        /// This property isn't intended to use in application code and for internal use only.
        /// Setting of data through programming from client side isn't supported and may not work.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string BatchEditActionUrl { get; set; }

        /// <summary>
        /// Gets or sets the number of data items the service attempts to read from database. 
        /// This property is for the "CollectionViewService" when <see cref="P:CollectionViewService.PageSize" /> is not set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual int? InitialItemsCount { get; set; }

        /// <summary>
        /// Gets or sets a value whether in batch edit mode or not. From this switch, for every operation performed on data items, the service will not commit it to server per item.
        /// </summary>
        /// <remarks>
        /// This property isn't intended to use in application code and for internal use only.
        /// Setting of data through programming from client side isn't supported and may not work.
        /// </remarks>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool BatchEdit { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to collecting the query parameters for data loading.
        /// </summary>
        /// <remarks>
        /// Because this property is obsolete, please use <see cref="OnClientQueryData" /> instead.
        /// </remarks>
        [C1Ignore]
        [Obsolete("Please use OnClientQueryData instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string OnClientCollectingQueryData
        {
            get { return _GetOnClientCollectingQueryData(); }
            set { _SetOnClientCollectingQueryData(value); }
        }

        /// <summary>
        /// Gets or sets the name of the function to use for collecting the query parameters for data loading.
        /// </summary>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string OnClientQueryData { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to use for handling the event raised when the query has completed.
        /// </summary>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string OnClientQueryComplete { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to use for handling the event raised before the source collection changes.
        /// </summary>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string OnClientSourceCollectionChanging { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to use for handling the event raised after the source collection has changed.
        /// </summary>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string OnClientSourceCollectionChanged { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to use for handling the event raised when an error occurs.
        /// </summary>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string OnClientError { get; set; }

        /// <summary>
        /// Gets or sets a value that determines whether the dates and times should be converted to GMT time. This useful when the server and client are on different timezones. The default value of this property is <c>false</c>.
        /// </summary>
        [C1Ignore]
        public virtual bool ShowDatesAsGmt { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to include <c>null</c> values first or last when sorting. <c>True</c> causes <c>null</c> values to be sorted first; <c>False</c> causes <c>undefined</c>, <c>null</c>, and <c>"" (empty strings)</c> to be sorted last. The default value of this property is <c>false</c>.
        /// </summary>
        /// <remarks>
        /// Because this property is obsolete, please use <see cref="SortNulls" /> instead.
        /// </remarks>
        [C1Ignore]
        [Obsolete("Please use SortNulls instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool SortNullsFirst { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to reload data from server when an item is newly added or in edit mode and finally commited.
        /// </summary>
        [C1Ignore]
        [DefaultValue(true)]
        public virtual bool RefreshOnEdit { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates the way of handling <c>null</c> values when sorting. The default value of this property is <c>CollectionViewSortNulls.Last</c>.
        /// </summary>
        [C1Ignore]
        [DefaultValue(CollectionViewSortNulls.Last)]
        public CollectionViewSortNulls SortNulls { get; set; }

        /// <summary>
        /// Gets or sets the endpoint URI of a web service which returns the JSON formatted data used to populate the service.
        /// </summary>
        [C1HtmlHelperBuilderName("Bind")]
        [C1TagHelperName("SourceCollection")]
        [C1HtmlHelperConverter(typeof(SourceCollectionConverter))]
        [C1TagHelperConverter(typeof(SourceCollectionConverter))]
        public string Source { get; set; }

        /// <summary>
        /// Method used to determine whether property BatchEditActionUrl should be serialized.
        /// </summary>
        public bool ShouldSerializeBatchEditActionUrl()
        {
            return BatchEdit;
        }
    }
}
