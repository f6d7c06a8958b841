/*
 * NormalGroupCollapse states numbered from one, Normal at 1 through Pressed at 3.
 */
namespace App.Util.Win
{
    internal enum NormalGroupCollapseStates
    {
        Normal = 1,
        Hot,
        Pressed
    }
}
