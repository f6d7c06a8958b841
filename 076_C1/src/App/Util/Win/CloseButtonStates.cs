/*
 * Close button states numbered from one, Normal at 1 through Disabled at 4.
 */
namespace App.Util.Win
{
    internal enum CloseButtonStates
    {
        Normal = 1,
        Hot,
        Pushed,
        Disabled
    }
}
