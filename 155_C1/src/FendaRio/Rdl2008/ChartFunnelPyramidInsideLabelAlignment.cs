/*
 * Center is zero and so the default; Top is 1 and Bottom is 2.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartFunnelPyramidInsideLabelAlignment
	{
		Center = 0,
		Top = 1,
		Bottom = 2
	}
}
