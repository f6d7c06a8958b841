/*
 * Builds a tree of CollectionViewGroup objects over an ICollectionView, one level per
 * GroupDescription, and updates it item by item from the source's IObservableSource<T> Changed
 * events. Inner levels are NodeGroup instances that index their children by name. The last level
 * is LeafGroup, which holds the items, and _leafs maps each item to its leaf so it can be removed
 * directly. Groups at each level are kept in name order by comparers built in Rebuild, and groups
 * left empty are detached. The source must also implement IEditableCollectionView and IList<T>,
 * and Add and Modify changes for its pending new or edited item are ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Data;
using C1.LiveLinq.Comparers;
using C1.LiveLinq.DataStructures;

namespace C1.LiveLinq.Utils.DataBinding
{
    internal class GroupByManager<T>
    {
        private ICollectionView _source;
        /// <summary>
        /// One comparer per level, ordering groups by Name under the source's culture; Rebuild
        /// creates them, and InsertItem relies on them.
        /// </summary>
        private IComparer<object>[] _groupComparers;

        private Group _rootGroup;

        public ObservableCollection<GroupDescription> GroupDescriptions { get; private set; }

        public ReadOnlyObservableCollection<object> Groups
        {
            get
            {
                return _rootGroup.Items;
            }
        }

        public GroupByManager(ICollectionView source, ObservableCollection<GroupDescription> groupDescriptions = null)
        {
            _source = source;
            // The root is an unnamed NodeGroup whose children are the top-level groups exposed
            // through Groups.
            _rootGroup = new NodeGroup(null);
            GroupDescriptions = groupDescriptions ?? new ObservableCollection<GroupDescription>();

            Rebuild();

            ((IObservableSource<T>)_source).Changed += Maintain;
        }

        /// <summary>
        /// Reset rebuilds everything. Other changes are ignored while there are no descriptions,
        /// because the tree is then empty.
        /// </summary>
        private void Maintain(object sender, SourceChangeEventArgs<T> e)
        {
            if (e.ChangeType == SourceChangeType.Reset)
            {
                Rebuild();
                return;
            }

            if (GroupDescriptions.Count == 0)
            {
                return;
            }

            switch (e.ChangeType)
            {
                case SourceChangeType.Add:
                    // The pending new item is skipped here, and Rebuild skips it as well.
                    if (!Equals(e.Item, ((IEditableCollectionView)_source).CurrentAddItem))
                    {
                        InsertItem(e.Item, e.Ordinal);
                    }
                    break;
                case SourceChangeType.Remove:
                    RemoveItem(e.Item);
                    break;
                case SourceChangeType.Modify:
                    if (!Equals(e.Item, ((IEditableCollectionView)_source).CurrentEditItem))
                    {
                        UpdateItem(e.Item, e.Ordinal);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Keyed by the item's Equals and GetHashCode; inserting an item that is already a key
        /// overwrites its leaf entry.
        /// </summary>
        private Dictionary<T, LeafGroup> _leafs = new Dictionary<T, LeafGroup>();

        /// <summary>
        /// Walks from the root one level per description. It creates any missing group at its
        /// name-sorted position and increments the count on every group along the path, then places
        /// the item in its leaf. Null items are not grouped.
        /// </summary>
        internal void InsertItem(T item, int ordinal)
        {
            if (item == null)
            {
                return;
            }
            Action<LeafGroup> insertGroupMaintenance = leaf =>
            {
                var leafItems = leaf.InternalItems;
                // An ordinal of -1, used by Rebuild, appends; source order is kept because Rebuild
                // inserts in enumeration order. Otherwise the item goes right after its source
                // predecessor. For example, ordinal 3 looks up source[2] and inserts after it in
                // the leaf, or at 0 when source[2] is not in this leaf, since IndexOf then gives
                // -1 and insertIndex becomes 0.
                if (ordinal == -1)
                {
                    leafItems.Add(item);
                }
                else if (leafItems.Count == 0 || ordinal == 0)
                {
                    leafItems.Insert(0, item);
                }
                else
                {
                    var previousItem = ((IList<T>)_source)[ordinal - 1];
                    var indexOfPreviousItem = leafItems.IndexOf(previousItem);
                    var insertIndex = indexOfPreviousItem + 1;
                    leafItems.Insert(insertIndex, item);
                }
                _leafs[item] = leaf;
            };

            var group = _rootGroup;
            for (var level = 0; level < GroupDescriptions.Count; level++)
            {
                var groupName = GroupDescriptions[level].GroupNameFromItem(item, level, _source.Culture);
                Group subGroup;
                if (!((NodeGroup)group)._groupIndex.TryGetValue(groupName, out subGroup))
                {
                    // Only the deepest level gets a LeafGroup. A new group's Parent and its entry
                    // in the parent's name index are set by NodeGroup.MaintainIndex when it is
                    // inserted.
                    subGroup = level != GroupDescriptions.Count - 1
                        ? (Group)new NodeGroup(groupName)
                        : new LeafGroup(groupName);
                    var subGroupInsertIndex = group.InternalItems.BinarySearchForInsert(_groupComparers[level], subGroup);
                    group.InternalItems.Insert(subGroupInsertIndex, subGroup);
                }
                subGroup.InternalItemCount++;
                group = subGroup;
            }
            insertGroupMaintenance((LeafGroup)group);
        }

        /// <summary>
        /// Items not found in _leafs are ignored. After the item leaves its leaf, the loop walks up
        /// through Parent, decrementing each count and detaching any group left without items. For
        /// example, removing the only item of leaf L, whose node N holds only L, detaches L from N
        /// and then N from the root.
        /// </summary>
        internal void RemoveItem(T item)
        {
            if (item == null)
            {
                return;
            }

            LeafGroup leaf;
            if (!_leafs.TryGetValue(item, out leaf))
            {
                return;
            }

            leaf.InternalItems.Remove(item);

            for (Group group = leaf, parent; group != null; group = parent)
            {
                // Parent is read before the group is detached, because detaching clears Parent
                // through MaintainIndex.
                parent = group.Parent;
                group.InternalItemCount--;

                // The root has no Parent, so it is never detached, even when empty.
                if (group.InternalItems.Count == 0 && group.Parent != null)
                {
                    group.Parent.InternalItems.Remove(group);
                }
            }
            _leafs.Remove(item);
        }

        /// <summary>
        /// Regroups by removing and reinserting, so an item whose group name changed moves to its
        /// new group and leaf position.
        /// </summary>
        internal void UpdateItem(T item, int ordinal)
        {
            RemoveItem(item);

            InsertItem(item, ordinal);
        }

        /// <summary>
        /// Clearing the root's items raises Reset, which empties its name index. Comparers are then
        /// recreated for the current number of levels, and every source item except the pending new
        /// one is inserted in enumeration order.
        /// </summary>
        internal void Rebuild()
        {
            _rootGroup.InternalItems.Clear();
            _leafs.Clear();
            if (GroupDescriptions.Count == 0)
            {
                return;
            }
            _groupComparers = new IComparer<object>[GroupDescriptions.Count];
            for (var level = 0; level < GroupDescriptions.Count; level++)
            {
                _groupComparers[level] = ComparerExtensions.CreateItemComparer<object, object>(
                            g => ((Group)g).Name,
                            _source.Culture
                        );
            }

            var currentAddItem = ((IEditableCollectionView)_source).CurrentAddItem;
            foreach (T item in _source)
            {
                if (!Equals(item, currentAddItem))
                {
                    InsertItem(item, -1);
                }
            }
        }

        /// <summary>
        /// Exposes CollectionViewGroup's protected items and item count to the manager. The count
        /// is maintained by hand as the number of items beneath the group, not the number of direct
        /// children.
        /// </summary>
        abstract private class Group : CollectionViewGroup
        {
            public NodeGroup Parent { get; set; }

            public Group(object name)
                : base(name)
            {
            }

            public ObservableCollection<object> InternalItems
            {
                get
                {
                    return ProtectedItems;
                }
            }

            public int InternalItemCount
            {
                get
                {
                    return ProtectedItemCount;
                }
                set
                {
                    ProtectedItemCount = value;
                }
            }
        }

        private class LeafGroup : Group
        {
            public override bool IsBottomLevel
            {
                get { return true; }
            }

            public LeafGroup(object name)
                : base(name)
            {
            }
        }

        private class NodeGroup : Group
        {
            /// <summary>
            /// Child groups keyed by Name; InsertItem looks children up here, and MaintainIndex
            /// keeps it in step with ProtectedItems.
            /// </summary>
            internal IDictionary<object, Group> _groupIndex = new DictionaryWithNullKeySupport<object, Group>();

            public NodeGroup(object name)
                : base(name)
            {
                ProtectedItems.CollectionChanged += MaintainIndex;
            }

            /// <summary>
            /// New children are indexed and get this node as Parent; removed children are unindexed
            /// and their Parent is cleared. Reset and Move re-index all current children from
            /// scratch.
            /// </summary>
            private void MaintainIndex(object sender, NotifyCollectionChangedEventArgs e)
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                    case NotifyCollectionChangedAction.Remove:
                    case NotifyCollectionChangedAction.Replace:
                        if (e.NewItems != null)
                        {
                            foreach (Group newGroup in e.NewItems)
                            {
                                _groupIndex.Add(newGroup.Name, newGroup);
                                newGroup.Parent = this;
                            }
                        }
                        if (e.OldItems != null)
                        {
                            foreach (Group oldGroup in e.OldItems)
                            {
                                _groupIndex.Remove(oldGroup.Name);
                                oldGroup.Parent = null;
                            }
                        }
                        break;

                    case NotifyCollectionChangedAction.Reset:
                    default:
                        _groupIndex.Clear();
                        foreach (Group group in ProtectedItems)
                        {
                            _groupIndex.Add(group.Name, group);
                        }
                        break;
                }
            }

            public override bool IsBottomLevel
            {
                get { return false; }
            }
        }
    }
}
