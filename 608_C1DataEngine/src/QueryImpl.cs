using System.Collections.Generic;

namespace C1.DataEngine
{
    partial class QueryImpl : BaseQueryImpl
    {
        /// <summary>
        /// Constructs a query object to execute the operations against the specified source.
        /// </summary>
        /// <param name="table">The metadata of an existing dataset.</param>
        public QueryImpl(TableImpl table) : base(table) {
            _range = null;
            _filterOids = null;
            _queryRange = null;
            _filters = null;
            _operations = null;
            _aggregation = null;
            _projections = new Dictionary<string, string>();
            _opCols = new Dictionary<IOperation, string[]>();
        }

        /// <summary>
        /// Constructs a query object to execute the operations against the output from a previous query.
        /// </summary>
        public QueryImpl(BaseQueryImpl previous) : base(previous) {
            _range = null;
            _filterOids = null;
            _queryRange = null;
            _filters = null;
            _operations = null;
            _aggregation = null;
            _projections = new Dictionary<string, string>();
            _opCols = new Dictionary<IOperation, string[]>();
        }

        /// <summary>
        /// Constructs a query object to execute the operations against the specified source.
        /// </summary>
        /// <param name="table">The metadata of an existing dataset to execute operations against.</param>
        public QueryImpl(TableImpl table, string name) : base(table, name) {
            _range = null;
            _filterOids = null;
            _queryRange = null;
            _filters = null;
            _operations = null;
            _aggregation = null;
            _projections = new Dictionary<string, string>();
            _opCols = new Dictionary<IOperation, string[]>();
        }

        /// <summary>
        /// Constructs a query object to execute the operations against the output from a previous query.
        /// </summary>
        public QueryImpl(BaseQueryImpl previous, string name) : base(previous, name) {
            _range = null;
            _filterOids = null;
            _queryRange = null;
            _filters = null;
            _operations = null;
            _aggregation = null;
            _projections = new Dictionary<string, string>();
            _opCols = new Dictionary<IOperation, string[]>();
        }

        // The column selection made before the first run, kept apart from the output columns.
        private List<ColumnImpl> _selection;

        public override ColumnImpl[] Execute()
        {
            // Steps run in a fixed order: the range must exist before filters and operations use
            // it, and aggregation replaces the column list before Fixup reshapes what is left.
            // A later run starts again from the selection, not from the last run's output.
            _columns = _selection ?? _columns;
            ColumnImpl[] selected = base.Execute();
            _selection = _columns;
            _columns = new List<ColumnImpl>(selected);
            _projections.Clear();
            CreateRange();
            ApplyFilters();
            ExecuteOperations();
            ExecuteAggregation();
            Fixup();
            if (Meta.Autosave) Meta.Save();
            return _columns.ToArray();
        }

        /// <summary>
        /// Define a view or range of entries
        /// </summary>
        public QueryRange Range { get => _queryRange; set => _queryRange = value; }

        /// <summary>
        /// Define a filter over the column's values.
        /// You can add multiple filters.
        /// </summary>
        public void AddFilter(Filter2 filter, string column)
        {
            if (_filters == null) _filters = new List<Filter2>();
            // A column passed here is used only when the filter has no column of its own;
            // otherwise the filter's column wins.
            if (column != null && filter.Columns[0] == null) _opCols[filter] = new string[] { column };
            else _opCols[filter] = new string[] { filter.Columns[0].FullName };
            _filters.Add(filter);
        }

        /// <summary>
        /// Define an operation to be executed over one or more columns
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="columns">An array of column name, or an empty string/null if the operation will be executed over a previously created operation.</param>
        /// <param name="result">The column name to store the result in.</param> 
        public void AddOperation(BaseOperation operation, string[] columns, string result)
        {
            if (_operations == null) _operations = new List<BaseOperation>();
            // Null or empty columns mean the operation works on an earlier result; its result name
            // is resolved into this query's scope when executed.
            _opCols[operation] = columns;
            operation.ResultColumnName = result;
            _operations.Add(operation);
        }

        /// <summary>
        /// Define an aggregation to be computed.
        /// You can define multiple groupings by multiple columns.
        /// </summary>
        public Aggregation Aggregation { get => _aggregation; set => _aggregation = value; }

        private void CreateRange()
        {
            if (_queryRange == null) return;
            // One range column uses that column's own index; several columns build a composite
            // index, with Start and End matched by position.
            if (_queryRange.Columns.Length == 1)
            {
                ColumnImpl col = Meta.Find(_queryRange.Columns[0], Previous, true);
                col.Index.Exec();
                _range = DataEngine.Range.GetRange(col.Index, _queryRange.Start[0], _queryRange.End[0]);
            }
            else
            {
                ColumnImpl[] cols = new ColumnImpl[_queryRange.Columns.Length];
                for (int i = 0; i < _queryRange.Columns.Length; i++)
                    cols[i] = Meta.Find(_queryRange.Columns[i], Previous, true);
                BaseIndex2 index = new MultiColumn(cols).Index;
                index.Exec();
                _range = DataEngine.Range.GetRange(index, _queryRange.Start, _queryRange.End);
            }

        }

        private void ResolveColumns(IOperation operation, Dictionary<IOperation, string[]> opCols)
        {
            operation.ResultColumnName = ResolveColumn(operation.ResultColumnName, Name);
        }

        private string ResolveColumn(string columnName, string parent)
        {
            // Null for an empty name; a name with no table part is placed under the given parent,
            // for example "Sales" with parent "Q1" becomes the full name of Q1's Sales.
            if (string.IsNullOrEmpty(columnName)) return null;
            ColumnId cId = new ColumnId(columnName);
            if (string.IsNullOrEmpty(cId.Table)) cId = new ColumnId(cId.Name, parent);
            return cId.FullName;
        }

