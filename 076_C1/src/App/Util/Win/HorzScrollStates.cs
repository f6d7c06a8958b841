/*
 * HorzScroll states numbered 1 to 4, Normal first and Disabled last.
 */
namespace App.Util.Win
{
    internal enum HorzScrollStates
    {
        Normal = 1,
        Hot,
        Pushed,
        Disabled
    }
}
