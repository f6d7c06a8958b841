/*
 * Byte-backed enum of three text directions, Normal 0, Up 1, Down 2, hidden from editor member
 * lists.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum Flex_TextDirectionEnum : byte
	{
		Normal = 0,
		Up = 1,
		Down = 2,
	}
}
