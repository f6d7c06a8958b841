/*
 * LTR is zero and so the default; RTL is 1.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum TablixLayoutDirection
	{
		LTR,
		RTL
	}
}
