/*
 * Declares the design-time settings models for grid columns, data maps, menus, layout groups and
 * tiles, tabs, tree nodes, chart labels and tooltips, and the request and response shapes for
 * collection-view edits. Most types split construction across partial declarations: a constructor
 * calls a private Initialize that assigns starting values, and those values agree with the
 * DefaultValue attributes on the matching properties. Collection and sub-object properties are
 * get-only and lazily create their backing object on first read, so callers never see null there.
 * ColumnBase and DataMap work together: a column serializes its DataMap only when the map has an
 * items source and both member paths. DataMap decides whether it has an items source from
 * ModelType at design time, and otherwise from an entity set name looked up through the service
 * manager.
 */
namespace C1.Web.Mvc
{
    using C1.Web.Mvc.Grid;
    using C1.Web.Mvc.Serialization;
    using JsonNet;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    public abstract partial class ColumnBase
    {
        #region Members

        #region Fields

        /// <summary>
        /// Backing store for Width; _SetWidth keeps this null instead of an empty string.
        /// </summary>
        private string _width;
        /// <summary>
        /// Lazily created by _GetCellTemplate and kept for the column's lifetime.
        /// </summary>
        private CellTemplate _cellTemplate;
        private DataMap _dataMap;
        /// <summary>
        /// Child columns, created on the first read of Columns.
        /// </summary>
        private IList<Column> _columns;

        #endregion Fields

        #region Method

        /// <summary>
        /// Folds empty input into null so the getter reports one "unset" value: Width = "" reads
        /// back as null, while Width = "120" or "*" is kept as given.
        /// </summary>
        private void _SetWidth(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                _width = null;
                return;
            }
            _width = value;
        }

        private string _GetWidth()
        {
            return _width;
        }

        /// <summary>
        /// The first read creates a CellTemplate and caches it, so the CellTemplate property never
        /// returns null and every later read returns the same instance.
        /// </summary>
        private CellTemplate _GetCellTemplate()
        {
            return _cellTemplate ?? (_cellTemplate = new CellTemplate());
        }

        /// <summary>
        /// Same lazy pattern as _GetCellTemplate; any read of DataMap, including the serialization
        /// check below, creates an empty DataMap if none exists yet.
        /// </summary>
        private DataMap _GetDataMap()
        {
            if (_dataMap == null)
            {
                _dataMap = new DataMap();
            }

            return _dataMap;
        }

        /// <summary>
        /// A column's map is emitted only when all three hold: the map reports an items source,
        /// DisplayMemberPath is non-empty and SelectedValuePath is non-empty. For example, with an
        /// items source and DisplayMemberPath "Name" but an empty SelectedValuePath, the result is
        /// false. This is the same test that DataMap.IsValid makes.
        /// </summary>
        private bool _ShouldSerializeDataMap()
        {
            return DataMap.ShouldSerializeItemsSource() && !string.IsNullOrEmpty(DataMap.DisplayMemberPath) && !string.IsNullOrEmpty(DataMap.SelectedValuePath);
        }

        /// <summary>
        /// The deprecated Required property has no storage of its own; reading and writing it go
        /// straight to IsRequired, so both always hold the same value.
        /// </summary>
        private bool? _GetRequired()
        {
            return IsRequired;
        }

        private void _SetRequired(bool? value)
        {
            IsRequired = value;
        }

        /// <summary>
        /// The internal constructor limits direct subclasses to this assembly. Initialize is
        /// private to ColumnBase, so a derived class's own private Initialize does not replace it;
        /// both run, this one first.
        /// </summary>
        internal ColumnBase()
        {
            Initialize();
        }

        #endregion Method

