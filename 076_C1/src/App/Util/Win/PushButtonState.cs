/*
 * Push button states numbered 1 to 5, from Normal to Defaulted.
 */
namespace App.Util.Win
{
    internal enum PushButtonState
    {
        Normal = 1,
        Hot,
        Pressed,
        Disabled,
        Defaulted
    }
}
