/*
 * The numbers match ChartArrowsType, where value 2 is named Sharp.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartAxisArrows
	{
		None = 0,
		Triangle = 1,
		SharpTriangle = 2,
		Lines = 3
	}
}
