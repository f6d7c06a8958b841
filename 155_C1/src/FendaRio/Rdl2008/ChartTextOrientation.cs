/*
 * Auto is zero; Horizontal, Rotated90, Rotated270 and Stacked are 1 to 4.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartTextOrientation
	{
		Auto = 0,
		Horizontal = 1,
		Rotated90 = 2,
		Rotated270 = 3,
		Stacked = 4
	}
}
