/*
 * ThumbLeft states numbered 1 to 5, with Focused at 4 before Disabled at 5.
 */
namespace App.Util.Win
{
    internal enum ThumbLeftStates
    {
        Normal = 1,
        Hot,
        Pressed,
        Focused,
        Disabled
    }
}
