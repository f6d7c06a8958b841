using System.ComponentModel;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Tag helper element for a Bollinger Bands series on a financial chart.
    /// </summary>
    [C1TagHelperName("c1-flex-chart-bollinger-bands")]
    public class BollingerBands<T> : ExtraSeries<T>
    {
        internal BollingerBands()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Set default value for properies, event handlers, etc.
            Period = 20;
            // A period of 20 and a multiplier of 2 match the DefaultValue attributes (20d, 2d), so
            // defaults are not written out.
            Multiplier = 2;
        }

        /// <summary>
        /// Gets or sets the period for the Bollinger Bands.
        /// </summary>
        [C1Ignore]
        [DefaultValue(20d)]
        public double Period { get; set; }

        /// <summary>
        /// Gets or sets the multiplier for the Bollinger Bands.
        /// </summary>
        [C1Ignore]
        [DefaultValue(2d)]
        public double Multiplier { get; set; }
        
        #region ** constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BollingerBands{T}"/> class.
        /// </summary> 
        /// <param name="owner">FlexChart object who's Series collection this series will belong to.</param>
        public BollingerBands(FlexChartCore<T> owner): base(owner)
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
            get { return "BollingerBands"; }
        }
    }
}
