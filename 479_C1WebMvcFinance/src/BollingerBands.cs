using System.ComponentModel;

namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Represents a Bollinger Bands indicator for a <see cref="FlexChart{T}"/>.
    /// </summary>
    public class BollingerBands<T> : ExtraSeries<T>
    {
        internal BollingerBands()
        {
            Initialize();
        }

        /// <summary>
        /// Both constructors call this method so that the values set here match the DefaultValue
        /// attributes. If the two disagree, a value left at its default may be treated as changed,
        /// or the reverse.
        /// </summary>
        private void Initialize()
        {
            // With the defaults of 20 periods and a multiplier of 2, the bands sit two deviations
            // either side of a 20-period average.
            Period = 20;
            Multiplier = 2;
        }

        /// <summary>
        /// Gets or sets the number of periods to use in the indicator calculation.
        /// </summary>
        [DefaultValue(20d)]
        public double Period { get; set; }

        /// <summary>
        /// Gets or sets a factor used to calculate the upper and lower band lines.
        /// </summary>
        [DefaultValue(2d)]
        public double Multiplier { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BollingerBands{T}"/> class.
        /// </summary>
        /// <param name="owner">
        /// The <see cref="FlexChartCore{T}"/> that owns the <see cref="ExtraSeries{T}"/> object.
        /// </param>
        public BollingerBands(FlexChartCore<T> owner) : base(owner)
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
                return "BollingerBands";
            }
        }
    }
}
