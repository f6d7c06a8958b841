using System.ComponentModel;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Represents a Fibonacci time zones indicator for a <see cref="FlexChart{T}"/>.
    /// </summary>
    public class FibonacciTimeZones<T> : ExtraSeries<T>
    {
        internal FibonacciTimeZones() // To support object initializer scenario
        {
            Initialize();
        }

        /// <summary>
        /// These levels are a Fibonacci sequence counted in x steps from StartX, not percentages.
        /// For example, a line at 13 sits 13 steps after the start.
        /// </summary>
        private void Initialize()
        {
            Levels = new double[] { 0, 1, 2, 3, 5, 8, 13, 21, 34 };
            LabelPosition = LabelPosition.Right;
        }

        /// <summary>
        /// Gets a start x-value of the chart range that will be used for the calculation.
        /// </summary>
        /// <remarks>
        /// If not set, the minimum x-value of the chart range is used.
        /// </remarks>
        public object StartX { get; set; }

        /// <summary>
        /// Gets an end x-value of the chart range that will be used for the calculation.
        /// </summary>
        /// <remarks>
        /// If not set, the maximum x-value of the chart range is used.
        /// </remarks>
        public object EndX { get; set; }

        /// <summary>
        /// Gets the array of Fibonacci retracement levels to display on the chart.
        /// </summary>
        /// <remarks>
        /// If not set, the default levels are: [0, 1, 2, 3, 5, 8, 13, 21, 34].
        /// </remarks>
        [DefaultValue(new double[] { 0, 1, 2, 3, 5, 8, 13, 21, 34 })]
        public double[] Levels { get; set; }

        /// <summary>
        /// Gets where the labels will be located.
        /// </summary>
        /// <remarks>
        /// If not set, the default enum value is <see cref="C1.Web.Mvc.Chart.LabelPosition"/>.Right.
        /// </remarks>
        [DefaultValue(LabelPosition.Right)]
        public LabelPosition LabelPosition { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FibonacciTimeZones{T}"/> class.
        /// </summary>
        /// <param name="owner">
        /// The <see cref="FlexChartCore{T}"/> that owns the <see cref="ExtraSeries{T}"/> object.
        /// </param>
        public FibonacciTimeZones(FlexChartCore<T> owner) : base(owner)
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
                return "FibonacciTimeZones";
            }
        }
    }
}
