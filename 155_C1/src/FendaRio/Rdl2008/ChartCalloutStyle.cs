/*
 * Underline is zero and so the default; Box is 1 and None is 2.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartCalloutStyle
	{
		Underline=0,
		Box,
		None
	}
}
