using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Xml.Schema;
using C1.Web.Wijmo.Controls.DorviRo;
using C1.Web.Wijmo.Controls.Design.DorviRoCore;

namespace C1.Web.Wijmo.Controls.Design.C1BubbleChart
{
    /// <summary>
    /// Designer for C1BubbleChart control.
    /// </summary>
    public class C1BubbleChartDesigner : DorviRoCoreDesigner
    {
        /// <summary>
        /// Initialize designer.
        /// </summary>
        /// <param name="component">The component to associate with the designer.</param>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
        }

        /// <summary>
        /// Add data sample to the control.
        /// </summary>
        protected override void AddSampleData()
        {
            // The cast gives null if the component is not a bubble chart, and Add below would then
            // throw.
            C1.Web.Wijmo.Controls.DorviRo.C1BubbleChart _chart = this.Component as C1.Web.Wijmo.Controls.DorviRo.C1BubbleChart;
            BubbleChartSeries series = new BubbleChartSeries();
            series.Label = "SampleData";
            // Five points: X and Y give position, Y1 the bubble size, so all three arrays must
            // stay the same length.
            series.Data.X.AddRange(new double[] { 1, 2, 3, 4, 5 });
            series.Data.Y.AddRange(new double[] { 20, 22, 19, 24, 25 });
            // Bubble sizes run from 5 to 25, so the smallest bubble is a fifth of the largest.
            series.Data.Y1.AddRange(new double[] { 15, 5, 20, 17, 25 });
            _chart.SeriesList.Add(series);
        }
    }
}
