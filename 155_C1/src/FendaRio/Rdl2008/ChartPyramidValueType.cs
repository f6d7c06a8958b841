/*
 * Linear is zero and so the default; Surface is 1.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartPyramidValueType
	{
		Linear = 0,
		Surface = 1
	}
}
