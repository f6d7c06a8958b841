/*
 * Copies a source group's key into Group when constructed and exposes the group's members through
 * a CollectionViewGroupItems wrapper, as ICollectionViewGroup requires.
 */
using C1.CollectionView;
using Windows.Foundation.Collections;
using Windows.UI.Xaml.Data;

namespace C1.UWP.CollectionView
{
    internal class CollectionViewGroup : ICollectionViewGroup
    {
        public CollectionViewGroup(ICollectionViewGroup<object, object> groupItem)
        {
            Group = groupItem.Group;
            GroupItems = new CollectionViewGroupItems(groupItem);
        }

        public object Group { get; private set; }

        public IObservableVector<object> GroupItems { get; private set; }
    }
}
