using C1.Web.Mvc.Chart;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the FlexChart's MovingAverage.
    /// </summary>
    public class MovingAverage<T> : TrendLineBase<T>
    {
        /// <summary>
        /// Create new MovingAverage instance.
        /// </summary>
        public MovingAverage(FlexChartCore<T> owner)
            : base(owner)
        {
            // Runs after TrendLineBase has set SampleCount, then sets Period to 2.
            Initialize();
        }

        /// <summary>
        /// Gets the extra series type name.
        /// </summary>
        public override string ExtraSeriesTypeName { get { return "MovingAverage"; } }

        /// <summary>
        /// Applies the same defaults as the owner-based constructor.
        /// </summary>
        internal MovingAverage()
        {
            Initialize();
        }

        private void Initialize()
        {
            //Defaults
            Period = 2;
        }

        /// <summary>
        /// Gets or sets the moving average type.
        /// </summary>
        public C1.Web.Mvc.Chart.MovingAverageType Type { get; set; }

        /// <summary>
        /// Gets or sets the period.
        /// </summary>
        [DefaultValue(2)]
        public int Period { get; set; }
    }
}
