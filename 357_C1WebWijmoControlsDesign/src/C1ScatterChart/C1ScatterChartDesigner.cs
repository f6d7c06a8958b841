using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Web.UI.Design;
using System.Xml.Xsl;
using C1.Web.Wijmo.Controls.DorviRo;
using C1.Web.Wijmo.Controls.Design.DorviRoCore;
using C1.Web.Wijmo.Controls.Design.UITypeEditors;

namespace C1.Web.Wijmo.Controls.Design.C1ScatterChart
{
	/// <summary>
	/// The C1ScatterChartDesigner is a class which is applied to the C1ScatterChart control at design time.
	/// </summary>
	public class C1ScatterChartDesigner : DorviRoCoreDesigner
	{
		#region ** Methods

		#region Public Methods

		/// <summary>
		/// Build up the object after designer loads.
		/// </summary>
		/// <param name="component"></param>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
		}

		/// <summary>
		/// Add sample data when the control is in blank status.
		/// </summary>
		protected override void AddSampleData()
		{
			C1.Web.Wijmo.Controls.DorviRo.C1ScatterChart chartControl = this.Component as C1.Web.Wijmo.Controls.DorviRo.C1ScatterChart;
			ScatterChartSeries sampleData = new ScatterChartSeries();
			sampleData.Label = "SampleData";
			sampleData.Data.X.AddRange(new double[] { 1d, 2d, 3d, 4d, 5d });
			sampleData.Data.Y.AddRange(new double[] { 20d, 22d, 19d, 24d, 25d });

			chartControl.SeriesList.Add(sampleData);
		}

		#endregion

		#endregion
	}
}
