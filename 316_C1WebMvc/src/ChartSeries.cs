using C1.JsonNet;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;
using ClientChartType = C1.Web.Mvc.Chart.ChartType;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Contains information about a series.
    /// </summary>
    [C1TagHelperName("c1-flex-chart-series")]
    public class ChartSeries<T> : ChartSeriesBase<T>
    {

        #region Ctor

        /// <summary>
        /// Create a new instance of <see cref="ChartSeries{T}"/>.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public ChartSeries(FlexChart<T> owner)
            : base(owner)
        {

        }

        /// <summary>
        /// The base class's internal parameterless constructor runs first, then this class's own
        /// Initialize.
        /// </summary>
        internal ChartSeries()
        {
            // This calls ChartSeries' private Initialize. Each level keeps its own private method,
            // so it does not replace the base class's one.
            Initialize();
        }

        private void Initialize()
        {

        }
        #endregion //Ctor

        #region Options

        /// <summary>
        /// Gets or sets the chart type to display the data.
        /// </summary>
        /// <remarks>
        /// Combination charts allow you to specify different chart types for each series (<see cref="C1.Web.Mvc.FlexChart{T}"/> only).
        /// You can use it to combine a line series with either a bar or bubble series to display different types of data and one y-axis.
        /// You can also combine two sets of series with a secondary y-axis.
        /// <para></para>
        /// When this property is set to null (default value) the FlexChart determines the series
        /// chart type from the value of the <see cref="C1.Web.Mvc.FlexChart{T}.ChartType"/> property.
        /// <para></para>
        /// You can also set this property to Bar to draw horizontal bar, but use it to combine a bar series horizontally.
        /// If you want to draw a horizontal bar chart, set the <see cref="C1.Web.Mvc.FlexChart{T}.ChartType"/> property to Bar or Column instead.
        /// </remarks>
        [C1TagHelperIsAttribute(false)]
        [C1Description("ChartSeries_ChartType")]
        public ClientChartType? ChartType { get; set; }
#endregion //Options

    }
}
