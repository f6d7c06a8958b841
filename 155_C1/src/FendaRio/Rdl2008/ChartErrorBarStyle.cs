/*
 * Both is zero and so the default; UpperError is 1 and LowerError is 2.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartErrorBarStyle
	{
		Both = 0,
		UpperError = 1,
		LowerError = 2
	}
}
