/*
 * Default is zero; LTR is 1 and RTL is 2.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum TextDirection
	{
		Default = 0,
		LTR,
		RTL
	}
}
