/*
 * Oblique is zero and so the default; Perspective is 1.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartTreeDProjectionMode
	{
		Oblique = 0,
		Perspective=1
	}
}
