/*
 * Declares int vertical alignment with -1 for unset, a short boolean code and short blip keys.
 */
namespace C1.ZenraFen
{
	internal enum VerticalAlignment2 : int
    {
	    NotSet = -1,
	    Top,
	    Center,
	    Bottom,
	    Justify
    }

	internal enum BooleanKind : short
    {
	    False,
	    True
    }

	internal enum BlipKey : short
    {
	    None,
	    /// <summary>
	    /// The keys jump from None (0) to 4, and each later member counts up by one, ending at
	    /// Key21 = 21.
	    /// </summary>
	    Key4 = 4,
	    Key5,
	    Key6,
	    Key7,
	    Key8,
	    Key9,
	    Key10,
	    Key11,
	    Key12,
	    Key13,
	    Key14,
	    Key15,
	    Key16,
	    Key17,
	    Key18,
	    Key19,
	    Key20,
	    Key21
    }
}
