using System.ComponentModel;
using C1.iOS.Core;

namespace C1.iOS.Chart
{
	/// <summary>
	/// Represents base series regardless of the chart's type.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IChartSeries : IStyleProvider
	{
		/// <summary>
		/// Gets or sets the specific chart type which overrides the specified chart type on the FlexChart itself.
		/// </summary>
		ChartType? ChartType { get; set; }

		/// <summary>
		/// Plot hides the series from the legend, Legend hides it from the plot, and Hidden hides
		/// it from both.
		/// </summary>
		ChartSeriesVisibilityType Visibility { get; set; }

		string Name { get; set; }

		IChartAxis AxisX { get; }

		IChartAxis AxisY { get; }

		IChart Chart { get; set; }

		/// <summary>
		/// Dimension 0 is Y and dimension 1 is X. The X array may be null, in which case point
		/// indexes act as X values.
		/// </summary>
		double[] GetValues(int dim);

		/// <summary>
		/// Uses the same dimension numbering as GetValues.
		/// </summary>
		DataType GetDataType(int dim);
		

		int SymbolSize { get; set; }

		ChartMarkerType SymbolMarker { get; set; }

		object GetItem(int i);

		bool HasCustomSymbol { get; }

		bool OnSymbolRendering(RenderSymbolEventArgs e);

		void OnSymbolRendered(RenderSymbolEventArgs e);

		object DataSource { get; set; }

		string Binding { get; set; }

		string BindingX { get; set; }

	}
}
