/*
 * Declares internal enums for palettes, visual styles, ribbon colors, text direction, tooltip
 * placement and tree view borders.
 */
using System.Runtime.CompilerServices;

namespace C1.Win.C1Themes.Shared
{
	internal enum PaletteType
	{
		Office2007 = 2,
		/// <summary>
		/// Implicitly 3, one past Office2007's explicit 2; with no member at 0, a default
		/// PaletteType matches no member.
		/// </summary>
		Office2010
	}

	internal enum RadialMenuTooltipPosition : byte
	{
		None,
		Left,
		Top,
		Right,
		Bottom
	}

	internal enum Ribbon_ThemeColor
	{
		Azure,
		Blue,
		Green,
		Orange,
		Orchid,
		Red,
		Teal,
		Violet
	}

	internal enum Ribbon_ThemeLightness
	{
		DarkGray,
		LightGray,
		White
	}

	internal enum TextDirection : byte
	{
		Normal,
		Up,
		Down
	}

	internal enum ThemeVisualStyle
	{
		Custom,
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
		WindowsXP
	}

	internal enum TreeViewBorderStyleEnum
	{
		/// <summary>
		/// Value 0, so an unset field of this type reads as ColumnsHeaderOnly, not None.
		/// </summary>
		ColumnsHeaderOnly,
		None,
		ColumnsLineOnly,
		Full
	}
}
