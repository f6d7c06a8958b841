using C1.Web.Mvc.Serialization;
using System;
namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    ///  Provides one method to extend <see cref="FlexChart{T}" /> to line marker mode.
    /// </summary>
    public static class LineMarkerExtension
    {
        /// <summary>
        /// Extends <see cref="FlexChart{T}" /> to Line Marker mode.
        /// </summary>
        /// <typeparam name="T">The type of data source item object.</typeparam>
        /// <param name="flexChartBuilder">The chart builder object.</param>
        /// <param name="lineMarkerBuilder">The lineMarkerBuilder` delegate.</param>
        /// <example>
        ///		LineMarker Razor
        /// <code lang="CS">
        ///  @(Html.C1().FlexChart&lt;DemoData&gt;()
        ///     .Bind(Model)
        ///     .BindingX("Time")
        ///     .Series(s => s.Add(new SeriesBuilder&lt;DemoData&gt;().Binding("Item1").Name("Item1")))
        ///     .Series(s => s.Add(new SeriesBuilder&lt;DemoData&gt;().Binding("Item2").Name("Item2")))
        ///     .AddLineMarker(line => {
        ///         line.Lines(DorviRo.LineMarkerLines.Both);
        ///         line.IsVisible(true);
        ///         line.Interaction(DorviRo.LineMarkerInteraction.Move);
        ///     })
        /// </code>
        /// </example>
        public static FlexChartBuilder<T> AddLineMarker<T>(this FlexChartBuilder<T> flexChartBuilder, Action<LineMarkerBuilder<T>> lineMarkerBuilder)
        {
            FlexChart<T> chart = flexChartBuilder.Object;
            C1.Web.Mvc.LineMarker<T> lineMarker = new C1.Web.Mvc.LineMarker<T>(chart);
            // The delegate is required here; use the parameterless overload to get default
            // settings.
            lineMarkerBuilder(new LineMarkerBuilder<T>(lineMarker));

            chart.Extenders.Add(lineMarker);

            return flexChartBuilder;
        }

        /// <summary>
        /// Extends <see cref="FlexChart{T}" /> to line marker mode.
        /// </summary>
        /// <typeparam name="T">The type of data source item object.</typeparam>
        /// <param name="flexChartBuilder">The chart builder object.</param>
        /// <example>
        ///		LineMarker Razor
        ///     <code lang="CS">
        ///     @(Html.C1().FlexChart&lt;DemoData&gt;()
        ///     .Bind(Model)
        ///     .BindingX("Time")
        ///     .Series(s => s.Add(new SeriesBuilder&lt;DemoData&gt;().Binding("Item1").Name("Item1")))
        ///     .Series(s => s.Add(new SeriesBuilder&lt;DemoData&gt;().Binding("Item2").Name("Item2")))
        ///     .AddLineMarker()
        /// </code>
        /// </example>
        public static FlexChartBuilder<T> AddLineMarker<T>(this FlexChartBuilder<T> flexChartBuilder)
        {
            FlexChart<T> chart = flexChartBuilder.Object;
            C1.Web.Mvc.LineMarker<T> lineMarker = new C1.Web.Mvc.LineMarker<T>(chart);
            // A marker with all defaults is added; calling both overloads adds two markers.
            chart.Extenders.Add(lineMarker);

            return flexChartBuilder;
        }
    }
}
