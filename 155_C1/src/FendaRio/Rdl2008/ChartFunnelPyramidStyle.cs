/*
 * YIsWidth is zero and so the default; YIsHeight is 1.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartFunnelPyramidStyle
	{
		YIsWidth = 0,
		YIsHeight = 1
	}
}
