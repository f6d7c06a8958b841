/*
 * Event handler delegates that take a sender and rectangle or style event arguments.
 */
namespace C1.Win.DorviRoBase
{
	public delegate void baseChartRectEventHandler(object sender, baseChartRectEventArgs e);
	public delegate void baseChartStyleEventHandler(object sender, baseChartStyleEventArgs e);
}
