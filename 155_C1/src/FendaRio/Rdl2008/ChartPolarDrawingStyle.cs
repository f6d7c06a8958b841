/*
 * Line is zero and so the default; Marker is 1.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartPolarDrawingStyle
	{
		Line = 0,
		Marker = 1
	}
}
