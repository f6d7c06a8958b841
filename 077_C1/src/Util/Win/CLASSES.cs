/*
 * Twenty-six explicitly numbered identifiers run from BUTTON = 1 to WINDOW = 26 without gaps. None
 * is 0, so default(CLASSES) matches no member. Reordering the lines leaves every value unchanged.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace C1.Util.Win
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    enum CLASSES
	{
		// Fields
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
