using System;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Represents an ATR (Average True Range) indicator.
    /// </summary>
    [C1TagHelperName("c1-flex-chart-atr")]
    public class ATR<T> : SingleOverlayIndicatorBase<T>
    {
        /// <summary>
        /// Internal parameterless constructor for framework use; public callers must pass an owning
        /// chart.
        /// </summary>
        internal ATR()
        {
            Initialize();
        }

        /// <summary>
        /// Empty because ATR adds no settings of its own beyond the base indicator.
        /// </summary>
        private void Initialize()
        {
        }

        #region ** constructors
        /// <summary>
        /// Create the instance for ATR indicator.
        /// </summary>
        /// <param name="owner">FlexChart object.</param>
		public ATR(FlexChartCore<T> owner) : base(owner)
        {
            Initialize();
        }
        #endregion
        /// <summary>
        /// Gets the name of the indicator.
        /// </summary>
        public override string ExtraSeriesTypeName
        {
            // Identifies the indicator type; it must match the name the client expects.
            get { return "ATR"; }
        }


    }
}
