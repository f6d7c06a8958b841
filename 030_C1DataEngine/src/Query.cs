/*
 * Executes one query step in a fixed order: take the input columns, build an optional range over
 * indexed columns, run the filters and AND their row sets, run calculated operations, run an
 * optional aggregation, then cut the remaining columns down to the range or filter. Column names
 * used by filters and operations are resolved to full names. _projections maps each of these names
 * to the same column reordered through the aggregation or range index. Aggregation replaces the
 * whole column list and skips the final cut.
 */
using System;
using System.Collections.Generic;

namespace C1.DataEngine
{
	internal class Query : BaseQuery
	{
		private Range _range;
		/// <summary>
		/// Row ids kept after all filters; null means no filter removed any row.
		/// </summary>
		private Column _filterOids;

		private QueryRange _queryRange;

		private List<Filter2> _filters;
		private List<BaseOperation> _operations;

		// projection name -> actual column
		private Dictionary<string, string> _projections = new Dictionary<string, string>();

		private Aggregation _aggregation;

		public Query(Table table)
			: base(table)
		{
		}

		public Query(BaseQuery previous)
			: base(previous)
		{
		}

		public Query(Table table, string name)
			: base(table, name)
		{
		}

		public Query(BaseQuery previous, string name)
			: base(previous, name)
		{
		}

		public override Column[] Execute()
		{
			// backup initial columns
			_columns = new List<Column>(base.Execute());
			CreateRange();

			ApplyFilters();
			ExecuteOperations();
			ExecuteAggregation();

			Fixup();

			return _columns.ToArray();
		}

		public QueryRange Range
		{
			get { return _queryRange; }
			set { _queryRange = value; }
		}

		public void AddFilter(Filter2 filter)
		{
			if (_filters == null)
				_filters = new List<Filter2>();
			_filters.Add(filter);
		}

		public void AddOperation(BaseOperation operation)
		{
			if (_operations == null)
				_operations = new List<BaseOperation>();
			_operations.Add(operation);
		}

		public Aggregation Aggregation
		{
			get { return _aggregation; }
			set { _aggregation = value; }
		}

		private void CreateRange()
		{
			if (_queryRange == null)
				return;

			Column col;
			if (_queryRange.Columns.Length == 1)
			{
				col = Metadata.Find(_queryRange.Columns[0], Previous);
				// The column's index must be executed before Range.GetRange reads it. A single
				// range column passes scalar bounds, while several columns pass the arrays.
				col.Index.Exec();
				_range = C1.DataEngine.Range.GetRange(col.Index, _queryRange.Start[0], _queryRange.End[0]);
				return;
			}

			Column[] cols = new Column[_queryRange.Columns.Length];
			for (int i = 0; i < _queryRange.Columns.Length; i++)
				cols[i] = Metadata.Find(_queryRange.Columns[i], Previous);

			var mc = new MultiColumn(cols);
			var index = mc.Index;
			index.Exec();
			_range = C1.DataEngine.Range.GetRange(index, _queryRange.Start, _queryRange.End);
		}

		private void ResolveColumns(IColumnNameContainer operation)
		{
			string[] colNames = operation == null || operation.ColumnNames == null ? new string[0] : operation.ColumnNames;
			for (int i = 0; i < colNames.Length; i++)
				colNames[i] = Metadata.Find(colNames[i], operation is Filter2 ? Previous : (BaseQuery)this).FullName;
			operation.ResultColumnName = ResolveColumn(operation.ResultColumnName, Name);
		}

		private string ResolveColumn(string columnName, string parent)
		{
			if (string.IsNullOrEmpty(columnName))
				return null;

			// A name without a table part gets the given query name as its table; an empty name
			// stays null.
			ColumnId id = new ColumnId(columnName);
			if (string.IsNullOrEmpty(id.Table))
				id = new ColumnId(id.Name, parent);

			return id.FullName;
		}

		// update _projections to accomodate coclusterings in index
		// normalize for unassigned results
		private void UpdateColumnNames()
		{
			string[] columnNames = new string[_columns.Count];
			for (int i = 0; i < _columns.Count; i++)
				columnNames[i] = _columns[i].FullName;
			UpdateProjections(columnNames);
		}

