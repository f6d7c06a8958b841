/*
 * Groups rows by one or more columns and runs a list of group operations over those groups,
 * keeping the source column names each operation reads in OpCols. GetIndex resolves the group-by
 * names against the query's metadata, then builds and caches one grouping index. Execute reads
 * that index, hands each operation the optional range and filter, and collects one result column
 * per operation, in the order the operations were added. When a filter is given, Execute builds a
 * temporary index over only the filtered group values and points every operation at it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.DataEngine
{
    // The Aggregation class contains group by definitions and list of operations.
    internal partial class Aggregation
    {

        public Aggregation(params string[] groupBy)
        {
            _opCols = new Dictionary<IOperation, string[]>();
            // The array is stored as given, and ResolveGroupByNames later rewrites its entries in
            // place to full names.
            _groupBy = groupBy;
        }

        public void AddOperation(BaseGroupOperation operation, string column, string result)
        {
            AddOperation(operation, new string[] { column }, result);
        }

        public void AddOperation(BaseGroupOperation operation, string[] columns, string result)
        {
            // Every operation shares this same group-by array, so resolving names later updates
            // all of them at once.
            operation.GroupBy = _groupBy;
            if (_operations == null) _operations = new List<BaseGroupOperation>();            
            // Keyed by operation instance: adding the same operation twice overwrites its columns
            // here but lists it twice in _operations.
            _opCols[operation] = columns;
            operation.ResultColumnName = result;
            _operations.Add(operation);
        }

        /// <summary>
        /// Executes the aggregation in the filtered data using the groupings of the Index.
        /// </summary>
        public List<ColumnImpl> Execute(BaseQueryImpl query, Range range = null, ColumnImpl filter = null)
        {
            // Returns null, not an empty list, when no operation was added; QueryImpl checks for
            // null and then leaves its columns unchanged.
            if (_operations == null) return null;            
            List<ColumnImpl> result = new List<ColumnImpl>();
            // GetIndex builds and caches _index on its first call, so the grouping exists before
            // it is narrowed by the filter.
            if (filter != null && GetIndex(query) != null)
            {
                IIndex index = null;
                if (_index is BaseIndex)
                {
                    var tempBInd = (BaseIndex)_index;
                    // A fresh Guid gives each temporary copy its own column name under this query.
                    string name = new ColumnId(Guid.NewGuid().ToString(), query.Name).FullName;
                    // Copies only the group values of the rows the filter keeps.
                    ColumnImpl filterValues = new Copy(tempBInd.Values, name).Exec(null, filter);
                    index = new BaseIndex(string.Empty, filterValues, filter);
                }
                else
                {
                    BaseIndex2 tempBInd = (BaseIndex2)_index;
                    ColumnImpl[] cols = new ColumnImpl[tempBInd.Values.Columns.Length];
                    for (int i = 0; i < cols.Length; i++)
                    {
                        string name = new ColumnId(Guid.NewGuid().ToString(), query.Name).FullName;
                        cols[i] = new Copy(tempBInd.Values.Columns[i], name).Exec(null, filter);
                    }                    
                    var filterValues = new MultiColumn(cols);
                    index = new BaseIndex2((MultiColumn)null, filterValues, filter, (ColumnImpl)null);
                }
                // Grouping the filtered values makes each group count only filtered rows.
                index.CreateGrouping();
                foreach (BaseGroupOperation op in _operations)
                    ((GroupOperation)op).Index = index;
            }
            foreach (BaseGroupOperation operation in _operations)
            {
                result.Add(operation.Exec(range, filter));
            }
            // The filtered index is for this run only: the group-by names make the next run
            // group by the whole columns again.
            if (filter != null && _index != null)
                foreach (BaseGroupOperation op in _operations)
                    op.GroupBy = _groupBy;
            return result;
        }

        void ResolveGroupByNames(BaseQueryImpl query)
        {
            for (int i = 0; i < _groupBy.Length; i++)
            {
                // Names are looked up starting from the previous query; this runs only until
                // _index is cached.
                _groupBy[i] = query.Meta.Find(_groupBy[i], query.Previous).FullName;
            }
        }

        public BaseGroupOperation[] Operations
        {
            get 
            {
                if (_operations == null)
                {
                    // An empty array lets callers test Length or loop without a null check.
                    BaseGroupOperation[] empty = new GroupOperation[0];
                    return empty;
                }
                return _operations.ToArray();
            }
        }

        internal Dictionary<IOperation, string[]> OpCols { get { return _opCols; } }

        public IIndex GetIndex(BaseQueryImpl query)
        {
            if (_index != null) return _index;
            if (_groupBy == null || _groupBy.Length == 0) return null;
            ResolveGroupByNames(query);
            // A single group-by column uses its own index; several are combined into one
            // MultiColumn index.
            if (_groupBy.Length == 1)
            {
                _index = query.Meta.Find(_groupBy[0]).Index;
            }
            else
            {
                ColumnImpl[] cols = new ColumnImpl[_groupBy.Length];
                for (int i = 0; i < _groupBy.Length; i++)
                    cols[i] = query.Meta.Find(_groupBy[i]);
                MultiColumn multiCol = new MultiColumn(cols);
                _index = multiCol.Index;
            }
            // The index is executed before grouping is created from it.
            _index.Exec();
            _index.CreateGrouping();
            return _index;
        }
    }
}
