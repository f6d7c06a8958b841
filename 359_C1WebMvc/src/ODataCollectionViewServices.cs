using System.Collections.Generic;
using System.ComponentModel;
using C1.Web.Mvc.Grid;
using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    // The OData collection view services, as the 316 design-time models and 061's MVC 5 service hold them, made for
    // ASP.NET Core (an IHtmlHelper constructor, as every component here has): the client reads the table of an
    // OData service (ServiceUrl, TableName) itself.

    /// <summary>
    /// The base of the services that read their data from an OData service.
    /// </summary>
    public abstract class BaseODataCollectionViewService<T> : BaseCollectionViewService<T>
    {
        private IDictionary<string, object> _requestHeaders;
        private IDictionary<string, DataType> _dataTypes;

        protected BaseODataCollectionViewService(IHtmlHelper helper)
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

    /// <summary>
    /// A service that reads an OData table, paging, sorting and filtering on the server by default.
    /// </summary>
    public class ODataCollectionViewService<T> : BaseODataCollectionViewService<T>
    {
        public ODataCollectionViewService(IHtmlHelper helper)
            : base(helper)
        {
            PageOnServer = true;
            SortOnServer = true;
            FilterOnServer = true;
            DeferCommits = false;
        }

        internal override string ClientClass
        {
            get { return "ODataCollectionView"; }
        }

        [DefaultValue(true)]
        public bool PageOnServer { get; set; }

        [DefaultValue(true)]
        public bool SortOnServer { get; set; }

        [DefaultValue(true)]
        public bool FilterOnServer { get; set; }

        [DefaultValue(false)]
        public bool DeferCommits { get; set; }
    }

    /// <summary>
    /// A service that reads an OData table as the client scrolls through it.
    /// </summary>
    public class ODataVirtualCollectionViewService<T> : BaseODataCollectionViewService<T>
    {
        public ODataVirtualCollectionViewService(IHtmlHelper helper)
            : base(helper)
        {
        }

        internal override string ClientClass
        {
            get { return "ODataVirtualCollectionView"; }
        }
    }
}
