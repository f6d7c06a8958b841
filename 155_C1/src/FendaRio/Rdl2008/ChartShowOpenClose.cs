/*
 * Both is zero and so the default; Open is 1 and Close 2.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartShowOpenClose
	{
		Both=0,
		Open=1,
		Close=2
	}
}
