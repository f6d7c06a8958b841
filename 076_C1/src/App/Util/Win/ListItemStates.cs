/*
 * List item states numbered 1 to 5, ending with SelectedNotFocus at 5.
 */
namespace App.Util.Win
{
    internal enum ListItemStates
    {
        Normal = 1,
        Hot,
        Selected,
        Disabled,
        SelectedNotFocus
    }
}
