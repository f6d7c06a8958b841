// Written from their callers (the Olap tag helpers set these members, its HTML helper entry makes each control with the
// page's helper, PivotChartBuilder and the pivot chart's inner chart tags use the pivot chart's FlexChart and FlexPie):
// the pivot engine (a client service, as the collection view service is one: its fields, its data source (items source,
// its id, an OLAP service URL or a cube service, written to the client as "itemsSource") and its view options), the
// pivot panel, grid, chart and slicer controls that show it (each naming the engine by its id), and the pivot chart's
// inner FlexChart and FlexPie. Each control is checked against the Olap licence and drawn by the client's olap module.
using System;
using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc.Olap
{
    /// <summary>
    /// The engine that summarizes the data of the pivot controls.
    /// </summary>
    [Scripts(typeof(WebResources.Definitions.Olap))]
    public class PivotEngine : Service
    {
        private PivotFieldCollection _fields;
        private PivotFieldCollection _rowFields;
        private PivotFieldCollection _columnFields;
        private PivotFieldCollection _valueFields;
        private PivotFieldCollection _filterFields;

        /// <summary>
        /// Creates a pivot engine with the page's helper.
        /// </summary>
        public PivotEngine(IHtmlHelper helper) : base(helper)
        {
            ShowRowTotals = ShowTotals.GrandTotals;
            ShowColumnTotals = ShowTotals.GrandTotals;
            DefaultFilterType = FilterType.Both;
            AllowFieldEditing = true;
            Async = true;
            ServerTimeout = 60000;
            ServerPollInterval = 500;
            ServerMaxDetail = 1000;
            SortableGroups = true;
            ExclusiveValueSearch = true;
        }

        internal override string ClientSubModule
        {
            get { return "olap."; }
        }

        /// <summary>
        /// Gets or sets the data the engine summarizes.
        /// </summary>
        [Json(true, 1, "itemsSource")]
        [JsonConverter(typeof(ServiceConverter))]
        public IItemsSource<object> ItemsSource { get; set; }

        /// <summary>
        /// Gets or sets the id of the service that holds the data.
        /// </summary>
        [Json(true, 1, "itemsSource")]
        public string ItemsSourceId { get; set; }

        /// <summary>
        /// Gets or sets the URL of the data engine service that summarizes the data on the server.
        /// </summary>
        [Json(true, 1, "itemsSource")]
        public string ServiceUrl { get; set; }

        /// <summary>
        /// Gets or sets the cube service that holds the data.
        /// </summary>
        [Json(true, 1, "itemsSource")]
        public CubeService CubeService { get; set; }

        /// <summary>This method is intended for internal use.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeItemsSource()
        {
            return ItemsSource != null && string.IsNullOrEmpty(ItemsSourceId);
        }

        /// <summary>This method is intended for internal use.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeItemsSourceId()
        {
            return ItemsSource == null && !string.IsNullOrEmpty(ItemsSourceId);
        }

        /// <summary>This method is intended for internal use.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeServiceUrl()
        {
            return ItemsSource == null && string.IsNullOrEmpty(ItemsSourceId) && !string.IsNullOrEmpty(ServiceUrl);
        }

        /// <summary>This method is intended for internal use.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeCubeService()
        {
            return ItemsSource == null && string.IsNullOrEmpty(ItemsSourceId) && string.IsNullOrEmpty(ServiceUrl) && CubeService != null;
        }

        /// <summary>Gets or sets whether and where the rows show totals.</summary>
        [DefaultValue(ShowTotals.GrandTotals)]
        public ShowTotals ShowRowTotals { get; set; }

        /// <summary>Gets or sets whether and where the columns show totals.</summary>
        [DefaultValue(ShowTotals.GrandTotals)]
        public ShowTotals ShowColumnTotals { get; set; }

        /// <summary>Gets or sets whether totals come before the data.</summary>
        [DefaultValue(false)]
        public bool TotalsBeforeData { get; set; }

        /// <summary>Gets or sets whether rows and columns whose values are all zero are shown.</summary>
        [DefaultValue(false)]
        public bool ShowZeros { get; set; }

        /// <summary>Gets or sets the filter the fields get by default.</summary>
        [DefaultValue(FilterType.Both)]
        public FilterType DefaultFilterType { get; set; }

        /// <summary>Gets or sets whether the user may edit the fields.</summary>
        [DefaultValue(true)]
        public bool AllowFieldEditing { get; set; }

        /// <summary>Gets or sets whether the engine summarizes in the background.</summary>
        [DefaultValue(true)]
        public bool Async { get; set; }

        /// <summary>Gets or sets the view, as JSON the client wrote.</summary>
        public string ViewDefinition { get; set; }

        /// <summary>Gets or sets the time the server may take, in milliseconds.</summary>
        [DefaultValue(60000)]
        public int ServerTimeout { get; set; }

        /// <summary>Gets or sets how often the server is asked for the result, in milliseconds.</summary>
        [DefaultValue(500)]
        public int ServerPollInterval { get; set; }

        /// <summary>Gets or sets the most detail records the server returns.</summary>
        [DefaultValue(1000)]
        public int ServerMaxDetail { get; set; }

        /// <summary>Gets or sets whether the groups may be sorted.</summary>
        [DefaultValue(true)]
        public bool SortableGroups { get; set; }

        /// <summary>Gets or sets whether the server sorts.</summary>
        [DefaultValue(false)]
        public bool SortOnServer { get; set; }

        /// <summary>Gets or sets whether a search in a value filter leaves only the values found checked.</summary>
        [DefaultValue(true)]
        public bool ExclusiveValueSearch { get; set; }

        /// <summary>Gets the fields the data has.</summary>
        public PivotFieldCollection Fields
        {
            get { return _fields ?? (_fields = new PivotFieldCollection()); }
        }

        /// <summary>Gets the fields shown as rows.</summary>
        [JsonConverter(typeof(ViewFieldCollectionConverter))]
        public PivotFieldCollection RowFields
        {
            get { return _rowFields ?? (_rowFields = new ViewFieldCollection()); }
        }

        /// <summary>Gets the fields shown as columns.</summary>
        [JsonConverter(typeof(ViewFieldCollectionConverter))]
        public PivotFieldCollection ColumnFields
        {
            get { return _columnFields ?? (_columnFields = new ViewFieldCollection()); }
        }

        /// <summary>Gets the fields summarized as values.</summary>
        [JsonConverter(typeof(ViewFieldCollectionConverter))]
        public PivotFieldCollection ValueFields
        {
            get { return _valueFields ?? (_valueFields = new ViewFieldCollection()); }
        }

        /// <summary>Gets the fields that filter the data.</summary>
        [JsonConverter(typeof(ViewFieldCollectionConverter))]
        public PivotFieldCollection FilterFields
        {
            get { return _filterFields ?? (_filterFields = new ViewFieldCollection()); }
        }

        /// <summary>Gets or sets the client handler called when the items source has changed.</summary>
        public string OnClientItemsSourceChanged { get; set; }

        /// <summary>Gets or sets the client handler called when the view definition has changed.</summary>
        public string OnClientViewDefinitionChanged { get; set; }

        /// <summary>Gets or sets the client handler called before the view is updated.</summary>
        public string OnClientUpdatingView { get; set; }

        /// <summary>Gets or sets the client handler called after the view has been updated.</summary>
        public string OnClientUpdatedView { get; set; }

        /// <summary>Gets or sets the client handler called when the server reports an error.</summary>
        public string OnClientError { get; set; }
    }

    /// <summary>
    /// The panel where the user arranges the fields of a pivot engine.
    /// </summary>
    [Scripts(typeof(WebResources.Definitions.Olap))]
    public class PivotPanel : Control
    {
        /// <summary>
        /// Creates a pivot panel.
        /// </summary>
        public PivotPanel(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
        }

        internal override Type LicenseDetectorType { get { return typeof(LicenseDetector); } }

        internal override string ClientSubModule { get { return "olap."; } }

        /// <summary>Gets or sets the id of the pivot engine the panel shows.</summary>
        [Json("itemsSource")]
        public string ItemsSourceId { get; set; }

        /// <summary>Gets or sets the view, as JSON the client wrote.</summary>
        public string ViewDefinition { get; set; }

        /// <summary>Gets or sets whether the fields' icons are shown.</summary>
        public bool ShowFieldIcons { get; set; }

        /// <summary>Gets or sets whether the view is updated only when the user asks.</summary>
        public bool DeferredUpdate { get; set; }

        /// <summary>Gets or sets whether fields may not be dragged; null lets the engine decide.</summary>
        public bool? RestrictDragging { get; set; }

        /// <summary>Gets or sets the client handler called when the items source has changed.</summary>
        public string OnClientItemsSourceChanged { get; set; }

        /// <summary>Gets or sets the client handler called when the view definition has changed.</summary>
        public string OnClientViewDefinitionChanged { get; set; }

        /// <summary>Gets or sets the client handler called before the view is updated.</summary>
        public string OnClientUpdatingView { get; set; }

        /// <summary>Gets or sets the client handler called after the view has been updated.</summary>
        public string OnClientUpdatedView { get; set; }
    }

    /// <summary>
    /// The grid that shows the summary of a pivot engine.
    /// </summary>
    [Scripts(typeof(WebResources.Definitions.Olap))]
    public class PivotGrid : FlexGridBase<object>
    {
        /// <summary>
        /// Creates a pivot grid.
        /// </summary>
        public PivotGrid(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
        }

        internal override Type LicenseDetectorType { get { return typeof(LicenseDetector); } }

        internal override string ClientSubModule { get { return "olap."; } }

        /// <summary>Gets or sets whether a double click shows the detail of a cell.</summary>
        public bool ShowDetailOnDoubleClick { get; set; }

        /// <summary>Gets or sets whether the grid shows its own context menu.</summary>
        public bool CustomContextMenu { get; set; }

        /// <summary>Gets or sets whether the row fields can be sorted.</summary>
        public bool ShowRowFieldSort { get; set; }

        /// <summary>Gets or sets whether the subtotals can be collapsed.</summary>
        public bool CollapsibleSubtotals { get; set; }

        /// <summary>Gets or sets whether the headers are centered vertically.</summary>
        public bool CenterHeadersVertically { get; set; }

        /// <summary>Gets or sets whether the column fields' headers are shown.</summary>
        public bool ShowColumnFieldHeaders { get; set; }

        /// <summary>Gets or sets whether the row fields' headers are shown.</summary>
        public bool ShowRowFieldHeaders { get; set; }

        /// <summary>Gets or sets whether the value fields' headers are shown.</summary>
        public bool ShowValueFieldHeaders { get; set; }

        /// <summary>Gets or sets whether the grid shows the rows as an outline.</summary>
        public bool OutlineMode { get; set; }
    }

    /// <summary>
    /// The chart that shows the summary of a pivot engine, as a FlexChart or as a FlexPie.
    /// </summary>
    [Scripts(typeof(WebResources.Definitions.Olap))]
    public class PivotChart : Control
    {
        private FlexChart<object> _flexChart;
        private FlexPie<object> _flexPie;
        private TitleStyle _headerStyle;
        private TitleStyle _footerStyle;

        /// <summary>
        /// Creates a pivot chart.
        /// </summary>
        public PivotChart(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
        }

        internal override Type LicenseDetectorType { get { return typeof(LicenseDetector); } }

        internal override string ClientSubModule { get { return "olap."; } }

        /// <summary>Gets or sets the type of the chart.</summary>
        public PivotChartType ChartType { get; set; }

        /// <summary>Gets or sets whether the axes show the hierarchy of the fields.</summary>
        public bool ShowHierarchicalAxes { get; set; }

        /// <summary>Gets or sets whether the totals are shown.</summary>
        public bool ShowTotals { get; set; }

        /// <summary>Gets or sets how the series are stacked.</summary>
        public Stacking Stacking { get; set; }

        /// <summary>Gets or sets the most series shown.</summary>
        public int MaxSeries { get; set; }

        /// <summary>Gets or sets the most points a series shows.</summary>
        public int MaxPoints { get; set; }

        /// <summary>Gets or sets the id of the pivot engine the chart shows.</summary>
        [Json("itemsSource")]
        public string ItemsSourceId { get; set; }

        /// <summary>Gets or sets the position of the legend.</summary>
        public Position LegendPosition { get; set; }

        /// <summary>Gets or sets when the legend is shown.</summary>
        public LegendVisibility ShowLegend { get; set; }

        /// <summary>Gets or sets whether the title is shown.</summary>
        public bool ShowTitle { get; set; }

        /// <summary>Gets or sets the header text.</summary>
        public string Header { get; set; }

        /// <summary>Gets or sets the footer text.</summary>
        public string Footer { get; set; }

        /// <summary>Gets the style of the header.</summary>
        public TitleStyle HeaderStyle { get { return _headerStyle ?? (_headerStyle = new TitleStyle()); } }

        /// <summary>Gets the style of the footer.</summary>
        public TitleStyle FooterStyle { get { return _footerStyle ?? (_footerStyle = new TitleStyle()); } }

        /// <summary>Gets the chart shown when the type is not Pie; its options go to the client.</summary>
        [JsonConverter(typeof(ControlOptionsConverter))]
        public FlexChart<object> FlexChart { get { return _flexChart ?? (_flexChart = new PivotFlexChart(Helper)); } }

        /// <summary>Gets the pie shown when the type is Pie; its options go to the client.</summary>
        [JsonConverter(typeof(ControlOptionsConverter))]
        public FlexPie<object> FlexPie { get { return _flexPie ?? (_flexPie = new PivotFlexPie(Helper)); } }

        internal void _SetFlexChart(FlexChart<object> chart)
        {
            _flexChart = chart;
        }

        internal void _SetFlexPie(FlexPie<object> pie)
        {
            _flexPie = pie;
        }
    }

    /// <summary>
    /// The FlexChart inside a pivot chart.
    /// </summary>
    public class PivotFlexChart : FlexChart<object>
    {
        /// <summary>Creates the inner chart.</summary>
        public PivotFlexChart(IHtmlHelper helper) : base(helper)
        {
        }
    }

    /// <summary>
    /// The FlexPie inside a pivot chart.
    /// </summary>
    public class PivotFlexPie : FlexPie<object>
    {
        /// <summary>Creates the inner pie.</summary>
        public PivotFlexPie(IHtmlHelper helper) : base(helper)
        {
        }
    }

    /// <summary>
    /// The list of a field's values, which the user checks to filter a pivot engine.
    /// </summary>
    [Scripts(typeof(WebResources.Definitions.Olap))]
    public class Slicer : Control
    {
        /// <summary>
        /// Creates a slicer.
        /// </summary>
        public Slicer(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
        }

        internal override Type LicenseDetectorType { get { return typeof(LicenseDetector); } }

        internal override string ClientSubModule { get { return "olap."; } }

        /// <summary>Gets or sets the field whose values the slicer lists.</summary>
        public string Field { get; set; }

        /// <summary>Gets or sets the header text.</summary>
        public string Header { get; set; }

        /// <summary>Gets or sets whether the header is shown.</summary>
        public bool ShowHeader { get; set; }

        /// <summary>Gets or sets whether the values have checkboxes.</summary>
        public bool ShowCheckboxes { get; set; }

        /// <summary>Gets or sets whether several values may be selected.</summary>
        public bool MultiSelect { get; set; }

        /// <summary>Gets or sets the id of the pivot engine the slicer filters.</summary>
        public string PivotEngineId { get; set; }
    }
}
