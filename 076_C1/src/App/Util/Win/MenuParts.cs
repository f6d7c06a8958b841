/*
 * Menu parts numbered 1 to 6, MenuItem first and Separator last.
 */
namespace App.Util.Win
{
    internal enum MenuParts
    {
        MenuItem = 1,
        MenuDropDown,
        MenuBarItem,
        MenuBarDropDown,
        Chevron,
        Separator
    }
}
