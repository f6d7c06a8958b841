using System.ComponentModel;
using CoreGraphics;
using UIKit;
using C1.iOS.Core;

namespace C1.iOS.Chart
{
	/// <summary>
	/// Represents any pie chart or doughnut chart regardless of the chart's type.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IPieChart : IChartBase
	{
		double[] GetValues();

		string[] GetNames();

		/// <summary>
		/// i is a slice index, the same index used with GetValues and GetNames.
		/// </summary>
		object GetItem(int i);

		/// <summary>
		/// Get an array of data values used as the labels of the legend.
		/// </summary>
		string[] GetLegendLabels();

		double StartAngle { get; }

		double InnerRadius { get; }

		ChartPositionType SelectedItemPosition{ get; }

		double SelectedItemOffset { get; }

		double Offset { get; }

		bool Reversed { get; }

		IPieDataLabel DataLabel { get; }
	}

}
