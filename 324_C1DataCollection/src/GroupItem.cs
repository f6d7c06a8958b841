/*
 * Represents one group node in a grouped view, keyed by a group value and holding data items of
 * type S alongside nested GroupItem subgroups. Removal and replacement of S items are not applied
 * here but forwarded up the Parent chain to a C1GroupDataCollection<S>, so the group never edits
 * its own contents. Insert and move are refused. FindItemGroups searches the subtree depth-first
 * and returns the chain of groups that leads to an item.
 */
using C1.Core;
using C1.DataCollection;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{
    [DebuggerDisplay("Group = {Group} Count = {Count}")]
    internal class GroupItem<K, S> : ObservableCollection<object>, IDataCollectionGroup<K, object>, ISupportEditing<object>
        where K : class
        where S : class
    {
        public GroupItem(IDataCollection<object> parent, K key)
        {
            this.Parent = parent;
            this.Group = key;
        }

        public IDataCollection<object> Parent { get; private set; }
        public K Group { get; private set; }
        /// <summary>
        /// Counts GroupItem ancestors: a group whose parent is the collection is level 0, a
        /// subgroup of it is level 1, and so on.
        /// </summary>
        public int Level { get { return (this.Parent is GroupItem<K, S> p) ? p.Level + 1 : 0; } }

        public Type GetItemType() { return TypeEx.GetItemType((IEnumerable)this); }

        public bool CanInsert(int index, object item) { return false; }
        public Task<int> InsertAsync(int index, object item, CancellationToken cancellationToken) { throw new NotSupportedException(); }
        /// <summary>
        /// An entry that is not an S, such as a nested subgroup, cannot be removed.
        /// </summary>
        public bool CanRemove(int index) { return this[index] is S; }
        public Task RemoveAsync(int index, CancellationToken cancellationToken)
        {
            // Applies the same test as CanRemove; calling this on a non-S entry throws instead of
            // doing nothing.
            if (!(this[index] is S item))
                throw new Exception("Unexpected null removed item found.");
            return this.RemoveAsync(item, cancellationToken);
        }

        private async Task RemoveAsync(S item, CancellationToken cancellationToken)
        {
            // An intermediate group hands the removal to its own parent, so it climbs to the
            // collection at the top; with any other parent type the task completes without
            // removing anything.
            if (this.Parent is GroupItem<object, S> gi)
                await gi.RemoveAsync(item, cancellationToken);
            else if (this.Parent is C1GroupDataCollection<S> gc)
                await gc.RemoveAsync(item, cancellationToken);
        }

        public bool CanReplace(int index, object item) { return this[index] is S; }
        public Task<int> ReplaceAsync(int index, object item, CancellationToken cancellationToken)
        {
            if (!(this[index] is S oldItem) || !(item is S newItem))
                throw new Exception("Unexpected null replaced item found.");
            return this.ReplaceAsync(oldItem, newItem, cancellationToken);
        }

        private async Task<int> ReplaceAsync(S oldItem, S newItem, CancellationToken cancellationToken)
        {
            // The index comes from the owning C1GroupDataCollection up the parent chain; any other
            // parent returns -1.
            if (this.Parent is GroupItem<object, S> gi)
                return await gi.ReplaceAsync(oldItem, newItem, cancellationToken);
            else if (this.Parent is C1GroupDataCollection<S> gc)
                return await gc.ReplaceAsync(oldItem, newItem, cancellationToken);
            return -1;
        }

        public bool CanMove(int fromIndex, int toIndex) { return false; }
        public Task MoveAsync(int fromIndex, int toIndex, CancellationToken cancellationToken) { throw new NotSupportedException(); }


        /// <summary>
        /// Gets the parent group of the specified item.
        /// </summary>
        /// <param name="item">item to find.</param>
        /// <param name="groups">parent group of the specified item, in the order from parent to deeper level</param>
        /// <returns>True if the specified item is found; otherwise, false.</returns>
        internal bool FindItemGroups(S item, out IEnumerable<GroupItem<K, S>> groups)
        {
            foreach (var sub in this)
            {
                // The equality test runs before the subgroup test, so an entry equal to item ends
                // the search at this level.
                if (object.Equals(sub, item))
                {
                    groups = new[] { this };
                    return true;
                }
                else if (sub is GroupItem<K, S> gi)
                {
                    // The first match in the earliest subgroup wins, and this group is prefixed to
                    // its chain, giving [outer, inner] for an item two levels down.
                    if (gi.FindItemGroups(item, out var subGroups))
                    {
                        groups = new[] { this }.Concat(subGroups);
                        return true;
                    }
                }
            }
            // On failure the out value is an empty sequence, not null.
            groups = new GroupItem<K, S>[0];
            return false;
        }

        public override string ToString()
        {
            // A group keyed Red with three entries, subgroups included, prints "Group Red, 3
            // items".
            return $"Group {this.Group}, {this.Count} items";
        }
    }
}
