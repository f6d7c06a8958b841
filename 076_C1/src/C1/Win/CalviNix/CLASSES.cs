/*
 * Defines an internal enum of control and shell element kinds, numbered 1 to 26, with
 * missing-XML-doc warning 1591 turned off.
 */
#pragma warning disable 1591

namespace C1.Win.CalviNix
{
	internal enum CLASSES
	{
		/// <summary>
		/// Numbering starts at 1, so a default-valued CLASSES of 0 matches no member.
		/// </summary>
		BUTTON = 1,
		CLOCK = 2,
		COMBOBOX = 3,
		EDIT = 4,
		EXPLORERBAR = 5,
		GLOBALS = 6,
		HEADER = 7,
		LISTVIEW = 8,
		MENU = 9,
		MENUBAND = 10,
		PAGE = 11,
		PROGRESS = 12,
		REBAR = 13,
		SCROLLBAR = 14,
		SPIN = 15,
		STARTPANEL = 16,
		STATUS = 17,
		TAB = 18,
		TASKBAND = 19,
		TASKBAR = 20,
		TOOLBAR = 21,
		TOOLTIP = 22,
		TRACKBAR = 23,
		TRAYNOTIFY = 24,
		TREEVIEW = 25,
		WINDOW = 26,
	}
}
