/*
 * Holds DataTables under alias keys, added only through internal AddTable, and reads them back by
 * position or alias; the same table may sit under several aliases.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace C1.C1DataExtender
{
	public class BaseTableCollection : ImmutableKeyedCollectionBase
	{
		internal BaseTableCollection() : base()
		{
		}

		public DataTable this[int index]
		{
			get{return (DataTable)List[index];}
		}
		public DataTable this[string tableAlias]
		{
			get{return (DataTable)List[tableAlias];}
		}
		public string GetTableAlias(int index)
		{
			return List.GetKeyAt(index);
		}
		public int[] GetTableIndexes(DataTable baseTable)
		{
			// Matching is by reference, so equal but distinct tables are not matched; no match
			// yields an empty array.
			List<int> indexes = new List<int>();
			for(int i = 0 ; i < this.Count ; i++)
			{
				if(this[i] == baseTable)
					indexes.Add(i);
			}
			int[] result = new int[indexes.Count];
			indexes.CopyTo(result);
			return result;
		}

		internal void AddTable(string key, DataTable baseTable)
		{
			base.List.Add(baseTable, key);
		}
	}
}
