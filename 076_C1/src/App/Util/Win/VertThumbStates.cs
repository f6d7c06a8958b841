/*
 * VertThumb states numbered 1 to 4, Normal first and Disabled last.
 */
namespace App.Util.Win
{
    internal enum VertThumbStates
    {
        Normal = 1,
        Hot,
        Pushed,
        Disabled
    }
}
