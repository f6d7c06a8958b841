/*
 * Zero is the member numbered 0 and so the default; Average is 1.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartSeriesEmptyPointValue
	{
		Zero = 0,
		Average = 1
	}
}
