using System.Xml.Serialization;
using System.Xml.XPath;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Used to provide unique Id for objects stored as resources that offer a high level of customization.
	/// </summary>
	internal enum DropDownStyles
	{
		/// <summary>
		/// Values are assigned from zero in declaration order. Adding a member anywhere but the end
		/// renumbers all later ones.
		/// </summary>
		ImageCell,
		OptionImageCell,
		ToggleButtonImageCell,
		ToggleButtonNoImageCell,
		ToggleButtonRtlNoImageCell,
		LabelCell,
		OptionLabelCell,
		TextCell,
		ShortcutCell,
		ArrowCell,
		ArrowElement,
		ButtonImage,
		ButtonImageFlip,
		TextBox,
		PopupPanelSeparator,
		ColorPickerItem,
		ComboGripPanel,
		ComboGripTopPanel,
		ComboGripHandle,
		MenuGripPanel,
		MenuGripTopPanel,
		MenuGripHandle,
		Separator,
		Label,
		ButtonInner,
		SplitDropDown,
		SplitButton,
		ToggleGroup,
		ScrollArrowUp,
		ScrollArrowDown,
		ScrollBarPanel,
		ScrollBarButton,
		ScrollBarPage,
		ScrollBarThumb,
		ScrollableStackH,
		ScrollableStackV,
		StackScrollButton,
		StackScrollArrowHPrev,
		StackScrollArrowHNext,
		StackScrollArrowVPrev,
		StackScrollArrowVNext,
		Menu,
		TabPopup,
		/// <summary>
		/// Used as a distinct id under this spelling; renaming changes the member name but not its
		/// value.
		/// </summary>
		Shevron,
	}
}
