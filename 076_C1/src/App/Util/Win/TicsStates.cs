/*
 * Tics state enum with a single member, Normal, set to 1.
 */
namespace App.Util.Win
{
    internal enum TicsStates
    {
        Normal = 1
    }
}
