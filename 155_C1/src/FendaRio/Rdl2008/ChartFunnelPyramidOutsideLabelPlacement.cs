/*
 * Right is zero and so the default; Left is 1.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartFunnelPyramidOutsideLabelPlacement
	{
		Right=0,
		Left=1
	}
}
