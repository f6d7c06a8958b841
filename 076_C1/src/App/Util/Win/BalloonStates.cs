/*
 * Balloon states numbered from one, with Normal at 1 and Link at 2.
 */
namespace App.Util.Win
{
    internal enum BalloonStates
    {
        Normal = 1,
        Link
    }
}
