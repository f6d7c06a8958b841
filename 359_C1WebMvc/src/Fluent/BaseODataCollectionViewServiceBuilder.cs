using System;
using System.Collections.Generic;
using C1.Web.Mvc.Grid;
using Microsoft.AspNetCore.Mvc.ViewFeatures;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides a declarative syntax for populating a <see cref="BaseODataCollectionViewService{T}" /> component.
    /// </summary>
    /// <typeparam name="T">
    /// The type of data bound to the control from an <see cref="ControlBuilder{TControl,TBuilder}.Bind(IEnumerable{T})" /> call.
    /// </typeparam>
    /// <typeparam name="TControl">The type of editor to create from this builder.</typeparam>
    /// <typeparam name="TBuilder">The type of builder to use to populate the editor component.</typeparam>
    public abstract class BaseODataCollectionViewServiceBuilder<T, TControl, TBuilder> : BaseCollectionViewServiceBuilder<T, TControl, TBuilder>
        where TControl : BaseODataCollectionViewService<T>
        where TBuilder : BaseODataCollectionViewServiceBuilder<T, TControl, TBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseODataCollectionViewServiceBuilder{T,TControl,TBuilder}"/> class.
        /// </summary>
        /// <param name="component">The component.</param>
        protected BaseODataCollectionViewServiceBuilder(TControl component)
            : base(component)
        {
        }

        /// <summary>
        /// Indicates to merge the request headers.
        /// </summary>
        /// <param name="value">The value of the request headers.</param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder RequestHeaders(IDictionary<string, object> value)
        {
            // A null dictionary throws here. Entries with existing keys are overwritten and other
            // headers are kept, which makes this a merge rather than a replacement.
            foreach (var keyValuePair in value)
            {
                this.Object.RequestHeaders[keyValuePair.Key] = keyValuePair.Value;
            }

            return this as TBuilder;
        }

        /// <summary>
        /// Indicates to merge the request headers.
        /// </summary>
        /// <param name="value">The value of the request headers.</param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder RequestHeaders(object value)
        {
            // Property names of the anonymous object become keys, with underscores turned into
            // hyphens by AnonymousObjectToHtmlAttributes; for example, new { X_Custom = 1 }
            // becomes the header key "X-Custom".
            return this.RequestHeaders(HtmlHelper.AnonymousObjectToHtmlAttributes(value));
        }

        /// <summary>
        /// Indicates to add a request header.
        /// </summary>
        /// <param name="key">The key of the request header.</param>
        /// <param name="value">The value of the request header.</param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder RequestHeader(string key, object value)
        {
            // Overwrites any existing header with the same key.
            this.Object.RequestHeaders[key] = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="BaseODataCollectionViewService{T}.DataTypes"/> property.
        /// </summary>
        /// <param name="value">The data(parameter) types for the specified columns.</param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder DataTypes(IDictionary<string, DataType> value)
        {
            // Merges by key in the same way as RequestHeaders; a null dictionary throws.
            foreach (var keyValuePair in value)
            {
                this.Object.DataTypes[keyValuePair.Key] = keyValuePair.Value;
            }

            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="BaseODataCollectionViewService{T}.DataTypes"/> property.
        /// </summary>
        /// <param name="fieldName"> The name of column whose data type set.</param>
        /// <param name="dataType">The data(parameter) types for the specified columns.</param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder DataType(string fieldName, DataType dataType)
        {
            this.Object.DataTypes[fieldName] = dataType;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="BaseODataCollectionViewService{T}.Fields"/> property.
        /// </summary>
        /// <param name="value">Array containing fields to select when performing an edit operation.</param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder Fields(params string[] value)
        {
            // Replaces any previously set array instead of appending to it.
            this.Object.Fields = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="BaseODataCollectionViewService{T}.Keys"/> property.
        /// </summary>
        /// <param name="value">Specifies an array of fields that define the primary key.</param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder Keys(params string[] value)
        {
            // Replaces rather than merges the array, unlike the dictionary-based setters above.
            this.Object.Keys = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="BaseODataCollectionViewService{T}.TableName"/> property.
        /// </summary>
        /// <param name="value">Name of the target database table.</param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder TableName(string value)
        {
            this.Object.TableName = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="BaseODataCollectionViewService{T}.InferDataTypes"/> property.
        /// </summary>
        /// <param name="value">
        /// Indicates whether or not to interpret untyped values in the POST data.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder InferDataTypes(bool value)
        {
            this.Object.InferDataTypes = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="BaseODataCollectionViewService{T}.FilterDefinition"/> property.
        /// </summary>
        /// <param name="value">
        /// The filter definition used to read data from the server.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder FilterDefinition(string value)
        {
            this.Object.FilterDefinition = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="BaseODataCollectionViewService{T}.ODataVersion"/> property.
        /// </summary>
        /// <param name="value">
        /// The version of the OData API.Please specify the OData version according to the data API you are using.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder ODataVersion(double? value)
        {
            // Nullable, so null is stored as an unset version rather than as a number.
            this.Object.ODataVersion = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="BaseODataCollectionViewService{T}.OnClientLoading"/> property.
        /// </summary>
        /// <param name="value">
        /// The expression of OnClientLoading event.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder OnClientLoading(string value)
        {
            this.Object.OnClientLoading = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="BaseODataCollectionViewService{T}.OnClientLoaded"/> property.
        /// </summary>
        /// <param name="value">
        /// The expression of OnClientLoaded event.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder OnClientLoaded(string value)
        {
            this.Object.OnClientLoaded = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Called if it fail to invoke AJAX requests (i.e. HTTP communication error, .NET error, Java error, PHP error, etc).
        /// </summary>
        /// <param name="value">
        /// The setup function of OnClientError event.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public override TBuilder OnClientError(string value)
        {
            // The override only calls the base setter and narrows the visibility attribute back to
            // normal browsing; the behaviour is the same as the base method.
            base.OnClientError(value);
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the url of the service providing the data. If this value is null or empty string, local data will be used.
        /// </summary>
        /// <param name="value">
        /// The url of the service providing the data. If this value is null or empty string, local data will be used.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder ServiceUrl(string value)
        {
            // Per the docs, a null or empty URL makes the service use local data.
            this.Object.ServiceUrl = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="BaseODataCollectionViewService{T}.JsonReviver"/> property.
        /// </summary>
        /// <param name="value">
        /// The value of the JsonReviver property.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public virtual TBuilder JsonReviver(string value)
        {
            this.Object.JsonReviver = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets additional data to retrieve from the server about the data type mentioned in the data bound directive.
        /// </summary>
        /// <param name="value">
        /// Additional data to retrieve from the server about the data type mentioned in the data bound directive.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder Expand(string value)
        {
            this.Object.Expand = value;
            return this as TBuilder;
        }
    }
}
