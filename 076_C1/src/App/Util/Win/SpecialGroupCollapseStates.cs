/*
 * SpecialGroupCollapse states numbered from one, Normal at 1 through Pressed at 3.
 */
namespace App.Util.Win
{
    internal enum SpecialGroupCollapseStates
    {
        Normal = 1,
        Hot,
        Pressed
    }
}
