namespace C1.Web.Mvc.Fluent
{
    using C1.Web.Mvc;
    using C1.Web.Mvc.Chart;
    using C1.Web.Mvc.Serialization;
    using System.Collections.Generic;
    using System.Linq;
    using System;

    /// <summary>
    /// Defines the base class for all chart series builders.
    /// </summary>
	public partial class ChartSeriesBaseBuilder<T, TControl, TBuilder>
	{
        /// <summary>
        /// Bind <see cref="CollectionView"/> to the ReadActionUrl.
        /// </summary>
        /// <param name="readActionUrl"></param>
        public TBuilder Bind(string readActionUrl)
        {
            // This stores only the URL on the CollectionViewService<T> data source. BindingX and
            // Binding are left unchanged.
            this.Object.GetDataSource<CollectionViewService<T>>().ReadActionUrl = readActionUrl;
            return (TBuilder)this;
        }

        /// <summary>
        /// Bind <see cref="CollectionView"/> to the ReadActionUrl and bind x data field from collection object.
        /// </summary>
        /// <param name="xDataFieldName">X data field name</param>
        /// <param name="readActionUrl">read action url</param>
        public TBuilder Bind(string xDataFieldName, string readActionUrl)
        {
            // With two strings, the first is the X field and the second is the URL. A single
            // string is treated as the URL only.
            this.BindingX(xDataFieldName);
            this.Bind(readActionUrl);
            return (TBuilder)this;
        }

		/// <summary>
        /// Bind <see cref="CollectionView"/> to the ReadActionUrl, bind x data field and value data field from collection object.
        /// </summary>
        /// <param name="xDataFieldName">X data field name</param>
        /// <param name="valueProperty">value data field name</param>
        /// <param name="readActionUrl">read action url</param>
		public TBuilder Bind(string xDataFieldName, string valueProperty, string readActionUrl)
		{
			// Argument order is X field, then value field, then URL. Swapping them compiles but
			// binds the wrong names.
			this.BindingX(xDataFieldName);
			this.Binding(valueProperty);
			this.Bind(readActionUrl);
			return (TBuilder)this;
		}

        /// <summary>
        /// Bind collection view to <paramref name="sourceCollection"/>.
        /// </summary>
        /// <param name="sourceCollection">The source collection</param>
        /// <returns></returns>
        public TBuilder Bind(IEnumerable<T> sourceCollection)
        {
            // The collection is assigned as given, without enumeration here. A lazy sequence is
            // therefore not evaluated at this point.
            this.Object.GetDataSource<CollectionViewService<T>>().SourceCollection = sourceCollection;
            return (TBuilder)this;
        }

        /// <summary>
        /// Bind collection view to <paramref name="sourceCollection"/>. and bind X axis data field from collection object.
        /// </summary>
        /// <param name="sourceCollection">A collection of object</param>
        /// <param name="xDataFieldName">X data field name</param>
        public TBuilder Bind(string xDataFieldName, IEnumerable<T> sourceCollection)
        {
            // The field names are set before the source is attached. Each name only sets a
            // property, so the data source does not depend on this order.
            this.BindingX(xDataFieldName);
            this.Bind(sourceCollection);
            return (TBuilder)this;
        }

		/// <summary>
        /// Bind collection view to <paramref name="sourceCollection"/>, bind X axis data field and value from collection object.
        /// </summary>
        /// <param name="sourceCollection">A collection of object</param>
        /// <param name="xDataFieldName">X data field name</param>
        /// <param name="valueProperty">value property</param>
        public TBuilder Bind(string xDataFieldName, string valueProperty, IEnumerable<T> sourceCollection)
        {
            this.BindingX(xDataFieldName);
            this.Binding(valueProperty);
            this.Bind(sourceCollection);
            return (TBuilder)this;
        }

        /// <summary>
        /// Configure about <see cref="CollectionView"/> service via build action.
        /// </summary>
        /// <param name="build">The action used to configure <see cref="CollectionView"/> service building.</param>
        /// <returns>Current builder.</returns>
        public TBuilder BindODataSource(Action<ODataCollectionViewServiceBuilder<T>> build)
        {
            // This requests ODataCollectionViewService<T>, a different type from the one the other
            // Bind overloads use.
            build(new ODataCollectionViewServiceBuilder<T>(this.Object.GetDataSource<ODataCollectionViewService<T>>()));
            return (TBuilder)this;
        }

        /// <summary>
        /// Configure about <see cref="CollectionView"/> service via build action.
        /// </summary>
        /// <param name="build">The action used to configure <see cref="CollectionView"/> service building.</param>
        /// <returns>Current builder.</returns>
        public virtual TBuilder BindODataVirtualSource(Action<ODataVirtualCollectionViewServiceBuilder<T>> build)
        {
            // This method is virtual, so derived builders can change how a virtual OData source is
            // attached.
            build(new ODataVirtualCollectionViewServiceBuilder<T>(this.Object.GetDataSource<ODataVirtualCollectionViewService<T>>()));
            return (TBuilder)this;
        }
	}
}
