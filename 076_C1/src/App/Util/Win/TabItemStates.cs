/*
 * Tab item states numbered 1 to 5, from Normal to Focused.
 */
namespace App.Util.Win
{
    internal enum TabItemStates
    {
        Normal = 1,
        Hot,
        Selected,
        Disabled,
        Focused
    }
}
