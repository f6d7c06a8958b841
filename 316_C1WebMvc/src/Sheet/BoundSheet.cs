using C1.Web.Mvc.Serialization;
using System.ComponentModel;
using System.Web;
using C1.JsonNet;
using C1.Web.Mvc.Converters;
using C1.Web.Mvc.Services;
using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Defines a sheet that bound to items source.
    /// </summary>
    public class BoundSheet<T> : Sheet, ISupportUpdater, IBindingHolder, IDbContextHolder, IModelTypeHolder
    {
        /// <summary>
        /// Created lazily by the getter, so ItemsSource never returns null.
        /// </summary>
        private IItemsSource<T> _itemsSource;
        
        private void Initialize()
        {
        }
        
        /// <summary>
        /// Sets the data source that is used to generate this view.
        /// </summary>
        [C1HtmlHelperBuilderName("Bind")]
        [C1TagHelperIsAttribute(false)]
        [Browsable(false)]
        public IItemsSource<T> ItemsSource
        {
            // Assigning null makes the next read create a new default source.
            get { return _GetItemsSource(); }
            set { _SetItemsSource(value); }
        }
        
        /// <summary>
        /// Sets a value indicating whether the MVC Wrapper sets the ItemsSource value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeItemsSource()
        {
            return _ShouldSerializeItemsSource();
        }
        
        /// <summary>
        /// Gets or sets the data source id that is used to generate this view.
        /// </summary>
        [C1Ignore]
        [Json(true, 1, "itemsSource")]
        [Browsable(false)]
        public string ItemsSourceId { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundSheet{T}"/> class.
        /// </summary>
        public BoundSheet() : base()
        {
            Initialize();
        }

        private IItemsSource<T> _GetItemsSource()
        {
            // The default source has server reads disabled, so it does not request data until it
            // is replaced or configured.
            if (_itemsSource == null)
            {
                _itemsSource = new CollectionViewService<T>();
                _itemsSource.DisableServerRead = true;
            }
            return _itemsSource; 
        }

        private void _SetItemsSource(IItemsSource<T> value)
        {
            _itemsSource = value;
        }

        /// <summary>
        /// Written out only when the binding is dirty for the current DbContextType and ModelType.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool _ShouldSerializeItemsSource()
        {
            return ItemsSourceBinding.IsItemsSourceDirty(DbContextType, ModelType);
        }
        
        /// <summary>
        /// Gets the instance of C1.Web.Mvc.Sheet.BoundSheet represented by this wrapper.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public MVCControl ParsedSetting { get; set; }

        /// <summary>
        /// Gets a value indicating whether this sheet is bound to an existing ItemsSource.
        /// </summary>
        public override bool IsBound => true;

        #region ** IModelTypeHolder

        /// <summary>
        /// Gets or sets model type that is used to generate this view.
        /// </summary>
        [DisplayName("ModelClass")]
        [C1Description("BoundSheet_ModelType")]
        [TypeConverter(typeof(ModelTypeConverter))]
        [C1Ignore]
        public IModelTypeDescription ModelType { get; set; }


        #endregion

        #region ** IDbContextHolder

        /// <summary>
        /// Gets or sets Db Context type that is used to generate this view.
        /// </summary>
        [DisplayName("DataContext")]
        [C1Description("BoundSheet_DbContextType")]
        [TypeConverter(typeof(DbContextTypeConverter))]
        [C1Ignore]
        public IModelTypeDescription DbContextType { get; set; }

        #endregion
    }
}
