/*
 * Declares the public ribbon colour scheme and a set of internal enumerations. Each internal
 * enumeration names the style entries for one area of the ribbon, such as the application menu,
 * calendar, editors, galleries, groups, menus, quick access toolbar, tabs and status bar. No
 * member is given an explicit value, so members count up from zero in declaration order. In
 * VisualStyle this makes Custom zero, which is the default of an unassigned field, and Windows7
 * seven. Inserting or reordering members shifts every later value, which matters wherever values
 * are stored or used as indexes.
 */
namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Defines the visual style of the <see cref="C1Ribbon"/>.
	/// </summary>
	public enum VisualStyle
	{
		/// <summary>
		/// Use a custom style. You must set the C1RibbonBase.UIStyle property to a derived instance of the C1RibbonRenderer.
		/// </summary>
		Custom,

		/// <summary>
		/// Apply the Office 2007 (Black) style.
		/// </summary>
		Office2007Black,

		/// <summary>
		/// Apply the Office 2007 (Blue) style.
		/// </summary>
		Office2007Blue,

		/// <summary>
		/// Apply the Office 2007 (Silver) style.
		/// </summary>
		Office2007Silver,

		/// <summary>
		/// Apply the Office 2010 (Black) style.
		/// </summary>
		Office2010Black,

		/// <summary>
		/// Apply the Office 2010 (Blue) style.
		/// </summary>
		Office2010Blue,

		/// <summary>
		/// Apply the Office 2010 (Silver) style.
		/// </summary>
		Office2010Silver,

		/// <summary>
		/// Applies the Windows 7 style.
		/// </summary>
		Windows7

	}

	/// <summary>
	/// Nineteen members, so values run from AppMenu at 0 to ListItemButton at 18.
	/// </summary>
	internal enum XAppMenuStyles
	{
		AppMenu,
		AppMenuArea,
		AppButton,
		AppPaneButton,
		AppButtonText,
		AppButtonImage,
		AppMenuTopArea,
		AppMenuMiddleArea,
		AppMenuLeftRightPane,
		AppMenuVerticalBorder,
		AppMenuItemSeparator,
		AppMenuBottomArea,
		AppMenuBottomPane,
		BottomButton,
		ListItem,
		ListItemSeparator,
		ListItemHeaderLabel,
		ListItemLabel,
		ListItemButton
	};

	/// <summary>
	/// HeaderText also exists in XMenuStyles. The two stay distinct only through the enum type that
	/// qualifies them.
	/// </summary>
	internal enum XCalendarStyles
	{
		PaneGrid,
		Header,
		HeaderText,
		PrevButton,
		NextButton,
		PrevNextArrow,
		DayHeader,
		Day,
		DayToday,
		DayTrail,
		DayCell,
		DayCellFocused,
		BottomCell,
		TodayDemo,
		TodayDemoText
	};

	internal enum XComboEditStyles
	{
		ComboEdit,
		TextBoxPanel,
		ComboPanel,
		ComboTextPanel,
		ComboDropDown,
		CalendarDropDown,
		UpDownOuterPanel,
		UpDownTextPanel,
		SpinPanel,
		SpinUpButton,
		SpinDownButton,
		BoxText,
		SpinUpArrow,
		SpinDownArrow,
		MenuComboBox
	};

	internal enum XCommonStyles
	{
		SpreadContents,
		CenteredText,
		NormalText,
		ConfigText,
		OuterText,
		OuterTextWithHotKey,
		InnerButtonImage,
		InnerButtonImageFlip,
		ButtonImage,
		ButtonImageFlip,
		DropDownToggleGroup,
		DropDownArrow,
		OuterDropDownArrow,
		ToolBar,
		ToolBarSeparator
	};

	internal enum XDropDownStyles
	{
		ScrollArrow,
		ScrollBar,
		ScrollBarButton,
		ScrollBarThumb,
		ScrollBarPage,
		ComboGripPanel,
		ComboGripTopPanel,
		ComboGripHandle,
		ComboItem,
		ComboItemText,
		OptionalImageCell,
		ComboLabelCell,
		ComboLabel2Cell,
		Panel,
		PanelSeparator
	};

	/// <summary>
	/// Split buttons come in large, vertical and small forms, each with Button and DropDown parts.
	/// LargeSplit and SmallSplit also have an outer entry, but VerticalSplit has only the two
	/// parts.
	/// </summary>
	internal enum XElementStyles
	{
		TrackBarOuter,
		TrackBarInner,
		TrackBarButton,
		TrackBarSlider,
		TrackBarThumb,
		ProgressBarOuter,
		ProgressBarInner,
		ProgressBarProgress,
		LargeButton,
		SmallButton,
		VerticalButton,
		Text2ArrowCell,
		CheckBoxImage,
		LargeSplit,
		LargeSplitButton,
		LargeSplitDropDown,
		VerticalSplitButton,
		VerticalSplitDropDown,
		SmallSplit,
		SmallSplitButton,
		SmallSplitDropDown
	};

	internal enum XFormAreaStyles
	{
		FormIcon,
		FormIconArea,
		WindowCaptionArea,
		WindowButtonArea,
		WindowButton
	};

	internal enum XGalleryStyles
	{
		Gallery,
		OuterPanel,
		UpScrollButton,
		DownScrollButton,
		DropDownButton,
		GripHandle,
		GripPanel,
		TopGripPanel,
		ItemOuter,
		ItemInner
	};

	internal enum XGroupStyles
	{
		GroupButtonOuter,
		GroupButtonInner,
		GroupImageBox,
		GroupButtonText,
		GroupSeparator,
		CenterGroupPane,
		GroupContentArea,
		GroupItemSeparator,
		HiddenItemSeparator,
		GroupCaptionArea,
		GroupLabelArea,
		TrimmedLabelArea,
		GroupLabelText,
		LauncherOuter,
		LauncherInner
	};

	/// <summary>
	/// MenuSplit follows the same outer, Button and DropDown pattern as the split buttons in
	/// XElementStyles.
	/// </summary>
	internal enum XMenuStyles
	{
		MenuItem,
		MenuImageCell,
		MenuToggleImageCell,
		MenuLabelCell,
		MenuShortcutCell,
		SubmenuArrowCell,
		SubmenuArrowElement,
		MenuSplit,
		MenuSplitButton,
		MenuSplitDropDown,
		LabelText,
		MenuText,
		BoldText,
		HeaderText,
		HeaderPanel,
		ScrollableStack,
		StackScrollButton,
		StackScrollArrowHPrev,
		StackScrollArrowHNext,
		StackScrollArrowVPrev,
		StackScrollArrowVNext,
		LargeImagePanel,
		LargeLabelCell,
		DescriptionCell,
		DescriptionElement,
		ItemSeparator,
		LargeItemSeparator
	};

	internal enum XQatStyles
	{
		TopQatArea,
		QatRowPanel,
		QatDropDownRowPanel,
		QatDropDownOuter,
		QatDropDown,
		QatShevron,
		QatDropDownArrow,
		BottomQat,
		QatOuter,
		QatLeftRightCell,
		ShevronPane,
		ShevronScrollableStack,
		Separator,
		QatText
	};

	/// <summary>
	/// Eighteen members, running from Ribbon at 0 to BottomToolBar at 17.
	/// </summary>
	internal enum XRibbonStyles
	{
		Ribbon,
		RibbonHeaderArea,
		RibbonBottomArea,
		ContextTabGroup,
		ContextTabPlace,
		TabGroupText,
		TabArea,
		Tab,
		TabText,
		TabImage,
		TabPagesArea,
		TabContentArea,
		TabPopup,
		GroupPopup,
		ConfigToolBar,
		ChildButtonArea,
		TopToolBar,
		BottomToolBar
	};

	/// <summary>
	/// ItemSeparator is 10 here but 25 in XMenuStyles, so a shared name does not mean a shared
	/// value across these enums.
	/// </summary>
	internal enum XStatusBarStyles
	{
		StatusBar,
		NotificationsArea,
		ViewControlsArea,
		AreaSeparator,
		SizingGrip,
		SizingGripArea,
		StatusButton,
		StatusSplit,
		StatusSplitButton,
		StatusSplitDropDown,
		ItemSeparator,
		TextArea
	};

}
