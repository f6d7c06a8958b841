using C1.JsonNet;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Represents a Fibonacci indicator for a <see cref="FlexChart{T}"/>.
    /// </summary>
    public class Fibonacci<T> : ExtraSeries<T>
    {
        internal Fibonacci() // To support object initializer scenario
        {
            Initialize();
        }
        /// <summary>
        /// This method is left empty on purpose. High, Low, MaxX and MinX stay null, and a null
        /// value means the client works out that bound from the chart range.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets the high value of the chart range that will be used for the retracement levels calculations.
        /// </summary>
        /// <remarks>
        /// If this property is not set, the maximum value of the chart range is used.
        /// </remarks>
        public double? High { get; set; }

        /// <summary>
        /// Gets the low value of the chart range that will be used for the retracement levels calculations.
        /// </summary>
        /// <remarks>
        /// If not set, the minimum value of the chart range is used.
        /// </remarks>
        public double? Low { get; set; }

        /// <summary>
        /// Gets the array of Fibonacci retracement levels to display on the chart.
        /// </summary>
        /// <remarks>
        /// If not set, the default levels are: [0, 23.6, 38.2, 50, 61.8, 100].
        /// </remarks>
        public double[] Levels { get; set; }

        /// <summary>
        /// Gets a maximum x-value of the chart range that will be used for the retracement levels calculations.
        /// </summary>
        /// <remarks>
        /// If not set, the maximum x-value of the chart range is used.
        /// </remarks>
        public object MaxX { get; set; }

        /// <summary>
        /// Gets a minimum x-value of the chart range that will be used for the retracement levels calculations.
        /// </summary>
        /// <remarks>
        /// If not set, the minimum x-value of the chart range is used.
        /// </remarks>
        public object MinX { get; set; }

        /// <summary>
        /// Gets whether the range and the retracement levels should be calculated for the uptrend, starting at the
        /// point with the min x or y value, moving towards the point with the max x or y value.
        /// </summary>
        /// <remarks>
        /// <para>If set to true, the retracement levels are calculated using the y-values (the Low property defines
        /// the value where the retracement is equal to zero, and the High property defines the value when the
        /// retracement is equal to 100%).</para>
        /// <para>If set to false, the retracement levels are in fact levels of pullback, i.e. they are calculated
        /// using the y-values (the High property defines the value where the retracement is equal to zero, and the
        /// Low property defines the value when the retracement is equal to 100%). This is opposite to the uptrend.</para>
        /// </remarks>
        public bool Uptrend { get; set; }

        /// <summary>
        /// Gets where the labels will be located.
        /// </summary>
        /// <remarks>
        /// If not set, the default enum value is <see cref="C1.Web.Mvc.Chart.LabelPosition"/>.Left.
        /// </remarks>
        public LabelPosition LabelPosition { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Fibonacci{T}"/> class.
        /// </summary>
        /// <param name="owner">
        /// The <see cref="FlexChartCore{T}"/> that owns the <see cref="ExtraSeries{T}"/> object.
        /// </param>
        public Fibonacci(FlexChartCore<T> owner) : base(owner)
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
                return "Fibonacci";
            }
        }
    }
}
