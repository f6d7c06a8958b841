/*
 * Theme class names that ThemeInterop turns into the class-list string for OpenThemeData through
 * ToString, so each member's spelling matters rather than its number.
 */
namespace App.Util.Win
{
    internal enum CLASSES
    {
        BUTTON = 1,
        CLOCK,
        COMBOBOX,
        EDIT,
        EXPLORERBAR,
        GLOBALS,
        HEADER,
        LISTVIEW,
        MENU,
        MENUBAND,
        PAGE,
        PROGRESS,
        REBAR,
        SCROLLBAR,
        SPIN,
        STARTPANEL,
        STATUS,
        TAB,
        TASKBAND,
        TASKBAR,
        TOOLBAR,
        TOOLTIP,
        TRACKBAR,
        TRAYNOTIFY,
        TREEVIEW,
        WINDOW
    }
}
