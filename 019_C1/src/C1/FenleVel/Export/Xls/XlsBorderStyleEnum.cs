/*
 * Border line patterns, with Transparent first so it is the zero default.
 */
namespace C1.FenleVel.Export.Xls
{
	internal enum XlsBorderStyleEnum
	{
		Transparent,
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot
	}
}
