/*
 * Supplies design-time sample data for the composite chart designer, which builds on the
 * DorviRoCore designer base. Initialize just hands the component to the base. AddSampleData
 * appends six series to the chart's SeriesList: three line series, one pie series holding three
 * slices, and two scatter series.
 */
using C1.Web.Wijmo.Controls.DorviRo;
using C1.Web.Wijmo.Controls.Support;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Web.Wijmo.Controls.Design.C1CompositeChart
{
    /// <summary>
    /// Designer for the composite chart; apart from sample data, its behaviour comes from
    /// DorviRoCore.DorviRoCoreDesigner.
    /// </summary>
    public class C1CompositeChartDesigner : DorviRoCore.DorviRoCoreDesigner
    {
        #region Initialization

        /// <summary>
        /// Initialize the designer.
        /// Called before add any code to designer.
        /// </summary>
        /// <param name="component">The associated component.</param>
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            // Only the base initialization runs; nothing chart-specific is set up here.
            base.Initialize(component);
        }

        /// <summary>
        /// Add SampleData to control.
        /// Called when add sample data.
        /// </summary>
        protected override void AddSampleData()
        {
            // Component is cast to the chart type, and the series built below are appended after
            // any already in SeriesList.
            var c1CompositeChart = this.Component as C1.Web.Wijmo.Controls.DorviRo.C1CompositeChart;
            // The three line series share the X values 1 to 5 and differ only in Y, so they plot
            // over the same range.
            CompositeChartSeries chartSeries = new CompositeChartSeries();
            chartSeries.Label = "SampleData1";
            chartSeries.Type = ChartSeriesType.Line;
            chartSeries.Data.X.AddRange(new double[] { 1, 2, 3, 4, 5 });
            chartSeries.Data.Y.AddRange(new double[] { 5, 3, 4, 7, 2 });
            c1CompositeChart.SeriesList.Add(chartSeries);

            chartSeries = new CompositeChartSeries();
            chartSeries.Label = "SampleData2";
            chartSeries.Type = ChartSeriesType.Line;
            chartSeries.Data.X.AddRange(new double[] { 1, 2, 3, 4, 5 });
            chartSeries.Data.Y.AddRange(new double[] { 2, 2, 3, 2, 1 });
            c1CompositeChart.SeriesList.Add(chartSeries);

            chartSeries = new CompositeChartSeries();
            chartSeries.Label = "SampleData3";
            chartSeries.Type = ChartSeriesType.Line;
            chartSeries.Data.X.AddRange(new double[] { 1, 2, 3, 4, 5 });
            chartSeries.Data.Y.AddRange(new double[] { 3, 4, 4, 2, 5 });
            c1CompositeChart.SeriesList.Add(chartSeries);

            // The pie series carries no X or Y data; it is centred at (150, 150) with radius 60,
            // and its slices have Data 1, 2 and 3 out of a total of 6.
            chartSeries = new CompositeChartSeries();
            chartSeries.Label = "SampleData4";
            chartSeries.Type = ChartSeriesType.Pie;
            chartSeries.Center = new Point(150, 150);
            chartSeries.Radius = 60;
            // The first slice reuses the series label SampleData4, and the other two continue the
            // numbering with 5 and 6.
            PieChartSeries pieChartSeries = new PieChartSeries();
            pieChartSeries.Label = "SampleData4";
            pieChartSeries.Data = 1;
            chartSeries.PieSeriesList.Add(pieChartSeries);
            pieChartSeries = new PieChartSeries();
            pieChartSeries.Label = "SampleData5";
            pieChartSeries.Data = 2;
            chartSeries.PieSeriesList.Add(pieChartSeries);
            pieChartSeries = new PieChartSeries();
            pieChartSeries.Label = "SampleData6";
            pieChartSeries.Data = 3;
            chartSeries.PieSeriesList.Add(pieChartSeries);
            c1CompositeChart.SeriesList.Add(chartSeries);

            // Two scatter series close the set, again over X 1 to 5, labelled SampleData7 and
            // SampleData8 to follow the slice labels.
            chartSeries = new CompositeChartSeries();
            chartSeries.Label = "SampleData7";
            chartSeries.Type = ChartSeriesType.Scatter;
            chartSeries.Data.X.AddRange(new double[] { 1, 2, 3, 4, 5 });
            chartSeries.Data.Y.AddRange(new double[] { 3, 6, 2, 9, 5 });
            c1CompositeChart.SeriesList.Add(chartSeries);

            chartSeries = new CompositeChartSeries();
            chartSeries.Label = "SampleData8";
            chartSeries.Type = ChartSeriesType.Scatter;
            chartSeries.Data.X.AddRange(new double[] { 1, 2, 3, 4, 5 });
            chartSeries.Data.Y.AddRange(new double[] { 1, 3, 4, 7, 2 });
            c1CompositeChart.SeriesList.Add(chartSeries);
        }

        #endregion
    }

}
