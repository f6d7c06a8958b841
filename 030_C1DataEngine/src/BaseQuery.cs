/*
 * Models one step in a chain of queries. Each query pulls its input columns from the previous step
 * when executed and keeps a selection of them that callers can add to or remove from by name. A
 * query built on a table gets an implicit root step named after the table, which holds the table's
 * columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.DataEngine
{
	internal class BaseQuery
	{
		internal string _name;
		private BaseQuery _previous;
		internal List<Column> _columns;

		public BaseQuery(Table table)
			: this(table, null)
		{
		}

		public BaseQuery(BaseQuery previous)
			: this(previous, null)
		{
		}

		internal List<Column> _initialColumns = new List<Column>();

		public BaseQuery(Table table, string name)
		{
			BaseQuery parent = null;
			// The root step has no previous query, so its Execute just returns the table columns.
			BaseQuery previous = new BaseQuery(parent, table.Name);
			previous._initialColumns.AddRange(table.Columns);
			_previous = previous;
			_name = string.IsNullOrEmpty(name) ? Guid.NewGuid().ToString() : name;
			_initialColumns.AddRange(table.Columns);
		}

		public BaseQuery(BaseQuery previous, string name)
		{
			_name = string.IsNullOrEmpty(name) ? Guid.NewGuid().ToString() : name;
			this._previous = previous;
		}

		public string Name
		{
			get { return _name; }
		}

		public BaseQuery Previous
		{
			get { return _previous; }
		}

		public virtual Column[] Execute()
		{
			if (_previous != null)
				_initialColumns = new List<Column>(_previous.Execute());

			if (_columns == null)
			{
				_columns = new List<Column>();
				_columns.AddRange(_initialColumns);
			}

			return _columns.ToArray();
		}

		public void AddColumns(params string[] columns)
		{
			foreach (string name in columns)
			{
				// Only input columns can be added, and duplicates are skipped. For a query chained
				// to another one, the input stays empty until Execute or RemoveColumns loads it,
				// so names given before that match nothing.
				Column column = GetColumn(_initialColumns, name);
				if (column != null)
				{
					if (_columns == null)
						_columns = new List<Column>();
					if (!_columns.Contains(column))
						_columns.Add(column);
				}
			}
		}

		public void RemoveColumns(params string[] columns)
		{
			if (_columns == null)
			{
				if (_previous != null && _initialColumns.Count == 0) _initialColumns = new List<Column>(_previous.Execute());
				_columns = new List<Column>();
				_columns.AddRange(_initialColumns);
				return;
			}

			foreach (string name in columns)
			{
				Column column = GetColumn(_columns, name);
				if (column != null)
					_columns.Remove(column);
			}
		}

		public Column GetColumn(string name)
		{
			if (_columns != null)
				return GetColumn(_columns, name);
			return GetColumn(_initialColumns, name);
		}

		private static Column GetColumn(List<Column> columns, string name)
		{
			// A dotted name such as "Orders.Id" must match both table and column name; a bare "Id"
			// returns the first column with that name from any table.
			string[] split = name.Split('.');
			string table = split.Length > 1 ? split[0] : null;
			string colName = split.Length > 1 ? split[1] : split[0];

			foreach (Column column in columns)
			{
				if (!string.IsNullOrEmpty(table))
				{
					if (column.Table != null && column.Table == table && column.Name == colName)
						return column;
				}
				else
				{
					if (column.Name == colName)
						return column;
				}
			}

			return null;
		}
	}
}
