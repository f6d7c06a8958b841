using System.Collections.Generic;
using C1.JsonNet;

namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Represents a Macd indicator for a <see cref="FlexChart{T}"/>.
    /// </summary>
    public class Macd<T> : MacdBase<T>
    {
        internal Macd() // To support object initializer scenario
        {
            Initialize();
        }

        /// <summary>
        /// Styles starts as null, so the client default styles apply. The keys in the example are
        /// the parts of the indicator that can be styled.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the style of the line and the histograms.
        /// </summary>
        /// <remarks>
        /// <para>For example:</para>
        /// <example>
        /// Styles = new Dictionary&lt;string, SVGStyle&gt;()
        /// {
        ///     { "macd", new SVGStyle { StrokeWidth = 1 } },
        ///     { "histogram", new SVGStyle { Stroke = "red", StrokeWidth = 2 } },
        ///     { "histogramUp", new SVGStyle { Stroke = "green", StrokeWidth = 3 } },
        ///     { "histogramDown", new SVGStyle { StrokeWidth = 4 } }
        /// };
        /// </example>
        /// <para>Note: the stroke colors and widths in the example above are ignored.</para>
        /// </remarks>
        public IDictionary<string, SVGStyle> Styles { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Macd{T}"/> class.
        /// </summary>
        /// <param name="owner">
        /// The <see cref="FlexChartCore{T}"/> that owns the <see cref="ExtraSeries{T}"/> object.
        /// </param>
        public Macd(FlexChartCore<T> owner) : base(owner)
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
                return "Macd";
            }
        }
    }
}
