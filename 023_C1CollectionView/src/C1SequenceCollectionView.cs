/*
 * Builds a hierarchical view whose child views come from the public Collections list, handed to
 * the base as InternalCollections through its collection-view wrapper.
 */
using System.Collections.ObjectModel;
using C1.Core;

namespace C1.CollectionView
{
    public class C1SequenceCollectionView<T> : C1HierarchicalCollectionView<T> where T : class
    {
        public ObservableCollection<ICollectionView<T>> Collections { get; } = new ObservableCollection<ICollectionView<T>>();

        public C1SequenceCollectionView()
        {
            InternalCollections = Collections.ToCollectionView();
        }
    }
}
