using System.ComponentModel;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// The financial chart control.
    /// </summary>
    public class FinancialChart<T> : FlexChartCore<T>
    {
        /// <summary>
        /// Created on first read of Options, which never returns null.
        /// </summary>
        private FinancialExtraOptions _options;

        public FinancialChart()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Line matches the DefaultValue attribute, so the default type is not written out.
            this.ChartType = ChartType.Line;
        }

        /// <summary>
        /// Gets or sets the type of the financial series.
        /// </summary>
        [C1Ignore]
        [DefaultValue(ChartType.Line)]
        public ChartType ChartType
        { get; set; }

        /// <summary>
        /// Gets or sets other chart settings, such as: grouping, data labels for the bar chart etc.
        /// </summary>
        [C1Ignore]
        public FinancialExtraOptions Options
        {
            get { return _GetOptions(); }
        }

        private FinancialExtraOptions _GetOptions()
        {
            // Lazy creation keeps one options object per chart, so changes made through Options
            // are kept.
            return _options ?? (_options = new FinancialExtraOptions());
        }

        /// <summary>
        /// Marks this chart as Financial, separate from the other FlexChart variants.
        /// </summary>
        public override ChartControlType ControlType
        {
            get
            {
                return ChartControlType.Financial;
            }
        }
    }
}
