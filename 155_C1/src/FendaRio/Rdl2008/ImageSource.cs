/*
 * External is zero; Embedded is 1 and Database is 2.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ImageSource
	{
		External,
		Embedded,
		Database
	}
}
