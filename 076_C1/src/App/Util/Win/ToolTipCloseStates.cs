/*
 * Tooltip close states numbered from one, Normal at 1 through Pressed at 3.
 */
namespace App.Util.Win
{
    internal enum ToolTipCloseStates
    {
        Normal = 1,
        Hot,
        Pressed
    }
}
