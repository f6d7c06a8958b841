/*
 * Four circular label styles, implicitly numbered from Auto 0 to Radial 3.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartCircularLabelsStyle
	{
		Auto,
		Circular,
		Horizontal,
		Radial
	}
}
