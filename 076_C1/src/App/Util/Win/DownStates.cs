/*
 * Down states numbered 1 to 4, with Normal first and Disabled last.
 */
namespace App.Util.Win
{
    internal enum DownStates
    {
        Normal = 1,
        Hot,
        Pressed,
        Disabled
    }
}
