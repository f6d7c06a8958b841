/*
 * Sort arrow states, with SortedUp at 1 and SortedDown at 2.
 */
namespace App.Util.Win
{
    internal enum HeaderSortArrowStates
    {
        SortedUp = 1,
        SortedDown
    }
}
