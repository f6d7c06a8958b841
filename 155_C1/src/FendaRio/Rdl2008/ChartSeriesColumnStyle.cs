/*
 * Normal is zero and so the default; Paretto is 1 and Histogram 2.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartSeriesColumnStyle
	{
		Normal = 0,
		Paretto = 1,
		Histogram = 2
	}
}
