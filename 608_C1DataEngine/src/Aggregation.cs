/*
 * Groups rows by a fixed set of column names and runs each added group operation over them.
 * GetIndex resolves the group-by names against the query's metadata, then builds and caches one
 * grouping index that all later calls reuse. AddOperation gives every operation the same group-by
 * array and keeps its input column names in OpCols. Execute runs the operations in the order they
 * were added; when a filter is passed, it first builds a new grouping index over only the filtered
 * values and gives it to every operation.
 */
using System;
using System.Collections.Generic;

namespace C1.DataEngine
{
    partial class Aggregation
    {
        /// <summary>
        /// The params array is stored as is, so ResolveGroupByNames later rewrites the caller's
        /// array in place.
        /// </summary>
        public Aggregation(params string[] groupBy)
        {
            _groupBy = null;
            _operations = null;
            _opCols = new Dictionary<IOperation, string[]>();
            _groupBy = groupBy;
        }

        public void AddOperation(BaseGroupOperation operation, string column, string result)
        {
            AddOperation(operation, new string[] { column }, result);
        }

        /// <summary>
        /// Adding the same operation twice replaces its entry in _opCols but puts it in the list
        /// twice, so it runs twice.
        /// </summary>
        public void AddOperation(BaseGroupOperation operation, string[] columns, string result)
        {
            operation.GroupBy = _groupBy;
            if (_operations == null) _operations = new List<BaseGroupOperation>();
            _opCols[operation] = columns;
            operation.ResultColumnName = result;
            _operations.Add(operation);
        }

        public List<ColumnImpl> Execute(BaseQueryImpl query, Range range = null, ColumnImpl filter = null)
        {
            // With no operations this returns null, not an empty list.
            if (_operations == null) return null;
            List<ColumnImpl> result = new List<ColumnImpl>();

            // Force regeneration of metadata for filtered oids
            if (filter != null && GetIndex(query) != null)
            {
                // The GetIndex call in the condition also builds and caches _index; with no
                // group-by columns it returns null and the filtered rebuild is skipped.
                IIndex gMap = null;
                if (_index is BaseIndex)
                {
                    BaseIndex index = (BaseIndex)_index;
                    // Reindex valueColumn to by new oids (filter)
                    string vName = new ColumnId(Guid.NewGuid().ToString(), query.Name).FullName;
                    // The copy keeps only the filtered rows, and the GUID name keeps it from
                    // clashing with existing columns of the query.
                    ColumnImpl column = new Copy(index.Values, vName).Exec(null, filter);
                    // Create new index and metadata
                    gMap = new BaseIndex(string.Empty, column, filter);
                }
                else
                {
                    // Any index that is not a BaseIndex is cast to BaseIndex2, the multi-column
                    // case.
                    BaseIndex2 index = (BaseIndex2)_index;
                    // Reindex valueColumn to by new oids (filter)
                    ColumnImpl[] columns = new ColumnImpl[index.Values.Columns.Length];
                    for (int i = 0; i < columns.Length; i++)
                    {
                        string vName = new ColumnId(Guid.NewGuid().ToString(), query.Name).FullName;
                        columns[i] = new Copy(index.Values.Columns[i], vName).Exec(null, filter);
                    }
                    // Create new index and metadata
                    gMap = new BaseIndex2(null, new MultiColumn(columns), filter, null);
                }

                // Create Grouping index
                // Does nothing if index is already created, so metadata is preserved
                gMap.CreateGrouping();

                // Inject new aggregation
                foreach (GroupOperation gop in _operations) gop.Index = gMap;
            }

            foreach (var op in _operations) result.Add(op.Exec(range, filter));
            return result;
        }

        /// <summary>
        /// Each name is replaced by the full name that metadata finds for it, searching from the
        /// previous query.
        /// </summary>
        private void ResolveGroupByNames(BaseQueryImpl query)
        {
            for (int i = 0; i < _groupBy.Length; i++)
                _groupBy[i] = query.Meta.Find(_groupBy[i], query.Previous, true).FullName;
        }

        /// <summary>
        /// An empty array is returned instead of null when nothing was added.
        /// </summary>
        public BaseGroupOperation[] Operations
        {
            get
            {
                if (_operations == null)
                {
                    BaseGroupOperation[] ops = new GroupOperation[0];
                    return ops;
                }
                return _operations.ToArray();
            }
        }

        internal Dictionary<IOperation, string[]> OpCols
        {
            get => _opCols;
        }

        /// <summary>
        /// The query is used only on the first call. After that the cached index is returned
        /// unchanged.
        /// </summary>
        public IIndex GetIndex(BaseQueryImpl query)
        {
            if (_index != null) return _index;
            if (_groupBy == null || _groupBy.Length == 0) return null;
            ResolveGroupByNames(query);
            if (_groupBy.Length == 1) _index = query.Meta.Find(_groupBy[0], null, true).Index;
            else
            {
                ColumnImpl[] cs = new ColumnImpl[_groupBy.Length];
                for (int i = 0; i < _groupBy.Length; i++) 
                    cs[i] = query.Meta.Find(_groupBy[i], null, true);
                _index = new MultiColumn(cs).Index;
            }
            _index.Exec();
            _index.CreateGrouping();
            return _index;
        }
    }
}
