/*
 * Area is zero and so the default; Line is 1 and Marker 2.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartRadarDrawingStyle
	{
		Area=0,
		Line=1,
		Marker=2
	}
}
