using System.ComponentModel;
using System.IO;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Mvc.Rendering;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the base generic class of all C1 MVC items bound controls.
    /// </summary>
    public abstract class ItemsBoundControl<T> : Control, IItemsSourceContainer<T>
    {
        private IItemsSource<T> _itemsSource;

        /// <summary>
        /// Returns the startup script for the control.
        /// </summary>
        protected override void RegisterStartupScript(TextWriter writer)
        {
            // in case user sets ItemsSource (i.e. not ItemsSourceId) it requires registration of scripts immediately
            // on each refresh. We have to do this from here, since new instance of service may be created in user code,
            // and user code is executed after scripts of child components already rendered. So we execute in case of 
            // array binding here to make it work without callbacks.
            if (ItemsSource is BaseCollectionViewService<T> service)
            {
                // An ItemsSource given as a service object has its script written inline, before
                // the control's own script, so the client service exists when the control is
                // created.
                service.RenderScripts(writer, false);
            }
            base.RegisterStartupScript(writer);
        }

        /// <summary>
        /// Defines components which are children of this one. This method is called each time control on page is about to be rendered,
        /// and it must be called exactly once for each of those calls. This method adds child components to Components collection.
        /// Client controls may override their behavior. Not recommended to call in user code.
        /// </summary>
        protected override void CreateChildComponents()
        {
            base.CreateChildComponents();
            // Only a service assigned directly through ItemsSource is added as a child; one
            // referenced by ItemsSourceId is left out.
            if (ItemsSource is BaseCollectionViewService<T> service)
            {
                Components.Add(service);
            }
        }

        internal TDataSource GetDataSource<TDataSource>() where TDataSource : BaseCollectionViewService<T>
        {
            return BaseCollectionViewService<T>.GetDataSource<TDataSource>(this, Helper);
        }

        private IItemsSource<T> _GetItemsSource()
        {
            // Reading ItemsSource creates a default CollectionViewService on first access, so it
            // is never null unless set to null.
            return _itemsSource ?? (_itemsSource = new CollectionViewService<T>(Helper));
        }

        private void _SetItemsSource(IItemsSource<T> value)
        {
            _itemsSource = value;
        }

        [DoNotObfuscate]
        internal virtual bool _ShouldSerializeItemsSource()
        {
            // When ItemsSourceId is set, the control references the service by id and the inline
            // ItemsSource is not serialized.
            return string.IsNullOrEmpty(ItemsSourceId);
        }

        internal void DisableServerRead()
        {
            // Only a CollectionViewService has server reads to turn off; other source types are
            // left as they are.
            if (ItemsSource is CollectionViewService<T> service)
            {
                service.DisableServerRead = true;
            }
        }

        /// <summary>
        /// Creates a new instance of ItemsBoundControl.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/></param>
        /// <param name="selector">CSS selector string that defines the part of the document that the control will wrap.</param>
        protected ItemsBoundControl(IHtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets the dataset that will be used to generate the content.
        /// </summary>
        [Json(1)]
        [JsonConverter(typeof(ServiceConverter))]
        public virtual IItemsSource<T> ItemsSource
        {
            get { return _GetItemsSource(); }
            set { _SetItemsSource(value); }
        }

        /// <summary>
        /// Determines whether serializer should write item source back to client.
        /// </summary>
        /// <returns>A value indicating whether item source should be serialized.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeItemsSource()
        {
            return _ShouldSerializeItemsSource();
        }

        /// <summary>
        /// Gets or sets the id of the collection view service which is used to provide data points for the FlexChart.
        /// </summary>
        [Json(true, 1, "itemsSource")]
        [JsonConverter(typeof(ServiceConverter))]
        public virtual string ItemsSourceId
        {
            get;
            set;
        }
    }
}
