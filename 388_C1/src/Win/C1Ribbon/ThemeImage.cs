/*
 * Enumerates the decoration images of the ribbon's controls, from the application button and menus
 * to galleries, sliders, calendar cells and status bar parts. The int underlying type is declared
 * explicitly, but no member has an explicit value, so values count from 0 in the alphabetical
 * order of the names.
 */
using System.Reflection;
using C1.Win.C1Ribbon;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents an image belonging to ThemeImageResource that is part of the decoration
	/// of the controls found on the CalviNix.
	/// </summary>
#pragma warning disable 1591
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal enum ThemeImage : int
	{
		/// <summary>
		/// App7Button is 0, App7DropDownArrow is 1 and AppButton is 2, because '7' sorts before
		/// letters; a member inserted mid-list renumbers all that follow.
		/// </summary>
		App7Button,
		App7DropDownArrow,
		AppButton,
		AppButtonBackground,
		AppButtonPressedBottom,
		AppMenuBorders,
		AppMenuBottom,
		AppMenuSeparator,
		AppMenuTop,
		BottomAreaBackground,
		Button,
		CalendarHeader,
		CheckBox,
		ChildWindowButtons,
		ComboBoxDropDown,
		ComboBoxDropDownQS,
		ComboBoxItemHot,
		ComboBoxTextArea,
		ComboBoxTextAreaQS,
		ComboGripHandle,
		ComboGripPanel,
		ComboPanelSeparator,
		ContentAreaBackground,
		DayCell,
		DropDownArrow,
		DropDownDateArrow,
		GalleryDropdown,
		GalleryGripHandle,
		GalleryGripPanel, 
		GalleryItemOuter,
		GalleryItemPressed,
		GalleryLineDown,
		GalleryLineUp,
		GalleryOuter,
		GroupBackground,
		GroupButtonImage,
		GroupButtonInner,
		GroupButtonOuter,
		GroupItemSeparator,
		ImageCell,
		LargeSplitButton,
		LargeSplitDropDown,
		LauncherButton,
		MenuDropDown,
		MenuLabel,
		MenuSeparator,
		MenuSplitButton,
		MiddleAreaBottom,
		MonthButton,
		OuterBarSeparator,
		OuterButton,
		OuterSplitButton,
		OuterSplitDropDown,
		ProgressBar,
		ProgressBarProgress,
		QatDropDown,
		QatGroupButton,
		SizingGrip,
		SliderLine,
		SliderPlusMinus,
		SliderThumb,
		SliderTick,
		SmallSplitButton,
		SmallSplitDropDown,
		SpinUpDown,
		SpinUpDownArrow,
		StackScrollArrows,
		StackScrollButton,
		StatusBarAreaSeparator,
		StatusBarItemSeparator,
		StatusNotificationsBackground,
		Tab,
		TextBoxArea,
		ToolBarButton,
		ToolBarSplitButton,
		ToolBarSplitDropDown,
		ViewControlsBackground,
		/// <summary>
		/// YearButton, the last member, has the value 77.
		/// </summary>
		YearButton,	
	}
#pragma warning restore
}
