/*
 * Rotate90 is zero and so the default; None comes last at 3.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartAllowLabelRotation
	{
		Rotate90=0,
		Rotate30,
		Rotate45,
		None
	}
}
