/*
 * TopTabItemRightEdge states numbered 1 to 5, from Normal to Focused.
 */
namespace App.Util.Win
{
    internal enum TopTabItemRightEdgeStates
    {
        Normal = 1,
        Hot,
        Selected,
        Disabled,
        Focused
    }
}
