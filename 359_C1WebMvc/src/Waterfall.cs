using C1.Web.Mvc.Chart;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the FlexChart's waterfall series.
    /// </summary>
    public class Waterfall<T> : ExtraSeries<T>
    {
        /// <summary>
        /// Created only when Styles is first read; assigning null through the setter makes the next
        /// read create a fresh empty WaterfallStyles.
        /// </summary>
        private WaterfallStyles _style;

        /// <summary>
        /// Create new Waterfall instance.
        /// </summary>
        public Waterfall(FlexChartCore<T> owner)
            : base(owner)
        {
            // Sets RelativeData to true, which matches the DefaultValue(true) on that property.
            Initialize();
        }

        /// <summary>
        /// Gets the extra series type name.
        /// </summary>
        public override string ExtraSeriesTypeName { get { return "Waterfall"; } }

        private WaterfallStyles _GetStyles()
        {
            // Styles is never null when read, even after being set to null.
            return _style ?? (_style = new WaterfallStyles());
        }

        private void _SetStyles(WaterfallStyles value)
        {
            _style = value;
        }

        internal Waterfall()
        {
            Initialize();
        }

        private void Initialize()
        {
            //Defaults
            RelativeData = true;
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to show connector lines. 
        /// </summary>
        public bool ConnectorLines { get; set; }
        /// <summary>
        /// Gets or sets an array of labels for "intermediate total" values.
        /// </summary>
        public string[] IntermediateTotalLabels { get; set; }
        /// <summary>
        /// Gets or sets an array of indicies of values that should be treated as
        /// "intermediate totals".
        /// </summary>
        public int[] IntermediateTotalPositions { get; set; }
        /// <summary>
        /// Gets or sets a value that indicates whether data is relative to total.
        /// </summary>
        [DefaultValue(true)]
        public bool RelativeData { get; set; }
        /// <summary>
        /// Gets or sets a value that indicates whether to show "intermediate total" values.
        /// </summary>
        public bool ShowIntermediateTotal { get; set; }
        /// <summary>
        /// Gets or sets a value that indicates whether to show total value.
        /// </summary>
        public bool ShowTotal { get; set; }
        /// <summary>
        /// Gets or sets the starting value of the waterfall, or null to exclude this value.
        /// </summary>
        public int? Start { get; set; }
        /// <summary>
        /// Gets or sets the label of the starting value.
        /// </summary>
        public string StartLabel { get; set; }

        /// <summary>
        /// Gets the custom styles settings applied to the FlexChart.
        /// </summary>
        public WaterfallStyles Styles { get { return _GetStyles(); } set { _SetStyles(value); } }

        /// <summary>
        /// Gets or sets the label of the ending value.
        /// </summary>
        public string TotalLabel { get; set; }
    }
}
