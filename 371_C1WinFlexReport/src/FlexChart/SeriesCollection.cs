/*
 * Named list of series whose owner supplies each series' chart field.
 */
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.FlexChart;

namespace C1.Win.FlexReport.FlexChart
{
	public class SeriesCollection : NamedCollection<Series>
	{
	}
}
