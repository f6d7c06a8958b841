using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System.Text.Encodings.Web;
using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// The BaseODataCollectionViewServiceTagHelper is the base class for OData services tag helpers.
    /// </summary>
    public abstract class BaseODataCollectionViewServiceTagHelper<T, TControl> : BaseCollectionViewServiceTagHelper<T, TControl> where TControl : BaseODataCollectionViewService<T>
    {
        /// <summary>
        /// Name of appropriate CollectionView collection.
        /// </summary>
        /// <value>Value of "BaseODataCollectionViewServices".</value>
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }

        /// <summary>
        /// The collection name is fixed per tag helper; the base class uses it to pick which
        /// collection of the parent this service is added to.
        /// </summary>
        private string _collectionName = "BaseODataCollectionViewServices";

        /// <summary>
        /// Initializes a new instance of the tag helper.
        /// </summary>
        protected BaseODataCollectionViewServiceTagHelper()
        {
        }

        /// <summary>
        /// Gets or sets the name of the data table to append to the URI
        /// when calling the Web API.
        /// </summary>
        public string TableName
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(TableName));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(TableName), value);
            }
        }

        /// <summary>
        /// Gets or sets a dictionary containing the headers to include in the request when retrieving data.
        /// </summary>
        public IDictionary<string, object> RequestHeaders
        {
            get
            {
                return InnerHelper.GetPropertyValue<IDictionary<string, object>>(nameof(RequestHeaders));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(RequestHeaders), value);
            }
        }

        /// <summary>
        /// Gets or sets the data types of the fields.
        /// </summary>
        /// <value>
        /// The data types of the fields.
        /// </value>
        [HtmlAttributeName("c1-data-types")]
        public IDictionary<string, DataType> DataTypes
        {
            get
            {
                return InnerHelper.GetPropertyValue<IDictionary<string, DataType>>(nameof(DataTypes));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(DataTypes), value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to infer the data types based on the first retrieved item and
        /// applied to the whole collection.
        /// </summary>
        public bool InferDataTypes
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(InferDataTypes), false);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(InferDataTypes), value);
            }
        }

        /// <summary>
        /// Gets or sets the filter definition.
        /// </summary>
        /// <value>
        /// The filter definition.
        /// </value>
        public string FilterDefinition
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(FilterDefinition));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(FilterDefinition), value);
            }
        }

        /// <summary>
        /// Gets or sets the version of the OData protocol used by the service (supported only up to version 4).
        /// </summary>
        /// <value>
        /// The version of the OData protocol.
        /// </value>
        [HtmlAttributeName("version")]
        public double? ODataVersion
        {
            get
            {
                return InnerHelper.GetPropertyValue<double?>(nameof(ODataVersion));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(ODataVersion), value);
            }
        }

        /// <summary>
        /// Gets or sets a handler to run when the loadDataAsync method is
        /// called but before the data is requested from the server.
        /// </summary>
        /// <value>
        /// The name of a function or lambda expression that is called before the
        /// data is requested.
        /// </value>
        public string Loading
        {
            get
            {
                // The attribute maps to the "OnClientLoading" key rather than the property name,
                // so the client handler is stored under the event name the control expects.
                return InnerHelper.GetPropertyValue<string>("OnClientLoading");
            }
            set
            {
                InnerHelper.SetPropertyValue("OnClientLoading", value);
            }
        }

        /// <summary>
        /// Gets or sets a handler to run when the loadDataAsync method is
        /// called after the data has been received from the server.
        /// </summary>
        /// <value>
        /// The name of a function or lambda expression that is called after the
        /// data has been received.
        /// </value>
        public string Loaded
        {
            get
            {
                // Stored under "OnClientLoaded", not "Loaded", so the value reaches the
                // client-side event handler setting.
                return InnerHelper.GetPropertyValue<string>("OnClientLoaded");
            }
            set
            {
                InnerHelper.SetPropertyValue("OnClientLoaded", value);
            }
        }

        /// <summary>
        /// Gets or sets a handler to run when there is 
        /// an error retrieving data from the server.
        /// </summary>
        /// <value>
        /// The name of a function or lambda expression that is called when 
        /// an error occurs retrieving data.
        /// </value>
        public override string Error
        {
            get
            {
                // Overrides the base Error to store the handler under "OnClientError".
                return InnerHelper.GetPropertyValue<string>("OnClientError");
            }
            set
            {
                InnerHelper.SetPropertyValue("OnClientError", value);
            }
        }

        /// <summary>
        /// Gets or sets the URI of the Web API call without sort or paging
        /// options (those are appended on the client).
        /// </summary>
        public string ServiceUrl
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(ServiceUrl));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(ServiceUrl), value);
            }
        }

        /// <summary>
        /// Gets or sets the json reviver.
        /// </summary>
        public virtual string JsonReviver
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(JsonReviver));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(JsonReviver), value);
            }
        }

        /// <summary>
        /// Gets or sets a comma-separated list of related entities to return with the call.
        /// </summary>
        public string Expand
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(Expand));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Expand), value);
            }
        }

        /// <summary>
        /// Fields keeps the raw text in its own field because the inner helper stores the split
        /// array, not the original string.
        /// </summary>
        string _fields;

        /// <summary>
        /// Gets or sets a list of field names to include in the view model.
        /// </summary>
        public string Fields
        {
            get { return _fields; }
            set
            {
                _fields = value;
                // Null or empty input is kept locally but never forwarded, so an empty attribute
                // leaves any earlier inner value unchanged.
                if (string.IsNullOrEmpty(_fields))
                {
                    return;
                }
                // Split on commas with no trimming: "Id, Name" yields "Id" and " Name", so spaces
                // stay part of the field names.
                InnerHelper.SetPropertyValue(nameof(Fields), value.Split(','));
            }
        }

        /// <summary>
        /// Keys keeps its raw text separately, since the inner helper receives only the split
        /// array.
        /// </summary>
        string _keys;

        /// <summary>
        /// Gets or sets a list of JSON property names that form a unique identifier provided back to OData.
        /// </summary>
        public string Keys
        {
            get { return _keys; }
            set
            {
                _keys = value;
                // An empty or null value is not forwarded, so the inner Keys setting stays unset
                // or at its previous value.
                if (string.IsNullOrEmpty(_keys))
                {
                    return;
                }
                // Each comma-separated entry becomes one key name; "A,B" gives two keys, and
                // spaces are not trimmed.
                InnerHelper.SetPropertyValue(nameof(Keys), value.Split(','));
            }
        }
    }
}
