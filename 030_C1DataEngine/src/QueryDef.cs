/*
 * Defines a query over one base table, configured by the properties of a settings object.
 * ParseSettings sorts those properties. _filter and _range become Conditions, and the range is
 * also reduced to start and end values per column. _group supplies the grouping columns, and every
 * other property becomes a column copy or an attached derived column. FillExpando publishes the
 * columns and an Execute action on the dynamic object. Activate builds the engine Query once on
 * top of the base table or query, and Execute runs it and stores the results under ColumnValues.
 */
using System;
using Sys = System;

using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using System.Windows.Forms;

namespace C1.DataEngine
{
    /// <summary>
    /// Represents the intermediate data object created with only one data table for internal use. 
    /// Columns in the new data table depend on the original. 
    /// </summary>
    class QueryDef : TableDef
    {
        /// <summary>
        /// Taken from the first column with a known table; every later column must share it, or
        /// parsing throws.
        /// </summary>
        private TableDef _baseTable;

        private Columns _group;
        Condition _filter;
        Condition _range;
        string[] _groupBy;

        /// <summary>
        /// Start and end values worked out from _range at parse time and handed to the engine on
        /// activation.
        /// </summary>
        QueryRange _parsedRange;

        internal Query QueryImpl { get; private set; }

        internal QueryDef(object settings) : this("", settings) { }

        /// <summary>
        /// An empty name is replaced by a new GUID string, so unnamed queries still get distinct
        /// names.
        /// </summary>
        internal QueryDef(string name, object settings) 
            : base(string.IsNullOrEmpty(name) ? Guid.NewGuid().ToString() : name , settings) 
        { 
        }

