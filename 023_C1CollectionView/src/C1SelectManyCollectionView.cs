using System;
using System.Collections;
using System.Collections.Generic;
using C1.Core;

namespace C1.CollectionView
{
    /// <summary>
    /// Provides a flattened view into a collection of collections.
    /// Flattens System.Linq.IEnumerable{T}.SelectMany{S, T};
    /// </summary>
    /// <typeparam name="S">The type of the input enumerable.</typeparam>
    /// <typeparam name="T">The type of the enumerable to flatten.</typeparam>
    public class C1SelectManyCollectionView<S, T> : C1HierarchicalCollectionView<T> where S : class where T : class
    {
        private IEnumerable Source { get; set; }

        /// <summary>
        /// Each source item is projected into a child view, and the base class flattens these
        /// children in order.
        /// </summary>
        public C1SelectManyCollectionView(IEnumerable source, Func<int, S, IReadOnlyList<T>> selectMany)
        {
            Source = source;

            InternalCollections = new C1SelectCollectionView<S, ICollectionView<T>>(
                source,
                select: (index, item) => GetOrCreateItemCollection(index, item, selectMany));
        }

        private ICollectionView<T> GetOrCreateItemCollection(int index, S item, Func<int, S, IReadOnlyList<T>> selectMany)
        {
            var result = selectMany(index, item);

            // A result that is already a view is used as it is; any other list is wrapped on every
            // call, since the selector runs on each access.
            return result as ICollectionView<T> ?? result.ToCollectionView();
        }
    }
}
