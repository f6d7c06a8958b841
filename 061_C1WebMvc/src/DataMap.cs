#if SCRIPTS
using System;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using System.Web.Mvc;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides ASP.NET MVC interface for <see cref="Lib.DataMap"/>. The DataMap class provides a way to
    /// represent data in columns as more meaningful and user-friendly text, for example, replacing a code
    /// with a corresponding word, or enhancing display at run time.
    /// </summary>
    public class DataMap : IItemsSourceContainer<object>
    {
        private IItemsSource<object> _itemsSource;
        private readonly HtmlHelper _helper;

        internal TDataSource GetDataSource<TDataSource>() where TDataSource : BaseCollectionViewService<object>
        {
            return BaseCollectionViewService<object>.GetDataSource<TDataSource>(this, this._helper);
        }

        private void Initialize()
        {
            this.SortByDisplayValues = false;
        }

        /// <summary>
        /// Gets or sets the property path used to retrieve the display values for the data map.
        /// </summary>
        public string DisplayMemberPath { get; set; }

        /// <summary>
        /// Gets or sets the property path used to retrieve the input values for the data map.
        /// </summary>
        public string SelectedValuePath { get; set; }

        /// <summary>
        /// Gets or sets the name of the JavaScript function to call when the <see cref="Lib.DataMap.Map"/> property changes.
        /// </summary>
        [Json("mapChanged")]
        public string OnClientMapChanged { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether user can specify text not in the items source.
        /// </summary>
        public bool IsEditable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to sort items source by display values.
        /// </summary>
        [DefaultValue(false)]
        public bool SortByDisplayValues { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataMap"/> class.
        /// </summary>
        public DataMap()
            : this((HtmlHelper)null)
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="DataMap"/> class.
        /// </summary>
        /// <param name="helper">An HtmlHelper object that is used to create a new instance.</param>
        public DataMap(HtmlHelper helper)
        {
            this.Initialize();

            this._helper = helper;
        }

        /// <summary>
        /// Gets or sets <see cref="IItemsSource{Object}" /> which contains items for display and selectable value
        /// on client-side.
        /// </summary>
        [JsonConverter(typeof(ServiceConverter))]
        public IItemsSource<object> ItemsSource
        {
            get
            {
                if (_itemsSource == null && _helper != null)
                {
                    _itemsSource = new CollectionViewService<object>(_helper, null);
                }

                return this._itemsSource;
            }
            set { this._itemsSource = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeItemsSource()
        {
            return ItemsSource != null && (!string.IsNullOrEmpty(ItemsSource.ReadActionUrl) || ItemsSource.SourceCollection != null);
        }
    }
}
#endif
