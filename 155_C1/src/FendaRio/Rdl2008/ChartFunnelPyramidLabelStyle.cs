/*
 * Inside is zero; Outside is 1, OutsideInColumn 2 and Disabled 3.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartFunnelPyramidLabelStyle
	{
		Inside = 0,
		Outside = 1,
		OutsideInColumn = 2,
		Disabled = 3
	}
}
