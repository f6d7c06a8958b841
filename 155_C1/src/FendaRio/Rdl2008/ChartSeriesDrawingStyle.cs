/*
 * Default is zero; Cylinder, Emboss, LightToDark and Wedge are 1 to 4.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartSeriesDrawingStyle
	{
		Default = 0,
		Cylinder = 1,
		Emboss = 2,
		LightToDark = 3,
		Wedge = 4
	}
}
