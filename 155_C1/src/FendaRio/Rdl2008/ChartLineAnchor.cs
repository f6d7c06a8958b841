/*
 * None is zero; Arrow, Diamond, Square and Round are 1 to 4.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartLineAnchor
	{
		None = 0,
		Arrow = 1,
		Diamond = 2,
		Square = 3,
		Round = 4
	}
}
