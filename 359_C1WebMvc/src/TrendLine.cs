using C1.Web.Mvc.Chart;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the FlexChart's TrendLine.
    /// </summary>
    public class TrendLine<T> : TrendLineBase<T>
    {
        /// <summary>
        /// Create new TrendLine instance.
        /// </summary>
        public TrendLine(FlexChartCore<T> owner)
            : base(owner)
        {
            // Runs after TrendLineBase has set SampleCount to 100, so both defaults are in place
            // when the constructor returns.
            Initialize();
        }

        /// <summary>
        /// Gets the extra series type name.
        /// </summary>
        public override string ExtraSeriesTypeName { get { return "TrendLine"; } }

        /// <summary>
        /// The internal parameterless constructor applies the same defaults as the public one, so
        /// both ways of creating an instance agree.
        /// </summary>
        internal TrendLine()
        {
            Initialize();
        }

        private void Initialize()
        {
            //Defaults
            TrendLineOrder = 2;
        }

        /// <summary>
        /// Gets or sets the fit type.
        /// </summary>
        public C1.Web.Mvc.Chart.TrendLineFitType FitType { get; set; }

        /// <summary>
        /// Gets or sets the polynomial order for the 'Polynomial' fitting method. 
        /// </summary>
        [C1.JsonNet.Json("order"), DefaultValue(2)]
        public int TrendLineOrder { get; set; }
    }
}
