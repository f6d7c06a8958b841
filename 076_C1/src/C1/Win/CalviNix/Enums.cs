using System;
using System.ComponentModel;

namespace C1.Win.CalviNix
{
	///<summary>
	///Use this option to determine the appearance of the tabs.
	///</summary>
	public enum TabStyleEnum
	{
		///<summary>
		///Tabs will be painted like Visual Studio 2003.
		///</summary>
		VS2003 = 0,
		///<summary>
		///Tabs will be painted like Visual Studio 2003.
		///</summary>
		[Browsable(false)]
		[Obsolete]
		Default = 0,
		///<summary>
		///Tabs will be painted like Windows XP.
		///</summary>
		WindowsXP = 1,
		///<summary>
		///Tabs will be painted in a classic style.
		///</summary>
		Classic = 2,
		///<summary>
		///Tabs will be painted in a sloping shape.
		///</summary>
		Sloping = 3,
		///<summary>
		///Tabs will be painted in a rounded shape.
		///</summary>
		Rounded = 4,
	}


	///<summary>
	///Use this option to determine how to text aligned (horizontal or vertical) in tab page.
	///</summary>
	public enum TabTextDirectionEnum
	{
		///<summary>
		///Page text aligned by default.
		///</summary>
		Default = 0,
		///<summary>
		///Page text is horizontal.
		///</summary>
		Horizontal = 1,
		///<summary>
		///Page text is vertical to left.
		///</summary>
		VerticalLeft = 2,
		///<summary>
		///Page text is vertical to right.
		///</summary>
		VerticalRight = 3,
	}

	///<summary>
	///Use this property to indicate whether to show transparent rectangle or reversible rectangle when you drag and drop a toolbar.
	///</summary>
	public enum OutlineModeEnum
	{
		///<summary>
		///Use a Rectangle that is transparent.
		///</summary>
		Transparent = 0,
		///<summary>
		///Use a reversible Rectangle.
		///</summary>
		Reversible = 1,
	}

	///<summary>
	///Use this property to specifies whether to fit tabs, fill to the end, or use fixed widths.
	///</summary>
	public enum TabSizeModeEnum
	{
		///<summary>
		///Tabs use their normal size.
		///</summary>
		Normal = 0,
		///<summary>
		///Tabs are automatically resized to fit in the tab pages.
		///</summary>
		Fit = 1,
		///<summary>
		///Tabs are automatically resized to fill remaining space to the right of the tab pages.
		///</summary>
		FillToEnd = 2,
		///<summary>
		///Tabs use fixed sizes that can be specified by the size mode property.
		///</summary>
		User = 3,
	}

	///<summary>
	///Represents strings used in the UI.
	///</summary>
	public enum UIStringsEnum
	{
		///<summary>
		///"More".
		///</summary>
		More,
		///<summary>
		///"Toolbar Options".
		///</summary>
		CustomizeToolbarOptions,
		///<summary>
		///"Add or Remove Buttons".
		///</summary>
		CustomizeAddRemoveItems,
		///<summary>
		///"Reset Toolbar".
		///</summary>
		CustomizeReset,
		///<summary>
		///"Customize...".
		///</summary>
		CustomizeCustomize,
		///<summary>
		///"Toolbar Name".
		///</summary>
		CustomizeRenameToolbarDlg,
		///<summary>
		///"The name must be unique".
		///</summary>
		CustomizeDuplicateToolbarName,
		///<summary>
		///"&More Windows...".
		///</summary>
		MoreMdiChildren,
		///<summary>
		///"Are you sure you want to delete the toolbar '{0}'?".
		///</summary>
		CustomizeDeleteToolbarFmt,
		///<summary>
		///"Saving Toolbar and Menu State (2/4)".
		///</summary>
		CustomizeStatusSaving,
		///<summary>
		///"Restoring Toolbar and Menu State (2/4)".
		///</summary>
		CustomizeStatusRestoring,
		///<summary>
		///"Resetting Toolbar and Menu State (2/4)".
		///</summary>
		CustomizeStatusResetting,
		///<summary>
		///"Done".
		///</summary>
		CustomizeStatusDone,
		///<summary>
		///"Close".
		///</summary>
		DockingTabCloseTooltip,
		///<summary>
		///"Auto Hide".
		///</summary>
		DockingTabPinTooltip,
		///<summary>
		///"Scroll Right".
		///</summary>
		DockingTabScrollNextTooltip,
		///<summary>
		///"Scroll Left".
		///</summary>
		DockingTabScrollPrevTooltip,
		///<summary>
		///"Active Tabs".
		///</summary>
		DockingTabListTooltip,
	}
}
