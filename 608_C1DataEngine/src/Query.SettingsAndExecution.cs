/*
 * Builds a query from its settings and later turns it into an executable QueryImpl. ParseProperty
 * takes each setting in turn: "_base" marks where the base table's columns go, "_filter" and
 * "_range" become Conditions, and any other Column is attached as a derived column. ParseSettings
 * then expands "*", decides whether the query aggregates, turns plain copied columns into First
 * operations with grouping keys, and picks the output columns. Derived columns, filters and ranges
 * all fix or check one shared _baseTable, so they must come from the same table. Activate runs
 * afterwards: it activates the base table first, then attaches columns, operations, aggregation,
 * filters and range, and ExecuteInternal runs the result.
 */
using System;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;

using System.Data.Common;
using System.Runtime.Serialization;

namespace C1.DataEngine
{
	/// <summary>
	/// Represents a query object, used to select and modify data.
	/// </summary>
	[DataContract]
	public partial class Query : Table
	{
		/// <summary>
		/// Once the base table is resolved its live name is returned; before that, for instance
		/// right after deserialization, the stored name is used so Init(Workspace) can look the
		/// table up.
		/// </summary>
		[DataMember]
		internal string BaseTableName { get { return _baseTable != null? _baseTable.Name: _baseTableName; } private set { _baseTableName = value; }}

		internal virtual BaseQueryImpl BaseQueryImpl
		{
			get
			{
				return QueryImpl;
			}
		}

		internal Query() : this("")
		{
		}

		#region Query construction / Workspace restore

		internal override void Init(object settings)
		{
			base.Init(settings);
		}

		internal override void Init(Workspace ws)
		{
			base.Init(ws);
			_baseTable = ws.AllTables[BaseTableName];

			// The object cast makes this a plain reference comparison, so no == operator defined
			// for these types is used.
			if ((object)_group != null) // Group serialized with query
			{
				_group.Init(ws);
				_groupBy = _group.ColumnNames;
			}

			if (_filter != null)
				_filter.Init(_baseTable);
			if (_range != null)
			{
				_range.Init(_baseTable);
				// The range columns must be bound to the base table before ParseRange rebuilds
				// _parsedRange from them.
				ParseRange();
			}
		}

		#endregion

		#region Parsing

		protected override void ParseSettings(object settings)
		{
			base.ParseSettings(settings);

			// "*" expands only when the base table is known and has output columns.
			if (_base == "*" && _baseTable != null && _baseTable.OutputColumns != null)
			{
				AddBaseTableColumns();
				_hasBaseColumns = true;
			}

			_hasAggregation = HasAggregation();

			// _hasAggregation is computed before CreateGrouping adds First operations, so with no
			// aggregate it stays false and FillOutput still keeps every column.
			if (_hasAggregation || !_hasBaseColumns)
				CreateGrouping();

			if (!_hasAggregation && _filter == null && _range == null)
				SetSourceAsVirtual();

			FillOutput();
		}

		protected override void ParseProperty(string name, object value)
		{
			if (name == "_base")
			{
				_base = value as string;
				// Recording the column count here puts the "*" columns where "_base" appeared;
				// with settings a, _base, b the index is 1.
				_baseIndex = this.Columns.Count;
				return;
			}

			if (name == "_filter" || name == "_range")
			{
				if (value == null)
					return;

				ColumnCondition col = value as ColumnCondition;
				Condition cond = value as Condition;

				// A single column condition is wrapped in a Condition; any other value type
				// throws.
				if (cond == null && col != null)
					cond = new Condition(col);

				if (cond == null)
					throw new Exception();

				if (name == "_filter")
				{
					_filter = cond;
					ParseFilter();
				}
				else
				{
					_range = cond;
					ParseRange();
				}
				return;
			}

			Column c = value as Column;
			if ((object)c != null)
			{
				// A column owned by another table is wrapped in a ColumnCopy owned by this query.
				if (c.Table != null && c.Table != this)
					c = new ColumnCopy(this, name, c);

				ParseDerived(name, c as ColumnDerived);
				return;
			}

			throw new NotSupportedException();
		}

		private void ParseDerived(string name, Column col, int index = -1)
		{
			var c = col as ColumnDerived;

			if ((object)c != null)
			{
				// A column with no base table adopts this query; otherwise the first base table
				// seen is kept and any different one throws.
				if (c.BaseTable == null)
					c.BaseTable = this;
				else
				{
					if (_baseTable == null)
						_baseTable = c.BaseTable;
					if (_baseTable != c.BaseTable)
						throw new Exception();
				}

				c.AttachTo(this, name);

				if (index == -1)
					this.Columns.Add(c);
				else
					this.Columns.Insert(index, c);

				// Argument names are resolved only after the column is attached and added.
				if (col is ColumnOp)
					((ColumnOp)col).ResolveArgNames(this);
				return;
			}

			throw new NotSupportedException();
		}

