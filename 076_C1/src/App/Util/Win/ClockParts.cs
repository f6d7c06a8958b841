/*
 * Clock part enum with a single member, Time, set to 1.
 */
namespace App.Util.Win
{
    internal enum ClockParts
    {
        Time = 1
    }
}
