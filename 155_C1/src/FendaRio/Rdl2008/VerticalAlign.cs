/*
 * Default is zero; Top is 1, Middle 2 and Bottom 3.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum VerticalAlign
	{
		Default = 0,
		Top,
        Middle,
		Bottom
	}
}
