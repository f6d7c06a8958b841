using C1.Web.Mvc.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace C1.Web.Mvc.Olap
{
    /// <summary>
    /// Design-time model of a pivot engine. It holds at most one data source at a time: an items
    /// source, the id of another engine, a service URL, or a cube service. Setting or reading one
    /// of them clears the others.
    /// </summary>
    public class PivotEngine : Service, ISupportUpdater, IBindingHolder, IDbContextHolder, IModelTypeHolder
    {
        #region ** Fields
        IItemsSource<object> _itemsSource;
        PivotFieldCollection _fields;
        PivotFieldCollection _rowFields;
        PivotFieldCollection _columnFields;
        PivotFieldCollection _valueFields;
        PivotFieldCollection _filterFields;
        string _itemsSourceId;
        string _serviceUrl;
        CubeService _cubeService;
        #endregion

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotEngine"/> class.
        /// </summary>
        public PivotEngine()
        {
            Initialize();
        }

        private void Initialize()
        {
            ShowRowTotals = ShowTotals.GrandTotals;
            ShowColumnTotals = ShowTotals.GrandTotals;
            DefaultFilterType = FilterType.Both;
            AllowFieldEditing = true;
            Async = true;
            // Both timings are in milliseconds: 60000 is a 60 s timeout, and polling every 500 ms
            // allows up to 120 checks within it. All values here must match the DefaultValue
            // attributes on the properties.
            ServerTimeout = 60000; //default analysis service timeout: 60 seconds.
            ServerPollInterval = 500;
            ServerMaxDetail = 1000;
            SortableGroups = true;
            ExclusiveValueSearch = true;
        }
        #endregion ctor

        #region ** object model

        /// <summary>
        /// Gets or sets the id of the underlying PivotEngine which contains the cube that will be used to analyze the data.
        /// Note: When this property is set, property <see cref="ItemsSource"/> and <see cref="ServiceUrl"/> will be reset.
        /// </summary>
        [C1Ignore]
        [C1.JsonNet.Json(true, 1, "itemsSource")]
        public string ItemsSourceId 
        {
            // ItemsSourceId, ServiceUrl and CubeService share the JSON name "itemsSource". The
            // exclusive setters and ShouldSerialize checks keep only one of them present.
            get 
            { 
                return _GetItemsSourceId();
            }
            set 
            {
                _SetItemsSourceId(value);
            }
        }

        /// <summary>
        /// Determines if the instance of the ItemsSourceId should be serialzed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeItemsSourceId()
        {
            return _ShouldSerializeItemsSourceId();
        }

        /// <summary>
        /// Gets an <see cref="IItemsSource"/> used to analyze the data.
        /// </summary>
        [C1.JsonNet.Json(1)]
        [C1.Web.Mvc.Serialization.C1HtmlHelperConverter(typeof(C1.Web.Mvc.Serialization.CollectionViewServiceConverter))]
        [C1.Web.Mvc.Serialization.C1HtmlHelperBuilderName("Bind")]
        [C1.Web.Mvc.Serialization.C1TagHelperIsAttribute(false)]
        [C1.Web.Mvc.Serialization.C1TagHelperConverter(typeof(C1.Web.Mvc.Serialization.CollectionViewServiceConverter))]
        public IItemsSource<object> ItemsSource 
        {
            get
            {
                return _GetItemsSource();
            }
        }

        /// <summary>
        /// Determines if the instance of the ItemsSource should be serialzed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeItemsSource()
        {
            return _ShouldSerializeItemsSource();
        }

        /// <summary>
        /// Gets an collectionview service url to analyze the data, if <see cref="PivotEngine.ItemsSource"/> is <c>null</c>.
        /// </summary>
        [C1.JsonNet.Json(true, 1, "itemsSource")]
        public string ServiceUrl 
        {
            get 
            {
                return _GetServiceUrl();
            }
            set
            {
                _SetServiceUrl(value);
            }
        }
 
        /// <summary>
        /// Gets or sets a value that indicates if and how grand totals and subtotals are displayed for row groups.
        /// </summary>
        [DefaultValue(ShowTotals.GrandTotals)]
        public ShowTotals ShowRowTotals { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates if and how grand totals and subtotals are displayed for column groups.
        /// </summary>
        [DefaultValue(ShowTotals.GrandTotals)]
        public ShowTotals ShowColumnTotals { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether totals are placed before or after the corresponding data.
        /// </summary>
        public bool TotalsBeforeData { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether to show zeros or empty values in the result view.
        /// When this option is set to <c>true</c>, the control displays all combinations of row and column
        /// fields in the result view, even if the data set does not contain such combinations.
        /// </summary>
        public bool ShowZeros { get; set; }
        /// <summary>
        /// Gets or sets a value that indicates how the default filter is applied.
        /// </summary>
        [DefaultValue(FilterType.Both)]
        public FilterType DefaultFilterType { get; set; }
        /// <summary>
        /// Gets or sets a value that indicates whether the user can change field positions by dragging or double-clicking.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowFieldEditing{ get; set;}
        /// <summary>
        /// Gets a <see cref="PivotFieldCollection"/> with fields that the user can use to analyze the data.
        /// </summary>
        [C1Ignore]
        public PivotFieldCollection Fields
        {
            get
            {
                return _GetFields();
            }
        }
        /// <summary>
        /// Gets or sets a value that indicates whether to update the pivot view asynchronously.
        /// When this option is set to <c>true</c>, the user interface gets updated immediately, but the view is not updated until the update delay expires.Updating the view asynchronously gives better responsiveness, but can lead to visually disturbing updates (like a pivot grid shrinking vertically, then growing again soon afterwards while the view is being updated). When this option is set to <c>false</c>, the user interface gets updated synchronously after every change.
        /// </summary>
        [DefaultValue(true)]
        public bool Async { get; set; }

        /// <summary>
        /// Gets or sets the client side callback function to execute when the underlying collection
        /// view's items source has changed.
        /// </summary>
        public string OnClientItemsSourceChanged { get; set; }
        /// <summary>
        /// Gets or sets the client side callback function to execute when current view has changed.
        /// </summary>
        public string OnClientViewDefinitionChanged { get; set; }
        /// <summary>
        /// Gets or sets the client side callback function to execute when the pivot view is updating.
        /// </summary>
        public string OnClientUpdatingView { get; set; }
        /// <summary>
        /// Gets or sets the client side callback function to execute when the pivot view was updated.
        /// </summary>
        public string OnClientUpdatedView { get; set; }
        #region ** Nested fields

        /// <summary>
        /// Represents an collection of fields placed on the rows of a PivotGrid.
        /// </summary>
        [C1.Web.Mvc.Serialization.C1TagHelperIsAttribute(false)]
        public PivotFieldCollection RowFields
        {
            get
            {
                return _GetRowFields();
            }
        }

        /// <summary>
        /// Represents an collection of fields placed on the columns of a PivotGrid.
        /// </summary>
        [C1.Web.Mvc.Serialization.C1TagHelperIsAttribute(false)]
        public PivotFieldCollection ColumnFields
        {
            get
            {
                return _GetColumnFields();
            }
        }

        /// <summary>
        /// Represents an collection of fields placed on the filters of a PivotGrid.
        /// </summary>
        [C1.Web.Mvc.Serialization.C1TagHelperIsAttribute(false)]
        public PivotFieldCollection FilterFields
        {
            get
            {
                return _GetFilterFields();
            }
        }

        /// <summary>
        /// Represents an collection of fields placed on the values of a PivotGrid.
        /// </summary>
        [C1.Web.Mvc.Serialization.C1TagHelperIsAttribute(false)]
        public PivotFieldCollection ValueFields
        {
            get
            {
                return _GetValueFields();
            }
        }
        
        #endregion ** Nested files

        /// <summary>
        /// Gets or sets the function to handle exceptions on the client.
        /// </summary>
        public string OnClientError { get; set; }

        /// <summary>
        /// Gets or sets the view definition.
        /// </summary>
        /// <remarks>
        /// The view definition is a string representation of the pivot engine's current state. If the view definition is edited,
        /// changes are applied to field's setting including collapsed nodes, sorting options, etc.
        /// </remarks>
        public string ViewDefinition { get; set; }

        /// <summary>
        /// Gets or sets a timeout in milliseconds used when a request to analysis server is called. 
        /// </summary>
        [DefaultValue(60000)]
        public int ServerTimeout { get; set; }

        /// <summary>
        /// Gets or sets an interval in milliseconds to wait before checking that a request sent
        /// to the server succeeded.
        /// </summary>
        [DefaultValue(500)]
        public int ServerPollInterval { get; set; }

        /// <summary>
        /// Gets or sets a maximum number of cells to initially request for the detail data.
        /// This value is specified to limit the number of records cached by CollectionViewService in JavaScript.
        /// </summary>
        [DefaultValue(1000)]
        public int ServerMaxDetail { get; set; }


        /// <summary>
        /// Gets a <see cref="CubeService"/> used when sending requests to server.
        /// </summary>
        [C1Ignore]
        [C1.JsonNet.Json(true, 1, "itemsSource")]
        public CubeService CubeService 
        {
            get
            {
                return _GetCubeService();
            }
        }

        /// <summary>
        /// Determines if the instance of the CubeService should be serialzed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeCubeService()
        {
            return _ShouldSerializeCubeService();
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the user can sort groups by dragging columns or cells in the pivot grid.
        /// </summary>
        [DefaultValue(true)]
        public bool SortableGroups { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the underlying analysis service should
        /// initially sort the cube values.
        /// </summary>
        public bool SortOnServer { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the ValueSearch should combine the filters until the cube reaches "Zero Results" 
        /// </summary>
        [C1Ignore]
        [DefaultValue(true)]
        public bool ExclusiveValueSearch { get; set; }
        #endregion

        #region ** property access methods
        private PivotFieldCollection _GetFields()
        {
            return this._fields ?? (this._fields = new PivotFieldCollection());
        }

        /// <summary>
        /// The four axis collections are created as ViewFieldCollection, while Fields uses a plain
        /// PivotFieldCollection. All are created on first access and are never null afterwards.
        /// </summary>
        private PivotFieldCollection _GetRowFields()
        {
            return this._rowFields ?? (this._rowFields = new ViewFieldCollection());
        }
        private PivotFieldCollection _GetColumnFields()
        {
            return this._columnFields ?? (this._columnFields= new ViewFieldCollection());
        }
        private PivotFieldCollection _GetValueFields()
        {
            return this._valueFields ?? (this._valueFields = new ViewFieldCollection());
        }
        private PivotFieldCollection _GetFilterFields()
        {
            return this._filterFields ?? (this._filterFields = new ViewFieldCollection());
        }

        /// <summary>
        /// Reading ItemsSource is not free of side effects. When no items source exists, it clears
        /// the id, the URL and the cube service, then creates a collection view service with server
        /// reads disabled. Code that only needs to inspect the source should test the field
        /// instead.
        /// </summary>
        private IItemsSource<object> _GetItemsSource()
        {
            if(_itemsSource == null)
            {
                _itemsSourceId = null;
                _serviceUrl = null;
                _cubeService = null;
                _itemsSource = new CollectionViewService<object>(null);
                _itemsSource.DisableServerRead = true;
            }
            return _itemsSource;
        }

        private string _GetItemsSourceId()
        {
            return _itemsSourceId;
        }

        /// <summary>
        /// Setting the id discards the items source, URL and cube service. Setting it to null
        /// leaves the engine with no source until one of the getters creates one.
        /// </summary>
        private void _SetItemsSourceId(string value)
        {
            _itemsSource = null;
            _serviceUrl = null;
            _cubeService = null;
            _itemsSourceId = value;
        }

        private string _GetServiceUrl()
        {
            return _serviceUrl;
        }

        /// <summary>
        /// Setting the URL likewise discards the items source, id and cube service.
        /// </summary>
        private void _SetServiceUrl(string value)
        {
            _itemsSource = null;
            _itemsSourceId = null;
            _cubeService = null;
            _serviceUrl = value;
        }

        /// <summary>
        /// Reading CubeService creates one when none exists, and in that case clears the items
        /// source, id and URL.
        /// </summary>
        private CubeService _GetCubeService()
        {
            if(_cubeService == null)
            {
                _itemsSource = null;
                _itemsSourceId = null;
                _serviceUrl = null;
                _cubeService = new CubeService();
            }
            return _cubeService;
        }

        /// <summary>
        /// These checks read the fields, not the properties, so that asking whether to serialize
        /// never creates a source or clears another one.
        /// </summary>
        private bool _ShouldSerializeItemsSource()
        {
            return _itemsSource != null;
        }

        private bool _ShouldSerializeItemsSourceId()
        {
            // The id is written only when no items source exists and the id is not empty.
            return _itemsSource == null && !String.IsNullOrEmpty(ItemsSourceId);
        }

        private bool _ShouldSerializeCubeService()
        {
            return _cubeService != null;
        }
              

        [C1Ignore]
        [Browsable(false)]
        public MVCControl ParsedSetting { get; set; }

        [C1Ignore]
        [Browsable(false)]
        public IEnumerable<PivotFieldCollection> FieldsCollections
        {
            // A new list on every call, always in the order rows, columns, values, filters.
            get
            {
                return new List<PivotFieldCollection>()
                {
                    RowFields, ColumnFields, ValueFields, FilterFields
                };
            }
        }
        #endregion

        [IgnoreTemplateParameter]
        [C1Ignore]
        public IModelTypeDescription DbContextType
        {
            // Stored on the default provider, not on this engine. With no provider, the getter
            // returns null and the setter does nothing.
            get 
            {
                var provider = ServiceManager.DefaultDbContextProvider;
                if (provider != null)
                {
                    return provider.DbContextType;
                }
                return null;
            }
            set
            {
                var provider = ServiceManager.DefaultDbContextProvider;
                // OnBindingInfoChanged is raised only when the provider's value actually changes.
                if (provider != null && provider.DbContextType != value)
                {
                    provider.DbContextType = value;
                    OnBindingInfoChanged();
                }
            }
        }

        [IgnoreTemplateParameter]
        [C1Ignore]
        public string ReadActionUrl
        {
            get
            {
                // Both accessors go through ItemsSource, so they create the collection view
                // service and drop any id, URL or cube service. The setter raises
                // OnBindingInfoChanged even when the value is unchanged.
                return ItemsSource.ReadActionUrl;
            }
            set
            {
                ItemsSource.ReadActionUrl = value;
                OnBindingInfoChanged();
            }
        }

        [IgnoreTemplateParameter]
        [C1Ignore]
        public virtual IModelTypeDescription ModelType
        {
            get
            {
                var provider = ServiceManager.DefaultDbContextProvider;
                if (provider != null)
                {
                    return provider.ModelType;
                }
                return null;
            }
            // Unlike DbContextType, changing the model type does not raise OnBindingInfoChanged.
            set
            {
                var provider = ServiceManager.DefaultDbContextProvider;
                if (provider != null && provider.ModelType != value)
                {
                    provider.ModelType = value;
                }
            }
        }

        #region ** overrides

        protected override List<ClientEvent> CreateClientEvents()
        {
            // Each name matches one of the OnClient* string properties on this class.
            return new[]
            {
                "OnClientError", "OnClientItemsSourceChanged", "OnClientUpdatingView", "OnClientUpdatedView", "OnClientViewDefinitionChanged"
            }.Select(e => new ClientEvent(e)).ToList();
        }
        #endregion ** overrides

        #region ** using the code
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeServiceUrl()
        {
            // The URL is written only when neither an items source nor an id is present, and the
            // URL itself is not empty.
            return _itemsSource == null && String.IsNullOrEmpty(_itemsSourceId) && !String.IsNullOrEmpty(_serviceUrl);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeRowFields()
        {
            // Reading RowFields here creates the collection if it is absent. Whether anything is
            // written depends on the collection's own items.
            return RowFields != null && RowFields.ShouldSerializeItems();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeColumnFields()
        {
            return ColumnFields != null && ColumnFields.ShouldSerializeItems();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeValueFields()
        {
            return ValueFields != null && ValueFields.ShouldSerializeItems();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFilterFields()
        {
            return FilterFields != null && FilterFields.ShouldSerializeItems();
        }
        #endregion
    }
}
