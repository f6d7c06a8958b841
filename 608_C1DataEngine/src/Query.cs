/*
 * Defines a query over one base table, made of copied and calculated columns plus an optional
 * filter and range. Parsing fixes the base table from the first column or condition that names
 * one. When aggregates are present, or base columns were not pulled in with "*", copied columns
 * become grouping keys paired with `First` aggregates. `ComputeEffectiveColumns` then chooses
 * which columns appear in the result. `Build` creates a `QueryView` on the base table's data, or
 * on a base query's source, and adds includes, scalar operations, group operations, per-column
 * filters and the range. `CreateView` turns the resolved columns into a `TableView`, and `Bind`
 * restores base table, grouping and conditions by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Dynamic;
using System.Data;
using System.Data.Common;
using System.Xml.Serialization;

namespace C1.DataEngine
{
    /// <summary>
    /// Implements an intelligent aggregate and filter on <see cref="Column"/> and/or <see cref="Op">expression result</see>.
    /// </summary>
    [DataContract]
    public partial class Query : Table
    {
        [DataMember]
        internal string BaseTableName 
        { 
            // Returns the live base table's name, or the stored name before `Bind` has resolved
            // it.
            get { return _tableBase == null ? _baseTableName : _tableBase.Name; }
            private set { _baseTableName = value; }
        }
    
        internal override List<Column> ResultColumns
        {
            get
            {
                // When aggregates exist, this list holds only group-operation columns, which
                // include the `First` columns that replaced copies.
                return _effectiveColumns; 
            }
            set
            {
                _effectiveColumns = value;
            }
        }

        internal virtual TableView2 Source
        {
            get 
            {
                // The builder is null until `Build` runs. A query built on this query chains onto
                // this source.
                return Builder;
            }
        }

        internal QueryView Builder
        {
            get { return _impl; }
            private set { _impl = value; }
        }

        /// <summary>
        /// Creates an unnamed query.
        /// </summary>
        internal Query() : this("")
        {
        }

        internal override void Bind(object ws)
        {
            base.Bind(ws);
        }

        internal override void Bind(Workspace ws)
        {
            base.Bind(ws);
            // The base table is looked up by its stored name before the group, filter and range
            // columns are tied to it.
            _tableBase = ws._tables[BaseTableName];

            if (_group != null)
            {
                _group.Bind(ws);
                // Grouped names are refreshed from the rebound group, because `Build` passes them
                // to `GroupingSpec`.
                _groupedColumns = _group.GroupNames;
            }

            if (_filter != null)
            {
                _filter.InitColumns(_tableBase);
            }

            if (_range != null)
            {
                _range.InitColumns(_tableBase);
                // The range spec is rebuilt from the rebound conditions.
                BuildRange();
            }
        }

        protected override void ParseSettings(object settings)
        {
            base.ParseSettings(settings);

            // "*" copies every base column into `Columns`, but only if the base table is already
            // known by this point.
            if ((_base == "*") && (_tableBase != null) && (_tableBase.ResultColumns != null))
            {
                IncludeBaseColumns();
                _customizedBaseIncluded = true;
            }
            // For example, {_base: "*", Total: Op.Sum(x)} groups the copies because an aggregate
            // exists, while {_base: "*"} alone leaves them as plain copies. Without "*", copies
            // are grouped even when there is no aggregate.
            _hasCalculated = HasCalculatedFields();
            if (_hasCalculated || !_customizedBaseIncluded)
            {
                this.GroupCopiedColumns();
            }
            if (!_hasCalculated && _filter == null && _range == null)
            {
                // Copies are marked `IsDerived` only for a query with no aggregate, filter or
                // range.
                ImplementAsViews();
            }
            // Computed last, because the steps above insert, replace and remove columns.
            ComputeEffectiveColumns();
        }

        protected override void ParseProperty(string name, object value)
        {
            if (name == "_base")
            {
                // A non-string value leaves `_base` null, so "*" is not applied.
                _base = value as string;
                // Records how many columns were parsed before "_base", so "*" columns are inserted
                // at that point. The order of the settings therefore decides where they appear.
                _baseIndex = this.Columns.Count;
            }
            else if (name == "_filter" || name == "_range")
            {
                // A null filter or range is ignored.
                if (value == null)
                {
                    return;
                }
                var cond = value as ColumnCondition;
                var newCond = value as Condition;
                if (newCond == null && cond != null)
                {
                    // A single-column condition is wrapped in a `Condition`; any other type throws
                    // below.
                    newCond = new Condition(cond);
                }
                if (newCond == null)
                {
                    throw new Exception();
                }
                if (name == "_filter")
                {
                    _filter = newCond;
                    // A filter only sets or checks the base table now, while a range is turned
                    // into its spec straight away.
                    SetFilterTable();
                }
                else
                {
                    _range = newCond;
                    BuildRange();
                }
            }
            else if (value is Column)
            {
                var col = (Column)value;
                // only change column if did not belong to this table to start with
                if (col.Table != null && col.Table != this)
                {
                    col = new ColumnCopy(this, name, col);
                }
                AddParsedColumn(name, col);
            }
            else
            {
                // Any value other than a column, a condition or "_base" is not supported.
                throw new NotSupportedException();
            }
        }

        private void AddParsedColumn(string name, Column col, int index = -1)
        {
            // Only derived columns are accepted. A column with no base table adopts this query,
            // and the first column that has one fixes `_tableBase`; a later column from a
            // different table throws.
            if (col is ColumnDerived)
            {
                var derivedCol = (ColumnDerived)col;

                if (derivedCol._baseTable == null)
                {
                    derivedCol._baseTable = this;
                }
                else
                {
                    if (_tableBase == null)
                    {
                        _tableBase = derivedCol._baseTable;
                    }
                    if (_tableBase != derivedCol._baseTable)
                    {
                        throw new Exception();
                    }
                }
                derivedCol.Attach(this, name);
                // An index of -1 appends; `GroupCopiedColumns` passes an index so the replacement
                // takes the copy's place.
                if (index == -1)
                {
                    this.Columns.Add(derivedCol);
                }
                else
                {
                    this.Columns.Insert(index, derivedCol);
                }
                if (col is ColumnOp)
                {
                    ((ColumnOp)col).BindTable(this);
                }
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        private void IncludeBaseColumns()
        {
            // For example, with `_baseIndex` 1 and base columns a and b, a goes to position 1 and
            // b to position 2.
            int index = _baseIndex;
            foreach (var col in _tableBase.ResultColumns)
            {
                // Each column is inserted after the previous one, keeping the base column order.
                Columns.Insert(index++, new ColumnCopy(this, col.Name, col));
            }
        }

        /// <summary>
        /// True when any column is a group aggregate, including custom group callbacks.
        /// </summary>
        private bool HasCalculatedFields()
        {
            foreach (var col in this.Columns)
            {
                var expr = col as ColumnOp;
                if (expr != null && Op.IsGroupOperation(expr))
                {
                    return true;
                }
            }
            return false;
        }

        private void GroupCopiedColumns()
        {
            // Walking backwards keeps indices stable. The replacement is inserted at i, which
            // pushes the copy to i+1 before it is removed. Keys inserted at 0 in reverse order
            // keep their original order; for copies at 0 and 2 the group ends up as [col0, col2].
            for (int i = this.Columns.Count - 1; i >= 0; i--)
            {
                var copyCol = this.Columns[i] as ColumnCopy;
                if (copyCol != null)
                {
                    Column col = copyCol.BaseColumn;
                    // The column is also a group key, so `First` gives that key's value under the
                    // copy's name.
                    var expr = Op.First(col);
                    AddParsedColumn(copyCol.Name, expr, i);
                    if (_group == null)
                    {
                        _group = new Columns();
                    }
                    _group.Insert(0, col);
                    this.Columns.Remove(copyCol);
                }
            }
            if (_group != null)
            {
                // Cached for `GroupingSpec` in `Build`.
                _groupedColumns = _group.GroupNames;
            }
        }

        private void ImplementAsViews()
        {
            foreach (var col in this.Columns)
            {
                if (col is ColumnCopy)
                {
                    col.IsDerived = true;
                }
            }
        }

        private void ComputeEffectiveColumns()
        {
            _effectiveColumns = new List<Column>();
            foreach (var col in this.Columns)
            {
                var expr = col as ColumnOp;
                // With no aggregates every column is kept; otherwise scalar operations and copies
                // are left out of the result.
                if (!_hasCalculated || (expr != null && Op.IsGroupOperation(expr)))
                {
                    _effectiveColumns.Add(col);
                }
            }
        }

        /// <summary>
        /// Each column condition becomes one entry in three parallel arrays: full name, lower bound
        /// and upper bound, where null means unbounded. A null value is stored as `DBNull`.
        /// </summary>
        private void BuildRange()
        {
            var columnNames = new List<string>();
            var fromThings = new List<object>();
            var toThings = new List<object>();

            foreach (var cond in _range.ColConditions)
            {
                var col = cond.Column;
                if (_tableBase == null)
                {
                    _tableBase = col.Table;
                }
                if (_tableBase != col.Table)
                {
                    throw new Exception();
                }
                // Each column allows one or two conditions.
                var count = cond.Values.Values.Count;
                if (count == 0)
                {
                    throw new Exception("Internal error: empty condition");
                }
                if (count > 2)
                {
                    throw new Exception("Range cannot contain more than two conditions per column");
                }
                if (count == 1)
                {
                    columnNames.Add(col.FullName);
                    ConditionCode op = cond.Values.Values[0].ConditionCode;
                    object where = cond.Values.Values[0].Val ?? DBNull.Value;

                    switch (op)
                    {
                        // Equality sets both bounds to the same value, so only that value passes.
                        case ConditionCode.Eq:
                            fromThings.Add(where);
                            toThings.Add(where);
                            break;
                        case ConditionCode.Gte:
                            fromThings.Add(where);
                            toThings.Add(null);
                            break;
                        case ConditionCode.Lte:
                            fromThings.Add(null);
                            toThings.Add(where);
                            break;
                        case ConditionCode.Ytd:
                        case ConditionCode.Mtd:
                        case ConditionCode.Qtd:
                        case ConditionCode.Wtd:
                            if (col.Type != typeof(DateTime))
                            {
                                throw new Exception("Function applies to DateTime columns only");
                            }
                            // A missing date means the current time.
                            if (where is DBNull)
                            {
                                where = DateTime.Now;
                            }
                            if (where is DateTime)
                            {
                                DateTime val = (DateTime)where;
                                int fiscalYearStart = col.Table.Workspace.FiscalYearFirstMonth;
                                // Months before the fiscal start month belong to the previous
                                // fiscal year. With a start of 4 and a February date in year Y,
                                // `Ytd` begins on 1 April of Y-1.
                                int fy = val.Month < fiscalYearStart ? val.Year - 1 : val.Year;
                                switch (op)
                                {
                                    case ConditionCode.Ytd:
                                        fromThings.Add(new DateTime(fy, fiscalYearStart, 1));
                                        break;
                                    case ConditionCode.Mtd:
                                        fromThings.Add(new DateTime(val.Year, val.Month, 1));
                                        break;
                                    case ConditionCode.Qtd:
                                        // Steps back to the first month of the fiscal quarter.
                                        // With a start of 4 and month 8, (8-4) mod 3 = 1, so the
                                        // quarter starts on 1 July.
                                        val = val.AddMonths(-Utils.Mod(val.Month - fiscalYearStart, 3));
                                        fromThings.Add(new DateTime(val.Year, val.Month, 1));
                                        break;
                                    case ConditionCode.Wtd:
                                        // DayOfWeek counts from Sunday = 0, so the week starts on
                                        // Sunday at midnight.
                                        fromThings.Add(val.Date.AddDays(-(int)val.DayOfWeek));
                                        break;
                                }
                                // The upper bound is the given date or now, not the adjusted
                                // `val`.
                                toThings.Add(where);
                            }
                            else
                                throw new Exception("Function requires DateTime argument");
                            break;
                        default:
                            throw new Exception("Invalid comparison in range");
                    }
                }
                else
                {
                    columnNames.Add(cond.Column.FullName); 
                    ConditionCode op1 = cond.Values.Values[0].ConditionCode;
                    object col1 = cond.Values.Values[0].Val ?? DBNull.Value;
                    ConditionCode op2 = cond.Values.Values[1].ConditionCode;
                    object col2 = cond.Values.Values[1].Val ?? DBNull.Value;

                    // Two conditions must be one `Gte` and one `Lte`, in either order. For
                    // example, (Lte 10, Gte 5) gives from 5 and to 10; any other pair throws.
                    if (op1 == op2)
                    {
                        throw new Exception("Range with two identical comparisons");
                    }
                    if (op1 == ConditionCode.Gte && op2 == ConditionCode.Lte)
                    {
                        fromThings.Add(col1);
                        toThings.Add(col2);
                    }
                    else if (op1 == ConditionCode.Lte && op2 == ConditionCode.Gte)
                    {
                        fromThings.Add(col2);
                        toThings.Add(col1);
                    }
                    else
                    {
                        throw new Exception("Invalid comparison in range");
                    }
                }
            }
            // Every column's bounds go into a single `FilterSpec`.
            _rangeImpl = new FilterSpec(columnNames.ToArray(), fromThings.ToArray(), toThings.ToArray());
        }

        private void SetFilterTable()
        {
            // Every filter column must come from one table, which becomes the base table if none
            // is set yet.
            foreach (var cond in _filter.ColConditions)
            {
                var col = cond.Column;
                if (_tableBase == null)
                {
                    _tableBase = col.Table;
                }
                if (_tableBase != col.Table)
                {
                    throw new Exception();
                }
            }
        }

        /// <summary>
        /// Adds columns to the ExpandoObject that represents this table.
        /// </summary>
        protected override void FillExpando()
        {
            // The expando is filled through its dictionary view, with one entry per result column
            // and one named "Query" for this object.
            IDictionary<string, object> dict = _expando;
            
            foreach (var col in ResultColumns)
            {
                dict.Add(col.Name, col);
            }
            dict.Add("Query", this);
        }
        
        internal override void Build()
        {
            // `Build` runs once. The base table is built first so its source exists.
            if (Builder != null)
            {
                return;
            }
            _tableBase.Build();
            if (_tableBase is Query)
            {
                // Chaining onto a base query uses its `Source`, which for a join is its last link.
                Builder = new QueryView(((Query)_tableBase).Source, Name);
            }
            else
            {
                Builder = new QueryView(_tableBase.DataTable, Name);
            }

            foreach (var col in this.Columns)
            {
                if (col is ColumnCopy)
                {
                    // Copies are included by full name. Scalar operations are added with their
                    // argument names, and group operations go to a grouping created on first use
                    // from the cached key names.
                    Builder.Include(new string[] { col.FullName });
                }
                else
                {
                    var op = col as ColumnOp;
                    if (op != null)
                    {
                        if (!Op.IsGroupOperation(op))
                        {
                            var expr = Op.ToScalarFunction(op);
                            Builder.AddOperation(expr, Utils.GetColumnNames(op.ArgColumns), op.FullName);
                        }
                        else
                        {
                            if (Builder.Grouping == null)
                            {
                                Builder.Grouping = new GroupingSpec(this._groupedColumns);
                            }
                            var expr = Op.ToGroupFunction(op);
                            Builder.Grouping.AddGroupOperation(expr, Utils.GetColumnNames(op.ArgColumns), op.FullName);
                        }
                    }
                }
            }
            if (_filter != null)
            {
                foreach (var cond in _filter.ColConditions)
                {
                    // Each filter column becomes one `Filter2` with one `FilterCondition` per
                    // value.
                    Filter2 filter = new Filter2(cond.Column.MetaColumn);
                    if (cond.Values.Values.Count < 1)
                    {
                        throw new Exception("Internal error: empty condition");
                    }
                    FilterCondition[] conds = new FilterCondition[cond.Values.Values.Count];
                    for (int i = 0; i < cond.Values.Values.Count; i++)
                    {
                        conds[i] = new FilterCondition();
                        conds[i].Operator = CondValue.Conversion(cond.Values.Values[i].ConditionCode);
                        conds[i].Parameter = cond.Values.Values[i].Val;
                    }
                    if (cond.Values.Values.Count >= 2)
                    {
                        // With two or more values, `UseOr` selects OR; a single value keeps the
                        // default.
                        filter.AndConditions = !cond.Values.UseOr;
                    }
                    filter.Conditions = conds;
                    Builder.AddFilter(filter, null);
                }
            }

            if (_range != null)
            {
                // The range goes on as the builder's `Filter`.
                Builder.Filter = _rangeImpl;
            }
        }

        /// <summary>
        /// Executes this query and returns results.
        /// </summary>
        public IDataList Execute()
        {
            // Repeated calls build only once but create a new table each time.
            return this.CreateView();
        }

        internal override IDataList CreateView()
        {
            Build();
            
            TableImpl impl = new TableImpl(Builder.Metadata, Name);

            foreach (ColumnImpl col in Builder.Resolve())
            {
                // The first column with a given name wins, and later duplicates are skipped.
                if (impl.GetColumn(col.Name) == null)
                {
                    impl.AddColumn(col);
                }
            }

            return new TableView(impl, 0);
        }
    }
}
