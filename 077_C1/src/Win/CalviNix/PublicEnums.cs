/*
 * Declares nineteen public enums for borders, button layout, animation, the navigation bar, topic
 * bar hit tests, click sources, tabs, collapsing, docking, floating, item states, menus, look and
 * feel, tooltips, UI strings and visual styles. Every member has an explicit value, and each enum
 * starts at 0 and runs without gaps, so an unset field always holds the first member listed.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// The numeric values of public enum members are compiled into callers, so renumbering a member
	/// changes the meaning of values held by code that is already compiled.
	/// </summary>
	public enum BorderStyleEnum
	{
		None = 0,
		Flat = 1,
		Groove = 2,
		Ridge = 3,
		Inset = 4,
		Outset = 5,
	}

	public enum ButtonLayoutEnum
	{
		TextOnRight = 0,
		TextOnLeft = 1,
		TextBelow = 2,
		TextAbove = 3,
		Automatic = 4,
	}

	/// <summary>
	/// An unset value is System (0), not Off.
	/// </summary>
	public enum C1AnimationEnum
	{
		System = 0,
		Off = 1,
		On = 2,
	}

	public enum C1NavBarCloseButtonEnum
	{
		None = 0,
		CloseCurrentPanel = 1,
		CloseWholeBar = 2,
	}

	public enum C1NavBarOutlookButton
	{
		None = 0,
		Custom = 1,
		Mail = 2,
		Calendar = 3,
		Contacts = 4,
		Tasks = 5,
		Notes = 6,
		Folder = 7,
		Shortcut = 8,
		Journal = 9,
	}

	public enum C1TopicBarHitTestTypeEnum
	{
		None = 0,
		Empty = 1,
		PageTitle = 2,
		PageTitleIndicator = 3,
		PageTitleImage = 4,
		PageTitleText = 5,
		PageBody = 6,
		Link = 7,
		LinkImage = 8,
		LinkText = 9,
	}

	public enum ClickSourceEnum
	{
		None = 0,
		Menu = 1,
		Shortcut = 2,
		External = 3,
	}

	public enum CloseBoxPositionEnum
	{
		Default = 0,
		ActivePage = 1,
		AllPages = 2,
	}

	public enum CloseTabBehavior
	{
		Close = 0,
		Hide = 1,
	}

	public enum CollapseDirectionEnum
	{
		Auto = 0,
		ToLeft = 1,
		ToRight = 2,
		ToTop = 3,
		ToBottom = 4,
	}

	public enum DockingStyle
	{
		Default = 0,
		VS2005 = 1,
		VS2008 = 2,
		VS2010 = 3,
		VS2012 = 4,
	}

	public enum FloatHide
	{
		Default = 0,
		FocusLost = 1,
		Never = 2,
		Always = 3,
	}

	/// <summary>
	/// Here Full is 0 and None is 2, so the default is Full, unlike the enums above in which None
	/// is 0.
	/// </summary>
	public enum HotFrameEnum
	{
		Full = 0,
		Control = 1,
		None = 2,
	}

	/// <summary>
	/// The values are sequential rather than bit flags: Hot | Pressed is 1 | 2 = 3, which reads as
	/// Open.
	/// </summary>
	public enum ItemStateEnum
	{
		Normal = 0,
		Hot = 1,
		Pressed = 2,
		Open = 3,
		Dragged = 4,
		Current = 5,
		Depressed = 6,
		MouseOver = 7,
	}

	public enum LargeMenuDisplayEnum
	{
		Wrap = 0,
		Scroll = 1,
	}

	/// <summary>
	/// Shares the names OfficeXP, Classic and WindowsXP with VisualStyle but not their numbers;
	/// casting LookAndFeelEnum.Classic (1) to VisualStyle gives System, not Classic (12).
	/// </summary>
	public enum LookAndFeelEnum
	{
		OfficeXP = 0,
		Classic = 1,
		WindowsXP = 2,
		Office2003 = 3,
		Office2007 = 4,
		Office2010 = 5,
	}

	public enum TooltipPosition
	{
		None = 0,
		Left = 1,
		Top = 2,
		Right = 3,
		Bottom = 4,
	}

	/// <summary>
	/// Thirty members run from More = 0 to 29; because each value is explicit, inserting a new
	/// member leaves the later numbers unchanged.
	/// </summary>
	public enum UIStringsEnum
	{
		More = 0,
		CustomizeToolbarOptions = 1,
		CustomizeAddRemoveItems = 2,
		CustomizeReset = 3,
		CustomizeCustomize = 4,
		CustomizeRenameToolbarDlg = 5,
		CustomizeDuplicateToolbarName = 6,
		MoreMdiChildren = 7,
		CustomizeDeleteToolbarFmt = 8,
		CustomizeStatusSaving = 9,
		CustomizeStatusRestoring = 10,
		CustomizeStatusResetting = 11,
		CustomizeStatusDone = 12,
		DockingTabCloseTooltip = 13,
		DockingTabPinTooltip = 14,
		DockingTabScrollNextTooltip = 15,
		DockingTabScrollPrevTooltip = 16,
		DockingTabListTooltip = 17,
		NavBarShowButtonsMenuText = 18,
		NavBarHideButtonsMenuText = 19,
		NavBarOptionsMenuText = 20,
		NavBarAddRemoveMenuText = 21,
		NavBarCustomizeButtonsToolTipText = 22,
		NavBarCollapsedBarText = 23,
		NavBarOptionsMenuLabelText = 24,
		NavBarOptionsMenuMoveUpButtonText = 25,
		NavBarOptionsMenuMoveDownButtonText = 26,
		NavBarOptionsMenuResetButtonText = 27,
		NavBarOptionsMenuOkButtonText = 28,
		NavBarOptionsMenuCancelButtonText = 29,
	}

	public enum VisualStyle
	{
		Custom = 0,
		System = 1,
		Office2010Blue = 2,
		Office2010Black = 3,
		Office2010Silver = 4,
		Office2007Blue = 5,
		Office2007Black = 6,
		Office2007Silver = 7,
		Office2003Blue = 8,
		Office2003Olive = 9,
		Office2003Silver = 10,
		OfficeXP = 11,
		Classic = 12,
		WindowsXP = 13,
	}
}
