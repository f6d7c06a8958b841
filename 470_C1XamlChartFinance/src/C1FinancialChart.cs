using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using DorviRo;
using DorviRo.Finance;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using System.ComponentModel;
using System.Collections.Specialized;

namespace C1.Xaml.Chart.Finance
{
    /// <summary>
    /// Represents financial chart control.
    /// </summary>
    [ContentProperty(Name = "Series")]
    public class C1FinancialChart : C1FlexChart, IFinancialChart, IStyleConverter
    {
        /// <summary>
        /// Identifies the dependency property for <see cref="ChartType"/>.
        /// </summary>
        public static readonly DependencyProperty ChartTypeProperty =
            DependencyProperty.Register("ChartType", typeof(FinancialChartType), typeof(C1FinancialChart), new PropertyMetadata(FinancialChartType.Line, PropertyChanged));

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FinancialChart"/> class.
        /// </summary>
        public C1FinancialChart()
        {
            // Points the default style lookup at this type, not at C1FlexChart.
            DefaultStyleKey = typeof(C1FinancialChart);
            // Options start as a FinancialChartOptions, so GetOption has values to return before
            // the user supplies any.
            Options = new FinancialChartOptions();
        }
        internal override void License()
        {
            C1.Util.Licensing.LicenseHelper.LicenseEnt(this.GetType(), this);
        }
        private void _series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Every series is reassigned on any collection change, so newly added series also get
            // this chart as owner.
            foreach (Series series in Series)
                ((ISeries)series).Chart = this;
        }

        internal override ChartRenderer CreateChartRenderer()
        {
            // Swaps in the financial renderer in place of the base chart renderer.
            return new FinChartRenderer(this);
        }

        internal override LegendRenderer CreateLegendRenderer(ILegend legend)
        {
            return new FinChartLegendRenderer(this, legend);
        }

        /// <summary>
        /// Gets or sets the type of financial chart to display.
        /// </summary>
        public FinancialChartType ChartType
        {
            get { return (FinancialChartType)GetValue(ChartTypeProperty); }
            set { SetValue(ChartTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the additional parameters for a financial chart.
        /// </summary>
        public FinancialChartOptions Options
        {
            get { return (FinancialChartOptions)GetValue(OptionsProperty); }
            set { SetValue(OptionsProperty, value); }
        }

        object IChart.GetOption(string name)
        {
            // With Options cleared, every option lookup returns null instead of throwing.
            if (Options == null)
                return null;
            return Options.GetOption(name);
        }
        _Style IStyleConverter.Convert(IStyleProvider provider, _Style style, string name)
        {
            // Point-and-figure charts drop the stroke of the major and minor grids. All other
            // styles, and all other chart types, pass through unchanged.
            if (ChartType == FinancialChartType.PointAndFigure)
            {
                if (name == "MajorGrid" || name == "MinorGrid")
                    style.Stroke = null;
            }
            return style;
        }

    }

    /// <summary>
    /// Canvas for finance chart.
    /// </summary>
    public class FinancialRenderCanvas : RenderCanvas
    {
        /// <summary>
        /// Create new instance
        /// </summary>
        public FinancialRenderCanvas()
            : base()
        {
        }
    }
}
