using System.Drawing;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// The <see cref="iChartSeriesInfo"/> interface defines methods for getting series information.
	/// </summary>
	public interface iChartSeriesInfo
	{
		/// <summary>
		/// Returns labels for the series drawing area. These labels will appear in the chart legend, tooltips, etc.
		/// </summary>
		/// <returns>A string array containing series labels.</returns>
		string[] getLabels();
		/// <summary>
		/// Gets the number of series drawing areas.
		/// </summary>
		int Count { get; }
		/// <summary>
		/// Sets a rectangular portion in which series will be drawn.
		/// </summary>
		/// <param name="series">Zero-based index of series drawing area.</param>
		/// <param name="rect">A rectangle defining the area in which the series will be drawn.</param>
		void setSeriesRect(int series, Rectangle rect);
	}
}
