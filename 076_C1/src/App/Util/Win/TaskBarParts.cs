/*
 * Task bar parts, with backgrounds at 1 to 4 and sizing bars at 5 to 8, both in bottom, right,
 * top, left order.
 */
namespace App.Util.Win
{
    internal enum TaskBarParts
    {
        BackgroundBottom = 1,
        BackgroundRight,
        BackgroundTop,
        BackgroundLeft,
        SizingBarBottom,
        SizingBarRight,
        SizingBarTop,
        SizingBarLeft
    }
}
