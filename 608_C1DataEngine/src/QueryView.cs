/*
 * Derives a view from its parent by running, in order, a row range selection, filters, computed
 * columns, grouped aggregations and finally projections onto the selected rows. The stages share
 * state: ApplyReorder sets _lastRange from a FilterSpec, and ApplyFilters combines filter results
 * into the row-id column _lastOids. m_projectedColumns maps a parent column's full name to the
 * full name of its projection through the active index, so operations read projected data rather
 * than unsorted parent data. Operation operands are recorded by name when added and bound to
 * actual columns only during Resolve.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.DataEngine
{
    /// <summary>
    /// Pipeline may include row selections reorder and grouports
    /// </summary>
    internal class QueryView : TableView2
    {
        #region Lifecycle

        public QueryView(TableImpl table) : base(table)
        {
            // Every constructor creates the two dictionaries because later steps write into them
            // unconditionally.
            m_projectedColumns = new Dictionary<string, string>();
            m_operationParentColumns = new Dictionary<IOperation, string[]>();
        }



        public QueryView(TableView2 pipeline)
            : base(pipeline)
        {
            m_projectedColumns = new Dictionary<string, string>();
            m_operationParentColumns = new Dictionary<IOperation, string[]>();
        }


        public QueryView(TableImpl table, string guid) : base(table, guid)
        {
            m_projectedColumns = new Dictionary<string, string>();
            m_operationParentColumns = new Dictionary<IOperation, string[]>();
        }

        public QueryView(TableView2 pipeline, string guid) : base(pipeline, guid)
        {
            m_projectedColumns = new Dictionary<string, string>();
            m_operationParentColumns = new Dictionary<IOperation, string[]>();
        }

        #endregion

        public override ColumnImpl[] Resolve()
        {
            // The stage order matters: filters and operations read _lastRange, grouping reads
            // _lastRange and _lastOids, and projections read both.
            _selectedColumns = new List<ColumnImpl>(base.Resolve());

            ApplyReorder();
            ApplyFilters();
            ApplyColumnOperations();
            ApplyGrouping();
            ApplyProjections();

            if (Metadata.Autosave)
            {
                Metadata.Save();
            }

            return _selectedColumns.ToArray();
        }

        public FilterSpec Filter { get { return _selection; } set { _selection = value; } }

        public void AddFilter(Filter2 filter, string columnName)
        {
            if (m_filters == null)
            {
                m_filters = new List<Filter2>();
            }

            // An explicit column name is used only when the filter has no column yet; otherwise
            // the filter's first column's full name is recorded and columnName is ignored.
            if (columnName != null && filter.Columns[0] == null)
            {
                m_operationParentColumns[filter] = new[] { columnName };
            }
            else
            {
                m_operationParentColumns[filter] = new[] { filter.Columns[0].FullName };
            }

            m_filters.Add(filter);
        }


        public void AddOperation(OperationBase operation, string[] columnNames, string resultColumnName)
        {
            if (m_operations == null)
            {
                m_operations = new List<OperationBase>();
            }

            // Operand names are looked up and bound to columns in ApplyOperation when Resolve
            // runs.
            m_operationParentColumns[operation] = columnNames;
            operation.ResultColumnName = resultColumnName;

            m_operations.Add(operation);
        }

        public GroupingSpec Grouping { get { return _grouping; } set { _grouping = value; } }

        #region Operations

        /// <summary>
        /// Applies selection and reorder (if any)
        /// </summary>
        private void ApplyReorder()
        {
            if (_selection == null)
            {
                return;
            }

            ColumnImpl columnBeforeReorder;
            // One name uses that column's own index; several names are combined into a MultiColumn
            // index, and the range is taken over all values and options at once.
            if (_selection.Names.Length == 1)
            {
                columnBeforeReorder = Metadata.Find(_selection.Names[0], Parent, true);
                columnBeforeReorder.Index.Exec();

                _lastRange = Range.GetRange(columnBeforeReorder.Index, _selection.Values[0], _selection.Options[0]);
            }
            else
            {
                ColumnImpl[] cxbr = new ColumnImpl[_selection.Names.Length];
                for (int i = 0; i < _selection.Names.Length; i++)
                {
                    cxbr[i] = Metadata.Find(_selection.Names[i], Parent, true);
                }

                BaseIndex2 i2 = new MultiColumn(cxbr).Index;
                i2.Exec();

                _lastRange = Range.GetRange(i2, _selection.Values, _selection.Options);
            }
        }

        private void ConvertParentColumn(IOperation operation, Dictionary<IOperation, string[]> parentColumnsDict)
        {
            // An unqualified result name is qualified with this view's name; a name that already
            // has a table part is kept, and null or empty becomes null.
            operation.ResultColumnName = GetParentColumnName(operation.ResultColumnName, Name);
        }

        private string GetParentColumnName(string name, string parentName)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            QualifiedName namePack = new QualifiedName(name);
            if (string.IsNullOrEmpty(namePack.TableName))
            {
                namePack = new QualifiedName(namePack.ColumnName, parentName);
            }
            return namePack.FullName;
        }


        /// <summary>
        /// Get column names and convert them to column names of the previous pipeline
        /// </summary>
        private void ProcessColumns()
        {
            string[] names = new string[_selectedColumns.Count];
            for (int i = 0; i < _selectedColumns.Count; i++)
            {
                names[i] = _selectedColumns[i].FullName;
            }

            UpdateProjections(names);
        }

        private void ApplyOperation(IOperation operation, Dictionary<IOperation, string[]> parentColumnsDict = null)
        {
            if (parentColumnsDict == null)
            {
                parentColumnsDict = m_operationParentColumns;
            }

            ConvertParentColumn(operation, parentColumnsDict);

            // Operations without recorded operands keep their current columns.
            if (!parentColumnsDict.ContainsKey(operation) || parentColumnsDict[operation] == null)
            {
                return;
            }

            // Operands are projected first, so each parent name can be replaced by its
            // projection's full name.
            UpdateProjections(parentColumnsDict[operation]);

            string[] parentNames = parentColumnsDict[operation];
            ColumnImpl[] columns = new ColumnImpl[parentNames.Length];
            for (int i = 0; i < parentNames.Length; i++)
            {
                string pn = parentNames[i];
                if (m_projectedColumns.ContainsKey(pn))
                {
                    // The replacement is written into the stored array itself, so later calls see
                    // the projected names.
                    parentNames[i] = m_projectedColumns[pn];
                }
                columns[i] = Metadata.FindByFullname(parentNames[i]);
            }

            operation.Columns = columns;

        }

        private void UpdateProjections(string[] parents)
        {
            if (parents == null || parents.Length == 0)
            {
                return;
            }

            IIndex index = null;
            // A grouping index takes precedence; otherwise the reorder index, or the multi-column
            // index when there is none.
            if (_grouping != null)
            {
                index = _grouping.CreateIndex(this);
            }

            if (index == null && _lastRange != null)
            {
                IIndex columnBeforeReorderIndex = _lastRange.Index;
                index = columnBeforeReorderIndex ?? _lastRange.Index2;
            }

            if (index == null)
            {
                return;
            }

            for (int i = 0; i < parents.Length; i++)
            {
                string parent = parents[i];
                // A projection is made once per parent column and then reused from the map.
                if (!m_projectedColumns.ContainsKey(parent))
                {
                    ColumnImpl parentColumn = Metadata.Find(parent, null, true);
                    ColumnImpl projection = index.GetProjection(parentColumn, null);
                    QualifiedName names = new QualifiedName(projection);
                    m_projectedColumns[parent] = names.FullName;
                }
            }
        }


        private void ApplyFilters()
        {
            if (m_filters == null)
            {
                return;

            }

            // A filter whose row-id column has as many rows as the first selected column is left
            // out of _lastOids; each other filter's ids are ANDed with the ones gathered so far.
            long selectionCount = _selectedColumns[0].Count;
            foreach (Filter2 filter in m_filters)
            {
                ApplyOperation(filter);
                filter.Exec(_lastRange, null);

                if (filter.OidsColumn.Count != selectionCount)
                {
                    _lastOids = _lastOids == null ? filter.OidsColumn : filter.ApplyAnd(_lastOids);
                }
            }
        }

        private void ApplyColumnOperations()
        {
            if (m_operations == null)
            {
                return;
            }

            foreach (OperationBase operation in m_operations)
            {
                ApplyOperation(operation);

                ColumnImpl r = operation.Exec(_lastRange, _lastOids);
                _selectedColumns.Add(r);

                string fullName = new QualifiedName(r).FullName;
                // With a range or grouping active, a computed column is already in projected
                // order, so it maps to itself and is not projected again.
                if (_lastRange != null || HasGroupOperation)
                {
                    m_projectedColumns[fullName] = fullName;
                }
            }
        }

        private void ApplyGrouping()
        {
            if (_grouping == null)
            {
                return;
            }

            BaseGroupOperation[] operations = _grouping.Operations;
            foreach (var operation in operations)
            {
                ApplyOperation(operation, _grouping.OperandMap);
            }

            List<ColumnImpl> resultColumns = _grouping.Execute(this, _lastRange, _lastOids);
            if (resultColumns == null)
            {
                return;
            }

            // Grouping results replace the whole column list, and each maps to itself for later
            // lookups.
            _selectedColumns = resultColumns;
            for (int i = 0; i < _selectedColumns.Count; i++)
            {
                string fullName = new QualifiedName(_selectedColumns[i]).FullName;
                m_projectedColumns[fullName] = fullName;
            }
        }

        /// <summary>
        /// Replaces columns with their projections over the last range or row selection
        /// </summary>
        private void ApplyProjections()
        {
            // Grouped results are already reduced, so no projection is applied.
            if (HasGroupOperation)
            {
                return;
            }

            if (_lastRange != null && _lastOids == null)
            {
                ProcessColumns();
                for (int i = 0; i < _selectedColumns.Count; i++)
                {
                    // Only columns longer than the range are copied, through their projection,
                    // into a column qualified by this view's guid; for example, a range of 10 rows
                    // leaves a 10-row column as is.
                    if (_selectedColumns[i].Count > _lastRange.Length)
                    {
                        string fullName = new QualifiedName(_selectedColumns[i]).FullName;
                        ColumnImpl projection = Metadata.Find(m_projectedColumns[fullName], null, true);
                        _selectedColumns[i] = new Copy(projection, new QualifiedName(_selectedColumns[i].Name, _guid).FullName).Exec(_lastRange, null);
                    }
                }
            }

            if (_lastOids != null)
            {
                ProcessColumns();
                for (int i = 0; i < _selectedColumns.Count; i++)
                {
                    string copyName = new QualifiedName(_selectedColumns[i].Name, _guid).FullName;
                    if (m_projectedColumns.ContainsKey(_selectedColumns[i].FullName))
                    {
                        // A column is first replaced by its projection when one is known.
                        _selectedColumns[i] = Metadata.Find(m_projectedColumns[_selectedColumns[i].FullName], null, true);
                    }

                    // Columns longer than the row-id column are copied through those ids, matched
                    // by full name in the ids' metadata.
                    if (_selectedColumns[i].Count > _lastOids.Count)
                    {
                        _selectedColumns[i] = new Copy(_lastOids.Meta.FindByFullname(_selectedColumns[i].FullName), copyName).Exec(null, _lastOids);
                    }
                }
            }
        }

        #endregion

        #region Private members

        /// <summary>
        /// Keyed and valued by full column names.
        /// </summary>
        private Dictionary<string, string> m_projectedColumns;

        private Dictionary<IOperation, string[]> m_operationParentColumns;

        private FilterSpec _selection;

        private List<Filter2> m_filters;

        private List<OperationBase> m_operations;

        private GroupingSpec _grouping;

        /// <summary>
        /// Null when no FilterSpec is set.
        /// </summary>
        private Range _lastRange;

        /// <summary>
        /// Null while no filter has narrowed the rows.
        /// </summary>
        private ColumnImpl _lastOids;

        private bool HasGroupOperation
        {
            get
            {
                return _grouping != null && _grouping.Operations != null && _grouping.Operations.Length != 0;
            }
        }
        #endregion
    }
}
