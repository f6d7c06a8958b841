using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using C1.Win.C1Tile.Design;
using C1.Win.C1Tile.Localization;
using System.Collections.ObjectModel;

namespace C1.Win.C1Tile
{
    /// <summary>
    /// Represents a collection if <see cref="Group"/> objects.
    /// </summary>
    public class GroupCollection : Collection<Group>
    {
        private C1TileControl _tc;

        internal GroupCollection(C1TileControl tc)
        {
            _tc = tc;
        }

        #region Group lookup functions (not a part of interface)

        /// <summary>
        /// Finds the <see cref="Group"/> with the specified name.
        /// </summary>
        /// <param name="name">The <see cref="Group"/> name.</param>
        /// <returns>
        /// The <see cref="Group"/> with the specified name, or <b>null</b> if the
        /// <see cref="Group"/> with that name is not found in the collection.
        /// </returns>
        public Group this[string name]
        {
            // implementation of this[string]
            get
            {
                int index = IndexOf(name);
                return index >= 0 ? this[index] : null;
            }
        }

        /// <summary>
        /// Determines whether the collection contains a <see cref="Group"/> with the specified name.
        /// </summary>
        /// <param name="name">The <see cref="Group"/> name.</param>
        /// <returns>
        /// <b>true</b> if the collection contains a <see cref="Group"/> with the specified name,
        /// otherwise <b>false</b>.
        /// </returns>
        public bool Contains(string name)
        {
            if (name != null)
            {
                IList<Group> list = this.Items;
                for (int i = 0; i < list.Count; i++)
                {
                    // Name matching uses ordinal, case-sensitive equality, and the first match
                    // wins when names repeat.
                    if (name.Equals(list[i].Name))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the index of a <see cref="Group"/> with specified name in the collection.
        /// </summary>
        /// <param name="name">The <see cref="Group"/> name.</param>
        /// <returns>The index of the <see cref="Group"/> in the collection, or -1 if it was not found.</returns>
        public int IndexOf(string name)
        {
            if (name != null)
            {
                IList<Group> list = this.Items;
                for (int i = 0; i < list.Count; i++)
                {
                    if (name.Equals(list[i].Name))
                        return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Removes <see cref="Group"/> with specified name from the collection.
        /// </summary>
        /// <param name="name">The <see cref="Group"/> name.</param>
        /// <returns><b>true</b> if a <see cref="Group"/> with specified name was found and
        /// removed from the collection; otherwise returns <b>false</b>.</returns>
        public bool Remove(string name)
        {
            int index = IndexOf(name);
            if (index < 0)
                return false;
            // This goes through RemoveItem, so checked-tile and slide-show cleanup still run.
            RemoveItem(index);
            return true;
        }
        #endregion

        #region IList<Group> implementation

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        /// <param name="dispose">Specifies whether the collection items must be disposed.</param>
        /// <remarks>
        /// This method is intended to be used in situations where the tile
        /// control content should be recreated dynamically.
        /// </remarks>
        public void Clear(bool dispose)
        {
            if (dispose)
            {
                int count = this.Count;
                if (count > 0)
                {
                    Group[] items = new Group[count];
                    Items.CopyTo(items, 0);

                    // The list is emptied through ClearItems first so checked tiles and
                    // transitions are reset before each group is detached and disposed.
                    base.Clear();

                    for (int i = 0; i < count; i++)
                    {
                        Group item = items[i];
                        item.SetTileControl(null);
                        item.Dispose();
                    }
                }
            }
            else if (this.Count > 0)
                base.Clear();
        }

        #endregion

        #region Internal implementation

        /// <summary>
        /// This skips the null, checked-tile, owner and designer-site steps of InsertItem; it is
        /// used when groups are created from bound data.
        /// </summary>
        internal void AddDirect(Group group)
        {
            base.InsertItem(this.Count, group);
            group.SetTileControl(_tc);
        }

        /// <summary>
        /// Removes without tile cleanup or SetDirty; the caller handles the layout.
        /// </summary>
        internal void RemoveDirect(int index)
        {
            base.RemoveItem(index);
        }

        /// <summary>
        /// Writes through base.SetItem, so the sort does not trigger the swap checks of SetItem.
        /// Array.Sort is not stable, so equal groups may change order.
        /// </summary>
        internal void Sort(Comparison<Group> comparison)
        {
            int count = this.Count;
            if (count > 1)
            {
                Group[] items = new Group[count];
                Items.CopyTo(items, 0);
                Array.Sort<Group>(items, comparison);
                for (int i = 0; i < count; i++)
                {
                    // The base call keeps the group's owner link intact while items are reordered.
                    base.SetItem(i, items[i]);
                }
            }
        }

        #endregion

        #region protected members

        /// <summary>
        /// Inserts a <see cref="Group"/> into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of where element should be inserted.</param>
        /// <param name="group">The object to insert. The value can be <b>null</b>.</param>
        protected override void InsertItem(int index, Group group)
        {
            if (group == null)
                throw new ArgumentNullException("group");

            // A checked visible tile in the incoming group resets the control's checked set before
            // insertion.
            CheckTiles(group, false);

            base.InsertItem(index, group);
            InitGroup(group);
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="group">The new value for the element at the specified index. The value can be <b>null</b>.</param>
        protected override void SetItem(int index, Group group)
        {
            if (group == null)
                throw new ArgumentNullException("group");

            // Putting back the same instance is a no-op, so its tiles are left alone.
            Group oldItem = Items[index];
            if (group != oldItem)
            {
                CheckTiles(group, false);
                // The outgoing group's visible tiles leave any live slide show.
                CheckTiles(oldItem, true);

                base.SetItem(index, group);
                InitGroup(group);
            }
        }

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            Group group = Items[index];
            CheckTiles(group, true);
            base.RemoveItem(index);
            // The removed group's TileControl reference is cleared, then the layout is marked
            // dirty without repaint flags.
            group.SetTileControl(null);
            _tc.SetDirty(false, false);
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // Transitions and checks are cleared before the list so no animation or check refers
            // to a group that is gone. Owner links of the removed groups are not reset here.
            _tc.ClearTransitions();
            _tc.ClearCheckedTiles();
            base.ClearItems();
            _tc.SetDirty(false, false);
        }

        private void InitGroup(Group group)
        {
            C1TileControl tc = group.TileControl;
            if (tc != null && tc != _tc)
                Util.ThrowAlreadyAdded("Group");
            group.SetTileControl(_tc);
            // In the designer, the group is sited in the same container under a unique name based
            // on StoredName, so it is serialized.
            if (group.Site == null && _tc.Site != null)
            {
                IContainer container = _tc.Site.Container;
                if (container != null)
                {
                    container.Add(group, Util.CreateUniqueName(container, group.StoredName));
                }
            }
            group.SetDirty(true, true);
        }

        /// <summary>
        /// Only visible tiles in a visible group matter. When adding, the loop stops at the first
        /// checked tile, since one clear is enough. When removing, it goes on so every visible tile
        /// leaves the slide show.
        /// </summary>
        private void CheckTiles(Group group, bool remove)
        {
            if (group.Visible)
            {
                TileCollection tiles = group.Tiles;
                for (int i = 0; i < tiles.Count; i++)
                {
                    Tile tile = tiles[i];
                    if (tile.Visible)
                    {
                        if (tile.Checked)
                        {
                            _tc.ClearCheckedTiles();
                            if (!remove)
                                break;
                        }
                        if (remove)
                            tile.ToPendingSlideShow();
                    }
                }
            }
        }
        #endregion
    }
}
