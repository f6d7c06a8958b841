/*
 * Enumerations for visual-style drawing name background halves, Office 2007 color schemes, button
 * and text-box states, corner shapes and positions, and ribbon tab colors.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.VisualStyles
{
	internal enum BackgroundPart
	{
		Complete,
		TopHalf,
		BottomHalf
	}

	internal enum Office2007ColorScheme
	{
		Blue,
		Black,
		Silver
	}

	[Flags]
	internal enum BtnState
	{
		/// <summary>
		/// Values run 0 to 6 rather than distinct bits, so Active | Disabled gives Hover (3) and
		/// HasFlag(Active) is true for Hover; states are compared with ==.
		/// </summary>
		InActive = 0,
		Active = 1,
		Disabled = 2,
		Hover = 3,
		Pressed = 4,
		DroppedDown = 5,
		Checked = 6
	}

	[Flags]
	internal enum TxtState
	{
		Inactive = 0,
		Active = 1,
		Disabled = 2,
		Hover = 3,
		Readonly = 4,
		// the names the combo passes for the normal and hot text box
		Normal = Inactive,
		Hot = Hover
	}

	internal enum CornerType
	{
		Square,
		Rounded,
		Diagonal
	}

	internal enum CornerPos
	{
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight
	}

	internal enum RibbonTabColorType
	{
		Default,
		Magenta,
		Orange,
		Green
	}

	internal enum RibbonTabGroupColorType
	{
		Default,
		Magenta,
		Orange,
		Green
	}


}
