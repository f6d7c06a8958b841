// The MVC 5 base of the OData collection view services (061's ODataCollectionViewService and
// ODataVirtualCollectionViewService derive from it), written from those callers as 359_C1WebMvc has it, on
// System.Web.Mvc's HtmlHelper: the client reads the table of an OData service (ServiceUrl, TableName) itself.
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.Mvc;
using C1.Web.Mvc.Grid;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The base of the services that read their data from an OData service.
    /// </summary>
    public abstract class BaseODataCollectionViewService<T> : BaseCollectionViewService<T>
    {
        private IDictionary<string, object> _requestHeaders;
        private IDictionary<string, DataType> _dataTypes;

        protected BaseODataCollectionViewService(HtmlHelper helper)
            : base(helper)
        {
            InferDataTypes = true;
        }

        public string TableName { get; set; }

        public string[] Fields { get; set; }

        public IDictionary<string, object> RequestHeaders
        {
            get { return _requestHeaders ?? (_requestHeaders = new Dictionary<string, object>()); }
        }

        public string[] Keys { get; set; }

        public IDictionary<string, DataType> DataTypes
        {
            get { return _dataTypes ?? (_dataTypes = new Dictionary<string, DataType>()); }
        }

        [DefaultValue(true)]
        public bool InferDataTypes { get; set; }

        public string FilterDefinition { get; set; }

        [C1.JsonNet.Json("oDataVersion")]
        public double? ODataVersion { get; set; }

        [C1.JsonNet.JsonConverter(typeof(C1.JsonNet.Converters.FunctionConverter))]
        public string OnClientLoading { get; set; }

        [C1.JsonNet.JsonConverter(typeof(C1.JsonNet.Converters.FunctionConverter))]
        public string OnClientLoaded { get; set; }

        public string ServiceUrl { get; set; }

        [C1.JsonNet.JsonConverter(typeof(C1.JsonNet.Converters.FunctionConverter))]
        public virtual string JsonReviver { get; set; }

        public string Expand { get; set; }
    }
}
