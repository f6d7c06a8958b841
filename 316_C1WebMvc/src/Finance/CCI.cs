using System;
using System.ComponentModel;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Represents a CCI (Commodity Channel Index) indicator.
    /// </summary>
    [C1TagHelperName("c1-flex-chart-cci")]
    public class CCI<T> : SingleOverlayIndicatorBase<T>
    {
        /// <summary>
        /// Internal parameterless constructor for framework use; public callers must pass an owner.
        /// </summary>
        internal CCI()
        {
            Initialize();
        }

        /// <summary>
        /// Sets the constant multiplier to 0.015 to match DefaultValue(.015).
        /// </summary>
        private void Initialize()
        {
            // Set default value for properies, event handlers, etc.
            Constant = .015;
        }

        /// <summary>
        /// Gets or sets the constant multiplier.
        /// </summary>
        [C1Ignore]
        [DefaultValue(.015)]
        public double Constant { get; set; }

        #region ** constructors
        /// <summary>
        /// Create the instance for CCI indicator.
        /// </summary>
        /// <param name="owner">FlexChart object.</param>
        public CCI(FlexChartCore<T> owner) : base(owner)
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
            get { return "CCI"; }
        }
    }
}
