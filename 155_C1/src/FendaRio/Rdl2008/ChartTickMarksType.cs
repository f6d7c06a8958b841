/*
 * Outside is zero and so the default; Inside is 1, Cross 2 and None 3.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartTickMarksType
	{
		Outside=0,
		Inside=1,
		Cross=2,
		None=3
	}
}
