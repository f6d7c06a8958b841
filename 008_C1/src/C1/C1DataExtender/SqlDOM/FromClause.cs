/*
 * Holds parts of a parsed SQL query, all derived from EomBase. A select clause keeps column
 * references, and a from clause keeps table sources and joins. Both clauses have helpers that
 * index their elements by display name. The indexers clear the caller's dictionary and refill it,
 * but stop and return false at the first duplicate name, leaving the dictionary partly filled. Key
 * matching there follows the comparer the dictionary was created with. FindTable instead searches
 * the tables linearly and ignores case.
 */
using System;
using System.Collections.Generic;

namespace C1.C1DataExtender.SqlDOM
{
	internal class SqlElementCollection<TSqlElement> : List<TSqlElement> where TSqlElement: EomBase
	{
	}

	internal class SelectClause<TColumnRef> : EomBase where TColumnRef: ExpressionBase
	{
		readonly SqlElementCollection<TColumnRef> _items = new SqlElementCollection<TColumnRef>();

		public SqlElementCollection<TColumnRef> Columns
		{
			get { return _items; }
		}

        public virtual void ClearColumns() { Columns.Clear(); }

		/// <summary>
		/// Only columns of kind NormalColumn are indexed; other kinds are skipped and can never
		/// cause a duplicate. For example, the normal columns "a", "b", "a" add "a" and "b", then
		/// return false at the second "a".
		/// </summary>
		internal bool IndexByAlias(Dictionary<string, TColumnRef> columnsDict)
		{
			columnsDict.Clear();
			foreach (TColumnRef columnRef in Columns)
			{
				if (columnRef.GetKind() == ColumnKind.NormalColumn)
				{
					string columnName = columnRef.GetDisplayName();
					if (columnsDict.ContainsKey(columnName))
						return false;		// duplicate
					else
						columnsDict.Add(columnName, columnRef);
				}
			}
			return true;
		}
	}

	internal class FromClause<TTableRef,TJoinRef> : EomBase where TTableRef: ITableSource where TJoinRef: RelationBase
	{
		readonly SqlElementCollection<TTableRef> _tables = new SqlElementCollection<TTableRef>();
		readonly SqlElementCollection<TJoinRef> _joins = new SqlElementCollection<TJoinRef>();

		public SqlElementCollection<TTableRef> Tables
		{ get { return _tables; } }
		public SqlElementCollection<TJoinRef> Joins
		{ get { return _joins; } }

        public virtual void ClearTablesAndJoins()
        {
            Tables.Clear();
            Joins.Clear();
        }

		/// <summary>
		/// Every table is indexed, with no filtering by kind; the first repeated display name makes
		/// the method return false.
		/// </summary>
		internal bool IndexTablesByName(Dictionary<string,TTableRef> tablesDict)
		{
			tablesDict.Clear();
			foreach (TTableRef tableRef in Tables)
			{
				string tableName = tableRef.GetDisplayName();
				if (tablesDict.ContainsKey(tableName))
					return false;		// duplicate table
				else
					tablesDict.Add(tableName, tableRef);
			}
			return true;
		}

		/// <summary>
		/// The first table whose display name matches, ignoring case, wins. If no table matches,
		/// default(TTableRef) is returned, which is null for reference types.
		/// </summary>
		internal TTableRef FindTable(string tableName)
		{
			foreach(TTableRef tableObj in Tables)
				if (String.Compare(tableObj.GetDisplayName(), tableName, true)==0)
					return tableObj;
			return default(TTableRef);
		}
	}
	
}
