/*
 * Pairs a cache position with the loaded item found there, as yielded by GetLoadedItems.
 */
namespace C1.DataCollection
{
    internal class LoadedItem<T> : ILoadedItem<T>
    {
        public LoadedItem(int index, T item)
        {
            Index = index;
            Item = item;
        }

        public int Index { get; private set; }
        public T Item { get; private set; }
    }
}
