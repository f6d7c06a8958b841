/*
 * Center is zero and so the default; Near is 1 and Far is 2.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartAxisTitlePosition
	{
		Center = 0,
		Near,
		Far
	}
}
