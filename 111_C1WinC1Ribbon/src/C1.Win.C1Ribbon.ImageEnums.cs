/*
 * Declares four internal enumerations whose members name form style variants, window-frame images,
 * themed control images and theme brushes in the ribbon namespace. No member has an explicit
 * value, so each one takes its zero-based position in the declaration. Inserting, removing or
 * reordering a member therefore changes the number of every member after it.
 */
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Runtime.CompilerServices;

namespace C1.Win.C1Ribbon
{
	#region enums
	/// <summary>
	/// Six members numbered 0 through 5, pairing three colour names with a Classic and an XP
	/// variant each.
	/// </summary>
	internal enum FormImageResource
	{
		/// <summary>
		/// At 0, this member is also the value of default(FormImageResource).
		/// </summary>
		BlackFormStyleClassic,
		BlackFormStyleXP,
		BlueFormStyleClassic,
		BlueFormStyleXP,
		SilverFormStyleClassic,
		SilverFormStyleXP,
	}

	/// <summary>
	/// Twenty-one members numbered 0 to 20, from AppButtonQatBackground to WindowButtons.
	/// </summary>
	internal enum FormImage
	{
		AppButtonQatBackground,
		BottomCorners,
		BottomSBCorners,
		BottomSBEdges,
		CaptionBackground,
		CaptionBackgroundNoQAT,
		LeftRightEdges,
		QatBackground,
		QatLeft,
		QatLeftWin7,
		QatRight,
		ScrollBarThumb,
		ScrollBarThumbElement,
		ScrollBarUpDown,
		TopBottomEdges,
		TopCornerFixes,
		TopCorners,
		TopEdge,
		TopRibbonCornerFixes,
		TopRibbonCorners,
		WindowButtons
	}

	/// <summary>
	/// Seventy-eight members numbered 0 to 77, with YearButton last at 77.
	/// </summary>
	internal enum ThemeImage
	{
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
		YearButton
	}

	/// <summary>
	/// Eight members numbered 0 to 7.
	/// </summary>
	internal enum ThemeBrush
	{
		DefaultInner,
		DefaultOuter,
		DefaultTextBox,
		Disabled,
		GroupLabel,
		TextArea,
		TextAreaDisabled,
		TextAreaHot
	}

	#endregion
}
