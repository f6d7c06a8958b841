/*
 * Tooltip parts numbered 1 to 5, Standard first and Close last.
 */
namespace App.Util.Win
{
    internal enum ToolTipParts
    {
        Standard = 1,
        StandardTitle,
        Balloon,
        BalloonTitle,
        Close
    }
}
