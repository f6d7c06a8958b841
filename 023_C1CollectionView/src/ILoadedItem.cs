using System;

namespace C1.CollectionView
{
    /// <summary>
    /// An item previously returned by <see cref="ISupportAsyncLoading{T}.GetLoadedItems"/>.
    /// </summary>
    /// <typeparam name="T">Collection item type.</typeparam>
    public interface ILoadedItem<out T>
    {
        /// <summary>
        /// Index in the underlying collection.
        /// </summary>
        int Index { get; }

        /// <summary>
        /// The item.
        /// </summary>
        T Item { get; }
    }
}
