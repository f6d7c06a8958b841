/*
 * Names the states of window frame visuals: caption button backgrounds and images, side, top and
 * bottom borders, corners and the caption, most of them split into active and inactive variants.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
	internal enum WindowButtonBackgroundState
	{
		Normal,
		Hot,
		Pressed,
		CloseNormal,
		CloseHot,
		ClosePressed,
		Inactive
	}

	/// <summary>
	/// Each button has five states in the same order, so MaximizeHot is 2 × 5 + 2 = 12.
	/// </summary>
	internal enum WindowButtonImageState
	{
		CloseNormal,
		CloseInactive,
		CloseHot,
		ClosePressed,
		CloseDisabled,
		HelpNormal,
		HelpInactive,
		HelpHot,
		HelpPressed,
		HelpDisabled,
		MaximizeNormal,
		MaximizeInactive,
		MaximizeHot,
		MaximizePressed,
		MaximizeDisabled,
		MinimizeNormal,
		MinimizeInactive,
		MinimizeHot,
		MinimizePressed,
		MinimizeDisabled,
		RestoreNormal,
		RestoreInactive,
		RestoreHot,
		RestorePressed,
		RestoreDisabled
	}

	internal enum WindowSideBorderStyle
	{
		LeftActive,
		LeftInactive,
		RightActive,
		RightInactive
	}

	internal enum WindowTopBottomBorderStyle
	{
		Active,
		Inactive
	}

	internal enum WindowCornerStyle
	{
		LeftActive,
		LeftInactive,
		RightActive,
		RightInactive
	}
	internal enum WindowCaptionBackgroundState
	{
		Active,
		Inactive
	}
}