		private void AddBaseTableColumns()
		{
			int index = _baseIndex;
			foreach (var col in _baseTable.OutputColumns)
				this.Columns.Insert(index++, new ColumnCopy(this, col.Name, col));
		}

		private bool HasAggregation()
		{
			foreach (var col in this.Columns)
			{
				ColumnOp op = col as ColumnOp;
				if ((object)op != null && Op.isGroupOperation(op))
					return true;
			}
			return false;
		}

		private void CreateGrouping()
		{
			// The walk goes backwards because each step inserts at i and removes the copy, which
			// leaves lower indices unchanged. Inserting keys at position 0 keeps column order:
			// copies A at 0 and B at 2 give a group of A then B.
			int i = this.Columns.Count - 1;
			while (i >= 0)
			{
				var c = this.Columns[i] as ColumnCopy;
				if ((object)c == null)
				{
					i--;
					continue;
				}

				Column bc = c.BaseColumn;
				ColumnOp op = Op.First(bc);
				ParseDerived(c.Name, op, i);

				if ((object)_group == null)
					_group = new Columns();

				_group.Insert(0, bc);
				this.Columns.Remove(c);
				i--;
			}

			if ((object)_group != null)
				_groupBy = _group.ColumnNames;
		}

		private void SetSourceAsVirtual()
		{
			foreach (var col in this.Columns)
			{
				if (col is ColumnCopy)
					col.IsVirtual = true;
			}
		}

		private void FillOutput()
		{
			OutputColumns = new List<Column>();
			foreach (var col in this.Columns)
			{
				ColumnOp op = col as ColumnOp;
				// With aggregation only aggregate columns are output; the First columns made by
				// CreateGrouping count as aggregates, so grouping keys appear in the output.
				if (!_hasAggregation || ((object)op != null && Op.isGroupOperation(op)))
					OutputColumns.Add(col);
			}
		}

		private void ParseRange()
		{
			List<string> names = new List<string>();
			List<object> start = new List<object>();
			List<object> end = new List<object>();
			
			foreach (var cond in _range.ColConditions)
			{
				Column c = cond.Column;
				if (_baseTable == null)
					_baseTable = c.Table;
				if (_baseTable != c.Table)
					throw new Exception();

				int conds = cond.Values.Values.Count;
				if (conds == 0)
					throw new Exception("Internal error: empty condition");
				if (conds > 2)
					throw new Exception("Range cannot contain more than two conditions per column");

				// One comparison gives a start and an end bound, where null marks an open end; Eq
				// gives equal bounds.
				if (conds == 1)
				{
					names.Add(c.FullOriginalName);

					var code = cond.Values.Values[0].CondCode;
					// A null comparison value becomes DBNull, so it differs from the null used for
					// an open bound.
					object value = cond.Values.Values[0].Val ?? DBNull.Value;

					switch (code)
					{
						case ConditionCode.Eq:
							start.Add(value);
							end.Add(value);
							break;
						case ConditionCode.Gte:
							start.Add(value);
							end.Add(null);
							break;
						case ConditionCode.Lte:
							start.Add(null);
							end.Add(value);
							break;
						case ConditionCode.Ytd:
						case ConditionCode.Mtd:
						case ConditionCode.Qtd:
						case ConditionCode.Wtd:
							if (c.Type != typeof(DateTime))
								throw new Exception("Function applies to DateTime columns only");
							// A missing value means the period runs up to the current moment.
							if (value is DBNull)
								value = DateTime.Now;
							if (value is DateTime)
							{
								DateTime d = (DateTime)value;
								int fiscYear = c.Table.Workspace.FiscalYearFirstMonth;
								// The fiscal year starts in the previous calendar year when the
								// month falls before the first fiscal month; with first month 4
								// and month 2, the start is month 4, day 1 of the year before.
								int y = d.Month < fiscYear ? d.Year - 1 : d.Year;
								switch (code)
								{
									case ConditionCode.Ytd:
										start.Add(new DateTime(y, fiscYear, 1));
										break;										
									case ConditionCode.Mtd:
										start.Add(new DateTime(d.Year, d.Month, 1));
										break;
									case ConditionCode.Qtd:
										// This goes back to the first month of the fiscal quarter:
										// with first month 4 and month 8, (8-4) mod 3 is 1, so the
										// start is month 7, day 1.
										d = d.AddMonths(-Utils.Mod(d.Month - fiscYear, 3));
										start.Add(new DateTime(d.Year, d.Month, 1));
										break;
									case ConditionCode.Wtd:
										// Sunday is day 0, so weeks start on Sunday at midnight.
										start.Add(d.Date.AddDays(-(int)d.DayOfWeek));
										break;
								}
								// The end bound is the given date itself, or now.
								end.Add(value);
								break;
							}
							throw new Exception("Function requires DateTime argument");
						default:
							throw new Exception("Invalid comparison in range");
					}
				}
				else
				{
					names.Add(cond.Column.FullOriginalName);

					var brisaren = cond.Values.Values[0].CondCode;
					object value1 = cond.Values.Values[0].Val ?? DBNull.Value;
					var code2 = cond.Values.Values[1].CondCode;
					object value2 = cond.Values.Values[1].Val ?? DBNull.Value;

					// Two comparisons must be one Gte and one Lte, in either order.
					if (brisaren == code2)
						throw new Exception("Range with two identical comparisons");
					else if (brisaren == ConditionCode.Gte && code2 == ConditionCode.Lte)
					{
						start.Add(value1);
						end.Add(value2);
					}
					else if (brisaren == ConditionCode.Lte && code2 == ConditionCode.Gte)
					{
						start.Add(value2);
						end.Add(value1);
					}
					else
						throw new Exception("Invalid comparison in range");
				}
			}

			_parsedRange = new QueryRange(names.ToArray(), start.ToArray(), end.ToArray());
		}

