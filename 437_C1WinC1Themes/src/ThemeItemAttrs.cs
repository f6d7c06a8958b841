/*
 * Theme item flags; InitChildren is 3, so it also sets FixedChildren's bit 1, while FixedTree is
 * bit 4.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[System.Flags]
	public enum ThemeItemAttrs
	{
		None = 0,
		InitChildren = 1 | 2,
		FixedChildren = 1,
		FixedTree = 4
	}
}