		private void UpdateColumnNames(IColumnNameContainer operation)
		{
			ResolveColumns(operation);
			if (operation.ColumnNames == null)
				return;

			UpdateProjections(operation.ColumnNames);

			for (int i = 0; i < operation.ColumnNames.Length; i++)
			{
				string name = operation.ColumnNames[i];
				if (_projections.ContainsKey(name))
					operation.ColumnNames[i] = _projections[name];
			}
		}

		private void UpdateProjections(string[] columnNames)
		{
			if (columnNames == null || columnNames.Length == 0)
				return;

			// update projections using aggregation first
			IIndex aggregationIndex = null;
			// The aggregation index is preferred over the range index; with neither, names are
			// left unmapped.
			if (_aggregation != null)
				aggregationIndex = _aggregation.GetIndex(this);

			// if no aggregation try range
			if (aggregationIndex == null && _range != null)
				aggregationIndex = (IIndex)_range.Index ?? _range.Index2;

			if (aggregationIndex == null)
				return;

			for (int i = 0; i < columnNames.Length; i++)
			{
				string columnName = columnNames[i];
				// Each name is projected once and reused on later calls.
				if (!_projections.ContainsKey(columnName))
				{
					Column original = Metadata.Find(columnName);
					Column newCol = aggregationIndex.GetProjection(original, null);
					_projections[columnName] = new ColumnId(newCol).FullName;
				}
			}
		}

		private void ApplyFilters()
		{
			if (_filters == null)
				return;

			long length = _columns[0].Count;
			foreach (Filter2 filter in _filters)
			{
				UpdateColumnNames(filter);
				filter.Exec(_range);
				// A filter whose row set is as long as the input keeps every row, so it is left
				// out of the combined result.
				if (filter.OidsColumn.Count != length)
					_filterOids = _filterOids == null ? filter.OidsColumn : filter.ApplyAnd(_filterOids);
			}
		}

		private void ExecuteOperations()
		{
			if (_operations == null)
				return;

			foreach (BaseOperation operation in _operations)
			{
				UpdateColumnNames(operation);
				Column result = operation.Exec(_range, _filterOids);
				_columns.Add(result);
				string name = new ColumnId(result).FullName;
				// With a range or aggregation present, the result maps to itself, so later name
				// mapping leaves it as it is instead of projecting it through the index.
				if (_range != null || HasAggregation)
					_projections[name] = name;
			}
		}

		private bool HasAggregation
		{
			get
			{
				return _aggregation != null && _aggregation.Operations != null && _aggregation.Operations.Length > 0;
			}
		}

		private void ExecuteAggregation()
		{
			if (_aggregation == null)
				return;

			var ops = _aggregation.Operations;
			for (int i = 0; i < ops.Length; i++)
				UpdateColumnNames(ops[i]);

			List<Column> aggResult = _aggregation.Execute(this, _range, _filterOids);
			if (aggResult == null)
				return;

			// Only the aggregate results remain, and each maps to itself for later lookups.
			_columns = aggResult;

			for (int i = 0; i < _columns.Count; i++)
			{
				string name = new ColumnId(_columns[i]).FullName;
				_projections[name] = name;
			}
		}

		// fixup columns
		private void Fixup()
		{
			if (HasAggregation)
				return;

			if (_range != null && _filterOids == null)
			{
				UpdateColumnNames();
				for (int i = 0; i < _columns.Count; i++)
				{
					// A column longer than the range still covers the whole input, so its
					// projected form is copied over just the range. For example, 1000 input rows
					// with a range of 50 give a 50-row column named under this query.
					if (_columns[i].Count > _range.Length)
					{
						string toName = new ColumnId(_columns[i]).FullName;
						Column fromColumn = Metadata.Find(_projections[toName], null);
						_columns[i] = new Copy(fromColumn.FullName, new ColumnId(_columns[i].Name, _name).FullName).Exec(_range, null);
					}
				}
			}

			if (_filterOids != null)
			{
				UpdateColumnNames();
				for (int i = 0; i < _columns.Count; i++)
				{
					string newName = new ColumnId(_columns[i].Name, _name).FullName;
					// Columns are first swapped for their projected form, then any column still
					// longer than the filtered row set is copied through the row ids.
					if (_projections.ContainsKey(_columns[i].FullName))
						_columns[i] = Metadata.Find(_projections[_columns[i].FullName], null);
					if (_columns[i].Count > _filterOids.Count)
						_columns[i] = new Copy(_columns[i].FullName, newName).Exec(null, _filterOids);
				}
			}
		}
	}
}
