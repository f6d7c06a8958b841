using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Represents a Fibonacci arcs indicator for a <see cref="FlexChart{T}"/>.
    /// </summary>
    public class FibonacciArcs<T> : ExtraSeries<T>
    {
        internal FibonacciArcs() // To support object initializer scenario
        {
            Initialize();
        }
        /// <summary>
        /// The array set here must hold the same values as the DefaultValue array. The attribute
        /// array is a separate instance, so any comparison between the two has to compare elements
        /// rather than references.
        /// </summary>
        private void Initialize()
        {
            Levels = new[] { 38.2, 50, 61.8 };
            LabelPosition = LabelPosition.Top;
        }

        /// <summary>
        /// Gets the start point of the calculation.
        /// </summary>
        [JsonConverter(typeof(DataPointConvert))]
        public DataPoint Start { get; set; }

        /// <summary>
        /// Gets the end point of the calculation.
        /// </summary>
        [JsonConverter(typeof(DataPointConvert))]
        public DataPoint End { get; set; }

        /// <summary>
        /// Gets the array of Fibonacci retracement levels to display on the chart.
        /// </summary>
        /// <remarks>
        /// If not set, the default levels are: [38.2, 50, 61.8].
        /// </remarks>
        [DefaultValue(new[] { 38.2, 50, 61.8 })]
        public double[] Levels { get; set; }

        /// <summary>
        /// Gets where the labels will be located.
        /// </summary>
        /// <remarks>
        /// If not set, the default enum value is <see cref="C1.Web.Mvc.Chart.LabelPosition"/>.Top.
        /// </remarks>
        [DefaultValue(LabelPosition.Top)]
        public LabelPosition LabelPosition { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FibonacciArcs{T}"/> class.
        /// </summary>
        /// <param name="owner">
        /// The <see cref="FlexChartCore{T}"/> that owns the <see cref="ExtraSeries{T}"/> object.
        /// </param>
        public FibonacciArcs(FlexChartCore<T> owner) : base(owner)
        {
            Initialize();
        }

        /// <summary>
        /// Get the <see cref="ExtraSeries{T}.ExtraSeriesTypeName"/> value.
        /// </summary>
        public override string ExtraSeriesTypeName
        {
            get
            {
                return "FibonacciArcs";
            }
        }
    }
}
