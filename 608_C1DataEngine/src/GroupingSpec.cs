/*
 * Builds and runs grouped aggregations over a pipeline that share one set of group-by columns.
 * CreateIndex resolves those columns through the pipeline's metadata, builds one index over them,
 * executes it, groups it and caches it. Execute then runs every added operation over an optional
 * range or row selection and returns one result column per operation, in the order they were
 * added. With a selection, Execute rebuilds the grouping index from copies of the cached index
 * values, so CreateIndex must already have set that index.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.DataEngine
{
    /// <summary>
    /// Groups pipeline according to given columns
    /// </summary>
    internal class GroupingSpec
    {
        public GroupingSpec(params string[] names)
        {
            _operationParentColumns = new Dictionary<IOperation, string[]>();
            _groupByColumnNames = names;
        }

        /// <summary>
        /// Single-operand shortcut: wraps parentName in a one-element array.
        /// </summary>
        public void AddGroup(BaseGroupOperation operation, string parentName, string resultColumnName)
        {
            AddGroupOperation(operation, new[] { parentName }, resultColumnName);
        }

        public void AddGroupOperation(BaseGroupOperation operation, string[] parentNames, string resultColumnName)
        {
            // Each operation receives the same group-by names array that ConvertToParentNames
            // later rewrites to full parent names.
            operation.GroupBy = _groupByColumnNames;

            if (_operations == null)
            {
                _operations = new List<BaseGroupOperation>();
            }

            // Operand names are kept per operation rather than set on the operation; QueryView
            // reads them through OperandMap when it binds operand columns.
            _operationParentColumns[operation] = parentNames;

            operation.ResultColumnName = resultColumnName;

            _operations.Add(operation);
        }


        public List<ColumnImpl> Execute(TableView2 pipeline, Range range = null, ColumnImpl selection = null)
        {
            if (_operations == null)
            {
                // Null, not an empty list, tells the caller that no grouping results exist;
                // QueryView then keeps its current columns.
                return null;
            }

            var neueColumns = new List<ColumnImpl>();

            if (selection != null)
            {
                // The group-by names are rewritten in place to the full names found relative to
                // the pipeline's parent.
                ConvertToParentNames(pipeline);
                //index for each operation
                IIndex index = null;
                Guid g;
                // The cached index is either a single-column BaseIndex or, otherwise, a BaseIndex2
                // over several columns; each branch copies the index values through the selection.
                if (_columnIndex is BaseIndex)
                {
                    BaseIndex index1 = (BaseIndex)_columnIndex;
                    //Create a second reorder index with new data to match column selection index
                    g = Guid.NewGuid();
                    // A fresh Guid, qualified with the pipeline name, gives each copied column a
                    // name that cannot clash with an existing one.
                    string cName = new QualifiedName(g.ToString(), pipeline.Name).FullName;
                    ColumnImpl cxunfiltered = new Copy(index1.Values, cName).Exec(null, selection);

                    index = new BaseIndex(string.Empty, cxunfiltered, selection);
                }
                else
                {
                    BaseIndex2 index2 = (BaseIndex2)_columnIndex;
                    ColumnImpl[] cxcopies = new ColumnImpl[index2.Values.Columns.Length];
                    for (int i = 0; i < cxcopies.Length; i++)
                    {
                        g = Guid.NewGuid();
                        string cName = new QualifiedName(g.ToString(), pipeline.Name).FullName;

                        cxcopies[i] = new Copy(index2.Values.Columns[i], cName).Exec(null, selection);
                    }

                    index = new BaseIndex2(null, new MultiColumn(cxcopies), selection, null);
                }

                // Grouping must exist before the operations use the index.
                index.CreateGrouping();

                // Every operation is cast to GroupAggregator, and its index is swapped for the
                // selection-based one.
                foreach (var operation in _operations)
                {
                    ((GroupAggregator)operation).Index = index;
                }
            }

            foreach (var operation in _operations)
            {
                neueColumns.Add(operation.Exec(range, selection));
            }

            return neueColumns;

        }

        private void ConvertToParentNames(TableView2 pipeline)
        {
            for (int i = 0; i < _groupByColumnNames.Length; i++)
                _groupByColumnNames[i] = pipeline.Metadata.Find(_groupByColumnNames[i], pipeline.Parent, true).FullName;
        }

        /// <summary>
        /// Returns an empty array, never null, when no operation has been added.
        /// </summary>
        public BaseGroupOperation[] Operations { get { if (_operations == null) return new GroupAggregator[0]; return _operations.ToArray(); } }

        internal Dictionary<IOperation, string[]> OperandMap { get { return _operationParentColumns; } }

        public IIndex CreateIndex(TableView2 pipeline)
        {
            // The index is built once and reused on later calls.
            if (_columnIndex != null)
            {
                return _columnIndex;
            }
            if (_groupByColumnNames == null || _groupByColumnNames.Length == 0)
            {
                return null;
            }

            ConvertToParentNames(pipeline);

            // One group-by column uses that column's own index; several are combined into a
            // MultiColumn index.
            if (_groupByColumnNames.Length == 1)
            {
                _columnIndex = pipeline.Metadata.Find(_groupByColumnNames[0], null, true).Index;
            }
            else
            {
                ColumnImpl[] cx = new ColumnImpl[_groupByColumnNames.Length];
                for (int i = 0; i < _groupByColumnNames.Length; i++)
                {
                    cx[i] = pipeline.Metadata.Find(_groupByColumnNames[i], null, true);
                }

                _columnIndex = new MultiColumn(cx).Index;
            }

            // The index is executed before grouping is created on it.
            _columnIndex.Exec();
            _columnIndex.CreateGrouping();

            return _columnIndex;
        }

        #region Privates

        IIndex _columnIndex;

        /// <summary>
        /// group column by which the pipeline is sorted
        /// </summary>
        private string[] _groupByColumnNames;

        private List<BaseGroupOperation> _operations;

        private Dictionary<IOperation, string[]> _operationParentColumns;

        #endregion

    }
}
