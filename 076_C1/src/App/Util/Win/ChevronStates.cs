/*
 * Chevron states numbered from one, Normal at 1 through Pressed at 3.
 */
namespace App.Util.Win
{
    internal enum ChevronStates
    {
        Normal = 1,
        Hot,
        Pressed
    }
}
