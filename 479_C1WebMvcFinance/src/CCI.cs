using System.ComponentModel;

namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Represents a Commodity Channel Index (CCI) indicator for a <see cref="FlexChart{T}"/>.
    /// </summary>
    public class CCI<T> : SingleOverlayIndicatorBase<T>
    {
        internal CCI() // To support object initializer scenario
        {
            Initialize();
        }
        private void Initialize()
        {
            // This value must stay equal to DefaultValue(0.015d). The base constructor has already
            // set Period to 14 before this line runs.
            Constant = 0.015;
        }

        /// <summary>
        /// Gets or sets a constant for calculation.
        /// </summary>
        [DefaultValue(0.015d)]
        public double Constant { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CCI{T}"/> class.
        /// </summary>
        /// <param name="owner">
        /// The <see cref="FlexChartCore{T}"/> that owns the <see cref="ExtraSeries{T}"/> object.
        /// </param>
        public CCI(FlexChartCore<T> owner) : base(owner)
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
                return "CCI";
            }
        }
    }
}
