/*
 * Looks up the index of a data item within a collection.
 */
using C1.WPF.Core;

namespace C1.WPF.Grid
{
    internal interface IIndexOfItem
    {
        int GetIndexOfItem(object dataItem);
    }
}
