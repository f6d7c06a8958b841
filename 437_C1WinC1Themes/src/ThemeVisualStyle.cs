/*
 * Twenty-one visual styles; Custom is 0 and the rest count up in order to WindowsXP as 20, so
 * inserting a member renumbers later ones.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum ThemeVisualStyle
	{
		Custom = 0,
		System,
		Office2007Blue,
		Office2007Black,
		Office2007Silver,
		Office2010Blue,
		Office2010Black,
		Office2010Silver,
		Windows7,
		WinXPBlue,
		WinXPSilver,
		WinXPOlive,
		Royale,
		Yahoo,
		Aero,
		Office2003Blue,
		Office2003Olive,
		Office2003Silver,
		OfficeXP,
		Classic,
		WindowsXP,
	}
}
