/*
 * Lets a type decide whether a given chart data point is a data label.
 */
namespace C1.iOS.Chart
{
	internal interface IDataLabelProvider
	{
		bool IsDataLabel(ChartDataPoint pt);
	}
}
