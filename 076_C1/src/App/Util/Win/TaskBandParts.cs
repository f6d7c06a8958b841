/*
 * Task band parts numbered from one, GroupCount at 1 through FlashButtonGroupMenu at 3.
 */
namespace App.Util.Win
{
    internal enum TaskBandParts
    {
        GroupCount = 1,
        FlashButton,
        FlashButtonGroupMenu
    }
}
