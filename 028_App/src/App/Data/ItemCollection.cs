/*
 * Keeps a rowset's field items in order and attaches each one to the owning rowset with its
 * position when it is added. Rule creation, rule refresh and a value are passed to every item in
 * list order. Name lookups ignore case under the invariant culture and return the first match.
 * FindLink and FindLinks search the RelatedField items for ones that wrap a given field,
 * optionally limited to one row binding.
 */
using System;
using System.Collections;

namespace C1.Data
{
	internal class ItemCollection: CollectionBase
	{
		private RowsetBase rowset;

		[System.Runtime.CompilerServices.SpecialName]
		internal EntityItem GetItem(int index)
		{
			return (EntityItem) List[index];
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal EntityItem GetItemByName(string name)
		{
			// An unknown name makes IndexOfName return -1, which the list indexer rejects with an
			// exception.
			return (EntityItem) List[IndexOfName(name)];
		}

		internal int IndexOfName(string name)
		{
			for (int iIndex = 0; iIndex < Count; iIndex++)
			{
				if (string.Compare(GetItem(iIndex).GetName(), name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					return iIndex;
				}
			}

			return -1;
		}

		internal void AddItem(EntityItem item)
		{
			List.Add(item);
			// The position given to the item is its index right after the append, that is Count -
			// 1.
			item.Attach(rowset, List.Count - 1);
		}

		/// <summary>
		/// Each item builds its field's calculations and constraints (026's RecordCollection.FlushItems).
		/// </summary>
		internal void CreateRules()
		{
			foreach (EntityItem item in this)
			{
				item.CreateRules();
			}
		}

		/// <summary>
		/// Each item recalculates and readies its field's rules (026's RecordCollection.RefreshItems).
		/// </summary>
		internal void RefreshAll()
		{
			foreach (EntityItem item in this)
			{
				item.ApplyRules();
			}
		}

		internal void NotifyAll(int value)
		{
			foreach (EntityItem item in this)
			{
				item.a(value);
			}
		}

		internal RelatedField FindLink(EntityItem field, RowBinding binding)
		{
			foreach (EntityItem item in this)
			{
				if (item is RelatedField)
				{
					RelatedField relation = (RelatedField) item;
					if (relation.FieldAccessor() == field)
					{
						// A null binding accepts the first RelatedField for the field, whatever
						// its binding.
						if (binding == null || relation.RowBinding() == binding)
						{
							return relation;
						}
					}
				}
			}

			return null;
		}

		internal RelatedField[] FindLinks(EntityItem[] fields, RowBinding binding)
		{
			if (fields == null || fields.Length == 0)
			{
				return null;
			}

			// Positions stay aligned with the fields array: a field with no match leaves null at
			// its index, and if no field matches at all the method returns null instead of an
			// array.
			RelatedField[] inverseRelations = new RelatedField[fields.Length];
			int nCount = 0;
			for (int iIndex = 0; iIndex < fields.Length; iIndex++)
			{
				var relation = FindLink(fields[iIndex], binding);

				if (relation != null)
				{
					nCount++;
				}

				inverseRelations[iIndex] = relation;
			}

			if (nCount == 0)
			{
				return null;
			}

			if (inverseRelations.Length < fields.Length)
			{
				RelatedField[] resizedRelations = new RelatedField[inverseRelations.Length];
				System.Array.Copy(resizedRelations, inverseRelations, inverseRelations.Length);
				inverseRelations = resizedRelations;
			}

			return inverseRelations;
		}

		internal ItemCollection(RowsetBase owner)
		{
			rowset = owner;
		}
	}
}
