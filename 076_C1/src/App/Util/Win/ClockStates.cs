/*
 * Clock state enum with a single member, Normal, set to 1.
 */
namespace App.Util.Win
{
    internal enum ClockStates
    {
        Normal = 1
    }
}
