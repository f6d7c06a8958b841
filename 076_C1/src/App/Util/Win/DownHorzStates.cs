/*
 * DownHorz states numbered 1 to 4, with Normal first and Disabled last.
 */
namespace App.Util.Win
{
    internal enum DownHorzStates
    {
        Normal = 1,
        Hot,
        Pressed,
        Disabled
    }
}
