/*
 * Outside is zero and so the default; Left 1, Right 2 and Center 3 follow.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartBarLabelStyle
	{
		Outside = 0,
		Left = 1,
		Right = 2,
		Center = 3
	}
}
