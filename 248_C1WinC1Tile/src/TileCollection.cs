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
    /// Represents a collection of <see cref="Tile"/> objects.
    /// </summary>
    public class TileCollection : Collection<Tile>
    {
        private Group _group;

        internal TileCollection(Group group)
        {
            _group = group;
        }

        #region Tile lookup functions (not a part of interface)

        /// <summary>
        /// Finds the <see cref="Tile"/> with the specified name.
        /// </summary>
        /// <param name="name">The <see cref="Tile"/> name.</param>
        /// <returns>
        /// The <see cref="Tile"/> with the specified name, or <b>null</b> if the
        /// <see cref="Tile"/> with that name is not found in the collection.
        /// </returns>
        public Tile this[string name]
        {
            get
            {
                int index = IndexOf(name);
                return index >= 0 ? this[index] : null;
            }
        }

        /// <summary>
        /// Determines whether the collection contains a <see cref="Tile"/> with the specified name.
        /// </summary>
        /// <param name="name">The <see cref="Tile"/> name.</param>
        /// <returns>
        /// <b>true</b> if the collection contains a <see cref="Tile"/> with the specified name,
        /// otherwise <b>false</b>.
        /// </returns>
        public bool Contains(string name)
        {
            if (name != null)
            {
                IList<Tile> list = this.Items;
                for (int i = 0; i < list.Count; i++)
                {
                    if (name.Equals(list[i].Name))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the index of a <see cref="Tile"/> with specified name in the collection.
        /// </summary>
        /// <param name="name">The <see cref="Tile"/> name.</param>
        /// <returns>The index of the <see cref="Tile"/> in the collection, or -1 if it was not found.</returns>
        public int IndexOf(string name)
        {
            if (name != null)
            {
                IList<Tile> list = this.Items;
                for (int i = 0; i < list.Count; i++)
                {
                    // Name matching is ordinal and case-sensitive, and the first match wins.
                    if (name.Equals(list[i].Name))
                        return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Removes <see cref="Tile"/> with specified name from the collection.
        /// </summary>
        /// <param name="name">The <see cref="Tile"/> name.</param>
        /// <returns><b>true</b> if a <see cref="Tile"/> with specified name was found and
        /// removed from the collection; otherwise returns <b>false</b>.</returns>
        public bool Remove(string name)
        {
            int index = IndexOf(name);
            if (index < 0)
                return false;
            RemoveItem(index);
            return true;
        }
        #endregion

        #region IList<Tile> implementation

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
                    Tile[] items = new Tile[count];
                    Items.CopyTo(items, 0);

                    // Clearing goes through ClearItems, so tiles leave the slide show and lose
                    // their group before being disposed.
                    base.Clear();
                    
                    for (int i = 0; i < count; i++)
                    {
                        items[i].Dispose();
                    }
                }
            }
            else if (this.Count > 0)
                base.Clear();
        }

        #endregion

        #region Internal implementation

        /// <summary>
        /// Bypasses null, duplicate-owner and designer-site handling; used when tiles are generated
        /// from mapped data.
        /// </summary>
        internal void AddDirect(Tile tile)
        {
            base.InsertItem(this.Count, tile);
            tile.SetGroup(_group);
        }

        /// <summary>
        /// Empties the list without unlinking groups or marking anything dirty; the caller is
        /// responsible for those tiles.
        /// </summary>
        internal void ClearDirect()
        {
            base.ClearItems();
        }

        /// <summary>
        /// Base SetItem is used so reordering does not detach tiles or stop slide shows; Array.Sort
        /// is unstable for equal keys.
        /// </summary>
        internal void Sort(Comparison<Tile> comparison)
        {
            int count = this.Count;
            if (count > 1)
            {
                Tile[] items = new Tile[count];
                Items.CopyTo(items, 0);
                Array.Sort<Tile>(items, comparison);
                for (int i = 0; i < count; i++)
                {
                    base.SetItem(i, items[i]);
                }
            }
        }

        #endregion

        #region protected members

        /// <summary>
        /// Inserts a <see cref="Tile"/> into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of where element should be inserted.</param>
        /// <param name="tile">The object to insert. The value can be <b>null</b>.</param>
        protected override void InsertItem(int index, Tile tile)
        {
            if (tile == null)
                throw new ArgumentNullException("tile");

            if (tile.Group != null)
                Util.ThrowAlreadyAdded("Tile");

            // This check does not stop the slide show of the incoming tile; it only resets checks
            // if the tile is checked.
            CheckTile(tile, false);

            base.InsertItem(index, tile);
            InitTile(tile);
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="tile">The new value for the element at the specified index. The value can be <b>null</b>.</param>
        protected override void SetItem(int index, Tile tile)
        {
            if (tile == null)
                throw new ArgumentNullException("tile");

            Tile oldItem = Items[index];
            if (tile != oldItem)
            {
                if (tile.Group != null)
                    Util.ThrowAlreadyAdded("Tile");
                CheckTile(tile, false);
                // The outgoing tile is checked while it still belongs to this group.
                CheckTile(oldItem, true);

                base.SetItem(index, tile);
                // The old tile is unlinked only after its slot is overwritten.
                oldItem.SetGroup(null);
                InitTile(tile);
            }
        }

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            Tile tile = Items[index];
            CheckTile(tile, true);

            base.RemoveItem(index);
            tile.SetGroup(null);
            _group.SetDirty(true, false);
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            int count = Items.Count;
            if (count > 0)
            {
                Tile[] items = new Tile[count];
                Items.CopyTo(items, 0);

                // CheckTile tests group visibility on every call, so testing it once here saves
                // the loop.
                if (_group.Visible)
                {
                    for (int i = 0; i < count; i++)
                    {
                        CheckTile(items[i], true);
                    }
                }

                base.ClearItems();

                for (int i = 0; i < count; i++)
                {
                    items[i].SetGroup(null);
                }
                // Only a non-empty clear marks the group dirty.
                _group.SetDirty(true, false);
            }
        }

        private void InitTile(Tile tile)
        {
            tile.SetGroup(_group);
            if (tile.Site == null && _group.Site != null)
            {
                IContainer container = _group.Site.Container;
                if (container != null)
                {
                    container.Add(tile, Util.CreateUniqueName(container, tile.StoredName));
                }
            }
            // A new tile changes the group's size, so its size must be recomputed.
            tile.SetDirtySize();
        }

        private void CheckTile(Tile tile, bool remove)
        {
            if (tile.Visible && _group.Visible)
            {
                C1TileControl tc = _group.TileControl;
                // A group not yet attached to a control has no checked set or slide show to
                // update.
                if (tc != null)
                {
                    if (tile.Checked)
                    {
                        tc.ClearCheckedTiles();
                    }
                    if (remove)
                    {
                        tile.ToPendingSlideShow();
                    }
                }
            }
        }
        #endregion
    }
}
