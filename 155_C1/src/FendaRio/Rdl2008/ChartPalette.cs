/*
 * Default is 0, eleven named palettes are numbered 1 to 11, and Custom is 12.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartPalette
	{
		Default = 0,
		EarthTones,
		Excel,
		GrayScale,
		Light,
		Pastel,
		SemiTransparent,
		Berry,
		Chocolate,
		Fire,
		SeaGreen,
		BrightPastel,
		Custom
	}
}
