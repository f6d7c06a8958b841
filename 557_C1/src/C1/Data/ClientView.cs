namespace C1.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using C1.Data.ClientDb;
    using C1.Data.DataSource;
    using C1.LiveLinq;
    using C1.LiveLinq.Expressions;
    using C1.LiveLinq.LiveViews;
    using C1.LiveLinq.LiveViews.Relation;

    /// <summary>
    /// Represents a client-side data view to a server-side entity.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <remarks>Obtain an instance by calling <see cref="ClientScope.GetItemsLateBound{T}"/> method.</remarks>
    public class ClientView<T> : View<T>, IClientView, IControlHandlerSource
    {
        /// <summary>
        /// Every ClientView wraps a ClientViewBase operator, and loading, state and scope are all
        /// delegated to it.
        /// </summary>
        internal ClientViewBase<T> Root
        {
            get { return (ClientViewBase<T>)RootOp; }
        }

        /// <summary>
        /// Gets scope of this view.
        /// </summary>
        public ClientScope Scope
        {
            get { return Root.Scope; }
        }

        ClientTable IClientView.Table
        {
            get { return this.Root.Table; }
        }

        /// <summary>
        /// AutoLoad is turned on for every new wrapper; the implementation gets a back reference to
        /// this wrapper and its load and property events are forwarded.
        /// </summary>
        internal ClientView(ClientViewBase<T> viewImpl)
            : base(viewImpl)
        {
            AutoLoad = true;
            viewImpl._wrapper = this;
            viewImpl.ViewLoaded += OnLoaded;
            viewImpl.PropertyChanged += OnRootPropertyChanged;
        }

        /// <summary>
        /// Returns a new view over the same root; this view is unchanged.
        /// </summary>
        public virtual ClientView<T> AsFiltered(Expression<Func<T, bool>> predicate)
        {
            Argument.NotNull(predicate, "predicate");
            return new WhereViewImpl<T>(Root, predicate.ToFunc()).TypedWrapper;
        }

        /// <summary>
        /// The selector is also compiled with its result boxed to object, so the filter can compare
        /// against a FilterKey of any type.
        /// </summary>
        public virtual FilteredView<T> AsFilteredBound<TKey>(Expression<Func<T, TKey>> keySelector)
        {
            Argument.NotNull(keySelector, "keySelector");
            // Convert boxes value-type keys; the lambda reuses the selector's own parameters so
            // its body stays bound.
            var keySelectorAsObject = Expression.Lambda<Func<T, object>>(Expression.Convert(keySelector.Body, typeof(object)), keySelector.Parameters);
            return (FilteredView<T>)((ClientViewBase<T>)new FilteredViewImpl<T>(Root, keySelector, keySelectorAsObject.Compile())).TypedWrapper;
        }

        /// <summary>
        /// Load relative to the entity's member of entity type of T to this ClientView.
        /// </summary>
        /// <param name="path">Path of entity member</param>
        /// <returns></returns>
        /// <remarks>
        /// <example>
        /// <code>
        /// ClientView&lt;Customer&gt; clientView = serverDbContext.Customers.ToClientView(scope);
        /// clientView.Include("Orders");
        /// </code>
        /// </example>
        /// </remarks>
        public virtual ClientView<T> Include(string path)
        {
            return new PathIncludeView<T>(Root, path).TypedWrapper;
        }

        IClientView IClientView.Include(string path)
        {
            return Include(path);
        }

        /// <summary>
        /// Create a <see cref="PagingView{T}"/> from this <see cref="ClientView{T}"/>.
        /// </summary>
        /// <typeparam name="TKey">Type of sorting key.</typeparam>
        /// <param name="sortKeySelector">sorting key of items.</param>
        /// <param name="pageSize"> page size of pagination.</param>
        /// <returns>A new <see cref="PagingView{T}"/>.</returns>
        public PagingView<T> Paging<TKey>(Expression<Func<T, TKey>> sortKeySelector, int pageSize)
        {
            return Paging<TKey>(sortKeySelector, true, pageSize);
        }

        /// <summary>
        /// Create a <see cref="PagingView{T}"/> from this <see cref="ClientView{T}"/>.
        /// </summary>
        /// <typeparam name="TKey">Type of sorting key.</typeparam>
        /// <param name="sortKeySelector">sorting key of items.</param>
        /// <param name="pageSize"> page size of pagination.</param>
        /// <param name="ascending">Whether items are sorted in ascending order.</param>
        /// <returns>A new <see cref="PagingView{T}"/>.</returns>
        public PagingView<T> Paging<TKey>(Expression<Func<T, TKey>> sortKeySelector, bool ascending, int pageSize)
        {
            return CreatePagingView(GenerateRemoteQueryOrderKeys<TKey>(sortKeySelector, ascending), pageSize);
        }


        /// <summary>
        /// The page size is passed through the FilterFactories initializer of PagedViewImpl.
        /// </summary>
        internal virtual PagingView<T> CreatePagingView(IList<IRemoteQueryOrderKey<T>> orderKeys, int pageSize)
        {
            return (PagingView<T>)new PagedViewImpl<T>(Root, orderKeys) { FilterFactories = pageSize }.TypedWrapper;
        }

        /// <summary>
        /// Create a <see cref="ProgressiveView{T}"/> base on ClientView.
        /// </summary>
        /// <typeparam name="TKey">Type of sorting key.</typeparam>
        /// <param name="sortKeySelector">sorting key of items.</param>
        /// <param name="loadSize">Number of data item that client load in one batch.</param>
        /// <returns>A <see cref="ProgressiveView{T}"/>.</returns>
        public ProgressiveView<T> ProgressiveLoading<TKey>(Expression<Func<T, TKey>> sortKeySelector, int loadSize)
        {
            return this.ProgressiveLoading<TKey>(sortKeySelector, true, loadSize);
        }

        /// <summary>
        /// Create a <see cref="ProgressiveView{T}"/> base on ClientView.
        /// </summary>
        /// <typeparam name="TKey">Type of sorting key.</typeparam>
        /// <param name="sortKeySelector">sorting key of items.</param>
        /// <param name="ascending">Whether items are sorted in ascending order.</param>
        /// <param name="loadSize">Number of data item that client load in one batch.</param>
        /// <returns>A <see cref="ProgressiveView{T}"/>.</returns>
        public ProgressiveView<T> ProgressiveLoading<TKey>(Expression<Func<T, TKey>> sortKeySelector, bool ascending, int loadSize)
        {
            return CreateProgressiveView(GenerateRemoteQueryOrderKeys<TKey>(sortKeySelector, ascending), loadSize);
        }

        internal virtual ProgressiveView<T> CreateProgressiveView(IEnumerable<IRemoteQueryOrderKey<T>> orderKeys, int loadSize)
        {
            return (ProgressiveView<T>)new ProgressiveViewImpl<T>(Root, orderKeys, loadSize).TypedWrapper;
        }

        /// <summary>
        /// Only a single sort key is supported; a null selector throws ArgumentNullException.
        /// </summary>
        private IRemoteQueryOrderKey<T>[] GenerateRemoteQueryOrderKeys<TKey>(Expression<Func<T, TKey>> sortKeySelector, bool ascending)
        {
            Argument.NotNull(sortKeySelector, "sortKeySelector");
            return new IRemoteQueryOrderKey<T>[] { new RemoteOrderKey<T, TKey>(sortKeySelector.ToFunc(), ascending) };
        }

        /// <summary>
        /// Gets or sets whether this view automatically loads data from the server before first being read.
        /// </summary>
        public bool AutoLoad
        {
            get { return Root.AutoLoad; }
            set { Root.AutoLoad = value; }
        }

        /// <summary>
        /// Always acts on the root, so loading a derived view loads the underlying query.
        /// </summary>
        internal void LoadInternal(bool refresh)
        {
            Root.Load(refresh);
        }

        /// <summary>
        /// Read records corresponding to the query from the server.
        /// </summary>
        public void Load()
        {
            LoadInternal(false);
        }

        /// <summary>
        /// Reload records corresponding to the query from the server.
        /// </summary>
        public void Refresh()
        {
            LoadInternal(true);
        }

        /// <summary>
        /// Cancel the loading execution on the client-side.
        /// </summary>
        public void CancelLoad()
        {
            Root.CancelLoad();
        }


        /// <summary>
        /// Whether the view is loading entities.
        /// </summary>
        public bool IsLoading
        {
            get { return Root.IsLoadingData; }
        }

        /// <summary>
        /// Whether the view is loaded.
        /// </summary>
        public bool IsLoaded
        {
            get { return Root.HasLoaded; }
        }


        /// <summary>
        /// Raised when the loading completes or cancels.
        /// </summary>
        public event EventHandler<ClientViewLoadedEventArgs> Loaded;

        /// <summary>
        /// The handler is copied to a local first so a concurrent unsubscribe cannot null it
        /// between the check and the call.
        /// </summary>
        internal virtual void OnLoaded(ClientViewLoadedEventArgs e)
        {
            var t = Loaded;
            if (t != null)
            {
                t(this, e);
            }
        }

        #region IHandlerBinder members

        LookupInfo IControlHandlerSource.GetLookupInfo(string path)
        {
            return LookupInfo.GetFrom(Scope, ItemType, path);
        }

        // For ClientView it always returns a dummy instance.
        IDisposable IControlHandlerSource.AttachControlHandler(object control, BaseControlHandler handler)
        {
            return C1.LiveLinq.Utils.Disposable.Empty;
        }

        System.ComponentModel.ICollectionView IControlHandlerSource.View
        {
            get { return this; }
        }

        #endregion

        IDisposable IClientView.Bind(Action<SourceChangeEventArgs<object>> callback)
        {
            return base.Bind(callback);
        }

        System.ComponentModel.ICollectionView IClientView.CreateCollectionView()
        {
            return base.CreateCollectionView();
        }

        /// <summary>
        /// Re-raised with this wrapper as sender so bindings see the view they bound to.
        /// </summary>
        private void OnRootPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base._propertyChanged(this, e);
        }
    }
}
