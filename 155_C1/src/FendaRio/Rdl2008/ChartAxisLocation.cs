/*
 * Two axis locations: Default is zero and Opposite is 1.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartAxisLocation
	{
		Default = 0,
		Opposite
	}
}
