using System.ComponentModel;

namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Represents an Envelopes indicator for a <see cref="FlexChart{T}"/>.
    /// </summary>
    public class Envelopes<T> : ExtraSeries<T>
    {
        internal Envelopes() // To support object initializer scenario
        {
            Initialize();
        }

        /// <summary>
        /// Period, Type and Size must match their DefaultValue attributes. Size is a fraction, not
        /// a percent: 0.025 places each band 2.5% away from the moving average.
        /// </summary>
        private void Initialize()
        {
            Period = 20;
            Type = MovingAverageType.Simple;
            Size = 0.025;
        }

        /// <summary>
        /// Gets or sets the number of periods to use in the indicator calculation.
        /// </summary>
        [DefaultValue(20d)]
        public double Period { get; set; }

        /// <summary>
        /// Gets or sets the type of moving average.
        /// </summary>
        [DefaultValue(MovingAverageType.Simple)]
        public MovingAverageType Type { get; set; }

        /// <summary>
        /// Gets or sets an envelope size in percent specified as a decimal value.
        /// </summary>
        [DefaultValue(0.025d)]
        public double Size { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Envelopes{T}"/> class.
        /// </summary>
        /// <param name="owner">
        /// The <see cref="FlexChartCore{T}"/> that owns the <see cref="ExtraSeries{T}"/> object.
        /// </param>
        public Envelopes(FlexChartCore<T> owner) : base(owner)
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
                return "Envelopes";
            }
        }
    }
}
