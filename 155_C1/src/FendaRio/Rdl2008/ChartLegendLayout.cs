/*
 * AutoTable is zero and so the default; Column, Row, WideTable and TallTable are 1 to 4.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartLegendLayout
	{
		AutoTable = 0,
		Column = 1,
		Row = 2,
		WideTable = 3,
		TallTable = 4
	}
}
