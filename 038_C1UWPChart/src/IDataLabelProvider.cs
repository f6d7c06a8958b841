/*
 * Declares a single check that answers true or false for a chart data point.
 */
namespace C1.UWP.Chart
{
    partial interface IDataLabelProvider
    {
        bool IsDataLabel(ChartDataPoint pt); 
    }
}
