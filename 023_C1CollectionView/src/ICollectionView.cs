// Written for the build from its callers: the view interface that every collection view of this
// library implements (C1CollectionViewBase, C1ReadOnlyCollectionViewBase,
// C1HierarchicalCollectionView, the group items of C1GroupCollectionView) and that ICollectionViewEx
// extends; this part's folder holds no declaration of it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace C1.CollectionView
{
    /// <summary>
    /// Represents a read-only list of items that notifies its changes.
    /// </summary>
    public interface ICollectionView<out T> : IReadOnlyList<T>, INotifyCollectionChanged
    {
        /// <summary>
        /// Gets the type of the items of this collection view.
        /// </summary>
        Type GetItemType();
    }

    /// <summary>
    /// Represents a group of items in a grouped collection view.
    /// </summary>
    public interface ICollectionViewGroup<out K, out T> : ICollectionView<T>
    {
        /// <summary>
        /// Gets the key of the group.
        /// </summary>
        K Group { get; }
    }

    /// <summary>
    /// Provides data for the ItemLoaded and ItemUnloaded events of <see cref="C1CacheCollectionView{T}"/>.
    /// </summary>
    public class CacheCollectionViewItemEventArgs<T> : EventArgs
    {
        public CacheCollectionViewItemEventArgs(int index, T item)
        {
            Index = index;
            Item = item;
        }

        public int Index { get; private set; }

        public T Item { get; private set; }
    }
}