        /// <summary>
        /// Parses the settings and sets up the column collection.
        /// </summary>
        /// <param name="settings">Dynamic object passed for the query.</param>
        internal override void ParseSettings(object settings)
        {
            foreach(var prop in settings.GetType().GetProperties())
            {
                string key = prop.Name;
                object item = prop.GetValue(settings, null);
                // Either key may hold a single ColumnCondition, which is wrapped here in a
                // one-item Condition, or a Condition built with +; anything else throws.
                if (key == "_filter" || key == "_range")
                {
                    ColumnCondition colCond = item as ColumnCondition;
                    Condition cond = item as Condition;
                    if (cond == null && colCond != null)
                        cond = new Condition(colCond);
                    if (cond == null)
                        throw new Exception();
                    if (key == "_filter")
                        _filter = cond;
                    else
                    {
                        _range = cond;
                        // The three lists stay parallel: index i holds a column name with its
                        // start and end, and null marks an open side.
                        List<string> rangeCols = new List<string>();
                        List<object> rangeStart = new List<object>();
                        List<object> rangeEnd = new List<object>();
                        foreach (var rangeColCond in _range.ColConditions)
                        {
                            ColumnDef col = rangeColCond.Column;
                            int numValues = rangeColCond.Values.Values.Count;
                            if (numValues == 0)
                                throw new Exception("Internal error: empty condition");
                            if (numValues > 2)
                                throw new Exception("Range cannot contain more than two conditions per column");
                            // A single comparison maps as follows: Eq 5 gives start 5 and end 5,
                            // Gte 3 gives start 3 with no end, and Lte 9 gives no start with end
                            // 9. Lt and Gt are rejected.
                            if (numValues == 1)
                            {
                                rangeCols.Add(col.Name);
                                var condCode = rangeColCond.Values.Values[0].CondCode;
                                var val = rangeColCond.Values.Values[0].Val;
                                switch (condCode)
                                {
                                    case ConditionCode.Eq:
                                        rangeStart.Add(val);
                                        rangeEnd.Add(val);
                                        // continue moves to the next column, skipping the
                                        // two-comparison handling below.
                                        continue;
                                    case ConditionCode.Gte:
                                        rangeStart.Add(val);
                                        rangeEnd.Add(null);
                                        continue;
                                    case ConditionCode.Lte:
                                        rangeStart.Add(null);
                                        rangeEnd.Add(val);
                                        continue;
                                    default:
                                        throw new Exception("Invalid comparison in range");
                                }
                            }
                            // numValues == 2
                            rangeCols.Add(rangeColCond.Column.Name);
                            ConditionCode cc1 = rangeColCond.Values.Values[0].CondCode;
                            object val1 = rangeColCond.Values.Values[0].Val;
                            ConditionCode cc2 = rangeColCond.Values.Values[1].CondCode;
                            object val2 = rangeColCond.Values.Values[1].Val;

                            if (cc1 == cc2)
                                throw new Exception("Range with two identical comparisons");
                            // Two comparisons must be one Gte and one Lte in either order; Gte 10
                            // with Lte 20 gives start 10 and end 20, and so does Lte 20 with Gte
                            // 10.
                            if (cc1 == ConditionCode.Gte && cc2 == ConditionCode.Lte)
                            {
                                rangeStart.Add(val1);
                                rangeEnd.Add(val2);
                            }
                            else if (cc1 == ConditionCode.Lte && cc2 == ConditionCode.Gte)
                            {
                                rangeStart.Add(val2);
                                rangeEnd.Add(val1);
                            }
                            else
                            {
                                throw new Exception("Invalid comparison in range");
                            }
                        }
                        _parsedRange = new QueryRange(rangeCols.ToArray(), rangeStart.ToArray(), rangeEnd.ToArray());
                    }
                }
                else
                {
                    // A single grouping column is wrapped into a one-item Columns. A value that is
                    // neither a ColumnDef nor a Columns falls through and is handled as an
                    // ordinary column below.
                    if (key == "_group")
                    {
                        ColumnDef col = item as ColumnDef;
                        if (col != null)
                        {
                            Columns cs = new Columns();
                            cs.Add(col);
                            item = cs;
                        }
                        Columns cols = item as Columns;
                        if (cols != null)
                        {
                            _group = cols;
                            // Only the column names are kept; Activate needs them before any
                            // aggregate can be added.
                            _groupBy = cols.ColumnList.Select(x => x.Name).ToArray();
                            continue;
                        }
                    }
                    {
                        ColumnDef col = item as ColumnDef;
                        // Only an exact ColumnDef becomes a column copy, named by the property
                        // key.
                        if (col != null && col.GetType() == typeof(ColumnDef))
                        {
                            if (_baseTable == null)
                                _baseTable = col.Table;
                            if (_baseTable != col.Table)
                                throw new Exception();
                            _columns.Add(new ColumnCopy(this, key, col));
                        }
                        else if (item is ColumnDerived)
                        {
                            ColumnDerived cc = col as ColumnDerived;
                            // A derived column with no table of its own, such as a ColumnOp whose
                            // arguments had no table, gets this query as its base. Otherwise its
                            // table must agree with the query's base table.
                            if (cc.BaseTable == null)
                                cc.BaseTable = this;
                            else
                            {
                                if (_baseTable == null)
                                    _baseTable = cc.BaseTable;
                                if (_baseTable != cc.BaseTable)
                                    throw new Exception();
                            }
                            cc.AttachTo(this, key);
                            _columns.Add(cc);
                        }
                        else
                            throw new Exception();
                    }
                }
            }
        }

        /// <summary>
        /// Fills in _expando resulting in a dynamic object with these fields:
        /// - For all query columns, the name is the column name and the value is the ColumnDef object
        /// - The value of column named "_obj" is the query object itself
        /// - There's a new and empty column "ColumnValues"
        /// - The method "Execute" executes the query
        /// </summary>
        internal override void FillExpando()
        {
            // Entries are added in column order, but the first aggregate column clears everything
            // added before it. With columns Region, Total = Sum(x) and Mean = Avg(y), the object
            // ends up holding Total and Mean but not Region. Plain columns that come after an
            // aggregate stay.
            IDictionary<string, object> eo = _expando;
            bool not_fill = false;
            foreach(var item in _columns)
            {
                ColumnOp op = item as ColumnOp;
                if (!not_fill && op != null && Op.isGroupOperation(op.OpCode))
                {
                    eo.Clear();
                    not_fill = true;
                }
                eo.Add(item.Name, item);
            }
            // Workspace.join reads this entry to recover the definition from its dynamic object.
            eo.Add("_obj", this);
            eo.Add("Execute", new Action(() =>
                {
                    Execute();
                }));
            // Starts empty; Execute fills it with the query results.
            eo.Add("ColumnValues", null);
        }

