using System.ComponentModel;
using System.Web.Mvc;
using System.Web.UI;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines a control that contains items which binds to data.
    /// </summary>
    /// <typeparam name="T">The item type.</typeparam>
    public abstract class ItemsBoundControl<T> : Control, IItemsSourceContainer<T>
    {
        /// <summary>
        /// Created lazily on first read, so a control that never touches ItemsSource allocates no
        /// service.
        /// </summary>
        IItemsSource<T> _itemsSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemsBoundControl{T}" /> class.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector string.</param>
        protected ItemsBoundControl(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <inheritdoc />
        protected override void RegisterStartupScript(HtmlTextWriter writer)
        {
            // Only a server-side collection view has scripts to emit; a plain IItemsSource
            // contributes nothing here.
            var cvs = this.ItemsSource as BaseCollectionViewService<T>;
            if (cvs != null)
            {
                // These scripts are written before the base startup script, so the collection view
                // exists before the control script can use it.
                cvs.RenderScripts(writer, false);
            }

            base.RegisterStartupScript(writer);
        }

        /// <inheritdoc />
        protected override void CreateChildComponents()
        {
            // Base child components are added first; the collection view service is appended after
            // them.
            base.CreateChildComponents();

            var cvs = ItemsSource as BaseCollectionViewService<T>;
            if (cvs != null)
            {
                // Registering the service as a child component lets it take part in rendering with
                // the control.
                Components.Add(cvs);
            }
        }

        /// <summary>
        /// Gets the data source from the <see cref="ItemsSource"/> property.
        /// </summary>
        /// <typeparam name="TDataSource">The type of data source.</typeparam>
        /// <returns>The data source of type of <typeparamref name="TDataSource"/>.</returns>
        internal TDataSource GetDataSource<TDataSource>() where TDataSource : BaseCollectionViewService<T>
        {
            return BaseCollectionViewService<T>.GetDataSource<TDataSource>(this, Helper);
        }

        #region Script serializable properties

        IItemsSource<T> _GetItemsSource()
        {
            // The getter never returns null: reading ItemsSource after it was set to null creates
            // a new default service.
            return _itemsSource ?? (_itemsSource = new CollectionViewService<T>(this.Helper));
        }

        void _SetItemsSource(IItemsSource<T> value)
        {
            _itemsSource = value;
        }

        /// <summary>Gets or sets the collection view that provides data for the control. </summary>
        [Json]
        [JsonConverter(typeof(ServiceConverter))]
        virtual public IItemsSource<T> ItemsSource
        {
            get { return _GetItemsSource(); }
            set { _SetItemsSource(value); }
        }

        [DoNotObfuscate]
        internal virtual bool _ShouldSerializeItemsSource()
        {
            // When ItemsSourceId names a client-side variable, the server collection is not
            // serialized, so both are never sent.
            return string.IsNullOrEmpty(ItemsSourceId);
        }

        /// <summary>Determines whether the <see cref="ItemsSource"/> property is serialized.</summary>
        /// <returns>True if the property is serialized, otherwise false.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeItemsSource()
        {
            return _ShouldSerializeItemsSource();
        }

        /// <summary>Gets or sets the name of JavaScript variable that has the collection view on the client.</summary>
        [Json(true, 1, "itemsSource")]
        [JsonConverter(typeof(ServiceConverter))]
        virtual public string ItemsSourceId { get; set; }

        #endregion

        internal void DisableServerRead()
        {
            // Only the default CollectionViewService can have server reads turned off; other
            // sources are left unchanged. Reading ItemsSource here creates the default service if
            // none exists.
            var cvs = ItemsSource as CollectionViewService<T>;
            if (cvs != null)
            {
                cvs.DisableServerRead = true;
            }
        }
    }
}
