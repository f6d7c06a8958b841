/*
 * Gives ushort codes for anchor kinds; the value 1 has no member.
 */
namespace C1.ZenraFen
{
	internal enum AnchorType : ushort
    {
	    Default = 0,
	    Picture = 2,
	    Comment = 3
    }
}
