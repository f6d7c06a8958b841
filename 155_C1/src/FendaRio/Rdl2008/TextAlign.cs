/*
 * Default is zero; General, Left, Center and Right are 1 to 4.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum TextAlign
	{
		Default = 0,
		General,
		Left,
		Center,
		Right
	}
}