        public override void Activate()
        {
            // Activation happens once; later calls return at once.
            if (QueryImpl != null)
                return;
            // The base is activated first so that its engine object exists before this query wraps
            // it. A QueryDef base is wrapped through its Query, and any other base through its
            // TableImpl.
            _baseTable.Activate();
            if (_baseTable is QueryDef)
                QueryImpl = new Query(((QueryDef)_baseTable).QueryImpl, Name);
            else QueryImpl = new Query(_baseTable.TableImpl, Name);
            foreach (var item in _columns)
            {
                ColumnCopy cc = item as ColumnCopy;
                if (cc != null)
                {
                    // Requested by qualified name, the copy's BaseTable name, a dot and the base
                    // column's name, such as Sales.Amount.
                    QueryImpl.AddColumns(new string[] { cc.BaseTable.Name + "." + cc.BaseColumn.Name });                    
                }
                else
                {
                    ColumnOp op = item as ColumnOp;
                    if (op != null)
                    {
                        if (!Op.isGroupOperation(op.OpCode))
                        {
                            BaseOperation oper = Op.GetOperation(op.OpCode, op, op.Args);
                            QueryImpl.AddOperation(oper);
                        }
                        else
                        {
                            // An aggregate column with no _group setting throws here. One
                            // Aggregation over _groupBy is created for the first aggregate and
                            // shared by the rest.
                            if (_groupBy == null || _groupBy.Length == 0)
                                throw new Exception();
                            if (QueryImpl.Aggregation == null)
                                QueryImpl.Aggregation = new Aggregation(_groupBy);
                            var groupOper = Op.GetGroupOperation(op.OpCode, op, op.Args);
                            QueryImpl.Aggregation.AddOperation(groupOper);
                        }
                    }
                }
            }
            if (_filter != null)
            {
                foreach (var colCond in _filter.ColConditions)
                {
                    // Each column condition becomes its own filter. The second comparison and
                    // AndConditions are set only when two values exist, so AndConditions becomes
                    // false only after Or().
                    Filter2 filter = new Filter2(colCond.Column.ColumnImpl);
                    if (colCond.Values.Values.Count < 1)
                    {
                        throw new Exception("Internal error: empty condition");
                    }
                    filter.Condition1.Operator = CondValue.GetConditionOperator(colCond.Values.Values[0].CondCode);
                    filter.Condition1.Parameter = colCond.Values.Values[0].Val;
                    if (colCond.Values.Values.Count >= 2)
                    {
                        filter.Condition2.Operator = CondValue.GetConditionOperator(colCond.Values.Values[1].CondCode);
                        filter.Condition2.Parameter = colCond.Values.Values[1].Val;
                        filter.AndConditions = !colCond.Values.UseOr;
                    }
                    QueryImpl.AddFilter(filter);
                }
            }
            if (_range != null)
            {
                // The range was already validated and converted during parsing.
                QueryImpl.Range = _parsedRange;
            }
        }

        /// <summary>
        /// Activate does nothing after the first call, so repeated Execute calls only rerun the
        /// query. Results go both to _columnValues and to the ColumnValues entry of the dynamic
        /// object.
        /// </summary>
        public override void Execute()
        {
            Activate();
            _columnValues = QueryImpl.Execute();
            ((IDictionary<string, object>)_expando)["ColumnValues"] = _columnValues;
        }
    }
}
