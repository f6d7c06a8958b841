/*
 * Default is zero; None, Underline, Overline and LineThrough are 1 to 4.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum TextDecoration
	{
		Default = 0,
		None,
		Underline,
		Overline,
		LineThrough
	}
}
