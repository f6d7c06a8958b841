/*
 * Line at 1 shifts every shape one above ChartMarkerType, so Square is 2 here but 1 there.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartErrorBarCenterMarkerStyle
	{
		None = 0,
		Line = 1,
		Square = 2,
		Circle = 3,
		Diamond = 4,
		Triangle = 5,
		Cross = 6,
		Star4 = 7,
		Star5 = 8,
		Star6 = 9,
		Star10 = 10
	}
}
