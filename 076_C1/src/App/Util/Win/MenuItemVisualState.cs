/*
 * Menu item visual states numbered 1 to 6, from Normal to HotChecked.
 */
namespace App.Util.Win
{
    internal enum MenuItemVisualState
    {
        Normal = 1,
        Hot,
        Pressed,
        Disabled,
        Checked,
        HotChecked
    }
}
