/*
 * MaxCaption states numbered from one, Active at 1 through Disabled at 3.
 */
namespace App.Util.Win
{
    internal enum MaxCaptionStates
    {
        Active = 1,
        Inactive,
        Disabled
    }
}
