using System;
using System.Collections.Generic;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides a declarative syntax for items-bound control.
    /// </summary>
    /// <typeparam name="T">
    /// The type of data bound to the control from an <see cref="ItemsBoundControlBuilder{T,TControl,TBuilder}.Bind(IEnumerable{T})" /> call.
    /// </typeparam>
    /// <typeparam name="TControl">The type of FlexGrid.</typeparam>
    /// <typeparam name="TBuilder">The type of builder to use to populate the FlexGrid component.</typeparam>
    public abstract class ItemsBoundControlBuilder<T, TControl, TBuilder> : ControlBuilder<TControl, TBuilder>
        where TControl : ItemsBoundControl<T>
        where TBuilder : ItemsBoundControlBuilder<T, TControl, TBuilder>
    {
        /// <summary>
        /// Specifies the data source for a items-bound control to be the CollectionViewService.
        /// </summary>
        /// <param name="build">
        /// Delegate to initialize the <see cref="CollectionViewServiceBuilder{T}"/> .
        /// </param>
        /// <returns>
        /// The current <see cref="ItemsBoundControlBuilder{T,TControl,TBuilder}" />.
        /// </returns>
        /// <remarks>
        /// Call this method to initialize and configure the data source without specifying a data source instance.
        /// </remarks>
        public virtual TBuilder Bind(Action<CollectionViewServiceBuilder<T>> build)
        {
            // GetDataSource is asked for the specific service type, so each Bind variant
            // configures a service of its own kind on the control.
            build(new CollectionViewServiceBuilder<T>(this.Object.GetDataSource<CollectionViewService<T>>()));
            return (TBuilder)this;
        }

        /// <summary>
        /// Specifies the data source for a items-bound control to be the CollectionViewService
        /// and bind the source collection to CollectionViewService.
        /// </summary>
        /// <param name="value">
        /// The data to use for populating the items-bound control.
        /// </param>
        /// <returns>
        /// The current <see cref="ControlBuilder{TControl,TBuilder}" />.
        /// </returns>
        /// <remarks>
        /// Call this method to initialize and configure the data source without specifying a data source instance.
        /// </remarks>
        public virtual TBuilder Bind(IEnumerable<T> value)
        {
            // Routes through the delegate overload so that a subclass override of Bind(Action)
            // also applies here.
            return this.Bind(cvsb => cvsb.Bind(value));
        }

        /// <summary>
        /// Specifies the data source for a items-bound control to be the CollectionViewService and
        /// and bind the url of the service providing the data to CollectionViewService.
        /// </summary>
        /// <param name="value">
        /// The url of the service providing the data. If this value is null or empty string, local data will be used.
        /// </param>
        /// <returns>
        /// The current <see cref="ItemsBoundControlBuilder{T,TControl,TBuilder}" />.
        /// </returns>
        /// <remarks>
        /// Call this method to initialize and configure the data source without specifying a data source instance.
        /// </remarks>
        public virtual TBuilder Bind(string value)
        {
            // Same routing as above; the string is the service URL, not a source id.
            return this.Bind(cvsb => cvsb.Bind(value));
        }

        /// <summary>
        /// Specifies the data source for a items-bound control to be an ODataVirtualCollectionViewService.
        /// </summary>
        /// <param name="build">
        /// The build.
        /// </param>
        /// <returns>
        /// The current <see cref="ItemsBoundControlBuilder{T,TControl,TBuilder}"/>.
        /// </returns>
        /// <remarks>
        /// Call this method to initialize and configure the data source without specifying a data source instance.
        /// </remarks>
        public virtual TBuilder BindODataVirtualSource(Action<ODataVirtualCollectionViewServiceBuilder<T>> build)
        {
            // Uses the virtual OData service type, whose builder turns paging and grouping calls
            // into no-ops.
            build(new ODataVirtualCollectionViewServiceBuilder<T>(this.Object.GetDataSource<ODataVirtualCollectionViewService<T>>()));
            return (TBuilder)this;
        }

        /// <summary>
        /// Specifies the data source for a items-bound control to be an ODataCollectionViewService.
        /// </summary>
        /// <param name="build">
        /// The build.
        /// </param>
        /// <returns>
        /// The current <see cref="ItemsBoundControlBuilder{T,TControl,TBuilder}"/>.
        /// </returns>
        /// <remarks>
        /// Call this method to initialize and configure the data source without specifying a data source instance.
        /// </remarks>
        public virtual TBuilder BindODataSource(Action<ODataCollectionViewServiceBuilder<T>> build)
        {
            build(new ODataCollectionViewServiceBuilder<T>(this.Object.GetDataSource<ODataCollectionViewService<T>>()));
            return (TBuilder)this;
        }

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemsBoundControlBuilder{T,TControl,TBuilder}"/> class.
        /// </summary>
        protected ItemsBoundControlBuilder(TControl component)
            : base(component)
        {
        }

        #endregion

        /// <summary>
        /// Sets the id of the data source of a items-bound control.
        /// </summary>
        /// <param name="value">
        /// The id of the data source of the items-bound control.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public virtual TBuilder ItemsSourceId(string value)
        {
            // Sets only the id; it is not reconciled here with a data source configured by Bind.
            this.Object.ItemsSourceId = value;
            return this as TBuilder;
        }
    }
}
