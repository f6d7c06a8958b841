/*
 * Byte-backed enum of three text effects, numbered 0 to 2 in declaration order.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum Flex_TextEffectEnum : byte
	{
		Flat,
		Raised,
		Inset,
	}
}
