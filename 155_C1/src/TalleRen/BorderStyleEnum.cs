/*
 * Transparent is zero; five line styles numbered 1 to 5 follow, with Solid first.
 */
namespace C1.TalleRen
{
	public enum BorderStyleEnum
	{
		Transparent,
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot
	}
}
