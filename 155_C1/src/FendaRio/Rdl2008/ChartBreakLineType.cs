/*
 * Ragged is zero and so the default; None comes last at 3.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartBreakLineType
	{
		Ragged = 0,
		Straight = 1,
		Wave = 2,
		None = 3
	}
}
