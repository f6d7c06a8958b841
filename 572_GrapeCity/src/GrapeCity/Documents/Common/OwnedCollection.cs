/*
 * Ties each item's Owner to its membership here: inserting or setting an item makes this
 * collection its owner, and removing, replacing or clearing sets the outgoing item's Owner to
 * null. Items that already have an owner are rejected with an exception.
 */
using GrapeCity.Documents.Common.Localization;
using System;

namespace GrapeCity.Documents.Common
{
    internal class OwnedCollection<TItem> : OwnedCollectionBase<TItem> where TItem : IOwnedObject
    {
        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                var owned = item;
                owned.Owner = null;
            }
            base.ClearItems();
        }

        protected override void InsertItem(int index, TItem item)
        {
            // Null items are accepted and skip both the owner check and the owner assignment.
            if (item != null && item.Owner != null)
            {
                throw new Exception(Strings.ItemAlreadyHasOwner);
            }

            // Owner is set only after the base insert, so a failed insert leaves the item unowned.
            base.InsertItem(index, item);
            if (item != null)
            {
                item.Owner = this;
            }
        }

        protected override void RemoveItem(int index)
        {
            // The item is read before removal, while the index still refers to it.
            var item = this[index];
            base.RemoveItem(index);
            if (item != null)
            {
                item.Owner = null;
            }
        }

        protected override void SetItem(int index, TItem item)
        {
            if (item != null && item.Owner != null)
            {
                throw new Exception(Strings.ItemAlreadyHasOwner);
            }

            // Putting back an item that is already at this index throws, because its Owner is this
            // collection.
            var owner = this[index];
            base.SetItem(index, item);
            if (item != null)
            {
                item.Owner = this;
            }
            if (owner != null)
            {
                owner.Owner = null;
            }
        }
    }
}
