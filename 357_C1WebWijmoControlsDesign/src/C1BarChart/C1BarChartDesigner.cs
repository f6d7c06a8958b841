using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Xml.Schema;
using C1.Web.Wijmo.Controls.DorviRo;
using C1.Web.Wijmo.Controls.Design.DorviRoCore;

namespace C1.Web.Wijmo.Controls.Design.C1BarChart
{
    /// <summary>
    /// Designer for C1BarChart control.
    /// </summary>
    public class C1BarChartDesigner : DorviRoCoreDesigner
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
            // The cast gives null if the component is not a bar chart, and Add below would then
            // throw.
            C1.Web.Wijmo.Controls.DorviRo.C1BarChart _chart = this.Component as C1.Web.Wijmo.Controls.DorviRo.C1BarChart;
            BarChartSeries series = new BarChartSeries();
            series.Label = "SampleData";
            // Five bars at X 1 to 5; X and Y must stay the same length, and Y runs from 19 to 25.
            series.Data.X.AddRange(new double[] { 1, 2, 3, 4, 5 });
            series.Data.Y.AddRange(new double[] { 20, 22, 19, 24, 25 });
            _chart.SeriesList.Add(series);
        }
    }
}
