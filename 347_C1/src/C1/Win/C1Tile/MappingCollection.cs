/*
 * Holds the property mappings of one C1TileControl, with lookup and removal by TileProperty and an
 * ownership check on each insert or replace. A TileProperty of zero never matches, so lookups for
 * it return null, -1 or false. When several mappings share a TileProperty, the indexer, IndexOf
 * and Remove act on the first one.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using C1.Win.C1Tile.Localization.Strings;
using System.Collections.ObjectModel;

namespace C1.Win.C1Tile
{
	public class MappingCollection : System.Collections.ObjectModel.Collection<PropertyMapping>
	{
		private C1TileControl _owner;
		internal MappingCollection(C1TileControl owner)
		{
			_owner = owner;
		}

		public PropertyMapping this[TileProperty tileProperty]
		{
			get
			{
				int index = IndexOf(tileProperty);
				return (index < 0) ? null : this[index];
			}
		}

		public bool Contains(TileProperty tileProperty)
		{
			if (tileProperty != 0)
			{
				IList<PropertyMapping> items = base.Items;
				for (int i = 0; i < items.Count; i++) 
				{
					if (tileProperty == items[i].TileProperty)
					{
						return true;
					}
				}
			}
			return false;
		}

		public int IndexOf(TileProperty tileProperty)
		{
			if (tileProperty != 0)
			{
				IList<PropertyMapping> items = base.Items;
				for (int i = 0; i < items.Count; i++)
				{
					if (tileProperty == items[i].TileProperty)
					{
						return i;
					}
				}
			}
			return -1;
		}

		public bool Remove(TileProperty tileProperty)
		{
			int index = IndexOf(tileProperty);
			if (index < 0)
			{
				return false;
			}
			RemoveItem(index);
			return true;
		}

		/// <summary>
		/// Null is rejected; a mapping owned by another control raises the multiple-ownership
		/// error, while one owned by this control or by none is accepted and then owned by it.
		/// </summary>
		protected override void InsertItem(int index, PropertyMapping pm)
		{
			if (pm == null)
			{
				throw new ArgumentNullException("pm");
			}
			base.InsertItem(index, pm);
			SetOwner(pm);
		}

		protected override void SetItem(int index, PropertyMapping pm)
		{
			if (pm == null)
			{
				throw new ArgumentNullException("pm");
			}
			base.SetItem(index, pm);
			SetOwner(pm);
		}
		
		void SetOwner(PropertyMapping pm)
		{
			C1TileControl owner = pm.TileControl;
			if (owner != null && owner != _owner)
			{
				TileHelpers.RaiseMultipleOwnershipException("PropertyMapping");
			}
			pm.SetTileControl(_owner);
		}
	}
}
