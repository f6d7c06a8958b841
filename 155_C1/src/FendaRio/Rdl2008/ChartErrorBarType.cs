/*
 * Four error amounts: FixedValue 0, Percentage 1, StandardDeviation 2 and StandardError 3.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartErrorBarType
	{
		FixedValue = 0,
		Percentage = 1,
		StandardDeviation = 2,
		StandardError = 3
	}
}
