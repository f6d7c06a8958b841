/*
 * Builds a derived table over one base table from copied columns, computed columns, optional
 * filter and range conditions, and aggregation. Settings are parsed one property at a time by
 * ParseProperty, and ParseSettings then post-processes the result: it expands "*" into base
 * columns, turns plain copies into group keys when an aggregate is present, and picks the output
 * columns. Init(Workspace) restores table references from their stored names. Activate builds the
 * execution objects once, and ExecuteInternal runs them and copies the resulting columns into a
 * new TableView. JoinQuery chains one join step per linked column set, and the last step produces
 * the result.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Reflection;
using System.Dynamic;
using System.Linq;

using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    [DataContract, KnownType(typeof(ColumnCopy)), KnownType(typeof(ColumnOp))]
    public partial class Query : Table
    {
        /// <summary>
        /// The getter prefers the live table's name and falls back to the stored name while no
        /// table reference is set.
        /// </summary>
        [DataMember]
        internal string BaseTableName
        {
            get { return _baseTable == null ? _baseTableName : _baseTable.Name; }
            private set { _baseTableName = value; }
        }

        /// <summary>
        /// Used when another Query is built on this one, so its QueryImpl chains onto this query's
        /// execution object. JoinQuery returns its last join step instead.
        /// </summary>
        internal virtual BaseQueryImpl BaseQueryImpl { get { return QueryImpl; } }

        internal Query()
            : this("")
        {
        }

        internal override void Init(object settings)
        {
            base.Init(settings);
        }

        /// <summary>
        /// The base table is looked up by name first, because group columns, filter and range are
        /// all initialized against it. ParseRange then rebuilds _parsedRange from the initialized
        /// range.
        /// </summary>
        internal override void Init(Workspace ws)
        {
            base.Init(ws);
            _baseTable = ws.AllTables[BaseTableName];
            if (_group != null)
            {
                _group.Init(ws);
                _groupBy = _group.ColumnNames;
            }
            // Allow user to specify filter in terms of original columns
            if (_filter != null)
                _filter.Init(_baseTable);
            if (_range != null)
            {
                _range.Init(_baseTable);
                ParseRange();
            }
        }

        /// <summary>
        /// Order matters here. "*" columns must exist before aggregation is detected, so
        /// CreateGrouping can convert them. FillOutput runs last because it depends on
        /// _hasAggregation.
        /// </summary>
        protected override void ParseSettings(object settings)
        {
            base.ParseSettings(settings);

            // If no columns were specified
            // add all columns from base table
            if (_base == "*" && _baseTable != null && _baseTable.OutputColumns != null)
                AddBaseTableColumns();

            _hasAggregation = HasAggregation();
            if (_hasAggregation)
                CreateGrouping();
            // Only a plain projection, with no aggregation, filter or range, marks its copies
            // virtual.
            if (!_hasAggregation && _filter == null && _range == null)
                SetSourceAsVirtual();

            FillOutput();
        }

        /// <summary>
        /// Handles one settings property. The names _base, _filter and _range are reserved, any
        /// Column value becomes a named column, and any other value throws NotSupportedException.
        /// </summary>
        protected override void ParseProperty(string name, object value)
        {
            // Internal property _base sets base table
            if (name == "_base")
            {
                _base = value as string;
                // Records where "*" expansion will be inserted. If two columns were parsed before
                // _base, base columns go in at index 2.
                _baseIndex = Columns.Count;
                return;
            }

            // Internal property _filter sets filter condition
            if (name == "_filter" || name == "_range")
            {
                // A null condition is ignored, so the query keeps no filter or range of that kind.
                if (value == null)
                    return;

                // Accepts a full Condition or a single ColumnCondition, which is wrapped in a
                // Condition. Any other value throws.
                ColumnCondition colCond = value as ColumnCondition;
                Condition cond = value as Condition;
                if (cond == null && colCond != null)
                    cond = new Condition(colCond);
                if (cond == null)
                    throw new Exception();

                if (name == "_filter")
                    _filter = cond;
                else
                {
                    _range = cond;
                    // The range is parsed at once, so invalid comparisons fail during parsing and
                    // the range can set _baseTable.
                    ParseRange();
                }
                return;
            }

            var col = value as Column;
            if (col != null)
            {
                // A column owned by another table is wrapped in a copy named after the property. A
                // column already owned by this query is used as is.
                if (col.Table != null && col.Table != this)
                    col = new ColumnCopy(this, name, col);
                ParseDerived(name, col);
                return;
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only ColumnDerived values are accepted. An index of -1 appends the column; any other
        /// index inserts it at that position.
        /// </summary>
        private void ParseDerived(string name, Column col, int index = -1)
        {
            var dervCol = col as ColumnDerived;
            if (dervCol != null)
            {
                // A derived column with no base table adopts this query. Otherwise the first such
                // column fixes _baseTable, and any column from a different base throws.
                if (dervCol.BaseTable == null)
                    dervCol.BaseTable = this;
                else
                {
                    if (this._baseTable == null)
                        this._baseTable = dervCol.BaseTable;
                    if (this._baseTable != dervCol.BaseTable)
                        throw new Exception();
                }
                dervCol.AttachTo(this, name);

                if (index == -1)
                    Columns.Add(dervCol);
                else
                    Columns.Insert(index, dervCol);
                // An operation column resolves its argument names against this query only after it
                // has been attached and added.
                if (col is ColumnOp)
                    ((ColumnOp)col).ResolveArgNames(this);
            }
            else
                throw new NotSupportedException();
        }

        // Add base table columns when Columns string is not provided
        private void AddBaseTableColumns()
        {
            // The index advances so the inserted copies keep the base table's column order.
            var index = _baseIndex;
            foreach (Column col in _baseTable.OutputColumns)
                Columns.Insert(index++, new ColumnCopy(this, col.Name, col));
        }

        // Determine if Columns collection contains operatins that aggregate data
        private bool HasAggregation()
        {
            // True as soon as any operation column uses a group opcode.
            foreach (Column col in Columns)
            {
                ColumnOp op = col as ColumnOp;
                if (op != null && Op.isGroupOperation(op.OpCode))
                    return true;
            }
            return false;
        }

        // Prepare attributes for grouping
        private void CreateGrouping()
        {
            // Iterates backward, so inserting at i and removing the old copy never shifts columns
            // that have not been visited yet. Each copy is replaced in place by a First operation
            // over its source column, and that source is prepended to _group. For [A copy, Sum(B),
            // C copy]: C is handled first, then A, giving group keys [A, C].
            for (var i = Columns.Count - 1; i >= 0; i--)
            {
                var colCopy = Columns[i] as ColumnCopy;
                if (colCopy != null)
                {
                    var col = colCopy.BaseColumn;
                    var newDervColOp = Op.First(col);
                    // Insert places the new operation at i and pushes the copy to i + 1, where the
                    // Remove below finds it.
                    ParseDerived(colCopy.Name, newDervColOp, i);

                    if (_group == null)
                        _group = new Columns();
                    _group.Insert(0, col);

                    Columns.Remove(colCopy);
                }
            }

            if (_group != null)
                _groupBy = _group.ColumnNames;
        }

        // Make columns result of direct copy operation
        // virtual so it will not create own storage
        private void SetSourceAsVirtual()
        {
            foreach (Column col in Columns)
            {
                if (col is ColumnCopy)
                    col.IsVirtual = true;
            }
        }

        // Fill output columns collection with appropriate columns
        private void FillOutput()
        {
            // With aggregation, only group-operation columns are output. For [First(A), Sum(B), B
            // + 1], the output is [First(A), Sum(B)]. Without aggregation, every column is output.
            OutputColumns = new List<Column>();
            foreach (Column col in Columns)
            {
                var op = col as ColumnOp;
                if (!_hasAggregation || (op != null && Op.isGroupOperation(op.OpCode)))
                    OutputColumns.Add(col);
            }
        }

        // finds columns in range condition
        private void ParseRange()
        {
            // Builds three parallel arrays with one entry per column condition, where a null bound
            // means that side is open. Eq 5 gives min 5 and max 5, Gte 10 alone gives min 10 and
            // max null, and Gte 10 with Lte 20 gives min 10 and max 20.
            List<string> colNames = new List<string>();
            List<Object> minVals = new List<Object>(), maxVals = new List<Object>();
            // supports only columns on equals, above and below conditions and ranges.
            foreach (ColumnCondition colCondition in _range.ColConditions)
            {
                var col = colCondition.Column;
                // All range columns must come from one table. The first column fixes _baseTable if
                // it was unset.
                if (_baseTable == null)
                    _baseTable = col.Table;
                if (_baseTable != col.Table)
                    throw new Exception();
                int colValsCount = colCondition.Values.Values.Count;
                if (colValsCount == 0)
                    throw new Exception("Internal error: empty condition");
                if (colValsCount > 2)
                    throw new Exception("Range cannot contain more than two conditions per column");
                if (colValsCount == 1)
                {
                    colNames.Add(col.FullOriginalName);
                    ConditionCode condCode = colCondition.Values.Values[0].CondCode;
                    Object condVal = colCondition.Values.Values[0].Val;
                    switch (condCode)
                    {
                        case ConditionCode.Eq:
                            minVals.Add(condVal);
                            maxVals.Add(condVal);
                            break;
                        case ConditionCode.Gte:
                            minVals.Add(condVal);
                            maxVals.Add(null);
                            break;
                        case ConditionCode.Lte:
                            minVals.Add(null);
                            maxVals.Add(condVal);
                            break;
                        default:
                            throw new Exception("Invalid comparison in range");
                    }
                }
                else
                {
                    colNames.Add(colCondition.Column.FullOriginalName);
                    ConditionCode firstCondCode = colCondition.Values.Values[0].CondCode;
                    Object firstCondVal = colCondition.Values.Values[0].Val;
                    ConditionCode secondCondCode = colCondition.Values.Values[1].CondCode;
                    Object secondCondVal = colCondition.Values.Values[1].Val;

                    // Two identical comparisons are rejected. The only accepted pairs are Gte with
                    // Lte in either order.
                    if (firstCondCode == secondCondCode)
                        throw new Exception("Range with two identical comparisons");

                    if (firstCondCode == ConditionCode.Gte && secondCondCode == ConditionCode.Lte)
                    {
                        minVals.Add(firstCondVal);
                        maxVals.Add(secondCondVal);
                    }
                    else if (firstCondCode == ConditionCode.Lte && secondCondCode == ConditionCode.Gte)
                    {
                        minVals.Add(secondCondVal);
                        maxVals.Add(firstCondVal);
                    }
                    else
                        throw new Exception("Invalid comparison in range");
                }
            }
            this._parsedRange = new QueryRange(colNames.ToArray(), minVals.ToArray(), maxVals.ToArray());
        }

        // Make output columns accessible by name
        protected override void FillExpando()
        {
            // Output columns are reachable by name, along with the query itself under "Query". Add
            // throws if a name repeats, including an output column named Query.
            IDictionary<string, object> de = _expando;
            foreach (Column col in OutputColumns)
                de.Add(col.Name, col);
            de.Add("Query", this);
        }
        /// <summary>
        /// Runs once, since an existing QueryImpl returns early. The base table is activated first.
        /// A Query base is chained through its BaseQueryImpl, and any other base uses its
        /// TableImpl.
        /// </summary>
        internal override void Activate()
        {
            if (QueryImpl != null)
                return;

            _baseTable.Activate();
            if (_baseTable is Query)
                QueryImpl = new QueryImpl(((Query)_baseTable).BaseQueryImpl, Name);
            else
                QueryImpl = new QueryImpl(_baseTable.TableImpl, Name);
            foreach (Column colObj in Columns)
            {
                if (colObj is ColumnCopy)
                {
                    // Copies are added by the source column's full original name.
                    QueryImpl.AddColumns(new string[] { colObj.FullOriginalName });
                }
                else
                {
                    ColumnOp col = colObj as ColumnOp;
                    if (col != null)
                    {
                        if (!Op.isGroupOperation(col.OpCode))
                        {
                            var operation = Op.GetOperation(col.OpCode, col.Opts);
                            QueryImpl.AddOperation(operation, Utils.GetColumnNames(col.Args), col.FullOriginalName);
                        }
                        else
                        {
                            // Each group operation shares one Aggregation. It is created on first
                            // use with the group-by names set during parsing or Init.
                            if (QueryImpl.Aggregation == null)
                                QueryImpl.Aggregation = new Aggregation(_groupBy);

                            var op = Op.GetGroupOperation(col.OpCode, col.Opts);
                            // Only the first argument of a group operation is aggregated.
                            QueryImpl.Aggregation.AddOperation(op, col.Args[0].FullOriginalName, col.FullOriginalName); 
                        }

                    }//col != null
                }//colObj is not ColumnCopy
            }// foreach(Column colObj in Columns)
            if (_filter != null)
            {
                // Each column condition becomes a separate Filter2 on that column's
                // implementation. Its values become operator and parameter pairs.
                foreach (ColumnCondition colCondition in _filter.ColConditions)
                {
                    Filter2 filter = new Filter2(colCondition.Column.ColumnImpl);
                    FilterCondition[] conditions;
                    if (colCondition.Values.Values.Count < 1)
                        throw new Exception("Internal error: empty condition");
                    conditions = new FilterCondition[colCondition.Values.Values.Count];
                    for (int i = 0; i < colCondition.Values.Values.Count; i++)
                    {
                        conditions[i] = new FilterCondition();
                        conditions[i].Operator = CondValue.GetConditionOperator(colCondition.Values.Values[i].CondCode);
                        conditions[i].Parameter = colCondition.Values.Values[i].Val;
                    }
                    // With two or more values, the pairs are combined with AND unless UseOr is
                    // set. A single value leaves AndConditions untouched.
                    if (colCondition.Values.Values.Count >= 2)
                        filter.AndConditions = !colCondition.Values.UseOr;
                    filter.Conditions = conditions;
                    QueryImpl.AddFilter(filter);

                }
            }
            if (_range != null)
                QueryImpl.Range = _parsedRange;
        }

        public IDataList Execute()
        {
            return ExecuteInternal();
        }

        internal override IDataList ExecuteInternal()
        {
            // Activation is reused across calls, but each call runs the query again and copies its
            // columns into a fresh table.
            Activate();

            TableImpl impl = new TableImpl(QueryImpl.Meta, Name);
            foreach (var col in QueryImpl.Execute())
                impl.AddColumn(col);
            // The result view starts at row 0 of the new table.
            return new TableView(impl, 0);
        }
    }

    [DataContract]
    public partial class JoinQuery : Query
    {
        /// <summary>
        /// Same pattern as BaseTableName: the live main table's name is used if one is set,
        /// otherwise the stored name.
        /// </summary>
        [DataMember]
        internal string MainTableName
        {
            get { return _mainTable == null ? _mainTableName : _mainTable.Name; }
            private set { _mainTableName = value; }
        }

        /// <summary>
        /// Null until Activate has built at least one join step. After that, queries built on this
        /// join chain from the final joined result.
        /// </summary>
        internal override BaseQueryImpl BaseQueryImpl
        {
            get
            {
                return QueryImpls.Count == 0 ? null : QueryImpls[QueryImpls.Count - 1];
            }
        }

        /// <summary>
        /// A join outputs every column it holds, and assignments to this property are ignored.
        /// </summary>
        internal override List<Column> OutputColumns
        {
            get { return Columns; }
            set { /*uninstall base setter*/ }
        }

        internal JoinQuery(object settings, Table mainTable)
            : this("", mainTable)
        {
        }

        internal JoinQuery(string name, Table mainTable)
            : base(name)
        {
            // Starts with empty column lists and an empty stored main-table name, keeping the
            // given main table reference.
            _mainColumns = new Columns();
            _mainTableName = string.Empty;
            _linkedTables = new List<Columns>();
            _mainTable = mainTable;
            QueryImpls = new List<JoinQueryImpl>();
        }

        /// <summary>
        /// The main table and every linked column set are re-resolved from the workspace.
        /// </summary>
        internal override void Init(Workspace ws)
        {
            base.Init(ws);
            _mainTable = ws.AllTables[MainTableName];
            foreach (var colL in _linkedTables)
                colL.Init(ws);
        }

        // settings object ccontains joined columns
        protected override void ParseSettings(object settings)
        {
            // The base Query parser is not called here, so "*" expansion, grouping and the
            // virtual-copy step do not apply to joins. Properties are read from a dictionary or,
            // failing that, from the object's public properties.
            if (settings is IDictionary<string, object>)
            {
                foreach (var pair in (IDictionary<string, object>)settings)
                    ParseProperty(pair.Key, pair.Value);
            }
            else
            {
                foreach (var pr in settings.GetType().GetProperties())
                    ParseProperty(pr.Name, pr.GetValue(settings, null));
            }

            EnsureMainTableColumns();
            Validate();
        }

        protected override void ParseProperty(string name, object value)
        {
            Column col = value as Column;
            // Only an exact Column, not a subclass, is taken as a single main-table column, and it
            // must belong to the main table.
            if (col != null && typeof(Column) == col.GetType())
            {
                if (col.Table != _mainTable)
                    throw new Exception();

                _mainColumns.Add(col);
                Columns.Add(new ColumnCopy(this, name, col));
                return;
            }
            Columns colL = value as Columns;
            if (colL != null)
            {
                // A column set must have a table. Main-table sets add to _mainColumns, and any
                // other set must carry join columns and becomes the next linked table, in the
                // order given.
                if (colL.Table == null)
                    throw new Exception();

                if (colL.Table == _mainTable)
                {
                    foreach (var c in colL.ColumnList)
                    {
                        _mainColumns.Add(c);
                    }
                }
                else
                {
                    if (colL.JoinCols == null)
                        throw new Exception();

                    _linkedTables.Add(colL);
                }

                foreach (var c in colL.ColumnList)
                {
                    // Linked columns use their alias when one is set, and main-table columns keep
                    // their own name.
                    string colAlias = (c.Table != _mainTable) ? c.Alias ?? c.Name : c.Name;

                    Columns.Add(new ColumnCopy(this, colAlias, c));
                }
                return;
            }
            throw new NotSupportedException();
        }

        internal override void Activate()
        {
            // Runs once, since existing join steps return early.
            if (QueryImpls.Count != 0)
                return;

            _mainColumns.Activate();

            // The previous step may be a table or a query result, so the matching JoinQueryImpl
            // constructor is chosen on each pass.
            object impl = _mainColumns.Impl; // TableImpl or BaseQueryImpl
            foreach (var linked in _linkedTables)
            {

                // Each linked set joins onto the previous result. With main M and linked A and B,
                // step 1 joins M with A, and step 2 joins step 1 with B.
                JoinQueryImpl joinImpl = null;
                if (impl is BaseQueryImpl)
                    joinImpl = new JoinQueryImpl((BaseQueryImpl)impl, Name);
                else
                    joinImpl = new JoinQueryImpl((TableImpl)impl, Name);

                linked.Activate();
                impl = linked.Impl; // TableImpl or BaseQueryImpl
                if (impl is BaseQueryImpl)
                    joinImpl.Link = new JoinLink((BaseQueryImpl)impl, linked.JoinCols.OuterCols.ColumnFullNames, linked.JoinCols.InnerCols.ColumnFullNames, linked.GetAliases());
                else
                    joinImpl.Link = new JoinLink((TableImpl)impl, linked.JoinCols.OuterCols.ColumnFullNames, linked.JoinCols.InnerCols.ColumnFullNames, linked.GetAliases());

                QueryImpls.Add(joinImpl);
                impl = joinImpl;
            }
        }

        internal override IDataList ExecuteInternal()
        {
            Activate();

            // The last join step holds the fully joined result.
            var lastImpl = QueryImpls.Last();
            TableImpl impl = new TableImpl(lastImpl.Meta, Name);
            foreach (var col in lastImpl.Execute())
                impl.AddColumn(col);

            return new TableView(impl, 0);
        }

        private void EnsureMainTableColumns()
        {
            // If any copied column already comes from the main table, nothing is added.
            foreach (var col in Columns)
            {
                var colCopy = col as ColumnCopy;
                if (colCopy != null && colCopy.BaseTable == _mainTable)
                    return;
            }
            // Otherwise every main-table output column is prepended. The backward loop with
            // Insert(0) keeps the table's own order, so columns [X, Y] end up as [X, Y, ...].
            for (var i = _mainTable.OutputColumns.Count - 1; i >= 0; i--)
            {
                var col = _mainTable.OutputColumns[i];
                _mainColumns.Insert(0, col);
                Columns.Insert(0, new ColumnCopy(this, col.Name, col));
            }
        }

        private void Validate()
        {
            // Dictionary.Add throws on a repeated name. For example, a linked column without an
            // alias that shares a name with a main-table column fails here.
            Dictionary<string, Column> seen = new Dictionary<string, Column>();
            foreach (Column col in OutputColumns)
            {
                seen.Add(col.Name, col);
            }
        }
    }
}
