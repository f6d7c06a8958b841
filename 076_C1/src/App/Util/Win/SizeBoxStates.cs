/*
 * Size box states, with RightAlign at 1 and LeftAlign at 2.
 */
namespace App.Util.Win
{
    internal enum SizeBoxStates
    {
        RightAlign = 1,
        LeftAlign
    }
}
