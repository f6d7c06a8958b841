/*
 * Default is zero; nine image positions follow, numbered 1 to 9.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum BackgroundImagePosition
	{
		Default = 0,
		Top,
		TopLeft,
		TopRight,
		Left,
		Center,
		Right,
		BottomRight,
		Bottom,
		BottomLeft
	}
}
