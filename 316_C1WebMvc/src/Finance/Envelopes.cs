using System;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Tag helper element for a moving-average envelopes series.
    /// </summary>
    [C1TagHelperName("c1-flex-chart-envelopes")]
    public class Envelopes<T> : ExtraSeries<T>
    {
        internal Envelopes()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Set default value for properies, event handlers, etc.
            Period = 20;
            // Simple average, period 20 and size 0.025 match the DefaultValue attributes. With a
            // size of 0.025 and an average of 100, the bands are about 2.5 from the average, near
            // 97.5 and 102.5.
            Type = MovingAverageType.Simple;
            Size = 0.025;
        }

        /// <summary>
        /// Gets or sets the period to use for the moving average envelopes.
        /// </summary>
        [C1Ignore]
        [DefaultValue(20d)]
        public double Period { get; set; }

        /// <summary>
        /// Gets or sets the type of the moving average envelopes.
        /// </summary>
        [C1Ignore]
        [DefaultValue(MovingAverageType.Simple)]
        public MovingAverageType Type { get; set; }

        /// <summary>
        /// Gets or sets the size of the moving average envelopes.
        /// </summary>
        [C1Ignore]
        [DefaultValue(0.025)]
        public double Size { get; set; }

        #region ** constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Envelopes{T}"/> class.
        /// </summary> 
        /// <param name="owner">FlexChart object who's Series collection this series will belong to.</param>
        public Envelopes(FlexChartCore<T> owner) : base(owner)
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
            get { return "Envelopes"; }
        }
    }
}
