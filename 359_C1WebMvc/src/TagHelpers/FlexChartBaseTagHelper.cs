using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Abstract class for the TagHelpers to the <see cref="FlexChartBase{T}"/> control.
    /// </summary>
    /// <typeparam name="T">
    /// Data item type.
    /// </typeparam>
    /// <typeparam name="TControl">
    /// Type of control which uses this TagHelper
    /// </typeparam>
    public abstract class FlexChartBaseTagHelper<T, TControl> :
        ItemsBoundControlTagHelper<T, TControl>
        where TControl : FlexChartBase<T>
    {
        /// <summary>
        /// Gets or sets the text displayed in the chart footer.
        /// </summary>
        public string Footer
        {
            // Tag helper base shared by all charts. Header, footer, palette and legend map onto
            // the control.
            get { return TObject.Footer; }
            set { TObject.Footer = value; }
        }

        /// <summary>
        /// Gets or sets the text displayed in the chart header.
        /// </summary>
        public string Header
        {
            get { return TObject.Header; }
            set { TObject.Header = value; }
        }

        /// <summary>
        /// Gets or sets the formatter function which customize the display of chart element like Tooltip or label.  
        /// </summary>
        public virtual string ItemFormatter
        {
            get { return TObject.ItemFormatter; }
            set { TObject.ItemFormatter = value; }
        }

        /// <summary>
        /// Gets or sets the plot margin.
        /// </summary>
        public string PlotMargin
        {
            // The margin string is forwarded without parsing, so its format is checked only by the
            // client.
            get { return TObject.PlotMargin; }
            set { TObject.PlotMargin = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines whether and how the user can select chart elements.
        /// </summary>
        public virtual C1.Web.Mvc.Chart.SelectionMode SelectionMode
        {
            get { return TObject.SelectionMode; }
            set { TObject.SelectionMode = value; }
        }

        /// <summary>
        /// Client event handler that is Called right after the chart is rendered.
        /// </summary>
        public string Rendered
        {
            get { return TObject.OnClientRendered; }
            set { TObject.OnClientRendered = value; }
        }

        /// <summary>
        /// Client event handler that is Called right before the chart is rendered.
        /// </summary>
        public string Rendering
        {
            // Called before drawing, whereas Rendered is called after the chart is drawn.
            get { return TObject.OnClientRendering; }
            set { TObject.OnClientRendering = value; }
        }

        /// <summary>
        /// Client event handler that is called when the collection of selected chart elements changes.
        /// </summary>
        public virtual string SelectionChanged
        {
            get { return TObject.OnClientSelectionChanged; }
            set { TObject.OnClientSelectionChanged = value; }
        }

        /// <summary>
        /// Gets or sets the colors to use for displaying each series.
        /// </summary>
        public System.Collections.Generic.IEnumerable<string> Palette
        {
            // Colors are assigned to series in order. Null leaves the control's default palette.
            get { return TObject.Palette; }
            set { TObject.Palette = value; }
        }

        /// <summary>
        /// Gets or sets the position of a chart's legend.
        /// </summary>
        public C1.Web.Mvc.Chart.Position LegendPosition
        {
            // The legend properties write into TObject.Legend, so they share one legend instance
            // with the control.
            get { return TObject.Legend.Position; }
            set { TObject.Legend.Position = value; }
        }

        /// <summary>
        /// Gets or sets the orientation of the chart's legend. 
        /// </summary>
        /// <remarks> 
        /// Gets or sets the orientation of the chart's legend.
        /// If this value is set to Auto, the chart legend lays out its content horizontally
        /// when <see cref="C1.Web.Mvc.Chart.FlexChart.LegendPosition"/>  is <see cref="C1.Web.Mvc.Chart.Position.Bottom"/> or <see cref="C1.Web.Mvc.Chart.Position.Top"/>,
        /// and vertically when <see cref="C1.Web.Mvc.Chart.FlexChart.LegendPosition"/>  is <see cref="C1.Web.Mvc.Chart.Position.Left"/>  or <see cref="C1.Web.Mvc.Chart.Position.Right"/>.
        /// </remarks>
        public C1.Web.Mvc.Chart.LegendOrientation LegendOrientation
        {
            // Auto lays the legend out horizontally at Top and Bottom and vertically at Left and
            // Right.
            get { return TObject.Legend.Orientation; }
            set { TObject.Legend.Orientation = value; }
        }

        /// <summary>
        /// Gets or sets the maximum relative size of the chart's legend.
        /// </summary>
        /// <remarks>
        /// The maximum size is relative to <see cref="C1.Web.Mvc.Chart.FlexChart.LegendPosition"/>.
        /// For <see cref="C1.Web.Mvc.Chart.Position.Top"/> and <see cref="C1.Web.Mvc.Chart.Position.Bottom"/> it indicates the maximum height.
        /// For <see cref="C1.Web.Mvc.Chart.Position.Left"/> and <see cref="C1.Web.Mvc.Chart.Position.Right"/> it indicates the maximum width.
        /// Defaults to 200px.
        /// </remarks>
        public string LegendMaxSize
        {
            // The maximum is a height for Top and Bottom legends and a width for Left and Right
            // ones. It defaults to 200px.
            get { return TObject.Legend.MaxSize; }
            set { TObject.Legend.MaxSize = value; }
        }
    }
}
