/*
 * Computes grouped aggregates for a query. The group-by names are resolved against the query's
 * input, and an index over those columns is built, grouped once and cached. Each added
 * GroupOperation is then run over that index. When a filter column is given, the index values are
 * copied through that filter into a temporary grouped index, which the operations use for that run
 * only. Every operation holds the same group-by array, so resolving the names in place updates all
 * of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.DataEngine
{
	internal class Aggregation
	{
		private IIndex _index;
		private string[] _groupBy;
		private List<GroupOperation> _operations;

		public Aggregation(params string[] groupBy)
		{
			_groupBy = groupBy;
		}

		public void AddOperation(GroupOperation operation)
		{
			operation.GroupBy = _groupBy;

			if (_operations == null)
				_operations = new List<GroupOperation>();
			_operations.Add(operation);
		}

		public List<Column> Execute(BaseQuery query, Range range = null, Column filter = null)
		{
			// With no operations added the result is null, which Query treats as leaving its
			// columns unchanged.
			if (_operations == null)
				return null;
			List<Column> resultColumns = new List<Column>();

			if (filter != null && GetIndex(query) != null)
			{
				IIndex index = GetIndex(query);
				IIndex filteredIndex = null;

				BaseIndex baseIndex = index as BaseIndex;
				if (baseIndex != null)
				{
					// Each copy gets a fresh GUID name under the query, so each run writes to
					// distinct column names.
					string name = new ColumnId(Guid.NewGuid().ToString(), query.Name).FullName;
					Column col = new Copy(baseIndex.Values.FullName, name).Exec(null, filter);
					filteredIndex = new BaseIndex(string.Empty, col, filter);
				}
				else
				{
					// Any index that is not a BaseIndex is cast to BaseIndex2, and its value
					// columns are copied one by one through the filter.
					BaseIndex2 baseIndex2 = (BaseIndex2)index;
					Column[] cols = new Column[baseIndex2.Values.Columns.Length];
					for (int i = 0; i < cols.Length; i++)
					{
						string name = new ColumnId(Guid.NewGuid().ToString(), query.Name).FullName;
						cols[i] = new Copy(baseIndex2.Values.Columns[i].FullName, name).Exec(null, filter);
					}
					filteredIndex = new BaseIndex2(null, new MultiColumn(cols), filter);
				}

				filteredIndex.Exec();
				filteredIndex.CreateGrouping();

				foreach (GroupOperation operation in _operations)
					operation.Index = filteredIndex;
			}
			foreach (GroupOperation operation in _operations)
				resultColumns.Add(operation.Exec(range, filter));
			// The filtered index is for this run only: the group-by names make the next run
			// group by the whole columns again.
			if (filter != null && _index != null)
				foreach (GroupOperation operation in _operations)
					operation.GroupBy = _groupBy;

			return resultColumns;
		}

		// resolve columns using Previous
		private void ResolveGroupByNames(BaseQuery query)
		{
			for (int i = 0; i < _groupBy.Length; i++)
				_groupBy[i] = Metadata.Find(_groupBy[i], query.Previous).FullName;
		}

		public GroupOperation[] Operations
		{
			get
			{
				if (_operations == null)
					return new GroupOperation[0];
				return _operations.ToArray();
			}
		}

		// query is needed to resolve group by names
		public IIndex GetIndex(BaseQuery query)
		{
			if (_index != null)
				return _index;
			if (_groupBy == null || _groupBy.Length == 0)
				return null;
			// This runs only before the index is cached; later calls return the cached index
			// whatever query is passed.
			ResolveGroupByNames(query);
			if (_groupBy.Length == 1)
			{
				_index = Metadata.Find(_groupBy[0]).Index;
			}
			else
			{
				Column[] columns = new Column[_groupBy.Length];
				for (int i = 0; i < _groupBy.Length; i++)
					columns[i] = Metadata.Find(_groupBy[i]);
				_index = new MultiColumn(columns).Index;
			}

			_index.Exec();
			_index.CreateGrouping();

			return _index;
		}
	}
}
