/*
 * Holds one rowset's fields in order. Each field added is attached to the owner at its position.
 * Fields can be found by name, ignoring case. Bulk calls pass through to every field, and the
 * relation search picks out the RelationField entries that match a given inner field and,
 * optionally, a RowLink.
 */
using System;
using System.Collections;
using System.Globalization;

#region CDS
namespace C1.Data
{
	internal class RecordCollection : CollectionBase
	{
		internal RecordCollection(RowsetBase owner)
		{
			_owner = owner;
		}

		internal RowsetField this[int index]
		{
			get { return (RowsetField)this.List[index]; }
		}

		internal RowsetField this[string name]
		{
			// An unknown name gives index -1, so the list indexer throws rather than returning
			// null.
			get { return (RowsetField)this.List[IndexOfName(name)]; }
		}

		internal int IndexOfName(string name)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (String.Compare(this[i].FieldName(), name, true, CultureInfo.InvariantCulture) == 0)
				{
					return i;
				}
			}
			return -1;
		}

		internal void Add(RowsetField field)
		{
			List.Add(field);
			// Attach receives the position the field has just taken, for example 0 for the first
			// field added.
			field.Attach(_owner, List.Count - 1);
		}

		internal void FlushItems()
		{
			foreach (RowsetField item in this)
			{
				item.CreateRules();
			}
		}

		internal void RefreshItems()
		{
			foreach (RowsetField item in this)
			{
				item.DisposeRules();
			}
		}

		internal void SetRowNumbers(int row)
		{
			foreach (RowsetField item in this)
			{
				item.OnRowDeleting(row);
			}
		}

		internal RelationField FindRelation(RowsetField field, RowLink link)
		{
			RelationField rc;
			foreach (RowsetField item in this)
			{
				rc = item as RelationField;
				if (rc != null && rc.InnerField() == field && (link == null || rc.RowLink() == link)) return rc;
			}
			return null;
		}

		internal RelationField[] FindRelations(RowsetField[] fields, RowLink link)
		{
			// Returns null, not an empty array, when the input is empty or nothing matches.
			// Otherwise the matches keep input order, misses are dropped and the array is trimmed
			// to their count.
			if (fields == null || fields.Length == 0) return null;
			RelationField[] rca = new RelationField[fields.Length];
			int ac = 0;
			for (int i = 0; i < fields.Length; i++)
			{
				RelationField rc = FindRelation(fields[i], link);
				if (rc != null) rca[ac++] = rc;
			}
			if (ac == 0) return null;
			if (ac < fields.Length)
			{
				RelationField[] rca2 = new RelationField[ac];
				Array.Copy(rca, rca2, ac);
				rca = rca2;
			}
			return rca;
		}

		private RowsetBase _owner;
	}
}
#endregion
