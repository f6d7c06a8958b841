using System.Drawing;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Provides information about the chart's series.
	/// </summary>
	public interface IChartSeriesInfo
	{
		/// <summary>
		/// Returns how many series are there.
		/// </summary>
		int Count {get;}

		/// <summary>
		/// Returns array of series' labels.
		/// </summary>
		string[] GetLabels();

		/// <summary>
		/// Returns list of unique series' labels.
		/// </summary>
		string[] GetLabelsUnique();

		/// <summary>
		/// Sets the rectangle used for drawing in series' coordinates.
		/// </summary>
		/// <param name="series">Which series.</param>
		/// <param name="rect">Drawing rectangle.</param>
		void SetSeriesRect(int series, Rectangle rect);
	}
}
