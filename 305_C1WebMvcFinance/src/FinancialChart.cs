// Written from its callers (FinancialChartBuilder configures its ChartType, Options, Series and Extenders; the financial
// series and indicators (479's, linked) take it as their owner; the finance definitions name its scripts): the
// financial chart, a FlexChartCore as FlexChart is, with the finance chart types and options, checked against the
// finance licence and drawn by the client's chart.finance module.
using System;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;
#if MVC5
// the MVC 5 build (C1.Web.Mvc.Finance) makes it on the view's MVC 5 helper
using IHtmlHelper = System.Web.Mvc.HtmlHelper;
#else
using Microsoft.AspNetCore.Mvc.Rendering;
#endif

namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Represents a financial chart.
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    [Scripts(typeof(WebResources.Definitions.FinancialChart))]
    public class FinancialChart<T> : FlexChartCore<T>
    {
        private FinancialExtraOptions _options;

        /// <summary>
        /// Creates a financial chart.
        /// </summary>
        /// <param name="helper">The page's <see cref="IHtmlHelper"/>.</param>
        /// <param name="selector">The selector of the element the chart takes; null makes one.</param>
        public FinancialChart(IHtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            ChartType = ChartType.Line;
        }

        internal override Type LicenseDetectorType
        {
            get { return typeof(LicenseDetector); }
        }

        internal override string ClientSubModule
        {
            get { return "chart.finance."; }
        }

        /// <summary>
        /// Gets or sets the type of the chart.
        /// </summary>
        [DefaultValue(ChartType.Line)]
        public ChartType ChartType { get; set; }

        /// <summary>
        /// Gets the chart type specific options.
        /// </summary>
        public FinancialExtraOptions Options
        {
            get { return _options ?? (_options = new FinancialExtraOptions()); }
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOptions()
        {
            // an options object only read (made with its defaults) is not written
            return _options != null && C1.JsonNet.JsonHelper.SerializeObject(_options) != "{}";
        }
    }
}
