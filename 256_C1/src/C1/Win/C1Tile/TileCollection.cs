namespace C1.Win.C1Tile
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	/// <summary>
	/// Represents a collection of <see cref="Tile"/> objects assigned to a <see cref="Group"/>.
	/// </summary>
	public class TileCollection : Collection<Tile>
	{
		private Group _owner;

		internal TileCollection(Group owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Gets a <see cref="Tile"/> in this collection with the specified name.
		/// </summary>
		/// <param name="name">A key of the <see cref="Tile"/> to locate. Case-sensitive equality.</param>
		/// <returns>A <see cref="Tile"/> in this collection with the specified key.</returns>
		public Tile this[string name]
		{
			get
			{
				int index = IndexOf(name);
				if (index >= 0)
				{
					return this[index];
				}
				return null;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this collection contains a <see cref="Tile"/> 
		/// with the specified key.
		/// </summary>
		/// <param name="name">A key of the <see cref="Tile"/> to locate. Case-sensitive equality.</param>
		/// <returns>true if any <see cref="Tile"/> in the collection has the specified key; otherwise, false.</returns>
		public bool Contains(string name)
		{
			if (name != null)
			{
				IList<Tile> items = Items;
				for (int n = 0; n < items.Count; n++)
				{
					if (name.Equals(items[n].Name))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the index of a <see cref="Tile"/> in this collection having the specific name. 
		/// </summary>
		/// <param name="name">An object to locate in the collection.</param>
		/// <returns>The index of the <see cref="Tile"/> object with the specific name 
		/// if it is found within the collection; otherwise, -1.</returns>
		public int IndexOf(string name)
		{
			if (name != null)
			{
				IList<Tile> items = Items;
				for (int n = 0; n < items.Count; n++)
				{
					if (name.Equals(items[n].Name))
					{
						return n;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Remove a tile with the specified name.
		/// </summary>
		/// <param name="name">A key of the <see cref="Tile"/> to find. Case-sensitive equality.</param>
		/// <returns>True if the tile has been removed successfully or false
		/// if the tile has not been found in the collection.</returns>
		public bool Remove(string name)
		{
			int index = IndexOf(name);
			if (index < 0)
			{
				return false;
			}
			RemoveItem(index);
			return true;
		}

		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		/// <param name="dispose">true to call <see cref="Tile.Dispose()"/> for all the removed tiles;
		/// otherwise false.</param>
		public void Clear(bool dispose)
		{
			if (dispose)
			{
				int count = Count;
				if (count > 0)
				{
					// The tiles are copied before base.Clear(), which routes through ClearItems
					// and detaches each tile, and then every copy is disposed.
					Tile[] tiles = new Tile[count];
					Items.CopyTo(tiles, 0);
					base.Clear();

					for (int n = 0; n < count; n++)
					{
						tiles[n].Dispose();
					}
				}
			}
			else if (Count > 0)
			{
				base.Clear();
			}
		}

		/// <summary>
		/// Appends the tile without the checks in InsertItem: there is no null or already-added
		/// check, no designer registration and no size notification.
		/// </summary>
		internal void AddTile(Tile tile)
		{
			base.InsertItem(Count, tile);
			tile.SetOwnerGroup(_owner);
		}

		/// <summary>
		/// Calls base.ClearItems directly, bypassing the override, so tiles keep their owner group
		/// and no refresh happens.
		/// </summary>
		internal void ClearWithoutNotify()
		{
			base.ClearItems();
		}

		/// <summary>
		/// Sorts a copy and writes it back through base.SetItem, skipping the ownership checks in
		/// the override. With 0 or 1 tiles nothing is done.
		/// </summary>
		internal void SortTiles(Comparison<Tile> comparison)
		{
			int count = Count;
			if (count > 1)
			{
				Tile[] temp = new Tile[count];
				Items.CopyTo(temp, 0);
				Array.Sort<Tile>(temp, comparison);
				for (int n = 0; n < count; n++)
				{
					base.SetItem(n, temp[n]);
				}
			}
		}

		protected override void InsertItem(int index, Tile tile)
		{
			if (tile == null)
			{
				throw new ArgumentNullException("tile");
			}

			if (tile.Group != null)
			{
				TileHelpers.ThrowAlreadyAdded("Tile");
			}

			// The tile is unassigned before insertion, so a checked tile becomes unselected in the
			// control. Nothing is repositioned here.
			UnassignFromCurrentOwner(tile, false);

			base.InsertItem(index, tile);
			AssignToNewOwner(tile);
		}

		protected override void SetItem(int index, Tile tile)
		{
			if (tile == null)
			{
				throw new ArgumentNullException("tile");
			}

			// Assigning the same tile to its own slot does nothing, so its ownership is not reset.
			Tile originalTile = Items[index];
			if (!ReferenceEquals(tile, originalTile))
			{
				if (tile.Group != null)
				{
					TileHelpers.ThrowAlreadyAdded("Tile");
				}

				UnassignFromCurrentOwner(tile, false);

				UnassignFromCurrentOwner(originalTile, true);

				base.SetItem(index, tile);
				// The replaced tile loses its group only after the slot is overwritten.
				originalTile.SetOwnerGroup(null);

				AssignToNewOwner(tile);
			}
		}

		protected override void RemoveItem(int index)
		{
			Tile tile = Items[index];

			// Unselecting and stopping the slide show come before removal, while the tile still
			// reaches the control through its group.
			UnassignFromCurrentOwner(tile, true);

			base.RemoveItem(index);
			tile.SetOwnerGroup(null);

			// The group is refreshed after every single removal.
			_owner.Refresh(true, false);
		}

		protected override void ClearItems()
		{
			int count = Items.Count;
			if (count > 0)
			{
				Tile[] tiles = new Tile[count];
				Items.CopyTo(tiles, 0);

				// Unassign only matters when the group is visible, because
				// UnassignFromCurrentOwner checks the group's visibility too.
				if (_owner.Visible)
				{
					for (int n = 0; n < count; n++)
					{
						UnassignFromCurrentOwner(tiles[n], true);
					}
				}

				base.ClearItems();

				for (int n = 0; n < count; n++)
				{
					tiles[n].SetOwnerGroup(null);
				}

				_owner.Refresh(true, false);
			}
		}

		/// <summary>
		/// Links the tile to this group and, at design time, sites it in the group's container.
		/// </summary>
		private void AssignToNewOwner(Tile tile)
		{
			tile.SetOwnerGroup(_owner);

			if (tile.Site == null && _owner.Site != null)
			{
				System.ComponentModel.IContainer container = _owner.Site.Container;
				if (container != null)
				{
					container.Add(tile, TileHelpers.MakeUniqueName(container, tile.RawName));
				}
			}

			// Lets the tile recompute its layout for its new group.
			tile.OnSizeChanged();
		}

		/// <summary>
		/// Acts only when both the tile and the group are visible and the group belongs to a
		/// control. A checked tile clears the control's selection; reposition also stops its slide
		/// show.
		/// </summary>
		private void UnassignFromCurrentOwner(Tile tile, bool reposition)
		{
			if (tile.Visible && _owner.Visible)
			{
				C1TileControl owner = _owner.TileControl;
				if (owner != null)
				{
					if (tile.Checked)
					{
						owner.UnselectTile();
					}

					if (reposition)
					{
						tile.StopSlideShow();
					}
				}
			}
		}
	}
}