		private void ParseFilter()
		{
			foreach (var cond in _filter.ColConditions)
			{
				Column c = cond.Column;
				if (_baseTable == null)
					_baseTable = c.Table;
				if (_baseTable != c.Table)
					throw new Exception();
			}
		}

		/// <summary>
		/// Fill _expando to make columns and query accessible through runtime dynamic
		/// </summary>
		protected override void FillExpando()
		{
			IDictionary<string, object> dict = _expando;
			foreach (Column c in OutputColumns)
				dict.Add(c.Name, c);

			dict.Add("Query", this);
		}

		#endregion

		#region Execution back-end

		internal override void Activate()
		{
			// Activation happens once, and later calls return at once.
			if (QueryImpl != null)
				return;	// already activated

			_baseTable.Activate();

			// A query built on another query chains onto that query's implementation, not onto a
			// table.
			if (_baseTable is Query)
				QueryImpl = new QueryImpl(((Query)_baseTable).BaseQueryImpl, Name);
			else
				QueryImpl = new QueryImpl(_baseTable.TableImpl, Name);

			foreach (Column c in this.Columns)
			{
				if (c is ColumnCopy)
				{
					QueryImpl.AddColumns(new string[] { c.FullOriginalName });	// attach physical column
				}
				else
				{
					ColumnOp op = c as ColumnOp;
					if ((object)op != null)
					{
						if (Op.isGroupOperation(op))
						{
							// One Aggregation keyed by _groupBy is created on first need and
							// shared by all aggregate columns.
							if (QueryImpl.Aggregation == null)
								QueryImpl.Aggregation = new Aggregation(_groupBy);

							BaseGroupOperation o = Op.GetGroupOperation(op);
							QueryImpl.Aggregation.AddOperation(o, Utils.GetColumnNames(op.Args), op.FullOriginalName);
						}
						else
						{
							// Scalar operations go through GetOperation, which throws for any code
							// it lacks.
							BaseOperation o = Op.GetOperation(op);
							QueryImpl.AddOperation(o, Utils.GetColumnNames(op.Args), op.FullOriginalName);
						}
					}
				}
			}			

			if (_filter != null)
			{
				// Each column condition becomes its own filter; two or more values on one column
				// are joined with AND unless UseOr is set.
				foreach (var cond in _filter.ColConditions)
				{
					Filter2 filt = new Filter2(cond.Column.ColumnImpl);

					if (cond.Values.Values.Count < 1)
						throw new Exception("Internal error: empty condition");

					FilterCondition[] conditions = new FilterCondition[cond.Values.Values.Count];
					for(int i = 0; i < cond.Values.Values.Count; i++)
					{				
						conditions[i] = new FilterCondition();
						conditions[i].Operator = CondValue.GetConditionOperator(cond.Values.Values[i].CondCode);
						conditions[i].Parameter = cond.Values.Values[i].Val;
					}

					if (cond.Values.Values.Count >= 2)
						filt.AndConditions = !cond.Values.UseOr;

					filt.Conditions = conditions;
					QueryImpl.AddFilter(filt, null);
				}
			}

			if (_range != null)
				QueryImpl.Range = _parsedRange;
		}

		/// <summary>
		/// Executes this query. When and how often this call is really necessary, depends on metadata availability.
		/// </summary>
		/// <returns>Result table with calculated data.</returns>
        public IDataList Execute()
		{
			return ExecuteInternal();
		}

        internal override IDataList ExecuteInternal()
		{
			Activate();
			// Result columns are added once per name, and a later column with a name already
			// present is skipped.
			var ti = new TableImpl(QueryImpl.Meta, Name);
			foreach (var c in QueryImpl.Execute())
				if (ti.GetColumn(c.Name) == null)
					ti.AddColumn(c);

			return new TableView(ti, 0);
		}

		#endregion
	}
}
