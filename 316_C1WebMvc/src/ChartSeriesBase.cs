using System.ComponentModel;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;
using ClientChartType = C1.Web.Mvc.Chart.ChartType;
using C1.Web.Mvc.Converters;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The converters on the class control how this series and its items-source binding are written
    /// out as HTML helper and tag helper markup. The properties below carry the design-time
    /// settings that the wizard turns into chart series code.
    /// </summary>
    [C1HtmlHelperConverter(typeof(ChartIItemsSourceBindingHolderConverter))]
    [C1TagHelperConverter(typeof(ChartIItemsSourceBindingHolderConverter))]
    public class ChartSeriesBase<T> : IItemsSourceBindingHolder<T>, IBindingHolder, IDbContextHolder, IModelTypeHolder, IChartSeries
    {
        #region Fields

        /// <summary>
        /// The style fields stay null until first read. Each getter then creates a default
        /// SVGStyle, so reading a style never yields null.
        /// </summary>
        private SVGStyle _style;
        private SVGStyle _altStyle;
        private SVGStyle _symbolStyle;
        private IItemsSource<T> _itemsSource;

        /// <summary>
        /// This holds the chart that owns this series. It is null when the series was built through
        /// the internal parameterless constructor.
        /// </summary>
        internal FlexChartCore<T> _owner;

        #endregion //Fields

        #region Ctor

        /// <summary>
        /// Create a new instance of <see cref="ChartSeriesBase{T}"/>.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public ChartSeriesBase(FlexChartCore<T> owner)
        {
            _owner = owner;
            // Each class in the hierarchy has its own private Initialize, so every constructor has
            // to call its own copy to set that level's defaults.
            Initialize();
        }

        private SVGStyle _GetStyle()
        {
            // This creates the style lazily on first access. The ShouldSerialize check reads Style
            // through this getter, so it will allocate an empty style even when nothing was ever
            // set.
            return _style ?? (_style = new SVGStyle());
        }

        private void _SetStyle(SVGStyle style)
        {
            // Passing null here is allowed. The next read of Style then replaces it with a fresh
            // default style.
            _style = style;
        }

        private bool _ShouldSerializeStyle()
        {
            // A style is emitted only when it differs from a default SVGStyle. Untouched styles
            // therefore produce no markup.
            return !Style.IsDefault;
        }

        private SVGStyle _GetAltStyle()
        {
            return _altStyle ?? (_altStyle = new SVGStyle());
        }

        private void _SetAltStyle(SVGStyle altStyle)
        {
            _altStyle = altStyle;
        }

        private bool _ShouldSerializeAltStyle()
        {
            return !AltStyle.IsDefault;
        }

        private SVGStyle _GetSymbolStyle()
        {
            return _symbolStyle ?? (_symbolStyle = new SVGStyle());
        }

        private void _SetSymbolStyle(SVGStyle style)
        {
            _symbolStyle = style;
        }

        private bool _ShouldSerializeSymbolStyle()
        {
            return !SymbolStyle.IsDefault;
        }

        private IItemsSource<T> _GetItemsSource()
        {
            // The default source is a CollectionViewService built with a null argument. Callers
            // can read ItemsSource without first checking it for null.
            return _itemsSource ?? (_itemsSource = new CollectionViewService<T>(null));
        }

        private bool _ShouldSerializeItemsSource()
        {
            // Serialization depends on whether the binding is dirty for the current DbContextType
            // and ModelType, not on whether the field was assigned. Changing either type can
            // therefore change what gets emitted.
            return ItemsSourceBinding.IsItemsSourceDirty(DbContextType, ModelType);
        }

        private void _SetItemsSource(IItemsSource<T> value)
        {
            // Passing null here makes the next read create a new default CollectionViewService.
            _itemsSource = value;
        }

        private bool _ShouldSerializeAxisX()
        {
            // The axes have no lazy default. Null means the series uses the chart's axes, and
            // nothing is written for them.
            return AxisX != null;
        }

        private bool _ShouldSerializeAxisY()
        {
            return AxisY != null;
        }

        /// <summary>
        /// This constructor is used for design-time instances that have no owner, so _owner stays
        /// null.
        /// </summary>
        internal ChartSeriesBase()
        {
            Initialize();
        }

        private void Initialize()
        {

        }

        #endregion //Ctor

        #region Options

        /// <summary>
        /// Gets or sets the size of symbols in pixels.
        /// </summary>
        [C1Description("ChartSeriesBase_SymbolSize")]
        public int SymbolSize { get; set; }

        /// <summary>
        /// Gets or sets a value that determines the symbol to show in the legend for the series.
        /// </summary>
        [C1Description("ChartSeriesBase_SymbolMarker")]
        public Marker SymbolMarker { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that contains the X values to chart.
        /// If the bound list implements IObservableVector or IObservableEnumerable interface,
        /// then the chart control can automatically update the UI for you when an item is being added,
        /// removed or moved within the list; if you replace the entire list with a new list,
        /// you need to assign the new list to the ItemsSource property again to refresh the UI.
        /// </summary>
        [TypeConverter(typeof(BindingConverter))]
        [C1Description("ChartSeriesBase_BindingX")]
        public string BindingX { get; set; }

        /// <summary>
        /// Gets or sets a comma or space separated list of one or more properties that load Y values to chart.
        /// If the bound list implements IObservableVector or IObservableEnumerable interface,
        /// then the chart control can automatically update the UI for you when an item is being added,
        /// removed or moved within the list; if you replace the entire list with a new list,
        /// you need to assign the new list to the ItemsSource property again to refresh the UI.
        /// </summary>
        [TypeConverter(typeof(BindingConverter))]
        [C1Description("ChartSeriesBase_Binding")]
        public string Binding { get; set; }

        /// <summary>
        /// Gets or sets name of the series.
        /// </summary>
        [C1Description("ChartSeriesBase_Name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the custom CSS class to apply to this series in svg element.
        /// </summary>
        [C1TagHelperName("class")]
        [C1Description("ChartSeriesBase_CssClass")]
        public string CssClass { get; set; }

        /// <summary>
        /// Gets or sets a value that determines whether or not series are shown in the chart.
        /// </summary>
        [C1Description("ChartSeriesBase_Visibility")]
        public SeriesVisibility Visibility { get; set; }

        /// <summary>
        /// Gets or sets an optional axis to use for X values.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public ChartAxis<T> AxisX { get; set; }

        /// <summary>
        /// Determines if the <see cref="AxisX" /> property should be serialized.
        /// </summary>
        /// <returns>true if <see cref="AxisX" /> should be serialized, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeAxisX()
        {
            // The public ShouldSerializeXxx wrappers follow the naming pattern that serializers
            // look for by reflection. Renaming them stops the conditional serialization.
            return _ShouldSerializeAxisX();
        }

        /// <summary>
        /// Gets or sets an optional axis to use for Y values.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public ChartAxis<T> AxisY { get; set; }

        /// <summary>
        /// Determines if the <see cref="AxisY" /> property should be serialized.
        /// </summary>
        /// <returns>true if <see cref="AxisY" /> should be serialized, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeAxisY()
        {
            return _ShouldSerializeAxisY();
        }

        /// <summary>
        /// Gets the svg style for this series.
        /// </summary>
        [C1TagHelperConverter(typeof(ComplexAsAttributeTagHelperConverter), "Series")]
        [C1Description("ChartSeriesBase_Style")]
        public SVGStyle Style
        {
            get { return _GetStyle(); }
            // The setter is internal, so outside code can only change the style object returned by
            // the getter, not replace it.
            internal set { _SetStyle(value); }
        }

        /// <summary>
        /// Determines if the <see cref="Style" /> property should be serialized.
        /// </summary>
        /// <returns>true if <see cref="Style" /> should be serialized, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeStyle()
        {
            return _ShouldSerializeStyle();
        }

        /// <summary>
        /// Gets the style for symbol.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public SVGStyle SymbolStyle
        {
            get { return _GetSymbolStyle(); }
            internal set { _SetSymbolStyle(value); }
        }

        /// <summary>
        /// Determines if the <see cref="SymbolStyle" /> property should be serialized.
        /// </summary>
        /// <returns>true if <see cref="SymbolStyle" /> should be serialized, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSymbolStyle()
        {
            return _ShouldSerializeSymbolStyle();
        }

        ///<summary>
        ///Gets or sets the items source managed by current object.
        ///</summary>
        [C1HtmlHelperConverter(typeof(ChartIItemsSourceBindingHolderItemsSourceHtmlHelperConverter))]
        [C1HtmlHelperBuilderName("Bind")]
        [C1TagHelperIsAttribute(false)]
        [Browsable(false)]
        public IItemsSource<T> ItemsSource
        {
            // Reading this property never returns null, because a missing source is replaced by a
            // new default one.
            get { return _GetItemsSource(); }
            set { _SetItemsSource(value); }
        }

        /// <summary>
        /// Determines if the <see cref="ItemsSource" /> property should be serialized.
        /// </summary>
        /// <returns>true if <see cref="ItemsSource" /> should be serialized, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeItemsSource()
        {
            return _ShouldSerializeItemsSource();
        }

        /// <summary>
        /// Gets or sets the JavaScript function name of onClientRendering
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public string OnClientRendering { get; set; }

        /// <summary>
        /// Gets or sets the svg style to apply to points with null values.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public SVGStyle AltStyle
        {
            get { return _GetAltStyle(); }
            internal set { _SetAltStyle(value); }
        }

        /// <summary>
        /// Determines if the <see cref="AltStyle" /> property should be serialized.
        /// </summary>
        /// <returns>true if <see cref="AltStyle" /> should be serialized, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeAltStyle()
        {
            return _ShouldSerializeAltStyle();
        }

        /// <summary>
        /// Gets or sets the JavaScript function name of onClientRendered
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public string OnClientRendered { get; set; }

        /// <summary>
        /// Interpolate nulls from the source data with the previous and next valid values.
        /// </summary>
        [C1Ignore]
        public bool InterpolateNulls { get; set; }

        /// <summary>
        /// Gets or set the content of tooltip
        /// </summary>
        public string TooltipContent { set; get; }

        /// <summary>
        /// Gets or sets the name of function called to format individual points in the series.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public string ItemFormatter { get; set; }

        /// <summary>
        /// Gets the type of the series.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public virtual ChartSeriesType SeriesType
        {
            // Derived series override this to identify their kind. Plain series report Normal.
            get { return ChartSeriesType.Normal; }
        }

        /// <summary>
        /// Gets or sets an optional axis to use for X values.
        /// </summary>
        [C1HtmlHelperBuilderName("AxisX")]
        [C1TagHelperIsAttribute(false)]
        [C1Description("ChartSeriesBase_AxisX")]
        [DisplayName("AxisX")]
        public ChartAxis<T> DesignAxisX
        {
            // This read-only alias exposes AxisX to the designer and markup generators under the
            // name AxisX. The real AxisX property is hidden and ignored by serialization, so the
            // axis is emitted through this property only.
            get { return AxisX; }
        }

        /// <summary>
        /// Gets or sets an optional axis to use for Y values.
        /// </summary>
        [C1HtmlHelperBuilderName("AxisY")]
        [C1TagHelperIsAttribute(false)]
        [C1Description("ChartSeriesBase_AxisY")]
        [DisplayName("AxisY")]
        public ChartAxis<T> DesignAxisY
        {
            // This alias exposes AxisY the same way DesignAxisX exposes AxisX.
            get { return AxisY; }
        }

        /// <summary>
        /// A string that specifies the model type. For instance, in T4 MVC template(target version is later than 4.0), generates lambda expression according to the value.
        /// </summary>
        [TypeConverter(typeof(ModelTypeConverter))]
        [C1Description("ChartSeriesBase_ModelType")]
        [C1Ignore]
        [DisplayName("ModelClass")]
        public IModelTypeDescription ModelType { get; set; }

        /// <summary>
        /// A string that specifies the database type.For instance, in T4 MVC template(target version is later than 4.0), generates data context based on the value.
        /// </summary>
        [TypeConverter(typeof(DbContextTypeConverter))]
        [C1Description("ChartSeriesBase_DbContextType")]
        [C1Ignore]
        [DisplayName("DataContext")]
        public IModelTypeDescription DbContextType { get; set; }

#endregion //Options
    }
}
