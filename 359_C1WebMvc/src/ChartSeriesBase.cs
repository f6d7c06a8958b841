// Written from its callers (ChartSeries, FlexRadarSeries, ExtraSeries and the trend lines derive from it; FlexChartCore
// lists it and takes its items sources; the series tag helper and 061's ChartSeriesBaseBuilder set its members): the
// base of a chart's series, made as ChartAxis makes its own items source and styles.
using System.ComponentModel;
using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The base class of the series of a chart.
    /// </summary>
    /// <typeparam name="T">The type of the items in the series' items source.</typeparam>
    public class ChartSeriesBase<T> : IItemsSourceContainer<T>
    {
        private IItemsSource<T> _itemsSource;
        private SVGStyle _style;
        private SVGStyle _altStyle;
        private SVGStyle _symbolStyle;

        // The chart that owns this series; null for a series made without one (the tag helper sets it later).
        internal FlexChartCore<T> _owner;

        /// <summary>
        /// Creates a series of the specified chart.
        /// </summary>
        /// <param name="owner">The chart that owns the series.</param>
        public ChartSeriesBase(FlexChartCore<T> owner)
        {
            _owner = owner;
            Initialize();
        }

        internal ChartSeriesBase()
        {
            Initialize();
        }

        private void Initialize()
        {
            SymbolMarker = Marker.Dot;
            Visibility = SeriesVisibility.Visible;
        }

        internal TDataSource GetDataSource<TDataSource>() where TDataSource : BaseCollectionViewService<T>
        {
            return BaseCollectionViewService<T>.GetDataSource<TDataSource>(this, _owner == null ? null : _owner.Helper);
        }

        /// <summary>
        /// Gets or sets the size of the symbols in pixels; 0 lets the chart choose it.
        /// </summary>
        [DefaultValue(0)]
        public int SymbolSize { get; set; }

        /// <summary>
        /// Gets or sets the shape of the markers of the series.
        /// </summary>
        [DefaultValue(Marker.Dot)]
        public Marker SymbolMarker { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that holds the X values of the series.
        /// </summary>
        public string BindingX { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that holds the Y values of the series.
        /// </summary>
        public string Binding { get; set; }

        /// <summary>
        /// Gets or sets the name of the series, shown in the legend.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the CSS class of the series.
        /// </summary>
        public string CssClass { get; set; }

        /// <summary>
        /// Gets or sets whether the series is shown in the chart and in the legend.
        /// </summary>
        [DefaultValue(SeriesVisibility.Visible)]
        public SeriesVisibility Visibility { get; set; }

        /// <summary>
        /// Gets or sets the X axis of the series; null uses the chart's.
        /// </summary>
        public ChartAxis<T> AxisX { get; set; }

        /// <summary>
        /// Gets or sets the Y axis of the series; null uses the chart's.
        /// </summary>
        public ChartAxis<T> AxisY { get; set; }

        /// <summary>
        /// Gets or sets the style of the series.
        /// </summary>
        public SVGStyle Style
        {
            get { return _style ?? (_style = new SVGStyle()); }
            set { _style = value; }
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeStyle()
        {
            // a style only read (made empty) is not written
            return _style != null && !_style.IsDefault;
        }

        /// <summary>
        /// Gets or sets the alternative style of the series (for the negative values of some chart types).
        /// </summary>
        public SVGStyle AltStyle
        {
            get { return _altStyle ?? (_altStyle = new SVGStyle()); }
            set { _altStyle = value; }
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeAltStyle()
        {
            return _altStyle != null && !_altStyle.IsDefault;
        }

        /// <summary>
        /// Gets or sets the style of the symbols of the series.
        /// </summary>
        public SVGStyle SymbolStyle
        {
            get { return _symbolStyle ?? (_symbolStyle = new SVGStyle()); }
            set { _symbolStyle = value; }
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSymbolStyle()
        {
            return _symbolStyle != null && !_symbolStyle.IsDefault;
        }

        /// <summary>
        /// Gets or sets the <see cref="IItemsSource{T}" /> that holds the data of the series; null uses the chart's.
        /// </summary>
        [JsonConverter(typeof(ServiceConverter))]
        public IItemsSource<T> ItemsSource
        {
            get
            {
                // made once on first read, as the axis makes its own; without a chart there is no helper to make it
                if (_owner == null) return _itemsSource;
                return _itemsSource ?? (_itemsSource = new CollectionViewService<T>(_owner.Helper, null));
            }
            set { _itemsSource = value; }
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeItemsSource()
        {
            // an items source made empty on reading is not written: it needs a read URL or a source collection
            var source = ItemsSource;
            return source != null && (!string.IsNullOrEmpty(source.ReadActionUrl) || source.SourceCollection != null);
        }

        /// <summary>
        /// Gets or sets the client event handler called when the series is about to be rendered.
        /// </summary>
        public string OnClientRendering { get; set; }

        /// <summary>
        /// Gets or sets the client event handler called when the series has been rendered.
        /// </summary>
        public string OnClientRendered { get; set; }

        /// <summary>
        /// Gets or sets whether null values are interpolated.
        /// </summary>
        [DefaultValue(false)]
        public bool InterpolateNulls { get; set; }

        /// <summary>
        /// Gets or sets the tooltip content of the series' points.
        /// </summary>
        public string TooltipContent { get; set; }

        /// <summary>
        /// Gets or sets the client function that formats the series' points.
        /// </summary>
        [JsonConverter(typeof(FunctionConverter))]
        public virtual string ItemFormatter { get; set; }
    }
}
