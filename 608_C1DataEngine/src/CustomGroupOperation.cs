using System;
using System.Collections.Generic;
using static C1.DataEngine.Metadata;
using C1.Util;
#if !SSE
#endif


namespace C1.DataEngine
{
    internal partial class CustomGroupOperation : BaseGroupOperation
    {
        public CustomGroupOperation(string name, Type resultType, GroupOpCallback callback)
        {
            _iIndex = null;
            _rangeGroups = null;

            Init(name, resultType, callback);
        }

        public CustomGroupOperation(string name, IColumn column, IColumn groupBy, string resultColumn, Type resultType, GroupOpCallback callback)
        {
            _iIndex = null;
            _rangeGroups = null;

            Init(name, resultType, callback);

            MultiColumn mc = column is MultiColumn ? column as MultiColumn : new MultiColumn(new ColumnImpl[] { column as ColumnImpl });

            _column = mc;
            _columns = mc.Columns;

            _iIndex = groupBy != null ? groupBy.IIndex : null;

            _resultColumnName = resultColumn;
        }

        void Init(string name, Type resultType, GroupOpCallback callback)
        {
            _name = name;
            _resultColumnType = resultType;
            _callback = callback;
        }

        public override ColumnImpl[] Columns
        {
            get { return _columns; }
            set
            {
                _columns = value;
                _column = new MultiColumn(_columns);
            }
        }

        public override Type GetResultDisplayType()
        {
            return _resultColumnType;
        }

        /// <summary>
        /// Index to be used for grouping data before aggregating.
        /// </summary>
        internal IIndex Index
        {
            set
            {
                _iIndex = value;
                _groupByNames = null;
            }
            get
            {
                return _iIndex;
            }
        }
        
        public override string GetResultTable()
        {
            if (_columns == null || _columns.Length == 0)
                return "";
            return _columns[0].Table;
        }

        /// <summary>
        /// Executes the operation. After successful execution of this method, the resulting column is stored inside the 
        /// Operation object, and it can be accessed through the external table to which the operation was added.
        /// </summary>
        /// <param name="range"> Range as limits for processing operation. Null tells Dataengine to process operation up 
        /// to the end of shortest column.</param>
        /// <param name="filterOids">An optional parameter used mostly for internal purposes only.</param>
        /// <returns>An instance of ColumnImpl class representing the resulting column.</returns>
        public override ColumnImpl Exec(Range range = null, ColumnImpl filterOids = null)
        {
            Log.StartOperation(this);
            if (filterOids != null)
                range = null;
            if (filterOids != null && _column.Count == filterOids.Count)
                filterOids = null;
            _filterOids = filterOids;

            _range = range;

            if (_groupByNames != null && _groupByNames.Length == 1)
            {
                _iIndex = Meta.FindByFullname(_groupByNames[0]).Index;
            }
            else if (_groupByNames != null && _groupByNames.Length > 1)
            {
                ColumnImpl[] cols = new ColumnImpl[_groupByNames.Length];
                for (int i = 0; i < _groupByNames.Length; i++) cols[i] = Meta.FindByFullname(_groupByNames[i]);
                _iIndex = new MultiColumn(cols).Index;
            }

            if (_iIndex != null)
            {
                _iIndex.Exec();
                _iIndex.CreateGrouping();
            }

            _range = range == null ? new Range(0, (_iIndex != null ? _iIndex.Count : _column.Count) - 1) : range;

            ColumnImpl cached = Meta.PrepareOperation(this);
            if (cached != null) _resultColumn = cached;

            if (_resultColumn == null)
            {
                bool keepFile = Meta.KeepFiles == KeepFileType.Results;
                string newName = string.IsNullOrEmpty(_resultColumnName) ? ColumnImpl.GenerateName(keepFile ? GetResultTable() : null) : _resultColumnName;
                _resultColumn = ColumnImpl.Get(Meta, newName, _resultColumnType, 0, null);
            }

            try
            {
                LockColumns();

                ColumnImpl groups;
                long count = _iIndex == null ? _column.Count : _iIndex.Count;
                if (_iIndex == null)
                    groups = Utils.CreateOneGroup(_column.Meta, _column.Count);
                else
                    groups = _iIndex.Groups;

                if (_range.Length < count)
                {
                    long start = _range.StartPosition + 1;
                    long end = _range.EndPosition + 1;
                    _rangeGroups = Range.GetRange(groups, start, end);
                }
                else
                    _rangeGroups = new Range(0, groups.Count - 1);

                if (cached != null && cached.Count == _rangeGroups.Length)
                {
                    Log.EndOperation(this);
                    return cached;
                }

                Meta.Add(this);

                _resultColumn.Resize(_resultColumn.ItemSize * _rangeGroups.Length);

                _column.BeginRead();
                groups.BeginRead();
                _resultColumn.BeginWrite();
                if (_filterOids != null)
                    _filterOids.BeginRead();

                process(groups);

                if (_filterOids != null)
                    _filterOids.EndRead();
                _column.EndRead();
                groups.EndRead();
                _resultColumn.EndWrite();

                Log.EndOperation(this);
                return _resultColumn;
            }
            finally
            {
                UnlockColumns();
            }
        }

