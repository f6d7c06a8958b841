/*
 * Frame states with Active at 1 and Inactive at 2.
 */
namespace App.Util.Win
{
    internal enum FrameStates
    {
        Active = 1,
        Inactive
    }
}
