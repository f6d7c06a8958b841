/*
 * None is zero; Numbered is 1 and Bulleted is 2.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ListStyle
	{
		None,
		Numbered,
		Bulleted
	}
}
