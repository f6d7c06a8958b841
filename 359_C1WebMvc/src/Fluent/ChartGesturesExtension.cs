using C1.Web.Mvc.Serialization;
using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides one method to support Touch Screen Gestures.
    /// </summary>
    public static class ChartGesturesExtension
    {
        /// <summary>
        /// Extends <see cref="FlexChart{T}"/> to support Touch Screen Gestures.
        /// </summary>
        /// <typeparam name="T">The type of data source item object.</typeparam>
        /// <typeparam name="TControl"></typeparam>
        /// <typeparam name="TBuilder"></typeparam>
        /// <param name="chartBuilder">The chart builder object.</param>
        /// <param name="chartGestureBuilder">The chart gesture builder object.</param>
        /// <example>
        /// 	<para>The following example shows the extends the <see cref="FlexChart{T}" /> to support Touch Screen Gestures.</para>
        /// 	<para>Touch Screen Gestures Razor</para>
        /// 	<code lang="CS">
        /// @(Html.C1().LineChart&lt;SaleData, int&gt;()
        ///     .SupportGestures(gestures =>
        ///     {
        ///         gestures.Enable(true);
        ///         gestures.MouseAction(MouseAction.Zoom);
        ///         gestures.InteractiveAxes(DorviRo.InteractiveAxes.X);
        ///     })
        /// )
        /// </code>
        /// </example>
        public static FlexChartCoreBuilder<T, TControl, TBuilder> SupportGestures<T, TControl, TBuilder>(this FlexChartCoreBuilder<T, TControl, TBuilder> chartBuilder, Action<ChartGesturesBuilder<T>> chartGestureBuilder)
                where TControl :FlexChartCore<T>
                where TBuilder : FlexChartCoreBuilder<T, TControl, TBuilder>
        {
            TControl chart = chartBuilder.Object;
            C1.Web.Mvc.ChartGestures<T> gesture = new C1.Web.Mvc.ChartGestures<T>(chart);
            // The delegate is required; unlike ShowAnimation, a null delegate is not tolerated.
            chartGestureBuilder(new ChartGesturesBuilder<T>(gesture));
            chart.Extenders.Add(gesture);
            // The base builder type is returned, not TBuilder, so calls chained afterwards lose
            // access to members of the derived builder.
            return chartBuilder;
        }
    }
}
