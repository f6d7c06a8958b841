/*
 * Dash patterns for shape outlines, with Solid at zero and the rest numbered consecutively after
 * it.
 */
namespace C1.ZenraFen
{
    internal enum XLShapeDashedLineStyleEnum
    {
	    Solid = 0,
	    Dash,
	    Dot,
	    DashDot,
	    DashDotDot,
	    SquareDot,
	    ShortDash,
	    LongDash,
	    ShortDashDot,
	    LongDashDot,
	    LongDashDotDot,
    }
}
