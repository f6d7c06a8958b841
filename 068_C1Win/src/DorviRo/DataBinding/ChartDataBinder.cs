using System.Windows.Forms;
using System.Drawing;
using C1.Win.DorviRo;
using C1.Win.DorviRo.DataBinding;
using Rectangle = System.Drawing.Rectangle;

namespace C1.Win.DorviRo.DataBinding
{
	#region DataSourceLoader
	/// <summary>
	/// Binds an external data source to the series of a chart.
	/// </summary>
	/// 
	internal class ChartDataBinder
	{
		
		/// <summary>
		/// Every bind call works on this chart's groups and data source.
		/// </summary>
		private DorviRo ownerChart = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public ChartDataBinder(DorviRo chart)
		{
			ownerChart = chart;
		}

		
		/// <summary>
		/// Binds one value field against the given x field.
		/// </summary>

		public void BindSingleField(object dataSource, string xField, string yField)
		{
			BindSeriesCore(dataSource, xField, new string[] { yField }, DataBindingFlags.Default, null);
		}

		/// <summary>
		/// Binds the value fields with enumerated x values.
		/// </summary>

		public void BindSeries(object dataSource, string[] fields)
		{
			BindSeriesCore(dataSource, null, fields, DataBindingFlags.Default, null);
		}

		/// <summary>
		/// Binds the value fields against the given x field.
		/// </summary>
	 
		public void BindSeriesWithField(object dataSource, string xField, string[] yFields)
		{
			BindSeriesCore(dataSource, xField, yFields, DataBindingFlags.Default, null);
		}

		//Very important function. This is the function that reads data into DorviRo. Updates
		//ChartData member of series.
		public void BindSeriesCore(object dataSource, string xField, string[] yFields, DataBindingFlags dataBindingFlags, Color[] dataBindingColors)
		{
			DorviRo chart = ownerChart;

			// Group 0 is the default target; the Additions flag switches to group 1, so the chart
			// must have two groups.
			ChartGroup cg = chart.ChartGroups[0]; // main chart group

			// add additional group 
			if (((int)dataBindingFlags & (int)DataBindingFlags.Additions) > 0)
			{
				// attach to additional
				cg = chart.ChartGroups[1];
			}

			// clear out old data ...
			if ((dataBindingFlags & DataBindingFlags.KeepData) == 0)
			{		 
				// Unless KeepData is set, existing series in the target group are removed before
				// the new ones are added.
				cg.ChartData.SeriesList.Clear();
			}

			chart.DataSource = dataSource;

			// A null or empty x field means rows are auto-enumerated instead of read from a field.
			bool isXNull = (xField == null || xField.Length == 0);
			int numFields = 0;
			if (yFields != null)
				numFields = yFields.Length;

			// OneSeries maps up to four fields onto Y, Y1, Y2 and Y3 of one series; fields past
			// the fourth are ignored.
			if (((int)dataBindingFlags & (int)DataBindingFlags.OneSeries) > 0) {
				// make one series out of all fields
				ChartDataSeriesCollection dsCol = cg.ChartData.SeriesList;

				ChartDataSeries data = dsCol.AddNewSeries();

				// SetX
				if (isXNull)
					data.AutoEnumerate = true;
				else 
					data.X.DataField = xField;

				if (numFields >= 1) 
					data.Y.DataField = yFields[0];

				if (numFields >= 2) 
					data.Y1.DataField = yFields[1];

				if (numFields >= 3) 
					data.Y2.DataField = yFields[2];

				if (numFields >= 4) 
					data.Y3.DataField = yFields[3];

				return;
			}
			
			// One series per field, labelled with the field name; null yFields adds no series but
			// still clears old data and sets the source.
			for (int i = 0; i < numFields; i++)
			{
				ChartDataSeriesCollection dsCol = cg.ChartData.SeriesList;

				ChartDataSeries data = dsCol.AddNewSeries();
				data.Label = yFields[i];

				// When the x field is left empty, the sequence number of each row is used as the x value
				if (isXNull)
					data.AutoEnumerate = true;
				else 
					data.X.DataField = xField;

				data.Y.DataField =  yFields[i];

				// assign color if possible
				if (dataBindingColors != null && i < dataBindingColors.Length)
				{
					data.FillStyle.Color1 = dataBindingColors[i];
				}
			}
		}
	}
	#endregion
}
