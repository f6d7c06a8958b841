/*
 * Short alignment codes that start at 1, so 0 matches no member.
 */
namespace C1.ZenraFen
{
	internal enum HorizontalAlignment3 : short
    {
	    Left = 1,
	    Center = 2,
	    Right = 3,
	    Justify = 4
    }
}
