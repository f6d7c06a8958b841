/*
 * None is 0, nine shapes are numbered 1 to 9, and Auto comes last at 10.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartMarkerType
	{
		None = 0,
		Square = 1,
		Circle = 2,
		Diamond = 3,
		Triangle = 4,
		Cross = 5,
		Star4 = 6,
		Star5 = 7,
		Star6 = 8,
		Star10 = 9,
		Auto = 10
	}
}
