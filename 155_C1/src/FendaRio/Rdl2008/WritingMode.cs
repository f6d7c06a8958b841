/*
 * Default is zero; Horizontal is 1 and Vertical is 2.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum WritingMode
	{
		Default = 0,
		Horizontal,
		Vertical
	}
}
