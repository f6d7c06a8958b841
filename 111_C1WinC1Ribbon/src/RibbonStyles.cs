/*
 * Lists the style identifiers for the ribbon's parts as a single internal enum with no explicit
 * values, so each member's number comes only from its position in the list.
 */
using System.Xml.Serialization;
using System.Xml.XPath;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Used to provide unique Id for objects stored as resources that offer a high level of customization.
	/// </summary>
	internal enum RibbonStyles
	{
		/// <summary>
		/// Ribbon is 0 and each later member is one more, so App7MenuButton is 2; inserting,
		/// removing or moving a member renumbers every member after it.
		/// </summary>
		Ribbon,
		App7MenuArea,
		App7MenuButton,
		App7MenuPressedButton,
		AppMenuPanel,
		AppMenu,
		AppMenuImage,
		TopQatArea,
		QuickAccessToolbar,
		QatLeftRightCell,
		QatOuter2010,
		QatLeftRightCell2010,
		QatShevronArrow,
		QatDropDownArrow,
		QatDropDownOuter,
		QatDropDown,
		QatGroupButtonImage,
		WindowCaptionArea,
		WindowButtonArea,
		ChildWindowButtonArea,
		ChildWindowButton,
		ConfigToolBar,
		BottomArea,
		ContextualTabGroup,
		ContextualTabPlace,
		Tab,
		TabImage,
		TabText,
		TabArea,
		RibbonHeaderArea,
		ContentArea,
		TabBottomArea,
		/// <summary>
		/// Image members come in plain and Flip pairs, such as ButtonImage (32) and ButtonImageFlip
		/// (33).
		/// </summary>
		ButtonImage,
		ButtonImageFlip,
		SplitButtonImage,
		SplitButtonImageFlip	,
		LargeButtonImage,
		LargeButtonImageFlip,
		OuterElement,
		LargeButtonOuter,
		ButtonInner,
		LargeButtonInner,
		LargeSplitButton,
		LargeSplitDropDown,
		SmallSplitButton,
		SmallSplitDropDown,
		Text2ArrowCell,
		GroupItemSeparator,
		OuterBarSeparator,
		Win7Icon,
		Win7IconArea,
		CheckBox,
		CheckBoxImage,
		TextBoxOuter,
		TextBoxInner,
		TextBoxOnGlass,
		ComboBox,
		SpinUpArrow,
		SpinDownArrow,
		SpinUpButton,
		SpinDownButton,
		Content,
		MenuContent,
		Content2,
		InnerText,
		OuterText,
		Label,
		DropDown,
		ToolBar,
		WinButtonArea,
		TopHost,
		TopToolBar,
		BottomToolBar,
		/// <summary>
		/// StatusBar is last, at 73; a member appended after it gets 74 and leaves all earlier
		/// numbers unchanged.
		/// </summary>
		StatusBar,
	}
}
