/*
 * Runs one query step over the columns of the previous query, in a fixed order: select a row
 * range, apply filters, compute operations, aggregate, then trim the results. Shared state links
 * these steps: _range holds the rows picked by QueryRange, _filterOids holds the rows that pass
 * all filters, combined by AND, and _opCols records the source column names of each filter or
 * operation. _projections maps a column's full name to the name of that column projected through
 * the grouping or range index. Operations therefore read values in index order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.DataEngine
{
    // Query:
    //  = columns => initial list of columns;
    //  = _name  => name of the query;
    //  = _previous => previous query;
    //  "Execute" is the main function:
    //    Returns the final columns list after all transformations (filters, ranges, etc).
    //  Basic manipulation methods:
    //  = AddFilter => adds a Filter2 object to the query.
    //  = AddOperation => adds a BaseOperation to the query.
    //  = AddColumns => keep columns after the execution of the query
    //  = RemoveColumns => remove columns after the execution of the query
    internal partial class QueryImpl : BaseQueryImpl
    {
        public QueryImpl(TableImpl table) : base(table)
        {
            // Each constructor sets up the same two dictionaries; the base constructor sets up the
            // previous query and metadata.
            _projections = new Dictionary<string, string>();
            _opCols = new Dictionary<IOperation, string[]>();
        }

        public QueryImpl(BaseQueryImpl previous) : base(previous)
        {
            _projections = new Dictionary<string, string>();
            _opCols = new Dictionary<IOperation, string[]>();
        }

        public QueryImpl(TableImpl table, string name) : base(table, name)
        {
            _projections = new Dictionary<string, string>();
            _opCols = new Dictionary<IOperation, string[]>();
        }

        public QueryImpl(BaseQueryImpl previous, string name) : base(previous, name)
        {
            _projections = new Dictionary<string, string>();
            _opCols = new Dictionary<IOperation, string[]>();
        }       

        public override ColumnImpl[] Execute()
        {
            // base.Execute re-runs the whole chain of previous queries first.
            _columns = new List<ColumnImpl>(base.Execute());
            // The order matters: filters and operations read _range, operations and aggregation
            // read _filterOids, and Fixup trims whatever the earlier steps produced.
            CreateRange();
            ApplyFilters();
            ExecuteOperations();
            ExecuteAggregation();
            Fixup();
            if (Meta.Autosave) Meta.Save();
            return _columns.ToArray();
        }

        public QueryRange Range
        {
            get { return _queryRange; }
            set { _queryRange = value; }
        }

        public void AddFilter(Filter2 filter, string column)
        {
            if (_filters == null) _filters = new List<Filter2>();
            // The given column name is used only when the filter has no bound column; otherwise
            // the bound column's full name wins.
            if ((column != null) && (filter.Columns[0] == null))
                _opCols[filter] = new string[] { column };
            else
                _opCols[filter] = new string[] { filter.Columns[0].FullName };
            _filters.Add(filter);
        }

        public void AddOperation(BaseOperation operation, string[] columns, string result)
        {
            // Operations run in insertion order, and each result is appended to the query's
            // columns.
            if (_operations == null) _operations = new List<BaseOperation>();            
            _opCols[operation] = columns;            
            operation.ResultColumnName = result;
            _operations.Add(operation);
        }
        public Aggregation Aggregation
        {
            get { return _aggregation; }
            set { _aggregation = value; }
        }

        void CreateRange()
        {
            if (_queryRange == null) return;
            ColumnImpl col;
            if (_queryRange.Columns.Length == 1)
            {
                // The range column is looked up from the previous query, and its index is executed
                // before GetRange reads it.
                col = Meta.Find(_queryRange.Columns[0], Previous, true);
                col.Index.Exec();
                _range = DataEngine.Range.GetRange(col.Index, _queryRange.Start[0], _queryRange.End[0]);
            }
            else
            {
                ColumnImpl[] colSet = new ColumnImpl[_queryRange.Columns.Length];
                for (int i = 0; i < _queryRange.Columns.Length; i++) colSet[i] = Meta.Find(_queryRange.Columns[i], Previous, true);
                var index = new MultiColumn(colSet).Index;
                index.Exec();
                _range = DataEngine.Range.GetRange(index, _queryRange.Start, _queryRange.End);
            }
        }

        void ResolveColumns(IOperation operation, Dictionary<IOperation, string[]> opCols)
        {
            // Only the result name is qualified here; the opCols argument is not read.
            operation.ResultColumnName = ResolveColumn(operation.ResultColumnName, Name);
        }

        string ResolveColumn(string columnName, string parent)
        {
            // A name with no table part gets this query's name as its table, so a result called
            // "Total" becomes a column of this query.
            if (string.IsNullOrEmpty(columnName)) return null;
            ColumnId nameId = new ColumnId(columnName);
            if (string.IsNullOrEmpty(nameId.Table)) nameId = new ColumnId(nameId.Name, parent);
            return nameId.FullName;
        }

        void UpdateColumnNames()
        {
            string[] cols = new string[_columns.Count];
            for (int i = 0; i < _columns.Count; i++)
                cols[i] = _columns[i].FullName;
            UpdateProjections(cols);
        }

        void UpdateColumnNames(IOperation operation, Dictionary<IOperation, string[]> opCols = null)
        {
            if (opCols == null) opCols = _opCols;
            ResolveColumns(operation, opCols);
            // An operation with no recorded source columns keeps its Columns and only gets its
            // result name qualified.
            if (!opCols.ContainsKey(operation) || opCols[operation] == null) return;
            UpdateProjections(opCols[operation]);
            // cols is the array stored in opCols, so the projected names written below replace the
            // stored names.
            string[] cols = opCols[operation];
            ColumnImpl[] colSet = new ColumnImpl[cols.Length];
            for (int j = 0; j < cols.Length; j++)
            {
                string fname = cols[j];
                if (_projections.ContainsKey(fname)) cols[j] = _projections[fname];
                colSet[j] = Meta.FindByFullname(cols[j]);
            }
            operation.Columns = colSet;
        }

        void UpdateProjections(string[] columnNames)
        {
            if (columnNames == null || columnNames.Length == 0) return;
            IIndex index = null;
            // A grouping index takes precedence over the range index; with neither, names are left
            // unprojected.
            if (_aggregation != null) index = _aggregation.GetIndex(this);         
            if (index == null && _range != null)
                index = _range.Index ?? _range.Index2;
            if (index == null) return;
            for (int j = 0; j < columnNames.Length; j++)
            {
                string cname = columnNames[j];
                // Each name is projected at most once per query, and later calls reuse the cached
                // projection.
                if (!_projections.ContainsKey(cname))
                {
                    ColumnImpl column = Meta.Find(cname);
                    ColumnImpl column2 = index.GetProjection(column);
                    _projections[cname] = new ColumnId(column2).FullName;
                }
            }
        }

        void ApplyFilters()
        {
            if (_filters == null) return;
            // The first column's row count stands for the full row count, so at least one column
            // must exist.
            long fullCount = _columns[0].Count;
            foreach (Filter2 filter in _filters)
            {
                UpdateColumnNames(filter);
                filter.Exec(_range);
                // A filter that keeps every row does not narrow the result; for example, with 100
                // rows, a filter keeping 100 is skipped, while one keeping 40 starts or narrows
                // _filterOids.
                if (filter.OidsColumn.Count != fullCount)
                {
                    _filterOids = _filterOids == null ? filter.OidsColumn : (filter.ApplyAnd(_filterOids));
                }
            }
        }

        void ExecuteOperations()
        {
            if (_operations == null) return;
            foreach (BaseOperation operation in _operations)
            {
                UpdateColumnNames(operation);
                ColumnImpl col = operation.Exec(_range, _filterOids);                
                _columns.Add(col);
                string name = new ColumnId(col).FullName;
                // The result was computed under the range and filter already, so it maps to itself
                // and is not projected again.
                if (_range != null || HasAggregation) _projections[name] = name;
            }
        }

        void ExecuteAggregation()
        {
            if (_aggregation == null) return;
            BaseGroupOperation[] operations = _aggregation.Operations;
            for (int i = 0; i < operations.Length; i++)
                UpdateColumnNames(operations[i], _aggregation.OpCols);
            // The list is null when the aggregation holds no operations, and the columns then stay
            // as they are.
            var list = _aggregation.Execute(this, _range, _filterOids);
            if (list == null) return;
            // Aggregated results replace every column, so columns that are not aggregated are
            // dropped.
            _columns = list;
            for (int i = 0; i < _columns.Count; i++)
            {
                string name = new ColumnId(_columns[i]).FullName;
                _projections[name] = name;
            }
        }

        void Fixup()
        {
            // Aggregated columns are already one row per group and need no trimming.
            if (HasAggregation) return;
            if (_range != null && _filterOids == null)
            {
                UpdateColumnNames();
                for (int i = 0; i < _columns.Count; i++)
                {
                    // Only columns longer than the range are copied; for example, a 1000-row
                    // column under a 50-row range becomes a 50-row copy named under this query,
                    // while operation results of range length stay as they are.
                    if (_columns[i].Count > _range.Length)
                    {
                        string name = new ColumnId(_columns[i]).FullName;
                        ColumnImpl column = Meta.Find(_projections[name]);
                        _columns[i] = new Copy(column, new ColumnId(_columns[i].Name, _name).FullName).Exec(_range);
                    }
                }
            }
            if (_filterOids != null)
            {
                UpdateColumnNames();
                for (int i = 0; i < _columns.Count; i++)
                {
                    string name = new ColumnId(_columns[i].Name, _name).FullName;
                    // The projected column is used first, so the copy below reads values in index
                    // order.
                    if (_projections.ContainsKey(_columns[i].FullName))
                        _columns[i] = Meta.Find(_projections[_columns[i].FullName]);
                    // A column longer than the filtered row count is copied so that it keeps only
                    // the filtered rows.
                    if (_columns[i].Count > _filterOids.Count)
                    {
                        _columns[i] = new Copy(_filterOids.Meta.FindByFullname(_columns[i].FullName), name).Exec(null, _filterOids);
                    }
                }
            }
        }

        /// <summary>
        /// True only when the aggregation holds at least one group operation.
        /// </summary>
        private bool HasAggregation { get { return _aggregation != null && _aggregation.Operations != null && _aggregation.Operations.Length > 0; } }
    }
}
