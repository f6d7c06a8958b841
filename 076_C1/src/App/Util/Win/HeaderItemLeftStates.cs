/*
 * HeaderItemLeft states numbered from one, Normal at 1 through Pressed at 3.
 */
namespace App.Util.Win
{
    internal enum HeaderItemLeftStates
    {
        Normal = 1,
        Hot,
        Pressed
    }
}
