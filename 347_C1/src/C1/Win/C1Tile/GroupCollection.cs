using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using C1.Win.C1Tile;

namespace C1.Win.C1Tile
{
    /// <summary>
	/// Represents a collection of Groups.
	/// </summary>
	public class GroupCollection : Collection<Group>
	{
        #region parentship

        private C1TileControl _owner;

        internal GroupCollection(C1TileControl control)
		{
            _owner = control;
		}

		#endregion

		#region Returning elements by specific criteria

		/// <summary>
		/// Gets the <see cref="Group"/> with the specified name.
		/// </summary>
		/// <param name="name">The name of the Group to get.</param>
		/// <returns>The Group with the specified name.</returns>
		public Group this[string name]
		{
			get
			{
				// Returns the first group whose Name matches using ordinal, case-sensitive
				// comparison; a null name returns null.
				int index = IndexOf(name);
				if (index >= 0)
				{
					return base[index];
				}
				return null;
			}
		}

        /// <summary>
        /// Determines whether a item with the specified name is in the collection.
        /// </summary>
        /// <param name="name">The name of a Group to locate in the collection.</param>
        /// <returns>True if the item is found in the collection; otherwise, false.</returns>
        public bool Contains(string name)
		{
			if (name != null)
			{
				IList<Group> tiles = this.Items;
				for (int i = 0; i < tiles.Count; i++)
				{
					// Equals is called on the argument, so a group with a null Name never matches
					// and causes no exception.
					if (name.Equals(tiles[i].Name))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Searches for an Group with a specific name and returns the zero-based index of the first occurrence within the entire <see cref="GroupCollection"/>.
		/// </summary>
		/// <param name="name">The Group to locate in the collection.</param>
		/// <returns>The zero-based index of the first occurrence within the entire <see cref="GroupCollection"/>, if name is found; otherwise, -1.</returns>
		public int IndexOf(string name)
		{
			if (name != null)
			{
                IList<Group> tiles = this.Items;
				for (int i = 0; i < tiles.Count; i++)
				{
					if (name.Equals(tiles[i].Name))
					{
						return i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Searches for an group with a specific name and removes it, if found.
		/// </summary>
		/// <param name="name">The Group to delete from the collection.</param>
		/// <returns>True if the item is successfully found and removed; otherwise, false.</returns>
		public bool Remove(string name)
		{
			int i = IndexOf(name);
			if (i < 0)
			{
				return false;
			}
			// Goes through the overridden RemoveItem, so slide shows stop and the layout is
			// rebuilt.
			RemoveItem(i);
			return true;
		}

		#endregion

		#region Clear

		/// <summary>
		/// Removes all items from the GroupCollection and optionally dispose them.
		/// </summary>
		/// <param name="dispose">If true, calls <see cref="Group.Dispose()" /> for each removed element.</param>
		public void Clear(bool dispose)
		{
			if (dispose)
			{
				int n = Count;
				if (n > 0)
				{
					// Items are copied first because Clear empties the list before the groups are
					// disposed.
					Group[] tiles = (Group[])Array.CreateInstance(typeof(Group), n);
                    this.Items.CopyTo(tiles, 0);

					Clear();

					for (int i = 0; i < n; i++)
					{
                        Group item = tiles[i];
                        // The owner is cleared before Dispose so disposing a group does not reach
                        // back into this control.
                        item.SetOwner(null);
						item.Dispose();
					}
				}
			}
			else
			{
				if (Count > 0)
				{
					Clear();
				}
			}
		}

		#endregion

		#region Internal extends

		internal void AddGroup(Group t)
		{
			// Calls the base insert directly, skipping the null check, the checked-tile handling,
			// the multiple-parent check and the designer registration done in InsertItem.
			base.InsertItem(Count, t);
            t.SetOwner(_owner);
		}

		internal void RemoveGroupAt(int index)
		{
			base.RemoveItem(index);
		}

		internal void SortGroups(Comparison<Group> comparison)
		{
			int n = Count;
			if (n > 1)
			{
				Group[] items = (Group[])Array.CreateInstance(typeof(Group), n);
                this.Items.CopyTo(items, 0);

				// Array.Sort is unstable, so groups that compare equal may change their relative
				// order.
				Array.Sort<Group>(items, comparison);

				for (int i = 0; i < n; i++)
				{
					// base.SetItem is used so reordering does not stop slide shows or refresh
					// groups the way the override would.
					base.SetItem(i, items[i]);
				}
			}
		}

		#endregion

        #region Collection methods overrides

        protected override void InsertItem(int index, Group group)
		{
			if (group == null)
			{
				throw new ArgumentNullException("group");
			}

			CheckGroupTiles(group, false);

            base.InsertItem(index, group);
			
            this.Added(group);
        }

        protected override void SetItem(int index, Group group)
		{
			if (group == null)
			{
				throw new ArgumentNullException("group");
			}

            Group group2 = this.Items[index];
			// Assigning the same group again does nothing, so its slide shows keep running.
			if ((object)group != (object)group2)
			{
				CheckGroupTiles(group, false);
				CheckGroupTiles(group2, true);
				
                base.SetItem(index, group);
				
                Added(group);
			}
		}

		protected override void RemoveItem(int index)
		{
			// Slide shows in the outgoing group stop before it leaves, while it is still reachable
			// by index.
			CheckGroupTiles(this.Items[index], true);
			base.RemoveItem(index);

            // Recalculate the layout hierarchy
            _owner.InternalInitializeLayout(false, false);
		}

		protected override void ClearItems()
		{
			// Checked tiles are dropped before the items go, because CheckGroupTiles is not run
			// for each group on a clear.
			_owner.RemoveAllCheckedTiles();
            _owner.InvalidateCheckedTiles();
			base.ClearItems();

            // Recalculate the layout hierarchy
            _owner.InternalInitializeLayout(false, false);
		}

        #endregion

        private void Added(Group group)
		{
            C1TileControl gctl = group.TileControl;
            // A group that already belongs to another control is rejected; this check runs after
            // the base insert, so the group is already in the list when it throws.
            if (gctl != null && (object)gctl != (object)_owner)
			{
				TileHelpers.ThrowItemCannotBeAddedToMultipleParents("Group");
			}
            group.SetOwner(_owner);

			// At design time, a group without a site is added to the control's container under a
			// unique name so the designer can serialize it.
			if (group.Site == null && _owner.Site != null)
			{
				IContainer cnt = _owner.Site.Container;
				if (cnt != null)
				{
                    cnt.Add(group, TileHelpers.MakeUniqueName(cnt, group.StoredName));
				}
			}

			group.Refresh(true, true);
		}

		/// <summary>
		/// For visible tiles in a visible group: a checked tile invalidates the checked set.
		/// Without stopSlideShows the loop ends at the first checked tile; with it, every visible
		/// tile has its slide show stopped.
		/// </summary>
		private void CheckGroupTiles(Group group, bool stopSlideShows)
		{
			if (group.Visible)
			{
				TileCollection tiles = group.Tiles;
				for (int i = 0; i < tiles.Count; i++)
				{
					Tile t = tiles[i];
					if (t.Visible)
					{
						if (t.Checked)
						{
                            _owner.InvalidateCheckedTiles();
						
                            if (!stopSlideShows)
							{
								break;
							}
						}

						if (stopSlideShows)
						{
							t.StopSlideShow();
						}
					}
				}
			}
		}
	}
}
