using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;
using System.ComponentModel;
using C1.JsonNet;

#if ASPNETCORE
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
#else
using System.Web.Mvc;
#endif

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides client-side sort, group, filter, pagination capabilities and current record management capabilities to the data collection.
    /// </summary>
    /// <typeparam name="T">Type of data in the collection.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [C1TagHelperName("c1-items-source")]
    public class CollectionViewService<T> : BaseCollectionViewService<T>, IItemsSource<T>
    {
        private readonly IEditablePagedCollectionView<T> _collectionView;
        private bool _disableServerRead;
        private string _readActionUrl;
        private int? _initialItemsCount;
        private string _batchEditActionUrl;

        /// <summary>
        /// Initializes a new instance of the <see cref="CollectionViewService{T}"/> class.
        /// </summary>
        public CollectionViewService(IEnumerable<T> sourceCollection = null)
        {
            Initialize();

            _collectionView = new CollectionViewModel<T>(sourceCollection);
        }

        private void _SetDisableServerRead(bool value)
        {
            _disableServerRead = value;
        }

        private bool _GetDisableServerRead()
        {
            return _disableServerRead;
        }

        internal ICollectionView<T> CollectionView
        {
            get { return _collectionView; }
        }

        /// <summary>
        /// Gets or sets the zero-based index of the current page displayed. A value of -1 indicates that no page is displayed.
        /// </summary>
        public override int PageIndex
        {
            get { return _collectionView.PageIndex; }
            set { _collectionView.MoveToPage(value); }
        }

        /// <summary>
        /// Gets or sets the number of items displayed in one page. A value of 0 (the default) indicates that all items are displayed in one page.
        /// </summary>
        public override int PageSize
        {
            get { return _collectionView.PageSize; }
            set { _collectionView.PageSize = value; }
        }

        private string _GetReadActionUrl()
        {
            return _readActionUrl;
        }

        private void _SetReadActionUrl(string value)
        {
            _readActionUrl = value;

            // Reset local data
            _collectionView.SourceCollection = null;
        }

        private int _GetTotalItemCount()
        {
            return _collectionView.TotalItemCount;
        }

        private int? _GetInitialItemsCount()
        {
            return _initialItemsCount;
        }

        private void _SetInitialItemsCount(int? value)
        {
            _initialItemsCount = value;
        }

        private IEnumerable<T> _GetSourceCollection()
        {
            return _collectionView.SourceCollection;
        }

        private void _SetSourceCollection(IEnumerable<T> value)
        {
            _collectionView.SourceCollection = value;

            // Reset action urls
            _readActionUrl = null;
        }

        private bool _ShouldSerializeSourceCollection()
        {
            return DisableServerRead;
        }

        /// <summary>
        /// Gets a collection containing SortDescription objects that define sorting of data by one or more data fields.
        /// </summary>
        public override IList<SortDescription> SortDescriptions
        {
            get { return _collectionView.SortDescriptions; }
        }

        /// <summary>
        /// Gets a collection of GroupDescription objects that describe how the items in the collection are grouped in the view.
        /// </summary>
        public override IList<GroupDescription> GroupDescriptions
        {
            get { return _collectionView.GroupDescriptions; }
        }

        private IEnumerable<T> _GetItems()
        {
            if (!DisableServerRead && PageSize == 0)
            {
                _collectionView.Skip = 0;
                _collectionView.Top = InitialItemsCount;
            }

            return _collectionView.ToList();
        }

        private bool _ShouldSerializeItems()
        {
            return !DisableServerRead;
        }

        private Predicate<T> _GetFilter()
        {
            return _collectionView.Filter;
        }

        private void _SetFilter(Predicate<T> value)
        {
            _collectionView.Filter = value;
        }

        private string _GetBatchEditActionUrl()
        {
            return _batchEditActionUrl;
        }

        private void _SetBatchEditActionUrl(string value)
        {
            _batchEditActionUrl = value;
            BatchEdit = !string.IsNullOrEmpty(value);
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the endpoint URI of a web service which returns the JSON formatted data used to populate the service.
        /// </summary>
        [C1HtmlHelperConverter(typeof(ActionUrlConverter))]
        [C1HtmlHelperBuilderName("Bind")]
        [C1TagHelperConverter(typeof(ActionUrlConverter))]
        public override string ReadActionUrl
        {
            get { return _GetReadActionUrl(); }
            set { _SetReadActionUrl(value); }
        }

        /// <summary>
        /// Gets or sets a string that contains the URL to create a new item at server. The controller should return a "ItemResponse" object as the result.
        /// The signature of a typical action method could be something like:
        /// <see cref="public"/> ItemResponse{T} CreateFooSource(Foo newFoo)
        /// </summary>
        [C1HtmlHelperConverter(typeof(ActionUrlConverter))]
        [C1HtmlHelperBuilderName("Create")]
        [C1TagHelperConverter(typeof(ActionUrlConverter))]
        public override string CreateActionUrl { get; set; }

        /// <summary>
        /// Gets or sets a string that contains the URL to update an item at server. The controller should return a "ItemResponse" object as the result.
        /// The signature of a typical action method could be something like:
        /// <see cref="public"/> ItemResponse{T} UpdateFooSource(Foo updatedFoo)
        /// </summary>
        [C1HtmlHelperConverter(typeof(ActionUrlConverter))]
        [C1HtmlHelperBuilderName("Update")]
        [C1TagHelperConverter(typeof(ActionUrlConverter))]
        public override string UpdateActionUrl { get; set; }

        /// <summary>
        /// Gets or sets a string that contains the URL to delete an item at server. The controller should return a "ItemResponse" object as the result.
        /// The signature of a typical action method could be something like:
        /// <see cref="public"/> ItemResponse{T} DeleteFooSource(Foo foo)
        /// </summary>
        [C1HtmlHelperConverter(typeof(ActionUrlConverter))]
        [C1HtmlHelperBuilderName("Delete")]
        [C1TagHelperConverter(typeof(ActionUrlConverter))]
        public override string DeleteActionUrl { get; set; }

        /// <summary>
        /// Gets or sets if the service should disable the access to server for reading and updating data.
        /// </summary>
        public override bool DisableServerRead
        {
            get { return _GetDisableServerRead(); }
            set { _SetDisableServerRead(value); }
        }

        /// <summary>
        /// Gets the total number of the items in CollectionView. The value of this property incorporates any filters that may have been applied to the CollectionView.
        /// </summary>
        [C1Ignore]
        public int TotalItemCount
        {
            get { return _GetTotalItemCount(); }
        }


        /// <summary>
        /// Gets or sets the user-defined Source Collection that the view should be bound to.
        /// </summary>
        [C1Ignore]
        [IgnoreTemplateParameter]
        public override IEnumerable<T> SourceCollection
        {
            get { return _GetSourceCollection(); }
            set { _SetSourceCollection(value); }
        }

        /// <summary>
        /// Method used to determine whether property SourceCollection should be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSourceCollection()
        {
            return _ShouldSerializeSourceCollection();
        }

        /// <summary>
        /// Gets the collection of items managed by this view.
        /// </summary>
        [C1Ignore]
        [Json(1)]
        [IgnoreTemplateParameter]
        public IEnumerable<T> Items
        {
            get { return _GetItems(); }
        }

        /// <summary>
        /// Method used to determine whether property Items should be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeItems()
        {
            return _ShouldSerializeItems();
        }

        /// <summary>
        /// Gets or sets a filter callback for items returned in query if "DisableServerRead" is true.
        /// The method that should be used as the filter callback can be defined in controller.
        /// Items that should be included in query should return true to <see cref="Predicate{T}"/>.
        /// </summary>
        [C1Ignore]
        [IgnoreTemplateParameter]
        public override Predicate<T> Filter
        {
            get { return _GetFilter(); }
            set { _SetFilter(value); }
        }

        /// <summary>
        /// Gets or sets a string that contains the URL to batch update or commit the transaction at sever. The controller should return a "ItemResponse" object as the result.
        /// The signature of a typical action method could be something like:
        /// <see cref="public"/> DataResponse{T} BatchFoo(BatchOperatingData{T} batchData)
        /// </summary>
        [C1HtmlHelperConverter(typeof(ActionUrlConverter))]
        [C1HtmlHelperBuilderName("BatchEdit")]
        [C1TagHelperConverter(typeof(ActionUrlConverter))]
        public override string BatchEditActionUrl
        {
            get
            {
                return _GetBatchEditActionUrl();
            }
            set
            {
                _SetBatchEditActionUrl(value);
            }
        }

        /// <summary>
        /// Gets or sets the number of data items the service attempts to read from database. 
        /// This property is for the "CollectionViewService" when <see cref="P:CollectionViewService.PageSize" /> is not set.
        /// </summary>
        public override int? InitialItemsCount
        {
            get { return _GetInitialItemsCount(); }
            set { _SetInitialItemsCount(value); }
        }

        /// <summary>
        /// Gets or sets a value whether in batch edit mode or not. From this switch, for every operation performed on data items, the service will not commit it to server per item.
        /// </summary>
        [C1Ignore]
        public override bool BatchEdit { get; set; }


        /// <summary>
        /// Gets or sets the name of the function to use for collecting the query parameters for data loading.
        /// </summary>
        [C1Ignore]
        public override string OnClientQueryData { set; get; }

        /// <summary>
        /// Gets or sets the name of the function to use for handling the event raised when the query has completed.
        /// </summary>
        [C1Ignore]
        public override string OnClientQueryComplete { set; get; }

        /// <summary>
        /// Gets or sets the name of the function to use for handling the event raised before the source collection changes.
        /// </summary>
        [C1Ignore]
        public override string OnClientSourceCollectionChanging { set; get; }

        /// <summary>
        /// Gets or sets the name of the function to use for handling the event raised after the source collection has changed.
        /// </summary>
        [C1Ignore]
        public override string OnClientSourceCollectionChanged { set; get; }

        /// <summary>
        /// Gets or sets the name of the function to use for handling the event raised when an error occurs.
        /// </summary>
        [C1Ignore]
        public override string OnClientError { set; get; }

        /// <summary>
        /// Gets or sets the name of the function to use for handling the event raised after the Ajax response text is parsed into an object.
        /// </summary>
        [C1Ignore]
        public string OnClientReponseTextParsing { set; get; }

        /// <summary>
        /// Gets or sets the name of the function to use for handling the event raised before the request data is stringified.
        /// </summary>
        [C1Ignore]
        public string OnClientRequestDataStringifying { set; get; }
    }
}
