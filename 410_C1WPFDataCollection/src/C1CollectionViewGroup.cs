/*
 * Adapts a data-collection group into a WPF CollectionViewGroup, turning nested groups into nested
 * wrappers so WPF grouping sees a tree of groups with plain items at the leaves.
 */
using C1.DataCollection;
using System.Linq;
using System.Windows.Data;

namespace C1.WPF.DataCollection
{
    internal class C1CollectionViewGroup : CollectionViewGroup
    {
        public C1CollectionViewGroup(IDataCollectionGroup<object, object> group) : base(group.Group) 
        {
            // The count comes from the source group, not from how many items get added below.
            ProtectedItemCount = group.Count;
            ProtectedItems.Clear();
            foreach(var item in group)
            {
                if (item is IDataCollectionGroup<object, object> groupitem)
                {
                    ProtectedItems.Add(new C1CollectionViewGroup(groupitem));
                }
                else
                {
                    ProtectedItems.Add(item);
                }
            }
        }

        /// <summary>
        /// True when no child is a wrapped group, so an empty group also counts as bottom level.
        /// </summary>
        public override bool IsBottomLevel => Items.All(item => item is not C1CollectionViewGroup);
    }
}
