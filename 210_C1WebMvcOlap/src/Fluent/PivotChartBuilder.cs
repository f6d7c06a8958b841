using System;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Olap.Fluent
{
    /// <summary>
    /// Provides a builder class for the <see cref="PivotChart"/> control.
    /// </summary>
    public class PivotChartBuilder : ControlBuilder<PivotChart, PivotChartBuilder>
    {
        /// <summary>
        /// Configures the underlying <see cref="C1.Web.Mvc.Olap.PivotFlexChart"/> control.
        /// </summary>
        /// <param name="build">The settings builder.</param>
        public PivotChartBuilder ShowFlexChart(Action<PivotFlexChartBuilder> build)
        {
            // Pie is the one chart type the FlexChart cannot show, so it is switched to Column.
            // Any other type already set is kept.
            if (Object.ChartType == PivotChartType.Pie)
                Object.ChartType = PivotChartType.Column;

            // The build action edits the chart that the PivotChart already holds, so this builder
            // creates no new chart.
            build(new PivotFlexChartBuilder(Object.FlexChart));
            return this;
        }

        /// <summary>
        /// Configures the underlying <see cref="C1.Web.Mvc.Olap.PivotFlexPie"/> control.
        /// </summary>
        /// <param name="build">The settings builder.</param>
        public PivotChartBuilder ShowFlexPie(Action<PivotFlexPieBuilder> build)
        {
            // This always forces Pie so that the configured FlexPie is the one shown.
            Object.ChartType = PivotChartType.Pie;
            build(new PivotFlexPieBuilder(Object.FlexPie));
            return this;
        }

        public PivotChartBuilder(PivotChart component)
            : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="PivotChart.ChartType"/> property and returns the current <see cref="PivotChartBuilder"/> object.
        /// </summary>
        /// <param name="value">The chart type.</param>
        public PivotChartBuilder ChartType(PivotChartType value)
        {
            // Setting Pie here after ShowFlexChart shows the pie instead, and the last setting
            // wins.
            Object.ChartType = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="PivotChart.ShowHierarchicalAxes"/> property and returns the current <see cref="PivotChartBuilder"/> object.
        /// </summary>
        /// <param name="value">Whether or not axes.</param>
        public PivotChartBuilder ShowHierarchicalAxes(bool value)
        {
            Object.ShowHierarchicalAxes = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="PivotChart.ShowTotals"/> property and returns the current <see cref="PivotChartBuilder"/> object.
        /// </summary>
        /// <param name="value">Whether or not data totals should be displayed on the axes.</param>
        public PivotChartBuilder ShowTotals(bool value)
        {
            Object.ShowTotals = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="PivotChart.Stacking"/> property and returns the current <see cref="PivotChartBuilder"/> object.
        /// </summary>
        /// <param name="value">The stacking.</param>
        public PivotChartBuilder Stacking(Stacking value)
        {
            Object.Stacking = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="PivotChart.MaxSeries"/> property and returns the current <see cref="PivotChartBuilder"/> object.
        /// </summary>
        /// <param name="value">The maximum number of series.</param>
        public PivotChartBuilder MaxSeries(int value)
        {
            Object.MaxSeries = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="PivotChart.MaxPoints"/> property and returns the current <see cref="PivotChartBuilder"/> object.
        /// </summary>
        /// <param name="value">The maximum number of points.</param>
        public PivotChartBuilder MaxPoints(int value)
        {
            Object.MaxPoints = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="PivotChart.ItemsSourceId"/> property and returns the current <see cref="PivotChartBuilder"/> object.
        /// </summary>
        /// <param name="value">The id of ItemsSource object to use on the server</param>
        public PivotChartBuilder ItemsSourceId(string value)
        {
            Object.ItemsSourceId = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="PivotChart.LegendPosition"/> property and returns the current <see cref="PivotChartBuilder"/> object.
        /// </summary>
        /// <param name="value">The legend position.</param>
        public PivotChartBuilder LegendPosition(Position value)
        {
            Object.LegendPosition = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="PivotChart.ShowLegend"/> property and returns the current <see cref="PivotChartBuilder"/> object.
        /// </summary>
        /// <param name="value">The value.</param>
        public PivotChartBuilder ShowLegend(LegendVisibility value)
        {
            Object.ShowLegend = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="PivotChart.ShowTitle"/> property and returns the current <see cref="PivotChartBuilder"/> object.
        /// </summary>
        /// <param name="value">Whether the PivotChart header and footer are displayed or not.</param>
        public PivotChartBuilder ShowTitle(bool value)
        {
            Object.ShowTitle = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="PivotChart.Header"/> property and returns the current <see cref="PivotChartBuilder"/> object.
        /// </summary>
        /// <param name="value">The header text.</param>
        public PivotChartBuilder Header(string value)
        {
            Object.Header = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="PivotChart.HeaderStyle"/> property and returns the current <see cref="PivotChartBuilder"/> object.
        /// </summary>
        /// <param name="build">The title style builder.</param>
        public PivotChartBuilder HeaderStyle(Action<TitleStyleBuilder> build)
        {
            // The build action edits the existing header style in place.
            build(new TitleStyleBuilder(Object.HeaderStyle));
            return this;
        }

        /// <summary>
        /// Sets the <see cref="PivotChart.Footer"/> property and returns the current <see cref="PivotChartBuilder"/> object.
        /// </summary>
        /// <param name="value">The footer text.</param>
        public PivotChartBuilder Footer(string value)
        {
            Object.Footer = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="PivotChart.FooterStyle"/> property and returns the current <see cref="PivotChartBuilder"/> object.
        /// </summary>
        /// <param name="build">The title style builder.</param>
        public PivotChartBuilder FooterStyle(Action<TitleStyleBuilder> build)
        {
            // The build action edits the existing footer style in place.
            build(new TitleStyleBuilder(Object.FooterStyle));
            return this;
        }
    }
}
