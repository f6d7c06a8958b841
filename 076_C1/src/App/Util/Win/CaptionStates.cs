/*
 * Caption states numbered from one, Active at 1 through Disabled at 3.
 */
namespace App.Util.Win
{
    internal enum CaptionStates
    {
        Active = 1,
        Inactive,
        Disabled
    }
}
