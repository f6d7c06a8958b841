/*
 * Partial is zero; True and False are ordinary members valued 1 and 2, not booleans.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartLabelOutsidePlotAreaStyle
	{
		Partial = 0,
		True = 1,
		False = 2
	}
}
