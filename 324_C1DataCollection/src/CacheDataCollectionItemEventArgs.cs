namespace C1.DataCollection
{
    /// <summary>
    /// Provides data for <see cref="C1CacheDataCollection{T}.ItemLoaded"/> and <see cref="C1CacheDataCollection{T}.ItemUnloaded"/> events.
    /// </summary>
    /// <typeparam name="T">The type of the <see cref="C1CacheDataCollection{T}"/>.</typeparam>
    public class CacheDataCollectionItemEventArgs<T> : System.EventArgs
    {
        /// <summary>
        /// Initialize the new instance of <see cref="CacheDataCollectionItemEventArgs{T}"/> class.
        /// </summary>
        /// <param name="index">The index of item in the source collection.</param>
        /// <param name="item">The item in the collection.</param>
        public CacheDataCollectionItemEventArgs(int index, T item)
        {
            // The index refers to the source collection, not to a position in the cache.
            Index = index;
            Item = item;
        }

        /// <summary>
        /// Gets the index of the item which is loaded or unloaded in the source collection.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Gets the item which is loaded or unloaded.
        /// </summary>
        public T Item { get; private set; }
    }
}
