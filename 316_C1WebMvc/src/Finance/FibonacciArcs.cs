using System.ComponentModel;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Tag helper element for Fibonacci arcs drawn between the Start and End points.
    /// </summary>
    [C1TagHelperName("c1-flex-chart-fibonacci-arcs")]
    public class FibonacciArcs<T> : ExtraSeries<T>
    {
        internal FibonacciArcs()
        {
            Initialize();
        }

        /// <summary>
        /// The level values and label position set here must stay the same as the DefaultValue
        /// attributes on those properties.
        /// </summary>
        private void Initialize()
        {
            // Set default value for properies, event handlers, etc.
            Levels = new double[] { 38.2, 50.0, 61.8 };
            LabelPosition = LabelPosition.Top;
        }

        /// <summary>
        /// Gets or sets the starting point for the study.
        /// </summary>
        [C1Ignore]
        public DataPoint Start { get; set; }

        /// <summary>
        /// Gets or sets the ending point for the study.
        /// </summary>
        [C1Ignore]
        public DataPoint End { get; set; }

        /// <summary>
        /// Gets or sets the ratios to use when calculating and displaying the arcs and the labels.
        /// </summary>
        [C1Ignore]
        [DefaultValue(new double[] {38.2, 50.0, 61.8})]
        public double[] Levels { get; set; }

        /// <summary>
        /// Gets or sets the position of the labels that display the retracement values
        /// and percentages.
        /// </summary>
        [C1Ignore]
        [DefaultValue(LabelPosition.Top)]
        public LabelPosition LabelPosition { get; set; }

        #region ** constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="FibonacciArcs{T}"/> class.
        /// </summary> 
        /// <param name="owner">FlexChart object who's Series collection this series will belong to.</param>
        public FibonacciArcs(FlexChartCore<T> owner) : base(owner)
        {
            Initialize();
        }
        #endregion

        /// <summary>
        /// Gets the name of the indicator.
        /// </summary>
        public override string ExtraSeriesTypeName
        {
            // Identifies the series type; it must match the name the client expects.
            get { return "FibonacciArcs"; }
        }
    }
}
