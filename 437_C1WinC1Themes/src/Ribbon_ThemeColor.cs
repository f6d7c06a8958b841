/*
 * Eight ribbon colour choices, Azure as 0 through Violet as 7.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum Ribbon_ThemeColor
	{
		Azure,
		Blue,
		Green,
		Orange,
		Orchid,
		Red,
		Teal,
		Violet,
	}
}
