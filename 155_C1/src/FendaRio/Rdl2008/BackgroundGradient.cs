/*
 * Default is zero; eight gradient kinds follow, numbered 1 to 8.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum BackgroundGradient
	{
		Default = 0,
		None,
		LeftRight,
		TopBottom,
		Center,
		DiagonalLeft,
		DiagonalRight,
		HorizontalCenter,
		VerticalCenter
	}
}
