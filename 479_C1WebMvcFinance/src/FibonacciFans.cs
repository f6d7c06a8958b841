using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Represents a Fibonacci fans indicator for a <see cref="FlexChart{T}"/>.
    /// </summary>
    public class FibonacciFans<T> : ExtraSeries<T>
    {
        internal FibonacciFans() // To support object initializer scenario
        {
            Initialize();
        }

        /// <summary>
        /// Fans use six levels, from 0 through 100, while Arcs use only three. The labels go on top
        /// by default.
        /// </summary>
        private void Initialize()
        {
            Levels = new[] { 0, 23.6, 38.2, 50, 61.8, 100 };
            LabelPosition = LabelPosition.Top;
        }

        /// <summary>
        /// Gets the start point of the calculation.
        /// </summary>
        [JsonConverter(typeof(DataPointConvert))]
        public DataPoint Start { get; set; }

        /// <summary>
        /// Represents the end point of the calculation.
        /// </summary>
        [JsonConverter(typeof(DataPointConvert))]
        public DataPoint End { get; set; }

        /// <summary>
        /// Gets the array of Fibonacci retracement levels to display on the chart.
        /// </summary>
        /// <remarks>
        /// If not set, the default levels are: [0, 23.6, 38.2, 50, 61.8, 100].
        /// </remarks>
        [DefaultValue(new[] { 0, 23.6, 38.2, 50, 61.8, 100 })]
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
        /// Initializes a new instance of the <see cref="FibonacciFans{T}"/> class.
        /// </summary>
        /// <param name="owner">
        /// The <see cref="FlexChartCore{T}"/> that owns the <see cref="ExtraSeries{T}"/> object.
        /// </param>
        public FibonacciFans(FlexChartCore<T> owner) : base(owner)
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
                return "FibonacciFans";
            }
        }
    }
}
