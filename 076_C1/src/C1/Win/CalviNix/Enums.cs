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
		///<summary>
		///Office 2007 style tabs.
		///</summary>
		Office2007 = 5,
		///<summary>
		///Office 2010 style tabs.
		///</summary>
		Office2010 = 6,
		///<summary>
		///Rectangular tabs.
		///</summary>
		Rectangle = 7,
		///<summary>
		///Office 365 style tabs.
		///</summary>
		Office365 = 8,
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
		Auto = 4,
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
		Default = 0,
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

}
