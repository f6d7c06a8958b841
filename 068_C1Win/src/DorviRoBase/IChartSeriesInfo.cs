/*
 * Contract for a series source: its count, its labels and a rectangle per series.
 */
using System.Drawing;

namespace C1.Win.DorviRoBase
{
	public interface IChartSeriesInfo
	{
		int Count { get; }
		string[] GetLabels();
		string[] GetLabelsUnique();
		void SetSeriesRect(int series, Rectangle rect);
	}
}
