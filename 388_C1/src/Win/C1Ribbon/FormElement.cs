/*
 * Enumerates the image pieces of the Ribbon form skin: window borders and corners, caption and
 * quick access toolbar backgrounds, scroll bar parts and title bar buttons. No member has an
 * explicit value, so values run from 0 in declaration order, and the names are kept in
 * alphabetical order.
 */
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents an image belonging to FormImageResource that defines a portion
	/// of the "skin" of the Ribbon.  Borders, title bar buttons, and scrollbars
	/// are composed of these elements.
	/// </summary>
#pragma warning disable 1591
	internal enum FormElement
	{
		/// <summary>
		/// AppButtonQatBackground is 0 and BottomEdge is 2, so inserting or removing a member
		/// shifts every later value.
		/// </summary>
		AppButtonQatBackground,
		AppButtonQatBackgroundInactive,
		BottomEdge,
		BottomEdgeInactive,
		BottomLeftCorner,
		BottomLeftCornerInactive,
		BottomLeftSBCorner,
		BottomLeftSBCornerInactive,
		BottomRightCorner,
		BottomRightCornerInactive,
		BottomRightSBCorner,
		BottomRightSBCornerInactive,
		BottomSBEdge,
		BottomSBEdgeInactive,
		CaptionBackground,
		CaptionBackgroundInactive,
		CaptionBackgroundNoQAT,
		CaptionBackgroundNoQATInactive,
		LeftEdge,
		LeftEdgeInactive,
		QatBackground,
		QatBackgroundInactive,
		QatLeft,
		QatLeftInactive,
		QatLeftWin7,
		QatLeftWin7Inactive,
		QatRight,
		QatRightInactive,
		RightEdge,
		RightEdgeInactive,
		/// <summary>
		/// Each scroll bar arrow image comes in five states: plain, Bright, Disabled, Hot and
		/// Pressed.
		/// </summary>
		ScrollBarLineDown,
		ScrollBarLineDownBright,
		ScrollBarLineDownDisabled,
		ScrollBarLineDownHot,
		ScrollBarLineDownPressed,
		ScrollBarLineUp,
		ScrollBarLineUpBright,
		ScrollBarLineUpDisabled,
		ScrollBarLineUpHot,
		ScrollBarLineUpPressed,
		ScrollBarPage,
		ScrollBarThumb,
		ScrollBarThumbElement,
		ScrollBarThumbHot,
		ScrollBarThumbPressed,
		TopEdge,
		TopEdgeInactive,
		TopLeftCorner,
		TopLeftCornerFix,
		TopLeftCornerFixInactive,
		TopLeftCornerInactive,
		TopLeftRibbonCorner,
		TopLeftRibbonCornerFix,
		TopLeftRibbonCornerFixInactive,
		TopLeftRibbonCornerInactive,
		TopRibbonEdge,
		TopRibbonEdgeInactive,
		TopRightCorner,
		TopRightCornerFix,
		TopRightCornerFixInactive,
		TopRightCornerInactive,
		TopRightRibbonCorner,
		TopRightRibbonCornerFix,
		TopRightRibbonCornerFixInactive,
		TopRightRibbonCornerInactive,
		/// <summary>
		/// Title bar buttons have Active, Hot, Inactive and Pressed images; WindowRestorePressed,
		/// the last member, is 80.
		/// </summary>
		WindowCloseActive,
		WindowCloseHot,
		WindowCloseInactive,
		WindowClosePressed,
		WindowMaximizeActive,
		WindowMaximizeHot,
		WindowMaximizeInactive,
		WindowMaximizePressed,
		WindowMinimizeActive,
		WindowMinimizeHot,
		WindowMinimizeInactive,
		WindowMinimizePressed,
		WindowRestoreActive,
		WindowRestoreHot,
		WindowRestoreInactive,
		WindowRestorePressed,
	}
#pragma warning restore
}