        #endregion Members
    }

    partial class ColumnBase
    {
        #region Members

        #region Method

        /// <summary>
        /// Lazily creates the nested column list so that Columns can be get-only and still never be
        /// null.
        /// </summary>
        private IList<Column> _GetColumns()
        {
            if (_columns == null)
            {
                _columns = new List<Column>();
            }

            return _columns;
        }

        #endregion Method

        #endregion Members
    }

    partial class ColumnBase
    {
        #region Members

        #region Method

        /// <summary>
        /// DefaultValue attributes are only metadata and set nothing, so the starting values are
        /// assigned here and kept equal to the attributes. Otherwise a default-aware serializer
        /// would treat an untouched true as false, and the reverse.
        /// </summary>
        private void Initialize()
        {
            AllowDragging = true;
            AllowResizing = true;
            Visible = true;
            Aggregate = C1.Web.Mvc.Grid.Aggregate.None;
            AllowSorting = true;
            // ShowDropDown is obsolete in favor of DataMapEditor, but it is still started at true
            // to match its DefaultValue(true).
            ShowDropDown = true;
            DataMapEditor = C1.Web.Mvc.Grid.DataMapEditor.DropDownList;
        }

        #endregion Method

        #endregion Members

        #region Properties

        /// <summary>
        /// Virtual so that derived column types can replace the property and its attributes.
        /// </summary>
        [C1Description("ColumnBase_AllowDragging"), DefaultValue(true)]
        public virtual bool AllowDragging { get; set; }

        [C1Description("ColumnBase_AllowMerging")]
        public virtual bool AllowMerging { get; set; }

        [C1Description("ColumnBase_AllowResizing"), DefaultValue(true)]
        public virtual bool AllowResizing { get; set; }

        /// <summary>
        /// The tag-helper name is given explicitly, so the attribute is written as "class" and not
        /// as a name derived from CssClass.
        /// </summary>
        [C1.Web.Mvc.Serialization.C1TagHelperName("class")]
        [C1Description("ColumnBase_CssClass")]
        public string CssClass { get; set; }

        [C1Description("ColumnBase_IsContentHtml")]
        public bool IsContentHtml { get; set; }

        [C1Description("ColumnBase_IsReadOnly")]
        public bool IsReadOnly { get; set; }

        [C1Description("ColumnBase_IsSelected")]
        public bool IsSelected { get; set; }

        /// <summary>
        /// Starts as true through Initialize; the tag-helper attribute is named "is-visible".
        /// </summary>
        [C1Description("ColumnBase_Visible"), C1.Web.Mvc.Serialization.C1TagHelperName("is-visible"), DefaultValue(true)]
        public virtual bool Visible { get; set; }

        [C1Description("ColumnBase_WordWrap")]
        public virtual bool WordWrap { get; set; }

        [C1Description("ColumnBase_Aggregate"), DefaultValue(Grid.Aggregate.None)]
        public Grid.Aggregate Aggregate { get; set; }

        [C1Description("ColumnBase_Align")]
        public string Align { get; set; }

        [C1Description("ColumnBase_AllowSorting"), DefaultValue(true)]
        public bool AllowSorting { get; set; }

        /// <summary>
        /// Holds a member path; BindingConverter handles conversion from designer input.
        /// </summary>
        [C1Description("ColumnBase_Binding"), TypeConverter(typeof(C1.Web.Mvc.Converters.BindingConverter))]
        public string Binding { get; set; }

        /// <summary>
        /// Nullable, so null means no data type has been chosen. NullableEnumConverter handles the
        /// null case when the tag-helper value is written.
        /// </summary>
        [C1Description("ColumnBase_DataType"), C1.Web.Mvc.Serialization.C1TagHelperConverter(typeof(C1.Web.Mvc.Serialization.NullableEnumConverter)), C1.Web.Mvc.Serialization.C1TagHelperName("c1-data-type")]
        public Grid.DataType? DataType { get; set; }

        [C1Description("ColumnBase_Format")]
        public string Format { get; set; }

        [C1Description("ColumnBase_Header")]
        public string Header { get; set; }

        /// <summary>
        /// Carries C1Ignore and is hidden from the property grid, so it stays a plain model value.
        /// </summary>
        [C1Ignore, Browsable(false)]
        public string InputType { get; set; }

        [C1Description("ColumnBase_Mask")]
        public string Mask { get; set; }

        [C1Description("ColumnBase_MaxWidth")]
        public int? MaxWidth { get; set; }

        [C1Description("ColumnBase_MinWidth")]
        public int? MinWidth { get; set; }

        [C1Description("ColumnBase_Name")]
        public string Name { get; set; }

        /// <summary>
        /// Obsolete alias kept for compatibility; use IsRequired. It is ignored, hidden from the
        /// property grid and IntelliSense, and writes through to IsRequired.
        /// </summary>
        [C1Ignore, Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute."), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool? Required
        {
            get
            {
                return _GetRequired();
            }
            set
            {
                _SetRequired(value);
            }
        }

        /// <summary>
        /// Nullable: null means the required state was never set, as opposed to an explicit false.
        /// </summary>
        [C1Ignore, Browsable(false)]
        public bool? IsRequired { get; set; }

        /// <summary>
        /// Empty strings are stored as null by _SetWidth.
        /// </summary>
        [C1Description("ColumnBase_Width")]
        public string Width
        {
            get
            {
                return _GetWidth();
            }
            set
            {
                _SetWidth(value);
            }
        }

        /// <summary>
        /// Get-only and lazily created, so callers configure the returned template in place rather
        /// than assigning a new one.
        /// </summary>
        [C1Ignore, Browsable(false)]
        public CellTemplate CellTemplate
        {
            get
            {
                return _GetCellTemplate();
            }
        }

        [C1Description("ColumnBase_SortMemberPath"), TypeConverter(typeof(C1.Web.Mvc.Converters.BindingConverter))]
        public string SortMemberPath { get; set; }

        /// <summary>
        /// Get-only and never null. Whether it is emitted is decided by ShouldSerializeDataMap, and
        /// both the tag-helper and HTML-helper output go through DataMapConverter.
        /// </summary>
        [C1Description("ColumnBase_DataMap"), C1.Web.Mvc.Serialization.C1TagHelperIsAttribute(false), C1.Web.Mvc.Serialization.C1TagHelperConverter(typeof(C1.Web.Mvc.Serialization.DataMapConverter)), C1.Web.Mvc.Serialization.C1HtmlHelperConverter(typeof(C1.Web.Mvc.Serialization.DataMapConverter))]
        public DataMap DataMap
        {
            get
            {
                return _GetDataMap();
            }
        }

        /// <summary>
        /// Follows the ShouldSerialize naming convention that component-model serializers look up
        /// by name. It is public so those serializers can find it, and hidden from IntelliSense
        /// because it is not meant to be called directly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDataMap()
        {
            return _ShouldSerializeDataMap();
        }

        /// <summary>
        /// Obsolete setting kept for compatibility; DataMapEditor replaces it.
        /// </summary>
        [C1Ignore, Obsolete("Please use DataMapEditor instead."), EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DefaultValue(true)]
        public bool ShowDropDown { get; set; }

        [C1Description("ColumnBase_DropDownCssClass")]
        public string DropDownCssClass { get; set; }

        [C1Description("ColumnBase_MaxLength")]
        public int? MaxLength { get; set; }

        [C1Description("ColumnBase_QuickAutoSize")]
        public bool? QuickAutoSize { get; set; }


        [C1Description("ColumnBase_MultiLine")]
        public bool MultiLine { get; set; }

        [C1Description("ColumnBase_CssClassAll")]
        public string CssClassAll { get; set; }

        public string Template { get; set; }

        /// <summary>
        /// Virtual and excluded by C1Ignore, unlike Template, which has no attributes.
        /// </summary>
        [C1Ignore]
        public virtual string TemplateFunction { get; set; }

        /// <summary>
        /// Nested child columns. The list is created on demand and is filled by adding items, since
        /// the property has no setter.
        /// </summary>
        [C1.Web.Mvc.Serialization.C1TagHelperIsAttribute(false), Json(2)]
        public virtual IList<Column> Columns
        {
            get
            {
                return _GetColumns();
            }
        }

        public string CollapseTo { get; set; }

        public bool IsCollapsed { get; set; }

        /// <summary>
        /// Starts as DropDownList through Initialize, matching its DefaultValue.
        /// </summary>
        [C1.Web.Mvc.Serialization.C1TagHelperName("datamap-editor"), DefaultValue(Grid.DataMapEditor.DropDownList)]
        public virtual Grid.DataMapEditor DataMapEditor { get; set; }

        [C1Ignore]
        public string Editor { get; set; }

        [C1Description("ColumnBase_FilterType"), C1Ignore]
        public FilterType FilterType { get; set; }
        #endregion Properties
    }

    partial class ColumnBase
    {
        #region Method

        /// <summary>
        /// Returns the first non-empty label in this order: Header, then Binding, then the runtime
        /// type name. For example, Header null and Binding "Price" gives "Price"; both empty on a
        /// Column gives "Column".
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Header))
            {
                return Header;
            }

            if (!string.IsNullOrEmpty(Binding))
            {
                return Binding;
            }

            return GetType().Name;
        }

        #endregion Method
    }

    [C1.Web.Mvc.Serialization.C1TagHelperName("bratetra-column")]
    public partial class Column : ColumnBase, ISupportUpdater
    {
        #region Implement interface ISupportUpdater

        #endregion Implement interface ISupportUpdater
    }

    partial class Column
    {
        #region Members

        #region Method

        /// <summary>
        /// The ColumnBase constructor runs first and sets the shared defaults; this class's own
        /// private Initialize then runs and currently assigns nothing.
        /// </summary>
        public Column()
        {
            Initialize();
        }

        private void Initialize()
        {
        }



        #endregion Method

        #endregion Members
    }

    partial class Column
    {
        #region Properties

        /// <summary>
        /// Parser output tied to this column; hidden and excluded from serialization by C1Ignore.
        /// </summary>
        [C1Ignore, Browsable(false)]
        public Scaffolder.Support.Parser.MVCControl ParsedSetting { get; set; }
        #endregion Properties
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public partial class DataMap : IModelTypeHolder
    {
        #region Members

        #region Method

        /// <summary>
        /// Calls the private Initialize so SortByDisplayValues starts false, matching its
        /// DefaultValue.
        /// </summary>
        public DataMap()
        {
            Initialize();
        }

        /// <summary>
        /// Public hook in the ShouldSerialize naming convention; the decision is made by
        /// ShouldSerializeItemsSource_Scaffolder.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeItemsSource()
        {
            return ShouldSerializeItemsSource_Scaffolder();
        }

        #endregion Method

        #endregion Members

        #region Properties

        /// <summary>
        /// The getter never returns null: if the field is null, including after an explicit set to
        /// null, the next read creates a CollectionViewService&lt;object&gt; and caches it.
        /// </summary>
        [Browsable(false), C1.Web.Mvc.Serialization.C1HtmlHelperBuilderName("Bind"), C1.Web.Mvc.Serialization.C1TagHelperIsAttribute(false)]
        public IItemsSource<object> ItemsSource
        {
            get
            {
                if (_itemsSource == null)
                {
                    _itemsSource = new CollectionViewService<object>(null);
                }

                return _itemsSource;
            }
            set
            {
                _itemsSource = value;
            }
        }

        #endregion Properties
    }

    partial class DataMap
    {
        #region Members

        #region Fields

        /// <summary>
        /// Backing store for ItemsSource; may be null until first read.
        /// </summary>
        private IItemsSource<object> _itemsSource;
        /// <summary>
        /// Cache for EntitySetName, filled on its first non-null lookup.
        /// </summary>
        private string _entitySetName;

        #endregion Fields

        #region Method

        /// <summary>
        /// Sets the starting value to match DefaultValue(false) on SortByDisplayValues.
        /// </summary>
        private void Initialize()
        {
            SortByDisplayValues = false;
        }

        #endregion Method

        #endregion Members
    }

    partial class DataMap
    {
        #region Properties

        [C1Description("DataMap_DisplayMemberPath"), TypeConverter(typeof(C1.Web.Mvc.Converters.BindingConverter))]
        public string DisplayMemberPath { get; set; }

        [C1Description("DataMap_SelectedValuePath"), TypeConverter(typeof(C1.Web.Mvc.Converters.BindingConverter))]
        public string SelectedValuePath { get; set; }

        /// <summary>
        /// Serialized under the name "mapChanged" as given by the Json attribute, not under the
        /// property name.
        /// </summary>
        [Browsable(false), Json("mapChanged")]
        public string OnClientMapChanged { get; set; }

        [Browsable(false), C1Ignore]
        public bool IsEditable { get; set; }

        [DefaultValue(false), C1Description("DataMap_SortByDisplayValues")]
        public bool SortByDisplayValues { get; set; }

        [DefaultValue(false), C1Ignore, C1Description("DataMap_UseRemoteBinding")]
        public bool UseRemoteBinding { get; set; }

        /// <summary>
        /// The same three-part test that ColumnBase uses to decide whether a map is serialized: an
        /// items source plus both member paths non-empty.
        /// </summary>
        [Browsable(false), C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsValid
        {
            get
            {
                return ShouldSerializeItemsSource()
                    && !string.IsNullOrEmpty(DisplayMemberPath)
                    && !string.IsNullOrEmpty(SelectedValuePath);
            }
        }

        /// <summary>
        /// The source model type. At design time, ShouldSerializeItemsSource_Scaffolder uses it
        /// directly; outside design time it feeds the EntitySetName lookup.
        /// </summary>
        [TypeConverter(typeof(C1.Web.Mvc.Converters.ModelTypeConverter))]
        [DisplayName("Source"), C1Ignore, C1Description("DataMap_ModelType")]
        public IModelTypeDescription ModelType { get; set; }


        #endregion Properties
    }

    partial class DataMap
    {
        #region Method

        /// <summary>
        /// At design time, the map counts as having a source as soon as ModelType is set. Otherwise
        /// it needs a non-empty EntitySetName, and reading that may trigger the DbContext lookup.
        /// </summary>
        private bool ShouldSerializeItemsSource_Scaffolder()
        {
            if (Service.ServiceManager.IsDesignTime)
            {
                return ModelType != null;
            }
            return !string.IsNullOrEmpty(EntitySetName);
        }

        #endregion Method
    }

    partial class DataMap
    {
        #region Properties
        /// <summary>
        /// Built by plain concatenation, and null parts become empty. EntitySetName "Products",
        /// DisplayMemberPath "Name" and SelectedValuePath "Id" give "DataMap_Products_Name_Id"; an
        /// unresolved entity set gives "DataMap__Name_Id".
        /// </summary>
        [Browsable(false), C1Ignore]
        public string ViewBagName
        {
            get
            {
                return "DataMap_" + EntitySetName + "_" + DisplayMemberPath + "_" + SelectedValuePath;
            }
        }

        /// <summary>
        /// Resolved once through the default DbContext type and ModelType, then cached. A later
        /// change to ModelType does not change a cached name. A null result is not cached, so the
        /// lookup runs again on the next read.
        /// </summary>
        [Browsable(false), C1Ignore]
        public string EntitySetName
        {
            get
            {
                return _entitySetName ?? (_entitySetName = Service.ServiceManager.DbContextProvider.GetEntitySetName(Service.ServiceManager.DefaultDbContextProvider.DbContextType, ModelType));
            }
        }

        /// <summary>
        /// Same pattern as ViewBagName with "_Read" appended; the same example values give
        /// "DataMap_Products_Name_Id_Read".
        /// </summary>
        [Browsable(false), C1Ignore]
        public string ReadActionUrl
        {
            get
            {
                return "DataMap_" + EntitySetName + "_" + DisplayMemberPath + "_" + SelectedValuePath + "_Read";
            }
        }
        #endregion Properties
    }

    public partial class Menu : MenuBase<object>
    {
        #region Members

        #region Method

        /// <summary>
        /// Starts every menu with its own MenuCommand. The three member paths are the names of
        /// MenuItem's Header, Command and CommandParameter properties.
        /// </summary>
        public Menu()
        {
            Command = new MenuCommand();

            DisplayMemberPath = "Header";
            CommandPath = "Command";
            CommandParameterPath = "CommandParameter";
            // Headers are treated as HTML by default, which lets a separator item's markup header
            // render as markup.
            IsContentHtml = true;
            IsRequired = false;
        }

        #endregion Method

        #endregion Members
    }

    partial class Menu
    {
        #region Properties

        /// <summary>
        /// The override exists only to attach DefaultValue(true), matching the value the
        /// constructor assigns; storage stays in the base class.
        /// </summary>
        [DefaultValue(true)]
        public override bool IsContentHtml
        {
            get
            {
                return base.IsContentHtml;
            }
            set
            {
                base.IsContentHtml = value;
            }
        }

        /// <summary>
        /// The override exists only to attach DefaultValue(false), matching the constructor's
        /// assignment.
        /// </summary>
        [DefaultValue(false)]
        public override bool IsRequired
        {
            get
            {
                return base.IsRequired;
            }
            set
            {
                base.IsRequired = value;
            }
        }

        #endregion Properties
    }

    public partial class MenuItem
    {
        #region Members

        /// <summary>
        /// Header markup used for separator items: a full-width, one-pixel, semi-transparent
        /// horizontal rule with small vertical margins.
        /// </summary>
        private const string SeparatorMarkup = "<div class='wj-separator' style='width:100%;height:1px;margin:3px 0;background-color:rgba(0,0,0,.2)'></div>";

        #region Fields

        private bool _isSeparator;

        #endregion Fields

        #region Method

        private bool _GetIsSeparator()
        {
            return _isSeparator;
        }

        /// <summary>
        /// Setting true replaces Header with the separator markup and discards the previous header
        /// text. Setting false only clears the flag, so Header keeps the markup until it is
        /// reassigned.
        /// </summary>
        private void _SetIsSeparator(bool value)
        {
            _isSeparator = value;
            if (_isSeparator)
            {
                Header = SeparatorMarkup;
            }
        }

        private void Initialize()
        {
        }

        #endregion Method

        #endregion Members
    }

    partial class MenuItem
    {
       #region Properties

        [C1Ignore]
        public string Header { get; set; }

        [C1Ignore]
        public MenuCommand Command { get; set; }

        [C1Ignore]
        public object CommandParameter { get; set; }

        /// <summary>
        /// Assign IsSeparator after Header when both are set, because a later Header assignment
        /// replaces the markup while the flag stays true.
        /// </summary>
        [C1Ignore]
        public bool IsSeparator
        {
            get
            {
                return _GetIsSeparator();
            }
            set
            {
                _SetIsSeparator(value);
            }
        }
        #endregion Properties
    }

    public partial class AccordionPane
    {
        #region Members

        #region Method

        public AccordionPane()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Panes start visible, matching DefaultValue(true) on IsVisible.
            IsVisible = true;
        }

        #endregion Method

        #endregion Members
    }

    partial class AccordionPane
    {
        #region Properties


        [C1Ignore]
        public string Header { get; set; }

        [C1Ignore]
        public string Content { get; set; }

        [C1Ignore]
        public bool IsDisabled { get; set; }

        [C1Ignore, DefaultValue(true)]
        public bool IsVisible { get; set; }
        #endregion Properties
    }

    public partial class AutoGridGroup : Group, ISupportUpdater
    {
        #region Members

        #region Fields

        /// <summary>
        /// Tiles of this group, created on first read of Children.
        /// </summary>
        private IList<AutoGridTile> _children;

        #endregion Fields

        #region Method

        /// <summary>
        /// Lazily creates the list so that Children is get-only and never null.
        /// </summary>
        private IList<AutoGridTile> _GetChildren()
        {
            return _children ?? (_children = new List<AutoGridTile>());
        }

        #endregion Method

        #endregion Members
    }

    partial class AutoGridGroup
    {
        #region Properties
        /// <summary>
        /// Not written as a tag-helper attribute; children are filled by adding to the returned
        /// list.
        /// </summary>
        [Browsable(false), C1.Web.Mvc.Serialization.C1TagHelperIsAttribute(false)]
        public IList<AutoGridTile> Children
        {
            get
            {
                return _GetChildren();
            }
        }

        [C1Ignore, Browsable(false)]
        public Scaffolder.Support.Parser.MVCControl ParsedSetting { get; set; }
        #endregion Properties
    }

    partial class AutoGridGroup
    {
        #region Implement interface ISupportUpdater
        #endregion Implement interface ISupportUpdater
    }

    partial class AutoGridGroup
    {
        #region Members

        #region Method

        /// <summary>
        /// Initialize is currently empty, so a new group starts with no children and no parsed
        /// setting.
        /// </summary>
        public AutoGridGroup()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        #endregion Method

        #endregion Members
    }

    public partial class AutoGridTile : GridTile, ISupportUpdater
    {
        #region Implement interface ISupportUpdater

        #endregion Implement interface ISupportUpdater
    }

    partial class AutoGridTile
    {
        #region Members

        #region Method

        /// <summary>
        /// Starts from the GridTile defaults, such as AllowResize = true; this class's Initialize
        /// adds none of its own.
        /// </summary>
        public AutoGridTile()
        {
            Initialize();
        }

        private void Initialize()
        {
        }


        #endregion Method

        #endregion Members
    }

    partial class AutoGridTile
    {
        #region Properties

        [C1Ignore, Browsable(false)]
        public Scaffolder.Support.Parser.MVCControl ParsedSetting { get; set; }
        #endregion Properties
    }

    public partial class FlowTile : Tile, ISupportUpdater
    {
        #region Members

        #region Method

        public FlowTile()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Starts resizable, matching DefaultValue(true).
            AllowResize = true;
        }

        #endregion Method

        #endregion Members
    }

    partial class FlowTile
    {
        #region Properties

        [C1Description("FlowTitle_AllowResize"), DefaultValue(true)]
        public bool AllowResize { get; set; }

        /// <summary>
        /// Nullable; null means no explicit width is set, and the same holds for Height.
        /// </summary>
        [C1Description("FlowTitle_Width")]
        public int? Width { get; set; }

        [C1Description("FlowTitle_Height")]
        public int? Height { get; set; }

        [C1Ignore, Browsable(false)]
        public Scaffolder.Support.Parser.MVCControl ParsedSetting { get; set; }

        #endregion Properties
    }

    public partial class ManualGridGroup : Group, ISupportUpdater
    {
        #region Members

        #region Fields

        /// <summary>
        /// Backing list for Children, created lazily.
        /// </summary>
        private IList<ManualGridTile> _children;

        #endregion Fields

        #region Method

        private IList<ManualGridTile> _GetChildren()
        {
            return _children ?? (_children = new List<ManualGridTile>());
        }

        #endregion Method

        #endregion Members
    }

    partial class ManualGridGroup
    {
        #region Properties
        /// <summary>
        /// Get-only and never null; tiles are added to the returned list.
        /// </summary>
        [Browsable(false), C1.Web.Mvc.Serialization.C1TagHelperIsAttribute(false)]
        public IList<ManualGridTile> Children
        {
            get
            {
                return _GetChildren();
            }

        }

        [C1Ignore, Browsable(false)]
        public Scaffolder.Support.Parser.MVCControl ParsedSetting { get; set; }
        #endregion Properties
    }

    partial class ManualGridGroup
    {
        #region Implement interface ISupportUpdater
        #endregion Implement interface ISupportUpdater
    }

    partial class ManualGridGroup
    {
        #region Members

        #region Method

        public ManualGridGroup()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        #endregion Method

        #endregion Members
    }

    public partial class ManualGridTile : GridTile, ISupportUpdater
    {
        #region Implement interface ISupportUpdater

        #endregion Implement interface ISupportUpdater
    }

    partial class ManualGridTile
    {
        #region Members

        #region Method

        public ManualGridTile()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Grid positions start at row 1, column 1, matching the DefaultValue(1) attributes.
            this.Column = 1;
            Row = 1;
        }

        #endregion Method

        #endregion Members
    }

    partial class ManualGridTile
    {
        #region Properties

        /// <summary>
        /// One-based column position; see Initialize for the starting value.
        /// </summary>
        [DefaultValue(1), C1Description("ManualGridTitle_Column")]
        public int Column { get; set; }

        [DefaultValue(1), C1Description("ManualGridTitle_Row")]
        public int Row { get; set; }

        [C1Ignore, Browsable(false)]
        public Scaffolder.Support.Parser.MVCControl ParsedSetting { get; set; }
        #endregion Properties
    }

    public partial class SplitGroup : Group, ISplitLayoutItem, ISupportUpdater
    {
        #region Members

        #region Fields

        /// <summary>
        /// Typed as ISplitLayoutItem, so it can hold both SplitTile and nested SplitGroup objects.
        /// </summary>
        private IList<ISplitLayoutItem> _children;

        #endregion Fields

        #region Method

        /// <summary>
        /// Lazily creates the list so that Children never returns null.
        /// </summary>
        private IList<ISplitLayoutItem> _GetChildren()
        {
            return _children ?? (_children = new List<ISplitLayoutItem>());
        }

        #endregion Method

        #endregion Members
    }

    partial class SplitGroup
    {
        #region Properties


        /// <summary>
        /// Initialize assigns Vertical explicitly so that the stored value and the DefaultValue
        /// attribute agree.
        /// </summary>
        [C1Description("SplitGroup_Orientation"), DefaultValue(LayoutOrientation.Vertical)]
        public LayoutOrientation Orientation { get; set; }

        [C1Description("SplitGroup_Size")]
        public string Size { get; set; }

        /// <summary>
        /// HTML-helper output goes through SplitTileConverter, and the list is not written as a
        /// tag-helper attribute.
        /// </summary>
        [C1.Web.Mvc.Serialization.C1HtmlHelperConverter(typeof(C1.Web.Mvc.Serialization.SplitTileConverter))]
        [C1.Web.Mvc.Serialization.C1TagHelperIsAttribute(false)]
        [Browsable(false)]
        public IList<ISplitLayoutItem> Children
        {
            get
            {
                return _GetChildren();
            }

        }

        [C1Ignore, Browsable(false)]
        public Scaffolder.Support.Parser.MVCControl ParsedSetting { get; set; }
        #endregion Properties
    }

    partial class SplitGroup
    {
        #region Implement interface ISupportUpdater

        #endregion Implement interface ISupportUpdater
    }

    partial class SplitGroup
    {
        #region Members

        #region Method

        public SplitGroup()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Matches DefaultValue(LayoutOrientation.Vertical) on Orientation.
            Orientation = LayoutOrientation.Vertical;
        }

        #endregion Method

        #endregion Members
    }

    public partial class SplitTile : Tile, ISplitLayoutItem, ISupportUpdater
    {
        #region Members

        #region Fields

        /// <summary>
        /// Backing store for Size; empty input is stored as null.
        /// </summary>
        private string _size;

        #endregion Fields

        #region Method

        public SplitTile()
        {
            Initialize();
        }

        /// <summary>
        /// Same normalization as ColumnBase width: Size = "" reads back as null, and any other
        /// string is kept.
        /// </summary>
        private void _SetSize(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                _size = null;
                return;
            }
            _size = value;
        }

        private string _GetSize()
        {
            return _size;
        }


        private void Initialize()
        {
            // MinSize starts at 100 to match its DefaultValue. The resize limits start at
            // int.MaxValue, so a new tile has no effective resize cap unless one is set.
            MinSize = 100;
            MaxResizeWidth = int.MaxValue;
            MaxResizeHeight = int.MaxValue;
        }

        #endregion Method

        #endregion Members
    }

    partial class SplitTile
    {
        #region Properties
        [DefaultValue(100), C1Description("SplitTitle_MinSize")]
        public int MinSize { get; set; }

        [C1Description("SplitTitle_Size")]
        public string Size
        {
            get
            {
                return _GetSize();
            }
            set
            {
                _SetSize(value);
            }
        }

        /// <summary>
        /// Overridden to attach hidden, ignored metadata with a DefaultValue equal to the
        /// constructor's int.MaxValue.
        /// </summary>
        [Browsable(false), DefaultValue(int.MaxValue), C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override int MaxResizeWidth { get; set; }

        [Browsable(false), DefaultValue(int.MaxValue), C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override int MaxResizeHeight { get; set; }

        [C1Ignore, Browsable(false)]
        public Scaffolder.Support.Parser.MVCControl ParsedSetting { get; set; }
        #endregion Properties
    }

    public partial class Tab
    {
        #region Members

        #region Method

        public Tab()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Tabs start visible, matching DefaultValue(true).
            IsVisible = true;
        }

        #endregion Method

        #endregion Members
    }

    partial class Tab
    {
        #region Properties

        [C1Ignore]
        public bool IsDisabled { get; set; }

        [C1Ignore, DefaultValue(true)]
        public bool IsVisible { get; set; }

        [C1Ignore]
        public string Header { get; set; }

        [C1Ignore]
        public string Pane { get; set; }

        #endregion Properties
    }

    public partial class TreeNode
    {
        #region Members

        #region Method
        #endregion Method

        #endregion Members
    }

    partial class TreeNode
    {
        #region Members

        #region Fields

        /// <summary>
        /// Per-node data values keyed by name, created on first read of DataItem.
        /// </summary>
        private Dictionary<string, object> _dataItem;

        #endregion Fields

        #region Method
        /// <summary>
        /// Lazily creates the dictionary so DataItem is get-only and never null; callers add
        /// entries to the returned instance.
        /// </summary>
        private Dictionary<string, object> _GetDataItem()
        {
            return _dataItem ?? (_dataItem = new Dictionary<string, object>());
        }

        #endregion Method

        #endregion Members

        #region Method

        private void Initialize()
        {
        }

        #endregion Method
    }

    partial class TreeNode
    {
        #region Properties

        /// <summary>
        /// Excluded by C1Ignore, like the other node settings.
        /// </summary>
        [C1Ignore]
        public int Level { get; set; }

        [C1Ignore]
        public bool IsChecked { get; set; }

        [C1Ignore]
        public Dictionary<string, object> DataItem
        {
            get
            {
                return _GetDataItem();
            }
        }
        #endregion Properties
    }

    public partial class OperationResult 
    {
        #region Members

        #region Fields

        /// <summary>
        /// Starts true, so a fresh result reports success until Success is set false or an Error is
        /// assigned.
        /// </summary>
        private bool _success = true;
        private string _error;

        #endregion Fields

        #region Method
        /// <summary>
        /// Success is true only when no error text is present and the flag is set. For example,
        /// Success = true together with Error = "Not found" reads false; clearing Error to "" makes
        /// it read true again.
        /// </summary>
        private bool _GetSuccess()
        {
            return string.IsNullOrEmpty(Error) && _success;
        }

        private void _SetSuccess(bool value)
        {
            _success = value;
        }

        /// <summary>
        /// Never returns null: a null error, including one assigned explicitly, is replaced by
        /// string.Empty on the next read and cached.
        /// </summary>
        private string _GetError()
        {
            return _error ?? (_error = string.Empty);
        }

        private void _SetError(string value)
        {
            _error = value;
        }

        #endregion Method

        #endregion Members
    }

    partial class OperationResult
    {
        #region Members

        #region Method

        private void Initialize()
        {
        }
        #endregion Method

        #endregion Members

        #region Properties

        /// <summary>
        /// Setting true does not clear Error, so a non-empty Error still makes this read false.
        /// </summary>
        [C1Ignore]
        public bool Success
        {
            get
            {
                return _GetSuccess();
            }
            set
            {
                _SetSuccess(value);
            }
        }

        /// <summary>
        /// Any non-empty value turns Success false.
        /// </summary>
        [C1Ignore]
        public string Error
        {
            get
            {
                return _GetError();
            }
            set
            {
                _SetError(value);
            }
        }
        #endregion Properties
    }

    public partial class BatchOperatingData<T>
    {
        #region Members

        #region Method

        private void Initialize()
        {
        }
        #endregion Method

        #endregion Members
    }

    partial class BatchOperatingData<T>
    {
        #region Properties
        /// <summary>
        /// The three lists split a batch by operation; none is created automatically, so each may
        /// be null.
        /// </summary>
        [C1Ignore]
        public IList<T> ItemsCreated { get; set; }

        [C1Ignore]
        public IList<T> ItemsUpdated { get; set; }

        [C1Ignore]
        public IList<T> ItemsDeleted { get; set; }
        #endregion Properties
    }

    [C1.Web.Mvc.Serialization.C1TagHelperName("c1-flex-chart-tooltip")]
    public partial class ChartTooltip : TooltipBase
    {
        #region Members

        #region Method

        /// <summary>
        /// The internal constructor keeps creation inside this assembly; Initialize assigns
        /// nothing.
        /// </summary>
        internal ChartTooltip()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        #endregion Method

        #endregion Members
    }

    partial class ChartTooltip
    {
        #region Properties

        /// <summary>
        /// Content and Threshold carry no attributes, unlike the ignored members of the result
        /// types.
        /// </summary>
        public string Content { get; set; }
        public int Threshold { get; set; }
        #endregion Properties
    }

    public partial class CollectionViewBatchEditRequest<T> : CollectionViewRequest<T>
    {
        #region Members

        #region Method

        private void Initialize()
        {
        }
        #endregion Method

        #endregion Members
    }

    partial class CollectionViewBatchEditRequest<T>
    {
        #region Properties
        /// <summary>
        /// The batch payload, with created, updated and deleted items held separately.
        /// </summary>
        [C1Ignore]
        public BatchOperatingData<T> OperatingItems { get; set; }
        #endregion Properties
    }

    public partial class CollectionViewEditRequest<T> : CollectionViewRequest<T>
    {
        #region Members

        #region Method

        private void Initialize()
        {
        }
        #endregion Method

        #endregion Members
    }

    partial class CollectionViewEditRequest<T>
    {
        #region Properties
        /// <summary>
        /// Items of a single edit request; not created automatically.
        /// </summary>
        [C1Ignore]
        public IList<T> OperatingItems { get; set; }
        #endregion Properties
    }

    public partial class CollectionViewItemResult<T> : OperationResult
    {
        #region Members

        #region Method

        private void Initialize()
        {
        }

        #endregion Method

        #endregion Members
    }

    partial class CollectionViewItemResult<T>
    {
        #region Properties
        /// <summary>
        /// The item that an operation acted on; the success and error state come from
        /// OperationResult.
        /// </summary>
        [C1Ignore]
        public T Data { get; set; }
        #endregion Properties
    }

    public partial class CollectionViewRequest<T>
    {
        #region Members

        #region Method

        private void Initialize()
        {
        }
        #endregion Method

        #endregion Members
    }

    partial class CollectionViewRequest<T>
    {
        #region Properties
        /// <summary>
        /// Paging, sorting and range settings of the request; none has a starting value other than
        /// the type default.
        /// </summary>
        [C1Ignore]
        public CollectionView.CommandType Command { get; set; }

        [C1Ignore]
        public int PageIndex { get; set; }

        [C1Ignore]
        public int PageSize { get; set; }

        [C1Ignore]
        public IList<SortDescription> SortDescriptions { get; set; }

        [C1Ignore]
        public int Skip { get; set; }

        /// <summary>
        /// Nullable, so null means no upper limit was given, unlike Skip, which defaults to 0.
        /// </summary>
        [C1Ignore]
        public int? Top { get; set; }

        /// <summary>
        /// Column name used together with Distinct.
        /// </summary>
        [C1Ignore]
        public string Column { get; set; }
        
        [C1Ignore]
        public bool Distinct { get; set; }
        #endregion Properties
    }

    public partial class CollectionViewResponse<T> : OperationResult
    {
        #region Members

        #region Method

        private void Initialize()
        {
            // Assigns ColumnData its DefaultValue(null) explicitly.
            ColumnData = null;
        }
        #endregion Method

        #endregion Members
    }

    partial class CollectionViewResponse<T>
    {
        #region Properties
        [C1Ignore]
        public IEnumerable<T> Items { get; set; }

        [C1Ignore]
        public int PageIndex { get; set; }

        [C1Ignore]
        public int TotalItemCount { get; set; }

        [C1Ignore]
        public IEnumerable<CollectionViewItemResult<T>> OperatedItemResults { get; set; }

        [C1Ignore]
        public int Skip { get; set; }

        /// <summary>
        /// Null by default; a list is assigned only when column data is supplied.
        /// </summary>
        [C1Ignore, DefaultValue(null)]
        public IList<object> ColumnData { get; set; }
        #endregion Properties
    }

    [C1.Web.Mvc.Serialization.C1TagHelperName("c1-flex-chart-datalabel")]
    public partial class DataLabel : DataLabelBase
    {
        #region Members

        #region Method

        internal DataLabel()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Labels start above the point, matching DefaultValue(LabelPosition.Top).
            Position = C1.Web.Mvc.Chart.LabelPosition.Top;
        }

        #endregion Method

        #endregion Members
    }

    partial class DataLabel
    {
        #region Properties

        [DefaultValue(C1.Web.Mvc.Chart.LabelPosition.Top)]
        public Chart.LabelPosition Position { get; set; }

        #endregion Properties
    }

    public partial class DataLabelBase
    {
        #region Members

        #region Method

        internal DataLabelBase()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        #endregion Method

        #endregion Members
    }

    partial class DataLabelBase
    {
        #region Properties

        public string Content { get; set; }

        public bool Border { get; set; }

        [C1Ignore]
        public string OnClientRendering { get; set; }

        public bool ConnectingLine { get; set; }

        /// <summary>
        /// Shared by all data-label types; Content, Border, ConnectingLine and Offset have no
        /// starting values beyond the type defaults.
        /// </summary>
        public double Offset { get; set; }

        #endregion Properties
    }

    [C1.Web.Mvc.Serialization.C1TagHelperName("bratetra-errortip")]
    public partial class ErrorTooltip : TooltipBase
    {
        #region Members

        #region Method

        internal ErrorTooltip()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Error tips start with plain-text content, matching DefaultValue(false).
            IsContentHtml = false;
        }

        #endregion Method

        #endregion Members
    }


    partial class ErrorTooltip
    {
        #region Properties
        [DefaultValue(false)]
        public bool IsContentHtml { get; set; }
        #endregion Properties
    }

    public partial class FilterCondition
    {
        #region Members

        #region Method

        internal FilterCondition()
        {
            Initialize();
        }

        private void Initialize()
        {
        }
        #endregion Method

        #endregion Members
    }

    partial class FilterCondition
    {
        #region Properties

        /// <summary>
        /// Nullable, so null means no operator is selected for this condition.
        /// </summary>
        [C1Ignore]
        public Operator? Operator { get; set; }

        [C1Ignore]
        public object Value { get; set; }
        #endregion Properties
    }

    public partial class FunnelOptions
    {
        #region Members

        #region Method

        internal FunnelOptions()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Starting values match the DefaultValue attributes: neck width 0.2 and neck height 0.
            NeckWidth = 0.2F;
            NeckHeight = 0.0F;
        }

        #endregion Method

        #endregion Members
    }

    partial class FunnelOptions
    {
        #region Properties

        [DefaultValue(0.2F)]
        public float NeckWidth { get; set; }

        [DefaultValue(0.0F)]
        public float NeckHeight { get; set; }
        
        public FunnelType Type { get; set; }
        #endregion Properties
    }

    public abstract partial class GridTile : Tile
    {
        #region Members

        #region Method

        internal GridTile()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Every grid tile starts resizable, matching DefaultValue(true); derived tiles inherit
            // this through the base constructor.
            AllowResize = true;
        }

        #endregion Method

        #endregion Members
    }

    partial class GridTile
    {
        #region Properties

        [C1Description("GridTitle_AllowResize"), DefaultValue(true)]
        public bool AllowResize { get; set; }

        /// <summary>
        /// ColumnSpan and RowSpan start at 0, since Initialize does not assign them.
        /// </summary>
        [C1Description("GridTitle_ColumnSpan")]
        public int ColumnSpan { get; set; }

        [C1Description("GridTitle_RowSpan")]
        public int RowSpan { get; set; }
        #endregion Properties
    }

    public abstract partial class Group
    {
        #region Members

        #region Method

        /// <summary>
        /// Internal constructor: groups can be constructed only through subclasses in this
        /// assembly, and the private Initialize assigns nothing.
        /// </summary>
        internal Group()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        #endregion Method

        #endregion Members
    }

    public partial class HeaderTemplate
    {
        #region Members

        #region Method
        private void Initialize()
        {
        }
        #endregion Method

        #endregion Members
    }

    partial class HeaderTemplate
    {
        #region Properties

        /// <summary>
        /// RowCount and Cells are plain settings; Cells is not created automatically and may be
        /// null.
        /// </summary>
        [C1Ignore]
        public int RowCount { get; set; }

        [C1Ignore]
        public List<HeaderTemplateCell> Cells { get; set; }
        #endregion Properties
    }


}
