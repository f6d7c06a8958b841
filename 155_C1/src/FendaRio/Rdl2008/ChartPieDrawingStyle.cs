/*
 * Default is zero; SoftEdge is 1 and Concave is 2.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartPieDrawingStyle
	{
		Default = 0,
		SoftEdge,
		Concave
	}
}
