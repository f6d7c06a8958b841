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
    using Grid;

    /// <summary>
    /// Represents a base class of OData services that expose CollectionView properties and methods to the client. This class is abstract.
    /// </summary>
    public abstract class BaseODataCollectionViewService<T> : BaseCollectionViewService<T>
    {
        private IDictionary<string, object> _requestHeaders;
        private IDictionary<string, DataType> _dataTypes;
        private string _serviceUrl;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseODataCollectionViewService{T}"/> class.
        /// </summary>
        protected BaseODataCollectionViewService()
        {
            Initialize();
        }

        private IDictionary<string, object> _GetRequestHeaders()
        {
            return _requestHeaders ?? (_requestHeaders = new Dictionary<string, object>());
        }

        private IDictionary<string, DataType> _GetDataTypes()
        {
            return _dataTypes ?? (_dataTypes = new Dictionary<string, DataType>());
        }

        private string _GetServiceUrl()
        {
            return _serviceUrl;
        }

        private void _SetServiceUrl(string value)
        {
            _serviceUrl = value;
        }
        
        private void Initialize()
        {
            InferDataTypes = true;
        }

        /// <summary>
        /// Gets or sets name of the table where OData items are stored.
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// Gets or sets an array containing the names of the fields to retrieve from the data source.
        /// </summary>
        [C1HtmlHelperConverter(typeof(StringArrayHtmlHelperConverter))]
        [C1TagHelperConverter(typeof(StringArrayWithSeparatorTagHelperConverter))]
        public string[] Fields { get; set; }


        /// <summary>
        /// Gets an associative array of custom HTTP headers to send server on every request.
        /// </summary>
        [C1Ignore]
        public IDictionary<string, object> RequestHeaders
        {
            get { return _GetRequestHeaders(); }
        }

        /// <summary>
        /// Gets or sets an array of fields that should be treated as OData keys.
        /// </summary>
        [C1HtmlHelperConverter(typeof(StringArrayHtmlHelperConverter))]
        [C1TagHelperConverter(typeof(StringArrayWithSeparatorTagHelperConverter))]
        public string[] Keys { get; set; }

        /// <summary>
        /// Gets a dictionary that specifies the OData data types of the fields you need for filtering and sorting data.
        /// </summary>
        [C1Ignore]
        public IDictionary<string, DataType> DataTypes
        {
            get { return _GetDataTypes(); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the CollectionView should infer data types of non-obvious fields.
        /// </summary>
        [DefaultValue(true)]
        public bool InferDataTypes { get; set; }


        /// <summary>
        /// Gets or sets an expression that describes the filter condition to be sent as Filter parameter to OData services.
        /// </summary>
        public string FilterDefinition { get; set; }

        /// <summary>
        /// Gets or sets the OData protocol version of the endpoint referenced in the <see cref="BaseCollectionViewService{T}.Source"/> property.
        /// </summary>
        [C1TagHelperName("version")]
        public double? ODataVersion { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to use for handling the event raised before any data is loaded.
        /// </summary>
        public string OnClientLoading { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to use for handling the event raised after data is loaded.
        /// </summary>
        public string OnClientLoaded { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to use for handling the event raised when an error occurs.
        /// </summary>
        public override string OnClientError { get; set; }


        /// <summary>
        /// Gets or sets the end point URI of an OData service.
        /// </summary>
        public string ServiceUrl
        {
            get { return _GetServiceUrl(); }
            set { _SetServiceUrl(value); }
        }

        /// <summary>
        /// Gets or sets the name of the function to be invoked on the revived object when parse response JSON object. When specify this property, <c></c>
        /// is enabled and the response JSON object takes the revived object as "this" context.
        /// </summary>
        public virtual string JsonReviver { get; set; }

        /// <summary>
        /// Gets or sets a string that specifies the navigation properties to be retrieved from related entities for OData service.
        /// </summary>
        public string Expand { get; set; }
    }
}
