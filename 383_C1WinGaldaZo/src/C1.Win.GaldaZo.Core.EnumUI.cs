using System.Drawing;
using System.Windows.Forms;


namespace C1.Win.GaldaZo
{
	#region some internal enums

	/// <summary>
	/// Only two arrow states are used, because a submenu arrow never shows hot or pressed.
	/// </summary>
	internal enum SubMenuArrowState
	{
		Normal,
		Disabled
	} // enum SubMenuArrowState

	/// <summary>
	/// PressedHot and PressedDisabled are separate states, so that a checked toggle keeps its
	/// pressed look while it is hovered or disabled.
	/// </summary>
	internal enum ToggleButtonState
	{
		Normal,
		Hot,
		Pressing,
		Pressed,
		PressedHot,
		Disabled,
		PressedDisabled
	} // enum ToggleButtonState

	#endregion

	#region MenuStyles

	/// <summary>
	/// The order is significant: style lookups index by this value. ImageCell and TextCell apply to
	/// every item, while the Item members style one item.
	/// </summary>
	internal enum MenuStyles
	{
		ImageCell = 0, //this is where image for all items is drawn
		TextCell, //this is where text for all items is drawn
		ArrowUp,
		ArrowDown,
		DropDownArrow,
		DropDownElement,
		DockPanel,
		ItemInner,
		ItemImageCell,
		ToggleButtonImageCell,
		ToggleButtonNoImageCell,
		ItemTextCell,
		ItemArrowCell,
		ArrowElement,
		ItemSeparator, //for separator use this
		Pane
	} // enum MenuStyles

	/// <summary>
	/// non-ordered styles;
	/// fixed ImageList index
	/// </summary>
	internal enum ImageSellaRex
	{
		/// <summary>
		/// These values are fixed ImageList indices. The Rtl variants exist only for the NoImage
		/// cases, where the glyph is mirrored.
		/// </summary>
		Normal = 0,
		PressedHotImage = 1,
		PressedImage = 2,
		PressedDisabledImage = 3,
		PressedHotNoImage = 4,
		PressedNoImage = 5,
		PressedDisabledNoImage = 6,
		PressedHotNoImageRtl = 7,
		PressedNoImageRtl = 8,
		PressedDisabledNoImageRtl = 9
	} // enum ImageSellaRex

	#endregion

	#region Calendar and clock object model

	/// <summary>
	/// NoWhere is the result when a hit test lands outside month, year and era.
	/// </summary>
	internal enum MonthHitTestArea
	{
		NoWhere,
		Month,
		Year,
		Era
	} // enum MonthHitTestArea

	/// <summary>
	/// Custom is 0, so a default-initialised value means custom colours.
	/// </summary>
	internal enum ShowColors
	{
		Custom = 0,
		SystemColors,
		Web
	} // enum ShowColors


	#endregion

}
