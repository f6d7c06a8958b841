/*
 * Tray notify parts, with Background at 1 and AnimBackground at 2.
 */
namespace App.Util.Win
{
    internal enum TrayNotifyParts
    {
        Background = 1,
        AnimBackground
    }
}
