/*
 * Declares the chart's event delegates, each taking a sender plus one arguments class named like
 * the delegate.
 */
namespace C1.Win.DorviRo
{
	public delegate void CalculateFunctionEventHandler(object sender, CalculateFunctionEventArgs e);
	public delegate void ChartDataEventHandler(object sender, ChartDataEventArgs e);
	public delegate void ChartDataSeriesEventHandler(object sender, ChartDataSeriesEventArgs e);
	/// <summary>
	/// Differs from DrawSeriesEventHandler only in its arguments type, so a handler for one cannot
	/// be attached to the other.
	/// </summary>
	public delegate void DrawDataSeriesEventHandler(object sender, DrawDataSeriesEventArgs e);
	public delegate void DrawLegendEntryEventHandler(object sender, DrawLegendEntryEventArgs e);
	public delegate void DrawSeriesEventHandler(object sender, DrawSeriesEventArgs e);
	public delegate void PointStyleSelectEventHandler(object sender, PointStyleSelectEventArgs e);
	public delegate void PostDrawSeriesEventHandler(object sender, PostDrawSeriesEventArgs e);
}
