/*
 * Shared enumerations and one callback interface give theme code common names for image sets,
 * image scaling and alignment, text direction, gradients, line styles, palettes, ribbon colors,
 * visual styles and Gantt bar, line, hatch and task options. Every enum except PaletteType numbers
 * its members from 0 in declaration order, so inserting or reordering a member changes the numeric
 * value of each later one.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes.Shared
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum ImageSetEnum
	{
		Classic,
		XP,
		XP2,
		XP3,
		Adobe,
		OsX,
		Original
	}

	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum ImageScaling
	{
		/// <summary>
		/// Clip is 0, so an ImageScaling field left unset means Clip.
		/// </summary>
		Clip,
		Stretch,
		Scale,
		Tile,
		TileStretch,
		TileStretchHorizontal,
		TileStretchVertical,
		Hide
	}

	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum ImageAlignment
	{
		/// <summary>
		/// The nine members run row by row, so value / 3 gives the row and value % 3 the column;
		/// CenterCenter is 4, row 1, column 1.
		/// </summary>
		LeftTop,
		CenterTop,
		RightTop,
		LeftCenter,
		CenterCenter,
		RightCenter,
		LeftBottom,
		CenterBottom,
		RightBottom
	}

	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum TextDirection : byte
	{
		/// <summary>
		/// The underlying type is byte, so each value fits in one byte; Normal, 0, is the default.
		/// </summary>
		Normal,
		Up,
		Down
	}

	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum GradientMode
	{
		None,
		Horizontal,
		Vertical,
		DiagonalDown,
		DiagonalUp,
		Radial
	}
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum PaletteType
	{
		/// <summary>
		/// Numbering starts at 2, so a field left unset holds 0, which matches no named member and
		/// reaches a switch's default branch.
		/// </summary>
		Office2007 = 2,
		Office2010 = 3
	}
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal interface IC1ThemeControl
	{
		/// <summary>
		/// The theme is passed as object, so this signature fixes no theme type.
		/// </summary>
		void ThemeChanged(object theme);
	}
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum LineStyle
	{
		None,
		Single,
		Double,
		Raised,
		Inset
	}
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum RadialMenuTooltipPosition : byte
	{
		None,
		Left,
		Top,
		Right,
		Bottom
	}
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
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

	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum Ribbon_ThemeLightness
	{
		DarkGray,
		LightGray,
		White
	}
	/// <summary>
	/// Custom is 0 and the default; WindowsXP, last of the 21 members, is 20.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum ThemeVisualStyle { Custom, System, Office2007Blue, Office2007Black, Office2007Silver, Office2010Blue, Office2010Black, Office2010Silver, Windows7, WinXPBlue, WinXPSilver, WinXPOlive, Royale, Yahoo, Aero, Office2003Blue, Office2003Olive, Office2003Silver, OfficeXP, Classic, WindowsXP }

	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum Gantt_ProgressLineStyle
	{
		None,
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot
	}

	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum Gantt_BarShape
	{
		None,
		ThickBar,
		TopBar,
		MiddleBar,
		BottomBar,
		TopLine,
		MiddleLine,
		BottomLine
	}

	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum Gantt_TaskProperty
	{
		None,
		Name,
		Mode,
		Calendar,
		Duration,
		DurationUnits,
		Start,
		Finish,
		PercentComplete,
		Deadline,
		ConstraintType,
		ConstraintDate,
		Predecessors,
		ResourceNames,
		Notes
	}

	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum Gantt_HatchPattern
	{
		/// <summary>
		/// Empty is 0, so an unset pattern is Empty rather than SolidBrush.
		/// </summary>
		Empty,
		SolidBrush,
		Gradient,
		Percent25,
		Percent50,
		Percent70,
		ForwardDiagonal,
		BackwardDiagonal,
		DiagonalCross,
		Vertical,
		Horizontal,
		NarrowVertical,
		NarrowHorizontal,
		Confetti,
		ZigZag
	}

}
