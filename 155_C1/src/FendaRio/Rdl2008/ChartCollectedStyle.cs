/*
 * None is zero and so the default; SingleSlice is 1 and CollectedPie is 2.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartCollectedStyle
	{
		None = 0,
		SingleSlice=1,
		CollectedPie=2
	}
}
