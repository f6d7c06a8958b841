/*
 * Default is zero; Normal is 1 and Italic is 2.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum FontStyle
	{
		Default = 0,
		Normal,
		Italic
	}
}
