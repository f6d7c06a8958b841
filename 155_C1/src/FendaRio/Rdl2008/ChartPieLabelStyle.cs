/*
 * Inside is zero and so the default; Outside is 1 and Disabled 2.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartPieLabelStyle
	{
		Inside=0,
		Outside=1,
		Disabled=2
	}
}