        private void UpdateColumnNames()
        {
            string[] projNames = new string[_columns.Count];
            for (int i = 0; i < _columns.Count; i++)
                projNames[i] = _columns[i].FullName;
            UpdateProjections(projNames);
        }

        private void UpdateColumnNames(IOperation operation, Dictionary<IOperation, string[]> opCols = null)
        {
            if (opCols == null) opCols = _opCols;
            ResolveColumns(operation, opCols);
            // Operations with no recorded input columns keep their current Columns and only get
            // their result name resolved.
            if (!opCols.ContainsKey(operation) || opCols[operation] == null) return;
            UpdateProjections(opCols[operation]);
            string[] columnNames = (string[])opCols[operation].Clone();
            ColumnImpl[] columns = new ColumnImpl[columnNames.Length];
            for (int i = 0; i < columnNames.Length; i++)
            {
                string key = columnNames[i];
                // Input names are swapped for the projected column so that the operation reads
                // values laid out in the range or group order.
                if (_projections.ContainsKey(key)) columnNames[i] = _projections[key];
                columns[i] = Meta.FindByFullname(columnNames[i]);
            }
            operation.Columns = columns;
        }

        private void UpdateProjections(string[] columnNames)
        {
            if (columnNames == null || columnNames.Length == 0) return;
            IIndex grouping = null;
            if (_aggregation != null) grouping = _aggregation.GetIndex(this);
            // Grouping wins over the range; with neither one, names are left unprojected.
            if (grouping == null && _range != null)
            {
                IIndex aux = _range.Index;
                grouping = aux != null ? aux : _range.Index2;
            }
            if (grouping == null) return;
            for (int k = 0; k < columnNames.Length; k++)
            {
                string column = columnNames[k];
                // Each projection is computed only once per name in an Execute and then cached.
                if (!_projections.ContainsKey(column))
                {
                    ColumnImpl col = Meta.Find(column, (BaseQueryImpl)null, true);
                    ColumnImpl value = grouping.GetProjection(col, null);
                    _projections[column] = new ColumnId(value).FullName;
                }
            }
        }

        private void ApplyFilters()
        {
            if (_filters == null) return;
            long count = _columns[0].Count;
            foreach (Filter2 f in _filters)
            {
                // Assign transformed column name to the operation
                UpdateColumnNames(f, null);
                // Use the transformed operation to compute oids
                f.Exec(_range);
                // A filter that keeps every row is dropped; otherwise its oids are ANDed with the
                // filters before it.
                if (!(f.OidsColumn.Count == count))
                    _filterOids = _filterOids == null ? f.OidsColumn : f.ApplyAnd(_filterOids);
            }
        }

        private void ExecuteOperations()
        {
            if (_operations == null) return;
            foreach (BaseOperation operation in _operations)
            {
                UpdateColumnNames(operation, null);
                ColumnImpl result = operation.Exec(_range, _filterOids);
                _columns.Add(result);
                ColumnId cId = new ColumnId(result);
                string key = cId.FullName;
                // Results computed under a range or grouping are already projected, so they map to
                // themselves.
                if (_range != null || HasAggregation) _projections[key] = key;
            }
        }

        private void ExecuteAggregation()
        {
            if (_aggregation == null) return;
            BaseGroupOperation[] bops = _aggregation.Operations;
            for (int i = 0; i < bops.Length; i++)
                UpdateColumnNames(bops[i], _aggregation.OpCols);
            // Execute aggregation
            List<ColumnImpl> result = _aggregation.Execute(this, _range, _filterOids);
            if (result == null) return;
            // Aggregation output replaces all earlier columns, and each result maps to itself so
            // Fixup leaves it alone.
            _columns = result;
            for (int k = 0; k < _columns.Count; k++)
            {
                string key = new ColumnId(_columns[k]).FullName;
                _projections[key] = key;
            }
        }

        private void Fixup()
        {
            if (HasAggregation){
                // Nothing to fix
            }else{
                if (_range != null && _filterOids == null)
                {
                    UpdateColumnNames();
                    for (int i = 0; i < _columns.Count; i++)
                    {
                        // Only columns still at full length are copied down to the range; columns
                        // already at range length stay as they are.
                        if (_columns[i].Count > _range.Length)
                        {
                            string key = new ColumnId(_columns[i]).FullName;
                            ColumnImpl pc = Meta.Find(_projections[key], (BaseQueryImpl)null, true);
                            _columns[i] = new Copy(pc, new ColumnId(_columns[i].Name, _name).FullName).Exec(_range);
                        }
                    }
                }
                if (_filterOids != null)
                {
                    UpdateColumnNames();
                    for (int i = 0; i < _columns.Count; i++)
                    {
                        string name = new ColumnId(_columns[i].Name, _name).FullName;
                        if (_projections.ContainsKey(_columns[i].FullName))
                            _columns[i] = Meta.Find(_projections[_columns[i].FullName], (BaseQueryImpl)null, true);
                        // Columns longer than the filtered oid set are copied through the filter
                        // oids under this query's name.
                        if (_columns[i].Count > _filterOids.Count)
                            _columns[i] = new Copy(_filterOids.Meta.FindByFullname(_columns[i].FullName), name).Exec(null, _filterOids);
                    }
                }
            }
        }

        private bool HasAggregation
        {
            get => _aggregation != null && _aggregation.Operations != null && _aggregation.Operations.Length != 0;
        }
    }
}
