/*
 * Three ribbon lightness levels: DarkGray as 0, LightGray as 1, White as 2.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum Ribbon_ThemeLightness
	{
		DarkGray,
		LightGray,
		White,
	}
}
