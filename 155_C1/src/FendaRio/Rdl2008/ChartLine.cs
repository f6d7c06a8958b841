/*
 * None is 0, then seven line kinds numbered 1 to 7, with ThickGradientLine last.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartLine
	{
		None = 0,
		Line = 1,
		ThickLine = 2,
		DoubleLine = 3,
		DashLine = 4,
		DotLine = 5,
		GradientLine = 6,
		ThickGradientLine = 7
	}
}
