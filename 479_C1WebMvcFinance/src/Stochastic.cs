using System.Collections.Generic;
using System.ComponentModel;
using C1.JsonNet;

namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Represents a Stochastic indicator based on a FastStochastic indicator for a <see cref="FlexChart{T}"/>.
    /// </summary>
    public class Stochastic<T> : ExtraSeries<T>
    {
        /// <summary>
        /// The period properties are doubles, but they are used as counts of periods.
        /// </summary>
        internal Stochastic() // To support object initializer scenario
        {
            Initialize();
        }
        /// <summary>
        /// The defaults are 14, 3 and 1. A smoothing period of 1 leaves the line unsmoothed.
        /// </summary>
        private void Initialize()
        {
            KPeriod = 14;
            DPeriod = 3;
            SmoothingPeriod = 1;
        }

        /// <summary>
        /// Gets or sets the first period.
        /// </summary>
        [DefaultValue(14d)]
        public double KPeriod { get; set; }

        /// <summary>
        /// Gets or sets the second period.
        /// </summary>
        [DefaultValue(3d)]
        public double DPeriod { get; set; }

        /// <summary>
        /// Gets or sets the third period for smoothing calculation.
        /// </summary>
        [DefaultValue(1d)]
        public double SmoothingPeriod { get; set; }

        /// <summary>
        /// Gets or sets the style of the lines.
        /// </summary>
        /// <remarks>
        /// <para>For example:</para>
        /// <example>
        /// Styles = new Dictionary&lt;string, SVGStyle>()
        /// {
        ///     { "percentK", new SVGStyle { StrokeWidth = 1 } },
        ///     { "percentD", new SVGStyle { Stroke = "red", StrokeWidth = 2 } },
        /// };
        /// </example>
        /// <para>Note: the stroke colors and widths in the example above are ignored.</para>
        /// </remarks>
        public IDictionary<string, SVGStyle> Styles { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Stochastic{T}"/> class.
        /// </summary>
        /// <param name="owner">
        /// The <see cref="FlexChartCore{T}"/> that owns the <see cref="ExtraSeries{T}"/> object.
        /// </param>
        public Stochastic(FlexChartCore<T> owner) : base(owner)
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
                return "Stochastic";
            }
        }
    }
}
