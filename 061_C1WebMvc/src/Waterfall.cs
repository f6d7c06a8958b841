namespace C1.Web.Mvc
{
    using C1.Web.Mvc.Serialization;
    using System.ComponentModel;

    /// <summary>
    /// Represents the waterfall rendering definition of how to display the overview of the accumulation of financial data.
    /// </summary>
    /// <typeparam name="T">The typeparam of the source datasource.</typeparam>
    public class Waterfall<T> : ExtraSeries<T>
    {
        private WaterfallStyles _style;
        internal Waterfall()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Matches DefaultValue(true); the other switches start false.
            RelativeData = true;
        }

        /// <summary>
        /// Gets or sets a value indicates whether to display the connector lines for waterfall series.
        /// </summary>
        public bool ConnectorLines { get; set; }

        /// <summary>
        /// Gets or sets the array of labels to display for the intermediate totals, 
        /// where the first label will correspond to the first values in the IntermediateTotalPositions array, 
        /// the second label will correspond to the second value in the IntermediateTotalPositions array and so on.
        /// </summary>
        public string[] IntermediateTotalLabels { get; set; }

        /// <summary>
        /// Gets or sets the array of indices defining the position where to display the intermediate totals 
        /// or put a value of null into it to disable the intermediate totals for a chart.
        /// </summary>
        public int[] IntermediateTotalPositions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the waterfall series data is relative.
        /// </summary>
        [DefaultValue(true)]
        public bool RelativeData { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether shows intermediate values.
        /// </summary>
        public bool ShowIntermediateTotal { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether shows summary values.
        /// </summary>
        public bool ShowTotal { get; set; }

        /// <summary>
        /// Gets or sets a start position where to start the total calculation.
        /// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1720", Justification = "Compatibile with old API.")]
        public int? Start { get; set; }
        /// <summary>
        /// Gets or sets a start value label to display.
        /// </summary>
        public string StartLabel { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="SVGStyle" /> of waterfall chart.
        /// </summary>
        public WaterfallStyles Styles
        {
            // Never null on read: a style set is created on first access.
            get { return _GetStyles(); }
            // Assigning null clears the style, and the next read then creates a fresh empty one.
            set { _SetStyles(value); }
        }

        /// <summary>
        /// Gets or sets the intermediate values to display.
        /// </summary>
        public string TotalLabel { get; set; }


        /// <summary>
        /// Initializes a new instance of the Waterfall class. 
        /// </summary>
        /// <param name="owner">The owner.</param>
        public Waterfall(FlexChartCore<T> owner) : base(owner)
        {
            Initialize();
        }

        /// <summary>
        /// Gets the name of the series type in client.
        /// </summary>
        public override string ExtraSeriesTypeName
        {
            // Must match the client series type name.
            get { return "Waterfall"; }
        }

        private WaterfallStyles _GetStyles()
        {
            return _style ?? (_style = new WaterfallStyles());
        }

        private void _SetStyles(WaterfallStyles value)
        {
            _style = value;
        }
    }
}
