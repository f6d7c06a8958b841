using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace C1.Win.Chart.Finance.Design
{
	

	/// <summary>
	/// WinForms FinancialChart control designer.
	/// </summary>
	public class FinancialChartDesigner : ControlDesigner
	{
		/// <summary>
		/// Initializes a newly created component with the specified default values.
		/// </summary>
		/// <param name="defaultValues">An <see cref="IDictionary"/> of property name/value pairs with which to initialize the newly created component.</param>
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			// The base defaults are applied before the sample series is added.
			base.InitializeNewComponent(defaultValues);

			var chart = (FinancialChart)Control;
			this.AddDesignTimeData(chart);
		}

		/// <summary>
		/// Initializes the designer with the <see cref="IComponent"/>.
		/// </summary>
		/// <param name="component">The FinancialChart to associate with the designer.</param>
		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);
			// The verb text fills the chart type name into a format string from Chart.Strings.
			this.Verbs.Add(new DesignerVerb(String.Format(Chart.Strings.AboutChartVerb, "C1.Win.Chart.FinancialChart"), doShowAboutBox));
		}

		/// <summary>
		/// Generate an aboutbox when the designer's verb is clicked.
		/// </summary>
		private void doShowAboutBox(object sender, EventArgs e)
		{
			((FinancialChart)Control).ShowAboutBox();
		}




		/// <summary>
		/// Add sample data and a series.
		/// </summary>
		/// <param name="chart">The chart to add the series to.</param>
		private void AddDesignTimeData(FinancialChart chart)
		{
			// Only a chart with no series gets the sample series, so a chart that already has
			// series keeps them unchanged.
			if (chart.Series.Count == 0)
			{
				// The add is wrapped in BeginUpdate and EndUpdate so the chart takes the new
				// series as one change; EndUpdate must follow every BeginUpdate.
				chart.BeginUpdate();
				chart.Series.Add(new FinancialSeries() { Name = "Series 1" });
				chart.EndUpdate();
			}
		}

	}

}
