/*
 * Default is zero; None is 1 and Always is 2.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartPaletteHatchBehavior
	{
		Default = 0,
		None,
		Always
	}
}
