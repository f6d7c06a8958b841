/*
 * Track bar state enum with a single member, Normal, set to 1.
 */
namespace App.Util.Win
{
    internal enum TrackBarStates
    {
        Normal = 1
    }
}