        unsafe void process(ColumnImpl groups)
        {
            long* filterOids = _filterOids != null ? (long*)_filterOids.PtrRead : null;
            long* pG = (long*)((long)groups.PtrRead + _rangeGroups.EndPosition * 8 + 8);
            long groupStart;
            long end = _rangeGroups.StartPosition != 0 ? groups.Read(_rangeGroups.StartPosition - 1, out groupStart) : 0;
            long startOffs = _column.Count == _range.Length && _range.StartPosition > 0 ? end : 0;
            Values[] columns = new Values[_column.Columns.Length];
            for (int i = 0; i < columns.Length; i++)
                columns[i] = new Values(_column.Columns[i]);

            Values result = new Values(_resultColumn);
            long resOffset = 0;
            long* pG1 = (long*)((long)groups.PtrRead + _rangeGroups.StartPosition * 8);

            while (pG1 < pG)
            {
                long length = *pG1 - end;

                _callback(columns, end - startOffs, length, result, resOffset);

                resOffset++;
                end = *pG1;
                pG1 += 1;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Gets the column names to be produced by the current operation as a result
        /// </summary>
        /// <returns> Table column names as array of strings.  </returns>
        public override string[] GetColumns()
        {
            int colCount = _column.Columns.Length;
            int count = colCount;
            if (_groupByNames != null)
                count = _groupByNames.Length + colCount;
            if (_iIndex != null)
                count = _iIndex.ColumnsCount + colCount;
            string[] names = new string[count];
            Utils.GetColumnNames(_column).CopyTo(names, 0);
            if (count > colCount)
            {
                if (_groupByNames != null)
                    _groupByNames.CopyTo(names, colCount);
                if (_iIndex is BaseIndex)
                    names[colCount] = _iIndex.Name;
                else if (_iIndex is BaseIndex2)
                    Utils.GetColumnNames(((BaseIndex2)_iIndex).Values).CopyTo(names, colCount);
            }
            return names;
        }

        public override string GetSource()
        {
            if (_columns != null && _columns.Length > 0)
                return _columns[0].Info.Source;
            return "";
        }

        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            Type[] types = new Type[3];
            object[] values = new object[types.Length];
            if (info.OperationColumns.Length == 1)
            {
                types[0] = typeof(ColumnImpl);
                types[1] = typeof(ColumnImpl);
                types[2] = typeof(string);
                values[0] = info.Meta.FindByFullname(info.OperationColumns[0]);
                values[1] = null;
                values[2] = info.FullName;
            }
            else if (info.OperationColumns.Length == 2)
            {
                types[0] = typeof(ColumnImpl);
                types[1] = typeof(ColumnImpl);
                types[2] = typeof(string);
                values[0] = info.Meta.FindByFullname(info.OperationColumns[0]);
                values[1] = info.Meta.FindByFullname(info.OperationColumns[1]);
                values[2] = info.FullName;
            }
            else
            {
                types[0] = typeof(ColumnImpl);
                types[1] = typeof(MultiColumn);
                types[2] = typeof(string);
                values[0] = info.Meta.FindByFullname(info.OperationColumns[0]);
                ColumnImpl[] mcols = new ColumnImpl[info.OperationColumns.Length - 1];
                for (int i = 1; i < info.OperationColumns.Length; i++)
                    mcols[i - 1] = info.Meta.FindByFullname(info.OperationColumns[i]);
                values[1] = new MultiColumn(mcols);
                values[2] = info.FullName;
            }

            return Utils.GetOperation(info, types, values);
        }
       
        protected override ColumnImpl[] GetColumnsForLock()
        {
            var cols = new List<ColumnImpl>();
            cols.AddRange(_columns);
            cols.Add(_resultColumn);
            if (_filterOids != null)
                cols.Add(_filterOids);
            if (_iIndex != null)
            {
                cols.Add(_iIndex.Oids);
                if (_iIndex.Groups != null)
                    cols.Add(_iIndex.Groups);
                if (_iIndex is BaseIndex)
                    cols.Add(((BaseIndex)_iIndex).Values);
                else
                    cols.AddRange(((BaseIndex2)_iIndex).Values.Columns);
            }
            return cols.ToArray();            
        }   
    }
}
