using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using C1.Win.C1Tile.Localization;
using System;

namespace C1.Win.C1Tile
{
	/// <summary>
	/// Collection of <see cref="Group"/> objects.
	/// </summary>
	public class GroupCollection : Collection<Group>
	{
		private C1TileControl _owner;
		/// <summary>
		/// Initializes a new instance of the <see cref="GroupCollection"/> class.
		/// </summary>
		/// <param name="tileControl">The <see cref="C1TileControl"/> that owns the collection.</param>
		internal GroupCollection(C1TileControl tileControl)
		{
			_owner = tileControl;
		}

		/// <summary>
		/// Gets the <see cref="Group"/> object with the specified name.
		/// </summary>
		/// <param name="name">Name of the <see cref="Group"/>.</param>
		/// <returns>A <see cref="Group"/> or null if the object was not found.</returns>
		public Group this[string name]
		{
			get
			{
				// Returns the first group whose name matches; null or missing names give null.
				int index = this.IndexOf(name);
				if (index >= 0)
				{
					return this[index];
				}
				return null;
			}
		}

		/// <summary>
		/// Determines whether a <see cref="GroupCollection"/> contains a <see cref="Group"/> object with the specified name.
		/// </summary>
		/// <param name="name">Name of the <see cref="Group"/>.</param>
		/// <returns>true if a <see cref="Group"/> object has been found; otherwise, false.</returns>
		public bool Contains(string name)
		{
			if (name != null)
			{
				IList<Group> col = this.Items;
				for (int i = 0; i < col.Count; i++)
				{
					// Name matching is ordinal and case-sensitive.
					if (name.Equals(col[i].Name))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Searches for a <see cref="Group"/> object and returns the zero-based index of the first occurrence with the specified name.
		/// </summary>
		/// <param name="name">Name of the <see cref="Group"/>.</param>
		/// <returns>The zero-based index of the first occurrence of a <see cref="Group"/> object with the specified name if found; otherwise, -1.</returns>
		public int IndexOf(string name)
		{
			if (name != null)
			{
				IList<Group> col = this.Items;
				for (int i = 0; i < col.Count; i++)
				{
					if (name.Equals(col[i].Name))
					{
						return i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Removes the <see cref="Group"/> object with the specified name.
		/// </summary>
		/// <param name="name">Name of the <see cref="Group"/>.</param>
		/// <returns>True if the specified <see cref="Group"/> is successfully found and removed; otherwise, false.</returns>
		public bool Remove(string name)
		{
			int i = this.IndexOf(name);
			if (i < 0)
			{
				return false;
			}
			else
			{
				// Goes through RemoveItem so tile state is reset and layout updated as for index
				// removal.
				this.RemoveItem(i);
				return true;
			}
		}

		/// <summary>
		/// Removes all items from the <see cref="GroupCollection"/>.
		/// </summary>
		/// <param name="dispose">If true, removed elements will be disposed.</param>
		public void Clear(bool dispose)
		{
			if (dispose)
			{
				// Groups are copied out before clearing so ClearItems runs once and each group is
				// then detached and disposed.
				int sz = this.Count;
				if (sz > 0)
				{
					Group[] items = new Group[sz];
					this.Items.CopyTo(items, 0);
					base.Clear();
					for (int i = 0; i < sz; i++)
					{
						Group item = items[i];
						item.SetTileControl(null);
						item.Dispose();
					}
				}
			}
			else
			{
				if (this.Count > 0)
					base.Clear();
			}
		}

		internal void AddGroup(Group group)
		{
			// Calls the base insert directly, skipping the null check, checked-tile reset and
			// designer siting done by InsertItem.
			base.InsertItem(this.Count, group);
			group.SetTileControl(_owner);
		}

		internal void RemoveGroupAt(int index)
		{
			// Skips tile state reset and layout update done by RemoveItem.
			base.RemoveItem(index);
		}

		internal void SortGroups(Comparison<Group> comparison)
		{
			int sz = this.Count;
			if (sz > 1)
			{
				Group[] items = new Group[sz];
				this.Items.CopyTo(items, 0);
				// Array.Sort is not stable, so groups that compare equal may change order.
				Array.Sort<Group>(items, comparison);
				for (int i = 0; i < sz; i++)
				{
					// Base SetItem avoids the override, which would reset tile state and re-site
					// groups that are only being reordered.
					base.SetItem(i, items[i]);
				}
			}
		}

		#region Base members overrides
		private void SetUpGroup(Group group)
		{
			//if tilecontrol is not null, it must be the parent
			var tilecontrol = group.TileControl;
			// A group may belong to only one tile control; one owned by another control is
			// rejected.
			if (tilecontrol != null && tilecontrol != _owner)
				ColorTextConverter.ThrowC1ArgumentException("Group");
			group.SetTileControl(_owner);

			// At design time the group is added to the owner's container so it gets a site and is
			// serialized by the designer.
			if ((group.Site == null) && (this._owner.Site != null))
			{
				System.ComponentModel.IContainer container = this._owner.Site.Container;
				if (container != null)
				{
					container.Add(group, ColorTextConverter.GenerateSiteNameForContainer( container, group.StoredName));
				}
			}
			group.CheckupManagedElementsIfTileControl(true, true);
		}
		private void ResetTilesState(Group group, bool dispose)
		{
			// Hidden groups and hidden tiles are skipped and their checked state is left as is.
			if (!group.Visible) return;

			var tiles = group.Tiles;
			for (int i = 0; i < tiles.Count; i++)
			{
				var tile = tiles[i];
				if (!tile.Visible) continue;
				if (tile.Checked)
				{
					// Without dispose, one checked tile is enough to update the owner's checked
					// state, so the loop stops early.
					this._owner.MakeUncheckedNonChecked();
					if (!dispose)
						break;
				}
				if (dispose)
					tile.ResetState();
			}
		}

		/// <summary>
		/// Inserts an element into the <see cref="GroupCollection"/> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="group">The <see cref="Group"/> to insert. The value can be null.</param>
		protected override void InsertItem(int index, Group group)
		{
			if (group == null)
				throw new System.ArgumentNullException("group");

			// The incoming group's checked tiles are reconciled before it is inserted, so the
			// owner's checked state stays consistent.
			this.ResetTilesState(group, false);

			base.InsertItem(index, group);
			this.SetUpGroup(group);

		}
		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace.</param>
		/// <param name="group">The new value for the element at the specified index. The value can be null.</param>
		protected override void SetItem(int index, Group group)
		{
			if (group == null)
				throw new System.ArgumentNullException("group");
			Group oldgroup = this.Items[index];
			if (group != oldgroup)
			{
				this.ResetTilesState(group, false);
				// Only the outgoing group has its tiles reset; the incoming group keeps its tile
				// state.
				this.ResetTilesState(oldgroup, true);

				base.SetItem(index, group);
				this.SetUpGroup(group);
			}
		}

		/// <summary>
		/// Removes the group at the specified index of the <see cref="GroupCollection"/>.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			Group group = this.Items[index];

			this.ResetTilesState(group, true);

			base.RemoveItem(index);
			// Layout is updated after the removal so the removed group no longer takes space.
			this._owner.UpdateLayout(false, false);
		}
		/// <summary>
		/// Removes all elements from the <see cref="GroupCollection"/>.
		/// </summary>
		protected override void ClearItems()
		{
			// Running tasks are cancelled before clearing so none act on groups being removed.
			this._owner.CancelAnyTasks();
			this._owner.MakeUncheckedNonChecked();

			base.ClearItems();
			this._owner.UpdateLayout(false, false);
		}

		#endregion
	}
}
