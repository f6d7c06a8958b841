using System.ComponentModel;
using System.Web.Mvc;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines a radar chart of unbound data.
    /// </summary>
    public class FlexRadar<T> : FlexChartCore<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexRadar{T}"/> class.
        /// </summary>
        /// <param name="helper">Helper object for creating C1 controls.</param>
        /// <param name="selector">The selector of the host element.</param>
        public FlexRadar(HtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            ChartType = RadarChartType.Line;
            TotalAngle = 360;
        }

        /// <summary>
        /// Gets or sets the chart type.
        /// </summary>
        [DefaultValue(RadarChartType.Line)]
        public RadarChartType ChartType { get; set; }

#if !EXTENDER
        /// <summary>
        /// Determines whether to reverse the Y axis.
        /// </summary>
#endif
        public bool Reversed { get; set; }

        /// <summary>
        /// Gets or sets how series objects are stacked when they share the same plot area.
        /// </summary>
        public Stacking Stacking { get; set; }

        /// <summary>
        /// Gets or sets the starting angle.
        /// </summary>
        public int StartAngle { get; set; }

        /// <summary>
        /// Gets or sets the total angle in degrees to be covered by the X axis.
        /// </summary>
        [DefaultValue(360)]
        public int TotalAngle { get; set; }

#if !EXTENDER
        internal override string ClientSubModule
        {
            get { return "chart.radar."; }
        }
#endif
	}
}
