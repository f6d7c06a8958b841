/*
 * Byte-backed text directions Normal 0, Up 1, Down 2, matching Flex_TextDirectionEnum value for
 * value.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum TextDirection : byte
	{
		Normal,
		Up,
		Down,
	}
}
