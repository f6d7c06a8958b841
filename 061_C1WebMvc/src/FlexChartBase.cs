using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Web.Mvc;
using System.Web.UI;
using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Define base chart class to extend from.
    /// </summary>
    [Scripts(typeof(Definitions.Chart))]
    public abstract class FlexChartBase<T> : ItemsBoundControl<T>, IExtendable
    {
        /// <summary>
        /// Each sub-object is created on first access, so a chart whose legend, styles or tooltip
        /// are never touched holds null in these fields.
        /// </summary>
        private ChartLegend _legend;
        private TitleStyle _headerStyle;
        private TitleStyle _footerStyle;
        private ChartTooltip _tooltip;
        private IList<Extender> _extenders;

        /// <summary>
        /// Lazy creation means the Legend getter never returns null, and callers may configure it
        /// without a null check.
        /// </summary>
        private ChartLegend _GetLegend()
        {
            return _legend ?? (_legend = new ChartLegend());
        }

        /// <summary>
        /// The legend is written to the startup script only when something differs from its
        /// defaults, which keeps the script minimal.
        /// </summary>
        private bool _ShouldSerializeLegend()
        {
            return !Legend.IsDefault;
        }

        private TitleStyle _GetHeaderStyle()
        {
            return _headerStyle ?? (_headerStyle = new TitleStyle());
        }
        private TitleStyle _GetFooterStyle()
        {
            return _footerStyle ?? (_footerStyle = new TitleStyle());
        }
    /// <summary>
    /// Created on first use, like the other sub-objects, so Tooltip is never null to callers.
    /// </summary>
    private ChartTooltip _GetTooltip()
        {
            return _tooltip ?? (_tooltip = new ChartTooltip());
        }

        /// <summary>
        /// An array of <see cref="Color" /> values to be used by data series.
        /// If this property is set to null, then a default color palette is used.
        /// </summary>
        public virtual IEnumerable<Color> Palette { get; set; }

        /// <summary>
        /// An <see cref="IList{T}" /> of <see cref="Extender"/> objects of the chart.
        /// </summary>
        [Ignore]
        public IList<Extender> Extenders
        {
            // Created on demand, so adding an extender never needs a prior assignment and the list
            // is never null.
            get { return _extenders ?? (_extenders = new List<Extender>()); }
        }

        /// <summary>
        /// Creates one <see cref="FlexChartBase{T}"/> instance.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The html selector.</param>
        protected FlexChartBase(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        /// <summary>
        /// Kept as the hook that the constructor always calls; it sets nothing at this level.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the chart footer.
        /// </summary>
        public string Footer { get; set; }

        /// <summary>
        /// Gets or sets the chart header.
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Gets or sets the function used to customize the appearance of data labels.
        /// </summary>
        [JsonConverter(typeof(FunctionConverter))]
        public virtual string ItemFormatter { get; set; }

        /// <summary>
        /// Gets the <see cref="ChartLegend"/> object
        /// </summary>
        public virtual ChartLegend Legend
        {
            get
            {
                return _GetLegend();
            }
        }

        /// <summary>
        /// Determines whether to serialize the <see cref="Legend"/> property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLegend()
        {
            return _ShouldSerializeLegend();
        }

        /// <summary>
        /// Gets or sets the plot margin.
        /// </summary>
        [JsonConverter(typeof(Controls.Chart.PlotMarginConverter))]
        public string PlotMargin { get; set; }

        /// <summary>
        /// Gets or sets which (if any) item is selected when the user clicks on the chart.
        /// </summary>
        public virtual SelectionMode SelectionMode { get; set; }


        /// <summary>
        /// Gets or sets a client-side function that is called when the chart has been rendered.
        /// </summary>
        public string OnClientRendered { get; set; }

        /// <summary>
        /// Gets or sets a client-side function that is called the chart is about to be rendered.
        /// </summary>
        public string OnClientRendering { get; set; }

        /// <summary>
        /// Gets the <see cref="TitleStyle"/> object.
        /// </summary>
        public TitleStyle HeaderStyle
        {
            get { return _GetHeaderStyle(); }
        }

        /// <summary>
        /// Gets the <see cref="TitleStyle"/> object.
        /// </summary>
        public TitleStyle FooterStyle
        {
            get { return _GetFooterStyle(); }
        }

        /// <summary>
        /// Gets or sets a client-side function that is called when the selection has been changed.
        /// </summary>
        public virtual string OnClientSelectionChanged { get; set; }

        /// <summary>
        /// Gets the <see cref="ChartTooltip"/> object.
        /// </summary>
        public ChartTooltip Tooltip
        {
            get { return _GetTooltip(); }
        }

        /// <summary>
        /// This prefix selects the client module; it must agree with the module that the Scripts
        /// attribute registers.
        /// </summary>
        internal override string ClientSubModule
        {
            get
            {
                return "chart.";
            }
        }

        /// <summary>
        /// Write then startup script into the <see cref="HtmlTextWriter" />.
        /// </summary>
        /// <param name="writer">The <see cref="HtmlTextWriter" />.</param>
        protected override void RegisterStartupScript(HtmlTextWriter writer)
        {
            // The chart's own script is written before the extender scripts, so extenders run
            // against an existing client control.
            base.RegisterStartupScript(writer);

            // Extenders run in the order they were added to the list.
            foreach (var extender in Extenders)
            {
                extender.RenderScripts(writer, false);
            }
        }
    }
}
