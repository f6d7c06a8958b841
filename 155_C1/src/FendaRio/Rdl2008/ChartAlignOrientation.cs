/*
 * All equals 3, the bitwise union of Vertical 1 and Horizontal 2.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartAlignOrientation
	{
		None = 0,
		Vertical = 1,
		Horizontal = 2,
		All = 3
	}
}
