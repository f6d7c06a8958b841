/*
 * UpHorz states numbered 1 to 4, Normal first and Disabled last.
 */
namespace App.Util.Win
{
    internal enum UpHorzStates
    {
        Normal = 1,
        Hot,
        Pressed,
        Disabled
    }
}
