/*
 * Auto is 0, nine placement positions are numbered 1 to 9, and Outside is 10.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartDataLabelPosition
	{
		Auto = 0,
		Top = 1,
		TopLeft = 2,
		TopRight = 3,
		Left = 4,
		Center = 5,
		Right = 6,
		BottomRight = 7,
		Bottom = 8,
		BottomLeft = 9,
		Outside = 10
	}
}
