using System;
using System.Collections.Generic;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides a fluent API for configuring <see cref="DataMap"/>.
    /// </summary>
    public class DataMapBuilder : BaseBuilder<DataMap, DataMapBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataMapBuilder"/> class.
        /// </summary>
        /// <param name="obj">Control object</param>
        public DataMapBuilder(DataMap obj)
            : base(obj)
        {
        }

        /// <summary>
        /// Sets the binding value to use as the value displayed for each item in the legend, For example, "name".
        /// </summary>
        /// <param name="value">value</param>
        /// <returns>Current builder.</returns>
        public DataMapBuilder DisplayMemberPath(string value)
        {
            // The path is stored as given, with no check against the fields of the bound items.
            Object.DisplayMemberPath = value;
            return this;
        }

        /// <summary>
        /// Sets the binding value to use as the value of the SelectedValue property, for instance "value".
        /// </summary>
        /// <param name="value">value</param>
        /// <returns>Current builder.</returns>        
        public DataMapBuilder SelectedValuePath(string value)
        {
            Object.SelectedValuePath = value;
            return this;
        }

        /// <summary>
        /// Sets a expression handler that gets called when <see cref="C1.Web.Mvc.DataMap.SelectedValue"/> has changed.
        /// </summary>
        /// <param name="value">The expression handler</param>
        /// <returns>Current builder.</returns>
        public DataMapBuilder OnClientMapChanged(string value)
        {
            Object.OnClientMapChanged  = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value that determines whether the map can be edited by changing the selection with keyboard or
        /// mouse input.
        /// </summary>
        /// <param name="value">value</param>
        /// <returns>Current builder.</returns>
        public DataMapBuilder IsEditable(bool value)
        {
            Object.IsEditable = value;
            return this;
        }

        /// <summary>
        /// Sets a value indicating whether to sort the items by <see cref="C1.Web.Mvc.DataMap.DisplayMemberPath"/>. 
        /// </summary>
        /// <param name="value">value</param>
        /// <returns>Current builder.</returns>  
        public DataMapBuilder SortByDisplayValues(bool value)
        {
            // Sorting is keyed on DisplayMemberPath, so that path also needs to be set.
            Object.SortByDisplayValues = value;
            return this;
        }

        /// <summary>
        /// Bind <see cref="CollectionView"/> to the itemsSource.
        /// </summary>
        /// <param name="itemsSourceBuild">The collection view service.</param>
        public DataMapBuilder Bind(Action<CollectionViewServiceBuilder<object>> itemsSourceBuild)
        {
            // Every Bind overload on this builder goes through this method. The map's items are
            // therefore typed as object.
            itemsSourceBuild(new CollectionViewServiceBuilder<object>(this.Object.GetDataSource<CollectionViewService<object>>()));
            return this;
        }

        /// <summary>
        /// Sets the object that provides the items of the map.
        /// </summary>
        /// <param name="sourceCollection">The object that provides the items of the map.</param>
        /// <returns>Current builder.</returns>
        public DataMapBuilder Bind(IEnumerable<object> sourceCollection)
        {
            // IEnumerable<T> is covariant, so any sequence of a reference type converts here, for
            // example List<string>. Sequences of value types, such as List<int>, do not convert.
            return this.Bind(cvsb => cvsb.Bind(sourceCollection));
        }

        /// <summary>
        /// Sets the URL which represent the endpoint for the Read operation.
        /// </summary>
        /// <param name="readActionUrl">url</param>
        /// <returns>Current builder.</returns>  
        public DataMapBuilder Bind(string readActionUrl)
        {
            // This sets only the read URL. The display and value paths still need
            // DisplayMemberPath and SelectedValuePath.
            return this.Bind(cvsb => cvsb.Bind(readActionUrl));
        }

        /// <summary>
        /// Configure <see cref="ODataVirtualCollectionView{T}"/> via the action.
        /// </summary>
        /// <param name="build">The action used to configure ODataVirtualCollectionView building.</param>
        /// <returns></returns>
        public DataMapBuilder BindODataVirtualSource(Action<ODataVirtualCollectionViewServiceBuilder<object>> build)
        {
            // This requests ODataVirtualCollectionViewService<object>, not the
            // CollectionViewService<object> that Bind uses.
            build(new ODataVirtualCollectionViewServiceBuilder<object>(this.Object.GetDataSource<ODataVirtualCollectionViewService<object>>()));
            return this;
        }

        /// <summary>
        /// Configure <see cref="ODataCollectionView"/> via the action.
        /// </summary>
        /// <param name="build">The action used to configure ODataCollectionView building.</param>
        /// <returns></returns>
        public DataMapBuilder BindODataSource(Action<ODataCollectionViewServiceBuilder<object>> build)
        {
            build(new ODataCollectionViewServiceBuilder<object>(this.Object.GetDataSource<ODataCollectionViewService<object>>()));
            return this;
        }
    }
}
