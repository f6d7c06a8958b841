/*
 * Two area drawing styles: Circle is zero and Polygon is 1.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartAreaDrawingStyle
	{
		Circle = 0,
		Polygon
	}
}
